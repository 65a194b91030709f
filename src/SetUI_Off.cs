using UnityEngine;

public class SetUI_Off : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Hides this menu object under the supervising platform, where quitting goes through it.
        if (GPIsOn.IsOn())
            this.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
    }
}
