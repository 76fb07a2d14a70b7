/*
 * Wheel updates are passed straight to the base TkVehicleWheels behaviour unchanged.
 */
using UnityEngine;

public class TkVehicleAnimationWheels : TkVehicleWheels
{
    public override void UpdateWheels(float currentSpeed, bool isReversing)
    {
        base.UpdateWheels(currentSpeed, isReversing);
    }
}
