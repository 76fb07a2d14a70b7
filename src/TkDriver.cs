/*
 * Animates the driver seated in a vehicle. Initialise caches components and starts the idle clip.
 * It then subscribes to greet events from TkDriverTriggerHelper and to the vehicle's activation,
 * move and slow-down events, each mapped to one clip. OnDestroy unsubscribes and kills the
 * rotation tween. GreetToPlayer turns the driver toward the main camera and plays a stand-up wave
 * and a hello sound. RevertToSeatAndPlayIdleAnimation rotates back to zero local rotation and
 * plays idle.
 */
using UnityEngine;
using DG.Tweening;

public class TkDriver : MonoBehaviour 
{
	private TkVehicle						vehicle;
	private Animation						animation;
	private TkDriverTriggerHelper			driverTriggerHelper;
	private	TkAnimalSoundHelper				animalSoundHelper;
	private TkAnimationPlayer				driverAnimationPlayer;
	private Tweener							rotateDriveInTutorialTweener;
	private Vector3							particleOffset = new Vector3(0, 1f, 0);
	private Camera							mainCamera;
	private float							greetDurationInTutorial = 2f;
    
	public float GreetDurationInTutorial {
		get {
			return greetDurationInTutorial;
		}
	}

	public void Initialise (TkVehicle vehicle)
	{
		this.vehicle 		= vehicle;
		mainCamera			= Camera.main;
		animation			= GetComponentInChildren<Animation>();
		animalSoundHelper	= GetComponent<TkAnimalSoundHelper>();
		driverTriggerHelper	= GetComponent<TkDriverTriggerHelper>();

		// Until this runs, the trigger helper ignores every trigger enter and exit.
		driverTriggerHelper.Initialise(this);
		driverAnimationPlayer = new TkAnimationPlayer(animation);
		PlayDriverIdleAnimation();
		
		SetupEvents();	
	}

	public void ShockAllAnimalsAround () 
	{
		driverTriggerHelper.AllAnimalsRunToNextPoint();
	}

	void OnDestroy ()
	{
		CleanEvents();
		TkUtils.KillTween(rotateDriveInTutorialTweener);
	}
	
	private void SetupEvents ()
	{
		driverTriggerHelper.OnGreetLeftAction 	+= PlayDriverLeftGreetAnimation;
		driverTriggerHelper.OnGreetRightAction	+= PlayDriverRightGreetAnimation;
		vehicle.OnVehicleActivated				+= PlayDriverIdleAnimation;
		vehicle.VehicleController.OnMoveVehicleAction	+= PlayDriverDrivingAnimation;
		vehicle.VehicleController.OnSlowDownVehicleAction+= PlayDriverIdleAnimation;
	}
	
	private void CleanEvents ()
	{
		// vehicle is only assigned in Initialise, so unsubscribing is skipped when Initialise
		// never ran.
		if (vehicle != null) 
		{
			driverTriggerHelper.OnGreetLeftAction 	-= PlayDriverLeftGreetAnimation;
			driverTriggerHelper.OnGreetRightAction	-= PlayDriverRightGreetAnimation;
			vehicle.OnVehicleActivated				-= PlayDriverIdleAnimation;
			vehicle.VehicleController.OnMoveVehicleAction	-= PlayDriverDrivingAnimation;
			vehicle.VehicleController.OnSlowDownVehicleAction-= PlayDriverIdleAnimation;
		}
	}
	
	public void GreetToPlayer ()
	{
		// Killing the previous tween first keeps a look-at and a return rotation from driving the
		// transform at the same time.
		TkUtils.KillTween(rotateDriveInTutorialTweener);
		// Rotates over 0.8 seconds toward the camera position read at the moment of the call.
		rotateDriveInTutorialTweener = transform.DOLookAt(mainCamera.transform.position, 0.8f, AxisConstraint.None, null);
		PlayDriverStandUpGreetAnimation();
		PlayGreetSound();
	}
	
	public void RevertToSeatAndPlayIdleAnimation ()
	{
		TkUtils.KillTween(rotateDriveInTutorialTweener);
		rotateDriveInTutorialTweener = transform.DOLocalRotate(Vector3.zero, 0.8f, RotateMode.Fast);
		PlayDriverIdleAnimation();
	}
	
	public void HideDriver ()
	{
		gameObject.SetActive(false);
	}
	
	public void ShowDriver ()
	{
		gameObject.SetActive(true);
	}
	
	public bool IsDriverVehicleActived ()
	{
		return vehicle.IsActiveVehicle;
	}
	
	/// <summary>
	/// Overload that matches the OnVehicleActivated signature; the vehicle argument is ignored.
	/// </summary>
	private void PlayDriverIdleAnimation (TkVehicle vehicle)
	{
		driverAnimationPlayer.Play("An_Animal_OnVehicleIdle");
	}

	public void PlayDriverIdleAnimation ()
	{
		driverAnimationPlayer.Play("An_Animal_OnVehicleIdle");
	}
	
	private void PlayDriverHitAnimation ()
	{
		driverAnimationPlayer.Play("An_Animal_OnVehicleHorn");
	}

	/// <summary>
	/// Speed and reversing are ignored; every move event plays the same driving clip.
	/// </summary>
	private void PlayDriverDrivingAnimation (float speed, bool isReversing)
	{
		driverAnimationPlayer.Play("An_Animal_OnVehicleDriving");
	}

	private void PlayDriverLeftGreetAnimation ()
	{
		driverAnimationPlayer.Play("An_Animal_OnVehicleWaveLeft");
	}
	
	private void PlayDriverRightGreetAnimation ()
	{
		driverAnimationPlayer.Play("An_Animal_OnVehicleWaveRight");
	}
	
	private void PlayDriverStandUpGreetAnimation ()
	{
		driverAnimationPlayer.Play("An_Animal_OnVehicleWaveStandUp");
	}

	private void PlayGreetSound ()
	{
		// The sound helper is initialised on the first greet, and only when the global animals
		// manager and its sound helper exist. Otherwise no sound plays.
		if (TkAnimalsManager.Instance != null && TkAnimalsManager.Instance.SoundHelper != null) 
		{
			if (!animalSoundHelper.IsInitialised) 
			{
				animalSoundHelper.Initialise(TkAnimalsManager.Instance.SoundHelper);
			}

			animalSoundHelper.PlayHelloSound();
		}
	}
}
