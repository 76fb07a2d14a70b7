/*
 * Drives a vehicle rigidbody toward a navigation agent that runs ahead of it, one fixed-time step
 * per UpdateMovement call. After Initialise, ToggleFollowAgent and UpdateDestination set what to
 * chase. Each update either runs Move, which eases speed up according to the distance to the
 * destination and steers at the agent, or runs SlowDown, which eases speed down. Speed,
 * acceleration and the movement flags live in the base class, and they feed the wheel updates and
 * the move and slow-down events.
 */
using UnityEngine;

public class TkVehicleMovement : TkVehicleMovementBase
{
    /// <summary>
    /// Source of the chase point: Move steers at this object's position and travels toward it, and
    /// FollowAgent reads its IsMoving flag.
    /// </summary>
    private TkVehicleNavigationAgent vehicleNavAgent;

    /// <summary>
    /// followAgent is the request set by ToggleFollowAgent; isFollowingAgent reports whether the
    /// last FollowAgent call actually moved with the agent.
    /// </summary>
    private bool followAgent;
    private bool isFollowingAgent;

    /// <summary>
    /// Final target. Its distance scales acceleration in Move, and the vehicle heads straight for
    /// it while still below the rotation speed.
    /// </summary>
    private Vector3 destination = Vector3.zero;
    private Vector3 currentVelocity = Vector3.zero;

    public bool IsFollowingAgent { get { return isFollowingAgent; } }
    public bool MovementFrozen { get { return movementFrozen; } }


    public void Initialise(TkVehicle targetVehicle, TkVehicleNavigationAgent navigationAgent,
        TkVehicleMovementSettings settings, TkVehicleWheels wheels)
    {
        vehicleNavAgent = navigationAgent;

        base.Initialise(targetVehicle, settings, wheels);
    }

    public void ToggleFollowAgent(bool on)
    {
        followAgent = on;
    }

    public void UpdateReversingStatus(bool on)
    {
        isReversing = on;
    }

    public void ResetMovementSpeed()
    {
        // Restores the caps from the settings, undoing any ChangeMovementSpeed call.
        currentMaxSpeed = movementSettings.MaxSpeed;
        currentAngularSpeed = movementSettings.AngularSpeed;
    }

    public void ChangeMovementSpeed(float newMaxSpeed, float newAngularSpeed)
    {
        currentMaxSpeed = newMaxSpeed;
        currentAngularSpeed = newAngularSpeed;
    }

    public float GetCurrentSpeed()
    {
        return currentSpeed;
    }

    public float GetMaxSpeed()
    {
        return currentMaxSpeed;
    }

    public float GetCurrentAcceleration()
    {
        return currentAcceleration;
    }

    public void StopMovement()
    {
        ToggleFollowAgent(false);
        StopInstantly();
    }

    public void UpdateDestination(Vector3 dest)
    {
        destination = dest;
    }

    public void UpdateMovement()
    {
        // Following while frozen falls to the else branch, so a frozen vehicle coasts down rather
        // than stopping dead. At or below minMovingSpeed nothing runs and the position is left
        // alone.
        if (followAgent && !movementFrozen)
        {
            FollowAgent();
        }
        else if ((!followAgent && currentSpeed > minMovingSpeed) ||
            (movementFrozen && currentSpeed > minMovingSpeed))
        {
            SlowDown();
        }
    }

    private void FollowAgent()
    {
        if (vehicleNavAgent.IsMoving)
        {
            Move();

            isMoving = true;
            isFollowingAgent = true;
        }
        else if(!vehicleNavAgent.IsMoving && currentSpeed > minMovingSpeed)
        {
            SlowDown();

            isMoving = true;
            isFollowingAgent = false;
        }
        else
        {
            isMoving = false;
            isFollowingAgent = false;
        }
    }

    private void Move()
    {
        if(currentSpeed >= movementSettings.MinSpeedToStartRotating)
        {
            LookAtTargetPosition(vehicleNavAgent.transform.position);
        }

        float dist = Vector3.Distance(vehicleRigidbody.position, destination);
        // Acceleration grows linearly with distance up to TargetDistanceForFullAcceleration: with
        // Acceleration 100 and that distance 50, a destination 25 away gives 100 × 0.5 = 50, and
        // anything 50 or farther gives the full 100.
        currentAcceleration = movementSettings.Acceleration * Mathf.Clamp01(dist / movementSettings.TargetDistanceForFullAcceleration);

        currentAcceleration = Mathf.Clamp(currentAcceleration,
            0f, movementSettings.Acceleration);

        // Speed eases toward currentMaxSpeed × acceleration × step, with the step also used as the
        // blend factor: max 30, acceleration 50 and a 0.02 step give a target of 30, so from rest
        // speed becomes 0.6 this step.
        currentSpeed = Mathf.Lerp(currentSpeed, currentMaxSpeed * currentAcceleration * Time.fixedDeltaTime,
            Time.fixedDeltaTime);

        currentSpeed = Mathf.Clamp(currentSpeed, 0, currentMaxSpeed);

        // Below the rotation speed the vehicle is not yet turning, so it slides straight at the
        // destination; once it is turning it follows the agent instead.
        Vector3 movementDestination = currentSpeed > movementSettings.MinSpeedToStartRotating ?
            vehicleNavAgent.transform.position : destination;

        // MoveTowards caps the step at speed × step time and never overshoots the chosen point.
        Vector3 newPos = Vector3.MoveTowards(vehicleRigidbody.position, movementDestination,
            currentSpeed * Time.fixedDeltaTime);

        vehicleRigidbody.MovePosition(newPos);

        vehicleWheels.UpdateWheels(currentSpeed, isReversing);

        SendOnMoveVehicleActionEvent(currentSpeed, isReversing);
    }

    private void SlowDown()
    {
        // Both values decay by the same fraction each step: a 0.02 step and Decceleration 5 give a
        // factor of 0.1, so speed 10 becomes 9.
        currentAcceleration = Mathf.Lerp(currentAcceleration, 0, Time.fixedDeltaTime * movementSettings.Decceleration);
        currentSpeed = Mathf.Lerp(currentSpeed, 0f, Time.fixedDeltaTime * movementSettings.Decceleration);

        // The unnormalised offset to the agent is scaled by speed, so the step becomes speed × the
        // smaller of the offset length and the step time, and the vehicle only creeps when the
        // agent is almost on top of it.
        Vector3 direction = vehicleNavAgent.transform.position - vehicleRigidbody.position;
        currentVelocity = direction * currentSpeed;

        Vector3 newPos = Vector3.MoveTowards(vehicleRigidbody.position, vehicleRigidbody.position + currentVelocity,
            currentSpeed * Time.fixedDeltaTime);

        vehicleRigidbody.MovePosition(newPos);

        if (vehicleWheels != null)
        {
            vehicleWheels.UpdateWheels(currentSpeed, isReversing);
        }

        SendOnSlowDownVehicleActionEvent();
    }
}
