using System;
using UnityEngine;

namespace com.calnero.localization
{
    /// <summary>
    /// A language the game is translated into, as listed in Resources/Localization/Languages.json;
    /// its strings are in Resources/Localization/&lt;Code&gt;.json.
    /// </summary>
    [Serializable]
    public class Language
    {
        public string Code;
        public string Name;
        public string SmallIcon;
        /// <summary>Resources path of the font the language needs, or empty to keep each label's own font.</summary>
        public string FontName;

        public Sprite GetSmallIcon()
        {
            return Resources.Load<Sprite>(SmallIcon);
        }

        public Font GetFont()
        {
            return string.IsNullOrEmpty(FontName) ? null : Resources.Load<Font>(FontName);
        }
    }
}
