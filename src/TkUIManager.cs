/*
 * Scene singleton for the main game UI. Initialise claims the static instance for the first
 * caller, caches the child sound helper and canvas, and initialises every serialized list and
 * widget. It sets up the mask only while the tutorial is unfinished, then fires
 * OnUIManagerInitialised. The lookup methods scan the serialized lists linearly and return the
 * first match or null. OnDestroy clears both the instance and the static event, so listeners from
 * a destroyed scene do not linger.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TkUIManager : MonoBehaviour, ITkMainGameComponent
{
    /// <summary>
    /// Static, so subscribers can attach before any instance exists; it is reset to null when the
    /// registered instance is destroyed.
    /// </summary>
    public static Action OnUIManagerInitialised;

    private static TkUIManager _instance;

    [SerializeField] private UIObjectList mainUIButtons;
    [SerializeField] private UIObjectList vehicleSelectionButtons;
    [SerializeField] private UIObjectList vehicleUIPanels;
    [SerializeField] private TKUIVehicleSelectionPanel vehicleSelectionPanel;
    [SerializeField] private TkTutorialScreen tutorialScreen;
    [SerializeField] private TkUIHintFinger hintFinger;
    [SerializeField] private TkMainUIMask uiMask;
    [SerializeField] private Transform parentAfterMask;
    [SerializeField] private Camera uiCamera;
    [SerializeField] private TkTutorialTruckBubble truckBubble;
    [SerializeField] private Transform fireworksTransform;

    private TkUISoundHelper uiSoundHelper;
    private Canvas uiCanvas;

    public static TkUIManager Instance
    {
        get
        {
            return _instance;
        }
    }

    public TKUIVehicleSelectionPanel VehicleSelectionPanel
    {
        get
        {
            return vehicleSelectionPanel;
        }
    }

    public TkUISoundHelper SoundHelper
    {
        get
        {
            return uiSoundHelper;
        }
    }

    public TkTutorialScreen TutorialScreen
    {
        get
        {
            return tutorialScreen;
        }
    }

    public TkUIHintFinger HintFinger
    {
        get
        {
            return hintFinger;
        }
    }

    public TkMainUIMask UiMask
    {
        get
        {
            return uiMask;
        }
    }

    public Transform ParentAfterMask
    {
        get
        {
            return parentAfterMask;
        }
    }

    public Camera UICamera
    {
        get
        {
            return uiCamera;
        }
    }

    public TkTutorialTruckBubble TruckBubble
    {
        get
        {
            return truckBubble;
        }
    }

    public Transform FireworksTransform
    {
        get
        {
            return fireworksTransform;
        }
    }

    /// <summary>
    /// Only the first manager to call this becomes the instance; a later manager that calls it does
    /// nothing and leaves its own widgets uninitialised.
    /// </summary>
    public void Initialise()
    {
        if (_instance == null)
        {
            _instance = this;
            uiSoundHelper = this.GetComponentInChildren<TkUISoundHelper>();
            uiCanvas = this.GetComponentInChildren<Canvas>();

            // The sound helper is optional, but every other serialized reference below is used
            // without a check and must be assigned.
            if (uiSoundHelper != null)
            {
                uiSoundHelper.Initialise();
            }

            mainUIButtons.Initialise();
            tutorialScreen.Initialise();
            vehicleSelectionButtons.Initialise();
            vehicleUIPanels.Initialise();

            vehicleSelectionPanel.Initialise();
            hintFinger.Initialise();
            // Depends on uiCanvas, so a Canvas must exist among this object's children.
            truckBubble.Initialise(uiCamera, uiCanvas.transform as RectTransform);

            // The mask is set up only for players who have not finished the tutorial.
            if (TkDataManager.Instance.IsTutorialCompleted == false)
            {
                uiMask.Initialise(uiCamera);
            }

            if (OnUIManagerInitialised != null)
            {
                OnUIManagerInitialised();
            }
        }
    }

    /// <summary>
    /// Only the registered instance clears the statics, so destroying a duplicate leaves the live
    /// manager's state in place.
    /// </summary>
    private void OnDestroy()
    {
        if (_instance == this)
        {
            OnUIManagerInitialised = null;
            _instance = null;
        }
    }

    /// <summary>
    /// Converts the centre of the camera's pixel rect from screen to world space; the implicit
    /// conversion to Vector2 drops z.
    /// </summary>
    public Vector2 GetUICenterPoint()
    {
        return uiCamera.ScreenToWorldPoint(uiCamera.pixelRect.center);
    }

    /// <summary>
    /// Copies the list's elements into a new array, so changing the returned array leaves the
    /// serialized list untouched.
    /// </summary>
    public TkUISwitchVehicleButton[] GetAllSwitchVehicleButtons()
    {
        TkUISwitchVehicleButton[] buttons = new TkUISwitchVehicleButton[vehicleSelectionButtons.UIObjects.Length];
        vehicleSelectionButtons.UIObjects.CopyTo(buttons, 0);
        return buttons;
    }

    /// <summary>
    /// Linear scan that returns the first button of the given type, or null if none matches; every
    /// entry must be a TkMainUIButton or the cast throws.
    /// </summary>
    public TkMainUIButton GetMainUIButton(TkMainUIButtonType buttonType)
    {
        TkMainUIButton buttonToReturn = null;
        TkMainUIButton checkButton;

        foreach (TkUIObject item in mainUIButtons.UIObjects)
        {
            checkButton = (TkMainUIButton)item;

            if (checkButton.ButtonType == buttonType)
            {
                buttonToReturn = checkButton;
                break;
            }
        }

        return buttonToReturn;
    }

    /// <summary>
    /// Same scan as GetMainUIButton, matched on target vehicle; every entry must be a
    /// TkUISwitchVehicleButton.
    /// </summary>
    public TkUISwitchVehicleButton GetSwitchVehicleButton(TkVehicleType vehicleTarget)
    {
        TkUISwitchVehicleButton buttonToReturn = null;
        TkUISwitchVehicleButton checkButton;

        foreach (TkUIObject item in vehicleSelectionButtons.UIObjects)
        {
            checkButton = (TkUISwitchVehicleButton)item;

            if (checkButton.GetTargetVehicle == vehicleTarget)
            {
                buttonToReturn = checkButton;
                break;
            }
        }

        return buttonToReturn;
    }

    /// <summary>
    /// Same scan over the vehicle panels; returns null when no panel targets that vehicle.
    /// </summary>
    public TkUIPanel GetVehicleUIPanel(TkVehicleType vehicleTarget)
    {
        TkUIPanel panelToReturn = null;
        TkUIPanel checkPanel;

        foreach (TkUIObject item in vehicleUIPanels.UIObjects)
        {
            checkPanel = (TkUIPanel)item;

            if (checkPanel.GetTargetVehicle == vehicleTarget)
            {
                panelToReturn = checkPanel;
                break;
            }
        }

        return panelToReturn;
    }

    /// <summary>
    /// Requires the Back entry to be a TkMainUIBackButton, because the as-cast result is used
    /// without a null check.
    /// </summary>
    public void MoveInUI()
    {
        TkMainUIBackButton backButton = GetMainUIButton(TkMainUIButtonType.Back) as TkMainUIBackButton;
        backButton.ShowObject();

        vehicleSelectionPanel.ShowObject();
    }

    /// <summary>
    /// Shows the selection panel at once in tutorial mode, turns its input off in the show
    /// callback, and then asks the mask to close every mask with 0.5f.
    /// </summary>
    public void SetupForTutorial()
    {
        vehicleSelectionPanel.ToggleTutorialMode(true);
        vehicleSelectionPanel.ShowObjectInstantly(() =>
        {
            vehicleSelectionPanel.ToggleInput(false);
        });

        uiMask.CloseAllMask(null, 0.5f);
    }
}
