/*
 * Extends the base sound helper by setting the tank's engine, horn and background music names
 * after base initialisation.
 */
using UnityEngine;

public class TkTankSoundHelper : TkVehicleSoundHelper
{
    TkTank tankVehicle = null;
    public override void Initialise(TkVehicle vehicle)
    {
        base.Initialise(vehicle);
        this.tankVehicle = vehicle as TkTank;
        drivingSoundName = "sfx_tank_engine";
        hornSoundName = "sfx_tank_horn";
        bgmName = "BackgroundMusicDestruction";
    }
}
