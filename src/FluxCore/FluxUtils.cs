/*
 * Joins an array of strings into one, with no separator between parts.
 */
namespace FluxCore
{
    public static class FluxUtils
    {
        public static string stringArrayToString(string[] parts)
        {
            return string.Concat(parts);
        }
    }
}
