/*
 * Percent-encodes text for URLs with Uri.EscapeDataString.
 */
namespace com.calnero.utils
{
    public static class Utils
    {
        public static string EscapeURL(string text)
        {
            return System.Uri.EscapeDataString(text);
        }
    }
}
