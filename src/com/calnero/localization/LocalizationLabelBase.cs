/*
 * Base for labels that fetch their text and font from LocalizationManager. Awake calls Init, the
 * subclass's place to set isInitialized, which the base never sets. OnEnable subscribes, so
 * LanguageChanged reaches Refresh, and refreshes once; OnDisable unsubscribes. A key change, new
 * replacements and a language change all go through Refresh. Refresh does nothing until Init has
 * succeeded and a key is set.
 */
using UnityEngine;

namespace com.calnero.localization
{
    /// <summary>
    /// A label that shows the text of its localization key in the active language, with the
    /// placeholder and value pairs of its replacement list filled in. A value that is itself a key
    /// is shown localized. While enabled it follows language changes, and it refreshes when enabled
    /// again.
    /// </summary>
    public abstract class LocalizationLabelBase : MonoBehaviour, ILocalizationSubscriber
    {
        [SerializeField] protected string localizationKey;
        protected bool isInitialized;

        private string[] _replacements;
        private Font _ownFont;
        /// <summary>
        /// A flag rather than a null check, since the label's own font may be null and must still
        /// count as kept.
        /// </summary>
        private bool _isOwnFontKept;
        private LocalizationManager _localizationManager;

        public abstract string GetText();

        protected abstract Font GetFont();

        protected abstract void SetFont(Font font);

        protected abstract void SetText(string text);

        protected virtual void Init()
        {
        }

        protected virtual void Awake()
        {
            Init();
        }

        protected virtual void OnEnable()
        {
            Subscribe();
            Refresh();
        }

        protected virtual void OnDisable()
        {
            CancelSubscription();
        }

        public void SetLocalizationTextKey(string key, string[] replacements = null)
        {
            localizationKey = key;
            _replacements = replacements;
            Refresh();
        }

        public void SetReplacementList(params string[] placeholderValuePairs)
        {
            _replacements = placeholderValuePairs;
            Refresh();
        }

        public void LanguageChanged(string languageCode)
        {
            Refresh();
        }

        public void Subscribe()
        {
            _localizationManager = LocalizationManager.Instance;
            // The manager is kept so CancelSubscription removes the label from the same manager it
            // was added to.
            _localizationManager.AddDelegate(this);
        }

        public void CancelSubscription()
        {
            // A label that never subscribed has no manager and removes nothing.
            if (_localizationManager != null)
            {
                _localizationManager.RemoveDelegate(this);
            }
        }

        private void Refresh()
        {
            if (!isInitialized)
            {
                // Retried here for a label refreshed before Awake ran, or whose earlier Init left
                // the flag false.
                Init();
            }
            if (!isInitialized || string.IsNullOrEmpty(localizationKey))
            {
                return;
            }

            LocalizationManager manager = LocalizationManager.Instance;
            string[] values = null;
            if (_replacements != null)
            {
                values = new string[_replacements.Length];
                for (int i = 0; i < values.Length; i++)
                {
                    // Even slots are placeholders kept as given, and odd slots are keys that get
                    // localized: {"{n}", "item.apple"} passes "{n}" and the text of item.apple.
                    values[i] = i % 2 == 1 ? manager.GetLocalizedString(_replacements[i]) : _replacements[i];
                }
            }
            SetText(manager.GetLocalizedString(localizationKey, values));

            if (!_isOwnFontKept)
            {
                // Taken once, before any language font replaced it, so it can come back when a
                // language has none.
                _ownFont = GetFont();
                _isOwnFontKept = true;
            }
            Font languageFont = manager.GetLanguage(manager.ActiveLanguage).GetFont();
            SetFont(languageFont != null ? languageFont : _ownFont);
        }
    }
}
