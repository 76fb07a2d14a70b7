/*
 * Plays a manhole eruption: a vehicle and the manhole cover rise together, bob between two
 * heights, then settle back where they started before the vehicle is released. Initialise must run
 * first to record the cover's resting height and the hover positions. PlayAnimation freezes the
 * vehicle's movement and starts PlayEffects. When the hover loop completes, StopEffects stops
 * particles, sounds and the cover clip and tweens both objects back down. When the vehicle lands,
 * StopAnimation hands control back and raises OnAnimationFinished.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Random = UnityEngine.Random;
#pragma warning disable 0649

[Serializable]
public class TkManholeAnimation : IDisposable
{
	#region Action Callback

	public Action OnAnimationFinished;

	#endregion
	
	#region Serialize Fields
	
	[SerializeField]
	private TkParticleEnum targetParticle;

	[SerializeField]
	private FloatRange vehicleHoveringHeight = new FloatRange(9.5f, 10f);

	[SerializeField]
	private float vehicleMoveUpDuration = 0.3f;

	[SerializeField]
	private float vehicleHoverDuration = 0.3f;

	[SerializeField]
	private int hoveringLoops = 10;

	[SerializeField]
	private Vector3 manholeCoverShake = new Vector3(30f, 0f, 10f);

	[SerializeField]
	private float manholeCoverOffsetFromVehicle = 2.5f;

	[SerializeField]
	private float manholeMoveDuration = 0.3f;

	[SerializeField]
	private float returnToGroundDuration = 0.6f;

	[SerializeField]
	private Ease moveUpEase = Ease.OutSine;

	[SerializeField]
	private Ease moveDownEase = Ease.InSine;

	[SerializeField]
	private Ease returnToGroundEase = Ease.InOutCubic;

	#endregion
	
	#region Private / Protected Fields
	
	/// <summary>
	/// Fraction of the cover's return tween after which the landing sound plays. With the default
	/// 0.6 s return, 0.725 lands about 0.435 s in.
	/// </summary>
	private readonly float manholeReturnToGroundTweenPercentageToPlayLandingSound = 0.725f;

	private Animation manholeAnimation;
	private Transform manholeCover;
	private TkParticlePlayer particlePlayer;
	private Sequence floatingSequence;

	private Vector3 vehicleMoveUpPos;

	private TkVehicle vehicleInAnimation;
	private Rigidbody vehicleRigidbody;

	private float manholeCoverDefaultYPos;
	private int manholeSoundId;
	private int kidsScreamingSoundId;
	/// <summary>
	/// The vehicle's height when PlayAnimation starts; StopEffects tweens the vehicle back to this
	/// value.
	/// </summary>
	private float vehicleY = 0.6f;
	/// <summary>
	/// Set in Initialise as the vehicle's hover range lowered by manholeCoverOffsetFromVehicle.
	/// With the defaults 9.5 to 10 and 2.5, this gives 7 to 7.5.
	/// </summary>
	private FloatRange manholeCoverHoveringHeight;

	private float soundFadeOutTime = 0.6f;
	#endregion

	#region Public Methods
	
	public void Initialise(TkParticlePlayer tkParticlePlayer, Vector3 position, Animation manholeCoverAnimation)
	{
		particlePlayer = tkParticlePlayer;
		
		vehicleMoveUpPos = position;
		// Only y is replaced, so the vehicle rises straight up over the given position to the top
		// of the hover range.
		vehicleMoveUpPos.y = vehicleHoveringHeight.Max;

		manholeAnimation = manholeCoverAnimation;
		manholeCover = manholeCoverAnimation.transform;
		// The cover must be at rest when Initialise runs, because this height is where StopEffects
		// returns it.
		manholeCoverDefaultYPos = manholeCover.position.y;

		manholeCoverHoveringHeight =
			new FloatRange(vehicleHoveringHeight.Min - manholeCoverOffsetFromVehicle,
				vehicleHoveringHeight.Max - manholeCoverOffsetFromVehicle);
	}

	public virtual void PlayAnimation(TkVehicle vehicle)
	{
		vehicleInAnimation = vehicle;
		vehicleRigidbody = vehicleInAnimation.VehicleRigidbody;

		vehicleY = vehicleRigidbody.position.y;
		
		// Kills tweens already driving the vehicle so they cannot fight the rise.
		vehicle.transform.DOKill();
		vehicleRigidbody.DOKill();

		vehicleInAnimation.VehicleController.FreezeMovement();
		// Height is unfrozen so the tweens can move the rigidbody vertically; StopAnimation
		// freezes it again.
		vehicleInAnimation.VehicleController.ToggleFreezeVehicleHeight(false);

		PlayEffects();
	}

	protected virtual void PlayEffects()
	{
		// Kills any earlier sequence so a replay does not stack a second set of tweens.
		TkUtils.KillTween(floatingSequence);
		
		if (particlePlayer != null)
		{
			particlePlayer.Play();
			particlePlayer.Play(targetParticle);
		}

		//Player
		Tween moveUp = vehicleRigidbody.DOMove(vehicleMoveUpPos, vehicleMoveUpDuration).SetEase(moveUpEase);
		
		// Yoyo loops alternate direction. With 10 loops of 0.3 s, the vehicle goes from max to min
		// and back five times over 3 s and ends at max. Completion then triggers StopEffects.
		Tween moveDown = vehicleRigidbody.DOMoveY(vehicleHoveringHeight.Min, vehicleHoverDuration).SetEase(moveDownEase)
			.SetLoops(hoveringLoops, LoopType.Yoyo).OnComplete(() => { StopEffects(); });
		
		//Manhole
		Tween manholeMoveUp = manholeCover.DOMoveY(manholeCoverHoveringHeight.Max, manholeMoveDuration).SetEase(moveUpEase);
		// The cover uses manholeMoveDuration, so it bobs in step with the vehicle only while that
		// value equals vehicleHoverDuration.
		Tween manholeMoveDown = manholeCover.DOMoveY(manholeCoverHoveringHeight.Min, manholeMoveDuration).SetEase(moveDownEase)
			.SetLoops(hoveringLoops, LoopType.Yoyo);
		
		manholeAnimation.Play();

		// Each Append/Join pair runs a vehicle tween and a cover tween side by side: first the
		// rise, then the bobbing.
		floatingSequence = DOTween.Sequence();
		floatingSequence.Append(moveUp);
		floatingSequence.Join(manholeMoveUp);

		floatingSequence.Append(moveDown);
		floatingSequence.Join(manholeMoveDown);

		manholeSoundId = TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_manhole_eruption", manholeCover.position);
		kidsScreamingSoundId = TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_kids_scream", vehicleRigidbody.position);
	}

	protected virtual void StopEffects()
	{
		TkUtils.KillTween(floatingSequence);
		
		// Rewinding and sampling before Stop puts the cover clip back on its first frame instead
		// of leaving it frozen mid-clip.
		manholeAnimation.Rewind();
		manholeAnimation.Sample();
		manholeAnimation.Stop();

		if (particlePlayer != null)
		{
			particlePlayer.StopAll(true);
		}

		TkEnvironmentManager.Instance.SoundPlayer.StopSound("sfx_manhole_eruption", soundFadeOutTime);
		TkEnvironmentManager.Instance.SoundPlayer.StopSound("sfx_kids_scream", soundFadeOutTime);

		// Captured by the cover's update callback so the landing sound plays at most once per
		// return.
		var playedLandingSound = false;

		//Player
		Tween returnVehicleToGround = vehicleRigidbody.DOMoveY(vehicleY, returnToGroundDuration).SetEase(returnToGroundEase).OnComplete(() =>
		{
			StopAnimation();
		});
		
		//Manhole
		Tween returnManholeCoverToGround = manholeCover.DOMoveY(manholeCoverDefaultYPos, returnToGroundDuration).SetEase(returnToGroundEase);
		returnManholeCoverToGround.OnUpdate(() =>
		{
			OnManholeMovingToGround(ref returnManholeCoverToGround, ref playedLandingSound);
		});

		floatingSequence.Append(returnVehicleToGround);
		floatingSequence.Join(returnManholeCoverToGround);
	}

	/// <summary>
	/// Runs on every update of the cover's return tween. It plays the landing sound the first time
	/// the elapsed fraction reaches the threshold, and then returns early for the rest of the
	/// tween.
	/// </summary>
	private void OnManholeMovingToGround(ref Tween returnManholeCoverToGroundTween, ref bool playedLandingSound)
	{
		if (playedLandingSound)
		{
			return;
		}
		
		var percentage = returnManholeCoverToGroundTween.ElapsedPercentage();
		
		if (percentage >= manholeReturnToGroundTweenPercentageToPlayLandingSound)
		{
			TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_manhole_lands", manholeCover.position);
			playedLandingSound = true;
		}
	}

	protected virtual void StopAnimation()
	{
		// The vehicle is notified first, its height frozen and movement restored, and only then
		// marked not busy.
		vehicleInAnimation.OnFinishedWithEnvironmentInteractible();
		vehicleInAnimation.VehicleController.ToggleFreezeVehicleHeight(true);
		vehicleInAnimation.VehicleController.UnFreezeMovement();

		vehicleInAnimation.SetVehicleNotBusy();

		// References are cleared before OnAnimationFinished runs, so a handler that starts a new
		// PlayAnimation keeps its new references.
		vehicleRigidbody = null;
		vehicleInAnimation = null;

		if (OnAnimationFinished != null)
		{
			OnAnimationFinished();
		}
	}

	public void Dispose()
	{
		TkUtils.KillTween(floatingSequence);
	}
	
	#endregion
}
