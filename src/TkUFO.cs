/*
 * Runs a UFO that lands, reacts to hits through a series of clips, and after the last clip takes
 * off, then lands again after a delay. Initialise records the UFO's resting local position and the
 * first clip's length, then plays the landing at once. Every hit nudges the UFO forward. The last
 * clip also plays fly-away effects, disables the collider, and schedules the engine sound and a
 * new landing. A landing re-enables the collider only after the first clip's length, and destroy
 * cancels all pending timers and the tween.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

#pragma warning disable 0649
public class TkUFO : TkInteractionOnHitPlayer
{
	[SerializeField]
	private Transform UFOTransform;
	
	[SerializeField]
	private Transform soundsTransform;
	
	[SerializeField]
	private float playFirstClipDelayTime = 6f;

	[SerializeField]
	private float moveForwardDistance = 2f;

	private IEnumerator firstClipDelayEnumerator;
	private IEnumerator activeHitTriggerEnumerator;
	private IEnumerator flyawayDelayEnumerator;

	private float flyawayDelayTime = 5.5f;

	private float firstAnimationLength;

	private Vector3 defaultLocalPosition;
	private Tween moveforwardTween;

	public override void Initialise()
	{
		base.Initialise();

		defaultLocalPosition = UFOTransform.localPosition;

		firstAnimationLength = GetFirstAnimationLength();
		
		ForceToPlayFirstReaction();
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();

		TkUtils.KillTween(moveforwardTween);
		TkUtils.CancelInvokeHelperEnumerator(firstClipDelayEnumerator);
		TkUtils.CancelInvokeHelperEnumerator(activeHitTriggerEnumerator);
		TkUtils.CancelInvokeHelperEnumerator(flyawayDelayEnumerator);
	}

	protected override void OnHitAction(int animationIndex)
	{
		// Clip indices count from zero, so with 4 clips only index 3 starts the fly-away.
		if (animationIndex == ClipCount - 1)
		{
			particlePlayer.Play(TkParticleEnum.UFO_FlyAway);
			
			TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_ufo_start_engine", soundsTransform.position);
			
			// With the defaults, the engine sound fires at 5.5 s and the new landing at 6 s.
			flyawayDelayEnumerator = InvokeHelper.Invoke(OnEngineStarted, flyawayDelayTime);
			
			ToggleCollider(false);
			firstClipDelayEnumerator = InvokeHelper.Invoke(ForceToPlayFirstReaction, playFirstClipDelayTime);
		}
		else
		{
			TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_ufo_hit", soundsTransform.position);
		}

		MoveForwardAnimation();
	}

	private void OnEngineStarted()
	{
		TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_ufo_flyAway", soundsTransform.position);	
	}

	private void ForceToPlayFirstReaction()
	{
		// Pending timers are cancelled so an earlier schedule cannot fire after this landing has
		// begun.
		TkUtils.CancelInvokeHelperEnumerator(firstClipDelayEnumerator);
		TkUtils.CancelInvokeHelperEnumerator(activeHitTriggerEnumerator);
		
		// Restoring the stored position undoes the forward nudges from earlier hits.
		UFOTransform.localPosition = defaultLocalPosition;
		
		//Reset Back to index zero
		animationComponent.Play(clipNameList[0], PlayMode.StopAll);
		
		//Particle
		particlePlayer.Play(TkParticleEnum.UFO_FallDown);
		particlePlayer.Play(TkParticleEnum.UFO_Bean);
		
		//Sound
		TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_ufo_lands", soundsTransform.position);
		
		// Hits are ignored until the landing clip has run its full length. If the first clip is
		// missing, the delay is 0.
		activeHitTriggerEnumerator = InvokeHelper.Invoke(OnFirstAnimationCompleted, firstAnimationLength);
		
		UpdateClipIndex();
	}

	private void OnFirstAnimationCompleted()
	{
		ToggleCollider(true);
	}

	/// <summary>
	/// Returns 0 when the first clip cannot be found.
	/// </summary>
	private float GetFirstAnimationLength()
	{
		float length = 0f;

		var animationClip = animationComponent.GetClip(clipNameList[0]);

		if (animationClip != null)
		{
			length = animationClip.length;
		}

		return length;
	}

	private void MoveForwardAnimation()
	{
		// Each nudge adds moveForwardDistance to the current z over 1.7 s with an overshooting
		// ease. A hit during a nudge starts the next one from wherever the UFO is at that moment.
		TkUtils.KillTween(moveforwardTween);
		
		moveforwardTween = UFOTransform.DOLocalMoveZ(UFOTransform.localPosition.z + moveForwardDistance, 1.7f);
		moveforwardTween.SetEase(Ease.OutBack);
	}
}
