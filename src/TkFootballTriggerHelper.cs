/*
 * Found by the ball through GetComponentInChildren, this turns the ball's trigger events into two
 * callbacks: a hit by the active vehicle, and the ball leaving the object given as the playable
 * area.
 */
using System;
using UnityEngine;

public class TkFootballTriggerHelper : MonoBehaviour
{
    public Action<TkVehicle> OnVehicleHitBall;
    public Action OnBallExitFootballArea;

    private GameObject footballArea;

    public void Initialise(GameObject playableFootballArea)
    {
        footballArea = playableFootballArea;
    }

    private void OnTriggerEnter(Collider other)
    {
        // The layer index is turned into a one-bit mask and compared with the enum value, so
        // TKLayer.VehicleTriggerCol has to hold a mask value, not an index.
        if (1 << other.gameObject.layer == (int) TKLayer.VehicleTriggerCol)
        {
            TkVehicle triggeredVehicle = other.GetComponent<TkVehicle>();
            if (triggeredVehicle != null && triggeredVehicle.IsActiveVehicle)
            {
                if (OnVehicleHitBall != null)
                {
                    OnVehicleHitBall(triggeredVehicle);
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject == footballArea)
        {
            if (OnBallExitFootballArea != null)
            {
                OnBallExitFootballArea();
            }
        }
    }
}
