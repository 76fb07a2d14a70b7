/*
 * Base for map machines that forwards an optional idle-animation trigger to two virtual hooks.
 * Initialise subscribes the hooks to the trigger's events, OnDestroy unsubscribes them, and
 * subclasses override the empty hooks.
 */
using UnityEngine;

public class TkMachine : TkMapInitialisable
{
	[SerializeField]
	protected TkMachineIdleAnimationTrigger idleAnimationTrigger;

	public override void Initialise()
	{
		if (idleAnimationTrigger != null)
		{
			idleAnimationTrigger.ActiveVehicleNearby += OnActiveVehicleNearby;
			idleAnimationTrigger.ActiveVehicleExitTrigger += OnActiveVehicleExitTrigger;
		}
	}

	/// <summary>
	/// Detection stays off until this is called with true, because the trigger's listening flag
	/// starts false.
	/// </summary>
	public void ToggleIdleAnimationDetection(bool on)
	{
		if (idleAnimationTrigger != null)
		{
			idleAnimationTrigger.ToggleListenForActiveVehicle(on);
		}
	}

	protected virtual void OnDestroy()
	{
		if (idleAnimationTrigger != null)
		{
			idleAnimationTrigger.ActiveVehicleNearby -= OnActiveVehicleNearby;
			idleAnimationTrigger.ActiveVehicleExitTrigger -= OnActiveVehicleExitTrigger;
		}
	}

	protected virtual void OnActiveVehicleNearby()
	{
	}

	protected virtual void OnActiveVehicleExitTrigger()
	{
	}
}
