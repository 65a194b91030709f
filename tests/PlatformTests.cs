/*
 * Tests the exchange with the platform through Input.json and Output.json in the working
 * directory. Input writes a file with a "module;variant" name, patient P7 and parameters keyed by
 * French name. A scene started with "gp.lock" and a known module imports those values into its
 * controls and FSM variables, and refresh and quit write the files back. Separate dotnet processes
 * check the --gpv3 and --autostart arguments. The last tests check that SettingsManager copies
 * deeply and survives JSON, and that the serializable dictionary rebuilds from its lists.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using HutongGames.PlayMaker;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using ReflexVR.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlatformTests
{
    /// <summary>
    /// The per-user settings file passed to Play as a second argument in the platform cases.
    /// </summary>
    static readonly string GPSettings = "C:/Users/" + Environment.UserName + "/AppData/LocalLow/Solvira/GPData/Settings.json";
    const string Wall = "CanvasUI/WallConfigurationPanel/";
    const string Panel = "Canvas/Panel_Settings/";

    /// <summary>
    /// A component whose Set and Get serve as a parameter's import and export methods. Its value
    /// stays "vide" until Set is called.
    /// </summary>
    public class Note : MonoBehaviour
    {
        public object Value = "vide";
        public object Get() { return Value; }
        public void Set(object value) { Value = value; }
    }

    /// <summary>
    /// Each pair becomes {"Name":{"French":name},"Content":content} under
    /// Settings.SessionParametersManager.ParameterManager.Parameters. The file always names patient
    /// P7.
    /// </summary>
    static void Input(string module, params (string name, object content)[] parameters)
    {
        JObject p = new JObject();
        foreach (var (name, content) in parameters)
            p[name] = new JObject { ["Name"] = new JObject { ["French"] = name }, ["Content"] = JToken.FromObject(content) };
        JObject settings = JObject.FromObject(new { SessionParametersManager = new { ParameterManager = new { Parameters = p } } });
        JObject input = new JObject { ["SelectedModule"] = module, ["SelectedPatient"] = "P7", ["Settings"] = settings };
        File.WriteAllText("Input.json", input.ToString());
    }

    /// <summary>
    /// Returns the Parameters object and hands out the module and patient strings.
    /// </summary>
    static JObject Read(string file, out string module, out string patient)
    {
        JObject o = JObject.Parse(File.ReadAllText(file));
        module = (string)o["SelectedModule"];
        patient = (string)o["SelectedPatient"];
        return (JObject)o["Settings"]["SessionParametersManager"]["ParameterManager"]["Parameters"];
    }

    /// <summary>
    /// Sends ImportInputValuesToModule again, for values added after the scene's own import.
    /// </summary>
    static void Import() { Commands.Find("CommunicationManagerHandler").SendMessage("ImportInputValuesToModule"); }

    static CommunicationManagerHandler Handler()
    {
        return Commands.Find("CommunicationManagerHandler").GetComponent<CommunicationManagerHandler>();
    }

    static CommunicationModule Module() { return Handler().CommunicationModules[0]; }

    /// <summary>
    /// Registers a parameter in the first module under its French name, replacing any parameter of
    /// that name.
    /// </summary>
    static CommunicationParameter Add(string french, ParameterStatusType status)
    {
        CommunicationParameter p = new CommunicationParameter { StatusType = status };
        p.Name.Add("French", french);
        Module().Parameters[french] = p;
        return p;
    }

    // Job 1: Input.json's values reach the session's controls, TMP forms and FSM variables.
    [Fact]
    public void ImportFillsTheSessionControlsAndVariables()
    {
        using (Play play = new Play("gp.lock"))
        {
            // Each value is meant for a different target: a text field, a dropdown index, a
            // toggle, a slider's bounds and value, global and local FSM variables, and a float
            // array.
            Input("ReflexVR;1", ("Colonnes", "7"), ("Séquence", new DropdownInfo(1, null)),
                ("Cubes pièges", true), ("Temps par cube", "3"), ("Taille des cubes", new SliderInfo(0.5f, 3, 2.5f, false)),
                ("Position verticale", 1.25), ("Essais", 3), ("Temps de réaction", new[] { 0.5, 0.75 }));
            play.Run("load ReflexVR_Session", "wait 0.1");
            Assert.Equal("7", play.Show(Wall + "CubeMatrix/XField"));
            Assert.Equal("1 Gamme de do", play.Show("CanvasUI/SessionConfigurationPanel_Sequence/SequenceChoice/Dropdown"));
            Assert.Equal("True", play.Show(Wall + "CubeTrap/Toggle"));
            Assert.Equal("3", play.Show(Wall + "BlocksTimer/InputField"));
            // SliderInfo(0.5, 3, 2.5, ...) sets the maximum to 3 and the value to 2.5.
            Assert.Equal("3", play.Show(Wall + "SizeMultiplier/Slider Slider.maxValue"));
            Assert.Equal("2.5", play.Show(Wall + "SizeMultiplier/Slider"));
            Assert.Equal(1.25f, FsmVariables.GlobalVariables.GetFsmFloat("YPos").Value);
            FsmVariables local = Commands.Find("Container").GetComponent<PlayMakerFSM>().FsmVariables;
            Assert.Equal(3, local.GetFsmInt("Tries").Value);
            Assert.Equal(new[] { 0.5f, 0.75f }, local.GetFsmArray("Reflexes").floatValues);
            Assert.Equal("3", play.Show("Container TextColorBehaviour.BlocksTimer"));
            // Return starts the session and rewrites Input.json with "ReflexVR" as the module,
            // dropping the variant.
            play.Run("key Return");
            Read("Input.json", out string module, out _);
            Assert.Equal("ReflexVR", module);
        }
    }

    // The platform's start: Input.json's values are on the balloon wall from the scene's first frame; Play rewrites Input.json.
    [Fact]
    public void PlatformValuesReachTheBalloonWallAndPlayRewritesTheInput()
    {
        using (Play play = new Play("gp.lock"))
        {
            // The values are read on the balloon scene's first frame, so the checks need only a
            // 0.1 s wait after the start click.
            Input("Balloons;1", ("Angle horizontal", new SliderInfo(10, 180, 60, true)), ("Mode de jeu", new DropdownInfo(2, null)),
                ("Réglages avancés", true), ("Nombre de colonnes", "3"), ("Commentaire", "à revoir"));
            play.Run("click Canvas/MenuButtons/Button_Balloons", "click Canvas/MenuPanels/Panel_Balloons/StartButton", "wait 0.1");
            Assert.Equal("60", play.Show(Panel + "SliderBlock_AngleHorizontal/Slider"));
            Assert.Equal("2 Separated hands", play.Show(Panel + "GhostDropdown_Choice"));
            Assert.Equal("3", play.Show(Panel + "Panel_AdvancedSettings/InputField_Columns"));
            Assert.Equal("SeparatedHands", play.Show("NewReflexVRData NewReflexVRData.SequenceHandType"));
            Assert.Equal("(3, 4)", play.Show("NewReflexVRData NewReflexVRData.BallonsMatrix"));
            Assert.Equal("20", play.Show("WallManager/Balloon(Clone)[0] NewBalloon.angle"));
            Assert.Equal("à revoir", FsmVariables.GlobalVariables.GetFsmString("Commentaire").Value);
            Read("Input.json", out string module, out _);
            Assert.Equal("Balloons;1", module);
            // Before Play the module still reads "Balloons;1". The Play button rewrites it with
            // the chosen variant, "Balloons;2", the dropdown index.
            play.Run("click Canvas/Button_Play");
            Read("Input.json", out module, out _);
            Assert.Equal("Balloons;2", module);
        }
    }

    // Import only with the lock and a known module; wrong types and unknown names change nothing.
    [Theory]
    [InlineData("gp.lock", "Balloons;2", true)]
    [InlineData("none", "Balloons;2", false)]
    [InlineData("gp.lock", "Autre;2", false)]
    public void ImportNeedsTheLockAndAKnownModule(string lockFile, string module, bool imported)
    {
        using (Play play = new Play(lockFile))
        {
            // The list mixes valid values with ones of the wrong type, "oui" for a toggle and 9
            // for a text field, and with unknown names. Those never change anything, so the last
            // two checks hold in every row.
            Input(module, ("Angle horizontal", new SliderInfo(20, 170, 120, true)), ("Taille des ballons", new SliderInfo(60, 150, 140, true)),
                ("Mode de jeu", new DropdownInfo(2, null)), ("Temps", "12"), ("Pièges", true), ("Commentaire", "bien"),
                ("Mur plat", "oui"), ("Nombre de colonnes", 9), ("Inconnu", "x"), ("Avis", "x"));
            play.Run("load ReflexVR_Balloons", "wait 0.1");
            Note note = Commands.Find("CommunicationManagerHandler").AddComponent<Note>();
            CommunicationParameter script = Add("Avis", ParameterStatusType.MONOBEHAVIOUR);
            script.ScriptReference = note;
            script.ImportMethodName = "Set";
            // Clears the comment so that only the second import can restore it.
            FsmVariables.GlobalVariables.GetFsmString("Commentaire").Value = "";
            // The script parameter comes after the scene's own import, so the values are imported once more.
            Import();
            // With no lock or an unknown module, the controls keep the scene's values: 90 within
            // 10 for the angle, 100 within 200 for the size, "0 One hand", "0.0" and off.
            Assert.Equal(imported ? "120" : "90", play.Show(Panel + "SliderBlock_AngleHorizontal/Slider"));
            Assert.Equal(imported ? "20" : "10", play.Show(Panel + "SliderBlock_AngleHorizontal/Slider Slider.minValue"));
            Assert.Equal(imported ? "150" : "200", play.Show(Panel + "SliderBlock_BalloonsSize/Slider Slider.maxValue"));
            Assert.Equal(imported ? "140" : "100", play.Show(Panel + "SliderBlock_BalloonsSize/Slider"));
            Assert.Equal(imported ? "2 Separated hands" : "0 One hand", play.Show(Panel + "GhostDropdown_Choice"));
            Assert.Equal(imported ? "12" : "0.0", play.Show("Canvas/Panel_Results/Time/Value"));
            Assert.Equal(imported ? "True" : "False", play.Show(Panel + "Toggle_EnableTraps"));
            Assert.Equal(imported ? "bien" : "", FsmVariables.GlobalVariables.GetFsmString("Commentaire").Value);
            Assert.Equal(imported ? "x" : "vide", note.Value);
            Assert.Equal("False", play.Show(Panel + "Toggle_FlatWall"));
            Assert.Equal("4", play.Show(Panel + "Panel_AdvancedSettings/InputField_Columns"));
        }
    }

    // Job 2: the files carry the chosen variant, the patient and every value, only with the lock.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void RefreshAndQuitWriteTheFilesOnlyWithTheLock(bool locked)
    {
        using (Play play = new Play(locked ? "gp.lock" : "none"))
        {
            Input("Balloons;0");
            string before = File.ReadAllText("Input.json");
            // Locked runs quit with Escape and unlocked runs with the quit command; both must
            // quit.
            play.Run("load ReflexVR_Balloons", "wait 0.1", "set " + Panel + "GhostDropdown_Choice 1",
                "send CommunicationManagerHandler RefreshInputFile", locked ? "key Escape" : "quit");
            Assert.True(UnityEngine.Host.HasQuit);
            Assert.Equal(locked, File.Exists("Output.json"));
            if (!locked)
            {
                // Without the lock, no Output.json is written and Input.json keeps its exact text.
                Assert.Equal(before, File.ReadAllText("Input.json"));
                return;
            }
            JObject input = Read("Input.json", out string module, out _);
            // With the lock, the variant follows the dropdown (1) in both files, Input's score
            // reads "--" and Output's reads "0".
            Assert.Equal("Balloons;1", module);
            Assert.Equal("--", (string)input["Score"]["Content"]);
            JObject output = Read("Output.json", out module, out string patient);
            Assert.Equal(("Balloons;1", "P7"), (module, patient));
            Assert.Equal("0", (string)output["Score"]["Content"]);
            Assert.Equal("0", (string)output["Temps de réaction moyen"]["Content"]);
            Assert.Equal(new[] { "One hand", "Both hands", "Separated hands" }, output["Mode de jeu"]["Content"]["Options"].ToObject<string[]>());
            Assert.Equal(1, (int)output["Mode de jeu"]["Content"]["IndexSelected"]);
            Assert.Equal(90f, output["Angle horizontal"]["Content"].ToObject<SliderInfo>().DefaultValue);
            // Output carries 29 parameters, including the dropdown's option list and the slider's
            // default of 90.
            Assert.Equal(29, output.Count);
        }
    }

    // The suffix: the dropdown's index, else the last toggle on, else none; unknown modules fall back to the first;
    // a checker child with no toggle is passed over.
    [Fact]
    public void SelectedModuleTakesTheCheckersChoiceAndTheComfortNoteIsDroppedWhenEmpty()
    {
        using (Play play = new Play("gp.lock"))
        {
            // The unknown module "Autre" falls back to the first module, Balloons.
            Input("Autre;5");
            play.Run("load ReflexVR_Balloons", "wait 0.1", "set " + Panel + "GhostDropdown_Choice 2");
            CommunicationManagerHandler handler = Handler();
            // A child of the checker's first panel without a toggle must be passed over.
            new GameObject("Label").transform.SetParent(handler.ModuleSettingsChecker.panels[0].transform);
            InputField field = new GameObject("Note").AddComponent<InputField>();
            Add("Note de confort", ParameterStatusType.UI_COMPONENT).UIComponents[0] = field;
            Note note = handler.gameObject.AddComponent<Note>();
            CommunicationParameter script = Add("Avis", ParameterStatusType.MONOBEHAVIOUR);
            script.ScriptReference = note;
            script.ExportMethodName = "Get";
            string[] modules = new string[3];
            // Three refreshes in turn. The first takes the dropdown index (2) and finds the note
            // field still empty. The dropdowns are then removed, so the second takes the last
            // toggle that is on and finds the note "8". The checker is then removed, so the third
            // has no suffix and the emptied note is dropped again.
            for (int i = 0; i < 3; i++)
            {
                handler.RefreshInputFile();
                JObject input = Read("Input.json", out modules[i], out _);
                Assert.Equal(i == 1, input.ContainsKey("Note de confort"));
                // The exported script value stays "vide" because Set is never called.
                Assert.Equal("vide", (string)input["Avis"]["Content"]);
                field.text = i == 0 ? "8" : "";
                if (i == 0) handler.ModuleSettingsChecker.dropdowns = new GameObject[0];
                if (i == 1) handler.ModuleSettingsChecker = null;
            }
            Assert.Equal(new[] { "Balloons;2", "Balloons;Toggle_ModeSeparatedHand", "Balloons" }, modules);
        }
    }

    // Job 3: under the platform the quit is held, the quit button hidden and Escape quits the session.
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void PlatformQuitPathsActOnlyUnderThePlatform(bool platform)
    {
        // The platform case passes the settings file as well as the lock.
        using (Play play = platform ? new Play("gp.lock", GPSettings) : new Play("gp.lock"))
        {
            Input("ReflexVR");
            play.Run("wait 0.02");
            Assert.Equal(platform ? "button hidden" : "button shown", play.Show("Canvas/QuitButton"));
            // Under the platform the quit command is held: the game keeps running, and wantQuit
            // records the request.
            if (platform) play.Run("quit");
            Assert.False(UnityEngine.Host.HasQuit);
            Assert.Equal(platform ? "True" : "False", play.Show("ApplicationQuitGP ApplicationQuitGP.wantQuit"));
            // In the session, Escape quits and writes Output.json only under the platform.
            play.Run("load ReflexVR_Session", "wait 0.1", "key Escape", "wait 0.02");
            Assert.Equal(platform, UnityEngine.Host.HasQuit);
            Assert.Equal(platform, File.Exists("Output.json"));
            if (!platform) Assert.Equal("button shown", play.Show("Canvas/QuitButton"));
        }
    }

    // Job 4: --gpv3 clicks the menu's start, then --autostart 1 counts down and starts the session.
    [Fact]
    public void Gpv3AndAutostartStartTheSessionByThemselves()
    {
        string label = "print CanvasUI/SessionConfigurationPanel_Color/Button/Text\n";
        // One second of commands in two 0.6 s waits. First the countdown shows 0,4 and the clock
        // is half full while the button still reads start. Then the countdown canvas is inactive
        // and the session has begun.
        string output = RunExample("print Canvas/AutoStart\nwait 0.6\nprint AutoStartCanvas/TimeBeforeStart\n"
            + "print AutoStartCanvas/TimerClockwise\n" + label + "wait 0.6\nprint AutoStartCanvas\n" + label, "--gpv3", "--autostart", "1");
        Assert.Contains("Canvas/AutoStart: image shown", output);
        Assert.Contains("TimeBeforeStart: <size=200>0</size><size=50>,4</size>", output);
        Assert.Contains("TimerClockwise: image shown fill 0.5", output);
        Assert.Contains("Button/Text: Lancer la séance", output);
        Assert.Contains("AutoStartCanvas: inactive", output);
        Assert.Contains("Button/Text: Arrêter la séance", output);
    }

    // With a zero timer start fires on the scene's first Update, after the Start of every script the scene enables.
    [Fact]
    public void AZeroAutostartStartsOnTheFirstFrame()
    {
        // With --autostart 0, 0.04 s after the Cubes start the session is already running with no
        // exception.
        string output = RunExample("click Canvas/MenuPanels/Panel_Cubes/StartButton\nwait 0.04\n"
            + "print CanvasUI/SessionConfigurationPanel_Color/Button/Text\nprint AutoStartCanvas\n", "--autostart", "0");
        Assert.Contains("Button/Text: Arrêter la séance", output);
        Assert.Contains("AutoStartCanvas: inactive", output);
        Assert.DoesNotContain("Exception", output);
    }

    /// <summary>
    /// Runs the example assembly through dotnet with the given arguments and feeds the commands on
    /// standard input. A Play is held open for the whole run.
    /// </summary>
    static string RunExample(string input, params string[] args)
    {
        ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
        start.ArgumentList.Add(typeof(Commands).Assembly.Location);
        foreach (string a in args) start.ArgumentList.Add(a);
        using (new Play())
        using (Process game = Process.Start(start))
        {
            game.StandardInput.Write(input);
            // Closing standard input ends the command stream. Reading all output before
            // WaitForExit keeps a full output pipe from blocking the child.
            game.StandardInput.Close();
            string output = game.StandardOutput.ReadToEnd();
            game.WaitForExit();
            return output;
        }
    }

    // Without the arguments the menu's image is hidden and nothing starts; Contains ignores case and dashes.
    [Fact]
    public void WithoutArgumentsNothingStartsByItself()
    {
        using (Play play = new Play())
        {
            play.Run("wait 0.1");
            Assert.StartsWith("image hidden", play.Show("Canvas/AutoStart"));
            // Two seconds after the session loads, the countdown canvas is inactive and the button
            // still reads start.
            play.Run("load ReflexVR_Session", "wait 2");
            Assert.StartsWith("inactive", play.Show("AutoStartCanvas"));
            Assert.Equal("Lancer la séance", play.Show("CanvasUI/SessionConfigurationPanel_Color/Button/Text"));
        }
        // Contains ignores case and dashes, so "--Platform-Test" matches "PLATFORMTEST" once
        // added, and "platformtest" did not match before.
        Assert.False(CommandLineArgs.Contains("platformtest"));
        CommandLineArgs.Add("--Platform-Test");
        Assert.True(CommandLineArgs.Contains("PLATFORMTEST"));
    }

    /// <summary>
    /// The same ParameterManager, with Choix and Curseur, backs both the session parameters and the
    /// session settings, and both parameters share one names dictionary.
    /// </summary>
    static SettingsManager Filled()
    {
        DictionaryStringString names = new DictionaryStringString();
        names.Add("French", "Choix");
        ParameterManager parameters = new ParameterManager();
        DropdownInfo choice = new DropdownInfo(1, new List<string> { "A", "B" });
        parameters.AddParameter("Choix", new AParameter(names, choice, true, "t", "", "", false));
        parameters.AddParameter("Curseur", new AParameter(names, new SliderInfo(1, 5, 2, true), true, "t", "", "", false));
        return new SettingsManager(new SessionParametersManager(parameters),
            new SubmodulesManager(new List<ASubmodule> { new ASubmodule() }),
            new SessionSettingsManager(parameters, new StepManager(new List<AStep> { new AStep() })),
            new ManualManager(), new UsingAdviceManager("<b>Conseil</b>", new List<string> { "a.png" }),
            new ShortcutManager("", new List<string> { "b.png" }));
    }

    // Job 5: a copy shares no list or parameter, null parts become empty, and JSON gives it back whole.
    [Fact]
    public void SettingsCopyDeeplyAndSurviveJson()
    {
        SettingsManager source = Filled(), copy = source.Clone();
        string json = JsonConvert.SerializeObject(source);
        Assert.Equal(json, JsonConvert.SerializeObject(copy));
        Assert.Equal(json, JsonConvert.SerializeObject(JsonConvert.DeserializeObject<SettingsManager>(json)));
        Assert.Contains("Conseil", json);
        // Changing the source's names, options, slider default and lists leaves the copy's JSON
        // unchanged, so the clone shares none of them.
        source.SessionParametersManager.ParameterManager.Parameters["Choix"].Name["French"] = "X";
        ((DropdownInfo)source.SessionParametersManager.ParameterManager.Parameters["Choix"].Content).Options.Add("C");
        ((SliderInfo)source.SessionSettingsManager.ParameterManager.Parameters["Curseur"].Content).DefaultValue = 4;
        source.SubmodulesManager.Submodules.Clear();
        source.SessionSettingsManager.StepManager.Steps.Clear();
        source.UsingAdviceManager.ImagePaths.Clear();
        source.ShortcutManager.ImagePaths.Clear();
        Assert.Equal(json, JsonConvert.SerializeObject(copy));

        // The copy constructor turns every null part into an empty one, matching a
        // default-constructed manager.
        SettingsManager nulls = new SettingsManager((SessionParametersManager)null) { SubmodulesManager = null,
            SessionSettingsManager = null, ManualManager = null, UsingAdviceManager = null, ShortcutManager = null };
        SettingsManager empty = new SettingsManager(nulls);
        Assert.Equal(JsonConvert.SerializeObject(new SettingsManager()), JsonConvert.SerializeObject(empty));
    }

    // The dictionary's pairs go through its two lists; lists of different lengths are refused.
    [Fact]
    public void SerializableDictionaryKeepsItsPairsAndRefusesUnevenLists()
    {
        DictionaryStringString names = new DictionaryStringString();
        names.Add("French", "Durée");
        names.Add("English", "Duration");
        // OnBeforeSerialize stores the pairs in the key and value lists. After Clear,
        // OnAfterDeserialize rebuilds the same two pairs from them.
        names.OnBeforeSerialize();
        names.Clear();
        names.OnAfterDeserialize();
        Assert.Equal(new Dictionary<string, string> { ["French"] = "Durée", ["English"] = "Duration" }, names);
        // Removing one value leaves two keys and one value, so rebuilding throws exactly
        // Exception.
        FieldInfo field = typeof(SerializableDictionary<string, string>).GetField("values", BindingFlags.NonPublic | BindingFlags.Instance);
        List<string> values = (List<string>)field.GetValue(names);
        values.RemoveAt(1);
        Assert.Throws<Exception>(() => names.OnAfterDeserialize());
    }
}
