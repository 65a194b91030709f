/*
 * Drives the wall configuration and session UI. Start finds the ReflexVRData object and the
 * CanvasUI timer text, and turns the countdown on when the stored session time is positive. Once a
 * sequence starts, Update subtracts frame time from that shared session time and shows it. At zero
 * it quits if GPIsOn.IsOn() is true, otherwise it destroys the data object and loads the menu
 * scene. UI callbacks select and start one SequenceBehaviour, set the trap flag, and nudge the
 * wall sliders before regenerating the wall.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.XR;
using UnityEngine.UI;
using TMPro;

public class UtilsEventManager : MonoBehaviour
{
    #region Global Variable
    // ###############################
    //      Global variable
    // ###############################

    // Data for Timer
    private ReflexVRData _Data;
    private GameObject canvasUI;
    private GameObject TimerUI;
    private TMP_Text TimerText;
    private bool TimerIsActiv = false;

    // Reset button timer
    private bool resetCubeSize = false;
    /// <summary>
    /// These are lock durations for the two reset handlers. Set to 0.01 s, a lock usually clears on
    /// the next frame or two.
    /// </summary>
    private float TimerResetCubeSize = 0.0f;
    private bool resetVerticalSpacing = false;
    private float TimerResetVerticalSpacing = 0.0f;
    /// <summary>
    /// Counts down from 1.5 s after scene start; both reset handlers do nothing until it reaches 0.
    /// </summary>
    private float WaitTimer = 1.5f;

    // Slider value
    public Slider CubeSizeSlider;
    public Slider VerticalSpacingSlider;

    // External scripts
    public PlayMakerFSM playmaker;

    [HideInInspector]
    public bool StartSequence = false;
    #endregion

    #region Built-in Functions
    // ##############################
    //      Builtin function
    // ##############################

    void Start()
    {
        _Data = GameObject.Find("ReflexVRData").GetComponent<ReflexVRData>();

        canvasUI = GameObject.Find("CanvasUI");
        TimerUI = canvasUI.transform.Find("WallConfigurationPanel/SessionTime/Timer").gameObject;
        TimerText = TimerUI.GetComponent<TMP_Text>();

        // A session time below 0.0001 leaves the countdown off, and Update then hides the timer
        // text.
        if (_Data.SessionTime >= 0.0001f)
        {
            TimerIsActiv = true;
        }
    }

    void Update()
    {
        WaitTimer -= Time.deltaTime;

        // Timer gestion for reset bouton
        if (resetCubeSize)
        {
            TimerResetCubeSize -= Time.deltaTime;
            if (TimerResetCubeSize <= 0.0f)
            {
                resetCubeSize = false;
            }
        }
        if (resetVerticalSpacing)
        {
            TimerResetVerticalSpacing -= Time.deltaTime;
            if (TimerResetVerticalSpacing <= 0.0f)
            {
                resetVerticalSpacing = false;
            }
        }

        // Timer update in canvas
        if (TimerIsActiv && StartSequence)
        {
            _Data.SessionTime -= Time.deltaTime;
            // Shown with one decimal, so 12.34 becomes 12.3.
            TimerText.text = _Data.SessionTime.ToString("0.0");

            if (_Data.SessionTime <= 0.0f)
            {
                if (GPIsOn.IsOn())
                {
                    Application.Quit();
                }
                else
                {
                    Destroy(GameObject.Find("ReflexVRData"));
                    SceneManager.LoadScene("ReflexVR_Menu");
                }
            }
        }
        else if (!TimerIsActiv && TimerUI.activeSelf)
        {
            TimerUI.SetActive(false);
        }
    }

    void Timer()
    {

    }
    #endregion

    #region UI event functions

    // Function to change cube scale
    public void RescaleWallCubes(float factor)
    {
        // Only the first active child of this object is processed. Each of its children is reset
        // to the BaseScale stored on its Cube child.
        foreach (Transform parent in this.transform)
        {
            if (parent.gameObject.activeInHierarchy)
            {
                foreach (Transform child in parent)
                {
                    child.localScale = child.transform.Find("Cube").GetComponent<CubeInformations>().BaseScale;
                }
                break;
            }
        }
    }

    // Function to change the selected preset sequence
    public void ChangingPresetSequence(int index)
    {
        SequenceBehaviour[] sequenceBehaviours = this.GetComponents<SequenceBehaviour>();

        for (int i = 0; i < sequenceBehaviours.Length; ++i)
        {
            // Enables only the component at index; an index outside the array disables every one.
            sequenceBehaviours[i].enabled = index == i;
        }
    }

    // Function started by UI 'Commencer/Arreter' button
    public void StartPlaySequenceFromButton()
    {
        GameObject buttonPlayerStart = GameObject.Find("CanvasUI/SessionConfigurationPanel_Sequence/Button");
        // The button label holds the session state. If it already reads the stop text, the press
        // ends the session the same way the countdown does.
        if (buttonPlayerStart.transform.Find("Text").GetComponent<TextMeshProUGUI>().text == "Arrêter la séance")
        {
            if (GPIsOn.IsOn())
            {
                Application.Quit();
            }
            else
            {
                Destroy(GameObject.Find("ReflexVRData"));
                SceneManager.LoadScene("ReflexVR_Menu");
            }
            return;
        }
        buttonPlayerStart.transform.Find("Text").GetComponent<TextMeshProUGUI>().text = "Arrêter la séance";
        StartPlaySequence();
    }

    // Function to start the selected preset sequence
    public void StartPlaySequence()
    {
        // Flips StartSequence, which gates the countdown in Update.
        StartSequence = !StartSequence;
        SequenceBehaviour[] sequenceBehaviours = this.GetComponents<SequenceBehaviour>();

        for (int i = 0; i < sequenceBehaviours.Length; ++i)
        {
            // Starts only the first enabled sequence, as a coroutine.
            if (sequenceBehaviours[i].enabled)
            {
                StartCoroutine(sequenceBehaviours[i].PlaySequence());
                break;
            }
        }
    }

    // Function to change color when a trap has found
    public void ChangeTrap(bool isOn)
    {
        this.GetComponent<TextColorBehaviour>().Trap = isOn;
    }

    // Function to reset cube size in configuration panel
    public void ResetCubeSize()
    {
        if ((!resetCubeSize) && (WaitTimer <= 0.0f))
        {
            TimerResetCubeSize = 0.01f;
            resetCubeSize = true;

            // Moves the slider down 0.01 and rebuilds the wall through GridGenerationScript.
            CubeSizeSlider.value -= 0.01f;
            this.GetComponent<GridGenerationScript>().RegenerateWall();
        }    
    }

    // Function to reset y pos in configuration panel
    public void ResetVerticalSpacing(float y)
    {
        // Also refused while the cube-size lock is active, so the two resets do not run in the
        // same short window.
        if ((!resetVerticalSpacing) && (!resetCubeSize) && (WaitTimer <= 0.0f))
        {
            TimerResetVerticalSpacing = 0.01f;
            resetVerticalSpacing = true;

            // A y at or below -0.2, such as -0.5, lowers the slider by 0.2. Anything else, such as
            // -0.1, lowers it by 0.01.
            if (y <= -0.2f)
            {
                VerticalSpacingSlider.value -= 0.2f;
            }
            else
            {
                VerticalSpacingSlider.value -= 0.01f;
            }
            this.GetComponent<GridGenerationScript>().RegenerateWall();
            // After rebuilding, notifies the PlayMaker state machine through its SetYPos event.
            playmaker.SendEvent("SetYPos");
        }
    }
    #endregion

    #region Private Function
    #endregion

    #region Public Function
    #endregion
}
