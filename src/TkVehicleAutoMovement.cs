/*
 * Drives a vehicle to a target without the navigation agent, using DOTween. MoveToPoint is a
 * per-call step that nudges the rigidbody while the target is beyond minDistanceIntutorial and
 * then starts a settle sequence. MoveToPointAuto tweens the whole distance and then runs the same
 * settle, and MoveOnPath follows a point list on the transform. The settle ends in
 * OnVehicleMovedToPoint, which stops the wheels and raises the stopped and Post events. The tween
 * fields are shared by these paths, so the methods that start tweens kill the ones they replace
 * first, and Dispose kills them all.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class TkVehicleAutoMovement : TkVehicleMovementBase, IDisposable
{
    private Tween moveToPointTween, adjustRotationTween, pathTweenerCore;
    private Sequence adjustRotAndPosSequence;

    /// <summary>
    /// Ground-plane distance at which MoveToPoint switches from stepping to settling; it also fixes
    /// the settle duration as this value divided by speed.
    /// </summary>
    private float minDistanceIntutorial = 15f;

    public Action OnVehicleStoppedMovingToPoint;
    public Action<TkVehicle> OnVehicleMovedToTargetPointPost;
    public Action<TkVehicle> OnVehicleMovedToTargetPointPre;



    public void Dispose()
    {
        TkUtils.KillTween(pathTweenerCore);
        TkUtils.KillTween(moveToPointTween);
        TkUtils.KillTween(adjustRotationTween);
        TkUtils.KillTween(adjustRotAndPosSequence);
    }


    /// <summary>
    /// Meant to be called repeatedly: each call beyond the threshold moves the rigidbody by speed *
    /// deltaTime, e.g. speed 3 over 0.02 s is 0.06 units. Within the threshold it starts the settle
    /// and raises Pre on every call, even while a settle is already playing.
    /// </summary>
    public void MoveToPoint(Transform target, float speed, bool adjustRotaion, bool sendOnMoveEvent = true)
    {
        FreezeMovement();
        StopInstantly();

        if (target != null)
        {
            Vector3 directionToTargetpoint = target.position - vehicleRigidbody.position;
            directionToTargetpoint.y = 0;
            float distanceToTargetPoint = directionToTargetpoint.magnitude;
            if (distanceToTargetPoint > minDistanceIntutorial)
            {
                vehicleRigidbody.position += directionToTargetpoint.normalized * speed * Time.deltaTime;
                MoveToPointUpdate(target, speed, sendOnMoveEvent);
            }
            else
            {
                AdjustVehiclePositionAndRotation(target, speed, adjustRotaion);

                if (OnVehicleMovedToTargetPointPre != null)
                {
                    OnVehicleMovedToTargetPointPre.Invoke(vehicle);
                }
            }
        }
    }

    public void MoveToPointAuto(Transform target, float speed)
    {
        TkUtils.KillTween(moveToPointTween);
        TkUtils.KillTween(adjustRotAndPosSequence);

        FreezeMovement();
        StopInstantly();

        if (target != null)
        {
            // Keeps the current height so the tween moves only across the ground.
            Vector3 targetPointPos = new Vector3(target.position.x, vehicleRigidbody.position.y, target.position.z);

            Vector3 directionToTargetpoint = target.position - vehicleRigidbody.position;
            directionToTargetpoint.y = 0;
            float distanceToTargetPoint = directionToTargetpoint.magnitude;

            // Linear duration from distance over speed, e.g. 30 units at speed 10 takes 3 seconds.
            float maxTimeToTargetPoint = distanceToTargetPoint / speed;

            Debug.Log(maxTimeToTargetPoint);

            moveToPointTween = vehicleRigidbody.DOMove(targetPointPos, maxTimeToTargetPoint).SetEase(Ease.Linear);
            moveToPointTween.OnUpdate(() =>
            {
                MoveToPointUpdate(target, speed, false);
            });

            // Hands over to the settle with rotation off and move events on, so the stopped and
            // Post events come after that phase.
            moveToPointTween.OnComplete(() =>
            {
                AdjustVehiclePositionAndRotation(target, speed, false);
            });
        }
    }

    public void MoveOnPath(Vector3[] path, 
                           float duration, 
                           PathType pathType, 
                           PathMode pathMode, 
                           Vector3? firstPosition = null,
                           Action callback = null)
    {
        TkUtils.KillTween(pathTweenerCore);

        // Moves the transform rather than the rigidbody, and SetLookAt turns the vehicle along the
        // path.
        pathTweenerCore = vehicle.transform.DOPath(path, duration, pathType, pathMode)
                                           .SetEase(Ease.Linear)
                                           .SetLookAt(0f);
        pathTweenerCore.OnUpdate(() =>      
        {
            // No target is passed, so facing comes only from SetLookAt; wheels turn at
            // currentMaxSpeed.
            MoveToPointUpdate(null, currentMaxSpeed, true);
        });

        pathTweenerCore.OnComplete(() => 
        {
            OnMoveOnPathComplete(callback);
        });
    }

    /// <summary>
    /// Stops the wheels and raises the stopped event; none of the tweens started here is killed.
    /// </summary>
    public void ForceStopMovingToPoint()
    {
        vehicleWheels.UpdateWheels(0, false);
        if (OnVehicleStoppedMovingToPoint != null)
        {
            OnVehicleStoppedMovingToPoint.Invoke();
        }
    }




    private void MoveToPointUpdate(Transform target, float speed, bool sendOnMoveEvent = true)
    {
        if (target != null)
        {
            LookAtTargetPosition(target.position);
        }
        vehicleWheels.UpdateWheels(speed, false);

        if (sendOnMoveEvent)
        {
            // Reports a speed one deltaTime step from currentMaxSpeed toward speed, e.g. 10 toward
            // 3 at 0.02 s gives 9.86.
            SendOnMoveVehicleActionEvent(Mathf.Lerp(currentMaxSpeed, speed, Time.deltaTime), false);
        }
    }

    private void AdjustVehiclePositionAndRotation(Transform target, float speed, bool adjustRotaion, bool sendOnMoveEvent = true)
    {
        ResetVehicleArm();
        if (target != null)
        {
            // Skips while a settle is playing, so repeated MoveToPoint calls inside the threshold
            // do not restart it.
            if (adjustRotAndPosSequence == null || !adjustRotAndPosSequence.IsPlaying())
            {
                // Zero speed falls back to 15, giving a one second settle.
                float speedToUse = speed != 0 ? speed : 15;
                // Set by the threshold, not the remaining distance: speed 3 always gives a 5
                // second move.
                float totalTime = minDistanceIntutorial / speedToUse;

                Vector3 targetPointPos = new Vector3(target.position.x, vehicleRigidbody.position.y, target.position.z);

                TkUtils.KillTween(moveToPointTween);
                TkUtils.KillTween(adjustRotationTween);
                adjustRotAndPosSequence = DOTween.Sequence();

                moveToPointTween = vehicleRigidbody.DOMove(targetPointPos, totalTime);
                moveToPointTween.OnUpdate(() =>
                {
                    MoveToPointUpdate(target, speed, sendOnMoveEvent);
                });

                moveToPointTween.OnComplete(() =>
                {
                    vehicleWheels.UpdateWheels(0, false);
                });

                adjustRotAndPosSequence.Append(moveToPointTween);

                if (adjustRotaion)
                {
                    adjustRotationTween = vehicleRigidbody.DORotate(target.rotation.eulerAngles, totalTime);

                    // Inserted at totalTime, so rotation starts when the move ends and the
                    // sequence runs for twice totalTime.
                    adjustRotAndPosSequence.Insert(totalTime, adjustRotationTween);
                }

                adjustRotAndPosSequence.OnComplete(() =>
                {
                    OnVehicleMovedToPoint(sendOnMoveEvent);
                });
            }
        }
    }

    private void OnMoveOnPathComplete(Action callback)
    {
        vehicleWheels.UpdateWheels(0, false);

        if (OnVehicleStoppedMovingToPoint != null)
        {
            OnVehicleStoppedMovingToPoint.Invoke();
        }

        if (callback != null)
        {
            callback.Invoke();
        }
    }

    private void ResetVehicleArm()
    {
        ITkVehicleWithArm vehicleWithArm = vehicle as ITkVehicleWithArm;
        if (vehicleWithArm != null)
        {
            vehicleWithArm.RotateArmToForwardDirection();
        }
    }

    private void OnVehicleMovedToPoint(bool sendEvent)
    {
        TkUtils.KillTween(adjustRotAndPosSequence);

        vehicleWheels.UpdateWheels(0, false);

        if (sendEvent)
        {
            if (OnVehicleStoppedMovingToPoint != null)
            {
                OnVehicleStoppedMovingToPoint.Invoke();
            }

            if (OnVehicleMovedToTargetPointPost != null)
            {
                OnVehicleMovedToTargetPointPost.Invoke(vehicle);
            }
        }
    }
}
