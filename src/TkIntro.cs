/*
 * Drives the intro scene. On Awake the first instance sets quality and frame rate, wires the
 * camera, UI and splash components, subscribes to framework events and launches the framework
 * modules. When the modules report launch, it plays the splash animation once per app run, kept in
 * a static flag, or goes straight to showing cross-promotion and the starter purchase UI. Camera
 * callbacks keep two flags for whether the view is at the center or moving there; these decide
 * what Escape does and whether the IAP-ready callback may show the starter UI. Pressing start
 * hides those overlays and loads the GameMap scene.
 */
using UnityEngine;
using DRATEREX.Starter2;
using DRATEREX.IAP;
using DRATEREX.Base;
using ZenvoRix;
using DRATEREX.Base.GameSettings;
using DRATEREX.Base.Language;
using DRATEREX.CrossPromotion;

public class TkIntro : MonoBehaviour
{
    public TkSoundHelper SoundHelper
    {
        get
        {
            return introSoundHelper;
        }
    }

    #region Properties
    public static TkIntro Instance
    {
        get
        {
            return _instance;
        }
    }
    #endregion

    #region variables
    /// <summary>
    /// Static, so it survives scene reloads within one app run; only the first launch callback
    /// plays the splash animation.
    /// </summary>
    private static bool hasPlayedIntroAnimation;

    [SerializeField]
    private TkIntroCamera introCamera;
    [SerializeField]
    private TkIntroUIController uiController;
    [SerializeField]
    private TkGlobalSoundManager globalSoundManager;
    [SerializeField]
    private TkLogoManager logoManager;
    [SerializeField]
    private TkSoundHelper introSoundHelper;
    [SerializeField]
    private TkSplashAnimationManager splashAnimation;

    /// <summary>
    /// Starts true because the scene opens on the center view; it is cleared when the camera heads
    /// to map selection.
    /// </summary>
    private bool isOnViewingCenter = true;
    private bool isMovingToCenter;
    private static TkIntro _instance;
    #endregion


    void Awake()
    {
        // Only the first instance initialises; a later duplicate leaves the singleton alone and
        // skips all setup.
        if(_instance == null)
        {
            _instance = this;
            SetGameQuality();
            Application.targetFrameRate = 60;
            Application.backgroundLoadingPriority = ThreadPriority.Low;
            InitilizeScene();
            // Subscribed before LaunchUtilitiesAndModules below, so the handler is already
            // attached if the launch raises the event.
            DPBase.Instance.OnUtilitiesAndModulesLaunched += OnUtilitiesAndModulesLaunched;
            DPGameSettingsController.OnSettingsGameResetProgress += new UnityEngine.Events.UnityAction(OnSettingsGameResetProgress);
            DPGameSettingsController.EnableUIPanel("resetgame");
            DPGameSettingsController.EnableUIPanel("ads");
            DPBase.Instance.LaunchUtilitiesAndModules();
            InitialiseGlobalSound();

            TkMainUIMask.ConvertCoordinate = true;

            TkIAPHelper.Instance.OnIAPSetupFinished += OnIAPSetupCompleted;
        }
    }

    /// <summary>
    /// Detaches the framework, loader, IAP and scene-component handlers and clears the singleton so
    /// a later scene load can register a new instance.
    /// </summary>
    void OnDestroy()
    {
        DPBase.Instance.OnUtilitiesAndModulesLaunched -= OnUtilitiesAndModulesLaunched;
        Loader.OnLoadAnimationOutComplete -= OnLoadAnimationOutComplete;
        DPGameSettingsController.OnSettingsGameResetProgress -= OnSettingsGameResetProgress;
        splashAnimation.OnSplashAnimationDone -= OnSplashAnimationDone;
        introCamera.OnMoveToCenterComplete -= OnViewingCenter;
        introCamera.OnMovingToMapSelection -= OnMovingToMapSelection;
        uiController.OnReadyToStartGame -= OnReadyToStartGame;
        TkIAPHelper.Instance.OnIAPSetupFinished -= OnIAPSetupCompleted;
        _instance = null;
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // At the center view or heading to it, Escape quits, but only when no framework screen
            // is shown and no scene is loading; from map selection it returns to the center
            // instead.
            if(isOnViewingCenter == true || isMovingToCenter)
            {
                if(DPBase.IsOnScreen == false && Loader.IsLoading() == false)
                {
                    Application.Quit();
                }
            }
            else
            {
                uiController.BackToCenterView();
            }
        }
    }

    #region Starting Intro Animation
    private void StartSplashScreenAnimation()
    {
        splashAnimation.OnSplashAnimationDone += OnSplashAnimationDone;
        splashAnimation.PlaySplashScreenAnimation();
    }

    private void OnSplashAnimationDone()
    {
        //start intro animation
        uiController.ShowStartButton(false);
        StartAnimatingFrameworkElements();
    }
    #endregion

    #region Initial Setup
    private void OnUtilitiesAndModulesLaunched()
    {
        // Dismisses whichever loading front end is up before any animation starts.
        ReleaseDpStarter();
        //Intro scene have not been animated in yet
        if (hasPlayedIntroAnimation == false)
        {
            StartSplashScreenAnimation();
            hasPlayedIntroAnimation = true;
        }
        else
        {
            StartAnimatingFrameworkElements();
        }
    }

    private void ReleaseDpStarter()
    {
        // Mirrors InitilizeScene's branches: the starter screen is released if present, otherwise
        // a running loader animates out.
        if (DPStarter.IsPresent)
        {
            DPStarter.Instance.Release();
        }
        else if (Loader.IsLoading())
        {
            Loader.AnimateOut();
        }

        IAP.ToggleLog(true);
    }

    private void InitilizeScene()
    {
        InitializeSceneElemenets();

        if (DPStarter.IsPresent)
        {
            InitializeFirstRunElemenets();
        }
        else if (Loader.IsLoading())
        {
            // Arriving through the loader skips the splash and shows the start button at once,
            // with input off until OnLoadAnimationOutComplete turns it back on.
            ShowIntroImmediately();
            Loader.OnLoadAnimationOutComplete += OnLoadAnimationOutComplete;
        }
        else
        {
            InitializeFirstRunElemenets();
        }
    }

    private void OnLoadAnimationOutComplete(Loader loader)
    {
        // Pairs with ShowIntroImmediately, which disabled start button input.
        uiController.ToggleStartButtonInput(true);
    }

    private void InitializeFirstRunElemenets()
    {
    }

    private void InitializeSceneElemenets()
    {
        logoManager.UpdateLogoMaterial();

        introCamera.OnMoveToCenterComplete += OnViewingCenter;
        introCamera.OnMovingToMapSelection += OnMovingToMapSelection;
        introCamera.OnMovingToCenter += OnMovingToCenter;
        introSoundHelper.Initialise();
        uiController.Initialise(introCamera);
        uiController.OnReadyToStartGame += OnReadyToStartGame;
        splashAnimation.Initialise();
    }

    /// <summary>
    /// Makes sure a global sound manager exists before playing music; the music call assumes
    /// Initialise leaves Instance set.
    /// </summary>
    private void InitialiseGlobalSound()
    {
        if(TkGlobalSoundManager.Instance == null)
        {
            //Slow device, first time create global sound
            globalSoundManager.Initialise();
        }

        TkGlobalSoundManager.Instance.PlayMusic("BackgroundMusicNormal");
    }

    private void StartAnimatingFrameworkElements()
    {
        CPController.AnimateCrossPromotionIn();
        TkIAPHelper.Instance.ShowStarterUI();
    }
    #endregion

    #region Extra
    private void ShowIntroImmediately()
    {
        splashAnimation.SpeedAnimationToEnd();
        uiController.ShowStartButton(true);
        uiController.ToggleStartButtonInput(false);
    }

    private void OnSettingsGameResetProgress()
    {
        TkDataManager.Instance.ClearData();
    }

    #region Intro Scene Element Callback
    /// <summary>
    /// On reaching the center it clears the moving flag and shows promotion and starter UI;
    /// OnMovingToMapSelection does the reverse.
    /// </summary>
    private void OnViewingCenter()
    {
        isMovingToCenter = false;
        isOnViewingCenter = true;
        CPController.AnimateCrossPromotionIn();
        TkIAPHelper.Instance.ShowStarterUI();
    }

    private void OnMovingToCenter()
    {
        isMovingToCenter = true;

    }

    private void OnMovingToMapSelection()
    {
        isMovingToCenter = false;
        isOnViewingCenter = false;
        CPController.AnimateCrossPromotionOut();
        TkIAPHelper.Instance.HidePurchaseButton();
    }

    /// <summary>
    /// Hides the overlays before loading GameMap.
    /// </summary>
    private void OnReadyToStartGame()
    {
        CPController.AnimateCrossPromotionOut();
        TkIAPHelper.Instance.HidePurchaseButton();
        Loader.LoadScene("GameMap");
    }

    /// <summary>
    /// Runs only while no quality has been chosen yet: the helper picks one and it maps to a level
    /// index, e.g. Middle to 3, High to 4 and anything else to 0; true also applies expensive
    /// changes.
    /// </summary>
    private void SetGameQuality()
    {
        if (!QualityHelper.IsQualitySelected)
        {
            QualityHelper.SelectQuality();
            switch (QualityHelper.DeviceQuality)
            {
                case DeviceQualities.High:
                    QualitySettings.SetQualityLevel(4, true);
                    break;
                case DeviceQualities.Middle:
                    QualitySettings.SetQualityLevel(3, true);
                    break;
                default:
                    QualitySettings.SetQualityLevel(0, true);
                    break;
            }
        }
    }


    private void OnIAPSetupCompleted()
    {
        // IAP setup shows the starter UI only at the center view with the idle splash clip
        // playing, so setup finishing during the intro or in map selection shows nothing here.
        if(isOnViewingCenter == false || splashAnimation.IsPlayingIdle() == false)
        {
            return;
        }

        TkIAPHelper.Instance.ShowStarterUI();
    }

    #endregion
    #endregion
}
