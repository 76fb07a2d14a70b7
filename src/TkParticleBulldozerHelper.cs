using UnityEngine;

public class TkParticleBulldozerHelper : TkParticleVehicleHelper
{
    private TkBulldozer bulldozerVehicle = null;
    
    /// <summary>
    /// Sets up the bulldozer helper.
    /// </summary>
    /// <param name="vehicle">Reference to bulldozer vehicle.</param>
    public override void Initialise(TkVehicle vehicle)
    {
        // The as cast gives null if a different vehicle type is passed.
        bulldozerVehicle = vehicle as TkBulldozer;
        
        base.Initialise(vehicle);
    }
}
