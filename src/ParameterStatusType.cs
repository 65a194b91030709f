/// <summary>
/// Where a communication parameter takes its value from and sends it back to.
/// </summary>
public enum ParameterStatusType
{
    GLOBAL_FSM,
    LOCAL_FSM,
    UI_COMPONENT,
    MONOBEHAVIOUR,
    SPECIAL_SLIDERBLOCK_Value,
    SPECIAL_SLIDERBLOCK_Percentage
}
