using UnityEngine;
using UnityEngine.XR;

/// <summary>
/// VRDeviceManager
/// </summary>
public class VRDeviceManager : MonoBehaviour
{
	/// <summary>
	/// Name of the current device
	/// </summary>
	[SerializeField]
	private static string m_VRDevice;

	/// <summary>
	/// Name of the current device Model
	/// </summary>
	[SerializeField]
	private static string m_VRModel;

	/// <summary>
	/// Static and set in Start, so it reads false until some instance has run Start.
	/// </summary>
	private static bool m_OVR = false;

	// Start is called before the first frame update
	private void Start()
	{
		m_VRDevice = XRSettings.loadedDeviceName;
		m_VRModel = XRDevice.model;

		// Exact, case-sensitive match on the loaded XR device name.
		if (m_VRDevice == "Oculus")
			m_OVR = true;
	}

	// Update is called once per frame
	private void Update()
	{
	}

	public static bool IsOVR()
	{
		return m_OVR;
	}

	public static string GetDeviceName()
	{
		return m_VRDevice;
	}

	public static string GetModelName()
	{
		return m_VRModel;
	}
}
