/*
 * Starts an exercise automatically when the program is launched with --autostart. An optional
 * integer after the flag sets a countdown in seconds, shown as large whole seconds, a small tenth
 * and a filling clock image. When the countdown ends, Update invokes the start button's click.
 * That click's listener marks the start as done and hides the canvas, so it fires once, and a
 * manual click ends the countdown the same way.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Exercice => arg --autostart
/// </summary>
public class PatientManager_AutoStart_Exercice : MonoBehaviour {

    public bool AutoStartEnabled = false;

    public bool simulateGPV3 = false;
    public Button startButton;

    [Header("Wait canvas")]
    public GameObject canvas;
    public Text timeBeforeStartText;
    public Image timerClockwise;

    private static Boolean arg_autostart = false;
    private static float arg_autostartTimer = 0;
    private bool _startTriggered;
    private float _elapsedTime;

    // Use this for initialization
    void Start () {
        canvas.SetActive(false);

        // An exact, case-sensitive match on the whole argument.
        arg_autostart = Environment.GetCommandLineArgs().ToList().Contains("--autostart");

        if (startButton != null)
        {
            startButton.onClick.AddListener(() =>
            {
                _startTriggered = true;
                canvas.SetActive(false);
            });
        }

        if (arg_autostart && AutoStartEnabled)
        {
            int idx = Environment.GetCommandLineArgs().ToList().IndexOf("--autostart");
            if (idx >= 0 && idx + 1 < Environment.GetCommandLineArgs().Length)
            {
                int timer;
                // A value that is not an integer leaves the static timer at its previous value.
                // That value is zero in a fresh run, which triggers the start on the first frame.
                if(int.TryParse(Environment.GetCommandLineArgs()[idx + 1], out timer))
                {
                    arg_autostartTimer = timer;
                }
                Debug.Log("Autostart timer set to " + arg_autostartTimer);
            }

            canvas.SetActive(arg_autostartTimer > 0);
        }
    }

    void Update()
    {
        if(arg_autostart && AutoStartEnabled && !_startTriggered)
        {
            //timer
            if (_elapsedTime >= arg_autostartTimer)
            {
                Debug.Log("Autostart triggered !");
                // startButton must be set when autostart is active. Its listener sets
                // _startTriggered, which stops further calls.
                startButton.onClick.Invoke();
            }
            //display
            float remainingTime = Mathf.Max(arg_autostartTimer - _elapsedTime, 0);
            // For example, 3.47 seconds left shows a large 3 and a small ,4.
            timeBeforeStartText.text = "<size=200>" + Mathf.Floor(remainingTime).ToString("F0") + "</size>" +
                                    "<size=50>," + ((int)((remainingTime - Mathf.Floor(remainingTime)) * 10)).ToString("D1") + "</size>";
            if(arg_autostartTimer != 0)
            {
                timerClockwise.fillAmount = _elapsedTime / arg_autostartTimer;
            }
            //update timer
            _elapsedTime += Time.deltaTime;
        }
    }
}
