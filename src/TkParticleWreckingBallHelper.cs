using UnityEngine;

public class TkParticleWreckingBallHelper : TkParticleVehicleHelper
{
    private TkWreckingBall wreckingballVehicle = null;
    
    /// <summary>
    /// Sets up the wrecking ball helper.
    /// </summary>
    /// <param name="vehicle">Reference to wrecking ball vehicle.</param>
    public override void Initialise(TkVehicle vehicle)
    {
        // The as cast gives null if the vehicle is not a wrecking ball.
        wreckingballVehicle = vehicle as TkWreckingBall;
        
        base.Initialise(vehicle);
    }
}
