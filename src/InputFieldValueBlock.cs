using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Block relatif aux inputs
/// Je rappelle que le script : InputFieldBlock marche SEULEMENT avec des float.
/// </summary>
[ExecuteInEditMode]
public class InputFieldValueBlock : MonoBehaviour {

    /// <summary>
    /// Inputfield à modifier.
    /// </summary>
    public InputField inputField;

    /// <summary>
    /// Text où afficher la valeur finale de l'inputfield
    /// </summary>
    public Text value;

    /// <summary>
    /// Si on souhaites modifier les valeurs affichées alors on les donne au début.
    /// </summary>
    public string prefixe, suffixe;

    /// <summary>
    /// Indique quoi mettre si l'inputField est vide
    /// L'utilisation du * indique une valeur à chercher, par exemple : 
    /// - "*Placeholder*" Indique le texte du placeholder,
    /// - "/My Image (1)/Text" Indique la valeur du composant text dans le path : "My image (1)"
    /// - "0" Valeur par défaut si on a une valeur fixée.
    /// </summary>
    public string ValueForEmptyField = "0";

    /// <summary>
    /// Indique si on veut afficher le préfixe et le suffix quand le text input est à ""
    /// </summary>
    public bool showPrefixeOrSuffixeOnEmptyField;

    // Start is called before the first frame update
    void Start()
    {

        // On écoute l'event :
        if (inputField)
        {
            // Listens on every text change, not only on end of edit, so the display refreshes
            // while typing.
            inputField.onValueChanged.AddListener(x =>
            {
                OnEndEdit(x);
            });
        }

        //On met à jour la valeur du text :
        value.text = GetText();
    }

    private string GetText()
    {
        // An empty field shows the empty-field value, with prefix and suffix only when
        // showPrefixeOrSuffixeOnEmptyField is set.
        if (inputField.text == "")
            if (showPrefixeOrSuffixeOnEmptyField && inputField.text == "")
                return prefixe + GetValueForEmptyField() + suffixe;
            else
                return GetValueForEmptyField();

        return prefixe + GetValue() + suffixe;
    }

    /// <summary>
    /// Gère la fonction GetValue pour l'input field si il est vide.
    /// </summary>
    public string GetValueForEmptyField()
    {
        // Gère le cas d'un chemin :
        if (ValueForEmptyField.StartsWith("/"))
        {
            // A missing child or Text component yields "" instead of an exception.
            try
            {
                return transform.Find(ValueForEmptyField.Substring(1)).GetComponent<Text>().text;
            }
            catch (Exception) { return ""; }
        }

        // Gère le cas d'une valeur :
        if (ValueForEmptyField == "*Placeholder*")
            return (inputField.placeholder as Text).text;

        return ValueForEmptyField;
    }

    /// <summary>
    /// Retourne la valeur.
    /// </summary>
    public string GetValue()
    {
        if(inputField.text == "")
            return GetValueForEmptyField();

        return TextValidation(inputField.text);
    }

    /// <summary>
    /// Keeps only text that parses as an int, reformatted without decimals; anything else,
    /// including overflow, returns defaultValue ("").
    /// </summary>
    private string TextValidation(string text, string defaultValue = "")
    {
        try
        {
            int textToInt = int.Parse(text);
            return textToInt.ToString("F0");
        }
        catch (Exception) { return defaultValue; }
    }

    /// <summary>
    /// Event qui se déclenche quand la valeur du text est modifiée.
    /// </summary>
    public void OnEndEdit(string text)
    {
        // Non-integer input is replaced by "" or by its normalized form, for example "007" becomes
        // "7"; setting the text raises onValueChanged again, but the second pass finds nothing to
        // change. A lone minus sign stays, so a negative number can be typed.
        if (inputField.text != "-" && inputField.text != TextValidation(inputField.text))
        {
            inputField.text = TextValidation(inputField.text);
        }
        value.text = GetText();
    }
}
