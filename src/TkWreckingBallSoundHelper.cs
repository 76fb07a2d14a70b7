using UnityEngine;

/// <summary>
/// handles sound in wrecking ball
/// </summary>
public class TkWreckingBallSoundHelper : TkVehicleSoundHelper
{
    /// <summary>
    /// target wrecking ball
    /// </summary>
    private TkWreckingBall wreckingBall;

    /// <summary>
    /// initialised sound helper
    /// </summary>
    public override void Initialise(TkVehicle vehicle)
    {
        // Stored before base initialisation; the sound names are set afterwards so they replace
        // any base defaults.
        wreckingBall = vehicle as TkWreckingBall;
        base.Initialise(vehicle);
        drivingSoundName = "sfx_wrecking_ball_engine";
        hornSoundName = "sfx_wrecking_ball_horn";
        bgmName = "BackgroundMusicDestruction";
    }
}
