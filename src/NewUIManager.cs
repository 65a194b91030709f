/*
 * Keeps the session settings panel and the shared NewReflexVRData.instance values in step, and
 * shows the running results from wallManager. Start copies the stored data into the widgets once.
 * After that, every Update shows or hides tracker-dependent objects, applies keyboard nudges,
 * copies every widget back into the data, locks advanced controls while wallManager.started is
 * set, syncs the mode dropdown with the three mode toggles and, unless advanced settings are on,
 * derives the balloon grid size. Because InterfaceToValues runs every frame, any value it copies
 * that is changed elsewhere in the data is overwritten unless the matching widget is changed too.
 */
using UnityEngine;
using LorreNix.TrackerManager;
using UnityEngine.UI;
using System;

public class NewUIManager : MonoBehaviour
{
    /// <summary>
    /// Read every frame for its started flag, balloon bounds, timers, scores and arrow sliders, so
    /// it must be assigned before Start runs.
    /// </summary>
    public NewWallManager wallManager;

    /// <summary>
    /// CHOICES
    /// </summary>
    public Dropdown GhostDropdown_Choice;
    /// <summary>
    /// Mode toggles tied to the dropdown by index: 0 one hand, 1 both hands, 2 separated hands.
    /// Update turns on the toggle matching the dropdown, and ChangeMode moves the dropdown when a
    /// toggle turns on.
    /// </summary>
    public Toggle Toggle_ModeOneHand;
    public Toggle Toggle_ModeBothHand;
    public Toggle Toggle_ModeSeparatedHand;
    public SliderBlock SliderBlock_AngleHorizontal;
    public SliderBlock SliderBlock_AngleVertical;
    public SliderBlock SliderBlock_WallHeight;
    public SliderBlock SliderBlock_WallDistance;
    public SliderBlock SliderBlock_BalloonsSize;        
    public Toggle Toggle_EnableTraps;

    public Toggle Toggle_AdvancedSettings;
    /// <summary>
    /// Grid size text fields. Column text is parsed as an integer clamped to 1..25 and row text to
    /// 1..10; when advanced settings are off, Update overwrites both with the derived grid.
    /// </summary>
    public InputField InputField_Columns;
    public InputField InputField_Raws;

    public SliderBlock SliderBlock_PauseDuration;
    public SliderBlock SliderBlock_DisplayDuration;
    public SliderBlock SliderBlock_TrapPercentage;
    public Toggle Toggle_FlatWall;

    public SliderBlock SliderBlock_DeltaAngle;
    public SliderBlock SliderBlock_DeltaLeftHand;
    public SliderBlock SliderBlock_DeltaRightHand;
    public DropdownBlock_Sprites DropdownBlock_WallMaterial;


    public GameObject Panel_AdvancedSettings;
    public GameObject Panel_SeparatedHandsSettings;

    /// <summary>
    /// RESULTS
    /// </summary>
    public Text Result_Time;
    public Text Result_TimeRemaining;
    public Text Result_Score;
    public Text Result_Touched;
    public Text Result_Error;
    public Text Result_Fail;
    public Text Result_Reaction;
    public Text Result_ReactionAverage;

    /// <summary>
    /// These controls are interactive only while wallManager.started is false, and their texts and
    /// fill images change colour with the same flag.
    /// </summary>
    public Selectable[] advancedSettings;
    public Text[] advancedSettings_Texts;
    public Image[] advancedSettings_FillImage;


    public GameObject Button_Play;
    public GameObject Button_Pause;

    /// <summary>
    /// VISIBLE OR NOT
    /// </summary>
    public GameObject[] trakerSettings;
    /// <summary>
    /// Shown only when at least one tracker is active and the stored hand type is SeparatedHands;
    /// trakerSettings needs only an active tracker and noTrakerSettings needs none. Null entries
    /// are skipped.
    /// </summary>
    public GameObject[] trakerSettingsSeparatedHands;

    public GameObject[] noTrakerSettings;

    /// <summary>
    /// Copied into NewReflexVRData.instance.invertedHands on every InterfaceToValues call.
    /// </summary>
    public Toggle invertedHands;

    // Start is called before the first frame update
    void Start()
    {
        // Start runs before the first Update, so the widgets hold the stored values before
        // InterfaceToValues first copies them back; in the other order the widgets' default values
        // would replace the stored data.
        ValuesToInterface();
        ShowResults();
    }

    // Update is called once per frame
    void Update()
    {
        // Null or destroyed entries test false and are skipped; the active tracker list is queried
        // afresh for each entry.
        foreach (GameObject g in trakerSettings)
        {
            if (g)
            {
                g.SetActive(TrackersManager.GetActiveTrackers().Count>0);
            }
        }

        foreach (GameObject g in trakerSettingsSeparatedHands)
        {
            if (g)
            {
                g.SetActive(TrackersManager.GetActiveTrackers().Count > 0 &&
                    NewReflexVRData.instance.SequenceHandType == NewReflexVRData.HandType.SeparatedHands);
            }
        }

        foreach (GameObject g in noTrakerSettings)
        {
            if (g)
            {
                g.SetActive(TrackersManager.GetActiveTrackers().Count == 0);
            }
        }

        ShowResults();
        // A held horizontal axis shifts the angle offset by 50 per second of frame time, so full
        // deflection for 0.2 s adds 10. The slider is set at once because InterfaceToValues below
        // copies the slider back into the data and would otherwise undo the change.
        if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) > 0.01f)
        {
            NewReflexVRData.instance.HorizontalAngleOffset += Input.GetAxisRaw("Horizontal") * 50.0f* Time.deltaTime;
            SliderBlock_DeltaAngle.SetValue(NewReflexVRData.instance.HorizontalAngleOffset);
        }
        if (Mathf.Abs(Input.GetAxisRaw("Vertical")) > 0.01f)
        {
            // The vertical axis changes wall height by 1 per second of frame time; the slider is
            // updated for the same reason as above.
            NewReflexVRData.instance.WallHeight += Input.GetAxisRaw("Vertical") * Time.deltaTime;
            SliderBlock_WallHeight.SetValue(NewReflexVRData.instance.WallHeight);
        }

        // Runs after the keyboard edits and before the grid derivation, so the derivation uses
        // this frame's angle, distance and height.
        InterfaceToValues();

        // While started, advanced controls can't be used and their texts and fills take a
        // half-transparent grey; otherwise texts are dark grey and fills opaque.
        foreach (Selectable s in advancedSettings)
        {
            s.interactable = !wallManager.started;
        }
        foreach (Text t in advancedSettings_Texts)
        {
            t.color = !wallManager.started ? new Color(0.2f, 0.2f, 0.2f, 1.0f) : new Color(0.78f, 0.78f, 0.78f, 0.5f);
        }
        foreach (Image t in advancedSettings_FillImage)
        {
            t.color = !wallManager.started ? new Color(0.0f, 0.91f, 0.91f, 1.0f) : new Color(0.78f, 0.78f, 0.78f, 0.5f);
        }

        {
            // The dropdown index drives the toggles each frame, so a toggle change sticks only if
            // it also moves the dropdown, as ChangeMode does. Values outside 0..2 leave the
            // toggles as they are.
            switch (GhostDropdown_Choice.value)
            {
                case 0:
                    Toggle_ModeOneHand.isOn = true;
                    break;
                case 1:
                    Toggle_ModeBothHand.isOn = true;
                    break;
                case 2:
                    Toggle_ModeSeparatedHand.isOn = true;
                    break;
            }

            // Return flips started on each press; Play is shown while stopped and Pause while
            // started.
            if (Input.GetKeyDown(KeyCode.Return))
            {
                wallManager.started = !wallManager.started;
            }
            Button_Play.SetActive(!wallManager.started);
            Button_Pause.SetActive(wallManager.started);

            // Minimum wall height is half of the vertical slider value plus the balloon height: a
            // vertical value of 1.0 and a balloon height of 0.3 give 0.65.
            SliderBlock_WallHeight.SetMinValue(
                0.5f*(SliderBlock_AngleVertical.GetValue() + wallManager.GetBalloonRealBounds().y));

            // Without advanced settings the grid is derived from geometry. Each column takes w√2,
            // the diagonal of a square of the balloon bound width w, and the wall width is the arc
            // 2π·distance·angle/360. With distance 1, angle 90 and w 0.2, the arc is 1.571 and a
            // column 0.283, so floor(5.55) gives 5 columns, clamped to 1..25.
            if (!Toggle_AdvancedSettings.isOn) 
            {
                float columnsWidth = Mathf.Sqrt(2.0f * Mathf.Pow(wallManager.GetBalloonRealBounds().x, 2.0f));
                float totalWallWidth = 2.0f * Mathf.PI * (NewReflexVRData.instance.DistanceToBalloons) * NewReflexVRData.instance.HorizontalAngle / 360.0f;
                NewReflexVRData.instance.BallonsMatrix.x = Mathf.Clamp(Mathf.FloorToInt(totalWallWidth / columnsWidth), 1, 25);

                // Rows take 0.9 of the balloon height: vertical height 1.0 and balloon height 0.2
                // give floor(5.56) = 5 rows, clamped to 1..10. Writing the counts back into the
                // text fields keeps the next frame's parse in InterfaceToValues from changing
                // them.
                float rawsHeight = 0.9f* wallManager.GetBalloonRealBounds().y;
                NewReflexVRData.instance.BallonsMatrix.y = Mathf.Clamp(Mathf.FloorToInt(NewReflexVRData.instance.VerticalHeight / rawsHeight), 1, 10);

                InputField_Columns.text = NewReflexVRData.instance.BallonsMatrix.x.ToString();
                InputField_Raws.text = NewReflexVRData.instance.BallonsMatrix.y.ToString();
            }
        }
    }

    /// <summary>
    /// Copies the stored data into every widget. LeftHandOnly and RightHandOnly both map to the
    /// one-hand toggle, so the UI shows no side. The dropdown then follows the toggles, falling
    /// back to 1 (both hands) when neither the one-hand nor the separated toggle is on.
    /// </summary>
    void ValuesToInterface()
    {
        if (NewReflexVRData.instance.SequenceHandType == NewReflexVRData.HandType.LeftHandOnly ||
            NewReflexVRData.instance.SequenceHandType == NewReflexVRData.HandType.RightHandOnly)
            Toggle_ModeOneHand.isOn = true;
        if (NewReflexVRData.instance.SequenceHandType == NewReflexVRData.HandType.BothHands)
            Toggle_ModeBothHand.isOn = true;
        if (NewReflexVRData.instance.SequenceHandType == NewReflexVRData.HandType.SeparatedHands)
            Toggle_ModeSeparatedHand.isOn = true;

        if (Toggle_ModeOneHand.isOn)
            GhostDropdown_Choice.value = 0;
        else if (Toggle_ModeSeparatedHand.isOn) GhostDropdown_Choice.value = 2;
        else GhostDropdown_Choice.value = 1;

        SliderBlock_AngleHorizontal.SetValue(NewReflexVRData.instance.HorizontalAngle);
        SliderBlock_AngleVertical.SetValue(NewReflexVRData.instance.VerticalHeight);
        SliderBlock_WallDistance.SetValue(NewReflexVRData.instance.DistanceToBalloons);
        // Balloon size, trap percentage and arrow length use SetPercentage here and GetPercentage
        // in InterfaceToValues, so both directions go through the same percentage accessors.
        SliderBlock_BalloonsSize.SetPercentage(NewReflexVRData.instance.BalloonSize);
        Toggle_EnableTraps.isOn = NewReflexVRData.instance.EnableTraps;

        Toggle_AdvancedSettings.isOn = NewReflexVRData.instance.advancedSettings;
        InputField_Columns.text = NewReflexVRData.instance.BallonsMatrix.x.ToString("F0");
        InputField_Raws.text = NewReflexVRData.instance.BallonsMatrix.y.ToString("F0");


        SliderBlock_PauseDuration.SetValue(NewReflexVRData.instance.TimeBetweenTwoBalloons);
        SliderBlock_DisplayDuration.SetValue(NewReflexVRData.instance.BalloonDuration);
        SliderBlock_TrapPercentage.SetPercentage(NewReflexVRData.instance.TrapsPercentage);
        Toggle_FlatWall.isOn = NewReflexVRData.instance.UseFlatWall;
        SliderBlock_WallHeight.SetValue(NewReflexVRData.instance.WallHeight);

        SliderBlock_DeltaAngle.SetValue(NewReflexVRData.instance.HorizontalAngleOffset);
        SliderBlock_DeltaLeftHand.SetValue(NewReflexVRData.instance.SequenceLeftAngleDelta);
        SliderBlock_DeltaRightHand.SetValue(NewReflexVRData.instance.SequenceRightAngleDelta);
        DropdownBlock_WallMaterial.SetSelectedIndex(NewReflexVRData.instance.materialIndex);


        // Panel visibility follows the toggles just set from the data; InterfaceToValues repeats
        // this every frame.
        Panel_AdvancedSettings.SetActive(Toggle_AdvancedSettings.isOn);
        Panel_SeparatedHandsSettings.SetActive(Toggle_ModeSeparatedHand.isOn);

        /// <summary>
        ///  la valeur de longueur de la flèche est gérée directement par l'asset ArrowCursor
        ///  qui enregistre sa valeur dans un fichier sauvegardé
        ///  La Wallamnager lit les valeurs du fichier
        ///  Cependant, pour l'initialisation, on initialise le curseur avec la même valeur
        /// </summary>
        /// 
        wallManager.Slider_ArrowInclinaison.SetValue(NewReflexVRData.instance.stickTilt);
        wallManager.Slider_ArrowLength.SetPercentage(NewReflexVRData.instance.stickLength);
    }

    /// <summary>
    /// Copies every widget into NewReflexVRData.instance, and Update calls it each frame. The
    /// hand-mode checks run in order, so if more than one toggle is on the later one wins, with
    /// separated hands last.
    /// </summary>
    void InterfaceToValues()
    {
        // The one-hand toggle writes LeftHandOnly unless the stored one-hand mode is RightHandOnly.
        if (Toggle_ModeOneHand.isOn && NewReflexVRData.instance.SequenceHandType != NewReflexVRData.HandType.RightHandOnly) NewReflexVRData.instance.SequenceHandType = NewReflexVRData.HandType.LeftHandOnly;
        if (Toggle_ModeBothHand.isOn) NewReflexVRData.instance.SequenceHandType = NewReflexVRData.HandType.BothHands;
        if (Toggle_ModeSeparatedHand.isOn) NewReflexVRData.instance.SequenceHandType = NewReflexVRData.HandType.SeparatedHands;

        // The cast truncates: a slider at 89.9 stores 89.
        NewReflexVRData.instance.HorizontalAngle = (int)SliderBlock_AngleHorizontal.GetValue();
        NewReflexVRData.instance.VerticalHeight = SliderBlock_AngleVertical.GetValue();
        NewReflexVRData.instance.DistanceToBalloons = SliderBlock_WallDistance.GetValue();
        NewReflexVRData.instance.BalloonSize = SliderBlock_BalloonsSize.GetPercentage();
        NewReflexVRData.instance.EnableTraps = Toggle_EnableTraps.isOn;

        NewReflexVRData.instance.advancedSettings = Toggle_AdvancedSettings.isOn;
        try
        {
            // Input is clamped to 1..25, so Abs has no effect.
            NewReflexVRData.instance.BallonsMatrix.x = Mathf.Abs(Mathf.Clamp(int.Parse(InputField_Columns.text), 1, 25));
        }
        catch (Exception e)
        {
            // Text that does not parse keeps the last valid count.
        }
        try
        {
            // Rows use the same rule with range 1..10.
            NewReflexVRData.instance.BallonsMatrix.y = Mathf.Abs(Mathf.Clamp(int.Parse(InputField_Raws.text), 1, 10));
        }
        catch (Exception e)
        {
        }


        NewReflexVRData.instance.TimeBetweenTwoBalloons = SliderBlock_PauseDuration.GetValue();
        NewReflexVRData.instance.BalloonDuration = SliderBlock_DisplayDuration.GetValue();
        NewReflexVRData.instance.TrapsPercentage = SliderBlock_TrapPercentage.GetPercentage();
        NewReflexVRData.instance.UseFlatWall = Toggle_FlatWall.isOn;
        NewReflexVRData.instance.WallHeight = SliderBlock_WallHeight.GetValue();

        NewReflexVRData.instance.HorizontalAngleOffset = SliderBlock_DeltaAngle.GetValue();
        // Casts truncate toward zero, so -4.7 stores -4.
        NewReflexVRData.instance.SequenceLeftAngleDelta = (int)SliderBlock_DeltaLeftHand.GetValue();
        NewReflexVRData.instance.SequenceRightAngleDelta = (int)SliderBlock_DeltaRightHand.GetValue();

        NewReflexVRData.instance.materialIndex = DropdownBlock_WallMaterial.GetSelectedIndex();

        Panel_AdvancedSettings.SetActive(Toggle_AdvancedSettings.isOn);
        Panel_SeparatedHandsSettings.SetActive(Toggle_ModeSeparatedHand.isOn);

        /// <summary>
        ///  la valeur de longueur de la flèche est gérée directement par l'asset ArrowCursor
        ///  qui enregistre sa valeur dans un fichier sauvegardé
        ///  La Wallamnager lit les valeurs du fichier
        /// </summary>
        /// 
        NewReflexVRData.instance.stickTilt = wallManager.Slider_ArrowInclinaison.GetValue();
        NewReflexVRData.instance.stickLength = wallManager.Slider_ArrowLength.GetPercentage();

        NewReflexVRData.instance.invertedHands = invertedHands.isOn;
    }

    /// <summary>
    /// RESULTS
    /// </summary>
    void ShowResults()
    {
        // Elapsed and remaining time are shown with one decimal; the remaining-time text's parent
        // object is hidden while wallManager.LimitedDuration() is false.
        Result_Time.text = wallManager.GetTime().ToString("F1");
        Result_TimeRemaining.transform.parent.gameObject.SetActive(wallManager.LimitedDuration());
        Result_TimeRemaining.text = wallManager.GetTimeRemaining().ToString("F1");
        // Score is the touched share of all outcomes as a rounded percentage: 7 touched, 2 errors
        // and 1 missed give 70. With no outcomes yet the division is skipped and -- is shown.
        if ((wallManager.score_balloonsTouched + wallManager.score_Errors + wallManager.score_balloonMissed) > 0)
        {
            Result_Score.text = Mathf.RoundToInt(100 *
                (float)wallManager.score_balloonsTouched
                / (wallManager.score_balloonsTouched + wallManager.score_Errors + wallManager.score_balloonMissed)
                ).ToString("F0");
        }
        else
        {
            Result_Score.text = "--";
        }
        Result_Touched.text = wallManager.score_balloonsTouched.ToString("F0");
        Result_Error.text = wallManager.score_Errors.ToString("F0");
        Result_Fail.text = wallManager.score_balloonMissed.ToString("F0");

        // The last entry of reflexesTime is the latest reaction; with an empty list both reaction
        // texts show ---.
        Result_Reaction.text = (wallManager.reflexesTime.Count > 0) ? wallManager.reflexesTime[wallManager.reflexesTime.Count-1].ToString("F1") : "---";
        Result_ReactionAverage.text = (wallManager.reflexesTime.Count > 0) ? wallManager.GetReactionTimeAverage().ToString("F1") : "---";

    }

    /// <summary>
    /// Replaces the dash placeholders with 0 for the score and reaction texts when there is nothing
    /// to show, and refreshes the reaction values otherwise. Update calls ShowResults every frame,
    /// so these zeros last only until the next Update.
    /// </summary>
    public void BeforeRefreshOutput()
    {
        if ((wallManager.score_balloonsTouched + wallManager.score_Errors + wallManager.score_balloonMissed) <= 0)
        {
            Result_Score.text = "0";
        }
        Result_Reaction.text = (wallManager.reflexesTime.Count > 0) ? wallManager.reflexesTime[wallManager.reflexesTime.Count - 1].ToString("F1") : "0";
        Result_ReactionAverage.text = (wallManager.reflexesTime.Count > 0) ? wallManager.GetReactionTimeAverage().ToString("F1") : "0";
    }

    /// <summary>
    /// Toggle callback taking the mode index. It moves the dropdown only when that toggle is on, so
    /// the call from a toggle turning off changes nothing; other indexes are ignored.
    /// </summary>
    public void ChangeMode(int mode)
    {
        switch(mode)
        {
            case 0:
                if (Toggle_ModeOneHand.isOn) GhostDropdown_Choice.value = 0;
                break;
            case 1:
                if (Toggle_ModeBothHand.isOn) GhostDropdown_Choice.value = 1;
                break;
            case 2:
                if (Toggle_ModeSeparatedHand.isOn) GhostDropdown_Choice.value = 2;
                break;
        }
    }

    /// <summary>
    /// Called when a grid field loses focus. It normalises valid text to the clamped value; invalid
    /// text is left as typed while the data keeps the last valid count.
    /// </summary>
    public void OnEndEdit()
    {
        try
        {
            NewReflexVRData.instance.BallonsMatrix.x = Mathf.Abs(Mathf.Clamp(int.Parse(InputField_Columns.text), 1, 25));
            // Valid text is rewritten as the clamped count: 40 becomes 25 and -3 becomes 1.
            InputField_Columns.text = NewReflexVRData.instance.BallonsMatrix.x.ToString("F0");
        }
        catch (Exception e)
        {
            // Text that does not parse keeps the last valid count.
        }
        try
        {
            // Rows clamp to 1..10, so 12 becomes 10.
            NewReflexVRData.instance.BallonsMatrix.y = Mathf.Abs(Mathf.Clamp(int.Parse(InputField_Raws.text), 1, 10));
            InputField_Raws.text = NewReflexVRData.instance.BallonsMatrix.y.ToString("F0");
        }
        catch (Exception e)
        {
        }
    }
}
