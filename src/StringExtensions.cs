public static class StringExtensions
{
    /// <summary>The number in the string, or the default when it is not one.</summary>
    public static int ParseOrDefault(this string text, int defaultValue)
    {
        int value;
        return int.TryParse(text, out value) ? value : defaultValue;
    }
}
