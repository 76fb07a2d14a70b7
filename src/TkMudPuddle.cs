/*
 * Mud variant of the puddle: it sets the mud splash sound name and turns the vehicle's mud trail
 * on when it enters and off when it leaves.
 */
using UnityEngine;

#pragma warning disable 0649
public class TkMudPuddle : TkPuddle
{
	public override void Initialise()
	{
		soundName = "sfx_mud_splash";
	}

	protected override void ActivateParticle(TkVehicle vehicle)
	{
		vehicle.VehicleParticleHelper.PlayMudTrail();
	}

	protected override void DeactivateParticle(TkVehicle vehicle)
	{
		vehicle.VehicleParticleHelper.StopMudTrail();
	}
}
