using UnityEngine;
using UnityEngine.SceneManagement;

namespace Player
{
    /// <summary>
    /// What the Unity player does at launch: the build's scenes are registered and the first one loads.
    /// </summary>
    public static class Game
    {
        /// <summary>
        /// The screen the game is shown on.
        /// </summary>
        public const int ScreenWidth = 1280;
        public const int ScreenHeight = 720;

        /// <summary>
        /// Starts the game afresh: an empty world, the scenes registered, scene 0 loaded and its first
        /// frame run.
        /// </summary>
        public static void Boot()
        {
            StandInPlayer.ResetWorld();
            StandInPlayer.SetScreen(ScreenWidth, ScreenHeight, 326f);
            Scenes.RegisterAll();
            SceneManager.LoadScene(0, LoadSceneMode.Single);
            StandInPlayer.Step();
        }
    }
}
