using UnityEngine;

/// <summary>
/// Set up on the prefab: one parameter of a module, with where its value lives in the scene.
/// </summary>
[System.Serializable]
public class CommunicationParameter
{
    // Written into the AParameter
    public DictionaryStringString Name = new DictionaryStringString();
    public bool Visibility;
    public string ParamType = "";
    public string Suffix = "";
    public string Prefix = "";
    public bool IsDirector;

    // Source of the value
    public ParameterStatusType StatusType;
    public string FSMStringName = "";
    public PlayMakerFSM LocalFSM;
    public ParameterUIComponentType UIType;
    /// <summary>
    /// One slot per ParameterUIComponentType: 0 InputField, 1 Text, 2 Dropdown, 3 Toggle, 4 Switch,
    /// 5 Slider, 6 TMP_InputField, 7 TextMeshProUGUI, 8 TMP_Dropdown.
    /// </summary>
    public Component[] UIComponents = new Component[9];
    /// <summary>
    /// For MONOBEHAVIOUR: the script whose public methods export (object Name()) and import
    /// (void Name(object)) the value.
    /// </summary>
    public MonoBehaviour ScriptReference;
    public string ExportMethodName = "";
    public string ImportMethodName = "";
    public SliderBlock Special;
}
