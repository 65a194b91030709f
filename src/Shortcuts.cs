/*
 * Reads keyboard shortcuts each frame. The arrow axis rotates this object in the session scene,
 * Escape or keypad 0 returns to the menu, and Enter starts the session or toggles the Stroop test.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class Shortcuts : MonoBehaviour
{
    UtilsEventManager m_utilsEventManager;
	public StroopManager m_stroopManager;
    public Camera m_camEye;
    public Button StartButton;

    // Start is called before the first frame update
    void Start()
    {
        m_utilsEventManager = GetComponent<UtilsEventManager>();
    }

    // Update is called once per frame
    void Update()
    {
        float f_RotateArrows = Input.GetAxis("HorizontalArrows");
        if (SceneManager.GetActiveScene().name == "ReflexVR_Session")
        {
            // Dead zone around zero; at full input the object turns 20 degrees per second around
            // Y.
            if (f_RotateArrows < -0.0001f || f_RotateArrows > 0.0001f)
            {
                Vector3 angle = transform.eulerAngles;
                angle.y += f_RotateArrows*20.0f * Time.deltaTime;
                transform.eulerAngles = angle;
            }

        }
        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Keypad0))
        {
            // Rendering is blanked and the settings object destroyed before the menu loads; the
            // return skips the Enter check for this frame.
            if (!GPIsOn.IsOn())
            {
                m_camEye.clearFlags = CameraClearFlags.SolidColor;
                m_camEye.cullingMask = 0;
                Destroy(GameObject.Find("ReflexVRData"));
                SceneManager.LoadScene("ReflexVR_Menu");
                return;
            }
        }
        if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter))
        {
            // Enter presses the start button only while UtilsEventManager.StartSequence is false.
            if (SceneManager.GetActiveScene().name == "ReflexVR_Session" && !m_utilsEventManager.StartSequence)
            {
                StartButton.onClick.Invoke();
            }
            else if (SceneManager.GetActiveScene().name == "ReflexVR_Stroop")
            {
                m_stroopManager.Play();
            }
        }
    }
}
