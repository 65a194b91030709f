/*
 * Keeps the menu's settings widgets and NewReflexVRData.instance in step before a session. Every
 * Update shows or hides tracker-dependent objects and copies every widget into the data through
 * InterfaceToValues. It also enables advanced controls only while the advanced toggle is on, sets
 * the wall height minimum, derives the balloon grid when advanced settings are off, and syncs the
 * mode toggles and separated-hands panel with the dropdown. Apart from the derived grid counts,
 * nothing here copies the data into the widgets, so from the first frame the widgets' own values
 * become the stored data.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LorreNix.TrackerManager;
using UnityEngine.UI;
using System;

public class NewUIManager_Menu : MonoBehaviour
{
    /// <summary>
    /// Supplies balloon bounds for the height minimum and grid, the arrow sliders, and GenerateWall
    /// for the preview loop.
    /// </summary>
    public NewWallManager wallManager;

    /// <summary>
    /// CHOICES
    /// </summary>
    public Dropdown GhostDropdown_Choice;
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
    public InputField InputField_Columns;
    public InputField InputField_Raws;

    public SliderBlock SliderBlock_PauseDuration;
    public SliderBlock SliderBlock_DisplayDuration;
    public SliderBlock SliderBlock_TrapPercentage;
    public Toggle Toggle_FlatWall;

    public SliderBlock SliderBlock_DeltaAngle;
    public SliderBlock SliderBlock_DeltaLeftHand;
    public SliderBlock SliderBlock_DeltaRightHand;

    /// <summary>
    /// Session length text, parsed as an integer into TotalDuration.
    /// </summary>
    public InputField InputField_SessionDuration;
    public DropdownBlock_Sprites DropdownBlock_WallMaterial;


    public GameObject Panel_SeparatedHandsSettings;

    public Selectable[] advancedSettings;
    public Text[] advancedSettings_Texts;
    public Image[] advancedSettings_FillImage;

    /// <summary>
    /// VISIBLE OR NOT
    /// </summary>
    public GameObject[] trakerSettings;

    public GameObject[] noTrakerSettings;

    Coroutine C_RefreshPreview;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Null or destroyed entries are skipped; trakerSettings objects show only with an active
        // tracker, noTrakerSettings objects only without one.
        foreach (GameObject g in trakerSettings)
        {
            if (g)
            {
                g.SetActive(TrackersManager.GetActiveTrackers().Count > 0);
            }
        }

        foreach (GameObject g in noTrakerSettings)
        {
            if (g)
            {
                g.SetActive(TrackersManager.GetActiveTrackers().Count == 0);
            }
        }

        // Runs before the grid derivation, so the derivation uses this frame's distance, angle and
        // height.
        InterfaceToValues();

        // Here advanced controls follow the advanced toggle rather than the started flag. When the
        // toggle is off they are locked and greyed, and the grid below is derived instead.
        foreach (Selectable s in advancedSettings)
        {
            s.interactable = Toggle_AdvancedSettings.isOn;
        }
        foreach (Text t in advancedSettings_Texts)
        {
            t.color = Toggle_AdvancedSettings.isOn? Color.white : new Color(0.78f, 0.78f, 0.78f, 0.5f);
        }
        foreach (Image t in advancedSettings_FillImage)
        {
            t.color = Toggle_AdvancedSettings.isOn ? new Color(0.0f, 0.91f, 0.91f, 1.0f) : new Color(0.78f, 0.78f, 0.78f, 0.5f);
        }
        // Same minimum as the in-game panel: half of the vertical value plus the balloon height.
        SliderBlock_WallHeight.SetMinValue(
            0.5f * (SliderBlock_AngleVertical.GetValue() + wallManager.GetBalloonRealBounds().y));

        // Column count is floor(arc / (w√2)) clamped to 1..25, and rows are floor(height / 0.9h)
        // clamped to 1..10. Distance 2, angle 60 and w 0.25 give an arc of 2.094 over a column of
        // 0.354, so 5 columns.
        if (!Toggle_AdvancedSettings.isOn)
        {
            float columnsWidth = Mathf.Sqrt(2.0f * Mathf.Pow(wallManager.GetBalloonRealBounds().x, 2.0f));
            float totalWallWidth = 2.0f * Mathf.PI * (NewReflexVRData.instance.DistanceToBalloons) * NewReflexVRData.instance.HorizontalAngle / 360.0f;
            NewReflexVRData.instance.BallonsMatrix.x = Mathf.Clamp(Mathf.FloorToInt(totalWallWidth / columnsWidth), 1, 25);

            float rawsHeight = 0.9f * wallManager.GetBalloonRealBounds().y;
            NewReflexVRData.instance.BallonsMatrix.y = Mathf.Clamp(Mathf.FloorToInt(NewReflexVRData.instance.VerticalHeight / rawsHeight), 1, 10);

            // Writing the counts back keeps the next frame's parse from changing them.
            InputField_Columns.text = NewReflexVRData.instance.BallonsMatrix.x.ToString();
            InputField_Raws.text = NewReflexVRData.instance.BallonsMatrix.y.ToString();
        }

        // Runs after InterfaceToValues, so a dropdown change reaches the toggles and the panel
        // this frame but reaches the stored hand type only on the next frame.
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

        Panel_SeparatedHandsSettings.SetActive(Toggle_ModeSeparatedHand.isOn);
    }

    /// <summary>
    /// Copies every widget into the data as the in-game panel does, plus the session duration; it
    /// does not touch invertedHands or the panels.
    /// </summary>
    void InterfaceToValues()
    {
        if (Toggle_ModeOneHand.isOn && NewReflexVRData.instance.SequenceHandType != NewReflexVRData.HandType.RightHandOnly) NewReflexVRData.instance.SequenceHandType = NewReflexVRData.HandType.LeftHandOnly;
        if (Toggle_ModeBothHand.isOn) NewReflexVRData.instance.SequenceHandType = NewReflexVRData.HandType.BothHands;
        if (Toggle_ModeSeparatedHand.isOn) NewReflexVRData.instance.SequenceHandType = NewReflexVRData.HandType.SeparatedHands;

        NewReflexVRData.instance.HorizontalAngle = (int)SliderBlock_AngleHorizontal.GetValue();
        NewReflexVRData.instance.VerticalHeight = SliderBlock_AngleVertical.GetValue();
        NewReflexVRData.instance.DistanceToBalloons = SliderBlock_WallDistance.GetValue();
         NewReflexVRData.instance.BalloonSize = SliderBlock_BalloonsSize.GetPercentage();
        NewReflexVRData.instance.EnableTraps = Toggle_EnableTraps.isOn;

        NewReflexVRData.instance.advancedSettings = Toggle_AdvancedSettings.isOn;
        try
        {
            NewReflexVRData.instance.BallonsMatrix.x = Mathf.Abs(Mathf.Clamp(int.Parse(InputField_Columns.text), 1, 25));
        }
        catch (Exception e)
        {
            // Text that does not parse keeps the last valid count.
        }
        try
        {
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
        NewReflexVRData.instance.SequenceLeftAngleDelta = (int)SliderBlock_DeltaLeftHand.GetValue();
        NewReflexVRData.instance.SequenceRightAngleDelta = (int)SliderBlock_DeltaRightHand.GetValue();

        NewReflexVRData.instance.materialIndex = DropdownBlock_WallMaterial.GetSelectedIndex();
        try
        {
            // Unlike the grid fields, text that does not parse sets the duration to 0 instead of
            // keeping the last value; negative numbers are stored as typed.
            NewReflexVRData.instance.TotalDuration = int.Parse(InputField_SessionDuration.text);
        }
        catch (Exception e)
        {
            NewReflexVRData.instance.TotalDuration = 0;
        }

    /// <summary>
    ///  la valeur de longueur de la flèche est gérée directement par l'asset ArrowCursor
    ///  qui enregistre sa valeur dans un fichier sauvegardé
    ///  La Wallamnager lit les valeurs du fichier
    /// </summary>
    /// 
    NewReflexVRData.instance.stickTilt = wallManager.Slider_ArrowInclinaison.GetValue();
        NewReflexVRData.instance.stickLength = wallManager.Slider_ArrowLength.GetPercentage();
    }

    /// <summary>
    /// Moves the dropdown only when the toggle for that index is on; other indexes are ignored.
    /// </summary>
    public void ChangeMode(int mode)
    {
        switch (mode)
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
    /// Regenerates the wall once per second of unscaled time, so it keeps running when
    /// Time.timeScale is 0. The loop never exits and ends only through StopCoroutine or when this
    /// GameObject is deactivated or destroyed.
    /// </summary>
    IEnumerator _RefreshPreview()
    {
        Debug.Log("Coroutine started");
        while (true)
        {
            Debug.Log("GenerateWall");
            wallManager.GenerateWall();
            yield return new WaitForSecondsRealtime(1.0f);
        }
    }

    /// <summary>
    /// End-of-edit handler. Valid input is rewritten as the clamped number, and invalid input
    /// leaves the text unchanged with the last valid count kept.
    /// </summary>
    public void OnEndEdit()
    {
        try
        {
            NewReflexVRData.instance.BallonsMatrix.x = Mathf.Abs(Mathf.Clamp(int.Parse(InputField_Columns.text), 1, 25));
            // A valid entry is rewritten as the clamped count, so 0 shows as 1 and 30 as 25.
            InputField_Columns.text = NewReflexVRData.instance.BallonsMatrix.x.ToString("F0");
        }
        catch (Exception e)
        {
            // Text that does not parse keeps the last valid count.
        }
        try
        {
            // Rows clamp to 1..10 the same way.
            NewReflexVRData.instance.BallonsMatrix.y = Mathf.Abs(Mathf.Clamp(int.Parse(InputField_Raws.text), 1, 10));
            InputField_Raws.text = NewReflexVRData.instance.BallonsMatrix.y.ToString("F0");
        }
        catch (Exception e)
        {
        }
    }
}
