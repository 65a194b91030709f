/*
 * Bridges a JSON settings exchange on disk and the live scene: PlayMaker FSM variables, uGUI and
 * TextMeshPro widgets, slider blocks and methods reached by reflection. Start creates the shared
 * static CommunicationManager and loads Input.json into it when that file exists. On export,
 * _RefreshDataFromLocalSettings reads the selected module's parameters from the scene into a
 * CommunicationSettings object, and RefreshInputFile or RefreshOutputFile then write it to
 * Input.json or Output.json. On import, ImportInputValuesToModule walks the loaded input
 * parameters and pushes each value back into its matching scene source. The public file methods do
 * nothing unless a gp.lock file sits one folder above the data folder, and they read the static
 * instance that Start sets up.
 */
using System;
using System.Linq;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using HutongGames.PlayMaker;
using TMPro;

/// <summary>
/// Scene component whose serialized CommunicationModules list says which parameters each module
/// exposes and where each parameter's value lives in the scene.
/// </summary>
public class CommunicationManagerHandler : MonoBehaviour
{
    // Prefab
    public List<CommunicationModule> CommunicationModules;
    /// <summary>
    /// Optional; when set, the toggles under its first panel and its first dropdown supply the
    /// suffix that is appended after ';' to the selected module name.
    /// </summary>
    public ModuleSettingsChecker ModuleSettingsChecker;
    /// <summary>
    /// Shared by every handler through a static property and created only by the first Start that
    /// finds it null; RefreshInputFile and RefreshOutputFile dereference it directly, so Start must
    /// have run before they are called.
    /// </summary>
    public static CommunicationManager CommunicationManagerInstance { get; private set; }

    /// <summary>
    /// Copies the FSM variable named by parameter.FSMStringName into data.Content as its raw boxed
    /// value. If the variable set is null or holds no such variable, data is left untouched, so
    /// Content keeps what it had, which is null for an AParameter freshly built by the refresh
    /// method.
    /// </summary>
    private void _GetDataFromFSMComponent(FsmVariables fsmVars, AParameter data, CommunicationParameter parameter)
    {
        if (fsmVars != null)
        {
            var myVar = fsmVars.FindVariable(parameter.FSMStringName);
            if (myVar != null)
            {
                data.Content = myVar.RawValue;
                return;
            }
        }
    }

    /// <summary>
    /// Inverse of _GetDataFromFSMComponent: converts data.Content to the FSM variable's own type
    /// with Convert and writes it. Null content or a null variable set does nothing, and a missing
    /// variable is only logged. Convert failures, such as the string "abc" for an Int variable, are
    /// not caught here and reach the caller.
    /// </summary>
    private void _AssignDataToFSMComponent(FsmVariables fsmVars, AParameter data, CommunicationParameter parameter) {
        if (data.Content != null && fsmVars != null)
        {
            var myVar = fsmVars.FindVariable(parameter.FSMStringName);
            if (myVar != null)
            {
                switch (myVar.VariableType)
                {
                    case VariableType.String:
                        Debug.Log($"String parameter [{parameter.FSMStringName}]: {Convert.ToString(data.Content)}");
                        fsmVars.GetFsmString(parameter.FSMStringName).Value = Convert.ToString(data.Content);
                        break;
                    // Convert.ToInt32 rounds a fractional double to the nearest even integer, so a
                    // content of 2.5 becomes 2 and 3.5 becomes 4.
                    case VariableType.Int:
                        Debug.Log($"Int parameter [{parameter.FSMStringName}]: {Convert.ToInt32(data.Content)}");
                        fsmVars.GetFsmInt(parameter.FSMStringName).Value = Convert.ToInt32(data.Content);
                        break;
                    case VariableType.Float:
                        Debug.Log($"Float parameter [{parameter.FSMStringName}]: {Convert.ToSingle(data.Content)}");
                        fsmVars.GetFsmFloat(parameter.FSMStringName).Value = Convert.ToSingle(data.Content);
                        break;
                    // Convert.ToBoolean accepts the strings "True" and "False" in any case, and
                    // turns any nonzero number into true.
                    case VariableType.Bool:
                        Debug.Log($"Bool parameter [{parameter.FSMStringName}]: {Convert.ToBoolean(data.Content)}");
                        fsmVars.GetFsmBool(parameter.FSMStringName).Value = Convert.ToBoolean(data.Content);
                        break;
                    // This case expects Content to be a JArray; any other type leaves jSubarray
                    // null, and the ToObject call below then throws a NullReferenceException.
                    case VariableType.Array:
                        Debug.Log($"Array parameter [{parameter.FSMStringName}]");
                        FsmArray myArray = fsmVars.GetFsmArray(parameter.FSMStringName);
                        JArray jSubarray = data.Content as JArray;
                        switch (myArray.ElementType) {
                            case VariableType.Float:
                                Debug.Log("Float elements");
                                // FsmArray.Values holds objects, so each typed array is boxed
                                // element by element; the array's element type decides which
                                // ToObject conversion runs, e.g. the JSON [1,2] into an Int array
                                // becomes the boxed ints 1 and 2.
                                myArray.Values = jSubarray.ToObject<float[]>().Cast<object>().ToArray();
                                Debug.Log(JsonConvert.SerializeObject(myArray.floatValues));
                                break;
                            case VariableType.Int:
                                Debug.Log("Int elements");
                                myArray.Values = jSubarray.ToObject<int[]>().Cast<object>().ToArray();
                                Debug.Log("normal debug: " + JsonConvert.SerializeObject(myArray.Values.Cast<int>().ToArray()));
                                break;
                            case VariableType.Bool:
                                Debug.Log("Bool elements");
                                myArray.Values = jSubarray.ToObject<bool[]>().Cast<object>().ToArray();
                                Debug.Log(JsonConvert.SerializeObject(myArray.boolValues));
                                break;
                            case VariableType.String:
                                Debug.Log("String elements");
                                myArray.Values = jSubarray.ToObject<string[]>().Cast<object>().ToArray();
                                Debug.Log(JsonConvert.SerializeObject(myArray.stringValues));
                                break;
                            default:
                                // Elements of any other type leave the array unchanged and are
                                // only logged.
                                Debug.Log($"Unsupported type elements of '{myArray.ElementType}'");
                                break;
                        }
                        break;
                    default:
                        Debug.Log($"Unsupported type parameter [{parameter.FSMStringName}]: {myVar.VariableType}");
                        break;
                }
                
                // Returning here reserves the not-found log below for the case where FindVariable
                // returned null.
                return;
            }
            Debug.Log($"Parameter not found: [{parameter.FSMStringName}]");
        }
    }

    /// <summary>
    /// Rebuilds the parameter dictionary in settings from the live scene for the module named in
    /// settings.SelectedModule. Only the text before the first ';' is matched, so "ModuleA;2"
    /// selects ModuleA; when no module matches, the first module in the list is used instead, and
    /// an empty list ends the call with nothing changed. When refreshSelectedModuleName is true,
    /// SelectedModule is rewritten as the chosen name plus a suffix read from the settings checker
    /// UI.
    /// </summary>
    private void _RefreshDataFromLocalSettings(CommunicationSettings settings, bool refreshSelectedModuleName = true)
    {
        if (CommunicationModules == null || settings == null)
        {
            return;
        }
        // SelectedModule must be non-null here; Split always returns at least one element, so [0]
        // is the whole string when there is no ';'.
        string selectedModule = settings.SelectedModule.Split(';')[0];
        CommunicationModule module = CommunicationModules.Find(x => x.Name == selectedModule);
        
        if (module == null)
        {
            if (CommunicationModules != null && CommunicationModules.Count > 0)
            {
                selectedModule = CommunicationModules[0].Name;
                module = CommunicationModules.Find(x => x.Name == selectedModule);
                if (module == null)
                {
                    return;
                }
            } else {
                return;
            }
        }

        if (refreshSelectedModuleName)
        {
            string suffixName = "";
            if (ModuleSettingsChecker != null)
            {
                if (ModuleSettingsChecker.panels.Length > 0)
                {
                    // Each child of the first panel that has a Toggle switched on overwrites the
                    // suffix, so with several toggles on, the last one in hierarchy order wins and
                    // the suffix is ';' plus that child's GameObject name.
                    foreach(Transform panel in ModuleSettingsChecker.panels[0].transform)
                    {
                        Debug.Log(panel.name + " " + panel.GetComponent<UnityEngine.UI.Toggle>()?.isOn.ToString());
                        if (panel.GetComponent<UnityEngine.UI.Toggle>() != null && panel.GetComponent<UnityEngine.UI.Toggle>().isOn)
                        {
                            suffixName = ";" + panel.gameObject.name;
                        }
                    }
                }
                // A dropdown overrides any toggle suffix with ';' plus its selected index, e.g.
                // index 2 gives "ModuleA;2".
                if (ModuleSettingsChecker.dropdowns.Length > 0)
                {
                    suffixName = ";" + ModuleSettingsChecker.dropdowns[0].GetComponent<UnityEngine.UI.Dropdown>().value;
                }
            }
            // The stored value keeps the "name;suffix" shape that the Split above and
            // ImportInputValuesToModule parse back.
            settings.SelectedModule = (selectedModule ?? "") + suffixName;
        }

        // Clearing first means that an entry from an earlier refresh which the current module no
        // longer provides does not remain in the written file.
        settings.Settings.SessionParametersManager.ParameterManager.Parameters.Clear();
        SessionParametersManager parameterManager = settings.Settings.SessionParametersManager;
        SessionSettingsManager settingsManager = settings.Settings.SessionSettingsManager;

        foreach (KeyValuePair<string, CommunicationParameter> parameter in module.Parameters)
        {
            CommunicationParameter work_param = parameter.Value;
            if (work_param == null)
            {
                continue;
            }
            // names is a new dictionary filled with every language label, so the AParameter holds
            // its own dictionary rather than the module's Name dictionary.
            DictionaryStringString names = new DictionaryStringString();
            if (work_param != null)
            {
                foreach (KeyValuePair<string, string> pair in work_param.Name)
                {
                    names.Add(pair.Key, pair.Value);
                }
            }
            // The dictionary is keyed by the French name, and every read below looks up that key,
            // so a parameter without one is skipped.
            if (work_param.Name.ContainsKey("French"))
            {
                // The entry is created before its value is read, with null Content, so a source
                // that is missing or skipped below leaves the key in the output with a null value.
                // A later parameter with the same French name replaces the earlier entry.
                parameterManager.ParameterManager.Parameters[parameter.Value.Name["French"]] = new AParameter(names, null, parameter.Value.Visibility, parameter.Value.ParamType, parameter.Value.Suffix, parameter.Value.Prefix, parameter.Value.IsDirector);
            }
            else
            {
                continue;
            }
            // Each status type reads its value from a different place in the scene. UI widgets are
            // looked up by a fixed slot in UIComponents, one slot per widget kind from 0 for
            // InputField to 8 for TMP_Dropdown, and the import method uses the same slots.
            switch (work_param.StatusType)
            {
                // FSM GLOBAL
                case ParameterStatusType.GLOBAL_FSM:
                    _GetDataFromFSMComponent(FsmVariables.GlobalVariables, parameterManager.ParameterManager.Parameters[parameter.Value.Name["French"]], work_param);
                    break;

                // FSM LOCAL
                case ParameterStatusType.LOCAL_FSM:
                    // work_param.LocalFSM must be set for this status type, since its FsmVariables
                    // are read without a check.
                    _GetDataFromFSMComponent(work_param.LocalFSM.FsmVariables, parameterManager.ParameterManager.Parameters[parameter.Value.Name["French"]], work_param);
                    break;

                // UI/TextMeshPro COMPONENTS
                case ParameterStatusType.UI_COMPONENT:
                    switch (work_param.UIType)
                    {
                        case ParameterUIComponentType.INPUTFIELD:
                            UnityEngine.UI.InputField uiInput = work_param.UIComponents[0] as UnityEngine.UI.InputField;
                            if (uiInput != null && parameterManager.ParameterManager.Parameters.ContainsKey(parameter.Value.Name["French"]))
                            {
                                // An empty field for the "Note de confort" parameter removes its
                                // entry rather than exporting an empty string, so that key is
                                // absent from the written settings; the break leaves the widget
                                // switch.
                                if (uiInput.text == "" && parameter.Value.Name["French"] == "Note de confort")
                                {
                                    parameterManager.ParameterManager.Parameters.Remove("Note de confort");
                                    break;
                                }
                                parameterManager.ParameterManager.Parameters[parameter.Value.Name["French"]].Content = uiInput.text;
                            }
                            break;

                        case ParameterUIComponentType.TEXT:
                            UnityEngine.UI.Text uiText = work_param.UIComponents[1] as UnityEngine.UI.Text;
                            if (uiText != null && parameterManager.ParameterManager.Parameters.ContainsKey(parameter.Value.Name["French"]))
                            {
                                parameterManager.ParameterManager.Parameters[parameter.Value.Name["French"]].Content = uiText.text;
                            }
                            break;

                        case ParameterUIComponentType.DROPDOWN:
                            UnityEngine.UI.Dropdown uiDropdown = work_param.UIComponents[2] as UnityEngine.UI.Dropdown;
                            if (uiDropdown != null && parameterManager.ParameterManager.Parameters.ContainsKey(parameter.Value.Name["French"]))
                            {
                                // Dropdowns export both the selected index and every option label;
                                // the import path restores only the index.
                                List<string> options = new List<string>();
                                for (int i = 0; i < uiDropdown.options.Count; ++i)
                                {
                                    options.Add(uiDropdown.options[i].text);
                                }
                                parameterManager.ParameterManager.Parameters[parameter.Value.Name["French"]].Content = new DropdownInfo(uiDropdown.value, options);
                            }
                            break;
                        
                        case ParameterUIComponentType.TOGGLE:
                            UnityEngine.UI.Toggle uiToggle = work_param.UIComponents[3] as UnityEngine.UI.Toggle;
                            if(uiToggle != null && parameterManager.ParameterManager.Parameters.ContainsKey(parameter.Value.Name["French"]))
                            {
                                parameterManager.ParameterManager.Parameters[parameter.Value.Name["French"]].Content = uiToggle.isOn;
                            }
                            break;
                        
                        case ParameterUIComponentType.SWITCH:
                            UnityEngine.UI.Switch uiSwitch = work_param.UIComponents[4] as UnityEngine.UI.Switch;
                            if (uiSwitch != null && parameterManager.ParameterManager.Parameters.ContainsKey(parameter.Value.Name["French"]))
                            {
                                parameterManager.ParameterManager.Parameters[parameter.Value.Name["French"]].Content = uiSwitch.isOn;
                            }
                            break;
                        
                        case ParameterUIComponentType.SLIDER:
                            UnityEngine.UI.Slider uiSlider = work_param.UIComponents[5] as UnityEngine.UI.Slider;
                            if (uiSlider != null && parameterManager.ParameterManager.Parameters.ContainsKey(parameter.Value.Name["French"]))
                            {
                                // Sliders export their range, current value and whole-number flag
                                // together; the import path restores them from BeginValue,
                                // EndValue, DefaultValue and MovePlain.
                                parameterManager.ParameterManager.Parameters[parameter.Value.Name["French"]].Content = new SliderInfo(uiSlider.minValue, uiSlider.maxValue, uiSlider.value, uiSlider.wholeNumbers);
                            }
                            break;

                        case ParameterUIComponentType.TMP_INPUTFIELD:
                            TMP_InputField tmpInput = work_param.UIComponents[6] as TMP_InputField;
                            if(tmpInput != null && parameterManager.ParameterManager.Parameters.ContainsKey(parameter.Value.Name["French"]))
                            {
                                parameterManager.ParameterManager.Parameters[parameter.Value.Name["French"]].Content = tmpInput.text;
                            }
                            break;

                        case ParameterUIComponentType.TMP_TEXT:
                            TextMeshProUGUI tmpText = work_param.UIComponents[7] as TextMeshProUGUI;
                            if (tmpText != null && parameterManager.ParameterManager.Parameters.ContainsKey(parameter.Value.Name["French"]))
                            {
                                parameterManager.ParameterManager.Parameters[parameter.Value.Name["French"]].Content = tmpText.text;
                            }
                            break;

                        case ParameterUIComponentType.TMP_DROPDOWN:
                            TMP_Dropdown tmpDropdown = work_param.UIComponents[8] as TMP_Dropdown;
                            if (tmpDropdown != null && parameterManager.ParameterManager.Parameters.ContainsKey(parameter.Value.Name["French"]))
                            {
                                List<string> tmpOptions = new List<string>();
                                for (int i = 0; i < tmpDropdown.options.Count; ++i)
                                {
                                    tmpOptions.Add(tmpDropdown.options[i].text);
                                }
                                parameterManager.ParameterManager.Parameters[parameter.Value.Name["French"]].Content = new DropdownInfo(tmpDropdown.value, tmpOptions);
                            }
                            break;

                        default:
                            break;
                    }
                    break;

                case ParameterStatusType.MONOBEHAVIOUR:
                    // Unity's bool conversion on a UnityEngine.Object is also false for a
                    // destroyed object; the continue moves to the next module parameter, leaving
                    // this entry with null Content.
                    if (!work_param.ScriptReference)
                    {
                        continue;
                    }
                    // Looks for ExportMethodName among the methods GetMethods yields for an object
                    // return type and the default public instance flags; the method is invoked
                    // with no arguments, and if none is found Content stays null.
                    var calledMethodInfo = GetMethodInfoFromName(work_param.ScriptReference, work_param.ExportMethodName, typeof(object));
                    if (calledMethodInfo != null)
                    {
                        object work_value = calledMethodInfo.Invoke(work_param.ScriptReference, new object[] {});
                        parameterManager.ParameterManager.Parameters[parameter.Value.Name["French"]].Content = work_value;
                    }
                    break;

                // The Value case exports the block's raw range and value, while the Percentage
                // case below exports the same block through its percentage getters.
                case ParameterStatusType.SPECIAL_SLIDERBLOCK_Value:
                    SliderBlock uiSliderBlock = work_param.Special;
                    if (uiSliderBlock != null && parameterManager.ParameterManager.Parameters.ContainsKey(parameter.Value.Name["French"]))
                    {
                        parameterManager.ParameterManager.Parameters[parameter.Value.Name["French"]].Content = new SliderInfo(uiSliderBlock.GetMinValue(), uiSliderBlock.GetMaxValue(), uiSliderBlock.GetValue(), uiSliderBlock.slider.wholeNumbers);
                    }
                    break;
                
                case ParameterStatusType.SPECIAL_SLIDERBLOCK_Percentage:
                    SliderBlock uiSliderBlock_Percentage = work_param.Special;
                    if(uiSliderBlock_Percentage != null && parameterManager.ParameterManager.Parameters.ContainsKey(parameter.Value.Name["French"]))
                    {
                        parameterManager.ParameterManager.Parameters[parameter.Value.Name["French"]].Content = new SliderInfo(uiSliderBlock_Percentage.GetMinPercentageValue(), uiSliderBlock_Percentage.GetMaxPercentageValue(), uiSliderBlock_Percentage.GetPercentage(), uiSliderBlock_Percentage.slider.wholeNumbers);
                    } else
                    {
                        // Only this case logs a missing source; the entry stays in the dictionary
                        // with null Content.
                        Debug.LogError("Can't create " + parameter.Value.Name["French"] + " : null = " + (uiSliderBlock_Percentage == null).ToString());
                    }
                    break;
                
                default:
                    break;
            }
        }
    }
    
    /// <summary>
    /// Reads the current scene values for the selected module into the input settings and saves
    /// them to Input.json one folder above the data folder. Because refreshSelectedModuleName
    /// defaults to true, the saved SelectedModule also picks up the UI suffix.
    /// </summary>
    public void RefreshInputFile()
    {
        // gp.lock acts as the switch for every file exchange in this class except the load in
        // Start: without it the method returns having done nothing.
        if (File.Exists(Application.dataPath + "/../gp.lock"))
        {
            _RefreshDataFromLocalSettings(CommunicationManagerInstance.InputSettings);
            CommunicationManagerInstance.SerializeInputSettings(Application.dataPath + "/../Input.json");
        }
    }

    /// <summary>
    /// Reloads Input.json, builds fresh output settings that take only the module and patient
    /// selection from it, fills them from the scene without changing the module name, and saves
    /// them to Output.json. Input.json must deserialize to a non-null object, since its fields are
    /// read directly.
    /// </summary>
    public void RefreshOutputFile()
    {
        if (File.Exists(Application.dataPath + "/../gp.lock"))
        {
            CommunicationManagerInstance.InputSettings = CommunicationManager.ImportClass(Application.dataPath + "/../Input.json", typeof(CommunicationSettings), false) as CommunicationSettings;
            // A new object on every call, so values from an earlier export never carry over into
            // Output.json.
            CommunicationManagerInstance.OutputSettings = new CommunicationSettings();
            CommunicationManagerInstance.OutputSettings.SelectedModule = CommunicationManagerInstance.InputSettings.SelectedModule ?? "";
            CommunicationManagerInstance.OutputSettings.SelectedPatient = CommunicationManagerInstance.InputSettings.SelectedPatient ?? "";
            _RefreshDataFromLocalSettings(CommunicationManagerInstance.OutputSettings, false);
            CommunicationManagerInstance.SerializeOutputSettings(Application.dataPath + "/../Output.json");
        }
    }

    /// <summary>
    /// Returns the first method named methodName among those scriptReference.GetMethods yields for
    /// the given return type, parameter types and flags, or null when none has that name; the null
    /// parameter types and public instance flags are defaults passed on unchanged.
    /// </summary>
    public MethodInfo GetMethodInfoFromName(MonoBehaviour scriptReference, string methodName, Type returnType, Type[] paramTypes=null, BindingFlags flags=BindingFlags.Public | BindingFlags.Instance)
    {
        List<MethodInfo> methodInfos = scriptReference.GetMethods(returnType, paramTypes, flags);
        return methodInfos.Find(x => x.Name == methodName);
    }

    /// <summary>
    /// Pushes each parameter of the loaded input settings into the scene source of the matching
    /// module parameter. The module is found by the part of SelectedModule before ';', and unlike
    /// the export path there is no fallback to the first module, so an unknown name imports
    /// nothing. Entries are matched to module parameters by French name, scanning all module
    /// parameters for each input entry.
    /// </summary>
    public void ImportInputValuesToModule()
    {
        if (!File.Exists(Application.dataPath + "/../gp.lock") || CommunicationModules == null || CommunicationManagerInstance == null || CommunicationManagerInstance.InputSettings == null) {
            return;
        }
        CommunicationModule module = null;
        for (int i=0; i<CommunicationModules.Count; ++i)
        {
            Debug.Log($"{CommunicationModules[i].Name} X {CommunicationManagerInstance.InputSettings.SelectedModule}");
            if (CommunicationModules[i].Name == CommunicationManagerInstance.InputSettings.SelectedModule.Split(';')[0])
            {
                module = CommunicationModules[i];
                break;
            }
        }
        if (module == null) {
            return;
        }
        Debug.Log("Import values");
        foreach(KeyValuePair<string, AParameter> uiParameter in CommunicationManagerInstance.InputSettings.Settings.SessionParametersManager.ParameterManager.Parameters)
        {
            foreach(KeyValuePair<string, CommunicationParameter> parameter in module.Parameters)
            {
                // Each input entry must carry a French name, since
                // uiParameter.Value.Name["French"] is read without a check; module parameters
                // without one are skipped.
                if (!parameter.Value.Name.ContainsKey("French") || parameter.Value.Name["French"] != uiParameter.Value.Name["French"])
                {
                    continue;
                }
                CommunicationParameter work_param = parameter.Value;
                if (work_param == null)
                {
                    continue;
                }
                // Values are written only when their runtime type fits: strings for text widgets,
                // bools for toggles and switches, and JObject for dropdowns and sliders, which
                // were exported as objects and come back from JSON in that form. Any other type
                // leaves the widget as it was.
                switch (work_param.StatusType)
                {
                    // FSM GLOBAL
                    case ParameterStatusType.GLOBAL_FSM:
                        _AssignDataToFSMComponent(FsmVariables.GlobalVariables, uiParameter.Value, work_param);
                        break;

                    // FSM LOCAL
                    case ParameterStatusType.LOCAL_FSM:
                        _AssignDataToFSMComponent(work_param.LocalFSM.FsmVariables, uiParameter.Value, work_param);
                        break;

                    // UI/TextMeshPro COMPONENTS
                    case ParameterStatusType.UI_COMPONENT:
                        switch (work_param.UIType)
                        {
                            case ParameterUIComponentType.INPUTFIELD:
                                UnityEngine.UI.InputField uiInput = work_param.UIComponents[0] as UnityEngine.UI.InputField;
                                if (uiInput != null)
                                {
                                    uiInput.text = uiParameter.Value.Content is string ? uiParameter.Value.Content as string : uiInput.text;
                                }
                                break;

                            case ParameterUIComponentType.TEXT:
                                UnityEngine.UI.Text uiText = work_param.UIComponents[1] as UnityEngine.UI.Text;
                                if (uiText != null)
                                {
                                    uiText.text = uiParameter.Value.Content is string ? uiParameter.Value.Content as string : uiText.text;
                                }
                                break;

                            case ParameterUIComponentType.DROPDOWN:
                                UnityEngine.UI.Dropdown uiDropdown = work_param.UIComponents[2] as UnityEngine.UI.Dropdown;
                                JObject jDropdownInfo = uiParameter.Value.Content as JObject;
                                if (jDropdownInfo != null)
                                {
                                    DropdownInfo parsedData = jDropdownInfo.ToObject<DropdownInfo>();
                                    if (parsedData != null && uiDropdown != null)
                                    {
                                        // Only the index is restored; the exported option labels
                                        // are not read, so the widget's own option list decides
                                        // what the index shows.
                                        uiDropdown.value = parsedData.IndexSelected;
                                    }
                                }
                                break;

                            case ParameterUIComponentType.TOGGLE:
                                UnityEngine.UI.Toggle uiToggle = work_param.UIComponents[3] as UnityEngine.UI.Toggle;
                                if (uiToggle != null)
                                {
                                    uiToggle.isOn = uiParameter.Value.Content is bool ? (bool)uiParameter.Value.Content : uiToggle.isOn;
                                }
                                break;

                            case ParameterUIComponentType.SWITCH:
                                UnityEngine.UI.Switch uiSwitch = work_param.UIComponents[4] as UnityEngine.UI.Switch;
                                if (uiSwitch != null)
                                {
                                    uiSwitch.isOn = uiParameter.Value.Content is bool ? (bool)uiParameter.Value.Content : uiSwitch.isOn;
                                }
                                break;
                            
                            case ParameterUIComponentType.SLIDER:
                                UnityEngine.UI.Slider uiSlider = work_param.UIComponents[5] as UnityEngine.UI.Slider;
                                JObject jSliderInfo = uiParameter.Value.Content as JObject;
                                if (jSliderInfo != null)
                                {
                                    SliderInfo parsedData = jSliderInfo.ToObject<SliderInfo>();
                                    if (parsedData != null && uiSlider != null)
                                    {
                                        // The range is set before the value so the value is
                                        // clamped to the new range rather than the old one; e.g.
                                        // with an old range of 0 to 1, an imported range of 0 to
                                        // 100 and value 50 leave the slider at 50.
                                        uiSlider.minValue = parsedData.BeginValue;
                                        uiSlider.maxValue = parsedData.EndValue;
                                        uiSlider.value = parsedData.DefaultValue;
                                        uiSlider.wholeNumbers = parsedData.MovePlain;
                                    }
                                }
                                break;

                            case ParameterUIComponentType.TMP_INPUTFIELD:
                                TMP_InputField tmpInput = work_param.UIComponents[6] as TMP_InputField;
                                if (tmpInput != null)
                                {
                                    tmpInput.text = uiParameter.Value.Content is string ? uiParameter.Value.Content as string : tmpInput.text;
                                }
                                break;

                            case ParameterUIComponentType.TMP_TEXT:
                                TextMeshProUGUI tmpText = work_param.UIComponents[7] as TextMeshProUGUI;
                                if (tmpText != null)
                                {
                                    tmpText.text = uiParameter.Value.Content is string ? uiParameter.Value.Content as string : tmpText.text;
                                }
                                break;

                            case ParameterUIComponentType.TMP_DROPDOWN:
                                TMP_Dropdown tmpDropdown = work_param.UIComponents[8] as TMP_Dropdown;
                                JObject jTMPDropdownInfo = uiParameter.Value.Content as JObject;
                                
                                if (jTMPDropdownInfo != null)
                                {
                                    DropdownInfo parsedData = jTMPDropdownInfo.ToObject<DropdownInfo>();
                                    if (parsedData != null && tmpDropdown != null)
                                    {
                                        tmpDropdown.value = parsedData.IndexSelected;
                                    }
                                }
                                break;

                            default:
                                break;
                        }
                        break;

                    case ParameterStatusType.MONOBEHAVIOUR:
                        if (work_param.ScriptReference == null)
                        {
                            continue;
                        }
                        // The import method must return void and take one object parameter; it
                        // receives Content as loaded, without any conversion.
                        var calledMethodInfo = GetMethodInfoFromName(work_param.ScriptReference, work_param.ImportMethodName, typeof(void), new Type[] { typeof(object) });
                        if (calledMethodInfo != null)
                        {
                            calledMethodInfo.Invoke(work_param.ScriptReference, new object[] { uiParameter.Value.Content });
                        }
                        break;

                    case ParameterStatusType.SPECIAL_SLIDERBLOCK_Value:
                        SliderBlock uiSliderBlock = work_param.Special;
                        JObject jSliderBlockInfo = uiParameter.Value.Content as JObject;
                        if (jSliderBlockInfo != null)
                        {
                            SliderInfo parsedData = jSliderBlockInfo.ToObject<SliderInfo>();
                            if (parsedData != null && uiSliderBlock != null)
                            {
                                // Minimum and maximum are set before the value, in the same order
                                // as the plain slider case above.
                                uiSliderBlock.SetMinValue(parsedData.BeginValue);
                                uiSliderBlock.SetMaxValue(parsedData.EndValue);
                                uiSliderBlock.SetValue(parsedData.DefaultValue);
                                uiSliderBlock.slider.wholeNumbers = parsedData.MovePlain;
                            }
                        }
                        break;

                    case ParameterStatusType.SPECIAL_SLIDERBLOCK_Percentage:
                        SliderBlock uiSliderBlock_Percentage = work_param.Special;
                        JObject jSliderBlockPercentageInfo = uiParameter.Value.Content as JObject;
                        if (jSliderBlockPercentageInfo != null)
                        {
                            SliderInfo parsedData = jSliderBlockPercentageInfo.ToObject<SliderInfo>();
                            if (parsedData != null && uiSliderBlock_Percentage != null)
                            {
                                // Percentages are restored through the percentage setters,
                                // mirroring the getters used on export.
                                uiSliderBlock_Percentage.SetMinPercentageValue(parsedData.BeginValue);
                                uiSliderBlock_Percentage.SetMaxPercentageValue(parsedData.EndValue);
                                uiSliderBlock_Percentage.SetPercentage(parsedData.DefaultValue);
                                uiSliderBlock_Percentage.slider.wholeNumbers = parsedData.MovePlain;
                            }
                        }
                        break;

                    default:
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Appends without checking names; lookups by name in this class take the first module with a
    /// matching name, so a later duplicate is never selected.
    /// </summary>
    public void AddCommunicationModule(CommunicationModule module)
    {
        CommunicationModules.Add(module);
    }

    /// <summary>
    /// Makes sure the module list is non-null and, only for the first handler to start, creates the
    /// shared manager with debug mode on and loads Input.json into it when that file exists. Later
    /// handlers reuse the existing instance and never reload the file, and unlike the other file
    /// methods this load does not require gp.lock.
    /// </summary>
    void Start()
    {
        if (CommunicationModules == null)
        {
            CommunicationModules = new List<CommunicationModule>();
        }
        if (CommunicationManagerInstance == null)
        {
            CommunicationManagerInstance = CommunicationManager.CreateInstance();
            CommunicationManagerInstance.DebugMode = true;
            if (File.Exists(Application.dataPath + "/../Input.json"))
            {
                CommunicationSettings settings = CommunicationManager.ReadDataFromFile(Application.dataPath + "/../Input.json");
                CommunicationManagerInstance.DeserializeInputSettings(settings);
            }
        }
    }
}
