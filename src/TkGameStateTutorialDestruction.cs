using UnityEngine;

/// <summary>
/// Wrecking-ball tutorial step after the controls step. The wrecking ball stands still; the player
/// turns its arm with the lever until it points along the helper's VehicleArmTargetDirection, then
/// presses swing. The ball's trigger is at its tutorial size, so the swing wrecks the whole house
/// (the helper's TutorialHouse marks it for the mask). When the last block has left the grid:
/// fireworks, the bulldozer hint screen, then the bulldozer button's unlock; the state finishes
/// when that button starts moving. Needs a TkTutorialDestructionStateHelper.
/// </summary>
public class TkGameStateTutorialDestruction : TkTutorialGameState
{
    private TkTutorialDestructionStateHelper destructionStateHelper;
    private TkWreckingBall wreckingBall;
    private TkVehicleUIRotateLever rotateLever;
    private TkVehicleUISwingButton swingButton;

    public override void InitialiseState(TkGameStateHelper stateHelper)
    {
        // Set before the base initialise, which looks up both vehicles.
        this.stateVehicleType = TkVehicleType.WreckingBall;
        this.vehicleToUnlock = TkVehicleType.Bulldozer;
        base.InitialiseState(stateHelper);

        this.destructionStateHelper = stateHelper as TkTutorialDestructionStateHelper;
        this.wreckingBall = this.stateVehicle as TkWreckingBall;
        this.rotateLever = this.uiPanel.GetPanelObject(typeof(TkVehicleUIRotateLever)) as TkVehicleUIRotateLever;
        this.swingButton = this.uiPanel.GetPanelObject(typeof(TkVehicleUISwingButton)) as TkVehicleUISwingButton;
    }

    protected override void SetGameState()
    {
        this.gameStateType = GameStateType.TutorialDestructionState;
    }

    /// <summary>
    /// The wrecking ball is normally still active from the controls step; otherwise its button is
    /// opened and the step waits for the player to select it.
    /// </summary>
    protected override void OnStartedAction()
    {
        TkGridManager.OnAllBlocksDestroyed += OnHouseDestroyed;
        if (this.stateVehicle.IsActiveVehicle)
        {
            StartWreckingStep();
        }
        else
        {
            base.OnStartedAction();
            this.stateVehicleButton.ToggleInput(true);
        }
    }

    protected override void OnVehicleActivedAnimationCompleted()
    {
        base.OnVehicleActivedAnimationCompleted();
        StartWreckingStep();
    }

    private void StartWreckingStep()
    {
        this.wreckingBall.SetTriggerToTutorialSize();
        TkVehiclesManager.Instance.ChangeVehicleMapTouchCollider(TkMapColliderTypes.WreckingBallTutorial);
        FreezeStateVehicle();
        this.uiPanel.TogglePanelFunctionality(true);
        this.uiPanel.ShowObject(OnShownPanel);
    }

    private void OnShownPanel()
    {
        this.uiPanel.ToggleUIObjectsOnPanelInput(false);

        this.wreckingBall.ArmHelper.SetTargetDirection(this.destructionStateHelper.VehicleArmTargetDirection.rotation.eulerAngles);
        this.wreckingBall.ArmHelper.OnReachedTargetDirection += OnArmReachedTargetDirection;

        TkUIManager.Instance.UiMask.ActiveMask(TkUIManager.Instance.UICamera, this.rotateLever.transform, 0.7f, true, 0.6f, EnableLever);
        TkUIManager.Instance.UiMask.ActiveMask(this.mainCamera, this.destructionStateHelper.TutorialHouse.transform, 2.5f, false, 0.6f, null);
        TkUIManager.Instance.UiMask.ToggleCircleImage(false);
    }

    private void EnableLever()
    {
        TkUIManager.Instance.HintFinger.ShowFinger(this.rotateLever.gameObject, TkUIManager.Instance.UICamera, UIHintFingerPointDirection.Finger_Left, UIHintFingerAniamtion.Finger_Swipe, true);
        this.rotateLever.ToggleInput(true);
    }

    /// <summary>
    /// The arm helper reports every frame the arm stays on target, so the handler removes itself
    /// first.
    /// </summary>
    private void OnArmReachedTargetDirection()
    {
        this.wreckingBall.ArmHelper.OnReachedTargetDirection -= OnArmReachedTargetDirection;
        this.rotateLever.ToggleInput(false);
        TkUIManager.Instance.HintFinger.HideHintFinger();
        TkUIManager.Instance.UiMask.ActiveMask(TkUIManager.Instance.UICamera, this.swingButton.transform, 0.7f, true, 0.6f, EnableSwingButton);
    }

    /// <summary>
    /// The swing stays usable until the house is gone, in case a swing leaves blocks standing.
    /// </summary>
    private void EnableSwingButton()
    {
        TkUIManager.Instance.HintFinger.ShowFinger(this.swingButton.gameObject, TkUIManager.Instance.UICamera, UIHintFingerPointDirection.Finger_Left, UIHintFingerAniamtion.Finger_Click, false);
        this.swingButton.OnButtonPressed += OnSwingPressed;
        this.wreckingBall.ToggleWreckingBallSwingButton(true);
    }

    private void OnSwingPressed()
    {
        this.swingButton.OnButtonPressed -= OnSwingPressed;
        TkUIManager.Instance.HintFinger.HideHintFinger();
        TkUIManager.Instance.UiMask.ToggleCircleImage(true);
    }

    private void OnHouseDestroyed()
    {
        TkGridManager.OnAllBlocksDestroyed -= OnHouseDestroyed;
        this.wreckingBall.ToggleWreckingBallSwingButton(false);
        this.uiPanel.HideObject(null, true);
        TkUIManager.Instance.UiMask.OpenAllMask(null, 0.5f);
        PlayTutorialFireworks();
    }

    protected override void OnFireworksCompleted()
    {
        base.OnFireworksCompleted();
        TkUIManager.Instance.UiMask.CloseAllMask(null, 0.5f);
        TkUIManager.Instance.TutorialScreen.ShowScreen(MapHintType.BulldozerHint);
        // The bulldozer's button is unlocked once the hint screen is closed.
        TkUIManager.Instance.TutorialScreen.OnCompletedHideTutorialScreenAction += PlayNextVehicleButtonUnlockSequence;
    }

    protected override void OnNextVehicleButtonStartMoveToUIPosition()
    {
        base.OnNextVehicleButtonStartMoveToUIPosition();
        FinishState();
    }

    protected override void OnFinishedAction()
    {
        base.OnFinishedAction();
        this.wreckingBall.SetTriggerToNormalSize();
    }

    protected override void CleanListeners()
    {
        base.CleanListeners();
        TkGridManager.OnAllBlocksDestroyed -= OnHouseDestroyed;
        this.wreckingBall.ArmHelper.OnReachedTargetDirection -= OnArmReachedTargetDirection;
        this.swingButton.OnButtonPressed -= OnSwingPressed;
        if (TkUIManager.Instance != null)
        {
            TkUIManager.Instance.TutorialScreen.OnCompletedHideTutorialScreenAction -= PlayNextVehicleButtonUnlockSequence;
        }
    }
}
