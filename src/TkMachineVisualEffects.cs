/*
 * Groups a machine's flashing light and its two light particle effects behind start and stop
 * calls. Initialise must run first, since it initialises both serialized components, and both must
 * be assigned. StartPlayingEffects raises OnEffectsStarted after turning the effects on; stopping
 * raises no event.
 */
using System;
using UnityEngine;

public class TkMachineVisualEffects : MonoBehaviour
{
	public Action OnEffectsStarted;

	[SerializeField]
	protected TkFlashingLight flashingLight;

	[SerializeField]
	protected TkParticlePlayer machineParticlePlayer;

	protected TkSoundHelper effectsSoundHelper;

	/// <summary>
	/// The sound helper is optional and stays null when omitted, so subclasses that use
	/// effectsSoundHelper must handle null.
	/// </summary>
	public virtual void Initialise(TkSoundHelper soundHelper = null)
	{
		effectsSoundHelper = soundHelper;
		flashingLight.Initialise();
		machineParticlePlayer.Initialise();
	}

	public virtual void StartPlayingEffects()
	{
		ToggleFlashingLights(true);
		ToggleLightParticles(true);
		SendEffectsStartedEvent();
	}

	public virtual void StopPlayingEffects()
	{
		ToggleFlashingLights(false);
		ToggleLightParticles(false);
	}

	protected void ToggleFlashingLights(bool on)
	{
		if (on)
		{
			flashingLight.StartFlashing();
		}
		else
		{
			flashingLight.StopFlashing();
		}
	}

	protected void ToggleLightParticles(bool on)
	{
		if (on)
		{
			machineParticlePlayer.Play(TkParticleEnum.Machine_TopLight);
			machineParticlePlayer.Play(TkParticleEnum.Machine_BottomLight);
		}
		else
		{
			machineParticlePlayer.Stop(TkParticleEnum.Machine_TopLight, true);
			machineParticlePlayer.Stop(TkParticleEnum.Machine_BottomLight, true);
		}
	}

	protected void SendEffectsStartedEvent()
	{
		if (OnEffectsStarted != null)
		{
			OnEffectsStarted();
		}
	}
}
