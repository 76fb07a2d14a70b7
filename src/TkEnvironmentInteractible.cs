using UnityEngine;

/// <summary>
/// Base class for an area that interacts with the vehicle that moves through it.
/// </summary>
public class TkEnvironmentInteractible : TkMapInitialisable
{
    private Collider triggerCol;

    /// <summary>
    /// Only one vehicle at a time: the flag is cleared on entry and the subclass sets it back when
    /// it is done.
    /// </summary>
    protected bool canInteract = true; // set back to true once the interaction has finished

    public override void Initialise()
    {
    }

    /// <summary>
    /// Check if the interactible can be used and an active vehicle has moved through it.
    /// </summary>
    /// <param name="other">The other collider that entered the trigger (should be a kart collider).</param>
    private void OnTriggerEnter(Collider other)
    {
        if (canInteract)
        {
            TkVehicle vehicle = null;
            if (CanInteract(other, out vehicle))
            { 
                // don't let other carts in immediately
                canInteract = false;
                
                vehicle.OnTriggeredEnvironmentInteractible(); // needs to be called before vehicle busy status is set
                OnVehicleEntered(vehicle);
            }
        }
    }

    protected virtual void OnVehicleEntered(TkVehicle vehicle)
    {
        // Subclasses that override this must call base so the vehicle is marked busy.
        vehicle.SetVehicleBusy();
    }

    /// <summary>
    /// Check if we hit an active vehicle.
    /// </summary>
    /// <param name="other">The collider that entered the trigger.</param>
    /// <param name="vehicle">The vehicle returned on success.</param>
    private bool CanInteract(Collider other, out TkVehicle vehicle)
    {
        bool canInteract = false;
        vehicle = null;
        
        int otherLayer = other.gameObject.layer;
        if (1 << otherLayer == (int)TKLayer.VehicleTriggerCol)
        {
            vehicle = other.GetComponent<TkVehicle>();
            if (vehicle != null)
            {
                // Busy vehicles are turned away so a kart cannot be caught by two interactibles at
                // once.
                if(vehicle.IsActiveVehicle && !vehicle.IsBusy)
                {
                    canInteract = true;
                }
                else
                {
                    // On failure the out value is always null.
                    vehicle = null;
                }
            }
        }
        return canInteract;
    }
}
