using Zenject;

namespace com.calnero.localization
{
    /// <summary>
    /// Fired by LocalizationManager with the code of the newly active language.
    /// </summary>
    public class LanguageChangedSignal : Signal<LanguageChangedSignal, string>
    {
    }
}
