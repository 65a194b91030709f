using System.Collections.Generic;

/// <summary>
/// Définit les étapes d'une procédure expérimentale
/// </summary>
public class StepManager
{
    /// <summary>
    /// Steps run in list order; AddStep only appends.
    /// </summary>
    public List<AStep> Steps;

    /// <summary>
    /// Constructeur vide
    /// </summary>
    public StepManager()
    {
        Steps = new List<AStep>();
    }

    /// <summary>
    /// Constructeur avec un paramètre.
    /// </summary>
    /// <param name="steps">Etapes</param>
    public StepManager(List<AStep> steps)
    {
        // A null list becomes an empty one so AddStep is always usable.
        Steps = steps != null ? steps.Clone() : new List<AStep>();
    }

    /// <summary>
    /// Constructeur de copie.
    /// </summary>
    public StepManager(StepManager other)
    {
        // A null Steps on the source is replaced by an empty list.
        Steps = other.Steps != null ? other.Steps.Clone() : new List<AStep>();
    }

    /// <summary>
    /// Rajoute un pas.
    /// </summary>
    /// <param name="step">Etape</param>
    public void AddStep(AStep step)
    {
        Steps.Add(step);
    }

    /// <summary>
    /// Clone l'objet.
    /// </summary>
    /// <returns>Retourne un objet @StepManager Cloné</returns>
    public StepManager Clone()
    {
        return new StepManager(this);
    }
}
