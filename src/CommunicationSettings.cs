/// <summary>
/// Contents of Input.json and Output.json.
/// </summary>
public class CommunicationSettings
{
    /// <summary>
    /// Module name, possibly followed by ";" and the chosen variant.
    /// </summary>
    public string SelectedModule = "";
    public string SelectedPatient = "";
    public SettingsManager Settings = new SettingsManager();
}
