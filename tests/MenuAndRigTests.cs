/*
 * Checks the menu scene and the balloon scene through the Play harness: the header text, menus
 * added and removed by message, both quit paths, and scene loading by name and by index. It also
 * covers the labels and bounds of slider and input blocks, when the rig recenters the headset, the
 * rig parts that follow their targets, and the settings groups that depend on active trackers.
 * Near parses a shown "(x, y, z)" vector and checks each axis against the expected value within
 * 0.02.
 */
using System;
using System.Globalization;
using System.Linq;
using ReflexVR.Example;
using UnityEngine;
using Xunit;

public class MenuAndRigTests
{
    /// <summary>
    /// Main ends in a space, so "send " + Main + "AddNewMenu Aide" puts the object path, the
    /// message and its argument in one command.
    /// </summary>
    const string Menu = "Canvas/MenuButtons/", Panels = "Canvas/MenuPanels/", Main = "Canvas/MainMenu ";
    const string P = "Canvas/Panel_Settings/", Cols = P + "Panel_AdvancedSettings/InputField_Columns";
    const string Eye = "[CameraRig]/Camera (eye)", Rig = "[CameraRig]/";

    /// <summary>
    /// "(0.00, 1.60, 0.00)" is trimmed of its parentheses, split on commas and parsed with the
    /// invariant culture. Each axis must lie strictly within 0.02 of its expected value, and a
    /// failure reports the shown string.
    /// </summary>
    static void Near(string shown, float x, float y, float z)
    {
        float[] v = shown.Trim('(', ')').Split(',').Select(s => float.Parse(s, CultureInfo.InvariantCulture)).ToArray();
        Assert.True(Math.Abs(v[0] - x) < 0.02f && Math.Abs(v[1] - y) < 0.02f && Math.Abs(v[2] - z) < 0.02f, shown);
    }

    // Job 1: header, menus added and removed by name, a start button loads its scene.
    [Fact]
    public void MainMenuShowsHeaderAddsRemovesMenusAndStarts()
    {
        using (Play play = new Play())
        {
            // The header shows the name, the version, the UID line with the French "IUD : " label,
            // and the logo sprite.
            play.Run("wait 0.1");
            Assert.Equal("ReflexVR", play.Show("Canvas/Header/SoftwareName"));
            Assert.Equal("Version 1.0.0", play.Show("Canvas/Header/Version"));
            Assert.Equal("IUD : REFLEXVR - v.1.0.0", play.Show("Canvas/Header/UID"));
            Assert.Equal("Logo", play.Show("Canvas/Header/Logo Image.sprite"));
            // AddNewMenu builds a button and an active panel named after its argument, and
            // AddNewShortcuts does the same with the shortcut list as panel text.
            play.Run("send " + Main + "AddNewMenu Aide", "send " + Main + "AddNewShortcuts Raccourcis");
            Assert.Equal("Aide", play.Show(Menu + "Button_Aide/Text"));
            Assert.StartsWith("active", play.Show(Panels + "Panel_Aide"));
            Assert.Equal("Raccourcis", play.Show(Menu + "Button_Raccourcis/Text"));
            Assert.Contains("C : recentrer la vue", play.Run("print " + Panels + "Panel_Raccourcis/Text"));
            // Removing an existing menu deletes its button and panel. Removing an unknown name
            // throws nothing.
            string output = play.Run("send " + Main + "RemoveMenu Aide", "send " + Main + "RemoveMenu Inconnu");
            Assert.DoesNotContain("Exception", output);
            Assert.Contains("no object", play.Run("print " + Menu + "Button_Aide", "print " + Panels + "Panel_Aide"));
            // After the removal, the menu list keeps the three built-in menus plus Raccourcis.
            Assert.Equal("Cubes, Stroop, Balloons, Raccourcis", play.Show("Canvas/MainMenu MainMenu.menus"));
            // Starting Balloons loads the scene that holds WallManager.
            play.Run("click " + Panels + "Panel_Balloons/StartButton", "wait 0.1");
            Assert.StartsWith("active", play.Show("WallManager"));
        }
    }

    // Only French gets "IUD : " (the menu test sees it); other languages get "UID: ".
    [Fact]
    public void UidLabelFollowsLanguage()
    {
        using (Play play = new Play())
        {
            // The language is set before the menu scene loads, so its header is built in English.
            I2.Loc.LocalizationManager.CurrentLanguage = "English";
            play.Run("load ReflexVR_Menu", "wait 0.1");
            Assert.Equal("UID: REFLEXVR - v.1.0.0", play.Show("Canvas/Header/UID"));
        }
    }

    // The quit button (Quitapplication) and MainMenu.QuitButton both end the game.
    [Theory]
    [InlineData("click Canvas/QuitButton")]
    [InlineData("send Canvas/MainMenu QuitButton")]
    public void QuitPathsEndTheGame(string line)
    {
        using (Play play = new Play())
        {
            // Each row must end the game on its own.
            play.Run("wait 0.1", line);
            Assert.True(Host.HasQuit);
        }
    }

    // SceneHandler loads by name and by build index.
    [Theory]
    [InlineData("ReflexVR_Stroop", "StroopCanvas")]
    [InlineData("3", "WallManager")]
    public void SceneHandlerLoadsByNameAndIndex(string scene, string landmark)
    {
        using (Play play = new Play())
        {
            // By name or by build index 3, the target scene loads and the menu canvas is gone.
            play.Run("send SceneHandler LoadScene " + scene, "wait 0.1");
            Assert.StartsWith("active", play.Show(landmark));
            Assert.Contains("no object", play.Run("print Canvas/MainMenu"));
        }
    }

    // Job 2: slider labels, bounds, whole-number field, UIInterface labels, layout rebuild.
    [Fact]
    public void UiBlocksShowTheirValues()
    {
        using (Play play = new Play())
        {
            play.Run("load ReflexVR_Balloons", "wait 0.1", "set " + P + "SliderBlock_AngleVertical/Slider 0.8");
            // The vertical angle slider labels its value in metres with two decimals.
            Assert.Equal("0.80 m", play.Show(P + "SliderBlock_AngleVertical/Value"));
            // The horizontal angle bounds the delta angle: with 60, a delta of -80 clamps to -60,
            // and the slider's maximum becomes 60.
            play.Run("set " + P + "SliderBlock_AngleHorizontal/Slider 60", "set " + P + "SliderBlock_DeltaAngle/Slider -80");
            Assert.Equal("-60°", play.Show(P + "SliderBlock_DeltaAngle/Value"));
            Assert.Equal("60", play.Show(P + "SliderBlock_DeltaAngle/Slider Slider.maxValue"));
            // The balloon size shows on the UIInterface texts after a short wait: 150.00 for the
            // size, 70.0 for the length.
            play.Run("set " + P + "SliderBlock_BalloonsSize/Slider 150", "wait 0.04");
            Assert.Equal("150.00", play.Show("Canvas/UIInterface/Text_Size"));
            Assert.Equal("70.0", play.Show("Canvas/UIInterface/Text_Length"));
            Assert.DoesNotContain("Exception", play.Run("click " + P + "Toggle_AdvancedSettings", "wait 0.04"));
            Assert.StartsWith("active", play.Show(P + "Panel_AdvancedSettings"));
            // "007" is kept as the whole number 7, and the label adds its suffix. "abc" empties
            // the field, and the label falls back to "Columns".
            play.Run("set " + Cols + " 007");
            Assert.Equal("7", play.Show(Cols));
            Assert.Equal("7 columns", play.Show(Cols + "/Value"));
            play.Run("set " + Cols + " abc");
            Assert.Equal("", play.Show(Cols));
            Assert.Equal("Columns", play.Show(Cols + "/Value"));
        }
    }

    // The coef scales the label; SetPercentage (at start) and SetValue (axis nudge) divide by it.
    [Fact]
    public void SliderBlockCoefScalesLabelAndSetters()
    {
        using (Play play = new Play())
        {
            string size = P + "SliderBlock_BalloonsSize", delta = P + "SliderBlock_DeltaAngle";
            // With coef 2, the starting percentage of 100 is divided by it, so the slider holds 50
            // and the label shows 100 %.
            play.Run("load ReflexVR_Balloons", "field " + size + " SliderBlock coefValue 2");
            Assert.Equal("50", play.Show(size + "/Slider"));
            Assert.Equal("100 %", play.Show(size + "/Value"));
            // With the prefix "Size:", a slider at 60 is labelled 60 x 2 = 120.
            play.Run("field " + size + " SliderBlock prefixe Size:", "set " + size + "/Slider 60");
            Assert.Equal("Size:120 %", play.Show(size + "/Value"));
            // An axis nudge sets the delta label to 10°. The slider holds 10 / 2 = 5.
            play.Run("field " + delta + " SliderBlock coefValue 2", "axis Horizontal 1", "wait 0.2", "axis Horizontal 0");
            Assert.Equal("10°", play.Show(delta + "/Value"));
            Assert.Equal("5", play.Show(delta + "/Slider"));
        }
    }

    // An emptied field shows a child's text, nothing for a missing child, or a fixed value, with affixes only when asked.
    [Theory]
    [InlineData("/Placeholder", false, "Columns")]
    [InlineData("/Missing", false, "")]
    [InlineData("0", true, "0 columns")]
    [InlineData("0", false, "0")]
    public void EmptyFieldShowsItsStandIn(string standIn, bool affixes, string expected)
    {
        using (Play play = new Play())
        {
            play.Run("load ReflexVR_Balloons", "wait 0.1", "click " + P + "Toggle_AdvancedSettings",
                "field " + Cols + " InputFieldValueBlock ValueForEmptyField " + standIn,
                "field " + Cols + " InputFieldValueBlock showPrefixeOrSuffixeOnEmptyField " + affixes, "set " + Cols + " abc");
            Assert.Equal(expected, play.Show(Cols + "/Value"));
        }
    }

    // Job 3: the rig turns and moves the headset over BasePosition at start, after one second and on 'c' only.
    [Fact]
    public void RecenterAtStartAfterOneSecondAndOnC()
    {
        using (Play play = new Play())
        {
            // The headset yaws 30°, so the rig turns to 330° at once and the headset faces +z
            // again.
            play.Run("load ReflexVR_Balloons", "field " + Eye + " Transform localEulerAngles 0,30,0");
            Near(play.Show("[CameraRig] Transform.eulerAngles"), 0, 330, 0);
            Near(play.Show(Eye + " Transform.forward"), 0, 0, 1);
            // A later move of the headset is not corrected right away, but after 1 s it stands at
            // (0, 1.6, 0).
            play.Run("field " + Eye + " Transform localPosition 0.4,1.6,0.3");
            Assert.NotEqual("(0.00, 1.60, 0.00)", play.Show(Eye + " Transform.position"));
            play.Run("wait 1");
            Near(play.Show(Eye + " Transform.position"), 0, 1.6f, 0);
            // Half a second after another move and turn nothing is corrected, since only the
            // start, the one-second mark and the C key recenter.
            play.Run("field " + Eye + " Transform localPosition -0.3,1.5,0.2", "field " + Eye + " Transform localEulerAngles 0,-50,0", "wait 0.5");
            Assert.NotEqual("(0.00, 1.50, 0.00)", play.Show(Eye + " Transform.position"));
            // C recenters position and facing and records the headset's height, 1.5, to three
            // decimals.
            play.Run("key c");
            Near(play.Show(Eye + " Transform.position"), 0, 1.5f, 0);
            Near(play.Show(Eye + " Transform.forward"), 0, 0, 1);
            Assert.Equal(1.5f, NewStandingRecenter.CurrentRecenteredHeight, 3);
        }
    }

    // Job 3: spectator distance, held arrow holder, avatar legs on the trackers, no headset, CameraReplace idle.
    [Fact]
    public void RigPartsFollowTheirTargets()
    {
        using (Play play = new Play())
        {
            play.Run("load ReflexVR_Balloons", "wait 0.1");
            // The spectator camera starts at z -2.02. With a vertical angle of 1.2 and a wall
            // distance of 1, it moves back to -2.94.
            Near(play.Show("Camera_Spectator Transform.position"), 0, 1.2f, -2.02f);
            play.Run("set " + P + "SliderBlock_AngleVertical/Slider 1.2", "set " + P + "SliderBlock_WallDistance/Slider 1", "wait 0.04");
            Near(play.Show("Camera_Spectator Transform.position"), 0, 1.2f, -2.94f);
            string holder = Rig + "Controller (left)/ArrowHolder";
            // The arrow holder is forced back to local (0, 0, 0.05) whatever position is set. Its
            // scale follows the ForcePosition's localScale.
            play.Run("field " + holder + " Transform localPosition 1,1,1", "field " + holder + " ForcePosition localScale 2,2,2");
            Near(play.Show(holder + " Transform.localPosition"), 0, 0, 0.05f);
            Near(play.Show(holder + " Transform.localScale"), 2, 2, 2);
            // The avatar's ankle and knee joints take the trackers' world positions, and the right
            // knee is turned 45° about x.
            play.Run("field " + Rig + "Tracker (right ankle) Transform localPosition 0.15,0.1,0.4");
            Assert.Equal(play.Show(Rig + "Tracker (right ankle) Transform.position"), play.Show("Avatar/RightAnkle Transform.position"));
            Assert.Equal(play.Show(Rig + "Tracker (left knee) Transform.position"), play.Show("Avatar/LeftKnee Transform.position"));
            Near(play.Show("Avatar/RightKnee Transform.eulerAngles"), 45, 0, 0);
        }
    }

    // Job 4: tracker-only settings show with active trackers, the others without.
    [Fact]
    public void TrackerSettingsFollowActiveTrackers()
    {
        using (Play play = new Play())
        {
            // On the menu's balloon panel, the tracker settings are hidden and the arrow settings
            // shown.
            play.Run("click " + Menu + "Button_Balloons", "wait 0.1");
            Assert.StartsWith("inactive", play.Show(Panels + "Panel_Balloons/Settings/TrackerSettings"));
            Assert.StartsWith("active", play.Show(Panels + "Panel_Balloons/Settings/ArrowSettings"));
            play.Run("load ReflexVR_Balloons", "wait 0.1");
            string shown = " Text.isActiveAndEnabled";
            // With the trackers active in the scene, only the tracker group shows until choice 2
            // also shows the separated-hands group.
            Assert.Equal("True", play.Show(P + "Group_TrackerSettings" + shown));
            Assert.Equal("False", play.Show(P + "Group_TrackerSeparatedHandsSettings" + shown));
            Assert.Equal("False", play.Show(P + "Group_NoTrackerSettings" + shown));
            play.Run("set " + P + "GhostDropdown_Choice 2", "wait 0.1");
            Assert.Equal("True", play.Show(P + "Group_TrackerSeparatedHandsSettings" + shown));
            // With all four leg trackers off, the tracker group hides and the no-tracker group
            // shows.
            foreach (string t in new[] { "left knee", "right knee", "left ankle", "right ankle" }) Commands.Find(Rig + "Tracker (" + t + ")").SetActive(false);
            play.Run("wait 0.1");
            Assert.Equal("False", play.Show(P + "Group_TrackerSettings" + shown));
            Assert.Equal("True", play.Show(P + "Group_NoTrackerSettings" + shown));
        }
    }
}
