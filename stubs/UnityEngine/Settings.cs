// Stand-in for Unity's display and quality settings: Screen (a 1920x1080 full-screen display with a few
// modes) and QualitySettings, holding what the code sets for it to read back.
namespace UnityEngine
{
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public static class Screen
    {
        static readonly Resolution[] s_Modes =
        {
            Mode(1280, 720), Mode(1366, 768), Mode(1600, 900), Mode(1920, 1080)
        };

        static Resolution Mode(int w, int h) { return new Resolution { width = w, height = h }; }

        public static int width { get; private set; }
        public static int height { get; private set; }
        public static bool fullScreen { get; set; }

        /// <summary>The display's modes, smallest first, as Unity lists them.</summary>
        public static Resolution[] resolutions { get { return (Resolution[])s_Modes.Clone(); } }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            Screen.width = width;
            Screen.height = height;
            fullScreen = fullscreen;
        }

        internal static void ResetStatics()
        {
            width = 1920;
            height = 1080;
            fullScreen = true;
        }

        static Screen() { ResetStatics(); }
    }

    public enum AnisotropicFiltering { Disable = 0, Enable = 1, ForceEnable = 2 }

    public enum ShadowResolution { Low = 0, Medium = 1, High = 2, VeryHigh = 3 }

    public static class QualitySettings
    {
        public static int vSyncCount { get; set; }
        public static float lodBias { get; set; }
        public static AnisotropicFiltering anisotropicFiltering { get; set; }
        public static float shadowDistance { get; set; }
        public static ShadowResolution shadowResolution { get; set; }
        public static int masterTextureLimit { get; set; }

        /// <summary>The level is not kept (nothing in the game reads it back); the values above stay as they were set.</summary>
        public static void SetQualityLevel(int index) { }

        /// <summary>The defaults of Unity's "Ultra" level.</summary>
        internal static void ResetStatics()
        {
            vSyncCount = 1;
            lodBias = 2f;
            anisotropicFiltering = AnisotropicFiltering.ForceEnable;
            shadowDistance = 150f;
            shadowResolution = ShadowResolution.VeryHigh;
            masterTextureLimit = 0;
        }

        static QualitySettings() { ResetStatics(); }
    }
}
