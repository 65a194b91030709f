/// <summary>
/// Paramètres de la session
/// </summary>
public class SessionParametersManager
{
    /// <summary>
    /// Paramètres n'étant pas gérés de manière spécifique
    /// </summary>
    public ParameterManager ParameterManager;

    /// <summary>
    /// Constructeur vide
    /// </summary>
    public SessionParametersManager()
    {
        // Starts empty so AddParameter never hits a null manager.
        ParameterManager = new ParameterManager();
    }

    /// <summary>
    /// Constructeur avec un paramètre.
    /// </summary>
    /// <param name="parameterManager">Paramètres à cloner</param>
    public SessionParametersManager(ParameterManager parameterManager)
    {
        // A null argument yields an empty manager rather than a null field; a non-null one is
        // cloned, so later changes to the caller's manager do not leak in.
        ParameterManager = parameterManager != null ? parameterManager.Clone() : new ParameterManager();
    }

    /// <summary>
    /// Constructeur de copie
    /// </summary>
    /// <param name="other">Elément à cloner</param>
    public SessionParametersManager(SessionParametersManager other)
    {
        // A copy with a null ParameterManager is repaired to an empty one, so every instance built
        // here has a usable manager.
        if (other.ParameterManager != null)
            ParameterManager = other.ParameterManager.Clone();
        else
            ParameterManager = new ParameterManager();
    }

    /// <summary>
    /// Rajoute un paramètre.
    /// </summary>
    /// <param name="key">clé du paramètre (en tant que string)</param>
    /// <param name="value">Valeur du paramètre</param>
    public void AddParameter(string key, AParameter value)
    {
        // The value is stored as given, not cloned; an existing key is overwritten.
        ParameterManager.AddParameter(key, value);
    }

    /// <summary>
    /// Clone l'objet.
    /// </summary>
    /// <returns>Retourne un objet cloné</returns>
    public SessionParametersManager Clone()
    {
        return new SessionParametersManager(this);
    }
}
