// Stand-in for the engine's UI module (UnityEngine.UI, with UIBehaviour from
// UnityEngine.EventSystems): the base of UI components and the graphics (Graphic, MaskableGraphic,
// Text, Image). Nothing is drawn; each keeps the state that the engine would draw from.
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    // The base of every UI component, with the engine's overridable lifecycle methods.
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }

        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : EventSystems.UIBehaviour
    {
        static Material s_DefaultUI;
        [SerializeField] protected Color m_Color = Color.white;
        [SerializeField] protected Material m_Material;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        // The material set on the graphic, else the engine's shared default UI material.
        public virtual Material material
        {
            get
            {
                if (m_Material != null) return m_Material;
                if (s_DefaultUI == null) s_DefaultUI = new Material { name = "Default UI Material" };
                return s_DefaultUI;
            }
            set { m_Material = value; }
        }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = "";

        // Null reads back as an empty string, as the engine stores it.
        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        // Kept within [0, 1].
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }
}
