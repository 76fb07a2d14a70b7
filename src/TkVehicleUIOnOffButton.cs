/*
 * Toggle button: each accepted press flips isOn, starts or stops the child particle effect and
 * reports the new state through OnToggled. The press path never sets pressed and never raises
 * OnButtonPressed, and release does nothing, so the base held-down and released events never fire.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TkVehicleUIOnOffButton : TKUIBasicButton
{
    public Action<bool> OnToggled;

    private TkParticlePlayer particlePlayer;
    private bool isOn;

    public override void Initialise()
    {
        base.Initialise();
        particlePlayer = this.GetComponentInChildren<TkParticlePlayer>();

        if (particlePlayer != null)
        {
            particlePlayer.Initialise();
        }
    }

    protected override void OnPressed(PointerEventData data)
    {
        if (inputActivated)
        {
            // The sound and subclass action run before the flip, so they cannot tell which way the
            // toggle is going.
            PlayPressedSound();
            OnPressedAction();

            isOn = !isOn;

            if (isOn)
            {
                PlayPressedEffect();
            }
            else
            {
                StopPressedEffect();
            }

            if (OnToggled != null)
            {
                OnToggled(isOn);
            }
        }
    }

    protected override void OnReleased(PointerEventData data)
    {
    }

    protected override void PlayPressedEffect()
    {
        base.PlayPressedEffect();

        if (particlePlayer != null)
        {
            particlePlayer.Play();
        }
    }

    protected override void StopPressedEffect()
    {
        base.StopPressedEffect();

        if (particlePlayer != null)
        {
            particlePlayer.Stop(true);
        }
    }

    /// <summary>
    /// Turns the toggle off without raising OnToggled.
    /// </summary>
    public void ResetButton()
    {
        isOn = false;
        StopPressedEffect();
    }
}
