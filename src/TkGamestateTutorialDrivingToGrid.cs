/*
 * Tutorial step in which the dump truck drives to a spawned trigger and then waits to be filled.
 * Initialisation disables the raise/lower button on the truck's panel. After the activation
 * animation, the step highlights the trigger, enables the animals next to the wall machine and
 * subscribes to the move and container events. Reaching the trigger freezes the truck and removes
 * the trigger. When the block container reports full, the truck is masked and moved along the
 * helper's default path. Completing that path closes the masks and then finishes the state.
 * Finishing runs the helper's OnFinishState and leaves the truck frozen, untouchable and with its
 * button disabled.
 */
using DG.Tweening;
using UnityEngine;

public class TkGamestateTutorialDrivingToGrid : TkTutorialGameState
{
    private TkTutorialDrivingToGridStateHelper drivingToGridHelper;
    private TkVehicleUIRaiseLowerButton dumpingButton;

    public override void InitialiseState(TkGameStateHelper stateHelper)
    {
        stateVehicleType = TkVehicleType.DumpTruck;
        base.InitialiseState(stateHelper);
        drivingToGridHelper = stateHelper as TkTutorialDrivingToGridStateHelper;
        // Fetches the raise/lower button from the dump truck's UI panel. The as-cast gives null
        // for any other type, and ToggleInput below needs it non-null.
        dumpingButton = TkUIManager.Instance.GetVehicleUIPanel(stateVehicleType).GetPanelObject(typeof(TkVehicleUIRaiseLowerButton)) as TkVehicleUIRaiseLowerButton;
        // Dumping stays disabled throughout this state; nothing here turns the button back on.
        dumpingButton.ToggleInput(false);
    }

    protected override void OnStartedAction()
    {
        uiPanel.TogglePanelFunctionality(false);
        base.OnStartedAction();
    }

    protected override void OnStateVehicleActivated(TkVehicle vehicle)
    {
        base.OnStateVehicleActivated(vehicle);
    }

    protected override void OnVehicleActivedAnimationCompleted()
    {
        base.OnVehicleActivedAnimationCompleted();
        ShowLightAreaTutorialInformation();
        stateVehicle.VehicleController.OnVehicleMovedToTargetPointPre += OnVehicleMovedToTargetPointPre;
        stateVehicle.VehicleController.OnVehicleMovedToTargetPointPost += OnVehicleMovedToTargetPointPost;
        drivingToGridHelper.VehicleMoveTrigger.OnToggleOnTouchAction += TkUIManager.Instance.UiMask.ToggleCircleImage;
        drivingToGridHelper.VehicleMoveTrigger.OnToggleOnTouchAction += TkUIManager.Instance.HintFinger.ShowFingerParticle;
        // Animals are enabled only for the NextToWallMachine point type; the container
        // subscription that follows assumes the state vehicle is a TkDumpTruck.
        TkAnimalsManager.Instance.EnableSpecificAnimals(TkPointType.NextToWallMachine);
        (stateVehicle as TkDumpTruck).BlockContainer.OnContainerFull += OnContainerFull;
    }

    private void OnVehicleMovedToTargetPointPre(TkVehicle vehicle)
    {
        stateVehicle.VehicleController.OnVehicleMovedToTargetPointPre -= OnVehicleMovedToTargetPointPre;
        // Unlike in the controls state, the circle toggle is detached here, so touching the
        // trigger stops changing the circle once the move begins.
        drivingToGridHelper.VehicleMoveTrigger.OnToggleOnTouchAction -= TkUIManager.Instance.UiMask.ToggleCircleImage;
        TkUIManager.Instance.HintFinger.HideHintFinger();
        TkUIManager.Instance.HintFinger.StopFingerParticle();
        TkUIManager.Instance.UiMask.ToggleCircleImage(true);
    }

    private void OnVehicleMovedToTargetPointPost(TkVehicle vehicle)
    {
        stateVehicle.VehicleController.OnVehicleMovedToTargetPointPost -= OnVehicleMovedToTargetPointPost;
        stateVehicle.VehicleController.FreezeMovement();
        stateVehicle.VehicleParticleHelper.StopMoveArrow();
        // The state does not finish on arrival; it continues only when the container reports full.
        drivingToGridHelper.DestroyCurrentForceMoveTrigger();
    }

    /// <summary>
    /// Unsubscribes first, so the path animation starts only on the first full-container event.
    /// </summary>
    private void OnContainerFull()
    {
        (stateVehicle as TkDumpTruck).BlockContainer.OnContainerFull -= OnContainerFull;
        TkUIManager.Instance.UiMask.ActiveMask(mainCamera, stateVehicle.transform, 2f, false, 0.6f, null);
        TkUIManager.Instance.UiMask.ToggleCircleImage(true);
        Vector3[] pathVectors;
        // The helper fills pathVectors through the out parameter and returns the duration, path
        // type and mode that MoveOnPath uses.
        TkTutorialAnimationAttributes attribues = drivingToGridHelper.GetDefaultAnimationPathVectors(out pathVectors);
        // OnCompletedTutorialAnimation is the completion callback; it closes the masks and then
        // finishes the state.
        stateVehicle.VehicleController.MoveOnPath(pathVectors, attribues.pathDuration, attribues.pathType, attribues.pathMode, null, OnCompletedTutorialAnimation);
    }

    private void OnCompletedTutorialAnimation()
    {
        TkUIManager.Instance.UiMask.CloseAllMask(FinishState, 0.5f);
    }

    protected override void CleanListeners()
    {
        // After the base clean-up, every subscription made by this state is removed; the
        // dump-truck cast on the next line needs stateVehicle to be set.
        base.CleanListeners();
        (stateVehicle as TkDumpTruck).BlockContainer.OnContainerFull -= OnContainerFull;
        stateVehicle.VehicleController.OnVehicleMovedToTargetPointPre -= OnVehicleMovedToTargetPointPre;
        stateVehicle.VehicleController.OnVehicleMovedToTargetPointPost -= OnVehicleMovedToTargetPointPost;
        // Only the removals that touch the UI manager are guarded by a null check.
        if (TkUIManager.Instance != null)
        {
            drivingToGridHelper.VehicleMoveTrigger.OnToggleOnTouchAction -= TkUIManager.Instance.UiMask.ToggleCircleImage;
            drivingToGridHelper.VehicleMoveTrigger.OnToggleOnTouchAction -= TkUIManager.Instance.HintFinger.ShowFingerParticle;
        }
    }

    protected override void OnFinishedAction()
    {
        // Helper clean-up runs first; then the truck is frozen and its button and touch are
        // disabled, so it stays in place after the step.
        drivingToGridHelper.OnFinishState();
        FreezeStateVehicle();
        stateVehicleButton.ToggleInput(false);
        stateVehicle.ToggleTouch(false);
    }

    /// <summary>
    /// targetParent defaults to null, and the only caller passes nothing, so the trigger is spawned
    /// with a null parent.
    /// </summary>
    private void ShowLightAreaTutorialInformation(Transform targetParent = null)
    {
        GameObject moveTrigger = null;
        drivingToGridHelper.TrySpawnAndInitliseMoveTrigger(out moveTrigger, targetParent, stateVehicle, true, true);
        TkUIManager.Instance.UiMask.ActiveMask(mainCamera, moveTrigger.transform, 0.7f, true, 0.6f, null);
        TkUIManager.Instance.UiMask.ActiveMask(mainCamera, stateVehicle.transform, 1.4f, false, 0.6f, null);
        TkUIManager.Instance.UiMask.ToggleCircleImage(false);
        TkUIManager.Instance.HintFinger.ShowFinger(moveTrigger, mainCamera, UIHintFingerPointDirection.Finger_Down, UIHintFingerAniamtion.Finger_HeldDown, false);
        ShowTutorialParticle(moveTrigger);
    }

    private void ShowTutorialParticle(GameObject target)
    {
        TkUIManager.Instance.HintFinger.ShowFingerParticle(false);
        Vector3 dir = target.transform.position - stateVehicle.VehicleRigidbody.transform.position;
        // PlayMoveArrow is given the trigger's transform; StopMoveArrow in the Post handler ends
        // it.
        stateVehicle.VehicleParticleHelper.PlayMoveArrow(target.transform);
    }
}
