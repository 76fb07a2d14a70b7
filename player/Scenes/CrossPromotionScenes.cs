/*
 * Builds the cross-promotion scenes that Scenes.RegisterAll picks up through their [Scene] marks.
 * CPMain sets up the event system, registers the loading overlay prefab with StandInResources, and
 * adds a camera and the manager. Each module scene puts a module object at the root, whose first
 * child is a canvas of title buttons. Every build creates UI through SceneKit and gives the
 * scripts their references by setting private fields by name. Presses reach the scripts' methods
 * through EventTrigger entries, and pages and popups start inactive. Sorting orders stack the
 * buttons (100) under the pages (950), and those under the loading overlay (960).
 */
using System;
using System.Collections.Generic;
using DRATEREX.CrossPromotion;
using DRATEREX.CrossPromotion.Settings.UI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The cross-promotion's scenes. CPMain (its manager and camera) is loaded by the framework next to
    /// the title; it loads the module scenes CPNews, CPPromo, CPAboutUs and CpSettings. Buttons along
    /// the title's bottom edge, clear of the title's and the map selection's buttons (the animations that
    /// would move them away do not move anything here): "CPAboutUsButton" (parents' page, behind the parents lock), "CPSettingsButton",
    /// "CPNewsButton", "CPPromoButton". The pages: "CPAboutUsPage" (close "CPAboutUsClose"),
    /// "CPSettingsWindow" (switches "CPSettingsMusicToggle", "CPSettingsSoundToggle",
    /// "CPSettingsPromoToggle" with their marks "CPSettings...On", "CPSettingsReset" then
    /// "CPSettingsResetYes" or "CPSettingsResetNo", close "CPSettingsClose"), the web pages' frames
    /// "CPNewsPage" and "CPPromoPage" (close "CPNewsClose", "CPPromoClose") and the loading overlay
    /// (home "CPLoadingHome", popup "CPConnectionProblem").
    /// </summary>
    public static class CrossPromotionScenes
    {
        /// <summary>
        /// Sorting order of the module canvases that hold the title buttons. It is lower than
        /// PageOrder, so an open page covers the buttons.
        /// </summary>
        private const int ButtonsOrder = 100;

        /// <summary>
        /// Pages cover the title and the store's button (900); the parents lock (1000) covers them.
        /// </summary>
        private const int PageOrder = 950;
        /// <summary>
        /// Above PageOrder, so the loading overlay covers a web page's frame while it shows.
        /// </summary>
        private const int OverlayOrder = 960;

        /// <summary>
        /// Size of the title buttons, also used for the about-us header image and the loading
        /// spinner.
        /// </summary>
        private static readonly Vector2 ButtonSize = new Vector2(120f, 120f);
        /// <summary>
        /// Game's screen size. Panels this size anchored at a canvas centre are the full-screen
        /// backgrounds of pages and overlays.
        /// </summary>
        private static readonly Vector2 ScreenSize = new Vector2(Game.ScreenWidth, Game.ScreenHeight);
        /// <summary>
        /// Offset from the canvas centre: 580 left and 300 up. In 1280 by 720 canvas units that is
        /// 60 from the left edge and 60 from the top.
        /// </summary>
        private static readonly Vector2 CloseButtonPosition = new Vector2(-580f, 300f);

        #region scenes

        [Scene("CPMain", 5)]
        public static void BuildMain()
        {
            // An EventSystem is added only when none is current, so loading this scene beside one
            // that already has an EventSystem does not make a second.
            if (EventSystem.current == null)
            {
                SceneKit.Node("EventSystem", null, typeof(EventSystem));
            }

            // The prefab is registered only when Resources has nothing under that name yet, so
            // building CPMain again keeps the first one.
            if (Resources.Load("CPWebViewLoadingOverlay") == null)
            {
                StandInResources.Register("CPWebViewLoadingOverlay", LoadingOverlayPrefab());
            }

            // With depth 90 and a culling mask of 0, the camera draws no layers. It is handed to
            // CPManager as cpCamera.
            Camera camera = SceneKit.Node("CPCamera", null, typeof(Camera)).GetComponent<Camera>();
            camera.depth = 90f;
            camera.cullingMask = 0;
            GameObject manager = SceneKit.Node("CPManager", null, typeof(CPAnimationManager), typeof(CPManager));
            SceneKit.Set(manager.GetComponent<CPManager>(), "cpCamera", camera);
        }

        [Scene("CPNews", 6)]
        public static void BuildNews()
        {
            // Module adds each extra type to the root when it derives from CPUniWebView, and to
            // the button canvas otherwise. That is why the lookups below fetch the web view from
            // the root and the data manager from ModuleCanvas(root).
            GameObject root = Module("CPNewsModule", typeof(CPNewsManager), typeof(CPNewsDataManager), typeof(CPNewsUniWebView));
            CPNewsManager news = root.GetComponent<CPNewsManager>();
            CPNewsUniWebView webView = root.GetComponent<CPNewsUniWebView>();
            // The press calls OnOpenModule on this scene's CPNewsManager. The button sits bottom
            // right, left of the promo button at x 560.
            GameObject button = ModuleButton(root, "CPNewsButton", new Vector2(420f, -280f), "CPNews_AC", news.OnOpenModule);
            // The text starts as "News" and is localized by the key "newsTitle". The data manager
            // gets it as buttonText.
            Text label = Label("CPNewsButtonText", button.transform, Vector2.zero, ButtonSize, "News", "newsTitle");
            SceneKit.Set(ModuleCanvas(root).GetComponent<CPNewsDataManager>(), "buttonText", label);
            SceneKit.Set(news, "cpUniWebNewsView", webView);
            // Closing the page first closes the news popup message, then the web view, in that
            // order.
            SceneKit.Set(webView, "pageFrame", PageFrame(root, "CPNewsPage", "CPNewsClose", () =>
            {
                news.OnClosePopUpMessage();
                webView.OnCloseButtonClicked();
            }));
        }

        [Scene("CPPromo", 7)]
        public static void BuildPromo()
        {
            GameObject root = Module("CPPromoModule", typeof(CPPromoManager), typeof(CPPromoDataManager), typeof(CPPromoUniWebView));
            CPPromoManager promo = root.GetComponent<CPPromoManager>();
            CPPromoUniWebView webView = root.GetComponent<CPPromoUniWebView>();
            GameObject button = ModuleButton(root, "CPPromoButton", new Vector2(560f, -280f), "CPPromo_AC", promo.OnOpenModule);
            // The promo data manager receives both the button's Image and its label.
            CPPromoDataManager data = ModuleCanvas(root).GetComponent<CPPromoDataManager>();
            SceneKit.Set(data, "buttonImage", button.GetComponent<Image>());
            SceneKit.Set(data, "buttonText", Label("CPPromoButtonText", button.transform, Vector2.zero, ButtonSize, "More games", "promoTitle"));
            SceneKit.Set(promo, "cpPromoUniWebView", webView);
            // Unlike news, this close calls only the web view's close.
            SceneKit.Set(webView, "pageFrame", PageFrame(root, "CPPromoPage", "CPPromoClose", webView.OnCloseButtonClicked));
        }

        [Scene("CPAboutUs", 8)]
        public static void BuildAboutUs()
        {
            // The only extra type, the data manager, lands on the button canvas.
            GameObject root = Module("CPAboutUsModule", typeof(CPAboutUsManager), typeof(CPAboutUsDataManager));
            CPAboutUsManager aboutUs = root.GetComponent<CPAboutUsManager>();
            GameObject button = ModuleButton(root, "CPAboutUsButton", new Vector2(-560f, -280f), "CPAboutUs_AC", aboutUs.OnOpenModule);
            // This label has no key, so "Parents" is never localized.
            Label("CPAboutUsButtonText", button.transform, Vector2.zero, ButtonSize, "Parents", null);
            CPAboutUsDataManager data = ModuleCanvas(root).GetComponent<CPAboutUsDataManager>();

            // The page is its own canvas under the module root at PageOrder. It is added after the
            // button canvas, so ModuleCanvas still finds the buttons as the root's first child.
            Canvas page = SceneKit.UiCanvas("CPAboutUsPage", root.transform, PageOrder);
            // The full-screen content panel is a raycast target, so presses while the page is open
            // hit the page and not the title behind it.
            GameObject content = Panel("CPAboutUsContent", page.transform, Vector2.zero, ScreenSize, true);
            GameObject header = Panel("CPAboutUsHeader", content.transform, new Vector2(0f, 290f), new Vector2(1280f, 140f), false);
            SceneKit.Set(data, "aboutUsContent", content.GetComponent<RectTransform>());
            SceneKit.Set(data, "headerBGColor", header.GetComponent<Image>());
            SceneKit.Set(data, "headerImage", Panel("CPAboutUsHeaderImage", header.transform, new Vector2(-420f, 0f), ButtonSize, false).GetComponent<Image>());
            SceneKit.Set(data, "headerImageText", Label("CPAboutUsHeaderTitle", header.transform, Vector2.zero, new Vector2(600f, 80f), "For parents", "headerImageTitle"));

            GameObject connect = Panel("CPAboutUsConnect", content.transform, new Vector2(-420f, 0f), new Vector2(400f, 400f), false, typeof(VerticalLayoutGroup));
            GameObject socialLinks = Panel("CPAboutUsSocialLinks", connect.transform, new Vector2(0f, 20f), new Vector2(400f, 80f), false, typeof(HorizontalLayoutGroup));
            // This one social button starts inactive. It is handed to the data as
            // defaultSocialMediaButton, with the row it sits in as panelForSocialMediaButtons.
            GameObject socialLink = SceneKit.UiNode("CPAboutUsSocialLink", socialLinks.transform, Vector2.zero, new Vector2(80f, 80f), true, typeof(CpAboutUsSocialMediaButton));
            SceneKit.Set(socialLink.GetComponent<CpAboutUsSocialMediaButton>(), "icon", socialLink.GetComponent<Image>());
            socialLink.SetActive(false);
            // The connect panel carries a VerticalLayoutGroup, which the data receives. Its child
            // labels are still given explicit positions.
            SceneKit.Set(data, "connectWithPandaVerticalLayoutGroup", connect.GetComponent<VerticalLayoutGroup>());
            SceneKit.Set(data, "connectWithPandaBlock", new CPAboutUSConnectWithPandaBlockVisual
            {
                conectWithPandaTitle = Label("CPAboutUsConnectTitle", connect.transform, new Vector2(0f, 170f), new Vector2(400f, 50f), "Connect with us", "connectWithUsTitle"),
                conectWithPandaDescription = Label("CPAboutUsConnectDescription", connect.transform, new Vector2(0f, 100f), new Vector2(400f, 80f), string.Empty, "connectWithUsDescription"),
                panelForSocialMediaButtons = socialLinks.transform,
                defaultSocialMediaButton = socialLink,
                privacyPolicyText = Label("CPAboutUsPrivacyPolicyText", connect.transform, new Vector2(0f, -60f), new Vector2(400f, 50f), "Privacy policy", "privacyPolicyButtonText"),
                supportText = Label("CPAboutUsSupportText", connect.transform, new Vector2(0f, -120f), new Vector2(400f, 50f), "Support", "supportButtonText"),
                informationText = Label("CPAboutUsInformationText", connect.transform, new Vector2(0f, -180f), new Vector2(400f, 50f), "Game information", "informationText"),
            });

            GameObject learnMore = Panel("CPAboutUsLearnMore", content.transform, new Vector2(0f, 100f), new Vector2(400f, 240f), false);
            // Labels with empty text and a key show nothing until they are localized or filled.
            // The URL label has zero size and no key.
            SceneKit.Set(data, "learnMoreAboutPandaBlock", new CPAbaoutUSLearnMoreAboutZenleTixBlockVisual
            {
                learnMoreAboutUsTitle = Label("CPAboutUsLearnMoreTitle", learnMore.transform, new Vector2(0f, 90f), new Vector2(400f, 50f), string.Empty, "learnMoreAboutUsTitle"),
                learnMoreAboutUsDescription = Label("CPAboutUsLearnMoreDescription", learnMore.transform, new Vector2(0f, 10f), new Vector2(400f, 100f), string.Empty, "learnMoreAboutUsDescription"),
                learnMoreAboutUsButtonTxt = Label("CPAboutUsLearnMoreButtonText", learnMore.transform, new Vector2(0f, -90f), new Vector2(400f, 50f), string.Empty, "learnMoreAboutUsButtonText"),
                learnMoreAboutUsButtonURL = Label("CPAboutUsLearnMoreButtonURL", learnMore.transform, new Vector2(0f, -90f), new Vector2(0f, 0f), string.Empty, null),
            });

            // Block must run before the title and description are made, because it creates the
            // BlockObject they are parented under.
            CPVisualNewsletterBlock newsletter = new CPVisualNewsletterBlock { aboutUsBlockType = AboutUsBlockType.NewsletterBlock };
            Block(newsletter, "CPAboutUsNewsletter", content.transform, new Vector2(420f, 100f), "newsletterButtonText");
            newsletter.newsletterTitle = Label("CPAboutUsNewsletterTitle", newsletter.BlockObject.transform, new Vector2(0f, 80f), new Vector2(400f, 50f), string.Empty, "newsletterTitle");
            newsletter.newsletterDescription = Label("CPAboutUsNewsletterDescription", newsletter.BlockObject.transform, new Vector2(0f, 20f), new Vector2(400f, 60f), string.Empty, "newsletterDescription");
            SceneKit.Set(data, "newsletterBlock", newsletter);

            CPDataRateUsBlock rateUs = new CPDataRateUsBlock();
            // The rate-us block follows the same order. It sits at 420,-130, below the newsletter
            // at 420,100.
            Block(rateUs, "CPAboutUsRateUs", content.transform, new Vector2(420f, -130f), "rateUsButtonText");
            rateUs.rateUsTitle = Label("CPAboutUsRateUsTitle", rateUs.BlockObject.transform, new Vector2(0f, 80f), new Vector2(400f, 50f), string.Empty, "rateUsTitle");
            rateUs.rateDescription = Label("CPAboutUsRateUsDescription", rateUs.BlockObject.transform, new Vector2(0f, 20f), new Vector2(400f, 60f), string.Empty, "rateUsDescription");
            SceneKit.Set(data, "rateUsBlock", rateUs);

            // The footer runs along the bottom, 80 high at y -320. Its Image serves as
            // footerBGColor.
            GameObject footer = Panel("CPAboutUsFooter", content.transform, new Vector2(0f, -320f), new Vector2(1280f, 80f), false);
            SceneKit.Set(data, "footer", new CPAbaoutUSFooterVisual
            {
                footerBGColor = footer.GetComponent<Image>(),
                footerText = Label("CPAboutUsFooterText", footer.transform, Vector2.zero, new Vector2(800f, 60f), string.Empty, "footerText"),
            });
            SceneKit.Set(data, "informationCommitText", Label("CPAboutUsCommit", content.transform, new Vector2(400f, -280f), new Vector2(400f, 30f), string.Empty, null));

            // The X button closes the page through the manager's OnCloseModule.
            PressButton("CPAboutUsClose", content.transform, CloseButtonPosition, "X", null, aboutUs.OnCloseModule);
            // The page is handed over as aboutUsPage and then hidden, so it exists but starts out
            // of sight.
            SceneKit.Set(aboutUs, "aboutUsPage", page.gameObject);
            page.gameObject.SetActive(false);
        }

        [Scene("CpSettings", 9)]
        public static void BuildSettings()
        {
            // The settings module takes no extra types, so its button canvas holds only the button
            // built here.
            GameObject root = Module("CPSettingsModule", typeof(CPSettingsModule));
            CPSettingsModule settings = root.GetComponent<CPSettingsModule>();
            // This button is made with UiNode and OnPointer rather than ModuleButton. So it gets
            // no Animator, and the module's CPAnimationModule gets no animatorsList here.
            GameObject button = SceneKit.UiNode("CPSettingsButton", ModuleCanvas(root), new Vector2(-420f, -280f), ButtonSize, true);
            Label("CPSettingsButtonText", button.transform, Vector2.zero, ButtonSize, "Settings", "settingsTitle", true);
            SceneKit.OnPointer(button, EventTriggerType.PointerClick, settings.OnOpenModule);

            // The settings UI lives on its own root object outside the module, with the window
            // canvas under it at PageOrder.
            CPSettingsUIManager manager = SceneKit.Node("CPSettingsUI", null, typeof(CPSettingsUIManager)).GetComponent<CPSettingsUIManager>();
            Canvas window = SceneKit.UiCanvas("CPSettingsWindow", manager.transform, PageOrder);
            Transform background = Panel("CPSettingsBackground", window.transform, Vector2.zero, ScreenSize, true).transform;
            Label("CPSettingsTitle", background, new Vector2(0f, 250f), new Vector2(600f, 80f), "Settings", "settingsTitle", true);
            // Switch returns the "On" mark, so musicOnMark, sfxOnMark and promoOnMark hold the
            // marks, not the toggle buttons.
            SceneKit.Set(manager, "musicOnMark", Switch("CPSettingsMusic", background, 130f, "Music", "settingsMusic", manager.OnMusicTogglePressed));
            SceneKit.Set(manager, "sfxOnMark", Switch("CPSettingsSound", background, 30f, "Sound", "settingsSound", manager.OnSfxTogglePressed));
            // The promo switch sits in its own panel, which the manager gets as promoPanel. The
            // reset button's panel is handed over the same way.
            GameObject promoPanel = Panel("CPSettingsPromoPanel", background, new Vector2(0f, -70f), new Vector2(600f, 90f), false);
            SceneKit.Set(manager, "promoOnMark", Switch("CPSettingsPromo", promoPanel.transform, 0f, "Promotions", "settingsPromotion", manager.OnPromoTogglePressed));
            GameObject resetPanel = Panel("CPSettingsResetPanel", background, new Vector2(0f, -180f), new Vector2(600f, 90f), false);
            PressButton("CPSettingsReset", resetPanel.transform, Vector2.zero, "Reset game", "settingsResetGame", manager.OnResetPressed);

            // The yes/no question, 700 by 400, covers the middle of the window and takes touches
            // there. It starts hidden.
            GameObject question = Panel("CPSettingsResetQuestion", background, Vector2.zero, new Vector2(700f, 400f), true);
            Label("CPSettingsResetQuestionText", question.transform, new Vector2(0f, 80f), new Vector2(600f, 100f), "Delete all progress of this game?", "settingsResetGameQuestion", true);
            PressButton("CPSettingsResetYes", question.transform, new Vector2(-150f, -100f), "Yes", "yes", manager.OnResetConfirmPressed);
            PressButton("CPSettingsResetNo", question.transform, new Vector2(150f, -100f), "No", "no", manager.OnResetCancelPressed);
            question.SetActive(false);
            PressButton("CPSettingsClose", background, CloseButtonPosition, "X", null, settings.OnCloseModule);

            SceneKit.Set(manager, "window", window.gameObject);
            SceneKit.Set(manager, "promoPanel", promoPanel);
            SceneKit.Set(manager, "resetPanel", resetPanel);
            SceneKit.Set(manager, "resetQuestion", question);
            // The window is hidden only after all its references are set.
            window.gameObject.SetActive(false);
        }

        #endregion scenes

        #region parts

        /// <summary>
        /// A module's object (with its orientation selector and animation module) and its one layout: a
        /// canvas of the title's buttons carrying the module's data manager, when it has one.
        /// </summary>
        private static GameObject Module(string name, Type module, params Type[] components)
        {
            // The root gets the module's own type and a CPAnimationModule.
            GameObject root = SceneKit.Node(name, null, module, typeof(CPAnimationModule));
            // "CPNewsModule" becomes "CPNewsCanvas". This canvas must be the root's first child,
            // because ModuleCanvas reads GetChild(0), so nothing may be parented under the root
            // before it.
            Canvas canvas = SceneKit.UiCanvas(name.Replace("Module", "Canvas"), root.transform, ButtonsOrder);
            foreach (Type type in components)
            {
                // Types deriving from CPUniWebView go on the root, and every other type goes on
                // the canvas.
                GameObject holder = typeof(CPUniWebView).IsAssignableFrom(type) ? root : canvas.gameObject;
                holder.AddComponent(type);
            }

            // The root must carry a CPModuleOrientationSelector, or Set is handed null. Its
            // landscapeCanvas is the button canvas, and no portrait canvas is made.
            SceneKit.Set(root.GetComponent<CPModuleOrientationSelector>(), "landscapeCanvas", canvas);
            return root;
        }

        /// <summary>
        /// A module's button on the title, with the animator its module's animations play on.
        /// </summary>
        private static GameObject ModuleButton(GameObject module, string name, Vector2 position, string animatorController, Action onPress)
        {
            GameObject button = SceneKit.UiNode(name, ModuleCanvas(module), position, ButtonSize, true);
            SceneKit.OnPointer(button, EventTriggerType.PointerClick, onPress);
            // The Animator gets an empty controller carrying the given name. The module's
            // animatorsList is replaced by a one-element list holding this animator.
            Animator animator = button.AddComponent<Animator>();
            animator.runtimeAnimatorController = new RuntimeAnimatorController();
            animator.runtimeAnimatorController.name = animatorController;
            SceneKit.Set(module.GetComponent<CPAnimationModule>(), "animatorsList", new List<Animator> { animator });
            return button;
        }

        /// <summary>
        /// The frame a web page shows in: it covers the screen as the web view does, with the close button.
        /// </summary>
        private static GameObject PageFrame(GameObject module, string name, string closeName, Action onClose)
        {
            // The frame is a PageOrder canvas under the module root, added after the button
            // canvas. It covers the screen with a touch-taking background and starts hidden. The
            // returned object becomes the web view's pageFrame.
            Canvas frame = SceneKit.UiCanvas(name, module.transform, PageOrder);
            GameObject background = Panel(name + "Background", frame.transform, Vector2.zero, ScreenSize, true);
            PressButton(closeName, background.transform, CloseButtonPosition, "X", null, onClose);
            frame.gameObject.SetActive(false);
            return frame.gameObject;
        }

        /// <summary>
        /// An optional about-us block: hidden until the data asks for it.
        /// </summary>
        private static void Block(CPAbaoutUSBlockVisual block, string name, Transform parent, Vector2 position, string buttonTextKey)
        {
            // Each block is a 400 by 220 panel whose own Image serves as bgImage.
            block.BlockObject = Panel(name, parent, position, new Vector2(400f, 220f), false);
            block.bgImage = block.BlockObject.GetComponent<Image>();
            block.frontImage = Panel(name + "Image", block.BlockObject.transform, new Vector2(-150f, 0f), new Vector2(80f, 80f), false).GetComponent<Image>();
            // The button panel is not a raycast target, so it takes no touches itself. Only its
            // colour and text are handed over.
            GameObject button = Panel(name + "Button", block.BlockObject.transform, new Vector2(0f, -70f), new Vector2(200f, 60f), false);
            block.buttonColor = button.GetComponent<Image>();
            block.buttonText = Label(name + "ButtonText", button.transform, Vector2.zero, new Vector2(200f, 60f), string.Empty, buttonTextKey);
            // Blocks are hidden after all their parts are built.
            block.BlockObject.SetActive(false);
        }

        /// <summary>
        /// A switch of the settings window: its button and the mark shown while it is on.
        /// </summary>
        private static GameObject Switch(string name, Transform parent, float y, string text, string textKey, Action onPress)
        {
            // "CPSettingsMusic" yields "CPSettingsMusicToggle" and its mark "CPSettingsMusicOn",
            // which sits 160 to the right of the toggle's centre.
            GameObject toggle = PressButton(name + "Toggle", parent, new Vector2(0f, y), text, textKey, onPress);
            return Panel(name + "On", toggle.transform, new Vector2(160f, 0f), new Vector2(40f, 40f), false);
        }

        /// <summary>
        /// A button with its label (localized when it has a key): small for a sign like "X", else wide.
        /// </summary>
        private static GameObject PressButton(string name, Transform parent, Vector2 position, string text, string textKey, Action onPress)
        {
            // Two characters or fewer give an 80 by 80 square, and anything longer gives a 400 by
            // 80 bar. "X" and "No" are square, "Yes" is wide.
            Vector2 size = text.Length <= 2 ? new Vector2(80f, 80f) : new Vector2(400f, 80f);
            GameObject button = SceneKit.UiNode(name, parent, position, size, true);
            // These button labels are always localized when they have a key.
            Label(name + "_Label", button.transform, Vector2.zero, size, text, textKey, true);
            SceneKit.OnPointer(button, EventTriggerType.PointerClick, onPress);
            return button;
        }

        private static Transform ModuleCanvas(GameObject module)
        {
            // Relies on Module having made the button canvas the root's first child.
            return module.transform.GetChild(0);
        }

        private static GameObject Panel(string name, Transform parent, Vector2 position, Vector2 size, bool raycastTarget, params Type[] components)
        {
            return SceneKit.UiNode(name, parent, position, size, raycastTarget, components);
        }

        /// <summary>
        /// A text; with a key it is localized from the cross-promotion's table while no backend data is
        /// in (always, when alwaysLocalized).
        /// </summary>
        private static Text Label(string name, Transform parent, Vector2 position, Vector2 size, string text, string textKey, bool alwaysLocalized = false)
        {
            Text label = SceneKit.UiText(name, parent, position, size);
            // The given text stays when there is no key, and is the starting text when there is
            // one.
            label.text = text;
            if (textKey != null)
            {
                DPBaseLanguageTextSnippetCrossPromotion snippet = label.gameObject.AddComponent<DPBaseLanguageTextSnippetCrossPromotion>();
                snippet.textKey = textKey;
                snippet.alwaysLocalized = alwaysLocalized;
            }

            return label;
        }

        #endregion parts

        #region loading overlay

        /// <summary>
        /// The web page's loading overlay, which the game loads from Resources: a landscape and a portrait
        /// layout, the spinner, the connection problem popup and the home button that leaves.
        /// </summary>
        private static GameObject LoadingOverlayPrefab()
        {
            // The overlay is built once as a prefab, with the loading canvas at OverlayOrder and a
            // full-screen background that takes touches. The spinner, popup and home button sit on
            // that background.
            GameObject prefab = StandInPlayer.NewPrefab("CPWebViewLoadingOverlay");
            CPWebViewLoadingOverlay overlay = prefab.AddComponent<CPWebViewLoadingOverlay>();
            Canvas landscape = SceneKit.UiCanvas("CPLoadingLandscape", prefab.transform, OverlayOrder);
            Transform background = Panel("CPLoadingBackground", landscape.transform, Vector2.zero, ScreenSize, true).transform;
            GameObject spinner = Panel("CPLoadingSpinner", background, Vector2.zero, ButtonSize, false);
            Label("CPLoadingText", spinner.transform, new Vector2(0f, -100f), new Vector2(400f, 60f), "Loading...", "loading", true);
            GameObject popup = Panel("CPConnectionProblem", background, Vector2.zero, new Vector2(700f, 300f), true);
            Label("CPConnectionProblemText", popup.transform, Vector2.zero, new Vector2(600f, 200f), "No internet connection. Please try again later.", "connectionProblem", true);
            // The home button's press goes through PrefabPress, which names the overlay and
            // HomeButtonLogic, instead of through an EventTrigger closure.
            GameObject home = Panel("CPLoadingHome", background, CloseButtonPosition, new Vector2(80f, 80f), true, typeof(PrefabPress));
            Label("CPLoadingHome_Label", home.transform, Vector2.zero, new Vector2(80f, 80f), "X", null);
            home.GetComponent<PrefabPress>().target = overlay;
            home.GetComponent<PrefabPress>().method = "HomeButtonLogic";
            Canvas portrait = SceneKit.UiCanvas("CPLoadingPortrait", prefab.transform, OverlayOrder);
            portrait.gameObject.SetActive(false);

            // landscape and loadingCanvas are the same object. portrait is an empty canvas that
            // starts hidden.
            SceneKit.Set(overlay, "landscape", landscape.gameObject);
            SceneKit.Set(overlay, "portrait", portrait.gameObject);
            SceneKit.Set(overlay, "loadingCanvas", landscape.gameObject);
            SceneKit.Set(overlay, "popUpPanel", popup);
            SceneKit.Set(overlay, "loadingSprite", spinner);
            return prefab;
        }

        /// <summary>
        /// A prefab button's press as Unity keeps it (the onClick's target and method name), so that
        /// Instantiate points the copy's press at the copied component.
        /// </summary>
        public sealed class PrefabPress : MonoBehaviour, IPointerClickHandler
        {
            /// <summary>
            /// The component whose method a press calls.
            /// </summary>
            public MonoBehaviour target;
            public string method;

            public void OnPointerClick(PointerEventData eventData)
            {
                // Looks up a public method with that name and no parameters on target's runtime
                // class, then invokes it. method must name such a method.
                this.target.GetType().GetMethod(this.method, Type.EmptyTypes).Invoke(this.target, null);
            }
        }

        #endregion loading overlay
    }
}
