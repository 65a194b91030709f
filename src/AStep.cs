/// <summary>
/// One step of an experimental procedure (StepManager); this game defines none.
/// </summary>
public class AStep
{
}
