/*
 * Unity component for a main menu screen that shows the software name, version, logo and an
 * identifier line, and builds menu entries at runtime. Each entry clones a button template under
 * one container and a panel template under another. Three serialized lists hold the name, button
 * and panel of an entry at the same index, so every add and remove must change all three together.
 * Update rewrites the labels every frame and takes the version from softwareInformations,
 * replacing the text that Start set from softwareVersion.
 */
using System;
using System.Collections.Generic;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace LorreNix.Menu
{
    /// <summary>
    /// Start and Update also run in the editor, so the labels refresh while a scene is being
    /// edited.
    /// </summary>
    [ExecuteInEditMode]
    public class MainMenu : MonoBehaviour
    {
        [SerializeField] public Sprite softwareLogo;

        [Header("Links")]
        public Image sprite_logo;
        public Text text_softwareName;
        public Text text_softwareVersion;
        public Transform content_button;
        public Transform content_panel;
        public GameObject template_button;
        public GameObject template_panel;
        public GameObject template_panelShotcuts;
        [SerializeField] public string softwareName = "Software Name";
        [SerializeField] public string softwareVersion = "X.X.X";
        public SoftwareInformations softwareInformations;
        public Text text_uid;

        // Managing Menu Prefabs
        [SerializeField] private List<string> menus;
        /// <summary>
        /// Index i here matches index i in menus and menus_panels.
        /// </summary>
        [SerializeField] private List<GameObject> menus_buttons;
        [SerializeField] private List<GameObject> menus_panels;

        private void Start()
        {
            // Serialized lists can be null, and the add methods call Add on them without a check.
            if (this.menus == null) this.menus = new List<string>();
            if (this.menus_buttons == null) this.menus_buttons = new List<GameObject>();
            if (this.menus_panels == null) this.menus_panels = new List<GameObject>();

            this.text_softwareName.text = this.softwareName;
            this.text_softwareVersion.text = "Version " + this.softwareVersion;
            this.sprite_logo.sprite = this.softwareLogo;
        }

        private void Update()
        {
            this.text_softwareName.text = this.softwareName;
            this.text_softwareVersion.text = "Version " + this.softwareInformations.softwareVersion;
            this.sprite_logo.sprite = this.softwareLogo;
            // The prefix is chosen by the current language name, compared in lower case; for
            // example, English with productID "A1" and version "2.0" gives "UID: A1 - v.2.0".
            this.text_uid.text = (LocalizationManager.CurrentLanguage.ToLower() == "french" ? "IUD : " : "UID: ") + this.softwareInformations.productID + " - v." + this.softwareInformations.softwareVersion;
        }

        public List<string> GetMenus()
        {
            return this.menus;
        }

        // Important Functions
        public void AddNewMenu(string menu)
        {
            this.menus.Add(menu);
            GameObject gameObject_button = GameObject.Instantiate(this.template_button, this.content_button);
            GameObject gameObject_panel = GameObject.Instantiate(this.template_panel, this.content_panel);
            gameObject_button.name = "Button_" + menu;
            gameObject_panel.name = "Panel_" + menu;
            // The button template's first child must carry a Text component, or this line throws.
            gameObject_button.transform.GetChild(0).GetComponent<Text>().text = menu;
            this.menus_buttons.Add(gameObject_button);
            this.menus_panels.Add(gameObject_panel);
        }

        public void AddNewShortcuts(string menu)
        {
            this.menus.Add(menu);
            GameObject gameObject_button = GameObject.Instantiate(this.template_button, this.content_button);
            // Same steps as AddNewMenu, but the panel is cloned from the shortcuts template.
            GameObject gameObject_panel = GameObject.Instantiate(this.template_panelShotcuts, this.content_panel);
            gameObject_button.name = "Button_" + menu;
            gameObject_panel.name = "Panel_" + menu;
            gameObject_button.transform.GetChild(0).GetComponent<Text>().text = menu;
            this.menus_buttons.Add(gameObject_button);
            this.menus_panels.Add(gameObject_panel);
        }

        public void RemoveMenu(string menu)
        {
            // IndexOf finds only the first match, so a duplicated name removes its earliest entry;
            // an unknown name leaves everything unchanged.
            int id = this.menus.IndexOf(menu);
            if (id < 0) return;
            // DestroyImmediate also works in edit mode, where Destroy cannot be used.
            DestroyImmediate(this.menus_buttons[id]);
            DestroyImmediate(this.menus_panels[id]);
            this.menus.RemoveAt(id);
            this.menus_buttons.RemoveAt(id);
            this.menus_panels.RemoveAt(id);
        }

        public void StartButton(string sceneName)
        {
            // The scene must be included in the build settings to load by name.
            SceneManager.LoadScene(sceneName);
        }

        public void QuitButton()
        {
            Application.Quit();
        }

    }
}
