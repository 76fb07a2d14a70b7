using UnityEngine;

public class TkParticleCraneHelper : TkParticleVehicleHelper
{
    private TkCrane craneVehicle = null;
    
    /// <summary>
    /// Sets up the crane helper.
    /// </summary>
    /// <param name="vehicle">Reference to crane vehicle.</param>
    public override void Initialise(TkVehicle vehicle)
    {
        craneVehicle = vehicle as TkCrane;
        
        base.Initialise(vehicle);
    }

    /// <summary>
    /// Play hook prompt line visual.
    /// </summary>
    public void PlayCranePromptLine()
    {
        Play(TkParticleEnum.Vehicle_Crane_PromptLine);
    }

    /// <summary>
    /// Stops hook prompt line visual.
    /// </summary>
    public void StopCranePromptLine()
    {
        // The second argument is passed as true, unlike Play, whose exact effect lies in
        // TkParticlePlayer.
        Stop(TkParticleEnum.Vehicle_Crane_PromptLine, true);
    }

    /// <summary>
    /// Toggles prompt line visual.
    /// </summary>
    /// <param name="on">Toggle on or off.</param>
    public void ToggleCranePromptLine(bool on)
    {
        // Lets callers drive the prompt line from one boolean.
        if (on){
            PlayCranePromptLine();
        } else {
            StopCranePromptLine();
        }
    }
}
