using UnityEngine;
using static Player.SceneKit;

namespace Player
{
    public sealed partial class GameMapContext
    {
        public TkCameraController CameraController;
        public TkCaptureCamera CaptureCamera;
        public TkDestructionSettings DestructionSettings;
        public TkUIManager UiManager;
        public TkGameFlowManager GameFlowManager;
    }

    /// <summary>
    /// The game scene's cameras, UI and game flow.
    /// </summary>
    public static class GameMapUi
    {
        public static void BuildCameras(GameMapContext map)
        {
        }

        public static void BuildUi(GameMapContext map)
        {
        }

        public static void BuildFlow(GameMapContext map)
        {
        }
    }
}
