/*
 * Forwards this object's trigger enter and stay contacts, together with the owning vehicle, to
 * subscribers, but only while that vehicle is active and its controller reports moving. Initialise
 * must set the vehicle before physics callbacks arrive.
 */
using UnityEngine;

public class TkVehicleTriggerColliderHelper : MonoBehaviour
{
    public System.Action<Collider, TkVehicle> OnTriggerEnterVehicleAction;
    public System.Action<Collider, TkVehicle> OnTriggerStayVehicleAction;

    private TkVehicle vehicle;

    public void Initialise(TkVehicle vehicle)
    {
        this.vehicle = vehicle;
    }

    private void OnTriggerEnter(Collider other)
    {
        if(OnTriggerEnterVehicleAction != null && vehicle.IsActiveVehicle && vehicle.VehicleController.IsMoving)
        {
            OnTriggerEnterVehicleAction(other, vehicle);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (OnTriggerStayVehicleAction != null && vehicle.IsActiveVehicle && vehicle.VehicleController.IsMoving)
        {
            OnTriggerStayVehicleAction(other, vehicle);
        }
    }
}
