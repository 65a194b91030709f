using System.IO;
using UnityEngine;

public class GPIsOn : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// True only when both files exist; reads the disk on every call.
    /// </summary>
    public static bool IsOn()
    {
        if (File.Exists(Application.dataPath + "/../gp.lock") && File.Exists("C:/Users/" + System.Environment.UserName + "/AppData/LocalLow/Solvira/GPData/Settings.json"))
            return true;

        return false;
    }
}
