/// <summary>
/// The player clears the broken pieces from the building area, with the cleaning truck's vacuum or
/// by pushing them out; the state finishes on the first frame the chunks tracker counts none there.
/// Needs no helper.
/// </summary>
public class TkGameStateCleaning : TkGameState
{
    protected override void SetGameState()
    {
        this.gameStateType = GameStateType.CleaningState;
    }

    protected override void OnStartedAction()
    {
        TkGameStateFreeFlow.SetUpNormalPlay();
    }

    public override void Execute()
    {
        if (TkEnvironmentManager.Instance.BuildingAreaChunksTracker.TotalChunksInArea() == 0)
        {
            FinishState();
        }
    }
}
