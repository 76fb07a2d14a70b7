/*
 * Turns and lifts a crane's arm: the base helper rotates it by hand, LookAtTarget turns it
 * automatically until the clamp faces a target, and the lift methods raise it to the building's
 * top height while the suspension stretches to match. Initialise must run first, because it
 * records the resting lift height and the fixed angle between the arm's forward and the clamp, and
 * later methods measure from both. Lift tweens share one tweener, and each new lift kills the
 * previous one. While the tutorial is unfinished, every rotation step checks whether the clamp is
 * over a roof block.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class TkCraneArmHelper : TkVehicleArmDetectedHelper
{
    [SerializeField]
    private GameObject clampObject;

    [SerializeField]
    private GameObject suspensionObject;

    private Tweener armTweenner;

    private Tweener liftTweener;

    private TkCrane craneVehicle;

    private float defualtLiftLocalPosY;

    private float angleGapArmAndClamp;

    private float autoOperationTotalDuration;

    private float autoRotateArmDuration;

    public Action OnHitRoofInTutorial;

    public TkCraneArmHelper()
    {
    }

    public override void Initialise(TkVehicle vehicle, float armRotationSpeed)
    {
        base.Initialise(vehicle, armRotationSpeed);
        this.craneVehicle = vehicle as TkCrane;
        this.autoRotateArmDuration = this.craneVehicle.AutoRotateArmDuration;
        this.autoOperationTotalDuration = this.craneVehicle.AutoOperationTotalDuration;
        // Signed yaw from the arm's forward to the clamp, measured once at the starting pose;
        // LookAtTarget subtracts it so the clamp, not the arm's forward, ends up facing the
        // target.
        this.angleGapArmAndClamp = this.GetAngleGapArmToTarget(this.clampObject.transform.position);
        this.defualtLiftLocalPosY = base.transform.localPosition.y;
    }

    public override void RotateArm(float percentage)
    {
        base.RotateArm(percentage);
        this.TryFindValidRoofInTutorial();
    }

    private void TryFindValidRoofInTutorial()
    {
        if (!TkDataManager.Instance.IsTutorialCompleted && this.OnHitRoofInTutorial != null && this.craneVehicle.ClampHelper.HitGrabableObject != null)
        {
            TkBuildingBlocksBase tkBuildingBlocksBase = this.craneVehicle.ClampHelper.HitGrabableObject as TkBuildingBlocksBase;
            if (tkBuildingBlocksBase != null && tkBuildingBlocksBase.BlockType == TkBlockType.ROOF)
            {
                // Raised on every RotateArm call for as long as the clamp's hit object is a roof
                // block.
                this.OnHitRoofInTutorial();
            }
        }
    }

    private void OnDestroy()
    {
        if (this.armTweenner != null)
        {
            this.armTweenner.Kill(false);
        }
        if (this.liftTweener != null)
        {
            this.liftTweener.Kill(false);
        }
    }

    public void LiftArmToBuildingHeight(bool isReadyToDestroy = false)
    {
        float buildingTopHeight = TkGridManager.GetBuildingTopHeight();
        float num = this.defualtLiftLocalPosY + buildingTopHeight;
        this.liftTweener.Kill(false);
        this.liftTweener = base.transform.DOLocalMoveY(num, 1f, false).OnUpdate(new TweenCallback(this.ScaleSuspension));
    }

    public void LiftArmToDefualtHeight()
    {
        this.liftTweener.Kill(false);
        this.liftTweener = base.transform.DOLocalMoveY(this.defualtLiftLocalPosY, 1f, false).OnUpdate(new TweenCallback(this.ScaleSuspension));
    }

    private void ScaleSuspension()
    {
        float num = base.transform.localPosition.y - this.defualtLiftLocalPosY;
        // Suspension height grows 0.75 per unit of lift: at rest the scale is 1, and lifted 4
        // units it is 4.
        float y = num * 0.75f + 1f;
        this.suspensionObject.transform.localScale = new Vector3(1f, y, 1f);
    }

    private void FreezeVehicle()
    {
        this.bEnableRotate = false;
        this.craneVehicle.VehicleController.FreezeMovement();
        if (TkDataManager.Instance.IsTutorialCompleted)
        {
            // Arm rotation and movement come back on automatically only after the tutorial, once
            // the full auto-operation time has passed; during the tutorial this method leaves both
            // off.
            InvokeHelper.Invoke(delegate
            {
                this.bEnableRotate = true;
                this.craneVehicle.VehicleController.UnFreezeMovement();
            }, this.autoOperationTotalDuration);
        }
    }

    public void LookAtTarget(Vector3 targetPos, TweenCallback<Vector3> onCompleteCallback)
    {
        this.FreezeVehicle();
        // Example: the clamp sits 10 degrees right of the arm's forward and the target is 40
        // degrees right, so the arm turns 30 degrees.
        float y = this.GetAngleGapArmToTarget(targetPos) - this.angleGapArmAndClamp;
        Vector3 endValue = base.transform.localEulerAngles + new Vector3(0f, y, 0f);
        this.armTweenner = base.transform.DOLocalRotate(endValue, this.autoRotateArmDuration, RotateMode.Fast).SetEase(Ease.Linear).OnComplete(delegate
        {
            onCompleteCallback(targetPos);
        });
    }

    private float GetAngleGapArmToTarget(Vector3 targetPos)
    {
        Vector3 to = Vector3.ProjectOnPlane(targetPos - base.transform.position, Vector3.up);
        Vector3 from = Vector3.ProjectOnPlane(base.transform.forward, Vector3.up);
        Vector3 vector = Vector3.Cross(from, to);
        float num = Vector3.Angle(from, to);
        // The y of the cross product gives the side: positive means the target lies clockwise when
        // seen from above. A target straight ahead or straight behind gives 0 here, so 0 is
        // returned.
        if (vector.y == 0f)
        {
            return 0f;
        }
        return (vector.y <= 0f) ? (-num) : num;
    }
}
