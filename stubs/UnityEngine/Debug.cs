// Stand-in for the Unity engine: UnityEngine.Debug. Logs print to standard output; drawing does nothing.
using System;

namespace UnityEngine
{
    /// <summary>
    /// The console log.
    /// </summary>
    public static class Debug
    {
        /// <summary>
        /// Always false in this stub; Unity gives true in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild
        {
            get { return false; }
        }

        public static void Log(object message)
        {
            Write(Convert.ToString(message));
        }

        public static void Log(object message, Object context)
        {
            Log(message);
        }

        public static void LogWarning(object message)
        {
            Write("Warning: " + message);
        }

        public static void LogWarning(object message, Object context)
        {
            LogWarning(message);
        }

        public static void LogError(object message)
        {
            Write("Error: " + message);
        }

        public static void LogError(object message, Object context)
        {
            LogError(message);
        }

        public static void LogException(Exception exception)
        {
            Write("Exception: " + exception);
        }

        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }

        private static void Write(string line)
        {
            Console.WriteLine(line);
        }
    }
}
