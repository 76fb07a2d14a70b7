using DRATEREX.Base;
using ZenvoRix;
using UnityEngine;

/// <summary>
/// holds main references and functionalities of the game
/// </summary>
public class TkGameManager : MonoBehaviour
{
    #region serialize field

    [Header("Main Managers")]
    /// <summary>
    /// reference to ui manager
    /// </summary>
    [SerializeField]
    private TkUIManager uiManager;

    /// <summary>
    /// reference to camera controller
    /// </summary>
    [SerializeField]
    private TkCameraController cameraController;

    [Space(5)]
    [Header("Game Helpers")]
    /// <summary>
    /// reference to capture camera
    /// </summary>
    [SerializeField]
    private TkCaptureCamera captureCamera;

    [SerializeField]
    private TkDestructionSettings destructionSettings;

    [Space(5)]
    [Header("Other Game Managers")]
    /// <summary>
    /// reference to grid manager
    /// </summary>
    [SerializeField]
    private TkGridManager gridManager;

    /// <summary>
    /// reference to environment manager
    /// </summary>
    [SerializeField]
    private TkEnvironmentManager environmentManager;

    /// <summary>
    /// reference to vehicles manager
    /// </summary>
    [SerializeField]
    private TkVehiclesManager vehiclesManager;

    /// <summary>
    /// animals manager
    /// </summary>
    [SerializeField]
    private TkAnimalsManager animalsManager;

    /// <summary>
    /// gate manager
    /// </summary>
    [SerializeField]
    private TkGateManager gateManager;

    /// <summary>
    /// iap objects manager
    /// </summary>
    [SerializeField]
    private TkIAPObjectsManager iapObjectsManager;

    /// <summary>
    /// game flow manager
    /// </summary>
    [SerializeField]
    private TkGameFlowManager gameFlowManager;

    #endregion serialize field

    #region MonoBehavior

    /// <summary>
    /// Unity awake functionality
    /// </summary>
    private void Awake()
    {
        SetUpMapInfo();
        Initialise();

        // When a loader is up it animates out; otherwise its completion handler is called
        // directly.
        if (ZenvoRix.Loader.IsLoading())
        {
            ZenvoRix.Loader.OnLoadAnimationOutComplete += Loader_OnLoadAnimationOutComplete;
            ZenvoRix.Loader.AnimateOut();
        }
        else
        {
            Loader_OnLoadAnimationOutComplete(null);
        }
    }

    /// <summary>
    /// when clean up
    /// </summary>
    private void OnDestroy()
    {
        // clean event handlers
        ZenvoRix.Loader.OnLoadAnimationOutComplete -= Loader_OnLoadAnimationOutComplete;
    }

    /// <summary>
    /// Unity Update callback
    /// </summary>
    private void Update()
    {
        // Escape acts as back only when no DPBase screen is showing and the tutorial is done.
        if (!DPBase.IsOnScreen && Input.GetKeyDown(KeyCode.Escape) && TkDataManager.Instance.IsTutorialCompleted == true)
        {
            TkMainUIBackButton backBtn = TkUIManager.Instance.GetMainUIButton(TkMainUIButtonType.Back) as TkMainUIBackButton;
            backBtn.PressBackButton();
        }
    }

    #endregion MonoBehavior

    #region event handler

    /// <summary>
    /// eventhandler for loader out comelete
    /// </summary>
    private void Loader_OnLoadAnimationOutComplete(global::ZenvoRix.Loader loader)
    {
    }

    #endregion event handler

    #region Initialise

    /// <summary>
    /// initalises game references
    /// </summary>
    private void Initialise()
    {
        // Camera and UI must initialise first; if either is missing, nothing else is set up.
        if (TryInitialiseMainManagers())
        {
            InitialiseGameHelpers();
            InitialiseOtherManagers();
        }
        else
        {
            Debug.LogError("TkGameManager : MAIN MANAGERS NOT INITIALISED, CHECK GAME MANAGER OBJECT IN SCENE.");
        }
    }

    private bool TryInitialiseMainManagers()
    {
        bool success = false;

        // if main managers are okay
        if (InitialiseGameComponent(cameraController) && InitialiseGameComponent(uiManager))
        {
            success = true;
        }

        return success;
    }

    /// <summary>
    /// initialises game helpers
    /// </summary>
    private void InitialiseGameHelpers()
    {
        InitialiseGameComponent(captureCamera);
        InitialiseGameComponent(destructionSettings);
    }

    /// <summary>
    /// initialises others
    /// </summary>
    private void InitialiseOtherManagers()
    {
        // Order matters: the environment comes after vehicles and before animals, and game flow is
        // last so it starts with everything ready.
        InitialiseGameComponent(gridManager);
        InitialiseGameComponent(vehiclesManager);
        InitialiseGameComponent(environmentManager);
        InitialiseGameComponent(animalsManager);
        InitialiseGameComponent(gateManager);
        InitialiseGameComponent(iapObjectsManager);
        InitialiseGameComponent(gameFlowManager);
    }

    /// <summary>
    /// if wasn't set up before set up default map info.
    /// </summary>
    private void SetUpMapInfo()
    {
        if (TkDataManager.Instance.CurrentMapInfo == null)
        {
            TkDataManager.Instance.SetUpDefaultMapInfo();
        }
    }

    /// <summary>
    /// initialises a game component
    /// </summary>
    private bool InitialiseGameComponent(ITkMainGameComponent component)
    {
        bool setup = false;

        // A missing reference is logged and skipped, not thrown.
        if (component != null)
        {
            component.Initialise();
            setup = true;
        }
        else
        {
            Debug.LogError("MISSING COMPONENT IN GAME MANAGER, CHECK GAMEMANAGER IN SCENE!");
        }

        return setup;
    }

    #endregion Initialise
}
