// Stand-in for the engine's XR module (UnityEngine.XR). No headset is loaded here: the device name
// and model are empty. InputTracking.Recenter has no tracking to reset; it counts the calls
// (RecenterCount) for the host to see.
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
        public static int RecenterCount { get; private set; }

        public static void Recenter() { RecenterCount++; }
    }
}
