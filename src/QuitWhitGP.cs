using UnityEngine;

public class QuitWhitGP : MonoBehaviour
{
    public CommunicationManagerHandler ComManHandler;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // The quit keys work only under the supervising platform, where menus are hidden.
        if (GPIsOn.IsOn())
        {
            if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Joystick1Button6))
            {
                Application.Quit();
            }
        }
    }

    private void OnApplicationQuit()
    {
        // Refreshes the output file on every quit; ComManHandler must be assigned or this throws.
        ComManHandler.RefreshOutputFile();
    }
}
