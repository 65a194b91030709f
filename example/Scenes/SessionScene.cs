using System.Collections.Generic;
using System.Reflection;
using HutongGames.PlayMaker;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Valve.VR;

namespace ReflexVR.Example
{
    /// <summary>
    /// Build index 1, ReflexVR_Session: the wall of cubes (REFLEX, SEQUENCE, STROOP on the wall).
    /// ReflexVRInitializer copies the menu's ReflexVRData into the panels and the inactive
    /// "Container", then turns it on; the Container's scripts build and drive the wall.
    /// </summary>
    public static class SessionScene
    {
        const string StartLabel = "Lancer la séance";

        public static void Register()
        {
            Host.RegisterScene(1, "ReflexVR_Session", Build);
        }

        static void Build()
        {
            // Art: blank placeholder materials named as the scripts expect
            Material deactivated = Kit.Mat("Blanc", Color.white), needActivation = Kit.Mat("Vert_Activation", Color.green);
            Material activated = Kit.Mat("Bleu_Active", Color.cyan), wrong = Kit.Mat("Rouge_Piege", Color.red);
            Material tone = Kit.Mat("Touche_Blanche", Color.white), semitone = Kit.Mat("Touche_Noire", Color.black);
            Material highlight = Kit.Mat("Touche_Surbrillance", Color.yellow), keyWrong = Kit.Mat("Touche_Fausse", Color.red), keyPressed = Kit.Mat("Touche_Appuyee", Color.green);
            Material redBalloon = Kit.Mat("Ballon_Rouge", Color.red), purpleBalloon = Kit.Mat("Ballon_Violet", new Color(0.5f, 0f, 0.5f)), greenBalloon = Kit.Mat("Ballon_Vert", Color.green);
            List<Material> words = new List<Material> { Kit.Mat("Rouge", Color.red), Kit.Mat("Jaune", Color.yellow), Kit.Mat("Vert", Color.green), Kit.Mat("Bleu", Color.blue) };

            // Template: holder → child 0 "Cube" (trigger, renderer, two sounds, particles, text), child 1 the balloon marker
            Transform prefabs = Kit.Prefabs();
            GameObject holder = Kit.Make("Holder", prefabs);
            holder.transform.localScale = Vector3.one * 0.1f;
            GameObject cube = Kit.Make("Cube", holder.transform, typeof(BoxCollider), typeof(MeshFilter), typeof(MeshRenderer), typeof(AudioSource), typeof(AudioSource), typeof(ParticleSystem), typeof(CubeInformations));
            cube.GetComponent<BoxCollider>().isTrigger = true;
            cube.GetComponent<MeshRenderer>().sharedMaterial = deactivated;
            cube.GetComponents<AudioSource>()[0].clip = new AudioClip { name = "Activation" };
            cube.GetComponents<AudioSource>()[1].clip = new AudioClip { name = "Touche" };
            TextMeshPro word = Kit.Add<TextMeshPro>("Text", cube.transform);
            word.transform.localPosition = new Vector3(0f, 0f, -0.51f);
            GameObject balloon = Kit.Make("Balloon", holder.transform, typeof(MeshFilter), typeof(MeshRenderer));
            balloon.transform.localPosition = new Vector3(0f, 0.8f, 0f);
            balloon.transform.localScale = Vector3.one * 0.4f;
            balloon.GetComponent<MeshRenderer>().sharedMaterial = purpleBalloon;

            // Camera rig: the headset camera recenters (floor height, then its own height)
            GameObject rig = Kit.Make("[CameraRig]");
            GameObject eye = Kit.Make("Camera", rig.transform, typeof(Camera), typeof(SteamVR_Render), typeof(ResetView_HTC));
            eye.tag = "MainCamera";
            Camera camera = eye.GetComponent<Camera>();
            ResetView_HTC reset = eye.GetComponent<ResetView_HTC>();
            reset.m_dyn_height = true;
            reset.m_Y_floor = 1.6f;
            reset.m_Y_forced = 1.6f;
            Kit.SetField(reset, "m_steamVR_render", eye.GetComponent<SteamVR_Render>());

            // Controllers, held away from the wall; `touch` brings one onto a cube
            ControllerManagerHTC left = Controller("Controller (left)", -0.25f);
            ControllerManagerHTC right = Controller("Controller (right)", 0.25f);
            Kit.SetField(left, "m_controller_2", right);
            Kit.SetField(right, "m_controller_2", left);
            Kit.SetField(left, "m_recenter", reset);
            Kit.SetField(right, "m_recenter", reset);

            // Floor: a cube below it lowers the vertical spacing
            GameObject plane = Kit.Make("Plane", null, typeof(MeshFilter), typeof(MeshRenderer), typeof(BoxCollider));
            plane.transform.localScale = new Vector3(10f, 0.01f, 10f);
            plane.GetComponent<MeshRenderer>().sharedMaterial = Kit.Mat("Sol", Color.gray);

            // Score texts: "Debug" in the world (with a canvas copy), the platform's readouts
            GameObject debug = Kit.Make("Debug");
            debug.transform.position = new Vector3(0f, 2f, 0.8f);
            debug.AddComponent<TextMeshPro>();
            Kit.TmpLabel("Text", Kit.Make("Canvas", debug.transform).transform);
            TextMeshProUGUI scoreGP = Kit.TmpLabel("ScoreGP", null, "0");
            TextMeshProUGUI reflexGP = Kit.TmpLabel("ReflexAverageGP", null, "0");

            // The wall and its scripts, turned on by ReflexVRInitializer once the data is copied
            GameObject container = Kit.Make("Container", null, typeof(GridGenerationScript), typeof(TextColorBehaviour), typeof(UtilsEventManager), typeof(Shortcuts), typeof(SequenceBehaviour), typeof(SequenceBehaviour), typeof(PlayMakerFSM));
            container.SetActive(false);
            GridGenerationScript grid = container.GetComponent<GridGenerationScript>();
            TextColorBehaviour colors = container.GetComponent<TextColorBehaviour>();
            UtilsEventManager utils = container.GetComponent<UtilsEventManager>();
            Shortcuts shortcuts = container.GetComponent<Shortcuts>();
            grid.CubePrefab = holder;
            colors.DeactivatedMaterial = deactivated;
            colors.NeedActivationMaterial = needActivation;
            colors.ActivatedMaterial = activated;
            colors.WrongMaterial = wrong;
            colors.MaterialList = words;
            colors.redBalloon = redBalloon;
            colors.purpleBalloon = purpleBalloon;
            colors.greenBalloon = greenBalloon;
            colors.m_camEye = camera;
            shortcuts.m_camEye = camera;
            utils.playmaker = container.GetComponent<PlayMakerFSM>();

            // Panels
            Transform canvas = Kit.Make("CanvasUI").transform;
            Transform wall = Kit.Make("WallConfigurationPanel", canvas).transform;
            Slider size = Kit.Slider("Slider", Kit.Row("SizeMultiplier", wall), 0.1f, 2f, 1f, false, v => grid.RegenerateWall());
            Kit.Slider("Slider", Kit.Row("WallLength", wall), 10f, 180f, 90f);
            Kit.Toggle("Toggle", Kit.Row("FlatWall", wall), false);
            Slider distance = Kit.Slider("Slider", Kit.Row("WallDistance", wall), 0.3f, 1.5f, 0.6f, false, v => grid.RegenerateWall());
            Kit.TmpLabel("Timer", Kit.Row("SessionTime", wall), "0");
            Transform interval = Kit.Row("Intervalle", wall, false);
            Kit.Field("InputField", interval, "2.5").onValueChanged.AddListener(colors.AssignTextDelay);
            Transform textInterval = Kit.Row("TextIntervalle", wall, false);
            Kit.Field("InputField", textInterval, "2.5").onValueChanged.AddListener(colors.AssignTextDelay);
            Kit.Toggle("Toggle", Kit.Row("CubeTrap", wall), false, utils.ChangeTrap);
            Slider height = Kit.Slider("Slider", Kit.Row("WallHauteur", wall), 0.5f, 2f, 1.2f, false, v => grid.RegenerateWall());
            Slider spacing = Kit.Slider("Slider", Kit.Row("WallEspacement", wall), 0.1f, 0.5f, 0.25f, false, v => grid.RegenerateWall());
            Kit.Field("InputField", Kit.Row("BlocksTimer", wall), "5").onValueChanged.AddListener(colors.AssignBlocksTimer);
            Transform matrix = Kit.Row("CubeMatrix", wall, false);
            Kit.Add<TMP_InputField>("XField", matrix).text = "5";
            Kit.Add<TMP_InputField>("YField", matrix).text = "3";
            Kit.Add<TMP_InputField>("Field", Kit.Row("Ottavia", wall, false)).text = "4";

            Transform colorPanel = Kit.Make("SessionConfigurationPanel_Color", canvas).transform;
            Button colorButton = Kit.Button("Button", colorPanel, colors.SetCubeBehaviourMode);
            Kit.TmpLabel("Text", colorButton.transform, StartLabel);
            Kit.TmpLabel("Text", Kit.Button("RestartButton", colorPanel, colors.RestartButton).transform, "Recommencer");

            Transform sequencePanel = Kit.Make("SessionConfigurationPanel_Sequence", canvas).transform;
            Button sequenceButton = Kit.Button("Button", sequencePanel, utils.StartPlaySequenceFromButton);
            Kit.TmpLabel("Text", sequenceButton.transform, StartLabel);
            TMP_Dropdown presets = Kit.Add<TMP_Dropdown>("Dropdown", Kit.Row("SequenceChoice", sequencePanel));
            presets.AddOptions(new List<string> { "Au clair de la lune", "Gamme de do" });
            presets.onValueChanged.AddListener(utils.ChangingPresetSequence);
            Kit.Slider("Slider", Kit.Row("SequenceSpeed", sequencePanel), 0.25f, 3f, 1f);
            Slider vertical = Kit.Slider("Slider", Kit.Row("VerticalSpacing", sequencePanel), 0f, 0.5f, 0.15f, false, v => grid.RegenerateWall());

            GameObject pressPanel = Kit.Make("PressColorPanel", canvas, typeof(Image));
            pressPanel.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0f);
            Kit.TmpLabel("PressColor", pressPanel.transform);

            grid.CubeSizeSlider = utils.CubeSizeSlider = size;
            grid.WallDistanceSlider = distance;
            grid.WallHeightSlider = height;
            grid.WallSpacingSlider = spacing;
            grid.VerticalSpacingSlider = vertical;
            utils.VerticalSpacingSlider = spacing;
            shortcuts.StartButton = colorButton;

            // Preset sequences: the dropdown keeps one enabled (index 0 at start)
            SequenceBehaviour[] sequences = container.GetComponents<SequenceBehaviour>();
            Sequence(sequences[0], sequencePanel, tone, semitone, highlight, keyWrong, keyPressed, "DO DO DO RE MI RE DO MI RE RE DO", 0.5f);
            Sequence(sequences[1], sequencePanel, tone, semitone, highlight, keyWrong, keyPressed, "DO RE MI FA SOL LA SI", 0.4f);
            sequences[1].enabled = false;

            Kit.Make("ReflexVRInitializer", null, typeof(ReflexVRInitializer)).GetComponent<ReflexVRInitializer>().Container = container;

            // Platform link: output of the score, reflex and settings; quit refreshes Output.json
            CommunicationManagerHandler link = Kit.Add<CommunicationManagerHandler>("CommunicationManagerHandler");
            if (FsmVariables.GlobalVariables.FindVariable("YPos") == null) FsmVariables.GlobalVariables.AddVariable(new FsmFloat("YPos"));
            CommunicationModule module = new CommunicationModule { Name = "ReflexVR" };
            Kit.Ui(module, "Score", "Score", ParameterUIComponentType.TMP_TEXT, scoreGP, "%");
            Kit.Ui(module, "Réflexe moyen", "Average reflex", ParameterUIComponentType.TMP_TEXT, reflexGP, "s");
            Kit.Ui(module, "Temps par cube", "Time per cube", ParameterUIComponentType.INPUTFIELD, canvas.Find("WallConfigurationPanel/BlocksTimer/InputField").GetComponent<InputField>(), "s");
            Kit.Ui(module, "Cubes pièges", "Trap cubes", ParameterUIComponentType.TOGGLE, canvas.Find("WallConfigurationPanel/CubeTrap/Toggle").GetComponent<Toggle>(), "");
            Kit.Ui(module, "Taille des cubes", "Cube size", ParameterUIComponentType.SLIDER, size, "");
            CommunicationParameter yPos = Kit.Ui(module, "Position verticale", "Vertical position", ParameterUIComponentType.TEXT, null, "m");
            yPos.StatusType = ParameterStatusType.GLOBAL_FSM;
            yPos.FSMStringName = "YPos";
            yPos.ParamType = "FLOAT";
            Kit.Ui(module, "Colonnes", "Columns", ParameterUIComponentType.TMP_INPUTFIELD, matrix.Find("XField").GetComponent<TMP_InputField>(), "");
            Kit.Ui(module, "Séquence", "Sequence", ParameterUIComponentType.TMP_DROPDOWN, presets, "");
            // The wall's FSM keeps its own tries and reaction times
            PlayMakerFSM fsm = container.GetComponent<PlayMakerFSM>();
            fsm.FsmVariables.AddVariable(new FsmInt("Tries"));
            fsm.FsmVariables.AddVariable(new FsmArray("Reflexes") { ElementType = VariableType.Float });
            Local(Kit.Ui(module, "Essais", "Tries", ParameterUIComponentType.TEXT, null, ""), fsm, "Tries", "INT");
            Local(Kit.Ui(module, "Temps de réaction", "Reaction times", ParameterUIComponentType.TEXT, null, "s"), fsm, "Reflexes", "ARRAY");
            link.CommunicationModules = new List<CommunicationModule> { module };
            // The scene's state machines: Input.json's values on the first frame, STROOP words, Input.json rewritten at each start
            SceneStateMachine machine = Kit.Add<SceneStateMachine>("StateMachine");
            machine.Link = link;
            machine.Words = colors;
            colorButton.onClick.AddListener(link.RefreshInputFile);
            sequenceButton.onClick.AddListener(link.RefreshInputFile);
            Kit.Make("QuitWhitGP", null, typeof(QuitWhitGP)).GetComponent<QuitWhitGP>().ComManHandler = link;

            // Platform autostart (--autostart [seconds]) presses the colour panel's button
            GameObject wait = Kit.Make("AutoStartCanvas");
            PatientManager_AutoStart_Exercice autostart = Kit.Make("PatientManager_AutoStart_Exercice", null, typeof(PatientManager_AutoStart_Exercice)).GetComponent<PatientManager_AutoStart_Exercice>();
            autostart.AutoStartEnabled = true;
            autostart.startButton = colorButton;
            autostart.canvas = wait;
            autostart.timeBeforeStartText = Kit.Label("TimeBeforeStart", wait.transform);
            autostart.timerClockwise = Kit.Add<Image>("TimerClockwise", wait.transform);
        }

        static ControllerManagerHTC Controller(string name, float x)
        {
            GameObject go = Kit.Make(name, null, typeof(BoxCollider), typeof(ControllerManagerHTC));
            go.transform.position = new Vector3(x, 1f, 0f);
            go.transform.localScale = Vector3.one * 0.05f;
            return go.GetComponent<ControllerManagerHTC>();
        }

        static void Sequence(SequenceBehaviour s, Transform panel, Material tone, Material semitone, Material highlight, Material wrong, Material pressed, string notes, float pause)
        {
            s.ToneMaterial = tone;
            s.SemitoneMaterial = semitone;
            s.HighlightMaterial = highlight;
            s.WrongMaterial = wrong;
            s.ActivatedMaterial = pressed;
            s.ConfigurationPanel = panel.gameObject;
            s.Sequence = new List<SequenceBehaviour.PianoNote>();
            s.Breaks = new List<float>();
            foreach (string n in notes.Split(' '))
            {
                s.Sequence.Add((SequenceBehaviour.PianoNote)System.Enum.Parse(typeof(SequenceBehaviour.PianoNote), n));
                s.Breaks.Add(pause);
            }
        }

        static void Local(CommunicationParameter p, PlayMakerFSM fsm, string variable, string type)
        {
            p.StatusType = ParameterStatusType.LOCAL_FSM;
            p.LocalFSM = fsm;
            p.FSMStringName = variable;
            p.ParamType = type;
        }
    }
}
