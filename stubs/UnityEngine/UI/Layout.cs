// Stand-ins for Unity's UI layout and effect components (headless engine stand-in): they keep
// their settings; there is no layout pass.
namespace UnityEngine.UI
{
    /// <summary>A scrolled area: its content and viewport.</summary>
    public class ScrollRect : EventSystems.UIBehaviour
    {
        [SerializeField] private RectTransform m_Content;
        [SerializeField] private RectTransform m_Viewport;
        public RectTransform content { get { return m_Content; } set { m_Content = value; } }
        public RectTransform viewport { get { return m_Viewport; } set { m_Viewport = value; } }
    }

    public abstract class LayoutGroup : EventSystems.UIBehaviour { }
    public class HorizontalLayoutGroup : LayoutGroup { }
    public class VerticalLayoutGroup : LayoutGroup { }
    public class GridLayoutGroup : LayoutGroup { }

    public class Shadow : EventSystems.UIBehaviour
    {
        [SerializeField] private Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);
        public Color effectColor { get { return m_EffectColor; } set { m_EffectColor = value; } }
    }

    public class Outline : Shadow { }
}
