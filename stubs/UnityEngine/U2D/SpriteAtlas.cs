// Stand-in for Unity's UnityEngine.U2D.SpriteAtlas (headless engine stand-in).
namespace UnityEngine.U2D
{
    /// <summary>An atlas whose sprites are blank placeholders named as asked.</summary>
    public class SpriteAtlas : Object
    {
        public Sprite GetSprite(string name) { return Resources.Load<Sprite>(this.name + "/" + name); }
    }
}
