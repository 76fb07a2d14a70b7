/*
 * Sets the dump truck's engine and horn sound names after the shared vehicle sound setup, and
 * keeps a typed reference to the truck.
 */
using UnityEngine;

public class TkDumpTruckSoundHelper : TkVehicleSoundHelper
{
    private TkDumpTruck DumpVehicle;

    public override void Initialise(TkVehicle vehicle)
    {
        DumpVehicle = vehicle as TkDumpTruck;
        base.Initialise(vehicle);

        drivingSoundName = "sfx_dump_truck_engine";
        hornSoundName = "sfx_dump_truck_horn";
    }
}
