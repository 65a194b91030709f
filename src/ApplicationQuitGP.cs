using System.IO;
using UnityEngine;

public class ApplicationQuitGP : MonoBehaviour
{
    public bool wantQuit;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
      
    }


    public void OnApplicationQuit()
    {
        // The supervising platform counts as present only when both the lock file beside the game
        // folder and its settings file exist.
        if (File.Exists(Application.dataPath + "/../gp.lock") && File.Exists("C:/Users/" + System.Environment.UserName + "/AppData/LocalLow/Solvira/GPData/Settings.json"))
        {
            // Quitting is cancelled and flagged through wantQuit so the supervisor can handle the
            // exit.
            Application.CancelQuit();
            wantQuit = true;
        }
    }
}
