/*
 * Skips a menu when the program is launched with --gpv3. After WaitFrameCount frames, Update
 * invokes the click of the start button and of every listed button that is active in the
 * hierarchy, and it repeats this each frame until one of those clicks sets _startTriggered. The
 * listeners registered in Awake set that flag, so any click, automatic or manual, ends the
 * auto-clicking. The attached image is shown in Awake and hidden in Start unless a skip is
 * requested.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Menu => arg --gpv3
/// </summary>
public class PatientManager_AutoStart_Menu : MonoBehaviour
{
    public bool debug_simulateGPv3Args = false;

    public bool SkipMenuEnabled = true;
    public int WaitFrameCount = 3;
    public Button startButton;

    public List<Button> startButtonList = new List<Button>();

    private Image _autoStartImage;

    private static Boolean arg_gpv3 = false;
    private bool _startTriggered;
    private int _frameCount;

    void Awake()
    {
        _autoStartImage = this.GetComponent<Image>();
        if (_autoStartImage != null) _autoStartImage.enabled = true;

        if (startButton)
        {
            startButton.onClick.AddListener(() => { _startTriggered = true; });
        }

        //for each child found
        foreach (var button in startButtonList)
        {
            // Inactive buttons get the listener too, so a button shown later stops the auto-clicks.
            if (button != null)
            {
                button.onClick.AddListener(() => { _startTriggered = true; });
            }
        }
    }

    void Start()
    {       
        // An exact, case-sensitive match, read after Awake has already shown the image.
        arg_gpv3 = Environment.GetCommandLineArgs().ToList().Contains("--gpv3");

        if (arg_gpv3 && SkipMenuEnabled)
        {
            Debug.Log("Skip menu required.");            
        }
        else
        {
            if (_autoStartImage != null) _autoStartImage.enabled = false; 
        }
    }

    void Update()
    {
        if (!_startTriggered && arg_gpv3 && SkipMenuEnabled)
        {
            //wait after amountOfFrame before launching
            if (_frameCount >= WaitFrameCount)
            {
                // With a WaitFrameCount of 3, the first three frames only count up and the fourth
                // frame starts clicking. If no button is active, clicking is retried every frame.
                Debug.Log("[GPV3] Menu : AutoStart triggered");

                //trigger every buttons
                if(startButton != null && startButton.gameObject.activeInHierarchy) startButton.onClick.Invoke();

                //for each child found
                foreach(var button in startButtonList)
                {
                    if (button != null && button.gameObject.activeInHierarchy)
                    {
                        button.onClick.Invoke();
                    }
                }
            }
            else
            {
                _frameCount++;
            }
        }
    }
}
