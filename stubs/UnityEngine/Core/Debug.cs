// Stand-in for Unity's Debug: the log goes to the console (errors and warnings to standard error).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        /// <summary>
        /// Fixed true here; a Unity release player gives false.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        // Set to false to keep the console quiet (tests); errors are still counted.
        public static bool Verbose = true;
        public static int ErrorCount;

        public static void Log(object message) { if (Verbose) Console.Out.WriteLine(message); }
        public static void Log(object message, Object context) { Log(message); }
        public static void LogWarning(object message) { if (Verbose) Console.Error.WriteLine("Warning: " + message); }
        public static void LogWarning(object message, Object context) { LogWarning(message); }
        public static void LogError(object message) { ErrorCount++; if (Verbose) Console.Error.WriteLine("Error: " + message); }
        public static void LogError(object message, Object context) { LogError(message); }
        public static void LogException(Exception exception) { LogError(exception); }
        public static void LogException(Exception exception, Object context) { LogError(exception); }
        /// <summary>
        /// These calls do nothing here; Unity pauses the editor or draws in the Scene view.
        /// </summary>
        public static void Break() { }
        public static void DrawLine(Vector3 start, Vector3 end) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
        public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
    }
}
