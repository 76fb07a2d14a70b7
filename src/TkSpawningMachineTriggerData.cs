/*
 * Links one parking spot with the block material it supplies, and passes on the spot's parked and
 * exited callbacks as events that also carry this object. This lets the machine tell which spot a
 * vehicle used and which material to spawn. Initialise must run before any events arrive, and
 * ListenForVehicles passes straight through to the spot.
 */
using UnityEngine;

[System.Serializable]
public class TkSpawningMachineTriggerData
{
    /// <summary>
    /// Both events pass this trigger first, so a single handler can serve several spots.
    /// </summary>
    public System.Action<TkSpawningMachineTriggerData, TkVehicle> OnVehicleEntered;
    public System.Action<TkSpawningMachineTriggerData, TkVehicle> OnVehicleExited;

    //==========================================================================================
    // OUTLETS
    //==========================================================================================

    [SerializeField] private TkBlockMaterial blockMaterial;
    [SerializeField] private TkParkingSpotTrigger targetParkingSpot = null;

    //==========================================================================================
    // PROPERTIES
    //==========================================================================================

    public TkBlockMaterial BlockMaterial { get { return blockMaterial; } }
    public TkParkingSpotTrigger TargetParkingSpot { get { return targetParkingSpot; } }

    //==========================================================================================
    // PUBLIC METHODS
    //==========================================================================================

    public void Initialise()
    {
        // The spot is initialised before the handlers are attached.
        targetParkingSpot.Initialise();
        targetParkingSpot.OnVehicleParked += SendOnVehicleEnteredEvent;
        targetParkingSpot.OnVehicleExited += SendOnVehicleExitEvent;
    }

    private void SendOnVehicleEnteredEvent(TkVehicle vehicle)
    {
        // Nothing is raised when no handler is attached.
        if(OnVehicleEntered != null)
        {
            OnVehicleEntered(this, vehicle);
        }
    }

    private void SendOnVehicleExitEvent(TkVehicle vehicle)
    {
        if (OnVehicleExited != null)
        {
            OnVehicleExited(this, vehicle);
        }
    }

    private void OnDestroy()
    {
        targetParkingSpot.OnVehicleParked -= SendOnVehicleEnteredEvent;
        targetParkingSpot.OnVehicleExited -= SendOnVehicleExitEvent;
    }

    public void ListenForVehicles(bool on)
    {
        // The machine switches this off on the other spots while one vehicle is being served.
        targetParkingSpot.ToggleListenForVehicles(on);
    }
}
