/*
 * Makes a spectator animal react to a football goal. Initialise builds the animation player, reads
 * clip lengths, finds the football's goal through TkEnvironmentManager and subscribes to its
 * scored and near-miss events, then starts the idle loop. animationEnumerator holds the single
 * pending delayed call. A goal or near miss cancels it and schedules a cheer or sad clip after a
 * random delay. Each clip then schedules a return to a randomly chosen idle clip, which
 * reschedules itself.
 */
using UnityEngine;
using System;
using System.Collections;

public class TkFootballAnimal : MonoBehaviour
{
	private TkFootballGoal 								goal;
	private TkAnimationPlayer 							animalAnimationPlayer;
	/// <summary>
	/// Random delay between a goal event and the reaction clip.
	/// </summary>
	private FloatRange									animationDelayTime;
	/// <summary>
	/// Random pause added after each clip before the next idle clip starts.
	/// </summary>
	private FloatRange 									idleAnimationDelayTime;

	private IEnumerator									animationEnumerator;
	/// <summary>
	/// Lengths read once in Initialise; they time the return to idle after the sad and cheer clips.
	/// </summary>
	private float										sadAnimationLength;
	private float 										cheerAnimationLength;
	private readonly float 								crossfadeTime = 0.1f;
	private FootballIdleAnimations[]					idleAnimations;

	public void Initialise (FloatRange animationDelayRange, FloatRange idleAnimationDelayRange) 
	{
		animalAnimationPlayer 		= new TkAnimationPlayer(GetComponentInChildren<Animation>());
		animationDelayTime 			= animationDelayRange;
		idleAnimationDelayTime 		= idleAnimationDelayRange;

		SetUpIdleAnimations();

		animalAnimationPlayer.TryGetClipLength("An_Animal_Sad", out sadAnimationLength);
		animalAnimationPlayer.TryGetClipLength("An_Animal_Cheer_Goal", out cheerAnimationLength);

		TkFootball football = TkEnvironmentManager.Instance.GetMapObject(typeof(TkOtherEnvironmentObjectManager) , typeof(TkFootball)) as TkFootball;
		// The goal reference is kept so that OnDestroy can unsubscribe from it.
		goal = football.Goal;
		goal.OnGoalScored += OnGoalScored;
		goal.OnNearMiss += OnNearMiss;

		PlayIdle();
	}

	private void OnDestroy () 
	{
		TkUtils.CancelInvokeHelperEnumerator(animationEnumerator);
		goal.OnGoalScored -= OnGoalScored;
		goal.OnNearMiss -= OnNearMiss;
	}

	private void OnNearMiss () 
	{
		// Cancelling first means a new event replaces any pending reaction or idle call, so only
		// one scheduled call exists at a time.
		TkUtils.CancelInvokeHelperEnumerator(animationEnumerator);

		animationEnumerator = InvokeHelper.Invoke(delegate() {
			PlaySadAnimation();
		}, animationDelayTime.RandomValue);
	}

	private void OnGoalScored () 
	{
		TkUtils.CancelInvokeHelperEnumerator(animationEnumerator);

		animationEnumerator = InvokeHelper.Invoke(delegate() {
			PlayCheerGoalAnimation();
		}, animationDelayTime.RandomValue);
	}

	private void PlayIdle () 
	{
		// Random.Range with int bounds excludes the upper bound, so the index is 0, 1 or 2.
		var index = UnityEngine.Random.Range(0, idleAnimations.Length);
		var animationName = idleAnimations[index].IdleAnimationName;
		var animationLength = idleAnimations[index].IdleAnimationLength;

		animalAnimationPlayer.CrossFade(animationName, crossfadeTime);

		// Example: a 2 s clip and a 0.5 s random pause queue the next idle at 2.5 s.
		animationEnumerator = InvokeHelper.Invoke(delegate() {
			PlayIdle();
		}, animationLength + idleAnimationDelayTime.RandomValue);
	}

	private void PlaySadAnimation () 
	{
		animalAnimationPlayer.CrossFade("An_Animal_Sad", crossfadeTime);
		PlaySound("sfx_football_fail");

		animationEnumerator = InvokeHelper.Invoke(delegate() {
			PlayIdle();
		}, sadAnimationLength + idleAnimationDelayTime.RandomValue);
	}

	private void PlayCheerGoalAnimation () 
	{
		animalAnimationPlayer.CrossFade("An_Animal_Cheer_Goal", crossfadeTime);
		PlaySound("sfx_football_cheer");

		animationEnumerator = InvokeHelper.Invoke(delegate() {
			PlayIdle();
		}, cheerAnimationLength + idleAnimationDelayTime.RandomValue);
	}

	private void PlaySound (string soundName) 
	{
		// Skips the sound if that name is already playing, so several animals reacting at once
		// play it once.
		if (!TkEnvironmentManager.Instance.SoundPlayer.IsPlaying(soundName)) 
		{
			TkEnvironmentManager.Instance.SoundPlayer.PlaySound(soundName, transform.position);
		}
	}

	private void SetUpIdleAnimations () 
	{
		// Three idle variants; PlayIdle picks among them with equal chance.
		idleAnimations = new FootballIdleAnimations[3];
		idleAnimations[0] = new FootballIdleAnimations("An_Animal_StandIdle_NonLoop", animalAnimationPlayer);
		idleAnimations[1] = new FootballIdleAnimations("An_Animal_Cheer_Idle", animalAnimationPlayer);
		idleAnimations[2] = new FootballIdleAnimations("An_Animal_OnVehicleWaveStandUp_NonLoop", animalAnimationPlayer);
	}

	private class FootballIdleAnimations 
	{
		private string 							idleAnimationName = "An_Animal_StandIdle";
		private float 							animationLength = 1;

		public string IdleAnimationName 
		{
			get { return idleAnimationName; }
		}

		public float IdleAnimationLength 
		{
			get { return animationLength; }
		}

		public FootballIdleAnimations (string animationName, TkAnimationPlayer animationPlayer) 
		{
			idleAnimationName = animationName;
			animationPlayer.TryGetClipLength(idleAnimationName, out animationLength);
		}
	}
}
