using System.Collections.Generic;
using System.Reflection;
using LorreNix.Menu;
using UnityEngine;
using UnityEngine.UI;

namespace ReflexVR.Example
{
    /// <summary>
    /// Build index 0, "ReflexVR_Menu": the data carried to the games (ReflexVRData for the cube scenes,
    /// NewReflexVRData for the balloons), the main menu with one panel per exercise and its start
    /// button, the quit paths, and the balloon settings with a preview wall.
    /// </summary>
    public static class MenuScene
    {
        public static void Register()
        {
            Host.RegisterScene(0, "ReflexVR_Menu", Build);
        }

        static void Build()
        {
            Transform prefabs = Kit.Prefabs();

            // Data carried to the other scenes (found by name by the callers that destroy it).
            Kit.Add<ReflexVRData>("ReflexVRData");
            NewReflexVRData balloonData = Kit.Add<NewReflexVRData>("NewReflexVRData");
            balloonData.materials = new[] { Kit.Mat("Mur_Bois", new Color(0.55f, 0.35f, 0.2f)), Kit.Mat("Mur_Pierre", Color.gray) };
            // The localisation source's one term for a wall material (the other keeps its name).
            I2.Loc.LocalizationManager.AddTranslation("French", "Mur_Bois", "Mur en bois");
            balloonData.BalloonBaseColor = new Color(0.8f, 0.8f, 0.8f);
            balloonData.BalloonLeftColor = Color.blue;
            balloonData.BalloonRightColor = Color.red;
            balloonData.BalloonBothColor = Color.green;
            balloonData.BalloonTrapColor = Color.magenta;

            // Main menu: header texts, tab buttons and panels, templates under "Prefabs".
            Transform canvas = Kit.Make("Canvas").transform;
            MainMenu menu = Kit.Add<MainMenu>("MainMenu", canvas);
            SoftwareInformations info = menu.gameObject.AddComponent<SoftwareInformations>();
            info.softwareVersion = "1.0.0";
            info.productID = "REFLEXVR";
            menu.softwareInformations = info;
            menu.softwareName = "ReflexVR";
            menu.softwareVersion = info.softwareVersion;
            menu.softwareLogo = Resources.Load<Sprite>("Logo");
            Transform header = Kit.Make("Header", canvas).transform;
            menu.text_softwareName = Kit.Label("SoftwareName", header);
            menu.text_softwareVersion = Kit.Label("Version", header);
            menu.text_uid = Kit.Label("UID", header);
            menu.sprite_logo = Kit.Add<Image>("Logo", header);
            menu.content_button = Kit.Make("MenuButtons", canvas).transform;
            menu.content_panel = Kit.Make("MenuPanels", canvas).transform;
            menu.template_button = Kit.Button("MenuButton", prefabs, null, "Menu").gameObject;
            menu.template_panel = Kit.Make("MenuPanel", prefabs);
            Transform shortcuts = Kit.Make("ShortcutsPanel", prefabs).transform;
            Kit.Label("Text", shortcuts, "Entrée : lancer la séance\nÉchap : retour au menu\nC : recentrer la vue\nFlèches : tourner le mur");
            menu.template_panelShotcuts = shortcuts.gameObject;

            // One tab and one panel per exercise, each panel with its start button; a tab shows its
            // panel only (the editor's SetActive calls), the first one at start.
            var names = new List<string>();
            var buttons = new List<GameObject>();
            var panels = new List<GameObject>();
            var starts = new List<Button>();
            foreach (string[] exercise in new[] { new[] { "Cubes", "ReflexVR_Session" }, new[] { "Stroop", "ReflexVR_Stroop" }, new[] { "Balloons", "ReflexVR_Balloons" } })
            {
                string scene = exercise[1];
                Transform panel = Kit.Make("Panel_" + exercise[0], menu.content_panel).transform;
                panel.gameObject.SetActive(panels.Count == 0);
                names.Add(exercise[0]);
                buttons.Add(Kit.Button("Button_" + exercise[0], menu.content_button, () => { foreach (GameObject p in panels) p.SetActive(p == panel.gameObject); }, exercise[0]).gameObject);
                panels.Add(panel.gameObject);
                starts.Add(Kit.Button("StartButton", panel, () => menu.StartButton(scene), "Lancer"));
            }
            Kit.SetField(menu, "menus", names);
            Kit.SetField(menu, "menus_buttons", buttons);
            Kit.SetField(menu, "menus_panels", panels);

            // --gpv3: the image covers the menu and the start buttons are clicked.
            PatientManager_AutoStart_Menu autoStart = Kit.Add<PatientManager_AutoStart_Menu>("AutoStart", canvas);
            autoStart.gameObject.AddComponent<Image>();
            autoStart.startButtonList = starts;

            // Quit paths: the quit button (hidden under the platform) and the platform's quit guard.
            Button quit = Kit.Button("QuitButton", canvas, null, "Quitter");
            Quitapplication quitapplication = quit.gameObject.AddComponent<Quitapplication>();
            quit.gameObject.AddComponent<SetUI_Off>();
            quit.onClick.AddListener(quitapplication.Quit);
            Kit.Add<ApplicationQuitGP>("ApplicationQuitGP");
            Kit.Add<SceneHandler>("SceneHandler");

            BuildBalloonSettings(panels[2].transform, prefabs);
        }

        // The balloon panel's settings (NewUIManager_Menu) and the preview wall they drive.
        static void BuildBalloonSettings(Transform panel, Transform prefabs)
        {
            NewWallManager wall = Kit.Add<NewWallManager>("WallPreview");
            wall.templateBalloon = BalloonTemplate(prefabs);
            wall.leftControlledObjects = new Transform[0];
            wall.rightControlledObjects = new Transform[0];
            wall.leftControlledObjectsRendered = new MeshRenderer[0];
            wall.rightControlledObjectsRendered = new MeshRenderer[0];
            wall.baseControllerMaterial = Kit.Mat("Controller", Color.white);

            // The manager stays live whichever tab is shown; its controls sit in the balloon panel.
            NewUIManager_Menu ui = Kit.Add<NewUIManager_Menu>("NewUIManager_Menu");
            Transform settings = Kit.Make("Settings", panel).transform;
            ui.wallManager = wall;

            ui.GhostDropdown_Choice = Kit.Dropdown("GhostDropdown_Choice", settings, null, "Une main", "Deux mains", "Mains séparées");
            ToggleGroup modes = Kit.Add<ToggleGroup>("Modes", settings);
            ui.Toggle_ModeOneHand = Kit.Toggle("ModeOneHand", modes.transform, true, on => ui.ChangeMode(0));
            ui.Toggle_ModeBothHand = Kit.Toggle("ModeBothHand", modes.transform, false, on => ui.ChangeMode(1));
            ui.Toggle_ModeSeparatedHand = Kit.Toggle("ModeSeparatedHand", modes.transform, false, on => ui.ChangeMode(2));
            foreach (Toggle t in new[] { ui.Toggle_ModeOneHand, ui.Toggle_ModeBothHand, ui.Toggle_ModeSeparatedHand }) t.group = modes;

            ui.SliderBlock_AngleHorizontal = Kit.Block("AngleHorizontal", settings, "AngleHorizontal", 30, 180, 90, true, "0", "°");
            ui.SliderBlock_AngleVertical = Kit.Block("AngleVertical", settings, "AngleVertical", 0.2f, 1.5f, 0.6f, false, "0.00", " m");
            ui.SliderBlock_WallHeight = Kit.Block("WallHeight", settings, "WallHeight", 0.5f, 2f, 1.2f, false, "0.00", " m");
            ui.SliderBlock_WallDistance = Kit.Block("WallDistance", settings, "WallDistance", 0.3f, 1.5f, 0.6f, false, "0.00", " m");
            ui.SliderBlock_BalloonsSize = Kit.Block("BalloonsSize", settings, "BalloonsSize", 50, 200, 100, true, "0", " %");
            ui.Toggle_EnableTraps = Kit.Toggle("EnableTraps", settings, false);

            ui.Toggle_AdvancedSettings = Kit.Toggle("AdvancedSettings", settings, false);
            Text columnsLabel = Kit.Label("ColumnsLabel", settings, "Colonnes");
            ui.InputField_Columns = Kit.Field("Columns", settings, "1", s => ui.OnEndEdit());
            Text rawsLabel = Kit.Label("RawsLabel", settings, "Lignes");
            ui.InputField_Raws = Kit.Field("Raws", settings, "1", s => ui.OnEndEdit());
            ui.advancedSettings = new Selectable[] { ui.InputField_Columns, ui.InputField_Raws };
            ui.advancedSettings_Texts = new[] { columnsLabel, rawsLabel };
            ui.advancedSettings_FillImage = new Image[0];

            ui.SliderBlock_PauseDuration = Kit.Block("PauseDuration", settings, "PauseDuration", 0.1f, 5f, 1f, false, "0.0", " s");
            ui.SliderBlock_DisplayDuration = Kit.Block("DisplayDuration", settings, "DisplayDuration", 0.5f, 10f, 3f, false, "0.0", " s");
            ui.SliderBlock_TrapPercentage = Kit.Block("TrapPercentage", settings, "TrapPercentage", 0, 100, 20, true, "0", " %");
            ui.Toggle_FlatWall = Kit.Toggle("FlatWall", settings, false);
            ui.SliderBlock_DeltaAngle = Kit.Block("DeltaAngle", settings, "DeltaAngle", -90, 90, 0, true, "0", "°");

            GameObject separated = Kit.Make("SeparatedHandsSettings", settings);
            ui.Panel_SeparatedHandsSettings = separated;
            ui.SliderBlock_DeltaLeftHand = Kit.Block("DeltaLeftHand", separated.transform, "DeltaLeftHand", -45, 45, 0, true, "0", "°");
            ui.SliderBlock_DeltaRightHand = Kit.Block("DeltaRightHand", separated.transform, "DeltaRightHand", -45, 45, 0, true, "0", "°");

            ui.InputField_SessionDuration = Kit.Field("SessionDuration", settings, "120");
            DropdownBlock_Sprites material = Kit.Add<DropdownBlock_Sprites>("WallMaterial", settings);
            material.dropdown = Kit.Dropdown("Dropdown", material.transform, i => material.OnChangeValue());
            ui.DropdownBlock_WallMaterial = material;

            // With trackers (knees and ankles) the hands may be inverted; without them the stick
            // (arrow) of the controllers is set.
            GameObject trackerSettings = Kit.Make("TrackerSettings", settings);
            wall.Toggle_InvertedHands = Kit.Toggle("InvertedHands", trackerSettings.transform, false);
            GameObject arrowSettings = Kit.Make("ArrowSettings", settings);
            wall.Slider_ArrowLength = Kit.Block("ArrowLength", arrowSettings.transform, "ArrowLength", 0, 100, 70, true, "0", " %");
            wall.Slider_ArrowInclinaison = Kit.Block("ArrowInclinaison", arrowSettings.transform, "ArrowInclinaison", 0, 90, 0, true, "0", "°");
            ui.trakerSettings = new[] { trackerSettings };
            ui.noTrakerSettings = new[] { arrowSettings };
        }

        // A balloon of 15 cm: its renderer's bounds size the wall.
        static GameObject BalloonTemplate(Transform prefabs)
        {
            GameObject go = Kit.Make("Balloon", prefabs, typeof(MeshFilter), typeof(SphereCollider));
            go.transform.localScale = Vector3.one * 0.15f;
            NewBalloon balloon = go.AddComponent<NewBalloon>();
            balloon.meshRenderer = go.AddComponent<MeshRenderer>();
            balloon.meshRenderer.sharedMaterial = Kit.Mat("Balloon", Color.white);
            balloon.audioSource = go.AddComponent<AudioSource>();
            balloon.balloonPopClips = new[] { Resources.Load<AudioClip>("Sounds/Pop1"), Resources.Load<AudioClip>("Sounds/Pop2") };
            balloon.balloonStateChangeClip = Resources.Load<AudioClip>("Sounds/StateChange");
            balloon.explosion = Kit.Add<ParticleSystem>("Explosion", go.transform);
            return go;
        }
    }
}
