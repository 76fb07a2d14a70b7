/*
 * Prepares the world for the tutorial before its stages are created. Every vehicle has touch input
 * turned off and is moved to the configured location for its type, and the crane turns its arm
 * backward.
 */
using UnityEngine;

public class TkTutorialGameFlowController : TkGameFlowController
{
	[SerializeField] private TkTutorialTruckLocation [] trucksLocation		= null;

	protected override void ModifyWorld ()
	{
		TkVehicle [] vehicles = TkVehiclesManager.Instance.Vehicles;
		for (int i = 0; i < vehicles.Length; i++) 
		{
			vehicles [i].ToggleTouch (false);
			SetVehicleLocation (vehicles [i]);
			SetSpecialVehiclesArm (vehicles [i]);
		}
	}

	private void SetVehicleLocation (TkVehicle vehicle)
	{
		for (int i = 0; i < trucksLocation.Length; i++)
		{
			// The loop does not break, so when several locations share a vehicle type, the last
			// match decides the placement.
			if (trucksLocation [i] != null && vehicle.GetVehicleType == trucksLocation [i].VehicleType)
			{
				vehicle.transform.SetPositionAndRotation (trucksLocation [i].transform.position, trucksLocation [i].transform.rotation);
			}
		}
	}

	private void SetSpecialVehiclesArm (TkVehicle vehicle)
	{
		if (vehicle.GetVehicleType == TkVehicleType.Crane)
		{
			ITkVehicleWithArm crane = vehicle as ITkVehicleWithArm;
			crane.RotateArmToBackwardDirection ();
		}
	}
}
