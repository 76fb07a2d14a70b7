/*
 * Tutorial step for the wrecking ball, which is also set as the vehicle to unlock. On start it
 * resets the map info to defaults and puts the UI, IAP, camera and map collider into tutorial
 * mode. It also sets up the decoration events, shows the wrecking-ball hint screen and builds the
 * prebuilt house. Hiding the hint screen starts the vehicle-button unlock sequence. After the
 * vehicle's activation animation, a move trigger is spawned and highlighted with masks, the finger
 * and an arrow. The Pre move event hides the hints. The Post event freezes the vehicle, destroys
 * the trigger and closes the masks, and FinishState is passed as the close callback.
 */
using UnityEngine;

public class TkGameStateTutorialControls : TkTutorialGameState
{
    private TkTutorialControlsStateHelper controlsStateHelper;

    public override void InitialiseState(TkGameStateHelper stateHelper)
    {
        // Both types are set before base.InitialiseState, so they are in place during base
        // initialisation.
        stateVehicleType = TkVehicleType.WreckingBall;
        vehicleToUnlock = TkVehicleType.WreckingBall;
        base.InitialiseState(stateHelper);
        // The as-cast gives null for any other helper type, and later calls dereference it
        // unchecked, so the helper must be a TkTutorialControlsStateHelper.
        controlsStateHelper = stateHelper as TkTutorialControlsStateHelper;
    }

    protected override void SetGameState()
    {
        gameStateType = GameStateType.TutorialControlsState;
    }

    protected override void OnStartedAction()
    {
        TkDataManager.Instance.SetUpDefaultMapInfo();
        // Panel functionality is switched off before the base start logic runs.
        uiPanel.TogglePanelFunctionality(false);
        base.OnStartedAction();
        TkVehiclesManager.Instance.ToggleMapCollider(false);
        TkIAPHelper.Instance.DeactivateIAP(true);
        TkIAPObjectsManager.Instance.HideIAPCoins();
        TkUIManager.Instance.SetupForTutorial();
        TkCameraController.Instance.ToggleBuildingAreaCameraFunctionality(false);
        TkEnvironmentManager.Instance.BuildingBlocksManager.DecorationManager.SetupEvents();
        TkUIManager.Instance.TutorialScreen.ShowScreen(MapHintType.WreckingBallHint);
        // The unlock sequence waits until the hint screen has been hidden; CleanListeners removes
        // this subscription.
        TkUIManager.Instance.TutorialScreen.OnCompletedHideTutorialScreenAction += PlayNextVehicleButtonUnlockSequence;
        controlsStateHelper.PrebuiltHouseController.BuildPrebuiltHouseForDevice();
    }

    protected override void OnFinishedAction()
    {
        base.OnFinishedAction();
    }

    protected override void OnStateVehicleActivated(TkVehicle vehicle)
    {
        base.OnStateVehicleActivated(vehicle);
    }

    protected override void OnVehicleActivedAnimationCompleted()
    {
        base.OnVehicleActivedAnimationCompleted();
        ShowLightAreaTutorialInformation();
        // Handlers are attached only after the activation animation, so movement before that point
        // does not reach them.
        stateVehicle.VehicleController.OnVehicleMovedToTargetPointPre += OnVehicleMovedToTargetPointPre;
        stateVehicle.VehicleController.OnVehicleMovedToTargetPointPost += OnVehicleMovedToTargetPointPost;
        // Touching the move trigger drives the mask circle and the finger particle through these
        // two handlers.
        controlsStateHelper.VehicleMoveTrigger.OnToggleOnTouchAction += TkUIManager.Instance.UiMask.ToggleCircleImage;
        controlsStateHelper.VehicleMoveTrigger.OnToggleOnTouchAction += TkUIManager.Instance.HintFinger.ShowFingerParticle;
    }

    private void OnVehicleMovedToTargetPointPre(TkVehicle vehicle)
    {
        // Removes itself, so this handler runs once per subscription.
        stateVehicle.VehicleController.OnVehicleMovedToTargetPointPre -= OnVehicleMovedToTargetPointPre;
        TkUIManager.Instance.HintFinger.HideHintFinger();
        TkUIManager.Instance.HintFinger.StopFingerParticle();
        // The circle image was hidden when the lit area was first shown; it is turned back on once
        // the move starts.
        TkUIManager.Instance.UiMask.ToggleCircleImage(true);
    }

    private void OnVehicleMovedToTargetPointPost(TkVehicle vehicle)
    {
        stateVehicle.VehicleController.OnVehicleMovedToTargetPointPost -= OnVehicleMovedToTargetPointPost;
        // The vehicle is frozen at the target and the trigger is destroyed before the masks close,
        // and the state ends only when the close completes.
        stateVehicle.VehicleController.FreezeMovement();
        stateVehicle.VehicleParticleHelper.StopMoveArrow();
        controlsStateHelper.DestroyCurrentForceMoveTrigger();
        TkUIManager.Instance.UiMask.CloseAllMask(FinishState, 0.5f);
    }

    protected override void CleanListeners()
    {
        base.CleanListeners();
        // Removing handlers that have already removed themselves leaves the events unchanged.
        stateVehicle.VehicleController.OnVehicleMovedToTargetPointPre -= OnVehicleMovedToTargetPointPre;
        stateVehicle.VehicleController.OnVehicleMovedToTargetPointPost -= OnVehicleMovedToTargetPointPost;

        // The UI manager and the helper's trigger are null-checked before their handlers are
        // removed.
        if (TkUIManager.Instance != null)
        {
            TkUIManager.Instance.TutorialScreen.OnCompletedHideTutorialScreenAction -= PlayNextVehicleButtonUnlockSequence;
        }
        if (controlsStateHelper != null && controlsStateHelper.VehicleMoveTrigger != null && TkUIManager.Instance != null)
        {
            controlsStateHelper.VehicleMoveTrigger.OnToggleOnTouchAction -= TkUIManager.Instance.UiMask.ToggleCircleImage;
            controlsStateHelper.VehicleMoveTrigger.OnToggleOnTouchAction -= TkUIManager.Instance.HintFinger.ShowFingerParticle;
        }

    }

    private void ShowLightAreaTutorialInformation()
    {
        GameObject moveTrigger = null;
        // The out parameter receives the spawned trigger, which is used below without a check, so
        // spawning must produce it.
        controlsStateHelper.TrySpawnAndInitliseMoveTrigger(out moveTrigger, null, stateVehicle, true, true);
        TkUIManager.Instance.UiMask.ActiveMask(mainCamera, moveTrigger.transform, 0.7f, true, 0.6f, null);
        TkUIManager.Instance.UiMask.ActiveMask(mainCamera, stateVehicle.transform, 1.5f, false, 0.6f, null);
        // Both the trigger and the vehicle are masked, but the circle image stays hidden until the
        // trigger is touched or the move begins.
        TkUIManager.Instance.UiMask.ToggleCircleImage(false);
        TkUIManager.Instance.HintFinger.ShowFinger(moveTrigger, mainCamera, UIHintFingerPointDirection.Finger_Down, UIHintFingerAniamtion.Finger_HeldDown, false);
        ShowTutorialParticle(moveTrigger);
    }

    private void ShowTutorialParticle(GameObject target)
    {
        TkUIManager.Instance.HintFinger.ShowFingerParticle(false);
        Vector3 dir = target.transform.position - stateVehicle.VehicleRigidbody.transform.position;
        stateVehicle.VehicleParticleHelper.PlayMoveArrow(target.transform);
    }
}
