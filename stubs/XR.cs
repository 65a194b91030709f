// Stand-in for the engine's XR module (UnityEngine.XR). No headset is loaded here: the device name
// and model are empty. InputTracking.Recenter has no tracking to reset.
namespace UnityEngine.XR
{
    public static class XRSettings
    {
        public static string loadedDeviceName { get { return ""; } }
    }

    public static class XRDevice
    {
        public static string model { get { return ""; } }
    }

    public static class InputTracking
    {
        public static void Recenter() { }
    }
}
