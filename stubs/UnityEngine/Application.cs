// Stand-in for the Unity engine: UnityEngine.Application. The data folder comes from the environment
// variable STANDIN_PERSISTENT_DATA_PATH (or StandInPlayer.PersistentDataPath), else a temporary folder.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Application-wide state and the device's data folder.
    /// </summary>
    public static class Application
    {
        public static bool isEditor
        {
            get { return false; }
        }

        public static bool isPlaying
        {
            get { return true; }
        }

        public static int targetFrameRate { get; set; } = -1;

        public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;

        public static string persistentDataPath
        {
            get
            {
                Directory.CreateDirectory(StandInPlayer.PersistentDataPath);
                return StandInPlayer.PersistentDataPath;
            }
        }

        /// <summary>
        /// Ends the run: the player loop stops after the current frame.
        /// </summary>
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            StandInPlayer.QuitRequested = true;
        }

        /// <summary>
        /// No browser here: the address is printed.
        /// </summary>
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    public enum ThreadPriority
    {
        Low = 0,
        BelowNormal = 1,
        Normal = 2,
        High = 4
    }
}
