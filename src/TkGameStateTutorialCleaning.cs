using UnityEngine;

/// <summary>
/// Bulldozer tutorial step after the destruction step. The player selects the bulldozer (unlocked
/// by that step) and drives it over the wreckage by holding the move triggers spawned in turn at
/// the helper's destinations. When a destination is reached and no piece is left in the building
/// area, or no destination is left, the area is swept (any pieces left are cleared): fireworks, the
/// dump truck hint screen, then the dump truck button's unlock; the state finishes when that button
/// starts moving, with the dump truck pre-loaded for the next step. Needs a
/// TkTutorialGameStateHelper with the destinations and a move trigger prefab.
/// </summary>
public class TkGameStateTutorialCleaning : TkTutorialGameState
{
    public override void InitialiseState(TkGameStateHelper stateHelper)
    {
        // Set before the base initialise, which looks up both vehicles.
        this.stateVehicleType = TkVehicleType.Bulldozer;
        this.vehicleToUnlock = TkVehicleType.DumpTruck;
        base.InitialiseState(stateHelper);
    }

    protected override void SetGameState()
    {
        this.gameStateType = GameStateType.TutorialCleaningState;
    }

    protected override void OnStartedAction()
    {
        this.uiPanel.TogglePanelFunctionality(false);
        base.OnStartedAction();
    }

    protected override void OnVehicleActivedAnimationCompleted()
    {
        base.OnVehicleActivedAnimationCompleted();
        this.stateVehicle.VehicleController.OnVehicleMovedToTargetPointPost += OnReachedDestination;
        if (!ShowNextDestination())
        {
            OnAreaSwept();
        }
    }

    /// <summary>
    /// Spawns the move trigger at the next destination, with the masks, finger and arrow on it.
    /// </summary>
    private bool ShowNextDestination()
    {
        GameObject moveTrigger;
        if (!this.tutorialStateHelper.TrySpawnAndInitliseMoveTrigger(out moveTrigger, null, this.stateVehicle, true, true))
        {
            return false;
        }

        this.tutorialStateHelper.VehicleMoveTrigger.OnToggleOnTouchAction += TkUIManager.Instance.UiMask.ToggleCircleImage;
        TkUIManager.Instance.UiMask.ActiveMask(this.mainCamera, moveTrigger.transform, 0.7f, true, 0.6f, null);
        TkUIManager.Instance.UiMask.ActiveMask(this.mainCamera, this.stateVehicle.transform, 1.5f, false, 0.6f, null);
        TkUIManager.Instance.UiMask.ToggleCircleImage(false);
        TkUIManager.Instance.HintFinger.ShowFinger(moveTrigger, this.mainCamera, UIHintFingerPointDirection.Finger_Down, UIHintFingerAniamtion.Finger_HeldDown, false);
        this.stateVehicle.VehicleParticleHelper.PlayMoveArrow(moveTrigger.transform);
        return true;
    }

    private void OnReachedDestination(TkVehicle vehicle)
    {
        this.stateVehicle.VehicleParticleHelper.StopMoveArrow();
        TkUIManager.Instance.HintFinger.HideHintFinger();
        this.tutorialStateHelper.DestroyCurrentForceMoveTrigger();

        if (TkEnvironmentManager.Instance.BuildingAreaChunksTracker.TotalChunksInArea() > 0 && ShowNextDestination())
        {
            return;
        }
        OnAreaSwept();
    }

    private void OnAreaSwept()
    {
        this.stateVehicle.VehicleController.OnVehicleMovedToTargetPointPost -= OnReachedDestination;
        TkEnvironmentManager.Instance.BuildingAreaChunksTracker.DestroyAllBrokenChunks();
        FreezeStateVehicle();
        TkUIManager.Instance.UiMask.OpenAllMask(null, 0.5f);
        PlayTutorialFireworks();
    }

    protected override void OnFireworksCompleted()
    {
        base.OnFireworksCompleted();
        TkUIManager.Instance.UiMask.CloseAllMask(null, 0.5f);
        TkUIManager.Instance.TutorialScreen.ShowScreen(MapHintType.DumpTruckHint);
        // The dump truck's button is unlocked once the hint screen is closed.
        TkUIManager.Instance.TutorialScreen.OnCompletedHideTutorialScreenAction += PlayNextVehicleButtonUnlockSequence;
    }

    protected override void OnNextVehicleButtonStartMoveToUIPosition()
    {
        base.OnNextVehicleButtonStartMoveToUIPosition();
        FinishState();
    }

    /// <summary>
    /// The dump truck gets its first blocks and the map touch collider its dump-truck shape for the
    /// driving and wall-building steps.
    /// </summary>
    protected override void OnFinishedAction()
    {
        base.OnFinishedAction();
        TkVehiclesManager.Instance.GetVehicleOnMap(TkVehicleType.DumpTruck).SetUpForTutorial();
        TkVehiclesManager.Instance.ChangeVehicleMapTouchCollider(TkMapColliderTypes.DumpTruckTutorial);
    }

    protected override void CleanListeners()
    {
        base.CleanListeners();
        this.stateVehicle.VehicleController.OnVehicleMovedToTargetPointPost -= OnReachedDestination;
        if (TkUIManager.Instance != null)
        {
            TkUIManager.Instance.TutorialScreen.OnCompletedHideTutorialScreenAction -= PlayNextVehicleButtonUnlockSequence;
        }
    }
}
