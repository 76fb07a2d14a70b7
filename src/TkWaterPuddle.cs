/*
 * Water variant of the puddle: it sets the water splash sound name and turns the vehicle's water
 * trail on when it enters and off when it leaves.
 */
using UnityEngine;

#pragma warning disable 0649
public class TkWaterPuddle : TkPuddle
{
	public override void Initialise()
	{
		soundName = "sfx_water_splash";
	}

	protected override void ActivateParticle(TkVehicle vehicle)
	{
		vehicle.VehicleParticleHelper.PlayWaterTrail();
	}

	protected override void DeactivateParticle(TkVehicle vehicle)
	{
		vehicle.VehicleParticleHelper.StopWaterTrail();
	}
}
