/// <summary>
/// Set up on the prefab: a module (exercise) and its parameters.
/// </summary>
[System.Serializable]
public class CommunicationModule
{
    /// <summary>
    /// Matched against the part of SelectedModule before ';'.
    /// </summary>
    public string Name = "";
    public SerializableDictionary<string, CommunicationParameter> Parameters = new SerializableDictionary<string, CommunicationParameter>();
}
