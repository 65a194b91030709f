using UnityEngine;

public class Quitapplication : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Quit()
    {
        // Ignored in the editor; also goes through any OnApplicationQuit handlers.
        Application.Quit();
    }
}
