/// <summary>
/// The player wrecks the house with the wrecking ball, tank or drill; the state finishes when the
/// last block has left the grid (at once when the grid is empty at the start). Needs no helper.
/// </summary>
public class TkGameStateDestruction : TkGameState
{
    protected override void SetGameState()
    {
        this.gameStateType = GameStateType.DestructionState;
    }

    protected override void OnStartedAction()
    {
        TkGameStateFreeFlow.SetUpNormalPlay();
        TkGridManager.OnAllBlocksDestroyed -= OnAllBlocksDestroyed;
        TkGridManager.OnAllBlocksDestroyed += OnAllBlocksDestroyed;
        if (TkGridManager.Instance.TotalBlocksOnGrid <= 0)
        {
            OnAllBlocksDestroyed();
        }
    }

    protected override void CleanListeners()
    {
        base.CleanListeners();
        TkGridManager.OnAllBlocksDestroyed -= OnAllBlocksDestroyed;
    }

    private void OnAllBlocksDestroyed()
    {
        FinishState();
    }
}
