/*
 * Keeps the washing station light particle on while at least one vehicle is inside, by counting
 * vehicle entries and exits.
 */
using UnityEngine;

public class TkWashingLightTrigger : MonoBehaviour
{
	[SerializeField]
	private TkParticlePlayer particlePlayer;

	private int vehicleNumInWashingMachine;

	private void OnTriggerEnter(Collider other)
	{
		TkVehicle vehicle = GetVehicleComponent(other);
		if (vehicle == null)
		{
			return;
		}
		// Example: two vehicles enter (count 0 to 2), and the light starts on the first one. The
		// first vehicle leaves (count 1) and the light stays on. The second leaves (count 0) and
		// the light stops.
		if (vehicleNumInWashingMachine == 0)
		{
			particlePlayer.Play(TkParticleEnum.WashingStation_Light);
		}
		vehicleNumInWashingMachine++;
	}

	private void OnTriggerExit(Collider other)
	{
		TkVehicle vehicle = GetVehicleComponent(other);
		if (vehicle == null)
		{
			return;
		}
		vehicleNumInWashingMachine--;
		if (vehicleNumInWashingMachine == 0)
		{
			particlePlayer.Stop(TkParticleEnum.WashingStation_Light);
		}
	}

	private TkVehicle GetVehicleComponent(Collider other)
	{
		TkVehicle vehicle = null;
		if (1 << other.gameObject.layer == (int)TKLayer.VehicleTriggerCol)
		{
			vehicle = other.GetComponent<TkVehicle>();
		}
		return vehicle;
	}
}
