/// <summary>
/// Définit tous les paramètres d'une session.
/// </summary>
public class SessionSettingsManager
{
    public ParameterManager ParameterManager;
    public StepManager StepManager;

    /// <summary>
    /// Constructeur vide
    /// </summary>
    public SessionSettingsManager()
    {
        // Both parts start empty so AddParameter and AddStep work on a fresh instance.
        ParameterManager = new ParameterManager();
        StepManager = new StepManager();
    }

    /// <summary>
    /// Constructeur avec les paramètres :
    /// </summary>
    public SessionSettingsManager(ParameterManager parameterManager, StepManager stepManager)
    {
        // Each argument is cloned independently, and a null one becomes an empty manager, so
        // neither field is ever left null by this constructor.
        ParameterManager = parameterManager != null ? parameterManager.Clone() : new ParameterManager();
        StepManager = stepManager != null ? stepManager.Clone() : new StepManager();
    }

    /// <summary>
    /// Constructeur de copie.
    /// </summary>
    /// <param name="other">Élément à cloner</param>
    public SessionSettingsManager(SessionSettingsManager other)
    {
        // Same null repair as the parameter constructor, applied to the source's fields.
        ParameterManager = other.ParameterManager != null ? other.ParameterManager.Clone() : new ParameterManager();
        StepManager = other.StepManager != null ? other.StepManager.Clone() : new StepManager();
    }

    /// <summary>
    /// Rajoute un paramètre.
    /// </summary>
    /// <param name="key">Clé du paramètre (en string)</param>
    /// <param name="value">Valeur du paramètre</param>
    public void AddParameter(string key, AParameter value)
    {
        ParameterManager.AddParameter(key, value);
    }

    /// <summary>
    /// Rajoute un pas.
    /// </summary>
    /// <param name="step">Etape</param>
    public void AddStep(AStep step)
    {
        // The step is appended as given; the list keeps insertion order and allows duplicates.
        StepManager.AddStep(step);
    }

    /// <summary>
    /// Clone l'objet.
    /// </summary>
    /// <returns>Retourne un objet cloné</returns>
    public SessionSettingsManager Clone()
    {
        return new SessionSettingsManager(this);
    }
}
