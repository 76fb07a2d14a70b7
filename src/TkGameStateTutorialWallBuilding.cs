/*
 * Dump-truck tutorial. With the truck frozen in place, it highlights the dumping button and waits
 * for one press. After the dumping time it plays fireworks, shows the crane hint screen and then
 * runs the inherited sequence that unlocks the crane button. The state finishes when that unlocked
 * button starts moving to its UI position. CleanListeners removes the listeners and the pending
 * timer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tutorial for dump truck for drop stuff to build a wall
/// </summary>
public class TkGameStateTutorialWallBuilding : TkTutorialGameState
{
    private TkVehicleUIRaiseLowerButton dumpingButton;

    private IEnumerator dumpingTimeEnumerator;

    /// <summary>
    /// Only a default; InitialiseState replaces it with the helper's value.
    /// </summary>
    private float dumpingTime = 4f;

    public override void InitialiseState(TkGameStateHelper stateHelper)
    {
        // Crane is the vehicle that gets unlocked at the end of this tutorial.
        this.stateVehicleType = TkVehicleType.DumpTruck;
        this.vehicleToUnlock = TkVehicleType.Crane;

        base.InitialiseState(stateHelper);

        this.dumpingButton = (TkUIManager.Instance.GetVehicleUIPanel(this.stateVehicleType).GetPanelObject(typeof(TkVehicleUIRaiseLowerButton)) as TkVehicleUIRaiseLowerButton);

        // The helper must be a TkTutorialWallBuildingStateHelper, since the as cast gives null for
        // any other type.
        TkTutorialWallBuildingStateHelper tutorialWallBuildingStateHelper = stateHelper as TkTutorialWallBuildingStateHelper;

        this.dumpingTime = tutorialWallBuildingStateHelper.DumpingTime;
    }

    protected override void SetGameState()
    {
        this.gameStateType = GameStateType.TutorialWallBuildingState;
    }

    protected override void OnStartedAction()
    {
        base.OnStartedAction();

        this.uiPanel.TogglePanelFunctionality(true);

        this.uiPanel.ShowObject(OnShownPanel);

        // Both movement and rotation are frozen so the truck stays in place during the tutorial.
        this.stateVehicle.VehicleController.FreezeMovement();
        this.stateVehicle.VehicleController.ToggleFreezeVehicleRotation(true);
    }

    private void OnShownPanel()
    {
        this.uiPanel.ToggleUIObjectsOnPanelInput(false);

        // The button mask has no callback; the dumping button is enabled only from the grid-area
        // mask's callback.
        TkUIManager.Instance.UiMask.ActiveMask(TkUIManager.Instance.UICamera, dumpingButton.transform, 0.7f, true, 0.8f, null);

        TkUIManager.Instance.UiMask.ActiveMask(mainCamera, TkGridManager.Instance.TutorialMaskTransform, 2.5f, false, 0.8f, () =>
        {
            EnableDumpingButton();
        });

        TkUIManager.Instance.UiMask.ToggleCircleImage(false);
    }

    private void EnableDumpingButton()
    {
        TkUIManager.Instance.HintFinger.ShowFinger(this.dumpingButton.gameObject, TkUIManager.Instance.UICamera, UIHintFingerPointDirection.Finger_Left, UIHintFingerAniamtion.Finger_Click, false);

        this.dumpingButton.OnToggled += OnDumpingButtonPressed;
        this.dumpingButton.ToggleInput(true);
    }


    protected override void OnFireworksCompleted()
    {
        base.OnFireworksCompleted();


        TkUIManager.Instance.UiMask.CloseAllMask(null, 0.5f);
        TkUIManager.Instance.TutorialScreen.ShowScreen(MapHintType.CraneHint);
    

        // Once the hint screen has been hidden, the inherited unlock sequence starts.
        TkUIManager.Instance.TutorialScreen.OnCompletedHideTutorialScreenAction += PlayNextVehicleButtonUnlockSequence;
    }

    protected override void OnNextVehicleButtonStartMoveToUIPosition()
    {
        base.OnNextVehicleButtonStartMoveToUIPosition();

        // The state ends as soon as the unlocked button begins to move, not when it arrives.
        FinishState();
    }

    /// <summary>
    /// The toggle value is not checked, so any toggle counts; the handler detaches itself so that
    /// only one press is accepted.
    /// </summary>
    private void OnDumpingButtonPressed(bool on)
    {
        this.dumpingButton.OnToggled -= OnDumpingButtonPressed;
        this.uiPanel.HideObject(null, true);

        TkUIManager.Instance.UiMask.ToggleCircleImage(true);

        TkUIManager.Instance.HintFinger.HideHintFinger();

        // With dumpingTime at 4, OnDumpingCountdownComplete runs after that delay; the enumerator
        // is kept so CleanListeners can cancel it.
        this.dumpingTimeEnumerator = InvokeHelper.Invoke(() =>
        {
            OnDumpingCountdownComplete();
        }, this.dumpingTime);
    }
    private void OnDumpingCountdownComplete()
    {
        TkUIManager.Instance.UiMask.OpenAllMask(null, 0.5f);
        PlayTutorialFireworks();
    }

    protected override void OnFinishedAction()
    {
        base.OnFinishedAction();

        this.stateVehicle.VehicleController.ToggleFreezeVehicleRotation(false);
        this.stateVehicleButton.ToggleInput(false);
        this.stateVehicle.ToggleTouch(false);

        TkUIManager.Instance.HintFinger.HideHintFinger();
    }

    protected override void CleanListeners()
    {
        base.CleanListeners();

        this.dumpingButton.OnToggled -= OnDumpingButtonPressed;
        InvokeHelper.CancelInvoke(this.dumpingTimeEnumerator);
        // The UI manager is checked for null before the tutorial screen's event is unhooked.
        if (TkUIManager.Instance != null)
        {
            TkUIManager.Instance.TutorialScreen.OnCompletedHideTutorialScreenAction -= PlayNextVehicleButtonUnlockSequence;
        }

    }

}
