/*
 * Owns the two movement engines for one vehicle: TkVehicleMovement, which follows the navigation
 * agent each physics step, and TkVehicleAutoMovement, which runs scripted tweens. Public methods
 * forward to one of them, and their events are relayed through this class's own Action fields so
 * listeners subscribe in one place. Initialise must run before the first FixedUpdate or OnDestroy,
 * since both use the objects it creates. Each physics step pins height and tilt before the agent
 * movement runs, then reports changes in the moving state.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class TkVehicleController : MonoBehaviour
{
    [SerializeField]
    private TkVehicleWheels vehicleWheels;
    [SerializeField]
    private TkVehicleMovementSettings movementSettings;

    private TkVehicleMovement vehicleMovement;
    private TkVehicleAutoMovement vehicleAutoMovement;
    private TkVehicleNavigationAgent vehicleNavAgent;
    private Rigidbody vehicleRigidbody;
    private TkVehicle vehicle;

    /// <summary>
    /// Starts false, so the first moving-state event fires when the vehicle first starts moving.
    /// </summary>
    private bool previousMovingState;

    /// <summary>
    /// Height the rigidbody is held at while freezeVehicleHeight is on, which it is by default.
    /// </summary>
    private readonly float groundYPosition = 0.6f;

    private bool freezeVehicleRotation;
    private bool freezeVehicleHeight = true;

    public Action<float, bool> OnMoveVehicleAction;
    public Action OnSlowDownVehicleAction;
    public Action OnVehicleStoppedMovingToPoint;
    public Action<bool> OnMovingStateChanged;

    public Action<TkVehicle> OnVehicleMovedToTargetPointPost;
    public Action<TkVehicle> OnVehicleMovedToTargetPointPre;

    public TkVehicleMovementSettings MovementSettings { get { return movementSettings; } }
    /// <summary>
    /// These state properties all read the agent movement object, not the auto movement.
    /// </summary>
    public bool IsFollowingAgent { get { return vehicleMovement.IsFollowingAgent; } }
    public bool IsMoving { get { return vehicleMovement.IsMoving; } }
    public bool IsReversing { get { return vehicleMovement.IsReversing; } }
    public bool MovementFrozen { get { return vehicleMovement.MovementFrozen; } }




    public void Initialise(TkVehicle tkVehicle, Rigidbody woRigidbody, TkVehicleNavigationAgent navAgent)
    {
        vehicle = tkVehicle;
        vehicleNavAgent = navAgent;
        vehicleRigidbody = woRigidbody;
        // Wheels get the max speed from the settings; both movement objects then share this one
        // wheels instance.
        vehicleWheels.Initialise(vehicle.VehicleAnimationPlayer, MovementSettings.MaxSpeed);

        vehicleMovement = new TkVehicleMovement();
        vehicleMovement.Initialise(tkVehicle, navAgent, movementSettings, vehicleWheels);

        vehicleAutoMovement = new TkVehicleAutoMovement();
        vehicleAutoMovement.Initialise(tkVehicle, movementSettings, vehicleWheels);



        SetUpEvents();
    }

    void OnDestroy()
    {
        CleanEvents();
        // Releases the auto movement's tweens after its events are unhooked.
        vehicleAutoMovement.Dispose();
    }

    void FixedUpdate()
    {
        // Height and tilt are corrected before the agent step, and the state check reads IsMoving
        // after that step.
        FreezeHeight();
        FreezeVehicleRotation();
        vehicleMovement.UpdateMovement();
        CheckAndSendMovingStateEvent();
    }

    /// <summary>
    /// Off by default; when on, FixedUpdate strips tilt every physics step.
    /// </summary>
    public void ToggleFreezeVehicleRotation(bool on)
    {
        freezeVehicleRotation = on;
    }

    public void ToggleFreezeVehicleHeight(bool on)
    {
        freezeVehicleHeight = on;
    }

    public void UpdateReversingStatus(bool on)
    {
        vehicleMovement.UpdateReversingStatus(on);
    }



    #region MOVEMENT FROM AGENT

    public float GetCurrentSpeed()
    {
        return vehicleMovement.GetCurrentSpeed();
    }

    public float GetMaxSpeed()
    {
        return vehicleMovement.GetMaxSpeed();
    }

    public void ResetMovementSpeed()
    {
        vehicleMovement.ResetMovementSpeed();
    }

    public void ChangeMovementSpeed(float newMaxSpeed, float newAngularSpeed)
    {
        vehicleMovement.ChangeMovementSpeed(newMaxSpeed, newAngularSpeed);
    }

    public float GetCurrentAcceleration()
    {
        return vehicleMovement.GetCurrentAcceleration();
    }

    public void StopMovementOnVehicleInactive()
    {
        vehicleMovement.StopMovement();
    }

    public void StartMovementOnVehicleActivated()
    {
        // The agent is given this controller and the same settings before following is switched
        // on.
        vehicleNavAgent.StartNavigation(this, movementSettings);
        vehicleMovement.ToggleFollowAgent(true);
    }

    public void UpdateDestination(Vector3 dest)
    {
        vehicleMovement.UpdateDestination(dest);
    }

    public void FreezeMovement()
    {
        vehicleMovement.FreezeMovement();
    }

    public void UnFreezeMovement()
    {
        vehicleMovement.UnFreezeMovement();
    }
    #endregion

    /// <summary>
    /// Scripted moves below go to the auto movement; FixedUpdate still runs the agent movement each
    /// step.
    /// </summary>
    public void MoveToPoint(Transform target, float speed, bool adjustRotaion, bool sendOnMoveEvent = true)
    {
        vehicleAutoMovement.MoveToPoint(target, speed, adjustRotaion, sendOnMoveEvent);
    }

    public void MoveToPointAuto(Transform target, float speed)
    {
        vehicleAutoMovement.MoveToPointAuto(target, speed);
    }

    public void MoveOnPath(Vector3[] path,
                           float duration, 
                           PathType pathType, 
                           PathMode pathMode, 
                           Vector3? firstPosition = null,
                           Action callback = null)
    {
        vehicleAutoMovement.MoveOnPath(path, duration, pathType, pathMode, firstPosition, callback);
    }

    public void ForceStopMovingToPoint()
    {
        vehicleAutoMovement.ForceStopMovingToPoint();
    }



    private void FreezeVehicleRotation()
    {
        if (freezeVehicleRotation)
        {
            // Keeps only the y and w parts of the quaternion, the parts that describe a turn about
            // the vertical axis, so pitch and roll are dropped.
            Quaternion rotation = vehicleRigidbody.rotation;
            rotation.x = 0;
            rotation.z = 0;

            vehicleRigidbody.rotation = rotation;
        }
    }

    private void FreezeHeight()
    {
        if (freezeVehicleHeight)
        {
            // Overrides any vertical motion every step, e.g. a rigidbody at y 0.9 is put back to
            // 0.6.
            Vector3 moveToPos = vehicleRigidbody.position;
            moveToPos.y = groundYPosition;

            vehicleRigidbody.position = moveToPos;
        }
    }

    private void CheckAndSendMovingStateEvent()
    {
        if (previousMovingState != IsMoving)
        {
            previousMovingState = IsMoving;

            if (OnMovingStateChanged != null)
            {
                // The argument is the inverse of IsMoving: true means the vehicle has just
                // stopped, false that it has just started.
                OnMovingStateChanged.Invoke(!IsMoving);
            }
        }
    }

    private void SetUpEvents()
    {
        // Both movement objects feed the same move relay, so listeners cannot tell which one sent
        // a move event.
        vehicleMovement.OnMoveVehicleAction += SendOnMoveEvent;
        vehicleMovement.OnSlowDownVehicleAction += SendOnSlowDowmEvent;

        //vehicleAutoMovement
        vehicleAutoMovement.OnMoveVehicleAction += SendOnMoveEvent;
        vehicleAutoMovement.OnVehicleStoppedMovingToPoint += SendOnVehicleStoppedMovingToPointEvent;
        vehicleAutoMovement.OnVehicleMovedToTargetPointPre += SendOnVehicleMovedToTargetPointPreEvent;
        vehicleAutoMovement.OnVehicleMovedToTargetPointPost += SendOnVehicleMovedToTargetPointPostEvent;
    }

    /// <summary>
    /// Mirrors SetUpEvents one for one.
    /// </summary>
    private void CleanEvents()
    {
        vehicleMovement.OnMoveVehicleAction -= SendOnMoveEvent;
        vehicleMovement.OnSlowDownVehicleAction -= SendOnSlowDowmEvent;

        //vehicleAutoMovement
        vehicleAutoMovement.OnMoveVehicleAction -= SendOnMoveEvent;
        vehicleAutoMovement.OnVehicleStoppedMovingToPoint -= SendOnVehicleStoppedMovingToPointEvent;
        vehicleAutoMovement.OnVehicleMovedToTargetPointPre -= SendOnVehicleMovedToTargetPointPreEvent;
        vehicleAutoMovement.OnVehicleMovedToTargetPointPost -= SendOnVehicleMovedToTargetPointPostEvent;
    }

    /// <summary>
    /// Each Send method re-raises a child event on the matching public Action and does nothing when
    /// nobody listens.
    /// </summary>
    private void SendOnMoveEvent(float speed, bool isReversing)
    {
        if (OnMoveVehicleAction != null)
        {
            OnMoveVehicleAction.Invoke(speed, isReversing);
        }
    }

    private void SendOnSlowDowmEvent()
    {
        if (OnSlowDownVehicleAction != null)
        {
            OnSlowDownVehicleAction.Invoke();
        }
    }

    private void SendOnVehicleStoppedMovingToPointEvent()
    {
        if (OnVehicleStoppedMovingToPoint != null)
        {
            OnVehicleStoppedMovingToPoint.Invoke();
        }
    }

    private void SendOnVehicleMovedToTargetPointPreEvent(TkVehicle targetVehicle)
    {
        if (OnVehicleMovedToTargetPointPre != null)
        {
            OnVehicleMovedToTargetPointPre.Invoke(targetVehicle);
        }
    }

    private void SendOnVehicleMovedToTargetPointPostEvent(TkVehicle targetVehicle)
    {
        if (OnVehicleMovedToTargetPointPost != null)
        {
            OnVehicleMovedToTargetPointPost.Invoke(targetVehicle);
        }
    }
}
