/*
 * Builds the title scene in code: the intro camera, a splash animation, the global sound and music
 * players, the intro UI sounds, a logo per language and an intro canvas with a start button and
 * the map selection. BuildSplash and BuildUi return the components that Build later hands to
 * TkIntro, so every part exists before it is wired. Components get their references through Set
 * and SetEnum, which take the field name as a string, so the compiler does not catch a renamed
 * field.
 */
using System;
using DRATEREX.Base.Language;
using UnityEngine;
using UnityEngine.UI;
using ZenvoRix;
using static Player.SceneKit;

namespace Player
{
    /// <summary>
    /// The title scene: the intro camera over the splash trucks, the start button, the map selection
    /// with its map buttons, delete and back buttons, the global sound and the logo (one a language).
    /// </summary>
    public static class TitleScene
    {
        /// <summary>
        /// The maps a player can pick; the first is the one the tutorial plays on.
        /// </summary>
        public static readonly string[] MapIds = { "Map_01", "Map_02", "Map_03" };

        [Scene("start", 1)]
        private static void Build()
        {
            GameObject cameraObject = Node("IntroCamera", null, new Vector3(0f, 3f, -10f), typeof(Camera), typeof(TkIntroCamera));
            // The MainCamera tag makes this the camera Camera.main returns.
            cameraObject.tag = "MainCamera";

            // The splash gets the intro camera's transform, so the camera must exist before the
            // splash is built.
            TkSplashAnimationManager splash = BuildSplash(cameraObject.transform);

            GameObject soundManager = Node("GlobalSoundManager", null, typeof(TkGlobalSoundManager));
            GameObject music = Node("MusicPlayer", soundManager.transform, typeof(SoundPlayer));
            foreach (string song in new[] { "BackgroundMusicNormal", "BackgroundMusicDestruction" })
            {
                // The two tracks are each 60 seconds long and set to loop.
                music.GetComponent<SoundPlayer>().sounds.Add(new SoundClip { name = song, length = 60f, loop = true });
            }

            GameObject introSound = Node("IntroSound", null, typeof(TkIntroUISoundHelper));
            Sounds(introSound.GetComponent<SoundPlayer>(), 0.5f, "ui_button", "ui_save_select", "ui_save_delete", "ui_game_logo");

            TkLogoManager logo = Node("LogoManager", null, typeof(TkLogoManager)).GetComponent<TkLogoManager>();
            // The nested type is not public, so it is found by reflection, and
            // Array.CreateInstance builds an array of that exact type. If the name stops matching,
            // GetNestedType returns null and CreateInstance throws ArgumentNullException.
            Type logoInformation = typeof(TkLogoManager).GetNestedType("LogoInformation", System.Reflection.BindingFlags.NonPublic);
            DPBaseLanguage[] logoLanguages = { DPBaseLanguage.English, DPBaseLanguage.German };
            Array logos = Array.CreateInstance(logoInformation, logoLanguages.Length);
            for (int i = 0; i < logoLanguages.Length; i++)
            {
                // Each language gets its own blank 4×4 texture, named after the enum value, for
                // example Logo_English.
                Texture2D texture = BlankTexture(4, 4);
                texture.name = "Logo_" + logoLanguages[i];
                logos.SetValue(NewSerialized(logoInformation, ("targetLanguage", logoLanguages[i]), ("targetTexture", texture)), i);
            }
            Set(logo, "logoInformations", logos);
            Set(logo, "logoMaterial", BlankMaterial("Logo"));

            TkIntroUIController ui = BuildUi();

            // TkIntro is created last, once every part it refers to exists.
            TkIntro intro = Node("TkIntro", null, typeof(TkIntro)).GetComponent<TkIntro>();
            Set(intro, "introCamera", cameraObject.GetComponent<TkIntroCamera>());
            Set(intro, "uiController", ui);
            Set(intro, "globalSoundManager", soundManager.GetComponent<TkGlobalSoundManager>());
            Set(intro, "logoManager", logo);
            Set(intro, "introSoundHelper", introSound.GetComponent<TkIntroUISoundHelper>());
            Set(intro, "splashAnimation", splash);
        }

        /// <summary>
        /// One splash variant: the trucks drive in (the logo shows half way), then idle.
        /// </summary>
        private static TkSplashAnimationManager BuildSplash(Transform introCamera)
        {
            GameObject splashObject = Node("SplashAnimation", null, typeof(TkSplashAnimationManager));
            // The anchor sits at the intro camera's starting position (0, 3, -10) and the target
            // at (0, 1, 0).
            Transform cameraAnchor = Node("SplashCameraAnchor", splashObject.transform, new Vector3(0f, 3f, -10f)).transform;
            Transform cameraTarget = Node("SplashCameraTarget", splashObject.transform, new Vector3(0f, 1f, 0f)).transform;
            GameObject trucks = Node("SplashTrucks", splashObject.transform, typeof(TkSplashAnimationHelper));
            // The 4-second clip raises OnShownGameLogo at 2 seconds.
            Animations(trucks, Clip("SplashIntro", 4f, false, (2f, "OnShownGameLogo")));
            // The intro and idle trucks both start inactive, so neither plays when the scene
            // loads.
            trucks.SetActive(false);
            GameObject idle = Node("SplashTrucksIdle", splashObject.transform);
            Animations(idle, Clip("SplashIdle", 3f, true));
            idle.SetActive(false);

            // The intro and idle phases share one anchor and one target, so the camera keeps the
            // same frame between them.
            TkSplashAnimationInform inform = new TkSplashAnimationInform
            {
                SplashScreenCameraParent = cameraAnchor,
                SplashScreenCameraTarget = cameraTarget,
                SplashScreenAnimation = trucks.GetComponent<Animation>(),
                SplashScreenAnimationClipName = "SplashIntro",
                SplashScreenCameraParentIdle = cameraAnchor,
                SplashScreenCameraTargetIdle = cameraTarget,
                SplashScreenAnimationIdle = idle.GetComponent<Animation>(),
                SplashScreenAnimationClipNameIdle = "SplashIdle"
            };
            TkSplashAnimationManager splash = splashObject.GetComponent<TkSplashAnimationManager>();
            Set(splash, "introCameraTransform", introCamera);
            // This is a one-element array, so only one splash variant exists.
            Set(splash, "animationInforms", new[] { inform });
            return splash;
        }

        private static TkIntroUIController BuildUi()
        {
            Canvas canvas = UiCanvas("IntroCanvas", null, 0);
            TkIntroUIController ui = Node("IntroUI", canvas.transform, typeof(RectTransform), typeof(TkIntroUIController)).GetComponent<TkIntroUIController>();

            // The button is created at its show position, y = -200. It slides to y = -600 when
            // hidden, takes 0.5 s to move and starts Hidden.
            TKUIBasicButton start = UiButton<TkUIIntroBasicButton>("StartButton", canvas.transform, new Vector2(0f, -200f), new Vector2(240f, 120f));
            Set(start, "showPosition", new Vector3(0f, -200f, 0f));
            Set(start, "hidePosition", new Vector3(0f, -600f, 0f));
            Set(start, "moveDuration", 0.5f);
            SetEnum(start, "startingState", "Hidden");

            // The panel is as large as the game screen and starts 1100 units above the canvas
            // centre.
            GameObject panel = Node("MapSelection", canvas.transform, typeof(RectTransform), typeof(TkMapSelectionController));
            ((RectTransform)panel.transform).sizeDelta = new Vector2(Game.ScreenWidth, Game.ScreenHeight);
            ((RectTransform)panel.transform).anchoredPosition = new Vector2(0f, 1100f);
            TkMapSelectionButton[] buttons = new TkMapSelectionButton[MapIds.Length];
            for (int i = 0; i < MapIds.Length; i++)
            {
                // With three maps the buttons sit at x = -400, 0 and 400. Each is 320 wide, which
                // leaves an 80-unit gap.
                TkMapSelectionButton button = UiButton<TkMapSelectionButton>("MapButton_" + MapIds[i], panel.transform, new Vector2(-400f + 400f * i, 0f), new Vector2(320f, 240f));
                GameObject thumbnail = UiNode("Thumbnail", button.transform, Vector2.zero, new Vector2(300f, 220f), false);
                GameObject deleteMode = UiNode("DeleteMode", button.transform, new Vector2(140f, 100f), new Vector2(60f, 60f), false);
                // The delete-mode marker starts inactive and is handed to the button as
                // deleteModeObject.
                deleteMode.SetActive(false);
                // Button i carries MapIds[i], so the buttons array follows MapIds order.
                Set(button, "id", MapIds[i]);
                Set(button, "thumbnailImage", thumbnail.GetComponent<Image>());
                Set(button, "noDataSprite", BlankSprite("NoData"));
                Set(button, "defaultThumbnailSprite", BlankSprite("DefaultThumbnail"));
                Set(button, "deleteModeObject", deleteMode);
                buttons[i] = button;
            }
            // The back button gets no show or hide positions, unlike the delete button.
            TKUIBasicButton back = UiButton<TKUIBasicButton>("MapBackButton", panel.transform, new Vector2(-560f, 280f), new Vector2(100f, 100f));
            TkMapSelectionDeleteButton delete = UiButton<TkMapSelectionDeleteButton>("MapDeleteButton", panel.transform, new Vector2(560f, 280f), new Vector2(100f, 100f));
            Set(delete, "deleteModeSprite", BlankSprite("DeleteMode"));
            // The delete button's show position is where it is created, (560, 280). It hides 240
            // units to the right and moves in 0.3 s.
            Set(delete, "showPosition", new Vector3(560f, 280f, 0f));
            Set(delete, "hidePosition", new Vector3(800f, 280f, 0f));
            Set(delete, "moveDuration", 0.3f);
            SetEnum(delete, "startingState", "Hidden");

            TkMapSelectionController mapSelection = panel.GetComponent<TkMapSelectionController>();
            Set(mapSelection, "buttons", buttons);
            Set(mapSelection, "backButton", back);
            Set(mapSelection, "deleteButton", delete);
            // The UI controller reaches the map selection and the start button only through these
            // two fields.
            Set(ui, "mapSelectionController", mapSelection);
            Set(ui, "startButton", start);
            return ui;
        }
    }
}
