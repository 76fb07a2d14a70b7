/*
 * Tracks vehicles on the vehicle trigger layer while they are inside this trigger and lets
 * subclasses start and stop trail effects on entry and exit. Each frame, an active vehicle that is
 * following its agent gets dirtier and starts the sound named by soundName, which subclasses set.
 * An active vehicle that stops following, or that leaves, stops the sound. playingSound keeps
 * PlaySound and StopSound from repeating every frame.
 */
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0649
[RequireComponent(typeof(Collider))]
public class TkPuddle : TkMapInitialisable
{
	protected TkVehicle activeVehicleInPuddle;
	
	private bool playingSound = false;

	protected string soundName = string.Empty;
	
	[SerializeField] private float vehicleDirtAdjustment = 0.0025f;

	private List<TkVehicle> vehiclesInPuddle = new List<TkVehicle>();

	private void OnTriggerEnter(Collider other)
	{
		// Shifting 1 by the layer index gives a one-bit mask, for example layer 3 becomes 8. Only
		// an exact match with VehicleTriggerCol passes.
		if ((1 << other.gameObject.layer) != (int) TKLayer.VehicleTriggerCol)
		{
			return;
		}
		
		TkVehicle vehicle = other.GetComponent<TkVehicle>();
		
		// The Contains check keeps a vehicle from being listed twice if enter fires again.
		if (vehicle != null && !vehiclesInPuddle.Contains(vehicle))
		{
			vehiclesInPuddle.Add(vehicle);
			ActivateParticle(vehicle);
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if ((1 << other.gameObject.layer) != (int) TKLayer.VehicleTriggerCol)
		{
			return;
		}

		TkVehicle vehicle = other.GetComponent<TkVehicle>();

		if (vehicle != null && vehiclesInPuddle.Contains(vehicle))
		{
			vehiclesInPuddle.Remove(vehicle);
			DeactivateParticle(vehicle);

			if (vehicle.IsActiveVehicle && playingSound)
			{
				StopSound();
			}
		}
	}

	private void Update()
	{
		if (vehiclesInPuddle.Count > 0)
		{
			for (int i = 0; i < vehiclesInPuddle.Count; i++)
			{
				TkVehicle vehicle = vehiclesInPuddle[i];

				if (vehicle.IsActiveVehicle)
				{
					if (vehicle.VehicleController.IsFollowingAgent)
					{
						OnVehicleMoveInPuddle(vehicle);
					}
					else
					{
						if (playingSound)
						{
							StopSound();
						}
					}
				}
			}
		}
	}

	protected virtual void ActivateParticle(TkVehicle vehicle) { }

	protected virtual void DeactivateParticle(TkVehicle vehicle) { }

	private void OnVehicleMoveInPuddle(TkVehicle vehicle)
	{
		// Runs every frame while the vehicle moves, so dirt builds up per frame, not per second.
		vehicle.VehicleRenderHelper.AdjustDirtyValue(vehicleDirtAdjustment);

		if (!playingSound)
		{
			PlaySound();
		}
	}

	private void PlaySound()
	{
		playingSound = true;

		// A sound with this name that is already playing is not started again, but playingSound is
		// still set, so StopSound will later stop it.
		if (!TkEnvironmentManager.Instance.SoundPlayer.IsPlaying(soundName))
		{
			TkEnvironmentManager.Instance.SoundPlayer.PlaySound(soundName);
		}	
	}

	private void StopSound()
	{
		playingSound = false;
		
		TkEnvironmentManager.Instance.SoundPlayer.StopSound(soundName);
	}
}
