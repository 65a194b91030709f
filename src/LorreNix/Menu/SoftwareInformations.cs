using UnityEngine;

namespace LorreNix.Menu
{
    /// <summary>
    /// Version and product identifier of the build, shown by MainMenu.
    /// </summary>
    public class SoftwareInformations : MonoBehaviour
    {
        public string softwareVersion = "X.X.X";
        public string productID = "";
    }
}
