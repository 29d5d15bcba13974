// Stand-in for Unity's Screen, QualitySettings, SystemInfo, Handheld and Caching, written from the game's callers: a 1280x720 Android device; a full-screen movie ends at once; the cache is ready.
namespace UnityEngine
{
    public enum FullScreenMovieControlMode { Hidden = 3 }
    public enum FullScreenMovieScalingMode { AspectFit = 1 }

    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
    }

    public static class QualitySettings
    {
        public static int antiAliasing { get; set; }
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "Stand-in Device"; } }
        public static string operatingSystem { get { return "Android OS 4.4.2 / API-19"; } }
    }

    public static class Handheld
    {
        public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) { return true; }
        public static void Vibrate() { }
    }

    public static class Caching
    {
        public static bool ready { get { return true; } }
    }
}
