// Stand-in for the SteamVR plugin (namespace Valve.VR): SteamVR_Render, the component that renders
// to the headset. There is no headset here, so it has nothing to do.
using UnityEngine;

namespace Valve.VR
{
    public class SteamVR_Render : MonoBehaviour { }
}
