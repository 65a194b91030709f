/*
 * Drives the ReflexVR scenes through a Play object. Play takes text commands (field, set, click,
 * key, axis, wait, touch, send, load, print) and reads displayed values back with Show, or with
 * the printed output of Run. The helpers build paths for a grid of up to 5 by 3 wall cubes and for
 * the piano keys. They find the cube that carries a given material or shows a word, and move the
 * right controller onto a target for one frame. Session writes ReflexVRData fields before clicking
 * the Cubes start button, and each test disposes its Play through using.
 */
using System;
using System.IO;
using System.Linq;
using ReflexVR.Example;
using UnityEngine;
using Xunit;

public class CubeWallTests
{
    /// <summary>
    /// Panel path prefixes; a child name is appended to each, e.g. Wall + "BlocksTimer/InputField".
    /// </summary>
    const string Pad = "CanvasUI/SessionConfigurationPanel_Color/";
    const string Seq = "CanvasUI/SessionConfigurationPanel_Sequence/";
    const string Wall = "CanvasUI/WallConfigurationPanel/";
    const string Right = "Controller (right)";
    /// <summary>
    /// Used to parse numbers shown with a dot as decimal separator, whatever the machine's culture.
    /// </summary>
    static readonly System.Globalization.CultureInfo Inv = System.Globalization.CultureInfo.InvariantCulture;

    /// <summary>
    /// Lists 15 cube paths, column first: i % 5 is the column and i / 5 the row, so i = 7 gives
    /// "Container/Wall/2_1/Cube". A wall set smaller than 5 by 3 simply leaves some paths
    /// unmatched.
    /// </summary>
    static string[] Cubes()
    {
        return Enumerable.Range(0, 15).Select(i => "Container/Wall/" + i % 5 + "_" + i / 5 + "/Cube").ToArray();
    }

    /// <summary>
    /// Returns the first cube, in Cubes order, whose shown shared material equals the given name,
    /// or null when none carries it.
    /// </summary>
    static string Lit(Play play, string material)
    {
        return Cubes().FirstOrDefault(c => play.Show(c + " MeshRenderer.sharedMaterial") == material);
    }

    /// <summary>
    /// Returns the first cube whose Text child is not empty, or null when no word is on the wall.
    /// </summary>
    static string Word(Play play)
    {
        return Cubes().FirstOrDefault(c => Text(play, c) != "");
    }

    /// <summary>
    /// A printed line is "path: value", so when the trimmed output ends in a colon the text is
    /// empty and Show is not called at all.
    /// </summary>
    static string Text(Play play, string cube)
    {
        return play.Run("print " + cube + "/Text").Trim().EndsWith(":") ? "" : play.Show(cube + "/Text");
    }

    /// <summary>
    /// Key(4) gives "Container/Piano/4/Cube MeshRenderer.sharedMaterial" for Show, and Key(4, "")
    /// gives the bare object path used as a touch or hold target.
    /// </summary>
    static string Key(int semitone, string field = " MeshRenderer.sharedMaterial")
    {
        return "Container/Piano/" + semitone + "/Cube" + field;
    }

    /// <summary>
    /// Moves the right controller onto the target and runs one frame, so the contact is processed
    /// before the next check; the controller stays there until Release.
    /// </summary>
    static void Hold(string target)
    {
        Commands.Find(Right).transform.position = Commands.Find(target).transform.position;
        Commands.Frames(1);
    }

    /// <summary>
    /// Moves the right controller back to a fixed point and runs one frame, so a held contact ends.
    /// </summary>
    static void Release()
    {
        Commands.Find(Right).transform.position = new Vector3(0.25f, 1f, 0f);
        Commands.Frames(1);
    }

    /// <summary>
    /// Each argument becomes a field command: "BlocksTimer 3" sets ReflexVRData.BlocksTimer to 3.
    /// The data is written before the start button is clicked, so the session scene reads it once
    /// the 0.5 s wait has let it load. The caller owns and disposes the returned Play.
    /// </summary>
    static Play Session(params string[] data)
    {
        Play play = new Play();
        play.Run(data.Select(d => "field ReflexVRData ReflexVRData " + d).ToArray());
        play.Run("click Canvas/MenuPanels/Panel_Cubes/StartButton", "wait 0.5");
        return play;
    }

    /// <summary>REFLEX: saved settings on the panels, a hit scores, a timeout counts a try, restart and leave.</summary>
    [Fact]
    public void ReflexSessionScoresHitsAndMisses()
    {
        using (Play play = Session("CubeMatrix 4,2", "BlocksTimer 3", "DelayText 1"))
        {
            // The values written before the start show on the wall panel; DelayText appears in the
            // Intervalle field.
            Assert.Equal("4", play.Show(Wall + "CubeMatrix/XField"));
            Assert.Equal("2", play.Show(Wall + "CubeMatrix/YField"));
            Assert.Equal("3", play.Show(Wall + "BlocksTimer/InputField"));
            Assert.Equal("1", play.Show(Wall + "Intervalle/InputField"));
            // CubeMatrix 4,2 builds columns 0 to 3 and rows 0 to 1, so cube 3_1 exists and 4_0
            // does not.
            Assert.StartsWith("active", play.Show("Container/Wall/3_1"));
            Assert.StartsWith("no object", play.Show("Container/Wall/4_0"));
            // The text "abc" is typed into the timer field and Return starts the session. The
            // timeout seen later is still 3 s, so the bad text leaves the value at 3.
            play.Run("set " + Wall + "BlocksTimer/InputField abc", "key Return", "wait 0.9");
            Assert.Equal("Arrêter la séance", play.Show(Pad + "Button/Text"));
            // With DelayText 1, no cube is lit 0.9 s after the start, but one is 0.2 s later.
            Assert.Null(Lit(play, "Vert_Activation"));
            play.Run("wait 0.2");
            string cube = Lit(play, "Vert_Activation");
            Assert.NotNull(cube);
            // A touch on the lit cube gives one hit out of one try, followed by a reaction time
            // line.
            Assert.Contains("Score: 1 / 1\nDernier reflexe: ", play.Run("touch " + Right + " " + cube, "print Debug"));
            // ScoreGP is the percentage of hits: 1 of 1 gives 100.
            Assert.Equal("100", play.Show("ScoreGP"));
            Assert.Matches(@"^\d+\.\d$", play.Show("ReflexAverageGP"));
            // After the hit, the next cube lights DelayText (1 s) later.
            play.Run("wait 1.1");
            string missed = Lit(play, "Vert_Activation");
            Assert.NotNull(missed);
            // Left alone for BlocksTimer (3 s), the cube counts a try with a 0.00 reaction: 1 of
            // 2, so ScoreGP falls to 50.
            Assert.Contains("Score: 1 / 2\n0.00", play.Run("wait 3", "print Debug"));
            Assert.Equal("50", play.Show("ScoreGP"));
            Assert.NotEqual(missed, Lit(play, "Vert_Activation"));
            // Touching the cube that has already timed out counts a third try with no hit and
            // prints no reaction line.
            string wrong = play.Run("touch " + Right + " " + missed, "print Debug");
            Assert.Contains("Score: 1 / 3\n", wrong);
            Assert.DoesNotContain("reflexe", wrong);
            // Restart clears the score to 0 / 0 and turns the button back to its start label.
            play.Run("click " + Pad + "RestartButton");
            Assert.Equal("Lancer la séance", play.Show(Pad + "Button/Text"));
            Assert.Equal("Score: 0 / 0", play.Show("Debug"));
            Assert.Equal("0", play.Show("ScoreGP"));
            // The first click starts the session and the second stops it, which leads back to the
            // main menu.
            play.Run("click " + Pad + "Button", "click " + Pad + "Button");
            Assert.StartsWith("active", play.Show("Canvas/MainMenu"));
        }
    }

    /// <summary>A hit slower than BlocksTimer - DelayText scores once; the next cube lights DelayText later.</summary>
    [Fact]
    public void ASlowHitCountsNoMiss()
    {
        using (Play play = Session())
        {
            // With the default settings, a cube is lit 2.6 s after the start.
            play.Run("click " + Pad + "Button", "wait 2.6");
            string cube = Lit(play, "Vert_Activation");
            // The touch comes 3 s after the cube lit. The next 2.6 s wait must show a single try
            // and a new lit cube, with no extra miss counted for the slow hit.
            play.Run("wait 3", "touch " + Right + " " + cube, "wait 2.6");
            Assert.Contains("Score: 1 / 1\n", play.Run("print Debug"));
            Assert.NotNull(Lit(play, "Vert_Activation"));
        }
    }

    /// <summary>Traps light red, a touch counts a wrong answer, their own timer ends them without a try.</summary>
    [Fact]
    public void TrapsRunOnTheirOwnTimer()
    {
        using (Play play = Session("Trap true"))
        {
            // WrongPourcent 100 makes every lit cube a trap, so no green cube appears.
            play.Run("field Container TextColorBehaviour WrongPourcent 100", "click " + Pad + "Button", "wait 2.6");
            Assert.Null(Lit(play, "Vert_Activation"));
            string trap = Lit(play, "Rouge_Piege");
            Assert.NotNull(trap);
            // Touching a trap counts a try without a hit.
            Assert.Contains("Score: 0 / 1\n", play.Run("touch " + Right + " " + trap, "print Debug"));
            // Five more seconds add no try: the trap ends on its own timer and leaves the score at
            // 0 / 1.
            Assert.Contains("Score: 0 / 1\n0.00", play.Run("wait 5", "print Debug"));
            Assert.Null(Lit(play, "Rouge_Piege"));
            // A new trap lights 2.6 s after the previous one ended.
            play.Run("wait 2.6");
            Assert.NotNull(Lit(play, "Rouge_Piege"));
        }
    }

    /// <summary>STROOP on the wall: words score by the condition when touched, by the opposite rule when left.</summary>
    [Theory]
    [InlineData(true, "Appui sur le texte Rouge")]
    [InlineData(false, "Appui sur la couleur Rouge")]
    public void StroopWordsScoreByTheCondition(bool text, string instruction)
    {
        // BlocksTimer 60 keeps the words from timing out during the loop.
        using (Play play = Session("Mode STROOP", "BlocksTimer 60", "ConditionIsTextContent " + text))
        {
            // No word appears before the session's button is pressed, even after 3 s.
            play.Run("wait 3");
            Assert.Null(Word(play));
            play.Run("click " + Pad + "Button");
            int right = 0, total = 0;
            for (int i = 0; i < 4; i++)
            {
                // A new word every DelayText seconds while the session runs.
                string word;
                // Polls every 0.1 s, up to 30 times (3 s), until a word shows.
                for (int f = 0; (word = Word(play)) == null && f < 30; f++) play.Run("wait 0.1");
                Assert.Equal(instruction, play.Show("CanvasUI/PressColorPanel/PressColor"));
                // Only the first two words can meet the rule: the word's text or its material,
                // depending on the condition, must be "Rouge". From the third word on,
                // ColorToPress is set to Aucune, so meets stays false.
                bool meets = i < 2 && (text ? Text(play, word) : play.Show(word + "/Text TextMeshPro.material")) == "Rouge";
                if (i >= 2) play.Run("field Container TextColorBehaviour ColorToPress Aucune");
                // Even rounds touch the word; odd rounds leave it for 2.5 s.
                play.Run(i % 2 == 0 ? "touch " + Right + " " + word : "wait 2.5");
                // A word scores when it is touched and meets the rule, or is left and does not.
                // For example, round 2 is touched with Aucune, so it scores nothing, while round 3
                // is left and scores.
                right += meets == (i % 2 == 0) ? 1 : 0;
                total++;
                // Either way the word's text is cleared once it is answered or ends.
                Assert.Equal("", Text(play, word));
                Assert.Equal($"Score: {right} / {total}", play.Show("Debug"));
                // Restores Rouge so the next round's instruction check sees the same text.
                play.Run("field Container TextColorBehaviour ColorToPress Rouge");
            }
        }
    }

    /// <summary>SEQUENCE: keys by semitone, the chosen preset plays at the slider's speed, then the notes are awaited; played again, from its first.</summary>
    [Fact]
    public void SequencePlaysThenAwaitsTheNotes()
    {
        using (Play play = Session("Mode SEQUENCE", "SequenceSpeed 2"))
        {
            // Piano keys are tagged by index: 0 is a Tone and 1 a Semitone, and key 1 carries the
            // black material.
            Assert.Equal("Tone", play.Show("Container/Piano/0 Transform.tag"));
            Assert.Equal("Semitone", play.Show("Container/Piano/1 Transform.tag"));
            Assert.Equal("Touche_Noire", play.Show(Key(1)));
            // Picks sequence 1 and starts it. With SequenceSpeed 2, the first note (pitch 0) is
            // pressed 1.1 s later, and pitch 2 follows 0.2 s after that.
            play.Run("set " + Seq + "SequenceChoice/Dropdown 1", "click " + Seq + "Button", "wait 1.1");
            Assert.Equal("Pitch: 0", play.Show("Debug"));
            Assert.Equal("Touche_Appuyee", play.Show(Key(0)));
            play.Run("wait 0.2");
            Assert.Equal("Pitch: 2", play.Show("Debug"));
            Assert.Equal("Touche_Blanche", play.Show(Key(0)));
            Assert.Equal("Touche_Appuyee", play.Show(Key(2)));
            play.Run("wait 1.4");
            // Once the playback is over, the first note is highlighted as the one awaited.
            Assert.Equal("Touche_Surbrillance", play.Show(Key(0)));
            // Holding a key that is not awaited marks it wrong until the controller leaves it.
            Hold(Key(4, ""));
            Assert.Equal("Touche_Fausse", play.Show(Key(4)));
            Release();
            Assert.Equal("Touche_Blanche", play.Show(Key(4)));
            // Touching the awaited key returns it to white and moves the highlight to the next
            // note, key 2.
            play.Run("touch " + Right + " " + Key(0, ""));
            Assert.Equal("Touche_Blanche", play.Show(Key(0)));
            Assert.Equal("Touche_Surbrillance", play.Show(Key(2)));
            // Plays the rest of the notes in order.
            foreach (int note in new[] { 2, 4, 5, 7, 9, 11 }) play.Run("touch " + Right + " " + Key(note, ""));
            // The sequence is started again by message. After 5.5 s it waits from its first note
            // again.
            Assert.DoesNotContain("Exception", play.Run("send Container StartPlaySequence", "wait 5.5"));
            Assert.Equal("Touche_Surbrillance", play.Show(Key(0)));
            Assert.StartsWith("Pitch", play.Show("Debug"));
        }
    }

    /// <summary>Free mode locks the sequence controls and every key plays when touched.</summary>
    [Fact]
    public void FreeModePlaysEveryKey()
    {
        using (Play play = Session("Mode SEQUENCE", "FreeMode true"))
        {
            // In free mode the dropdown and slider do not respond and the start button is hidden.
            Assert.Equal("False", play.Show(Seq + "SequenceChoice/Dropdown TMP_Dropdown.interactable"));
            Assert.Equal("False", play.Show(Seq + "SequenceSpeed/Slider Slider.interactable"));
            Assert.Equal("button hidden", play.Show(Seq + "Button"));
            // Any key plays its pitch. After the touch, a white key reads white and a black key
            // reads black.
            play.Run("touch " + Right + " " + Key(7, ""));
            Assert.Equal("Pitch: 7", play.Show("Debug"));
            Assert.Equal("Touche_Blanche", play.Show(Key(7)));
            play.Run("touch " + Right + " " + Key(8, ""));
            Assert.Equal("Pitch: 8", play.Show("Debug"));
            Assert.Equal("Touche_Noire", play.Show(Key(8)));
        }
    }

    /// <summary>Session timer from the start to the menu, hidden at 0; Escape to the menu; arrows turn the wall.</summary>
    [Fact]
    public void TimerAndShortcutsDriveTheSession()
    {
        using (Play play = Session("SessionTime 2"))
        {
            // The session timer shows SessionTime and does not count down before the start.
            Assert.Equal("2", play.Show(Wall + "SessionTime/Timer"));
            play.Run("wait 1");
            Assert.Equal("2", play.Show(Wall + "SessionTime/Timer"));
            // Return starts the session, and holding the right arrow for 1 s turns the container.
            play.Run("key Return", "axis HorizontalArrows 1", "wait 1", "axis HorizontalArrows 0");
            Assert.Equal("Arrêter la séance", play.Show(Pad + "Button/Text"));
            // One second after the start the timer reads 1.0, and the container's yaw reads 20.00.
            Assert.Equal("1.0", play.Show(Wall + "SessionTime/Timer"));
            Assert.Equal("20.00", play.Show("Container Transform.eulerAngles").Split(", ")[1]);
            // When the timer reaches zero, the session goes back to the main menu.
            play.Run("wait 1.1");
            Assert.StartsWith("active", play.Show("Canvas/MainMenu"));
            // In the reloaded scene the timer label is disabled.
            play.Run("load ReflexVR_Session", "wait 0.1");
            Assert.Equal("False", play.Show(Wall + "SessionTime/Timer TextMeshProUGUI.isActiveAndEnabled"));
            play.Run("key Escape");
            Assert.StartsWith("active", play.Show("Canvas/MainMenu"));
        }
    }

    /// <summary>Under the platform the timer's end quits the game.</summary>
    [Fact]
    public void TimerEndQuitsUnderThePlatform()
    {
        // The "gp.lock" argument, along with the settings file written below, is the setup this
        // test relies on to reach Host.HasQuit at the timer's end.
        using (Play play = new Play("gp.lock"))
        {
            // Writes an empty settings JSON at this per-user path, creating its folder first, and
            // an empty Input.json in the working directory.
            string settings = "C:/Users/" + Environment.UserName + "/AppData/LocalLow/Solvira/GPData/Settings.json";
            Directory.CreateDirectory(Path.GetDirectoryName(settings));
            File.WriteAllText(settings, "{}");
            File.WriteAllText("Input.json", "{}");
            // SessionTime 1: the game has not quit 0.9 s after Return, but it has 0.2 s later.
            play.Run("field ReflexVRData ReflexVRData SessionTime 1", "load ReflexVR_Session", "wait 0.1", "key Return", "wait 0.9");
            Assert.False(Host.HasQuit);
            play.Run("wait 0.2");
            Assert.True(Host.HasQuit);
        }
    }

    /// <summary>Overlapping cubes shrink the wall (after 1.5 s); a cube on the floor lowers the spacing and sends SetYPos.</summary>
    [Fact]
    public void OverlapsAndTheFloorRebuildTheWall()
    {
        using (Play play = new Play())
        {
            // The size slider keeps the value 2 for at least 1 s. After another second the
            // overlapping cubes have made it shrink to between 1.5 and 1.99.
            play.Run("load ReflexVR_Session", "wait 0.1", "set " + Wall + "SizeMultiplier/Slider 2", "wait 1");
            Assert.Equal("2", play.Show(Wall + "SizeMultiplier/Slider"));
            play.Run("wait 1");
            float size = float.Parse(play.Show(Wall + "SizeMultiplier/Slider"), Inv);
            Assert.InRange(size, 1.5f, 1.99f);
            // Shrinking alone sends no SetYPos event.
            Assert.DoesNotContain("SetYPos", play.Run("print Container PlayMakerFSM.SentEvents"));
            // A spacing and a height of 0.5 put the corner cube 0_0 at a height of 0.00, on the
            // floor.
            play.Run("set " + Wall + "WallEspacement/Slider 0.5", "set " + Wall + "WallHauteur/Slider 0.5");
            Assert.Equal("0.00", play.Show("Container/Wall/0_0 Transform.position").Split(", ")[1]);
            // Within 3 s the wall is rebuilt higher and the container's FSM has been sent SetYPos.
            play.Run("wait 3");
            Assert.NotEqual("0.00", play.Show("Container/Wall/0_0 Transform.position").Split(", ")[1]);
            Assert.StartsWith("SetYPos", play.Show("Container PlayMakerFSM.SentEvents"));
        }
    }

    /// <summary>Stroop test: five timed phases with their colour rules, pause and resume, then the menu.</summary>
    [Fact]
    public void StroopTestPlaysItsFivePhases()
    {
        using (Play play = new Play())
        {
            Color[] colors = { Color.red, Color.yellow, Color.green, Color.blue };
            // Colours are turned into text with the invariant culture, so they compare with the
            // shown Image.color and Text.color strings.
            string[] ink = colors.Select(c => Convert.ToString(c, Inv)).ToArray();
            string[] words = { "Rouge", "Jaune", "Vert", "Bleu" };
            // Reads the 24 items of a card and maps each to 0 to 3 by its word or ink. Math.Max
            // keeps the index that matched, and an unknown item gives -1.
            Func<string, string, int[]> card = (panel, what) => Enumerable.Range(0, 24)
                .Select(i => play.Show("StroopCanvas/" + panel + i + what))
                .Select(s => Math.Max(Array.IndexOf(words, s), Array.IndexOf(ink, s))).ToArray();
            play.Run("click Canvas/MenuPanels/Panel_Stroop/StartButton", "wait 0.5");
            // The protocol panel shows at start, and the toggle hides it and shows it again.
            Assert.StartsWith("active", play.Show("StroopCanvas/Protocol"));
            play.Run("click StroopCanvas/ProtocolToggle");
            Assert.StartsWith("inactive", play.Show("StroopCanvas/Protocol"));
            play.Run("click StroopCanvas/ProtocolToggle", "key Return", "wait 1");
            Assert.StartsWith("active", play.Show("StroopCanvas/Protocol"));
            // The timer shows 44.0 and keeps that value through the next Return and 5 s wait.
            Assert.Equal("44.0", play.Show("StroopCanvas/Timer"));
            play.Run("key Return", "wait 5");
            Assert.Equal("44.0", play.Show("StroopCanvas/Timer"));
            int[] first = card("Panel1/Word", "");
            // The next Return runs the first phase; after 45 s Panel1 is inactive.
            play.Run("key Return", "wait 45");
            Assert.StartsWith("inactive", play.Show("StroopCanvas/Panel1"));
            play.Run("wait 10");
            int[] second = card("Panel2/Patch", " Image.color");
            play.Run("wait 55");
            int[] third = card("Panel3/Word", "");
            int[] third_ink = card("Panel3/Word", " Text.color");
            // On each card, each item but the last must be known and differ from the next one.
            foreach (int[] c in new[] { first, second, third, third_ink })
                Assert.All(c.Zip(c.Skip(1)), p => Assert.True(p.First >= 0 && p.First != p.Second));
            // On the third card, every word's text differs from its ink.
            Assert.All(third.Zip(third_ink), p => Assert.NotEqual(p.First, p.Second));
            // After the last phase the Stroop canvas is still active; 2 s later the main menu is.
            play.Run("wait 43");
            Assert.StartsWith("active", play.Show("StroopCanvas"));
            play.Run("wait 2");
            Assert.StartsWith("active", play.Show("Canvas/MainMenu"));
        }
    }

    /// <summary>The view recenters in four steps at start and on 'c'; haptics run while their timer is positive.</summary>
    [Fact]
    public void ViewRecentersAndHapticsRunOut()
    {
        using (Play play = new Play())
        {
            play.Run("load ReflexVR_Session", "wait 0.02");
            // Just after the load, the camera renders no layers, and the rig stands at a height of
            // 1.60.
            Assert.Equal("0", play.Show("[CameraRig]/Camera Camera.cullingMask"));
            Assert.Equal("1.60", play.Show("[CameraRig] Transform.position").Split(", ")[1]);
            // Raises the camera 0.2 locally, then presses C.
            Commands.Find("[CameraRig]/Camera").transform.localPosition = new Vector3(0f, 0.2f, 0f);
            play.Run("key C", "wait 0.02");
            // During the recentering the camera clears to a solid colour and the rig has not moved
            // yet.
            Assert.Equal("SolidColor", play.Show("[CameraRig]/Camera Camera.clearFlags"));
            Assert.Equal("1.60", play.Show("[CameraRig] Transform.position").Split(", ")[1]);
            play.Run("wait 1");
            // One second later the skybox returns, the mask -1 renders every layer, and the rig
            // reads a height of 1.80.
            Assert.Equal("Skybox", play.Show("[CameraRig]/Camera Camera.clearFlags"));
            Assert.Equal("-1", play.Show("[CameraRig]/Camera Camera.cullingMask"));
            Assert.Equal("1.80", play.Show("[CameraRig] Transform.position").Split(", ")[1]);
            // A 0.5 s haptic pulse has 0.1 to 0.3 s left after 0.3 s, and its timer is below zero
            // 0.3 s later.
            play.Run("send " + Right + " HapticWhitTime 0.5", "wait 0.3");
            string haptic = Right + " ControllerManagerHTC.m_haptic_timer";
            Assert.InRange(float.Parse(play.Show(haptic), Inv), 0.1f, 0.3f);
            play.Run("wait 0.3");
            Assert.StartsWith("-", play.Show(haptic));
        }
    }
}
