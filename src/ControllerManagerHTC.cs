/*
 * Controller manager for the HTC setup whose overrides are empty or return fixed values: no pad
 * press, never lost, and an index of -1. Update lowers the inherited haptic timer each frame and,
 * while it stays positive, calls HapticWhitPower(5000), which here does nothing.
 */
using UnityEngine;
using Valve.VR;
using UnityEngine.XR;

public class ControllerManagerHTC : ControllerManager
{
    #region Global Variable
    // ###############################
    //      Global variable
    // ###############################

    [SerializeField]
    private ControllerManagerHTC m_controller_2;

    [SerializeField]
    private ResetView m_recenter;
    #endregion

    #region Built-in Functions
    // ###############################
    //      Builtin function
    // ###############################

    void Start()
    {
    }

    void Update()
    {
        // The timer is counted down by frame time, and any positive value keeps the haptic call
        // repeating every frame.
        m_haptic_timer -= Time.deltaTime;
        if (m_haptic_timer > 0.0f)
        {
            HapticWhitPower(5000);
        }
    }
    #endregion

    #region Private Function
    #endregion

    #region Public Function
    public override bool GetPadPressDown()
    {
        return (false);
    }

    public override void SwapControllersIndex(int _newIndex, bool _again = true)
    {
    }

    public override bool IsLost()
    {
        return (false);
    }

    public override void Haptic()
    {
    }

    public override void HapticWhitPower(ushort _power)
    {
    }

    public override int GetIndex()
    {
        return (-1);
    }
    #endregion
}
