// Stand-in for TextMesh Pro (namespace TMPro), part of the engine's UI: the text components
// (TMP_Text, TextMeshPro in the world, TextMeshProUGUI on a canvas) and the TMP input field and
// dropdown, which behave as the engine's InputField and Dropdown (see stubs/UI).
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = "";

        public virtual string text { get { return m_text; } set { m_text = value; } }
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }

    // The TMP input field and dropdown behave as the engine's InputField and Dropdown (stubs/UI).
    public class TMP_InputField : InputField { }

    public class TMP_Dropdown : Dropdown { }
}
