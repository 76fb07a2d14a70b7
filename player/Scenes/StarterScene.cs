/*
 * Builds the boot scene that shows a publisher splash on a white full-screen background. The
 * objects it creates are handed to a DPStarter component, which takes the event system, the audio
 * listener, the splash player, the background fader and the platform specification.
 */
using DRATEREX.Starter2;
using DRATEREX.Starter2.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Player.SceneKit;

namespace Player
{
    /// <summary>
    /// The boot scene: the publisher splash over a background, which fades out once the title scene
    /// (the next build index) has loaded behind it and released it.
    /// </summary>
    public static class StarterScene
    {
        [Scene("DPStarter", 0)]
        private static void Build()
        {
            // Unlike the store scene, this one always adds its own EventSystem, with no check for
            // an existing one.
            GameObject eventSystem = Node("EventSystem", null, typeof(EventSystem));
            GameObject camera = Node("StarterCamera", null, typeof(Camera), typeof(AudioListener));
            // A depth of 10 renders this camera after cameras with lower depth, so its view is
            // drawn over theirs.
            camera.GetComponent<Camera>().depth = 10f;

            Canvas canvas = UiCanvas("StarterCanvas", null, 500);
            GameObject background = UiNode("StarterBackground", canvas.transform, Vector2.zero, new Vector2(Game.ScreenWidth, Game.ScreenHeight), true, typeof(DPStarterFader));
            background.GetComponent<Image>().color = Color.white;
            // The splash is a child of the background, centred on it at 512×256.
            GameObject splash = UiNode("PublisherSplash", background.transform, Vector2.zero, new Vector2(512f, 256f), false);

            GameObject starterObject = Node("DPStarter", null, typeof(DPStarterPlayer), typeof(DPStarterBuildPlatformSpecification));
            DPStarterPlayer player = starterObject.GetComponent<DPStarterPlayer>();
            Set(player, "splash", splash);
            // DPStarter is added to the same object as the player and the platform specification,
            // and is filled in only after they exist.
            DPStarter starter = starterObject.AddComponent<DPStarter>();
            Set(starter, "eventSystem", eventSystem.GetComponent<EventSystem>());
            Set(starter, "audioListener", camera.GetComponent<AudioListener>());
            Set(starter, "player", player);
            Set(starter, "backgroundFader", background.GetComponent<DPStarterFader>());
            Set(starter, "buildPlatformSpecification", starterObject.GetComponent<DPStarterBuildPlatformSpecification>());
        }
    }
}
