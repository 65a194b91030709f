namespace UnityEngine.UI
{
    /// <summary>
    /// On/off switch of the project's UI (not the engine's Toggle). The platform link reads and
    /// writes its state.
    /// </summary>
    public class Switch : MonoBehaviour
    {
        public bool isOn;
    }
}
