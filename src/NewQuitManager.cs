/*
 * Escape or Quit ends the session: when a gp.lock file exists beside the data folder the
 * application quits, otherwise scene 0 is loaded. When quitting with that file present,
 * BeforeRefreshOutput listeners run before the output file is refreshed.
 */
using System.IO;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;

public class NewQuitManager : MonoBehaviour
{
    public CommunicationManagerHandler communicationManager;

    public UnityEvent BeforeRefreshOutput;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Quit();
        }
    }

    public void Quit()
    {
        if (File.Exists(Application.dataPath + "/../gp.lock"))
        {
            Application.Quit();
        }
        else
        {
            SceneManager.LoadScene(0);
        }
    }

    /// <summary>
    /// On application quit, the output file is refreshed if the lock exists
    /// </summary>
    private void OnApplicationQuit()
    {
        if (File.Exists(Application.dataPath + "/../gp.lock"))
        {
            BeforeRefreshOutput.Invoke();
            communicationManager.RefreshOutputFile();
        }
    }
}
