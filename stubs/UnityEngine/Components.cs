// Stand-ins for Unity's built-in components (headless engine stand-in): renderers, canvas,
// colliders, particles and sound keep their settings and draw or play nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public int sortingOrder { get; set; }
        public int sortingLayerID { get; set; }
        public string sortingLayerName { get; set; } = "Default";
        public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(transform.lossyScale, new Vector3(1f, 1f, 0f))); } }
    }

    /// <summary>
    /// The header text is dropped; Unity's HeaderAttribute keeps it in its header field.
    /// </summary>
    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite m_Sprite;
        [SerializeField] private Color m_Color = Color.white;
        public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
        public Color color { get { return m_Color; } set { m_Color = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        /// <summary>
        /// The tooltip text is dropped; Unity keeps it in the tooltip field.
        /// </summary>
        public void Clear() { }
    }

    /// <summary>Keeps its settings; emits nothing.</summary>
    public class ParticleSystem : Component
    {
        [SerializeField] private MainModule m_Main = new MainModule();
        public MainModule main { get { return m_Main; } }
        public Color startColor { get { return m_Main.startColor; } set { m_Main.startColor = value; } }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }

        [System.Serializable]
        public class MainModule
        {
            public float duration = 1f;
            public float startRotation;
            public Color startColor = Color.white;
        }
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class Collider : Component
    {
        [SerializeField] private bool m_Enabled = true;
        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale)); } }
    }

    /// <summary>Keeps its clip and volume; plays nothing.</summary>
    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        public AudioClip clip { get { return m_Clip; } set { m_Clip = value; } }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
    }


    /// <summary>A UI root; the screen is its rect.</summary>
    public class Canvas : Behaviour
    {
        public int sortingOrder { get; set; }
        public Rect pixelRect { get { return new Rect(0f, 0f, Screen.width, Screen.height); } }
    }

    public class CanvasGroup : Behaviour
    {
        [SerializeField] private float m_Alpha = 1f;
        public float alpha { get { return m_Alpha; } set { m_Alpha = Mathf.Clamp01(value); } }
        public bool interactable { get; set; } = true;
    }
}
