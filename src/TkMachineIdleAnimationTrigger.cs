/*
 * Collider trigger that reports when the active vehicle enters and leaves, but only while
 * listening is switched on; it is off by default. It tracks at most one vehicle and subscribes to
 * that vehicle's OnVehicleDeactivated, so a vehicle deactivated while inside counts as leaving
 * even without OnTriggerExit.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TkMachineIdleAnimationTrigger : MonoBehaviour
{
	public Action ActiveVehicleNearby;

	public Action ActiveVehicleExitTrigger;

	private bool listenForActiveVehicle;

	private TkVehicle vehicleOnTrigger;

	public void ToggleListenForActiveVehicle(bool on)
	{
		listenForActiveVehicle = on;
	}

	private void OnDestroy()
	{
		if (vehicleOnTrigger != null)
		{
			vehicleOnTrigger.OnVehicleDeactivated -= OnVehicleExitedTrigger;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// Builds a one-bit mask from the collider's layer and compares it with VehicleTriggerCol,
		// so it matches only when that enum value is exactly this layer's bit.
		if (listenForActiveVehicle && 1 << other.gameObject.layer == (int)TKLayer.VehicleTriggerCol)
		{
			TkVehicle vehicle = other.GetComponent<TkVehicle>();
			if (vehicle != null && vehicle.IsActiveVehicle)
			{
				// Only one vehicle is tracked; a second entry replaces it after unsubscribing
				// from the first.
				if (vehicleOnTrigger != null)
				{
					vehicleOnTrigger.OnVehicleDeactivated -= OnVehicleExitedTrigger;
				}
				vehicleOnTrigger = vehicle;
				vehicleOnTrigger.OnVehicleDeactivated += OnVehicleExitedTrigger;
				if (ActiveVehicleNearby != null)
				{
					ActiveVehicleNearby();
				}
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (listenForActiveVehicle && 1 << other.gameObject.layer == (int)TKLayer.VehicleTriggerCol)
		{
			TkVehicle vehicle = other.GetComponent<TkVehicle>();
			// Exits of vehicles other than the tracked one are ignored.
			if (vehicle != null && vehicle == vehicleOnTrigger)
			{
				OnVehicleExitedTrigger(vehicle);
			}
		}
	}

	private void OnVehicleExitedTrigger(TkVehicle vehicle)
	{
		// Unsubscribing before clearing keeps a later deactivation of this vehicle from raising a
		// second exit event.
		vehicleOnTrigger.OnVehicleDeactivated -= OnVehicleExitedTrigger;
		vehicleOnTrigger = null;
		if (ActiveVehicleExitTrigger != null)
		{
			ActiveVehicleExitTrigger();
		}
	}
}
