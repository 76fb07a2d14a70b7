/// <summary>
/// Plays crane sounds: engine and horn sound names replace the vehicle defaults, and the grab sound
/// plays every time the clamp raises its grabbed-object event.
/// </summary>
public class TkCraneSoundHelper : TkVehicleSoundHelper
{
    private TkCrane craneVehicle;

    public TkCraneSoundHelper()
    {
    }

    public override void Initialise(TkVehicle vehicle)
    {
        this.craneVehicle = (vehicle as TkCrane);
        base.Initialise(vehicle);
        this.drivingSoundName = "sfx_crane_engine";
        this.hornSoundName = "sfx_crane_horn";
    }

    protected override void SetUpEvents()
    {
        this.craneVehicle.ClampHelper.OnGrabbedObjectAction += this.PlayHandSound;
        base.SetUpEvents();
    }

    protected override void CleanEvents()
    {
        base.CleanEvents();
        // Unsubscribes only while the clamp helper still exists.
        if (this.craneVehicle.ClampHelper != null)
        {
            this.craneVehicle.ClampHelper.OnGrabbedObjectAction -= this.PlayHandSound;
        }
    }

    private void PlayHandSound()
    {
        base.PlaySound("sfx_crane_grab", null);
    }
}
