/*
 * Garage machine that plays the Idle01 clip and all light particles while the active vehicle is
 * nearby, and stops both when the vehicle leaves. The box hit animation and the light particles
 * are initialised after the base machine.
 */
using UnityEngine;

public class TkGarage : TkMachine
{
    [SerializeField] private Animation garageAnimation;
    [SerializeField] private TkInteractionOnHitPlayer garageBoxAnimationPlayer;
    [SerializeField] private TkParticlePlayer lightParticlePlayer;

    private const string animationClipName = "Idle01";

    public override void Initialise()
    {
        base.Initialise();
        garageBoxAnimationPlayer.Initialise();
        lightParticlePlayer.Initialise();
    }

    protected override void OnActiveVehicleNearby()
    {
        garageAnimation.Play(animationClipName);
        PlayLights();
    }

    protected override void OnActiveVehicleExitTrigger()
    {
        garageAnimation.Stop(animationClipName);
        StopLights();
    }

    private void PlayLights()
    {
        lightParticlePlayer.PlayAll();
    }

    private void StopLights()
    {
        lightParticlePlayer.StopAll();
    }
}
