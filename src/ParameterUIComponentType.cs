/// <summary>
/// Kind of control behind a UI_COMPONENT parameter. Each value is also the slot of
/// CommunicationParameter.UIComponents that holds the control.
/// </summary>
public enum ParameterUIComponentType
{
    INPUTFIELD,
    TEXT,
    DROPDOWN,
    TOGGLE,
    SWITCH,
    SLIDER,
    TMP_INPUTFIELD,
    TMP_TEXT,
    TMP_DROPDOWN
}
