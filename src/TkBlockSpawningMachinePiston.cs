/*
 * Drives one piston of the block-spawning machine. Once started, it alternates between its up and
 * down animations, scheduling each step through InvokeHelper for the clip's length, and plays a
 * liquid sound at every top. Initialise must run first, because it stores the sound helper, reads
 * the clip lengths and hooks the pipe's colour events. PistonAnimationComplete is raised when the
 * pipe reaches its target colour. ResetPiston cancels the loop and returns the pipe to its default
 * colour, and the bubbles restart once that change finishes.
 */
using System;
using System.Collections;
using UnityEngine;

public class TkBlockSpawningMachinePiston : MonoBehaviour
{
	public Action PistonAnimationComplete;

	[SerializeField]
	private Animation pistonAnimation;
	[SerializeField]
	private string upAnimation = "Up";
	[SerializeField]
	private string downAnimation = "Down";
	[SerializeField]
	private TkColorChangingMesh pipe;
	[SerializeField]
	private TkParticlePlayer bubblePlayer;

	private TkSoundHelper machineSoundHelper;
	private float moveUpLength;
	private float moveDownLength;
	/// <summary>
	/// Handle of the single pending up or down step. It is replaced on every step, so cancelling it
	/// ends the whole loop.
	/// </summary>
	private IEnumerator moveEnumerator;
	private int liquidSoundID = -1;
	private bool isUp;

	public void Initialise(TkSoundHelper soundHelper)
	{
		machineSoundHelper = soundHelper;
		bubblePlayer.Initialise();
		bubblePlayer.Play();

		if (pistonAnimation != null)
		{
			// The clip lengths are cached so that each step fires as its animation ends. Without
			// an Animation both stay zero and MoveUp and MoveDown do nothing.
			moveUpLength = pistonAnimation[upAnimation].length;
			moveDownLength = pistonAnimation[downAnimation].length;
		}

		if (pipe != null)
		{
			pipe.Initialise();
			pipe.OnChangedToTargetColor += OnChangedToTargetColor;
			pipe.OnChangedToDefaultColor += OnChangedToDefaultColor;
		}
	}

	private void OnDestroy()
	{
		StopMoveEnumerator();

		if (pipe != null)
		{
			pipe.OnChangedToTargetColor -= OnChangedToTargetColor;
			pipe.OnChangedToDefaultColor -= OnChangedToDefaultColor;
		}
	}

	public void StartMoving()
	{
		StopMoveEnumerator();
		MoveUp();
		// Completion comes from the pipe colour event (or at once without a pipe), not the piston
		// motion, which loops until ResetPiston.
		if (pipe != null)
			pipe.ChangeToTargetColor();
		else
			SendPistonAnimationCompleteEvent();
		// The bubbles stay off while the piston works and restart only from
		// OnChangedToDefaultColor.
		bubblePlayer.Stop(true);
	}

	private void MoveUp()
	{
		if (pistonAnimation != null)
		{
			pistonAnimation.Play(upAnimation);
			moveEnumerator = InvokeHelper.Invoke (() => OnMoveUpComplete(), moveUpLength);
		}
	}

	private void MoveDown()
	{
		if (pistonAnimation != null)
		{
			pistonAnimation.CrossFade(downAnimation, 0.25f);
			moveEnumerator = InvokeHelper.Invoke (() => OnMoveDownComplete(), moveDownLength);
		}
	}

	public void ResetPiston()
	{
		StopMoveEnumerator();
		if (pipe != null)
			pipe.ChangeToDefaultColor();
		machineSoundHelper.StopSound(liquidSoundID);

		// Skips the crossfade when the down clip is already playing, so a repeated reset does not
		// restart the blend.
		if (pistonAnimation != null && !pistonAnimation.IsPlaying(downAnimation))
			pistonAnimation.CrossFade(downAnimation, 0.25f);
	}

	public Color GetPipeColor()
	{
		return pipe.TargetColor();
	}

	private void OnMoveUpComplete()
	{
		liquidSoundID = machineSoundHelper.PlaySound("sfx_liquid", transform.position);
		MoveDown();
	}

	/// <summary>
	/// Closes the loop: up and down keep alternating until StopMoveEnumerator cancels the pending
	/// step.
	/// </summary>
	private void OnMoveDownComplete()
	{
		MoveUp();
	}

	private void SendPistonAnimationCompleteEvent()
	{
		if (PistonAnimationComplete != null)
			PistonAnimationComplete();
	}

	private void StopMoveEnumerator()
	{
		if (moveEnumerator != null)
		{
			InvokeHelper.CancelInvoke(moveEnumerator);
		}
	}

	private void OnChangedToTargetColor()
	{
		SendPistonAnimationCompleteEvent();
	}

	private void OnChangedToDefaultColor()
	{
		bubblePlayer.Play();
	}
}
