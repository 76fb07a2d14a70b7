/*
 * Gives the drill vehicle its own engine, horn and background music sound names after the shared
 * vehicle sound setup runs.
 */
using UnityEngine;

public class TkDrillSoundHelper : TkVehicleSoundHelper
{
    private TkDrill drill;

    public override void Initialise(TkVehicle vehicle)
    {
        base.Initialise(vehicle);

        drill = vehicle as TkDrill;

        drivingSoundName = "sfx_drill_engine";
        hornSoundName = "sfx_drill_horn";
        bgmName = "BackgroundMusicDestruction";
    }
}
