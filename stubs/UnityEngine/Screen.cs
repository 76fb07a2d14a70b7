// Stand-in for the Unity engine: UnityEngine.Screen. No display is here: the size, dpi and orientation
// are what the start program or a test sets (SetResolution, StandInPlayer.SetScreen); 1280x720 at 160 dpi
// in landscape until then.
namespace UnityEngine
{
    public enum ScreenOrientation
    {
        Unknown = 0,
        Portrait = 1,
        PortraitUpsideDown = 2,
        LandscapeLeft = 3,
        Landscape = 3,
        LandscapeRight = 4,
        AutoRotation = 5
    }

    /// <summary>
    /// The device screen.
    /// </summary>
    public static class Screen
    {
        public static int width { get; private set; } = 1280;
        public static int height { get; private set; } = 720;
        public static float dpi { get; internal set; } = 160f;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
        }
    }

    public static partial class StandInPlayer
    {
        /// <summary>
        /// The device's screen: size in pixels and dots per inch.
        /// </summary>
        public static void SetScreen(int width, int height, float dpi)
        {
            Screen.SetResolution(width, height, true);
            Screen.dpi = dpi;
        }
    }
}
