/*
 * Slides a vehicle-selection panel open and closed by tweening its anchored x, and keeps its width
 * at twice that x. Vehicle-switch buttons sit on serialized button points. The active vehicle's
 * button moves onto activeButtonPoint when the panel closes and back to its own point when it
 * opens. An open started by a press schedules a Close after autoCloseDelay, and isMoving blocks
 * presses until a tween completes. Tutorial mode hides the toggle sprite, disables input and opens
 * the panel instantly at a fixed three-button width.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TKUIVehicleSelectionPanel : TkUIPressableObject
{
    #region Editor_Variables
    [SerializeField]
    private RectTransform panelTransform = null;
    [SerializeField]
    private RectTransform buttonSprite = null;
    [SerializeField]
    private RectTransform inputTransform = null;
    [SerializeField]
    private Vector2 inputTransformOpenPos = new Vector2();
    [SerializeField]
    private Vector2 inputTransformOpenedRectSize = new Vector2();
    [SerializeField]
    private Vector2 inputTransformClosedPos = new Vector2();
    [SerializeField]
    private Vector2 inputTransformClosedRectSize = new Vector2();
    [Space(10)]
    [SerializeField]
    private TKUIVehicleSelectionPanelButtonPoint activeButtonPoint = null;
    [SerializeField]
    private VehicleSelectionButtonPredefiendPosition[] tutorialPredefinedPositions = null;
    [SerializeField]
    private TKUIVehicleSelectionPanelButtonPoint[] buttonPoints = null;
    [SerializeField]
    private VehicleSelectionButtonPredefiendPosition[] predefiendButtonPositions = null;
    [SerializeField]
    private float autoCloseDelay = 3.0f;
    [Space(10)]
    [SerializeField]
    private float distanceBetweenPoints = 140.0f;
    [SerializeField]
    private float closedXPos = -100.0f;
    [SerializeField]
    private float minOpenSize = -110.0f;
    [SerializeField]
    private float extraOpenSizePerButton = -70.0f;
    [SerializeField]
    private float buttonMoveSpeedOnPoint = 1.0f;
    [SerializeField]
    private float openCloseSpeed = 0.5f;
    #endregion //Editor_Variables

    #region Private_Variables
    /// <summary>
    /// Fixed button count that sets the panel width in tutorial mode.
    /// </summary>
    private const int numberOfButtonsOnPanelForTutorial = 3;
    /// <summary>
    /// Number of buttons that widen the opened panel. Initialise sets it to zero before the
    /// tutorial is completed, and otherwise to one fewer than the switch buttons.
    /// </summary>
    private int totalButtonsOnPanel = 1;
    private bool isMoving = default(bool);
    private bool isOpened = default(bool);
    private bool tutorialMode = default(bool);
    private IEnumerator autoCloseEnumerator = null;
    private TkUISwitchVehicleButton[] switchVehicleButtons = null;
    private float firstPointXPosition = default(float);
    private TkUISwitchVehicleButton curActiveButton = null;
    #endregion //Private_Variables

    #region Unity_Methods
    public override void Initialise()
    {
        base.Initialise();
        switchVehicleButtons = TkUIManager.Instance.GetAllSwitchVehicleButtons();
        // When the buttons outnumber the points, Initialise stops here, before any button is
        // subscribed or placed.
        if(switchVehicleButtons.Length > buttonPoints.Length)
        {
            Debug.LogError("Not enough points on UI for all vehicle buttons");
            return;
        }
        bool isTutorialCompleted = TkDataManager.Instance.IsTutorialCompleted;
        firstPointXPosition = buttonPoints[0].AnchoredPosition().x;
        for (int i = 0; i < buttonPoints.Length; i++)
        {
            // Example with the first point at 0, spacing 140 and four points: point 1 gets forward
            // x 140 and back x 140 * (4 - 1 - 2) = 140, passed negated as -140. Point 3 gets 420
            // and back x -140, passed as 140.
            float xGoingForward = firstPointXPosition + (distanceBetweenPoints * i);
            float xGoingBack = (distanceBetweenPoints * (buttonPoints.Length - i - 2)) + firstPointXPosition;
            buttonPoints[i].Initialise(xGoingForward, -xGoingBack);
        }
        for (int i = 0; i < switchVehicleButtons.Length; i++)
        {
            switchVehicleButtons[i].OnActivated += OnButtonActivated;
        }
        // Before the tutorial is completed, buttons go to the tutorial layout and are shrunk to
        // zero scale. Afterwards they go to the normal layout.
        if (!isTutorialCompleted)
        {
            SetUpButtonsWithPredefiendPositions(ref tutorialPredefinedPositions, true);
        }
        else
        {
            SetUpPanelButtonsWithPredefiendPositions();
        }
        totalButtonsOnPanel = isTutorialCompleted ? switchVehicleButtons.Length - 1 : 0;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        TkUtils.KillTween(moveTween);
        TkUtils.CancelInvokeHelperEnumerator(autoCloseEnumerator);
        for (int i = 0; i < switchVehicleButtons.Length; i++)
        {
            switchVehicleButtons[i].OnActivated -= OnButtonActivated;
        }
    }
    #endregion //Unity_Methods

    #region Public_Methods
    public void ToggleTutorialMode(bool on)
    {
        // Entering tutorial mode only opens the panel, with no auto-close. Leaving it restores the
        // toggle sprite and input, and rebuilds the normal layout, which also resets
        // totalButtonsOnPanel.
        tutorialMode = on;
        if (on)
        {
            ToggleOpenClosePanelButton(false);
            ToggleInput(false);
            OpenInstantly(numberOfButtonsOnPanelForTutorial, false);
            return;
        }
        ToggleOpenClosePanelButton(true);
        ToggleInput(true);
        SetUpPanelButtonsWithPredefiendPositions();
    }

    protected override void OnPressedAction()
    {
        if (isMoving)
        {
            return;
        }
        // A press cancels the pending auto-close, so a manual close or reopen is not followed by a
        // stale Close.
        TkUtils.CancelInvokeHelperEnumerator(autoCloseEnumerator);
        if (isOpened)
        {
            Close();
        }
        else
        {
            Open();
        }
        isMoving = true;
    }

    public void OpenInstantly(float openedSizeModifier, bool autoClosePanel)
    {
        TkUtils.KillTween(moveTween);
        // Input is blocked and the input area is set to its closed-state rectangle, as in Open.
        // OnOpenComplete then runs at once to restore input and mark the panel opened.
        ToggleVehicleSelectionButtonsInput(false);
        ChangeInputTransformPosAndSize(inputTransformClosedPos, inputTransformClosedRectSize);
        // The modifier replaces totalButtonsOnPanel. For example, a modifier of 2 with the
        // defaults gives -110 + 2 * -70 = -250, which makes a 500-wide panel.
        float xPos = minOpenSize + (openedSizeModifier * extraOpenSizePerButton);
        Vector2 panelPos = new Vector2(xPos, panelTransform.anchoredPosition.y);
        panelTransform.anchoredPosition = panelPos;
        UpdatePanelWidth();
        OnOpenComplete(autoClosePanel);
    }

    public void Open()
    {
        TkUtils.KillTween(moveTween);
        ToggleVehicleSelectionButtonsInput(false);
        ChangeInputTransformPosAndSize(inputTransformClosedPos, inputTransformClosedRectSize);
        isMoving = true;
        if (curActiveButton != null)
        {
            // The active button returns to its own point's open position by anchored position,
            // over buttonMoveSpeedOnPoint seconds, while the panel slides.
            curActiveButton.ResetToDefaultPanelPoint(buttonMoveSpeedOnPoint, true, true);
        }
        // Opening target: with totalButtonsOnPanel 3 and the defaults, 3 * -70 + -110 = -320. Each
        // tween update resizes the panel, ending at 640 wide.
        float xTargetPos = (totalButtonsOnPanel * extraOpenSizePerButton) + minOpenSize;
        moveTween = panelTransform.DOAnchorPosX(xTargetPos, openCloseSpeed).
            OnUpdate(() => { UpdatePanelWidth(); }).
            OnComplete(() => { OnOpenComplete(true); });
    }

    public void Close()
    {
        TkUtils.KillTween(moveTween);
        ToggleVehicleSelectionButtonsInput(false);
        isMoving = true;
        if (curActiveButton != null)
        {
            // The active button is reparented to activeButtonPoint and tweened there in world
            // space while the panel slides to closedXPos.
            curActiveButton.AddToPanelPoint(activeButtonPoint, true, buttonMoveSpeedOnPoint, true);
        }
        moveTween = panelTransform.DOAnchorPosX(closedXPos, openCloseSpeed).
            OnUpdate(() => { UpdatePanelWidth(); }).
            OnComplete(() => { OnCloseComplete(); });
    }
    #endregion //Public_Methods

    #region Private_Methods
    private void ToggleOpenClosePanelButton(bool on)
    {
        buttonSprite.gameObject.SetActive(on);
    }

    private void OnOpenComplete(bool autoClose)
    {
        ToggleVehicleSelectionButtonsInput(true);
        isMoving = false;
        isOpened = true;
        // The toggle sprite has normal scale when open and is mirrored on x when closed.
        buttonSprite.localScale = Vector3.one;
        if (autoClose)
        {
            Debug.Log("RUNNING AUTOCLOSE ENUMERATOR 2");
            autoCloseEnumerator = InvokeHelper.Invoke(() => Close(), autoCloseDelay);
        }
    }

    private void OnCloseComplete()
    {
        ToggleVehicleSelectionButtonsInput(true);
        isMoving = false;
        isOpened = false;
        Vector3 targetScale = Vector3.one;
        targetScale.x = -1.0f;
        buttonSprite.localScale = targetScale;
        // After a close, the input rectangle switches to the inputTransformOpenPos values. Open
        // and OpenInstantly both set it back to the closed values.
        ChangeInputTransformPosAndSize(inputTransformOpenPos, inputTransformOpenedRectSize);
    }

    private void UpdatePanelWidth()
    {
        // The width is twice the absolute anchored x, with the height kept. For example, x = -100
        // gives 200 wide and x = -320 gives 640.
        Vector2 newSize = new Vector2(Mathf.Abs(panelTransform.anchoredPosition.x * 2.0f), panelTransform.rect.height);
        panelTransform.sizeDelta = newSize;
    }

    private void ChangeInputTransformPosAndSize(Vector2 pos, Vector2 rectSize)
    {
        inputTransform.anchoredPosition = pos;
        inputTransform.sizeDelta = rectSize;
    }

    private void ToggleVehicleSelectionButtonsInput(bool on)
    {
        for (int i = 0; i < buttonPoints.Length; i++)
        {
            buttonPoints[i].ToggleButtonInput(on);
        }
    }
    private void OnButtonActivated(TkUISwitchVehicleButton button)
    {
        // Reactivating the vehicle already registered on activeButtonPoint changes nothing. In
        // tutorial mode the button is only recorded, and moving it is left to Open and Close.
        var buttonTypeInPoint = activeButtonPoint.VehicleButtonTypeInPoint();
        if (buttonTypeInPoint != button.GetTargetVehicle)
        {
            if (tutorialMode)
            {
                curActiveButton = button;
            }
            else
            {
                TkUtils.CancelInvokeHelperEnumerator(autoCloseEnumerator);
                // Decided before any button moves: if the panel is closed or mid-slide, the new
                // button is snapped onto activeButtonPoint immediately.
                bool reset = (!isOpened || isMoving);
                if (curActiveButton != null)
                {
                    // The previous active button jumps back to its own point with no tween.
                    curActiveButton.ResetToDefaultPanelPoint();
                }
                curActiveButton = button;
                if (reset)
                {
                    activeButtonPoint.RegisterButtonOnPoint(curActiveButton);
                    curActiveButton.AddToPanelPoint(activeButtonPoint, true, 0.0f, true);
                }
                else
                {
                    Debug.Log("RUNNING AUTOCLOSE ENUMERATOR");
                    // With the panel open and still, the button is only registered and stays in
                    // its slot. The scheduled Close then moves it onto activeButtonPoint.
                    activeButtonPoint.RegisterButtonOnPoint(curActiveButton);
                    autoCloseEnumerator = InvokeHelper.Invoke(() => Close(), autoCloseDelay);
                }
            }
        }
    }

    private void HandleTutorial(TkUISwitchVehicleButton button)
    {
        curActiveButton = button;
    }

    private void UpdateTotalButtonsOnPanelCount()
    {
        totalButtonsOnPanel = switchVehicleButtons.Length - 1;
    }

    public void SetUpPanelButtonsWithPredefiendPositions()
    {
        SetUpButtonsWithPredefiendPositions(ref predefiendButtonPositions);
        UpdateTotalButtonsOnPanelCount();
    }

    private void SetUpButtonsWithPredefiendPositions(ref VehicleSelectionButtonPredefiendPosition[] positions, bool setButtonScaleToZero = false)
    {
        // Read once before the loop, so the button already on activeButtonPoint keeps its place
        // while every other matched button is snapped to its own point.
        var vehicleAssignedToPoint = activeButtonPoint.VehicleButtonTypeInPoint();
        for (int i = 0; i < positions.Length; i++)
        {
            var position = positions[i];
            for (int j = 0; j < switchVehicleButtons.Length; j++)
            {
                // Every button whose vehicle matches is set up, so duplicate vehicle types all go
                // to the same point. Positions with no matching button are skipped.
                if (position.VehicleType == switchVehicleButtons[j].GetTargetVehicle)
                {
                    position.SetupButtonInTargetPoint(switchVehicleButtons[j]);
                    if (setButtonScaleToZero)
                    {
                        switchVehicleButtons[j].transform.localScale = Vector3.zero;
                    }
                    if (switchVehicleButtons[j].GetTargetVehicle != vehicleAssignedToPoint)
                    {
                        switchVehicleButtons[j].ResetToDefaultPanelPoint();
                    }
                }
            }
        }
    }
    #endregion //Private_Methods

    #region Serialized_Classes
    /// <summary>
    /// Inspector entry that pairs a vehicle type with the button point its switch button belongs
    /// to.
    /// </summary>
    [Serializable]
    private class VehicleSelectionButtonPredefiendPosition
    {
        #region Editor_Variables
        [SerializeField]
        private TkVehicleType vehicleType;
        [SerializeField]
        private TKUIVehicleSelectionPanelButtonPoint targetPoint = null;
        #endregion //Editor_Variables

        #region Properties
        public TkVehicleType VehicleType { get { return vehicleType; } }
        public TKUIVehicleSelectionPanelButtonPoint TargetPoint { get { return targetPoint; } }
        #endregion //Properties

        #region Public_Methods
        public void SetupButtonInTargetPoint(TkUISwitchVehicleButton switchVehicleButton)
        {
            // Registers the button on the point and makes that point its default, which
            // ResetToDefaultPanelPoint later returns to.
            targetPoint.RegisterButtonOnPoint(switchVehicleButton);
            switchVehicleButton.SetPanelPoint(targetPoint);
        }
        #endregion //Public_Methods
    }
    #endregion //Serialized_Classes
}
