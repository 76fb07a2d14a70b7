/*
 * While a vehicle passes through the trigger, its star particles are swapped for bubbles.
 * bubbleLifeTime seconds after it leaves, the bubbles stop and the stars play again. The
 * dictionary holds each vehicle's delayed stop. Re-entering before that stop runs cancels it, so
 * the bubbles keep playing without restarting. OnDestroy cancels every pending stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TkWashingBubbleTrigger : MonoBehaviour
{
	private IEnumerator stopBubble;

	[SerializeField]
	private float bubbleLifeTime = 4f;

	private Dictionary<TkVehicle, IEnumerator> vehicleBubblesDictionary = new Dictionary<TkVehicle, IEnumerator>();

	private void OnDestroy()
	{
		foreach (IEnumerator enumerator in vehicleBubblesDictionary.Values)
		{
			TkUtils.CancelInvokeHelperEnumerator(enumerator);
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		AttachBubbleToCurTruck(GetVehicleComponent(other));
	}

	private void OnTriggerExit(Collider other)
	{
		DeattachBubbleToCurTruck(GetVehicleComponent(other));
	}

	private void AttachBubbleToCurTruck(TkVehicle vehicle)
	{
		if (vehicle != null)
		{
			vehicle.VehicleParticleHelper.Stop(TkParticleEnum.Vehicle_Stars);
			// Only vehicles without an entry get Play; a vehicle that re-enters within the delay
			// still has bubbles running.
			if (!vehicleBubblesDictionary.ContainsKey(vehicle))
			{
				vehicle.VehicleParticleHelper.Play(TkParticleEnum.Vehicle_Bubbles);
			}
			else
			{
				// The cancelled entry stays in the dictionary until the vehicle's next exit
				// replaces it.
				TkUtils.CancelInvokeHelperEnumerator(vehicleBubblesDictionary[vehicle]);
			}
		}
	}

	private void DeattachBubbleToCurTruck(TkVehicle vehicle)
	{
		if (vehicle != null)
		{
			if (!vehicleBubblesDictionary.ContainsKey(vehicle))
			{
				IEnumerator stopEnumerator = InvokeHelper.Invoke(() => StopBubbles(vehicle), bubbleLifeTime);
				vehicleBubblesDictionary.Add(vehicle, stopEnumerator);
			}
			else
			{
				// Reached after a re-entry; the next exit overwrites the cancelled entry with a
				// fresh delayed stop, so the full bubbleLifeTime counts again from this exit.
				vehicleBubblesDictionary[vehicle] = InvokeHelper.Invoke(() => StopBubbles(vehicle), bubbleLifeTime);
			}
		}
	}

	private TkVehicle GetVehicleComponent(Collider other)
	{
		TkVehicle vehicle = null;
		// Colliders of other layers give null, which both attach and detach ignore.
		if (1 << other.gameObject.layer == (int)TKLayer.VehicleTriggerCol)
		{
			vehicle = other.GetComponent<TkVehicle>();
		}
		return vehicle;
	}

	private void StopBubbles(TkVehicle vehicle)
	{
		if (vehicleBubblesDictionary.ContainsKey(vehicle))
		{
			// Removing the entry lets the vehicle's next entry start bubbles again through Play.
			vehicleBubblesDictionary.Remove(vehicle);
		}
		vehicle.VehicleParticleHelper.Play(TkParticleEnum.Vehicle_Stars);
		// StopEmitting lets bubbles already in the air finish instead of clearing them.
		vehicle.VehicleParticleHelper.Stop(TkParticleEnum.Vehicle_Bubbles, ParticleSystemStopBehavior.StopEmitting);
	}
}
