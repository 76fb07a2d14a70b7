/*
 * Adds target-direction detection to arm rotation. After each RotateArm step,
 * OnReachedTargetDirection is raised while the tutorial is incomplete, a listener exists and a
 * target yaw has been set.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class TkVehicleArmDetectedHelper : TkVehicleArmHelper
{
    protected Vector3? targetDirection;
    public Action OnReachedTargetDirection;
    protected float offset = 5f;
    public void SetTargetDirection(Vector3 direction)
    {
        this.targetDirection = direction;
    }

    public override void RotateArm(float percentage)
    {
        base.RotateArm(percentage);
        this.DetectArmDirection();
    }
    protected virtual void DetectArmDirection()
    {
        if (OnReachedTargetDirection != null && !TkDataManager.Instance.IsTutorialCompleted && targetDirection.HasValue == true)
        {
            var bodyRot = transform.rotation;
            Vector3 armEulerAngles = bodyRot.eulerAngles;

            // The arm's world yaw must lie within offset degrees of the target; with offset 5 and
            // a target y of 90, yaws from 85 to 95 raise the callback on every rotation step
            // inside that band.
            if (armEulerAngles.y <= targetDirection.Value.y + offset)
            {
                var bodyRot1 = transform.rotation;
                Vector3 armEulerAngles1 = bodyRot1.eulerAngles;
                if (armEulerAngles1.y >= targetDirection.Value.y - offset)
                {
                    OnReachedTargetDirection();
                }
            }
        }
    }
}
