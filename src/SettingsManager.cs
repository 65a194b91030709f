/// <summary>
/// Gestion globale des paramètres de l'application.
/// </summary>
public class SettingsManager
{
    /// <summary>
    /// Paramètres de la session
    /// </summary>
    public SessionParametersManager SessionParametersManager;

    /// <summary>
    /// Paramètres de toutes les activités d'une session
    /// </summary>
    public SubmodulesManager SubmodulesManager;

    /// <summary>
    /// Paramètres de session globaux partagés par toutes les activités d'une session
    /// </summary>
    public SessionSettingsManager SessionSettingsManager;

    /// <summary>
    /// Paramètres de l'écran du manuel
    /// </summary>
    public ManualManager ManualManager;

    /// <summary>
    /// Paramètres de l'écran des conseils d'utilisation.
    /// </summary>
    public UsingAdviceManager UsingAdviceManager;

    /// <summary>
    /// Paramètres de l'écran des raccourcis
    /// </summary>
    public ShortcutManager ShortcutManager;

    /// <summary>
    /// Every part starts empty and non-null, so callers can add to any part at once.
    /// </summary>
    public SettingsManager()
    {
        SessionParametersManager = new SessionParametersManager();
        SubmodulesManager = new SubmodulesManager();
        SessionSettingsManager = new SessionSettingsManager();
        ManualManager = new ManualManager();
        UsingAdviceManager = new UsingAdviceManager();
        ShortcutManager = new ShortcutManager();
    }

    /// <summary>
    /// Constructeur avec paramètres.
    /// </summary>
    public SettingsManager(SessionParametersManager sessionParametersManager, SubmodulesManager submodulesManager = null, SessionSettingsManager sessionSettingsManager = null, ManualManager manualManager = null, UsingAdviceManager usingAdviceManager = null, ShortcutManager shortcutManager = null)
    {
        // Each part is cloned from its argument; an omitted or null argument gives an empty part,
        // so a settings object built here never holds a null part and shares no manager object
        // with the caller.
        SessionParametersManager = sessionParametersManager != null ? sessionParametersManager.Clone() : new SessionParametersManager();
        SubmodulesManager = submodulesManager != null ? submodulesManager.Clone() : new SubmodulesManager();
        SessionSettingsManager = sessionSettingsManager != null ? sessionSettingsManager.Clone() : new SessionSettingsManager();
        ManualManager = manualManager != null ? manualManager.Clone() : new ManualManager();
        UsingAdviceManager = usingAdviceManager != null ? usingAdviceManager.Clone() : new UsingAdviceManager();
        ShortcutManager = shortcutManager != null ? shortcutManager.Clone() : new ShortcutManager();
    }

    /// <summary>
    /// Constructeur de copie
    /// </summary>
    public SettingsManager(SettingsManager other)
    {
        // Deep-copy chain: each part's own Clone runs its copy constructor, and any null part of
        // the source is replaced by an empty one.
        SessionParametersManager = other.SessionParametersManager != null ? other.SessionParametersManager.Clone() : new SessionParametersManager();
        SubmodulesManager = other.SubmodulesManager != null ? other.SubmodulesManager.Clone() : new SubmodulesManager();
        SessionSettingsManager = other.SessionSettingsManager != null ? other.SessionSettingsManager.Clone() : new SessionSettingsManager();
        ManualManager = other.ManualManager != null ? other.ManualManager.Clone() : new ManualManager();
        UsingAdviceManager = other.UsingAdviceManager != null ? other.UsingAdviceManager.Clone() : new UsingAdviceManager();
        ShortcutManager = other.ShortcutManager != null ? other.ShortcutManager.Clone() : new ShortcutManager();
    }

    /// <summary>
    /// Clone l'objet
    /// </summary>
    public SettingsManager Clone()
    {
        return new SettingsManager(this);
    }
}
