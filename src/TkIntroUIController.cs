/*
 * Drives the intro screen's flow from the start button to the game. Pressing start while the
 * tutorial is unfinished goes straight to OnReadyToStartGame. Otherwise the intro camera moves to
 * map selection, and the map selection controller is told once the camera arrives. The map
 * controller's back button sends the camera to the center, and the start button returns with input
 * on when that move completes. Picking a map also raises OnReadyToStartGame, and the store UI
 * hides or shows the start button. Initialise wires every handler, so it must run before any of
 * this.
 */
using UnityEngine;


public class TkIntroUIController : MonoBehaviour
{
    public System.Action OnReadyToStartGame;

    [SerializeField]
    private TkMapSelectionController mapSelectionController = null;
    [SerializeField]
    private TKUIBasicButton startButton = null;


    /// <summary>
    /// Set by Initialise and read again in OnDestroy to remove the two camera handlers.
    /// </summary>
    private TkIntroCamera introSceneCamera = null;
    

// Use this for initialization
public void Initialise(TkIntroCamera introCamera)
    {
        if (gameObject.activeInHierarchy == false)
        {
            gameObject.SetActive(true);
        }

        introSceneCamera = introCamera;
        introSceneCamera.OnMoveToMapSelectionComplete += OnMoveToMapSelectionComplete;
        introSceneCamera.OnMoveToCenterComplete += OnMoveToCenterComplete;

        InitialiseStartButton();

        mapSelectionController.Initialise();
        mapSelectionController.BackButtonPressed += GoToSplashScreenCenter;
        mapSelectionController.OnMapSelected += GoToGameScene;
    }
    private void OnDestroy()
    {
        startButton.OnButtonPressed -= StartGame;
        introSceneCamera.OnMoveToMapSelectionComplete -= OnMoveToMapSelectionComplete;
        introSceneCamera.OnMoveToCenterComplete -= OnMoveToCenterComplete;

        mapSelectionController.BackButtonPressed -= GoToSplashScreenCenter;
        mapSelectionController.OnMapSelected -= GoToGameScene;
        // TKIAPListener.OnToggleStoreUI is static, so without this removal the static event would
        // keep calling into this destroyed instance.
        TKIAPListener.OnToggleStoreUI -= OnToggleStoreUI;
    }


    //Button Action
    private void StartGame()
    {
        if (TkDataManager.Instance.IsTutorialCompleted == false)
        {
            GoToGameScene();
        }
        else
        {
            GoToMapSelection();
        }

        // Runs in both branches, so the start button disappears instantly whether the game starts
        // or map selection opens.
        HideStartButton();
    }
    private void HideStartButton()
    {
        startButton.HideObjectInstantly(null, true);
    }
    private void GoToGameScene()
    {
        if (OnReadyToStartGame != null)
        {
            OnReadyToStartGame();
        }
    }
    private void GoToMapSelection()
    {
        // Input is turned off for the camera move; OnMoveToCenterComplete is where it is turned
        // back on.
        startButton.ToggleInput(false);

        introSceneCamera.MoveToMapSelection();
        mapSelectionController.ShowMapSelection();
    }
    private void OnMoveToMapSelectionComplete()
    {
        mapSelectionController.OnCameraMovedToMapSelection();
    }
    private void GoToSplashScreenCenter()
    {
        introSceneCamera.MoveToCenter();
    }
    private void OnMoveToCenterComplete()
    {
        startButton.ToggleInput(true);
        ShowStartButton(true);
    }
    //Start Button
    public void ShowStartButton(bool showInstantly)
    {
        if (showInstantly == true)
        {
            startButton.ShowObjectInstantly(null);
        }
        else
        {
            startButton.ShowObject(null);
        }
    }
    public void ToggleStartButtonInput(bool on)
    {
        startButton.ToggleInput(on);
    }
    public void BackToCenterView()
    {
        mapSelectionController.OnBackButtonPressed();
    }

    private void InitialiseStartButton()
    {
        startButton.Initialise();
        startButton.ToggleInput(true);

        startButton.OnButtonPressed += StartGame;

        TKIAPListener.OnToggleStoreUI += OnToggleStoreUI;
    }
    private void OnToggleStoreUI(bool isOpen)
    {
        if (isOpen == true)
        {
            HideStartButton();
        }
        else
        {
            ShowStartButton(true);
        }
    }
}
