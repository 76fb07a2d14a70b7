/*
 * Block-spawning machine effects. When effects start, it picks from effectsPairs the piston that
 * matches the inherited targetMaterial and runs it. When that piston reports completion, the
 * machine pipe takes the piston's pipe colour and animates to it. Stopping resets the chosen
 * piston and returns the machine pipe to its default colour. Initialise must run before use, since
 * it initialises the pipe and every pair and subscribes to their completion events.
 */
using System;
using UnityEngine;

public class TkBlockSpawningMachineVisualEffects : TkSpawningMachineVisualEffects
{
	[SerializeField]
	private TkColorChangingMesh machinePipe;
	[SerializeField]
	private BlockAndEffectsPair[] effectsPairs;

	private BlockAndEffectsPair currentBlockEffects;
	/// <summary>
	/// Set only when a matching pair is found, and cleared by StopCurrentEffects. It decides
	/// whether currentBlockEffects is played or stopped.
	/// </summary>
	private bool hasEffects;

	public override void Initialise(TkSoundHelper soundHelper = null)
	{
		base.Initialise(soundHelper);
		machinePipe.Initialise();

		foreach (BlockAndEffectsPair effect in effectsPairs)
		{
			effect.Initialise(soundHelper);
			effect.OnEffectsCompleted += OnEffectsCompleted;
		}
	}

	private void OnDestroy()
	{
		foreach (BlockAndEffectsPair effect in effectsPairs)
		{
			effect.OnDestroy();
			effect.OnEffectsCompleted -= OnEffectsCompleted;
		}
	}

	public override void StartPlayingEffects()
	{
		ShowEffectsForBlock();
		base.StartPlayingEffects();
	}

	public override void StopPlayingEffects()
	{
		StopCurrentEffects();
		base.StopPlayingEffects();
	}

	private void ShowEffectsForBlock()
	{
		// The first pair whose material equals targetMaterial is used, and any later matching
		// pairs are ignored.
		foreach (BlockAndEffectsPair pair in effectsPairs)
		{
			if (pair.TargetMaterial == targetMaterial)
			{
				currentBlockEffects = pair;
				hasEffects = true;
				break;
			}
		}

		if (hasEffects)
			currentBlockEffects.PlayEffects();
	}

	private void OnEffectsCompleted()
	{
		if (currentBlockEffects != null)
		{
			// Uses the finished piston's own pipe colour, so the machine pipe matches the piston
			// that just completed.
			machinePipe.ChangeTargetColor(currentBlockEffects.PipeColor());
			machinePipe.ChangeToTargetColor();
		}
	}

	private void OnMachinePipeFilled()
	{
		
	}

	private void StopCurrentEffects()
	{
		if (hasEffects)
		{
			currentBlockEffects.StopEffects();
			hasEffects = false;
		}
		machinePipe.ChangeToDefaultColor();
	}

	/// <summary>
	/// Serialized link between a block material and the piston that plays for it. The pair forwards
	/// the piston's completion as OnEffectsCompleted.
	/// </summary>
	[Serializable]
	private class BlockAndEffectsPair
	{
		public Action OnEffectsCompleted;

		public TkBlockMaterial TargetMaterial
		{
			get { return targetMaterial; }
		}

		[SerializeField]
		private TkBlockSpawningMachinePiston piston;
		[SerializeField]
		private TkBlockMaterial targetMaterial = TkBlockMaterial.NONE;

		public void Initialise(TkSoundHelper soundHelper)
		{
			piston.Initialise(soundHelper);
			piston.PistonAnimationComplete += SendEffectsCompletedEvent;
		}

		public void OnDestroy()
		{
			piston.PistonAnimationComplete -= SendEffectsCompletedEvent;
		}

		public Color PipeColor()
		{
			return piston.GetPipeColor();
		}

		public void PlayEffects()
		{
			piston.StartMoving();
		}

		public void StopEffects()
		{
			piston.ResetPiston();
		}

		private void SendEffectsCompletedEvent()
		{
			if (OnEffectsCompleted != null)
				OnEffectsCompleted();
		}
	}
}
