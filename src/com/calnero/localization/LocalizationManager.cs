using System.Collections.Generic;
using com.calnero.managers;
using UnityEngine;
using Zenject;

namespace com.calnero.localization
{
    /// <summary>
    /// The game's strings in the active language. The languages are listed in
    /// Resources/Localization/Languages.json, the first being the default, and each has its strings
    /// in Resources/Localization/&lt;code&gt;.json. A key missing in the active language falls back to
    /// the default language, and a key missing there too is shown as it is. The chosen language is
    /// kept in PlayerPrefs; changing it tells every subscriber, labels included.
    /// </summary>
    public class LocalizationManager : BaseManager<LocalizationManager>
    {
        private const string LanguagesPath = "Localization/Languages";
        private const string StringsPath = "Localization/";
        private const string LanguageKey = "Language";

        [Inject] private LanguageChangedSignal _languageChangedSignal;

        private List<Language> _languages;
        private string _activeLanguage;
        private Dictionary<string, string> _strings;
        private Dictionary<string, string> _defaultStrings;
        private readonly List<ILocalizationSubscriber> _subscribers = new List<ILocalizationSubscriber>();

        protected override bool IsUseAssetLoader { get { return false; } }

        public List<Language> Languages
        {
            get
            {
                if (_languages == null)
                {
                    _languages = JsonSupport.LoadFromResources(LanguagesPath, new List<Language>());
                }
                return _languages;
            }
        }

        /// <summary>
        /// Code of the language shown: the saved choice, else the default language. Setting an
        /// unknown code is refused.
        /// </summary>
        public string ActiveLanguage
        {
            get
            {
                if (_activeLanguage == null)
                {
                    string saved = PlayerPrefs.GetString(LanguageKey, string.Empty);
                    _activeLanguage = GetLanguage(saved) != null ? saved : Languages[0].Code;
                }
                return _activeLanguage;
            }
            set
            {
                if (value == ActiveLanguage)
                {
                    return;
                }
                if (GetLanguage(value) == null)
                {
                    LogManager.sendLogErrorEvent("Unknown language: " + value, FluxCore.LogPriority.High, "LocalizationManager", "ActiveLanguage");
                    return;
                }
                _activeLanguage = value;
                _strings = null;
                PlayerPrefs.SetString(LanguageKey, value);

                // Destroyed objects that did not cancel their subscription are dropped.
                _subscribers.RemoveAll(s => s is Object && (Object)s == null);
                foreach (ILocalizationSubscriber subscriber in _subscribers.ToArray())
                {
                    subscriber.LanguageChanged(value);
                }
                if (_languageChangedSignal != null)
                {
                    _languageChangedSignal.Fire(value);
                }
            }
        }

        public Language GetLanguage(string code)
        {
            return Languages.Find(l => l.Code == code);
        }

        /// <summary>
        /// The text of the key with each {placeholder} replaced by its value; the arguments are
        /// placeholder and value in turn.
        /// </summary>
        public string GetLocalizedString(string key, params string[] placeholderValuePairs)
        {
            if (string.IsNullOrEmpty(key))
            {
                return key;
            }
            if (_strings == null)
            {
                _strings = LoadStrings(ActiveLanguage);
            }
            if (_defaultStrings == null)
            {
                _defaultStrings = LoadStrings(Languages[0].Code);
            }

            string text;
            if (!_strings.TryGetValue(key, out text) && !_defaultStrings.TryGetValue(key, out text))
            {
                text = key;
            }
            if (placeholderValuePairs != null)
            {
                for (int i = 0; i + 1 < placeholderValuePairs.Length; i += 2)
                {
                    text = text.Replace("{" + placeholderValuePairs[i] + "}", placeholderValuePairs[i + 1] ?? string.Empty);
                }
            }
            return text;
        }

        private static Dictionary<string, string> LoadStrings(string code)
        {
            return JsonSupport.LoadFromResources(StringsPath + code, new Dictionary<string, string>());
        }

        public override void AddDelegate(ISubscriber subscriber)
        {
            var localizationSubscriber = subscriber as ILocalizationSubscriber;
            if (localizationSubscriber != null && !_subscribers.Contains(localizationSubscriber))
            {
                _subscribers.Add(localizationSubscriber);
            }
        }

        public override void RemoveDelegate(ISubscriber subscriber)
        {
            _subscribers.Remove(subscriber as ILocalizationSubscriber);
        }
    }
}
