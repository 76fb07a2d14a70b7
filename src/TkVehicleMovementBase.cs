/*
 * Holds the speed, flag and event state shared by vehicle movement code, plus helpers that act on
 * the rigidbody. Initialise must run first, since it fills in the rigidbody, settings and wheels
 * and seeds the speed caps that subclasses read and change.
 */
using UnityEngine;
using System;

public class TkVehicleMovementBase 
{
    /// <summary>
    /// The move event is raised with speed and reversing state on each moving step; the slow-down
    /// event fires on braking and on an instant stop.
    /// </summary>
    public Action<float, bool> OnMoveVehicleAction;
    public Action OnSlowDownVehicleAction;

    protected TkVehicle vehicle;
    protected Rigidbody vehicleRigidbody;

    protected float currentSpeed;
    protected float currentAcceleration;
    protected float currentMaxSpeed;
    protected float currentAngularSpeed;

    protected bool isReversing;
    protected bool isMoving;
    protected bool movementFrozen;

    protected TkVehicleMovementSettings movementSettings;
    protected TkVehicleWheels vehicleWheels;

    /// <summary>
    /// Speeds at or below this count as stopped in the subclass update checks.
    /// </summary>
    protected readonly float minMovingSpeed = 0.001f;

    public bool IsMoving { get { return isMoving; } }
    public bool IsReversing { get { return isReversing; } }

    public virtual void Initialise(TkVehicle targetVehicle,
        TkVehicleMovementSettings settings, TkVehicleWheels wheels)
    {
        vehicle = targetVehicle;
        vehicleRigidbody = targetVehicle.VehicleRigidbody;
        movementSettings = settings;
        vehicleWheels = wheels;

        currentMaxSpeed = movementSettings.MaxSpeed;
        currentAngularSpeed = movementSettings.AngularSpeed;
    }

    public void FreezeMovement()
    {
        movementFrozen = true;
    }

    public void UnFreezeMovement()
    {
        movementFrozen = false;
    }

    protected void StopInstantly()
    {
        // Zeroes speed but leaves acceleration and position untouched; listeners still get the
        // slow-down event.
        currentSpeed = 0f;

        if(vehicleWheels != null)
        {
            vehicleWheels.UpdateWheels(currentSpeed, isReversing);
        }

        SendOnSlowDownVehicleActionEvent();
    }

    protected void LookAtTargetPosition(Vector3 target)
    {
        Vector3 lookPos = target - vehicleRigidbody.position;
        // Flattening keeps the turn horizontal, and the zero check avoids calling LookRotation on
        // a zero vector when the target sits on or straight above the vehicle.
        lookPos.y = 0;

        if (lookPos != Vector3.zero)
        {
            Quaternion rotation = vehicleRigidbody.rotation;

            // When reversing, the rear faces the target, so the vehicle backs toward it.
            lookPos = !isReversing ? lookPos : -lookPos;

            // Turns at most currentAngularSpeed × frame time degrees: 300 over a 0.02 frame turns
            // 6 degrees.
            rotation = Quaternion.RotateTowards(vehicleRigidbody.rotation, Quaternion.LookRotation(lookPos),
                Time.deltaTime * currentAngularSpeed);

            // Clearing these components strips pitch and roll so the vehicle only yaws.
            rotation.x = 0f;
            rotation.z = 0f;

            vehicleRigidbody.MoveRotation(rotation);
        }
    }

    protected void SendOnMoveVehicleActionEvent(float speed, bool reversing)
    {
        if(OnMoveVehicleAction != null)
        {
            OnMoveVehicleAction(speed, reversing);
        }
    }

    protected void SendOnSlowDownVehicleActionEvent()
    {
        if(OnSlowDownVehicleAction != null)
        {
            OnSlowDownVehicleAction();
        }
    }
}
