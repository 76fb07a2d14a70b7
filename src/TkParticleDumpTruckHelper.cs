using UnityEngine;

public class TkParticleDumpTruckHelper : TkParticleVehicleHelper
{
    private TkDumpTruck dumpTruckVehicle = null;
    
    /// <summary>
    /// Sets up the dump truck helper.
    /// </summary>
    /// <param name="vehicle">Reference to dump truck vehicle.</param>
    public override void Initialise(TkVehicle vehicle)
    {
        // The as cast gives null for a vehicle that is not a dump truck.
        dumpTruckVehicle = vehicle as TkDumpTruck;
        
        base.Initialise(vehicle);
    }
}
