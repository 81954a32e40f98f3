// Stand-ins for Unity's art assets (headless engine stand-in): blank placeholders with a name.
namespace UnityEngine
{
    /// <summary>A blank sprite of one unit square.</summary>
    public class Sprite : Object
    {
        public Rect rect { get { return new Rect(0f, 0f, 100f, 100f); } }
        public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(1f, 1f, 0f)); } }
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class AudioClip : Object
    {
        public float length { get { return 1f; } }
    }

    public class Font : Object { }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    /// <summary>A bundle of the stand-in: every asset asked of it is a blank placeholder.</summary>
    public class AssetBundle : Object
    {
        public T LoadAsset<T>(string name) where T : Object { return Resources.Load<T>("AssetBundles/" + this.name + "/" + name); }
    }
}
