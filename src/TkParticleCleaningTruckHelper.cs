using UnityEngine;

public class TkParticleCleaningTruckHelper : TkParticleVehicleHelper
{
    private TkCleaningTruck cleanTruckVehicle = null;
    
    /// <summary>
    /// Sets up the cleaning truck helper.
    /// </summary>
    /// <param name="vehicle">Reference to cleaning truck vehicle.</param>
    public override void Initialise(TkVehicle vehicle)
    {
        // The as cast gives null if the vehicle is not a cleaning truck.
        cleanTruckVehicle = vehicle as TkCleaningTruck;
        
        base.Initialise(vehicle);
    }

    /// <summary>
    /// Toggles the cleaning truck spray micro nozzles.
    /// </summary>
    public void PlaySprays()
    {
        // Left and right nozzles are separate particles, so both must be played and stopped
        // together.
        Play(TkParticleEnum.Vehicle_CleaningTruck_Spray_Left);
        Play(TkParticleEnum.Vehicle_CleaningTruck_Spray_Right);
    }

    /// <summary>
    /// Turns off the cleaning truck spray micro nozzles.
    /// </summary>
    public void StopSprays()
    {
        Stop(TkParticleEnum.Vehicle_CleaningTruck_Spray_Left);
        Stop(TkParticleEnum.Vehicle_CleaningTruck_Spray_Right);            
    }
    
    /// <summary>
    /// Toggles the cleaning truck spray disc combined particle.
    /// </summary>
    public void PlayDiscSprays()
    {
        Play(TkParticleEnum.Vehicle_CleaningTruck_DiscSpray_Combined);            
    }

    /// <summary>
    /// Turns off the cleaning truck spray disc combined particle.
    /// </summary>
    public void StopDiscSprays()
    {
        Stop(TkParticleEnum.Vehicle_CleaningTruck_DiscSpray_Combined);            
    }

    public void PlayVacuumParticle()
    {
        Play(TkParticleEnum.Vehicle_CleaningTruck_Vacuum);
    }

    public void StopVacuumParticle()
    {
        Stop(TkParticleEnum.Vehicle_CleaningTruck_Vacuum);
    }
}
