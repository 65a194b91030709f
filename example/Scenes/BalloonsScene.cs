/*
 * Builds the balloon scene in code and registers its builder with Host as build index 3, named
 * "ReflexVR_Balloons". Build first creates the shared settings object. It then makes a balloon
 * template and the wall that copies it, a rig with two controllers and four trackers, an avatar
 * tied to the trackers, a spectator camera, the settings and results canvas, an autostart
 * countdown, and the communication and quit objects. Objects are wired together by direct field
 * assignment. Module then lists the canvas controls and result texts as parameters of the
 * "Balloons" module, so it relies on those controls already being assigned.
 */
using System;
using System.Reflection;
using HutongGames.PlayMaker;
using UnityEngine;
using UnityEngine.UI;

namespace ReflexVR.Example
{
    /// <summary>
    /// Build index 3, the balloon wall: the shared settings (NewReflexVRData, kept from the menu when
    /// there is one), the wall and its balloon template, the VR rig (controllers with their sticks,
    /// knee and ankle trackers, avatar), the settings and results panel (NewUIManager), the quit
    /// manager and the platform link.
    /// </summary>
    public static class BalloonsScene
    {
        public static void Register()
        {
            // Only registers the builder here; nothing in the scene exists until Build runs.
            Host.RegisterScene(3, "ReflexVR_Balloons", Build);
        }

        static void Build()
        {
            // The shared settings come first so that their Awake takes the instance before any other
            // script wakes. Coming from the menu, the menu's persistent copy keeps it and this one
            // destroys itself.
            NewReflexVRData data = Kit.Add<NewReflexVRData>("NewReflexVRData");
            // These values equal the third number passed to the matching Kit.Block calls below
            // (90, 0.6, 1.2, 0.6, 100, 1, 3, 20, 70 and 0). They only apply when this copy keeps
            // the instance, that is, without the menu.
            data.HorizontalAngle = 90;
            data.VerticalHeight = 0.6f;
            data.DistanceToBalloons = 0.6f;
            data.WallHeight = 1.2f;
            // The order matters: index 0 is "Mur_Bois" and index 1 is "Mur_Pierre", the same order
            // as the wall material dropdown's options.
            data.materials = new[] { Kit.Mat("Mur_Bois", new Color(0.55f, 0.35f, 0.2f)), Kit.Mat("Mur_Pierre", Color.gray) };
            // Four by four, the same as the "4" each grid input field starts with.
            data.BallonsMatrix = new Vector2Int(4, 4);
            data.BalloonSize = 100;
            data.BalloonBaseColor = new Color(0.8f, 0.8f, 0.8f);
            data.BalloonLeftColor = Color.blue;
            data.BalloonRightColor = Color.red;
            data.BalloonBothColor = Color.green;
            data.BalloonTrapColor = Color.magenta;
            data.TimeBetweenTwoBalloons = 1f;
            data.BalloonDuration = 3f;
            data.SequenceHandType = NewReflexVRData.HandType.BothHands;
            data.TrapsPercentage = 20;
            data.TotalDuration = 120;
            data.stickTilt = 0;
            data.stickLength = 70;

            // Template: the renderer's bounds (0.15 m, as in the menu) are the balloon's size at
            // BalloonSize 100; the wall scales each copy by BalloonSize / 100, so the collider is a
            // child of that size, and the kinematic Rigidbody hands its triggers to NewBalloon.
            Transform prefabs = Kit.Prefabs();
            GameObject balloon = Kit.Make("Balloon", prefabs, typeof(MeshFilter), typeof(MeshRenderer), typeof(AudioSource), typeof(Rigidbody), typeof(NewBalloon));
            balloon.transform.localScale = Vector3.one * 0.15f;
            balloon.GetComponent<MeshRenderer>().sharedMaterial = Kit.Mat("Balloon", Color.white);
            balloon.GetComponent<Rigidbody>().isKinematic = true;
            Kit.Add<SphereCollider>("Collider", balloon.transform).transform.localScale = Vector3.one * 0.15f;
            NewBalloon nb = balloon.GetComponent<NewBalloon>();
            nb.meshRenderer = balloon.GetComponent<MeshRenderer>();
            nb.audioSource = balloon.GetComponent<AudioSource>();
            nb.balloonPopClips = new[] { new AudioClip { name = "Pop1" }, new AudioClip { name = "Pop2" }, new AudioClip { name = "Pop3" } };
            nb.balloonStateChangeClip = new AudioClip { name = "StateChange" };
            // The explosion is a child of the template, so every copied balloon gets its own.
            nb.explosion = Kit.Add<ParticleSystem>("Explosion", balloon.transform);

            // The wall; its balloons and wall meshes are its children.
            NewWallManager wall = Kit.Add<NewWallManager>("WallManager");
            wall.templateBalloon = balloon;
            // Must be set before Controller runs, because Controller gives this material to every
            // controller renderer.
            wall.baseControllerMaterial = Kit.Mat("Controller", Color.black);

            // The VR rig: headset camera, two controllers with a stick each, knee and ankle trackers.
            Transform rig = Kit.Make("[CameraRig]").transform;
            Camera eye = Kit.Add<Camera>("Camera (eye)", rig);
            // The MainCamera tag is what Camera.main looks for.
            eye.tag = "MainCamera";
            eye.transform.localPosition = new Vector3(0, 1.6f, 0);
            eye.gameObject.AddComponent<CameraReplace>();
            // The controllers sit 0.25 m to each side of the rig, 1.0 m up and 0.3 m forward. Each
            // hand's renderers come back in the order model, stick body, stick head.
            Transform left = Controller(rig, "Controller (left)", -0.25f, wall, out MeshRenderer[] leftRenderers);
            Transform right = Controller(rig, "Controller (right)", 0.25f, wall, out MeshRenderer[] rightRenderers);
            wall.leftControlledObjects = new[] { left };
            wall.rightControlledObjects = new[] { right };
            wall.leftControlledObjectsRendered = leftRenderers;
            wall.rightControlledObjectsRendered = rightRenderers;
            // The knees sit 0.5 m up and the ankles 0.1 m up, each 0.15 m to either side of the
            // rig's centre.
            Transform kneeL = Tracker(rig, "Tracker (left knee)", -0.15f, 0.5f), kneeR = Tracker(rig, "Tracker (right knee)", 0.15f, 0.5f);
            Transform ankleL = Tracker(rig, "Tracker (left ankle)", -0.15f, 0.1f), ankleR = Tracker(rig, "Tracker (right ankle)", 0.15f, 0.1f);

            Transform basePosition = Kit.Make("BasePosition").transform;
            // Recentering gets the headset camera, the rig it moves and a separate base position
            // object at the origin.
            NewStandingRecenter recenter = Kit.Add<NewStandingRecenter>("NewStandingRecenter");
            recenter.mainCamera = eye;
            recenter.CameraRig = rig;
            recenter.basePosition = basePosition;

            // The avatar's legs follow the trackers.
            Transform avatar = Kit.Make("Avatar").transform;
            LinkModel link = avatar.gameObject.AddComponent<LinkModel>();
            link.leftGenouAvatar = Kit.Make("LeftKnee", avatar, typeof(MeshRenderer)).transform;
            link.rightGenouAvatar = Kit.Make("RightKnee", avatar, typeof(MeshRenderer)).transform;
            link.leftChevilleAvatar = Kit.Make("LeftAnkle", avatar, typeof(MeshRenderer)).transform;
            link.rightChevilleAvatar = Kit.Make("RightAnkle", avatar, typeof(MeshRenderer)).transform;
            link.realLeftGenou = kneeL;
            link.realRightGenou = kneeR;
            link.realChevilleLeft = ankleL;
            link.realChevilleRight = ankleR;
            // The right knee is aimed at the avatar's own right knee point.
            link.lookRightGenou = link.rightGenouAvatar;

            // The therapist's view, behind the player, far enough back to see the whole wall.
            FollowPosition follow = Kit.Add<Camera>("Camera_Spectator").gameObject.AddComponent<FollowPosition>();
            follow.target = wall.transform;
            follow.director = new Vector3(0, 0, -1);
            Kit.Add<VRDeviceManager>("VRDeviceManager");

            // The settings and results panel.
            Transform canvas = Kit.Make("Canvas").transform;
            NewUIManager ui = canvas.gameObject.AddComponent<NewUIManager>();
            ui.wallManager = wall;
            Transform settings = Kit.Make("Panel_Settings", canvas, typeof(RectTransform)).transform;

            Transform modes = Kit.Make("Panel_HandModes", settings, typeof(ToggleGroup)).transform;
            // The indices 0, 1 and 2 follow the order of the ghost dropdown's options. Only the
            // one-hand toggle starts on.
            ui.Toggle_ModeOneHand = Kit.Toggle("Toggle_ModeOneHand", modes, true, on => ui.ChangeMode(0));
            ui.Toggle_ModeBothHand = Kit.Toggle("Toggle_ModeBothHand", modes, false, on => ui.ChangeMode(1));
            ui.Toggle_ModeSeparatedHand = Kit.Toggle("Toggle_ModeSeparatedHand", modes, false, on => ui.ChangeMode(2));
            foreach (Toggle t in new[] { ui.Toggle_ModeOneHand, ui.Toggle_ModeBothHand, ui.Toggle_ModeSeparatedHand })
            {
                // Each label is the toggle name after "Toggle_Mode": "OneHand", "BothHand" and
                // "SeparatedHand".
                Kit.Label("Label", t.transform, t.name.Substring("Toggle_Mode".Length));
                t.group = modes.GetComponent<ToggleGroup>();
            }
            // The ghost dropdown has no listener of its own. Module exposes it as the game mode,
            // and the settings checker lists it.
            ui.GhostDropdown_Choice = Kit.Dropdown("GhostDropdown_Choice", settings, null, "One hand", "Both hands", "Separated hands");

            ui.SliderBlock_AngleHorizontal = Kit.Block("SliderBlock_AngleHorizontal", settings, "Horizontal angle", 10, 180, 90, true, "0", "°");
            ui.SliderBlock_AngleVertical = Kit.Block("SliderBlock_AngleVertical", settings, "Vertical size", 0.2f, 1.5f, 0.6f, false, "0.00", " m");
            ui.SliderBlock_WallHeight = Kit.Block("SliderBlock_WallHeight", settings, "Wall height", 0.5f, 2.5f, 1.2f, false, "0.00", " m");
            ui.SliderBlock_WallDistance = Kit.Block("SliderBlock_WallDistance", settings, "Distance", 0.3f, 1.5f, 0.6f, false, "0.00", " m");
            ui.SliderBlock_BalloonsSize = Kit.Block("SliderBlock_BalloonsSize", settings, "Balloon size", 50, 200, 100, true, "0", " %");
            ui.SliderBlock_PauseDuration = Kit.Block("SliderBlock_PauseDuration", settings, "Time between balloons", 0.1f, 5, 1, false, "0.0", " s");
            ui.SliderBlock_DisplayDuration = Kit.Block("SliderBlock_DisplayDuration", settings, "Balloon duration", 0.5f, 10, 3, false, "0.0", " s");
            ui.SliderBlock_TrapPercentage = Kit.Block("SliderBlock_TrapPercentage", settings, "Traps", 0, 100, 20, true, "0", " %");
            ui.SliderBlock_DeltaAngle = Kit.Block("SliderBlock_DeltaAngle", settings, "Horizontal offset", -90, 90, 0, false, "0", "°");
            // The offset stays within the wall's horizontal angle either way.
            ui.SliderBlock_DeltaAngle.valueMin = ui.SliderBlock_DeltaAngle.valueMax = ui.SliderBlock_AngleHorizontal.slider;
            ui.SliderBlock_DeltaAngle.coefValueMin = -1;
            // The two stick blocks are kept on the wall, not the panel, so Module reads them from
            // wall.
            wall.Slider_ArrowLength = Kit.Block("SliderBlock_ArrowLength", settings, "Stick length", 0, 100, 70, true, "0", " %");
            wall.Slider_ArrowInclinaison = Kit.Block("SliderBlock_ArrowInclinaison", settings, "Stick tilt", 0, 90, 0, true, "0", "°");
            ui.Toggle_EnableTraps = Kit.Toggle("Toggle_EnableTraps", settings, false);
            ui.Toggle_FlatWall = Kit.Toggle("Toggle_FlatWall", settings, false);
            ui.Toggle_AdvancedSettings = Kit.Toggle("Toggle_AdvancedSettings", settings, false);

            DropdownBlock_Sprites material = Kit.Add<DropdownBlock_Sprites>("DropdownBlock_WallMaterial", settings);
            // The options are named like the two materials in data.materials and in the same
            // order.
            material.dropdown = Kit.Dropdown("Dropdown", material.transform, i => material.OnChangeValue(), "Mur_Bois", "Mur_Pierre");
            ui.DropdownBlock_WallMaterial = material;

            // Grid size, typed in advanced mode; the panel asks its parent's layout to rebuild when shown.
            GameObject advanced = Kit.Make("Panel_AdvancedSettings", settings, typeof(RectTransform));
            advanced.AddComponent<RefreshParentLayout>().parent = (RectTransform)settings;
            ui.Panel_AdvancedSettings = advanced;
            // Both grid fields start at "4", and either one calls ui.OnEndEdit.
            ui.InputField_Columns = Kit.Field("InputField_Columns", advanced.transform, "4", s => ui.OnEndEdit());
            ui.InputField_Raws = Kit.Field("InputField_Raws", advanced.transform, "4", s => ui.OnEndEdit());
            // Only the columns field gets a value block that writes its value with the " columns"
            // suffix beside it.
            InputFieldValueBlock columnsShown = ui.InputField_Columns.gameObject.AddComponent<InputFieldValueBlock>();
            columnsShown.inputField = ui.InputField_Columns;
            columnsShown.value = Kit.Label("Value", ui.InputField_Columns.transform);
            columnsShown.suffixe = " columns";
            columnsShown.ValueForEmptyField = "*Placeholder*";
            ((Text)ui.InputField_Columns.placeholder).text = "Columns";

            // Separated hands: each hand's border and the inverted hands.
            GameObject separated = Kit.Make("Panel_SeparatedHandsSettings", settings);
            ui.Panel_SeparatedHandsSettings = separated;
            ui.SliderBlock_DeltaLeftHand = Kit.Block("SliderBlock_DeltaLeftHand", separated.transform, "Left hand border", -45, 45, 0, true, "0", "°");
            ui.SliderBlock_DeltaRightHand = Kit.Block("SliderBlock_DeltaRightHand", separated.transform, "Right hand border", -45, 45, 0, true, "0", "°");
            // The same toggle is shared by the panel and the wall.
            ui.invertedHands = wall.Toggle_InvertedHands = Kit.Toggle("Toggle_InvertedHands", separated.transform, false);

            // Locked while the session runs.
            SliderBlock[] locked = { ui.SliderBlock_AngleHorizontal, ui.SliderBlock_AngleVertical, ui.SliderBlock_WallDistance, ui.SliderBlock_BalloonsSize };
            // Seven controls are locked while a session runs: the four sliders in locked, the flat
            // wall toggle and both grid fields.
            ui.advancedSettings = new Selectable[] { locked[0].slider, locked[1].slider, locked[2].slider, locked[3].slider, ui.Toggle_FlatWall, ui.InputField_Columns, ui.InputField_Raws };
            // Finds children named "Label" and "Fill" under each block. Kit.Block must create them
            // with these names, or GetComponent is called on a null Transform.
            ui.advancedSettings_Texts = Array.ConvertAll(locked, b => b.transform.Find("Label").GetComponent<Text>());
            ui.advancedSettings_FillImage = Array.ConvertAll(locked, b => b.slider.transform.Find("Fill").GetComponent<Image>());

            // Shown or hidden by whether body trackers are on.
            ui.trakerSettings = new[] { Kit.Label("Group_TrackerSettings", settings, "Trackers").gameObject };
            ui.trakerSettingsSeparatedHands = new[] { Kit.Label("Group_TrackerSeparatedHandsSettings", settings, "Trackers, separated hands").gameObject };
            ui.noTrakerSettings = new[] { Kit.Label("Group_NoTrackerSettings", settings, "No tracker").gameObject };

            // Results.
            Transform results = Kit.Make("Panel_Results", canvas).transform;
            // Each result row keeps only its Value text. The label rows are reached later through
            // their names.
            ui.Result_Time = Result(results, "Time");
            ui.Result_TimeRemaining = Result(results, "TimeRemaining");
            ui.Result_Score = Result(results, "Score");
            ui.Result_Touched = Result(results, "Touched");
            ui.Result_Error = Result(results, "Errors");
            ui.Result_Fail = Result(results, "Missed");
            ui.Result_Reaction = Result(results, "Reaction");
            ui.Result_ReactionAverage = Result(results, "ReactionAverage");

            // Play is created with wall.StartGame as its handler; Pause gets wall.StopGame.
            Button play = Kit.Button("Button_Play", canvas, wall.StartGame, "Play");
            ui.Button_Play = play.gameObject;
            ui.Button_Pause = Kit.Button("Button_Pause", canvas, wall.StopGame, "Pause").gameObject;

            // Two sliders' values written beside them.
            UIInterface shown = Kit.Add<UIInterface>("UIInterface", canvas);
            // The fields are set by name, so these strings must match UIInterface's own field
            // names.
            Kit.SetField(shown, "m_slider_size", ui.SliderBlock_BalloonsSize.slider);
            Kit.SetField(shown, "m_text_size", Kit.Label("Text_Size", shown.transform));
            Kit.SetField(shown, "m_slider_length", wall.Slider_ArrowLength.slider);
            Kit.SetField(shown, "m_text_length", Kit.Label("Text_Length", shown.transform));

            // --autostart [seconds]: the countdown canvas, then the play button.
            PatientManager_AutoStart_Exercice auto = Kit.Add<PatientManager_AutoStart_Exercice>("PatientManager_AutoStart_Exercice");
            auto.AutoStartEnabled = true;
            // The countdown ends by using this same Play button.
            auto.startButton = play;
            auto.canvas = Kit.Make("Canvas_Wait", auto.transform);
            auto.timeBeforeStartText = Kit.Label("TimeBeforeStart", auto.canvas.transform);
            auto.timerClockwise = Kit.Add<Image>("TimerClockwise", auto.canvas.transform);

            // The platform link: a module over the panel's controls and results.
            ModuleSettingsChecker checker = Kit.Add<ModuleSettingsChecker>("ModuleSettingsChecker");
            // The checker gets the hand mode panel and the ghost dropdown.
            checker.panels = new[] { modes.gameObject };
            checker.dropdowns = new[] { ui.GhostDropdown_Choice.gameObject };
            CommunicationManagerHandler handler = Kit.Add<CommunicationManagerHandler>("CommunicationManagerHandler");
            handler.ModuleSettingsChecker = checker;
            handler.CommunicationModules = new System.Collections.Generic.List<CommunicationModule> { Module(ui, wall) };
            // The global string is added only if missing, so building the scene again does not add
            // a second one. Module's comment parameter reads it by this name.
            if (FsmVariables.GlobalVariables.FindVariable("Commentaire") == null) FsmVariables.GlobalVariables.AddVariable(new FsmString("Commentaire"));
            // The scene's state machine: Input.json's values on the first frame, Input.json rewritten when Play starts a session
            Kit.Add<SceneStateMachine>("StateMachine").Link = handler;
            // Added after the handler given at the button's creation, so a click runs StartGame
            // and then refreshes the input file.
            play.onClick.AddListener(handler.RefreshInputFile);

            NewQuitManager quit = Kit.Add<NewQuitManager>("QuitManager");
            quit.communicationManager = handler;
            // A fresh event whose only listener is the panel's BeforeRefreshOutput.
            quit.BeforeRefreshOutput = new UnityEngine.Events.UnityEvent();
            quit.BeforeRefreshOutput.AddListener(ui.BeforeRefreshOutput);
            // The wall reaches the quit manager, which in turn holds the communication handler.
            wall.quitManager = quit;
        }

        // A controller: a small trigger tagged as the controllers are, a model and a stick whose
        // length and tilt follow the panel; the renderers take the hand's colour.
        static Transform Controller(Transform rig, string name, float x, NewWallManager wall, out MeshRenderer[] renderers)
        {
            Transform c = Kit.Make(name, rig).transform;
            c.localPosition = new Vector3(x, 1.0f, 0.3f);
            GameObject hit = Kit.Make("Collider", c, typeof(BoxCollider));
            // The collider is an 8 cm trigger cube carrying the tag the controllers are known by.
            hit.tag = "SteamVR_Controller";
            hit.GetComponent<BoxCollider>().isTrigger = true;
            hit.transform.localScale = Vector3.one * 0.08f;
            MeshRenderer model = Kit.Add<MeshRenderer>("Model", c);
            ForcePosition holder = Kit.Add<ForcePosition>("ArrowHolder", c);
            // The stick's holder is placed 5 cm in front of the controller.
            holder.localPosition = new Vector3(0, 0, 0.05f);
            CustomArrow arrow = Kit.Add<CustomArrow>("Arrow", holder.transform);
            arrow.customArrow = arrow.transform;
            arrow.customArrowBody = Kit.Add<MeshRenderer>("Body", arrow.transform).transform;
            arrow.customArrowHead = Kit.Add<MeshRenderer>("Head", arrow.transform).transform;
            arrow.newWallManager = wall;
            // The order is model, stick body, stick head; the wall receives the arrays in that
            // order.
            renderers = new[] { model, arrow.customArrowBody.GetComponent<MeshRenderer>(), arrow.customArrowHead.GetComponent<MeshRenderer>() };
            foreach (MeshRenderer r in renderers) r.sharedMaterial = wall.baseControllerMaterial;
            return c;
        }

        static Transform Tracker(Transform rig, string name, float x, float y)
        {
            GameObject t = Kit.Make(name, rig);
            // Trackers carry the "Tracker" tag and sit at the given side offset and height, level
            // with the rig.
            t.tag = "Tracker";
            t.transform.localPosition = new Vector3(x, y, 0);
            return t.transform;
        }

        // A result row: its Value is hidden with the row (the time remaining without a limit).
        static Text Result(Transform panel, string name)
        {
            // Each row is named after the result and holds a "Label" showing that name, such as
            // "TimeRemaining", and a "Value" text, which is returned.
            Transform row = Kit.Make(name, panel).transform;
            Kit.Label("Label", row, name);
            return Kit.Label("Value", row);
        }

        static CommunicationModule Module(NewUIManager ui, NewWallManager wall)
        {
            // Each parameter has a French name followed by an English one. Sliders that come in a
            // block go through Block, while the stick tilt is listed as a bare slider with its "°"
            // suffix. Results are listed as text parameters.
            CommunicationModule m = new CommunicationModule { Name = "Balloons" };
            Kit.Ui(m, "Mode de jeu", "Game mode", ParameterUIComponentType.DROPDOWN, ui.GhostDropdown_Choice);
            Block(m, "Angle horizontal", "Horizontal angle", ParameterStatusType.SPECIAL_SLIDERBLOCK_Value, ui.SliderBlock_AngleHorizontal, "°");
            Block(m, "Hauteur du mur", "Wall vertical size", ParameterStatusType.SPECIAL_SLIDERBLOCK_Value, ui.SliderBlock_AngleVertical, "m");
            Block(m, "Hauteur", "Wall height", ParameterStatusType.SPECIAL_SLIDERBLOCK_Value, ui.SliderBlock_WallHeight, "m");
            Block(m, "Distance", "Distance", ParameterStatusType.SPECIAL_SLIDERBLOCK_Value, ui.SliderBlock_WallDistance, "m");
            Block(m, "Taille des ballons", "Balloon size", ParameterStatusType.SPECIAL_SLIDERBLOCK_Percentage, ui.SliderBlock_BalloonsSize, "%");
            Block(m, "Temps entre deux ballons", "Time between balloons", ParameterStatusType.SPECIAL_SLIDERBLOCK_Value, ui.SliderBlock_PauseDuration, "s");
            Block(m, "Durée d'affichage", "Balloon duration", ParameterStatusType.SPECIAL_SLIDERBLOCK_Value, ui.SliderBlock_DisplayDuration, "s");
            Block(m, "Pourcentage de pièges", "Traps percentage", ParameterStatusType.SPECIAL_SLIDERBLOCK_Percentage, ui.SliderBlock_TrapPercentage, "%");
            Block(m, "Décalage horizontal", "Horizontal offset", ParameterStatusType.SPECIAL_SLIDERBLOCK_Value, ui.SliderBlock_DeltaAngle, "°");
            Block(m, "Limite main gauche", "Left hand border", ParameterStatusType.SPECIAL_SLIDERBLOCK_Value, ui.SliderBlock_DeltaLeftHand, "°");
            Block(m, "Limite main droite", "Right hand border", ParameterStatusType.SPECIAL_SLIDERBLOCK_Value, ui.SliderBlock_DeltaRightHand, "°");
            Block(m, "Longueur du bâton", "Stick length", ParameterStatusType.SPECIAL_SLIDERBLOCK_Percentage, wall.Slider_ArrowLength, "%");
            Kit.Ui(m, "Inclinaison du bâton", "Stick tilt", ParameterUIComponentType.SLIDER, wall.Slider_ArrowInclinaison.slider, "°");
            Kit.Ui(m, "Pièges", "Traps", ParameterUIComponentType.TOGGLE, ui.Toggle_EnableTraps);
            Kit.Ui(m, "Mur plat", "Flat wall", ParameterUIComponentType.TOGGLE, ui.Toggle_FlatWall);
            Kit.Ui(m, "Réglages avancés", "Advanced settings", ParameterUIComponentType.TOGGLE, ui.Toggle_AdvancedSettings);
            Kit.Ui(m, "Mains inversées", "Inverted hands", ParameterUIComponentType.TOGGLE, ui.invertedHands);
            Kit.Ui(m, "Nombre de colonnes", "Columns", ParameterUIComponentType.INPUTFIELD, ui.InputField_Columns);
            Kit.Ui(m, "Nombre de lignes", "Rows", ParameterUIComponentType.INPUTFIELD, ui.InputField_Raws);
            Kit.Ui(m, "Matériau du mur", "Wall material", ParameterUIComponentType.DROPDOWN, ui.DropdownBlock_WallMaterial.dropdown);
            Kit.Ui(m, "Temps", "Time", ParameterUIComponentType.TEXT, ui.Result_Time, "s");
            Kit.Ui(m, "Score", "Score", ParameterUIComponentType.TEXT, ui.Result_Score, "%");
            Kit.Ui(m, "Ballons touchés", "Balloons touched", ParameterUIComponentType.TEXT, ui.Result_Touched);
            Kit.Ui(m, "Erreurs", "Errors", ParameterUIComponentType.TEXT, ui.Result_Error);
            Kit.Ui(m, "Ballons manqués", "Balloons missed", ParameterUIComponentType.TEXT, ui.Result_Fail);
            Kit.Ui(m, "Dernier temps de réaction", "Last reaction time", ParameterUIComponentType.TEXT, ui.Result_Reaction, "s");
            Kit.Ui(m, "Temps de réaction moyen", "Average reaction time", ParameterUIComponentType.TEXT, ui.Result_ReactionAverage, "s");
            // The comment comes from the global FSM string added in Build, not from a control on
            // the canvas.
            Kit.Param(m, "Commentaire", "Comment", ParameterStatusType.GLOBAL_FSM, "string").FSMStringName = "Commentaire";
            return m;
        }

        static void Block(CommunicationModule m, string french, string english, ParameterStatusType status, SliderBlock block, string suffix)
        {
            // Adds a parameter of type "slider" with the given suffix and attaches the whole
            // SliderBlock to it as Special.
            Kit.Param(m, french, english, status, "slider", suffix).Special = block;
        }
    }
}
