using com.calnero.localization;

/// <summary>
/// Localized text for code that is not a label, in the active language.
/// </summary>
public static class GameText
{
    public static string Get(string key)
    {
        return LocalizationManager.Instance.GetLocalizedString(key);
    }
}
