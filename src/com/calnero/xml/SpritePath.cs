using System;

namespace com.calnero.xml
{
    /// <summary>
    /// The name of a sprite in an atlas, as the data files store it.
    /// </summary>
    [Serializable]
    public class SpritePath
    {
        public string SpriteName;
    }
}
