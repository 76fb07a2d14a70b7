/*
 * Runs a serialized sequence of game stages one after another. Initialise first lets subclasses
 * adjust the world. It then creates each stage's state object from its configured type and
 * subscribes to that state's finish event. StartNextState starts the stage at currentStageIndex,
 * Update calls that stage's Execute every frame, and each finish moves the index on until the last
 * stage raises OnGameFlowComplete. Initialise must run before any stage starts, because the state
 * objects exist only after it.
 */
using UnityEngine;
using System;

public class TkGameFlowController : MonoBehaviour
{
	/// <summary>
	/// Raised when the stage that finishes is the last one in gameStages.
	/// </summary>
	public Action OnGameFlowComplete;

	[SerializeField] protected GameFlowStage[] gameStages			= null;
	/// <summary>
	/// Serialized, so it can be set to begin the flow at a later stage; at runtime it also tracks
	/// progress.
	/// </summary>
	[SerializeField] private int currentStageIndex					= 0;
	private GameFlowStage currentGameStage							= null;

    public virtual void Initialise (bool startNextStateAutomatically)
	{
		ModifyWorld ();
		foreach (GameFlowStage gameStage in gameStages) 
		{
			gameStage.Initialise ();
		    gameStage.GameStateInstance.OnStateFinished += OnGameStateFinished;
		}
		if (startNextStateAutomatically)
		{
			StartNextState ();
		}
    }

    public void GoToNextState ()
    {
        StartNextState ();
    }

	protected void StartNextState ()
	{
		// An index past the end does nothing, so calling this after every stage has finished
		// starts nothing.
		if (currentStageIndex < gameStages.Length) 
		{
			currentGameStage = gameStages [currentStageIndex];
			if(currentGameStage != null)
			{
				currentGameStage.GameStateInstance.StartState ();
			}
		}
    }

	protected virtual void OnDestroy ()
	{
		DestroyGameStages ();
	}

    private void Update ()
    {
		if(currentGameStage != null && currentGameStage.GameStateInstance != null)
        {
			currentGameStage.GameStateInstance.Execute ();
        }
	}

	private void OnGameStateFinished ()
	{
		// Clearing it stops Update from executing a finished stage when no stage follows it.
		currentGameStage = null;
		currentStageIndex++;
		if (currentStageIndex < gameStages.Length) 
		{
			StartNextState ();
		} 
		else
		{
			Debug.Log ("GameFlowController: ALL GAME STATES FINISHED!!!!");
			if (OnGameFlowComplete != null)
			{
				OnGameFlowComplete ();
			}
		}
	}

    public void RestartGameFlow ()
	{
		// Only resets the index. The state objects created by Initialise are reused, not rebuilt.
		currentStageIndex = 0;
        StartNextState ();
    }

	public void DestroyGameStages ()
	{
		foreach (GameFlowStage gameStage in gameStages) 
		{
			if (gameStage.GameStateInstance != null)
			{
				// Unsubscribes before destroying each state, so the destroyed state no longer
				// calls this controller.
				gameStage.GameStateInstance.OnStateFinished -= OnGameStateFinished;
			}
			gameStage.DestroyState ();
		}
	}

    /// <summary>
    /// Hook run at the start of Initialise, before any stage state is created; it does nothing
    /// here.
    /// </summary>
    protected virtual void ModifyWorld ()
    {
    }

	[Serializable]
	protected class GameFlowStage
	{
		public TkGameState GameStateInstance
		{
			get
			{
				return gameStateInstance;
			}
		}

		[SerializeField] private GameStateType gameStateType;
		[SerializeField] private TkGameStateHelper gameStateHelper 		= null;
		private TkGameState gameStateInstance							= null;

		/// <summary>
		/// Builds the concrete state for gameStateType and hands it the serialized helper.
		/// </summary>
		public void Initialise ()
		{
			gameStateInstance = CreateNewState ();
			gameStateInstance.InitialiseState (gameStateHelper);
		}

		public void DestroyState ()
		{
			if (gameStateInstance != null)
			{
				gameStateInstance.DestroyState ();
			}
		}
		    
        private TkGameState CreateNewState ()
        {
            // Maps each enum value to its state class; any value not listed yields null.
            switch (gameStateType)
            {
                case GameStateType.CleaningState:
                    return new TkGameStateCleaning ();
                case GameStateType.BuildingState:
                    return new TkGameStateBuilding ();
                case GameStateType.DestructionState:
                    return new TkGameStateDestruction ();
                case GameStateType.FreeFlow:
                    return new TkGameStateFreeFlow ();
                case GameStateType.TutorialControlsState:
				return new TkGameStateTutorialControls ();
				case GameStateType.TutorialCleaningState:
					return new TkGameStateTutorialCleaning ();
				case GameStateType.TutorialWallBuildingState:
					return new TkGameStateTutorialWallBuilding ();
				case GameStateType.TutorialRoofBuildingState:
					return new TkGameStateTutorialRoofBuilding ();
				case GameStateType.TutorialDestructionState:
					return new TkGameStateTutorialDestruction ();
				case GameStateType.TutorialDrivingToGridState:
					return new TkGamestateTutorialDrivingToGrid ();
				case GameStateType.TutorialCameraRotationState:
					return new TkGameStateTutorialCameraRotation ();
				case GameStateType.TutorialPostTutorialState:
					return new TkGameStatePostTutorial ();
                default:
                    return null;
            }
        }
    }
}
