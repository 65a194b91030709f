/// <summary>
/// One activity of a session (SubmodulesManager); this game defines none.
/// </summary>
public class ASubmodule
{
}
