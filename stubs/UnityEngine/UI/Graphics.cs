// Stand-in for Unity's UI graphics (UnityEngine.UI): Graphic, MaskableGraphic, Text, Image, RawImage
// and Outline keep their values (text, colour, sprite, fill...); nothing is drawn, headless.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        [SerializeField] Material m_Material;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }

        static Material defaultMaterial;

        /// <summary>The material set on it, else the shared default UI material.</summary>
        public virtual Material material
        {
            get
            {
                if (m_Material != null)
                    return m_Material;
                if (defaultMaterial == null)
                    defaultMaterial = new Material(Shader.Find("UI/Default")) { name = "Default UI Material" };
                return defaultMaterial;
            }
            set { m_Material = value; }
        }

        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] Sprite m_Sprite;
        [SerializeField] float m_FillAmount = 1f;

        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

        /// <summary>The filled part, 0 to 1.</summary>
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;

        public Texture texture { get { return m_Texture; } set { m_Texture = value; } }
    }

    /// <summary>An outline effect on a graphic; the scripts only switch it on and off.</summary>
    public class Outline : UIBehaviour
    {
    }
}
