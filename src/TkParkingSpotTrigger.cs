/*
 * Parks an active vehicle of an accepted type once it has stayed in the spot at or below a speed
 * of 4 for stayTime seconds, and releases it when it leaves or stops being active. The trigger
 * callbacks only choose the candidate vehicle. Update adds up stay time, calls EnterParkingMode,
 * and then waits for the vehicle's OnVehicleParked before turning on the particles and sound and
 * raising this spot's OnVehicleParked. OnVehicleExit resets all per-vehicle state, and it is also
 * called when listening is switched off.
 */
using System;
using UnityEngine;

public class TkParkingSpotTrigger : MonoBehaviour
{
	private readonly float vehicleStopSpeed = 4f;

	public Action<TkVehicle> OnVehicleParked;

	public Action<TkVehicle> OnVehicleExited;

	[SerializeField]
	private float stayTime;

	[SerializeField]
	private TkSoundHelper soundHelper;

	[SerializeField]
	private TkVehicleType[] acceptableVehicles;

	private TkVehicle vehicleInSpot;

	private TkParticlePlayer particlePlayer;

	private float currentStayTime;

	private bool enteringParkingMode;

	private bool listenForVehicles = true;

	private int soundID = -1;

	public void Initialise()
	{
		particlePlayer = GetComponentInChildren<TkParticlePlayer>();
		if (particlePlayer != null)
		{
			particlePlayer.Initialise();
		}
		ToggleParticle(false);
	}

	private void OnTriggerEnter(Collider other)
	{
		if (listenForVehicles && vehicleInSpot == null && 1 << other.gameObject.layer == (int)TKLayer.VehicleTriggerCol)
		{
			TkVehicle vehicle = other.GetComponent<TkVehicle>();
			if (vehicle != null && CheckIfValidVehicle(vehicle.GetVehicleType) && vehicle.IsActiveVehicle && vehicle.CurrentParkedSpot() == null)
			{
				vehicleInSpot = vehicle;
			}
		}
	}

	/// <summary>
	/// Picks up a vehicle that was already inside when the spot became free or listening resumed,
	/// since OnTriggerEnter does not fire again for a collider that is still overlapping.
	/// </summary>
	private void OnTriggerStay(Collider other)
	{
		if (listenForVehicles && vehicleInSpot == null && 1 << other.gameObject.layer == (int)TKLayer.VehicleTriggerCol)
		{
			TkVehicle vehicle = other.GetComponent<TkVehicle>();
			if (vehicle != null && vehicle.IsActiveVehicle && vehicle.CurrentParkedSpot() == null && CheckIfValidVehicle(vehicle.GetVehicleType))
			{
				vehicleInSpot = vehicle;
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (1 << other.gameObject.layer == (int)TKLayer.VehicleTriggerCol)
		{
			TkVehicle vehicle = other.GetComponent<TkVehicle>();
			if (vehicle != null && vehicle == vehicleInSpot)
			{
				OnVehicleExit();
			}
		}
	}

	private void Update()
	{
		if (listenForVehicles && vehicleInSpot != null)
		{
			if (CanVehicleInSpotEnterParkingMode())
			{
				// Stay time grows only in frames where the vehicle may park, and it resets only on
				// exit. With stayTime 2, two separate one-second slow spells still park the
				// vehicle even if it sped up in between.
				currentStayTime += Time.deltaTime;
				if (currentStayTime >= stayTime)
				{
					ParkVehicle();
				}
			}
			// Runs every frame, so a vehicle that turns inactive while inside is released without
			// a trigger exit.
			CheckIfVehicleExit();
		}
	}

	private void OnVehicleEnteredParkingMode()
	{
		if (vehicleInSpot != null)
		{
			ToggleParticle(true);
			vehicleInSpot.OnVehicleParked -= OnVehicleEnteredParkingMode;
			if (OnVehicleParked != null)
			{
				OnVehicleParked(vehicleInSpot);
			}
		}
		// Cleared even when no vehicle remains, so a new candidate can begin parking.
		enteringParkingMode = false;
	}

	private void CheckIfVehicleExit()
	{
		if (vehicleInSpot == null || !vehicleInSpot.IsActiveVehicle)
		{
			OnVehicleExit();
		}
	}

	private bool CheckIfValidVehicle(TkVehicleType vehicleType)
	{
		bool isValid = false;
		foreach (TkVehicleType acceptableVehicle in acceptableVehicles)
		{
			if (acceptableVehicle == vehicleType)
			{
				isValid = true;
				break;
			}
		}
		return isValid;
	}

	private void ParkVehicle()
	{
		if (vehicleInSpot != null)
		{
			vehicleInSpot.OnVehicleParked += OnVehicleEnteredParkingMode;
			vehicleInSpot.EnterParkingMode(this);
			// While this flag is set, CanVehicleInSpotEnterParkingMode returns false, so
			// ParkVehicle is not called again every frame while the vehicle finishes parking.
			enteringParkingMode = true;
		}
	}

	private void OnVehicleExit()
	{
		// The exit event and ExitParkingMode apply only to a vehicle parked at this spot; a
		// candidate that never parked is just dropped.
		if (vehicleInSpot != null && vehicleInSpot.CurrentParkedSpot() == this)
		{
			if (OnVehicleExited != null)
			{
				OnVehicleExited(vehicleInSpot);
			}
			vehicleInSpot.ExitParkingMode();
			vehicleInSpot.OnVehicleParked -= OnVehicleEnteredParkingMode;
		}
		currentStayTime = 0f;
		vehicleInSpot = null;
		enteringParkingMode = false;
		ToggleParticle(false);
	}

	private void ToggleParticle(bool on)
	{
		if (particlePlayer != null)
		{
			if (on)
			{
				particlePlayer.Play();
				if (soundHelper != null)
				{
					// soundID keeps the last sound played so the off branch can stop it; it holds
					// -1 before any sound has played.
					soundID = soundHelper.PlaySound("ui_parking_space", transform.position);
				}
			}
			else
			{
				particlePlayer.Stop(true);
				if (soundHelper != null)
				{
					soundHelper.StopSound(soundID, 0f);
				}
			}
		}
	}

	private bool CanVehicleInSpotEnterParkingMode()
	{
		// The speed limit of 4 is compared with the controller's current speed in whatever units
		// GetCurrentSpeed returns.
		return !enteringParkingMode && listenForVehicles && vehicleInSpot.IsActiveVehicle && vehicleInSpot.CurrentParkedSpot() == null && vehicleInSpot.VehicleController.GetCurrentSpeed() <= vehicleStopSpeed;
	}

	public void ToggleListenForVehicles(bool on)
	{
		listenForVehicles = on;
		if (!on)
		{
			OnVehicleExit();
		}
	}
}
