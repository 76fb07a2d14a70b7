/*
 * Base for tutorial game states built around one vehicle and the vehicle it unlocks next.
 * Initialisation caches the camera, the fireworks anchor, the tutorial helper and both vehicles'
 * UI. Starting subscribes to vehicle activation, which sets off a chain: mask, greeting, camera
 * zoom, then reseating the driver. While freezing is requested, each frame keeps the vehicle
 * frozen. Finishing drives the vehicle to the helper's target and turns off its input. Subclasses
 * hook in through the virtual callbacks and through the protected helpers for freezing, fireworks
 * and the unlock sequence.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;

public class TkTutorialGameState : TkGameState
{
	/// <summary>
	/// Both are None here; they select which vehicles SetupStateVehicle and SetupNextVehicle look
	/// up on the map.
	/// </summary>
	protected TkVehicleType stateVehicleType							= TkVehicleType.None;
	protected TkVehicleType vehicleToUnlock 							= TkVehicleType.None;
    protected Camera mainCamera                                         = null;
	protected TkUISwitchVehicleButton stateVehicleButton                = null;
	protected TkUIPressableObject[] buttonsOnStateVehiclePanel          = null;
	protected TkVehicle stateVehicle                                    = null;
	protected Transform destinationOnMap                                = null;
	protected TkTutorialGameStateHelper tutorialStateHelper				= null;
	protected TkUISwitchVehicleButton nextVehicleButton					= null;
	protected bool freezeVehicle                                        = false;
	protected TKUIBasicButton vehicleHintPanelButton 					= null;
	protected IEnumerator onCompletedFireworksEnumerator 				= null;
    protected TkUIPanel uiPanel                                         = null;
	private ParticleSystem confettiParticleSystem 						= null;
	private bool waitingToShowUIFingerHint 								= false;
	private IEnumerator completedVehicleActivedAnimation 				= null;
	private Transform fireworksTransform 								= null;

	public override void InitialiseState (TkGameStateHelper stateHelper)
	{
		base.InitialiseState (stateHelper);

		mainCamera = Camera.main;
		fireworksTransform = TkUIManager.Instance.FireworksTransform;
		// The helper must be a TkTutorialGameStateHelper; the cast gives null for any other
		// helper.
		tutorialStateHelper = stateHelper as TkTutorialGameStateHelper;
		SetupStateVehicle ();
		SetupNextVehicle ();
	}

    protected override void OnStartedAction ()
    {
        TkVehiclesManager.Instance.OnNewVehicleActivated += OnStateVehicleActivated;
    }

    public override void Execute ()
    {
		// Re-freezes on every frame while freezeVehicle is set, undoing any release of the
		// vehicle's movement.
		if (freezeVehicle && !stateVehicle.VehicleController.MovementFrozen) 
		{
			stateVehicle.VehicleController.FreezeMovement ();
		}

		if (waitingToShowUIFingerHint && stateVehicle.IsInBuildingArea ())
		{
			waitingToShowUIFingerHint = false;
		}
    }

	protected override void OnFinishedAction ()
    {
        // Ends player control. The vehicle heads to the helper's target, its button and touch
        // input are switched off, and Execute stops re-freezing it.
        MoveToDestinationPoint ();
		stateVehicleButton.ToggleInput (false);
        stateVehicle.ToggleTouch (false);
		freezeVehicle = false;
		TkUIManager.Instance.HintFinger.HideHintFinger ();
    }

    protected override void CleanListeners ()
    {
        base.CleanListeners ();

		// Cancels pending timed callbacks and removes handlers that may never have fired. The
		// manager is null-checked so that cleanup completes even when it no longer exists.
		InvokeHelper.CancelInvoke(completedVehicleActivedAnimation);
        InvokeHelper.CancelInvoke(onCompletedFireworksEnumerator);

        if(nextVehicleButton != null)
        {
            nextVehicleButton.TutorialOnMovedToPanel -= OnNextVehicleButtonStartMoveToUIPosition;
        }

        if(TkVehiclesManager.Instance != null)
        {
            TkVehiclesManager.Instance.OnNewVehicleActivated -= OnStateVehicleActivated;
        }
    }

    protected virtual void OnStateVehicleActivated (TkVehicle vehicle)
    {
        // Runs once: it unsubscribes first, then freezes the vehicle and masks the screen around
        // it. The mask's completion callback starts the greeting and camera zoom, and the zoom's
        // completion reseats the driver.
        TkVehiclesManager.Instance.OnNewVehicleActivated -= OnStateVehicleActivated;
		stateVehicle.VehicleController.FreezeMovement ();
		TkUIManager.Instance.UiMask.ActiveMask (mainCamera, stateVehicle.transform, 2.0f, false, 0.8f, PlayVehicleActivedAnimation);
		TkUIManager.Instance.UiMask.ToggleCircleImage (false);
    }

	protected virtual void OnVehicleActivedAnimationCompleted ()
    {
		stateVehicle.Driver.RevertToSeatAndPlayIdleAnimation ();
    }

	protected virtual void OnNextVehicleButtonStartMoveToUIPosition ()
    {
        // Runs once; the subscription is made in SetupNextVehicle and is also removed in
        // CleanListeners.
        nextVehicleButton.TutorialOnMovedToPanel -= OnNextVehicleButtonStartMoveToUIPosition;
    }

    protected virtual void OnFireworksCompleted ()
	{
		TkUIManager.Instance.SoundHelper.StopSound ("sfx_confetti", 1.0f);
    }

    protected void MoveToDestinationPoint ()
	{
		// With no target configured, the vehicle stays where it is.
		if (tutorialStateHelper.GetVehicleMoveToTarget () != null) 
		{
			stateVehicle.VehicleController.MoveToPointAuto (tutorialStateHelper.GetVehicleMoveToTarget (), tutorialStateHelper.MoveToPositionSpeed ());
		}
	}

	private void PlayVehicleActivedAnimation ()
	{
		stateVehicle.Driver.GreetToPlayer ();
		TkCameraController.Instance.ZoomInVehicelInTutorial (OnVehicleActivedAnimationCompleted);
    }

    protected void FreezeStateVehicle ()
	{
		// The flag makes Execute keep the freeze in force on later frames, not just this one.
		freezeVehicle = true;
        TkVehiclesManager.Instance.ForceStopActiveVehicleMovement ();
		stateVehicle.VehicleController.FreezeMovement ();
	}

    protected void PlayNextVehicleButtonUnlockSequence ()
    {
        if (nextVehicleButton != null)
        {
            nextVehicleButton.PlayTutorialUnlockSequence ();
        }
        // Runs after the unlock sequence starts; it cancels the pending fireworks callback and
        // removes the particle.
        StopTutorialFireworks ();
    }

    protected void DisableAllVehicleButtons ()
	{
        foreach (TkUIPressableObject button in buttonsOnStateVehiclePanel)
        {
            button.ToggleInput (false);
        }
	}

	protected void PlayTutorialFireworks ()
	{
		TkUIManager.Instance.SoundHelper.PlaySound ("sfx_confetti", null);
        confettiParticleSystem = TkEnvironmentManager.Instance.ParticleHelper.ShowParticleAt (TkParticleEnum.Tutorial_Fireworks, fireworksTransform, 1.0f, 1.0f);
        TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_fireworks", null);
		// Schedules OnFireworksCompleted after the helper's FireworkDuration. The enumerator is
		// kept so that StopTutorialFireworks or CleanListeners can cancel it.
		onCompletedFireworksEnumerator = InvokeHelper.Invoke (OnFireworksCompleted, tutorialStateHelper.FireworkDuration);
	}

	protected void StopTutorialFireworks ()
	{
		InvokeHelper.CancelInvoke (onCompletedFireworksEnumerator);
		TkEnvironmentManager.Instance.ParticleHelper.DestroyParticle (confettiParticleSystem);
	}

    /// <summary>
    /// The button, panel and panel buttons are cached only when the vehicle exists on the map; the
    /// result tells the caller whether it did.
    /// </summary>
    protected bool SetupStateVehicle ()
	{
		TkVehicle vehicle = TkVehiclesManager.Instance.GetVehicleOnMap (stateVehicleType);
		if (vehicle != null)
		{
			stateVehicle = vehicle;
			stateVehicleButton = TkUIManager.Instance.GetSwitchVehicleButton (stateVehicleType);
            uiPanel = TkUIManager.Instance.GetVehicleUIPanel(stateVehicleType);
            buttonsOnStateVehiclePanel = uiPanel.GetButtonsOnPanel;
		}
		return vehicle != null;
	}

	/// <summary>
	/// Subscribes to the next vehicle's button only when that vehicle is on the map.
	/// </summary>
	protected bool SetupNextVehicle ()
	{
		TkVehicle vehicle = TkVehiclesManager.Instance.GetVehicleOnMap (vehicleToUnlock);
		if (vehicle != null)
		{
			nextVehicleButton = TkUIManager.Instance.GetSwitchVehicleButton (vehicleToUnlock);
			nextVehicleButton.TutorialOnMovedToPanel += OnNextVehicleButtonStartMoveToUIPosition;
		}
		return vehicle != null;
	}

    protected void ShowCircle ()
    {
        TkUIManager.Instance.UiMask.ToggleCircleImage (true);
    }

    protected void HideCircle ()
    {
        TkUIManager.Instance.UiMask.ToggleCircleImage (false);
    }
}
