// Stand-ins for Unity's UI graphics (headless engine stand-in): Graphic, Text, Image.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>Something drawn on a canvas: keeps its colour; draws nothing.</summary>
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] private Color m_Color = Color.white;
        [SerializeField] private bool m_RaycastTarget = true;

        public virtual Color color { get { return m_Color; } set { m_Color = value; } }
        public bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }
        public RectTransform rectTransform { get { return transform as RectTransform; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        [SerializeField] private string m_Text = "";
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public Font font { get { return m_Font; } set { m_Font = value; } }
        public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }
    }

    public class Image : MaskableGraphic
    {
        [SerializeField] private Sprite m_Sprite;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        /// <summary>
        /// This stub copies the sprite rect size as it is, whereas Unity's Image also divides it by
        /// pixelsPerUnit and sets anchorMax to anchorMin.
        /// </summary>
        public void SetNativeSize() { if (m_Sprite != null) rectTransform.sizeDelta = m_Sprite.rect.size; }
    }
}
