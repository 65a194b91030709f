/*
 * Tests of the balloon reflex scene and its menu, each driving a Play session through text
 * commands such as load, click, set, wait, touch, key, axis and field, then reading back object
 * and field values as strings with Show. The constants and small helpers build those command
 * strings and object paths, so every test starts from the same scene paths and compares joined
 * readouts in one assertion. Several tests depend on waits: a wall change is read only after a
 * short wait, and lighting, reaction and time-out checks depend on the summed wait lengths.
 */
using System.Globalization;
using System.Linq;
using ReflexVR.Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BalloonTests
{
    /// <summary>
    /// P and R are the settings and results panels of the balloon scene; D prefixes a field of the
    /// data component, so D + "BallonsMatrix" reads that field.
    /// </summary>
    const string P = "Canvas/Panel_Settings/", R = "Canvas/Panel_Results/", D = "NewReflexVRData NewReflexVRData.";
    const string M = "Canvas/MenuPanels/Panel_Balloons/Settings/", Start = "click Canvas/MenuPanels/Panel_Balloons/StartButton";
    const string Left = "[CameraRig]/Controller (left)", Right = "[CameraRig]/Controller (right)";
    /// <summary>
    /// Loads the balloon scene, lets it settle, then clicks the advanced-settings toggle so the
    /// grid inputs used by Grid apply.
    /// </summary>
    const string Advanced = "load ReflexVR_Balloons\nwait 0.1\nclick " + P + "Toggle_AdvancedSettings";
    const string Tab = "click Canvas/MenuButtons/Button_Balloons";

    /// <summary>
    /// The i-th spawned balloon under the wall manager, counted from 0.
    /// </summary>
    static string B(int i) => "WallManager/Balloon(Clone)[" + i + "]";

    /// <summary>
    /// Sets the column and row inputs (the row field is named Raws) and ends with a short wait, as
    /// the tests do after a change before reading the wall.
    /// </summary>
    static string Grid(int columns, int rows) =>
        "set " + P + "Panel_AdvancedSettings/InputField_Columns " + columns + "\n"
        + "set " + P + "Panel_AdvancedSettings/InputField_Raws " + rows + "\nwait 0.1";

    /// <summary>
    /// Reads each path in order and joins the results with " | ", the form every multi-value
    /// assertion is written in.
    /// </summary>
    static string All(Play play, params string[] what) => string.Join(" | ", what.Select(play.Show));

    /// <summary>
    /// Invariant culture so a readout like "0.6" parses the same under any current culture.
    /// </summary>
    static float Num(Play play, string what) => float.Parse(play.Show(what), CultureInfo.InvariantCulture);

    // The index and state of the lit balloon, or -1.
    static (int, string) Lit(Play play)
    {
        // The loop has no bound: it ends only when a balloon is lit or Show reports that the next
        // index has no object, so a lit balloon past a gap would not be reached.
        for (int i = 0; ; i++)
        {
            string s = play.Show(B(i) + " NewBalloon.balloonState");
            if (s.StartsWith("no object")) return (-1, null);
            if (s != "Idle" && s != "Destroyed") return (i, s);
        }
    }

    /// <summary>
    /// Left then right controller model colours, compared as a tuple against the expected hand
    /// colours.
    /// </summary>
    static (Color, Color) Models() => (Model(Left), Model(Right));

    static Color Model(string controller) =>
        Commands.Find(controller + "/Model").GetComponent<MeshRenderer>().material.color;

    // Job 1: curved and flat walls from the settings, rebuilt on change, following height and offset.
    [Fact]
    public void WallIsBuiltFromTheSettingsAndRebuiltOnChange()
    {
        using (Play play = new Play())
        {
            play.Run(Advanced, Grid(4, 4));
            // A 4 by 4 grid spawns 16 balloons, so B(15) is the last one.
            Assert.Equal("active at (0.38, 0.90, 0.56) | active at (-0.38, 1.50, 0.56)", All(play, B(0), B(15)));
            play.Run("set " + P + "SliderBlock_AngleHorizontal/Slider 60", Grid(3, 2));
            // With 2 rows, indices 0, 2 and 4 are the first balloon of each of the 3 columns,
            // because consecutive balloons share a column, as B(0) and B(1) below differ only in
            // height.
            string[] angles = new[] { 0, 2, 4 }.Select(i => B(i) + " NewBalloon.angle").ToArray();
            Assert.Equal("20 | -0 | -20", All(play, angles));
            Assert.Equal("active at (0.23, 0.90, 0.63) | active at (0.23, 1.50, 0.63)", All(play, B(0), B(1)));
            // 3 columns by 2 rows gives indices 0 to 5, so B(6) must not exist after the rebuild.
            Assert.StartsWith("no object", play.Show(B(6)));
            play.Run("click " + P + "Toggle_FlatWall", "wait 0.1");
            Assert.Equal("active at (-0.44, 0.90, 0.68) | active at (0.44, 0.90, 0.68)", All(play, B(0), B(4)));
            play.Run("set " + P + "SliderBlock_WallHeight/Slider 1.5", "set " + P + "SliderBlock_DeltaAngle/Slider 30");
            play.Run("wait 0.1");
            Assert.Equal("active at (0.34, 1.20, 0.58)", play.Show(B(2)));
            // Turning advanced settings off lets the grid follow the wall geometry again: the new
            // distance gives 5 by 4, so B(19) is the last balloon.
            play.Run("click " + P + "Toggle_AdvancedSettings", "set " + P + "SliderBlock_WallDistance/Slider 1.2", "wait 0.1");
            Assert.Equal("(5, 4)", play.Show(D + "BallonsMatrix"));
            Assert.StartsWith("active", play.Show(B(19)));
        }
    }

    // Job 2: start, light, touch with reaction time, miss, results panel, pause.
    [Fact]
    public void SessionLightsCountsAndShowsResults()
    {
        using (Play play = new Play())
        {
            play.Run(Advanced, Grid(1, 1));
            Assert.Equal("-- | --- | ---", All(play, R + "Score/Value", R + "Reaction/Value", R + "ReactionAverage/Value"));
            // The wait checks that B(0) is not yet lit 0.9 seconds after play starts, while the
            // next wait checks that it is lit by 1.1 seconds.
            play.Run("click Canvas/Button_Play", "wait 0.9");
            Assert.Equal("Idle", play.Show(B(0) + " NewBalloon.balloonState"));
            play.Run("wait 0.2");
            Assert.Equal("Both", play.Show(B(0) + " NewBalloon.balloonState"));
            // Touched at 1.6 seconds in, the reaction shown is 0.6, so the light counts from about
            // the 1.0 second mark.
            play.Run("wait 0.5", "touch " + Left + " " + B(0));
            Assert.Equal("1 | 0.6", All(play, R + "Touched/Value", R + "Reaction/Value"));
            play.Run("wait 4.1");
            string[] shown = { "Missed", "Errors", "Score", "ReactionAverage" };
            Assert.Equal("1 | 0 | 50 | 0.6", All(play, shown.Select(s => R + s + "/Value").ToArray()));
            float time = Num(play, R + "Time/Value");
            // Elapsed plus remaining time must add to 120 within one decimal place, whatever the
            // exact elapsed time.
            Assert.Equal(120f, time + Num(play, R + "TimeRemaining/Value"), 1);
            Assert.True(time > 5);
            // Return pauses a running session, showing the play button again, and a second Return
            // restarts it.
            play.Run("key Return");
            Assert.Equal("False | button shown", All(play, "WallManager NewWallManager.started", "Canvas/Button_Play"));
            play.Run("key Return");
            Assert.Equal("True", play.Show("WallManager NewWallManager.started"));
        }
    }

    // Errors count only while started; a trap touched is an error, a trap left is no miss.
    [Fact]
    public void IdleAndTrapTouchesAreErrorsAndTrapsLeftAreNotMissed()
    {
        using (Play play = new Play())
        {
            play.Run(Advanced, Grid(2, 1), "click " + P + "Toggle_EnableTraps");
            // Before Return starts the session, touching a balloon must not count as an error.
            play.Run("set " + P + "SliderBlock_TrapPercentage/Slider 100", "touch " + Left + " " + B(0));
            Assert.Equal("0", play.Show(R + "Errors/Value"));
            // Started but with nothing lit after 0.5 seconds, the touch is counted as one error.
            play.Run("key Return", "wait 0.5", "touch " + Left + " " + B(0));
            Assert.Equal("1", play.Show(R + "Errors/Value"));
            // At 100 percent traps, the balloon lit by 1.1 seconds must be a trap.
            play.Run("wait 0.6");
            (int lit, string state) = Lit(play);
            Assert.Equal("Trap", state);
            // Touching a trap adds an error and leaves the touched count at 0.
            play.Run("touch " + Right + " " + B(lit));
            Assert.Equal("2 | 0", All(play, R + "Errors/Value", R + "Touched/Value"));
            // Run returns the session's output text, which must report the trap timing out; that
            // trap counts as neither a miss nor a score.
            Assert.Contains("Out of time : Trap", play.Run("wait 4.2"));
            Assert.Equal("0 | 0", All(play, R + "Missed/Value", R + "Score/Value"));
        }
    }

    // Job 3: one hand lights balloons for either hand; separated hands keep sides, inverted swaps them.
    [Fact]
    public void HandModesLightTheirSidesAndColourTheControllers()
    {
        using (Play play = new Play())
        {
            play.Run(Advanced, "set " + P + "SliderBlock_AngleHorizontal/Slider 60", Grid(3, 1));
            // Writes the hand type straight into the data field, which the one-hand mode below
            // must still accept.
            play.Run("field NewReflexVRData NewReflexVRData SequenceHandType RightHandOnly", "wait 0.1");
            Assert.Equal("RightHandOnly", play.Show(D + "SequenceHandType"));
            play.Run("click " + P + "Panel_HandModes/Toggle_ModeOneHand", "key Return", "wait 1.1");
            (int lit, string state) = Lit(play);
            Assert.Equal("Both", state);
            // In one-hand mode both controller models are black.
            Assert.Equal((Color.black, Color.black), Models());
            play.Run("touch " + Right + " " + B(lit));
            Assert.Equal("1", play.Show(R + "Touched/Value"));
            string sep = P + "Panel_SeparatedHandsSettings/";
            play.Run("click " + P + "Panel_HandModes/Toggle_ModeSeparatedHand", "set " + sep + "SliderBlock_DeltaLeftHand/Slider -10");
            play.Run("set " + sep + "SliderBlock_DeltaRightHand/Slider -10", "wait 1.1");
            Assert.Equal("2 Separated hands", play.Show(P + "GhostDropdown_Choice"));
            Assert.Equal((Color.blue, Color.red), Models());
            (lit, state) = Lit(play);
            // In separated mode the controller opposite the lit side is used, so the touch counts
            // once and adds an error.
            play.Run("touch " + (state == "Left" ? Right : Left) + " " + B(lit));
            Assert.Equal("1 | 1", All(play, R + "Touched/Value", R + "Errors/Value"));
            int touched = 1;
            foreach (bool inverted in new[] { false, false, false, false, true, true, true, true })
            {
                if (inverted) play.Run("set " + sep + "Toggle_InvertedHands true");
                play.Run("wait 1.1");
                (lit, state) = Lit(play);
                // With 3 columns and 1 row the index is the column: a Left balloon must be at
                // index 2 and a Right one at index 0, swapped once inverted hands is set.
                Assert.Equal(state == "Left" ^ inverted ? 2 : 0, lit);
                play.Run("touch " + (state == "Left" ? Left : Right) + " " + B(lit));
                Assert.Equal((++touched).ToString(), play.Show(R + "Touched/Value"));
            }
            // After inverting, the colours are swapped from the blue left and red right seen
            // before.
            Assert.Equal((Color.red, Color.blue), Models());
        }
    }

    // Job 4: a time limit ends the session, back to the menu or quitting with gp.lock; none runs on.
    [Theory]
    [InlineData(1, false)]
    [InlineData(1, true)]
    [InlineData(0, false)]
    public void TimeLimitEndsTheSession(int duration, bool locked)
    {
        // The locked case passes gp.lock to Play, and then the test expects Host.HasQuit instead
        // of a scene change.
        using (Play play = locked ? new Play("gp.lock") : new Play())
        {
            play.Run("load ReflexVR_Balloons", "wait 0.1", "field NewReflexVRData NewReflexVRData TotalDuration " + duration);
            // Still in the balloon scene 0.9 seconds after start, so the checks below fall between
            // 0.9 and 1.1 seconds.
            play.Run("key Return", "wait 0.9");
            Assert.Equal("ReflexVR_Balloons", SceneManager.GetActiveScene().name);
            play.Run("wait 0.2");
            Assert.Equal(locked, Host.HasQuit);
            // Duration 0 keeps the session in the balloon scene, while duration 1 returns to the
            // menu unless locked.
            string scene = duration == 0 ? "ReflexVR_Balloons" : "ReflexVR_Menu";
            if (!locked) Assert.Equal(scene, SceneManager.GetActiveScene().name);
        }
    }

    // Job 5: the joystick axes move the wall's offset and height, on the panel and in the data.
    [Fact]
    public void JoystickMovesOffsetAndHeight()
    {
        using (Play play = new Play())
        {
            // Holding the horizontal axis at 1 for 0.2 seconds must move the offset to 10; the
            // vertical axis at -1 then sets the height to 1.
            play.Run("load ReflexVR_Balloons", "wait 0.1", "axis Horizontal 1", "wait 0.2", "axis Horizontal 0");
            play.Run("axis Vertical -1", "wait 0.2", "axis Vertical 0", "wait 0.1");
            Assert.Equal("10 | 10", All(play, P + "SliderBlock_DeltaAngle/Slider", D + "HorizontalAngleOffset"));
            Assert.Equal("1 | 1", All(play, P + "SliderBlock_WallHeight/Slider", D + "WallHeight"));
            Assert.Equal("active at (0.00, 1.00, 0.00)", play.Show("WallManager"));
            // Negative zero is rewritten so a -0.00 component compares equal to 0.00.
            string turn = play.Show("WallManager Transform.localEulerAngles").Replace("-0.00", "0.00");
            Assert.Equal("(0.00, 10.00, 0.00)", turn);
        }
    }

    // Job 6: the menu's settings, with the grid derived from geometry, reach the balloon scene.
    [Fact]
    public void MenuSettingsReachTheBalloonScene()
    {
        using (Play play = new Play())
        {
            // M addresses the menu's balloon settings panel; the Tab click opens that panel first.
            play.Run(Tab, "set " + M + "AngleHorizontal/Slider 60", "set " + M + "WallDistance/Slider 1");
            play.Run("set " + M + "AngleVertical/Slider 1", "set " + M + "BalloonsSize/Slider 150");
            play.Run("set " + M + "SessionDuration 30", "click " + M + "EnableTraps", "click " + M + "FlatWall");
            play.Run("click " + M + "Modes/ModeSeparatedHand", "wait 0.1");
            // Without advanced settings the grid is derived from the geometry, (3, 4) here, and
            // the Columns field shows the derived 3.
            Assert.Equal("(3, 4) | 3", All(play, D + "BallonsMatrix", M + "Columns"));
            Assert.Equal("30 | SeparatedHands", All(play, D + "TotalDuration", D + "SequenceHandType"));
            Assert.Equal("active at (-0.73, 0.70, 1.11)", play.Show("WallPreview/Balloon(Clone)"));
            // Start loads the balloon scene, where the same sliders, toggles, hand mode and grid
            // must reappear.
            play.Run(Start, "wait 0.1");
            string[] sliders = { "AngleHorizontal", "WallDistance", "BalloonsSize" };
            Assert.Equal("60 | 1 | 150", All(play, sliders.Select(s => P + "SliderBlock_" + s + "/Slider").ToArray()));
            string[] shown = { P + "Toggle_EnableTraps", P + "Toggle_FlatWall", P + "GhostDropdown_Choice" };
            Assert.Equal("True | True | 2 Separated hands", All(play, shown));
            Assert.Equal("30 | (3, 4)", All(play, D + "TotalDuration", D + "BallonsMatrix"));
            Assert.Equal("active at (-0.73, 0.70, 1.11)", play.Show(B(0)));
        }
    }

    // Menu rules: advanced greying, clamped grid kept on bad text, session duration text, toggles and dropdown.
    [Fact]
    public void MenuAdvancedGridAndHandModeRules()
    {
        using (Play play = new Play())
        {
            string[] advanced = { M + "Columns InputField.interactable", M + "ColumnsLabel Text.color" };
            play.Run(Tab, "wait 0.1");
            // Until advanced settings is on, the Columns field is not interactable and its label
            // is greyed at half alpha.
            Assert.Equal("False | RGBA(0.780, 0.780, 0.780, 0.500)", All(play, advanced));
            play.Run("click " + M + "AdvancedSettings", "wait 0.1", "set " + M + "Columns 30", "set " + M + "Raws 0");
            Assert.Equal("True | RGBA(1.000, 1.000, 1.000, 1.000)", All(play, advanced));
            // Grid entries are clamped: 30 columns becomes 25 and 0 rows becomes 1, both in the
            // fields and in the data.
            Assert.Equal("25 | 1 | (25, 1)", All(play, M + "Columns", M + "Raws", D + "BallonsMatrix"));
            play.Run("set " + M + "Raws 11", "wait 0.1");
            Assert.Equal("(25, 10)", play.Show(D + "BallonsMatrix"));
            // 11 rows clamps to 10, so 25 by 10 gives 250 preview balloons, the last at index 249.
            Assert.StartsWith("active", play.Show("WallPreview/Balloon(Clone)[249]"));
            play.Run("set " + M + "Raws abc", "set " + M + "SessionDuration -", "wait 0.1");
            // Unparsable row text stays in the field but leaves the grid unchanged, and a lone
            // minus for the duration reads as 0.
            Assert.Equal("abc | (25, 10) | 0", All(play, M + "Raws", D + "BallonsMatrix", D + "TotalDuration"));
            Assert.StartsWith("active", play.Show("WallPreview/Balloon(Clone)[249]"));
            play.Run("set " + M + "GhostDropdown_Choice 1", "wait 0.1");
            string[] modes = { M + "Modes/ModeBothHand", M + "Modes/ModeOneHand", D + "SequenceHandType" };
            Assert.Equal("True | False | BothHands", All(play, modes));
            Assert.StartsWith("inactive", play.Show(M + "SeparatedHandsSettings"));
            play.Run("click " + M + "Modes/ModeSeparatedHand");
            // The menu dropdown text is in French while the game panel above showed English;
            // choosing separated hands clears the both-hands toggle.
            Assert.Equal("2 Mains séparées | False", All(play, M + "GhostDropdown_Choice", M + "Modes/ModeBothHand"));
            Assert.StartsWith("active", play.Show(M + "SeparatedHandsSettings"));
        }
    }

    // Job 7: the stick arrow follows its sliders; the material dropdown is translated and changes the wall.
    [Fact]
    public void ArrowFollowsSlidersAndMaterialDropdownChangesTheWall()
    {
        using (Play play = new Play())
        {
            string menu = M + "WallMaterial/Dropdown", game = P + "DropdownBlock_WallMaterial/Dropdown";
            string preview = "WallPreview/Wall MeshRenderer.sharedMaterial", wall = "WallManager/Wall MeshRenderer.sharedMaterial";
            play.Run(Tab, "wait 0.1");
            // The menu dropdown shows a translated label at index 0 but the material name at index
            // 1; the preview uses the chosen material.
            Assert.Equal("0 Mur en bois | Mur_Bois", All(play, menu, preview));
            play.Run("set " + menu + " 1", "wait 0.1");
            Assert.Equal("1 Mur_Pierre | Mur_Pierre", All(play, menu, preview));
            play.Run(Start, "wait 0.1");
            Assert.Equal("1 Mur_Pierre | Mur_Pierre", All(play, game, wall));
            play.Run("set " + game + " 0", "wait 0.1");
            Assert.Equal("Mur_Bois", play.Show(wall));
            string arrow = Left + "/ArrowHolder/Arrow";
            // Arrow body length and head position follow the length slider; tilt sets the data
            // field and both controllers' arrow rotation.
            Assert.Equal("(1.00, 0.22, 1.00)", play.Show(arrow + "/Body Transform.localScale"));
            play.Run("set " + P + "SliderBlock_ArrowLength/Slider 100");
            play.Run("set " + P + "SliderBlock_ArrowInclinaison/Slider 30");
            string[] shown = { arrow + "/Body Transform.localScale", arrow + "/Head Transform.localPosition", D + "stickTilt" };
            Assert.Equal("(1.00, 0.28, 1.00) | (0.00, 0.28, 0.00) | 30", All(play, shown));
            Assert.Equal("(30.00, 0.00, 0.00)", play.Show(Right + "/ArrowHolder/Arrow Transform.localEulerAngles"));
            // A material change during play rebuilds the wall; the next balloon lights on the new one.
            play.Run("key Return", "wait 1.2", "set " + game + " 1", "wait 1.2");
            // Assumes Lit found a balloon on the rebuilt wall; a -1 index would name no object.
            play.Run("touch " + Right + " " + B(Lit(play).Item1));
            Assert.Equal("1", play.Show(R + "Touched/Value"));
        }
    }
}
