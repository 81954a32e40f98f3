// Stand-in for Unity's UnityEngine.Screen (headless engine stand-in): a fixed portrait phone screen.
namespace UnityEngine
{
    public enum ScreenOrientation { Portrait = 1, PortraitUpsideDown = 2, LandscapeLeft = 3, LandscapeRight = 4, AutoRotation = 5 }

    public static class Screen
    {
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
        public static float dpi { get { return 420f; } }
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int sleepTimeout { get; set; }
        public static Rect safeArea { get { return new Rect(0f, 0f, width, height); } }
    }
}
