using System.Collections.Generic;

/// <summary>
/// Liste ordonnée des sous-modules (activités) d'une session.
/// </summary>
public class SubmodulesManager
{
    public List<ASubmodule> Submodules;

    /// <summary>
    /// Constructeur vide
    /// </summary>
    public SubmodulesManager()
    {
        Submodules = new List<ASubmodule>();
    }

    /// <summary>
    /// Constructeur avec paramètre.
    /// </summary>
    /// <param name="submodules">Liste de @ASubmodule</param>
    public SubmodulesManager(List<ASubmodule> submodules)
    {
        // A null argument yields an empty list, so AddSubmodule never meets a null list.
        Submodules = submodules != null ? submodules.Clone() : new List<ASubmodule>();
    }

    /// <summary>
    /// Constructeur de copie.
    /// </summary>
    /// <param name="other">Élément à cloner.</param>
    public SubmodulesManager(SubmodulesManager other)
    {
        // The source list is copied; a null list on the source becomes an empty one.
        Submodules = other.Submodules != null ? other.Submodules.Clone() : new List<ASubmodule>();
    }

    /// <summary>
    /// Rajoute un module à la liste des modules.
    /// </summary>
    /// <param name="submodule">Module à rajouter</param>
    public void AddSubmodule(ASubmodule submodule)
    {
        // Appended in call order, duplicates allowed.
        Submodules.Add(submodule);
    }

    /// <summary>
    /// Clone l'objet.
    /// </summary>
    /// <returns>Retourne un objet @SubmodulesManager Cloné.</returns>
    public SubmodulesManager Clone()
    {
        return new SubmodulesManager(this);
    }
}
