/// <summary>
/// Paramètres de l'écran du manuel (nothing is set by this game).
/// </summary>
public class ManualManager
{
    public ManualManager()
    {
    }

    public ManualManager Clone()
    {
        return new ManualManager();
    }
}
