/*
 * Base life cycle for a game state. InitialiseState stores and initialises an optional helper,
 * then lets the subclass set its state type. An active flag makes StartState and FinishState each
 * run their hooks once per activation. Finishing cleans listeners, runs the subclass hook, then
 * raises OnStateFinished.
 */
using UnityEngine;

public class TkGameState {
	public System.Action OnStateFinished;
	protected TkGameStateHelper myStateHelper;
	bool isActiveState;
	protected GameStateType gameStateType = GameStateType.None;

	public TkGameState () {

	}

	public GameStateType GameStateType { get { return gameStateType; } }
	public virtual void InitialiseState (TkGameStateHelper stateHelper) {
		myStateHelper = stateHelper;
		if (myStateHelper != null) {
			myStateHelper.Initialise ();
		}

		SetGameState ();
	}

	/// <summary>
	/// Calls while already active are ignored, so ResetState runs before OnStartedAction once per
	/// activation.
	/// </summary>
	public void StartState () {
		if (!isActiveState) {
			isActiveState = true;

			ResetState ();
			OnStartedAction ();
		}
	}



	protected virtual void OnStartedAction () {

	}

	public virtual void Execute () {

	}
	protected void FinishState () {
		if (isActiveState) {
			isActiveState = false;
			CleanListeners ();

			OnFinishedAction ();

			if (OnStateFinished != null) {
				OnStateFinished ();
			}
		}
	}
	protected virtual void OnFinishedAction () {

	}



	protected virtual void SetGameState () {
		gameStateType = GameStateType.None;
	}

	protected virtual void ResetState () {

	}


	protected virtual void CleanListeners () {

	}

	public virtual void DestroyState () {
		CleanListeners ();
	}

	public void ForceEndState () {
		FinishState ();
	}
}
