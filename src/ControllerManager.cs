using UnityEngine;

/// <summary>
/// Abstract class to simplificate management Oculus and SteamVR controll
/// </summary>
public abstract class ControllerManager : MonoBehaviour
{
	//--- Attributes ------------------------------------------------------------------
	protected static float m_timer_trigger_pressed = 0;

	//--- Params ------------------------------------------------------

	public bool m_pressed = false;
	public bool m_cliked = false;
	protected Vector3 m_position;
	protected Vector3 m_eulerAngles;
	protected Quaternion m_rotation;
	protected int m_keydown = 0;
	/// <summary>
	/// Negative means no timed vibration is pending; HapticWhitTime sets a positive length.
	/// </summary>
	protected float m_haptic_timer = -1.0f;
	protected bool m_stop_trigger_button = false;

	//--- Function ------------------------------------

	/// <summary>
	/// SwapControllersIndex used to change controller's number when game started
	/// </summary>
	/// <param name="_newIndex">New controller's number</param>
	/// <param name="_again">if controller's number is already use switch it</param>
	public abstract void SwapControllersIndex(int _newIndex, bool _again = true);

	/// <summary>
	/// GetIndex use to know controller index
	/// </summary>
	/// <returns></returns>
	public abstract int GetIndex();

	/// <summary>
	/// IsLost use to know is controller is found or not
	/// </summary>
	/// <returns></returns>
	public abstract bool IsLost();

	/// <summary>
	/// GetPadPressDown invert Axis of Vive Pad for Oculus
	/// </summary>
	public abstract bool GetPadPressDown();

	/// <summary>
	/// StopTriggerButton use to desable Trigger actions
	/// </summary>
	public void StopTriggerButton()
	{
		// Also clears pressed and click state so no held press survives the stop.
		m_stop_trigger_button = true;
		m_keydown = 0;
		m_cliked = false;
		m_pressed = false;
	}

	/// <summary>
	/// RestartTriggerButton use to reable Trigger actions
	/// </summary>
	public void RestartTriggerButton()
	{
		m_stop_trigger_button = false;
	}

	/// <summary>
	/// GetKeyDown return keydown
	/// </summary>
	public bool GetKeyDown()
	{
		return m_cliked;
	}

	/// <summary>
	/// GetKey return key
	/// </summary>
	public bool GetKey()
	{
		return m_pressed;
	}

	/// <summary>
	/// Set position, rotation and euler angles in real time
	/// </summary>
	private void FixedUpdate()
	{
		m_position = gameObject.transform.position;
		m_eulerAngles = gameObject.transform.eulerAngles;
		m_rotation = gameObject.transform.rotation;
	}

	/// <summary>
	/// Haptic current controller
	/// </summary>
	public abstract void Haptic();

	/// <summary>
	/// Haptic current controller.
	/// </summary>
	/// <param name="timer">Time of the vibration</param>
	public void HapticWhitTime(float timer)
	{
		m_haptic_timer = timer;
	}

	/// <summary>
	/// HapticWhitPower Haptic current controller with a power
	/// </summary>
	/// <param name="_power">Haptic's power</param>
	public abstract void HapticWhitPower(ushort _power);
}
