/*
 * Building phase that counts blocks added to the grid and finishes once the count reaches the
 * target taken from its TkBuildingStateHelper. While running it listens to the grid manager's
 * static block-added event, and it unhooks when the target is reached and on cleanup. Calling
 * StartAtEndOfState before the state starts makes it finish as soon as it starts.
 */
using UnityEngine;

/// <summary>
/// State where player builds the map
/// </summary>
public class TkGameStateBuilding : TkGameState
{
    protected int targetTotalBlocksOnGrid = 1;

    protected int totalBlocksOnGrid;
    protected TkMainUIButton completeObjectiveButton;
    private bool startAtEnd;

    public override void InitialiseState(TkGameStateHelper stateHelper)
    {
        base.InitialiseState(stateHelper);

        SetTotalBlockOnGridTarget();
        completeObjectiveButton = TkUIManager.Instance.GetMainUIButton(TkMainUIButtonType.CompleteObjective);
    }

    protected override void SetGameState()
    {
        this.gameStateType = GameStateType.BuildingState;
    }

    protected override void OnStartedAction()
    {
        // Removing the handler before adding it keeps a single subscription if the state starts
        // again.
        TkGridManager.OnBlockAddedToGrid -= OnBlockAddedToGrid;
        TkGridManager.OnBlockAddedToGrid += OnBlockAddedToGrid;

        if(startAtEnd)
        {
            OnTargetBlocksOnGridCountReached();
            startAtEnd = false;
        }
    }

    protected virtual void SetTotalBlockOnGridTarget()
    {
        // The helper must be a TkBuildingStateHelper; with that helper's default the target
        // becomes 5.
        targetTotalBlocksOnGrid = (myStateHelper as TkBuildingStateHelper).TotalBlocksToAddOnGrid;
    }

    /// <summary>
    /// Null blocks are not counted; with a target of 5, the fifth accepted block finishes the
    /// state.
    /// </summary>
    protected virtual void OnBlockAddedToGrid(TkBuildingBlocksBase block)
    {
        if (CheckIfBlockIsOkay(block))
        {
            totalBlocksOnGrid++;

            if (totalBlocksOnGrid >= targetTotalBlocksOnGrid)
            {
                OnTargetBlocksOnGridCountReached();
            }
        }
    }

    protected virtual bool CheckIfBlockIsOkay(TkBuildingBlocksBase block)
    {
        return (block != null);
    }

    protected virtual void OnTargetBlocksOnGridCountReached()
    {
        TkGridManager.OnBlockAddedToGrid -= this.OnBlockAddedToGrid;
        FinishState();
    }
    
    protected override void OnFinishedAction()
    {
        base.OnFinishedAction();

        // Resets the count so that a later run starts from zero.
        totalBlocksOnGrid = 0;
    }

    protected override void CleanListeners()
    {
        base.CleanListeners();
        
        TkGridManager.OnBlockAddedToGrid -= OnBlockAddedToGrid;
    }

    public void StartAtEndOfState()
    {
        startAtEnd = true;
    }
}
