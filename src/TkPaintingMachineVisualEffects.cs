/*
 * Plays the painting machine's animations, colours, particles and sounds for a paint job and for
 * the idle loop, and reports progress through three events. SetUpEffects stores the spray
 * animation and particles. If the colour differs from the current one, it tints the liquid
 * rotator, pipes, arms, top light, spray materials and flashing light, then plays the spin clip
 * and raises OnReadyToPaint when the clip ends; otherwise it raises OnReadyToPaint at once. When
 * the spray clip from PlayPaintingAnimation ends, effects stop and OnPaintingAnimationFinished is
 * raised; during an idle run, the idle block is also hidden and OnAnimationPhaseCompleted is
 * raised. OnDestroy sets the top light and spray materials back to machineDefaultColor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TkPaintingMachineVisualEffects : TkMachineVisualEffects
{
	public Action OnReadyToPaint;
	public Action OnPaintingAnimationFinished;
	public Action OnAnimationPhaseCompleted;

	[SerializeField]
	private TkDecorationBlock idleAnimationBlock;
	[SerializeField]
	private Animation paintingMachineAnimation;
	[SerializeField]
	private TkColorChangingMesh liquidRotator;
	[SerializeField]
	private TkColorChangingMesh pipes;
	[SerializeField]
	private TkColorChangingMesh arms;
	[SerializeField]
	private Material topLightMaterial;
	[SerializeField]
	private Material[] sprayParticleMaterials;
	[SerializeField]
	private Color machineDefaultColor;
	[SerializeField]
	private float idleAnimationBlockYPos = 1.0f;
	[SerializeField]
	private int totalIdleAnimationsToPlay = 3;

	private IEnumerator paintingAnimationTimer;
	private IEnumerator spinAnimationTimer;
	private IEnumerator idleAnimation;
	private float spinAnimationLength;

	private Color currentEffectsColor = Color.white;

	private TkParticleEnum[] sprayParticlesToPlay;
	private string animationToPlay;

	private readonly string topLightColorProperty = "_Color";
	private readonly string sprayParticleColorProperty = "_TintColor";
	private readonly string spinAnimationName = "Rotate";

	TkPaintingMachineSoundHelper paintingMachineSoundHelper;

	private List<TkPaintingMachineSpot> idleAnimationSpotsForPainting;
	private TkPaintingMachineSpot currentIdleAnimationSpot;
	private bool playingIdleAnimation = false;

	public void Initialise(TkSoundHelper soundHelper, TkPaintingMachineSpot[] paintingSpots)
	{
		base.Initialise(soundHelper);
		idleAnimationBlock.Initialise();
		machineParticlePlayer.Play();
		liquidRotator.Initialise();
		pipes.Initialise();
		arms.Initialise();
		// The spin and spray sounds go through this cast, so the helper passed in must be a
		// TkPaintingMachineSoundHelper; the as operator gives null for any other type.
		paintingMachineSoundHelper = soundHelper as TkPaintingMachineSoundHelper;

		// Read once here. Each spin timer fires after this many seconds.
		spinAnimationLength = paintingMachineAnimation[spinAnimationName].length;
		// Copied into a list that PlayIdleAnimation reshuffles and draws from, leaving the
		// caller's array unchanged.
		idleAnimationSpotsForPainting = new List<TkPaintingMachineSpot>(paintingSpots);
	}

	private void OnDestroy()
	{
		TkUtils.CancelInvokeHelperEnumerator(spinAnimationTimer);
		TkUtils.CancelInvokeHelperEnumerator(paintingAnimationTimer);
		TkUtils.CancelInvokeHelperEnumerator(idleAnimation);

		topLightMaterial.SetColor(topLightColorProperty, machineDefaultColor);
		ChangeSprayParticleMaterialColor(machineDefaultColor);
	}

	public override void StartPlayingEffects()
	{
		TkUtils.CancelInvokeHelperEnumerator(idleAnimation);
		base.StartPlayingEffects();
	}

	public override void StopPlayingEffects()
	{
		base.StopPlayingEffects();
	}

	public void SetUpEffects(string machineAnimationName, Color effectsColor, TkParticleEnum[] sprayParticles)
	{
		animationToPlay = machineAnimationName;
		sprayParticlesToPlay = sprayParticles;
		// Example: if the liquid rotator already targets the new colour, SetEffectsColor returns
		// false and OnReadyToPaint fires before this method returns.
		if (SetEffectsColor(effectsColor))
			PlaySpinAnimation();
		else
			SendOnReadyToPaintEvent();
	}

	private void PlaySpinAnimation()
	{
		paintingMachineAnimation.Play(spinAnimationName);
		paintingMachineSoundHelper.PlayMachinePaintSound();
		spinAnimationTimer = InvokeHelper.Invoke(() => OnSpinAnimationComplete(), spinAnimationLength);
	}

	public void PlayPaintingAnimation()
	{
		// The timer uses the clip's own length, so completion lines up with the end of the clip.
		// animationToPlay must name a clip on this Animation.
		float animationLength = paintingMachineAnimation[animationToPlay].length;
		paintingMachineAnimation.Play(animationToPlay);	
		ToggleSprayParticle(true);
		paintingMachineSoundHelper.PlayArmSound();
		paintingMachineSoundHelper.PlayPaintSound();
		paintingAnimationTimer = InvokeHelper.Invoke(() => OnPaintingAnimationComplete(), animationLength);
	}

	private void OnSpinAnimationComplete()
	{
		SendOnReadyToPaintEvent();
	}

	private void SendOnReadyToPaintEvent()
	{
		if (OnReadyToPaint != null)
			OnReadyToPaint();
	}

	private void OnPaintingAnimationComplete()
	{
		// The machine's OnPaintingFinished handler runs before the idle check below, so its queue
		// is already updated when OnAnimationPhaseCompleted arrives.
		StopPlayingEffects();
		ToggleSprayParticle(false);
		SendPaintingFinishedEvent();
		if (playingIdleAnimation)
		{
			playingIdleAnimation = false;
			idleAnimationBlock.ToggleGameObject(false);
			OnIdleAnimationPhaseCompleted();
		}
	}

	private void SendPaintingFinishedEvent()
	{
		if (OnPaintingAnimationFinished != null)
			OnPaintingAnimationFinished();
	}

	public bool SetEffectsColor(Color targetPaintingColor)
	{
		currentEffectsColor = targetPaintingColor;

		if (CheckIfNeedToChangeColor(currentEffectsColor))
		{
			liquidRotator.SetDefaultColorAsTargetColor();
			pipes.SetDefaultColorAsTargetColor();
			arms.SetDefaultColorAsTargetColor();
			liquidRotator.ResetColorAdjustmentValue();
			pipes.ResetColorAdjustmentValue();
			arms.ResetColorAdjustmentValue();
			liquidRotator.ChangeTargetColor(currentEffectsColor);
			pipes.ChangeTargetColor(currentEffectsColor);
			arms.ChangeTargetColor(currentEffectsColor);
			liquidRotator.ChangeToTargetColor();
			pipes.ChangeToTargetColor();
			arms.ChangeToTargetColor();
			topLightMaterial.SetColor(topLightColorProperty, currentEffectsColor);
			ChangeSprayParticleMaterialColor(currentEffectsColor);
			flashingLight.ChangeLightColor(currentEffectsColor);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Only the liquid rotator's target is compared. SetEffectsColor always retargets the rotator,
	/// pipes and arms together, so the rotator stands for all three.
	/// </summary>
	private bool CheckIfNeedToChangeColor(Color newColor)
	{
		bool needToChange = true;
		if (liquidRotator.TargetColor() == newColor)
			needToChange = false;

		return needToChange;
	}

	private void ChangeSprayParticleMaterialColor(Color targetColor)
	{
		foreach (Material material in sprayParticleMaterials)
		{
			material.SetColor(sprayParticleColorProperty, targetColor);
		}
	}

	private void ToggleSprayParticle(bool on)
	{
		// sprayParticlesToPlay comes from the last SetUpEffects call, so that call must happen
		// before the particles are toggled.
		foreach (TkParticleEnum sprayParticle in sprayParticlesToPlay)
		{
			if (on)
				machineParticlePlayer.Play(sprayParticle);
			else
				machineParticlePlayer.Stop(sprayParticle);
		}
	}

	public void PlayIdleAnimation()
	{
		// The guard stops a second call from moving the idle block while an idle phase is running.
		if (!playingIdleAnimation)
		{
			playingIdleAnimation = true;
			// After the shuffle, the previous idle spot is appended before the first entry is
			// taken. With two or more spots, the same spot is never picked twice in a row, and the
			// list holds every spot except the current one.
			idleAnimationSpotsForPainting = TkUtils.ShuffleList<TkPaintingMachineSpot>(idleAnimationSpotsForPainting);
			if (currentIdleAnimationSpot != null)
				idleAnimationSpotsForPainting.Add(currentIdleAnimationSpot);
			currentIdleAnimationSpot = idleAnimationSpotsForPainting[0];
			idleAnimationSpotsForPainting.RemoveAt(0);
			Vector3 idleAnimationBlockPos = currentIdleAnimationSpot.transform.position;
			// Keeps the spot's x and z but uses the fixed height idleAnimationBlockYPos.
			idleAnimationBlockPos.y = idleAnimationBlockYPos;
			idleAnimationBlock.transform.position = idleAnimationBlockPos;
			idleAnimationBlock.ToggleGameObject(true);
		}
	}

	private void OnIdleAnimationPhaseCompleted()
	{
		if (OnAnimationPhaseCompleted != null)
			OnAnimationPhaseCompleted();
	}

	public void StopIdleAnimation()
	{
		// The flag is cleared first, so a painting already under way does not hide the block again
		// or raise a phase completion.
		playingIdleAnimation = false;
		TkUtils.CancelInvokeHelperEnumerator(idleAnimation);
		idleAnimationBlock.ToggleGameObject(false);
		StopPlayingEffects();
	}
}
