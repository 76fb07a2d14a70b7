/// <summary>
/// Free play: the player builds, wrecks and drives as they like. Once the objective is met (the
/// helper's number of blocks added, or a house already standing on the grid at the start) the
/// CompleteObjective button shows, and pressing it finishes the state. Needs a
/// TkBuildingStateHelper.
/// </summary>
public class TkGameStateFreeFlow : TkGameStateBuilding
{
    /// <summary>
    /// What every normal (post-tutorial) state starts with: the map touch collider back to its
    /// default shape, earlier purchases unlocked again, the animals the tutorial brought out shown,
    /// the machines' idle shows switched on and the camera's rotation in the building area (which the
    /// tutorial teaches) switched on. It changes nothing when repeated.
    /// </summary>
    internal static void SetUpNormalPlay()
    {
        TkCameraController.Instance.ToggleBuildingAreaCameraFunctionality(true);
        TkVehiclesManager.Instance.ChangeVehicleMapTouchCollider(TkMapColliderTypes.Default);
        TkIAPObjectsManager.Instance.UnlockBoughtIAPObjects();
        TkAnimalsManager.Instance.EnableAllAnimalsRelateToTutorial();
        TkMachineManager machineManager = TkEnvironmentManager.Instance.GetMapObjectsManager(typeof(TkMachineManager)) as TkMachineManager;
        if (machineManager != null)
        {
            machineManager.ToggleAllMachinesIdleAnimations(true);
        }
    }

    protected override void SetGameState()
    {
        this.gameStateType = GameStateType.FreeFlow;
    }

    protected override void OnStartedAction()
    {
        SetUpNormalPlay();
        if (TkGridManager.HasEnoughBlockOnGrid())
        {
            StartAtEndOfState();
        }
        base.OnStartedAction();
    }

    /// <summary>
    /// Shows the button instead of finishing.
    /// </summary>
    protected override void OnTargetBlocksOnGridCountReached()
    {
        TkGridManager.OnBlockAddedToGrid -= OnBlockAddedToGrid;
        this.completeObjectiveButton.OnButtonPressed -= OnCompleteObjectivePressed;
        this.completeObjectiveButton.OnButtonPressed += OnCompleteObjectivePressed;
        this.completeObjectiveButton.ShowObject(null);
        this.completeObjectiveButton.ToggleInput(true);
    }

    protected override void OnFinishedAction()
    {
        base.OnFinishedAction();
        this.completeObjectiveButton.HideObject(null, true);
    }

    protected override void CleanListeners()
    {
        base.CleanListeners();
        if (this.completeObjectiveButton != null)
        {
            this.completeObjectiveButton.OnButtonPressed -= OnCompleteObjectivePressed;
        }
    }

    private void OnCompleteObjectivePressed()
    {
        FinishState();
    }
}
