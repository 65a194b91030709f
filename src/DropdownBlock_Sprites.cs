using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Un dropdown des positions initiales des sphères auquel on rajoute la gestion du changement de texture
/// des sphères.
/// </summary>
public class DropdownBlock_Sprites : MonoBehaviour
{
    /// <summary>
    /// Le dropdown de base utilisé pour afficher aussi les textures
    /// </summary>
    public Dropdown dropdown;

    /// <summary>
    /// Last language used to fill the options; Update compares against it to detect a switch.
    /// </summary>
    private string language = "";

    // Start is called before the first frame update
    void Start()
    {
        // ClearOptions resets the selection, so the index is saved first and restored after
        // refilling.
        var saveIndex = dropdown.value;
        var files = new List<string>();
        this.language = I2.Loc.LocalizationManager.CurrentLanguage;
        foreach (Material material in NewReflexVRData.instance.materials)
        {
            string s = I2.Loc.LocalizationManager.GetTermTranslation(material.name, true, 0, true, false);
            // Falls back to the material name when no translation exists, so every material keeps
            // an entry and list indices match materials indices.
            files.Add(s == "" || s == null ? material.name : s);
        }
        dropdown.ClearOptions();
        dropdown.AddOptions(files);
        dropdown.value = saveIndex;
    }

    // Update is called once per frame
    void Update()
    {
        // Rebuilds the options only when the language changed, instead of every frame.
        if (this.language != I2.Loc.LocalizationManager.CurrentLanguage)
        {
            var saveIndex = dropdown.value;
            this.language = I2.Loc.LocalizationManager.CurrentLanguage;
            var files = new List<string>();
            foreach (Material material in NewReflexVRData.instance.materials)
            {
                string s = I2.Loc.LocalizationManager.GetTermTranslation(material.name, true, 0, true, false);
                files.Add(s == "" || s == null ? material.name : s);
            }
            dropdown.ClearOptions();
            dropdown.AddOptions(files);
            dropdown.value = saveIndex;
        }
    }

    public void OnChangeValue()
    {
        this.ChangeTexture();
    }

    private void ChangeTexture()
    {
        // The dropdown index is used as an index into materials, which holds because options are
        // built in materials order.
        NewReflexVRData.instance.materialIndex = dropdown.value;
    }

    /// <summary>
    /// Retourne la valeur sélectionnée.
    /// </summary>
    /// <returns>Retourne la valeur sélectionnée dans le dropdown.</returns>
    public int GetSelectedIndex()
    {
        return dropdown.value;
    }

    /// <summary>
    /// Modifie la valeur sélectionnée.
    /// </summary>
    /// <param name="index">Index de la valeur sélectionnée dans le dropdown.</param>
    public void SetSelectedIndex(int index)
    {
        dropdown.value = index;
    }
}
