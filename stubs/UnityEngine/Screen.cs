// Stand-in for Unity's UnityEngine.Screen (headless engine stand-in): a fixed portrait phone screen.
namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }
}
