/*
 * Washing station built on TkMachine that plays the machine's Animation as an idle loop when the
 * active vehicle comes near and stops it when the vehicle leaves. Initialise gives each washing
 * point the shared Animation and particle player. It also listens for a point starting its own
 * animation, which cuts the idle short. OnDestroy unsubscribes those listeners and cancels any
 * pending particle stop.
 */
using System.Collections;
using UnityEngine;

public class TkWashingStation : TkMachine
{
	private readonly string idleAnimationName = "Idle";

	[SerializeField]
	private TkWashingStationPoint[] washingStationPoints;

	[SerializeField]
	private TkParticlePlayer particlePlayer;

	[SerializeField]
	private float stopParticleDelay = 1f;

	private TkVehicle currentVehicle;

	private TkWashingStationPoint currentPoint;

	private Animation machineAnimation;

	private bool playingIdle;

	private IEnumerator stopParticleEnumerator;

	public override void Initialise()
	{
		base.Initialise();
		machineAnimation = GetComponentInChildren<Animation>();
		particlePlayer.Initialise();
		foreach (TkWashingStationPoint point in washingStationPoints)
		{
			point.Initialise(machineAnimation, particlePlayer);
			point.StartedPlayingAnimation += OnPointStartedPlayingAnimation;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		TkUtils.CancelInvokeHelperEnumerator(stopParticleEnumerator);
		foreach (TkWashingStationPoint point in washingStationPoints)
		{
			point.StartedPlayingAnimation -= OnPointStartedPlayingAnimation;
		}
	}

	private void OnPointStartedPlayingAnimation()
	{
		// playingIdle separates the idle from a point's animation, since both play on the same
		// Animation component.
		if (playingIdle)
		{
			StopIdleAnimation();
		}
	}

	protected override void OnActiveVehicleNearby()
	{
		// Idle starts only when nothing is playing, so it never interrupts a point's animation.
		// Play with no arguments plays the component's default clip.
		if (machineAnimation != null && !machineAnimation.isPlaying)
		{
			playingIdle = true;
			machineAnimation.Play();
		}
	}

	protected override void OnActiveVehicleExitTrigger()
	{
		// Checks that the clip named Idle is the one playing, so a vehicle leaving mid-wash
		// doesn't stop a point's animation.
		if (machineAnimation != null && machineAnimation.IsPlaying(idleAnimationName))
		{
			StopIdleAnimation();
		}
	}

	private void StopIdleAnimation()
	{
		TkUtils.CancelInvokeHelperEnumerator(stopParticleEnumerator);
		machineAnimation.Stop();
		playingIdle = false;
	}

	private void StopParticle()
	{
		particlePlayer.Stop(TkParticleEnum.WashingStation_WaterAndSoap);
	}
}
