using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace ReflexVR.Example
{
    /// <summary>
    /// Build index 2, "ReflexVR_Stroop": the paper-style Stroop test (StroopManager with its three
    /// cards and timer, started and paused with Enter by Shortcuts), the protocol toggle, and the
    /// saved setup's ReflexVRInitializer with the CanvasUI rows it fills and the wall Container,
    /// which stays inactive in this scene.
    /// </summary>
    public static class StroopScene
    {
        const int Items = 24;

        public static void Register()
        {
            Host.RegisterScene(2, "ReflexVR_Stroop", Build);
        }

        static void Build()
        {
            Camera eye = Kit.Add<Camera>("Camera (eye)");
            eye.tag = "MainCamera";

            // The test: three cards of 24 items (words, colour patches, words in another colour).
            Transform canvas = Kit.Make("StroopCanvas").transform;
            StroopManager stroop = Kit.Add<StroopManager>("StroopManager");
            stroop.m_Timer = new[] { 45f, 10f, 45f, 10f, 45f };
            stroop.m_Timer_text = Kit.TmpLabel("Timer", canvas);
            stroop.m_pannel1 = Card("Panel1", canvas, "Word", false);
            stroop.m_pannel2 = Card("Panel2", canvas, "Patch", true);
            stroop.m_pannel3 = Card("Panel3", canvas, "Word", false);

            // The protocol: its instructions show while the toggle is off.
            Transform protocol = Kit.Make("Protocol", canvas).transform;
            Kit.Label("Text", protocol, "Entrée : lancer ou mettre en pause le test.\n1 : lisez les mots. 2 : nommez les couleurs. 3 : nommez la couleur de l'encre.");
            StroopProtocolUI protocolUI = null;
            Toggle protocolToggle = Kit.Toggle("ProtocolToggle", canvas, false, on => protocolUI.activ(on));
            protocolUI = protocolToggle.gameObject.AddComponent<StroopProtocolUI>();
            protocolUI.m_UIGO = new[] { protocol.gameObject };

            // Enter plays or pauses the test, Escape goes back to the menu.
            Shortcuts shortcuts = Kit.Add<Shortcuts>("Shortcuts");
            UtilsEventManager utils = shortcuts.gameObject.AddComponent<UtilsEventManager>();
            shortcuts.m_stroopManager = stroop;
            shortcuts.m_camEye = eye;

            // The saved setup: the wall container (inactive here) and the panel rows it fills.
            GameObject container = Kit.Make("Container", null, typeof(GridGenerationScript));
            container.SetActive(false);
            TextColorBehaviour colors = container.AddComponent<TextColorBehaviour>();
            colors.MaterialList = new List<Material> { Kit.Mat("Rouge", Color.red), Kit.Mat("Jaune", Color.yellow), Kit.Mat("Vert", Color.green), Kit.Mat("Bleu", Color.blue) };
            colors.m_camEye = eye;
            Kit.Add<ReflexVRInitializer>("ReflexVRInitializer").Container = container;

            Transform ui = Kit.Make("CanvasUI").transform;
            Transform wall = Kit.Make("WallConfigurationPanel", ui).transform;
            utils.CubeSizeSlider = Kit.Slider("Slider", Kit.Row("SizeMultiplier", wall), 0.1f, 3f, 1f);
            Kit.Slider("Slider", Kit.Row("WallLength", wall), 10f, 360f, 90f, true);
            Kit.Toggle("Toggle", Kit.Row("FlatWall", wall), false);
            Kit.Slider("Slider", Kit.Row("WallDistance", wall), 0.2f, 2f, 0.6f);
            Kit.TmpLabel("Timer", Kit.Row("SessionTime", wall), "0");
            Kit.Field("InputField", Kit.Row("Intervalle", wall, false), "2.5");
            Kit.Field("InputField", Kit.Row("TextIntervalle", wall, false), "2.5");
            Kit.Toggle("Toggle", Kit.Row("CubeTrap", wall), false);
            Kit.Slider("Slider", Kit.Row("WallHauteur", wall), 0.5f, 2.5f, 1.2f);
            Kit.Slider("Slider", Kit.Row("WallEspacement", wall), 0.05f, 1f, 0.25f);
            Kit.Field("InputField", Kit.Row("BlocksTimer", wall), "5");
            Transform matrix = Kit.Row("CubeMatrix", wall, false);
            TmpField("XField", matrix, "5");
            TmpField("YField", matrix, "3");
            TmpField("Field", Kit.Row("Ottavia", wall, false), "4");

            Transform sequence = Kit.Make("SessionConfigurationPanel_Sequence", ui).transform;
            TMP_Dropdown choice = Kit.Add<TMP_Dropdown>("Dropdown", Kit.Row("SequenceChoice", sequence));
            choice.AddOptions(new List<string> { "Séquence 1", "Séquence 2" });
            Kit.Slider("Slider", Kit.Row("SequenceSpeed", sequence), 0.25f, 4f, 1f);
            utils.VerticalSpacingSlider = Kit.Slider("Slider", Kit.Row("VerticalSpacing", sequence), 0f, 1f, 0.15f);
            Kit.Button("Button", sequence, null, null);
            Kit.TmpLabel("Text", sequence.Find("Button"), "Lancer la séance");
        }

        // A card: its items, each with the Text or Image that StroopManager fills; hidden until played.
        static GameObject Card(string name, Transform parent, string item, bool patches)
        {
            GameObject card = Kit.Make(name, parent);
            for (int i = 0; i < Items; i++)
            {
                if (patches) Kit.Add<Image>(item + i, card.transform);
                else Kit.Label(item + i, card.transform);
            }
            card.SetActive(false);
            return card;
        }

        static TMP_InputField TmpField(string name, Transform parent, string text)
        {
            TMP_InputField field = Kit.Add<TMP_InputField>(name, parent);
            field.text = text;
            return field;
        }
    }
}
