/*
 * Binds the localization base class to a UI Text on the same object, reading and writing its text
 * and font.
 */
using UnityEngine;
using UnityEngine.UI;

namespace com.calnero.localization.ui
{
    [RequireComponent(typeof(Text))]
    public class LocalizedLabelUI : LocalizationLabelBase
    {
        private Text _targetLabel;

        public override string GetText()
        {
            return _targetLabel != null ? _targetLabel.text : string.Empty;
        }

        protected override Font GetFont()
        {
            return _targetLabel.font;
        }

        protected override void Init()
        {
            base.Init();

            // Skips the lookup when the reference is already set, so repeated Init calls reuse it.
            if (_targetLabel == null)
            {
                _targetLabel = gameObject.GetComponent<Text>();
            }

            if (_targetLabel == null)
            {
                LogManager.sendLogErrorEvent("TargetLabel is null");
                return;
            }

            // When no key is set, the label's current text becomes the key.
            if (string.IsNullOrEmpty(base.localizationKey))
            {
                base.localizationKey = _targetLabel.text;
            }

            // Set only after a Text is found. If no Text is found, Init returns early and the flag
            // is left unchanged.
            base.isInitialized = true;
        }

        protected override void SetFont(Font font)
        {
            _targetLabel.font = font;
        }

        protected override void SetText(string text)
        {
            _targetLabel.text = text;
        }

        public bool clearBbcodes = false;
    }
}
