// Stand-in for the Unity engine: UnityEngine.Application. The data folder comes from the environment
// variable STANDIN_PERSISTENT_DATA_PATH (or StandInPlayer.PersistentDataPath), else a temporary folder.
// The device's language is StandInPlayer.SystemLanguage (the start program's --language), else English.
using System;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Application-wide state, the device's data folder and language.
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

        public static SystemLanguage systemLanguage
        {
            get { return StandInPlayer.SystemLanguage; }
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

    /// <summary>
    /// The device's language: only those the game has (DPBaseLanguage), with Unity's numbers; Unknown for any other.
    /// </summary>
    public enum SystemLanguage
    {
        Danish = 8,
        Dutch = 9,
        English = 10,
        Finnish = 13,
        French = 14,
        German = 15,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Swedish = 35,
        Turkish = 37,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42
    }
}
