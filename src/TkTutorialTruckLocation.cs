/*
 * Marker component that exposes a vehicle type set in the inspector.
 */
using UnityEngine;

public class TkTutorialTruckLocation : MonoBehaviour
{
    [SerializeField]
    private TkVehicleType vehicleType;

    public TkVehicleType VehicleType
    {
        get
        {
            return vehicleType;
        }
    }
}
