/*
 * Turns a vehicle's arm about the world vertical axis from lever input and keeps it from swinging
 * with the body while the vehicle follows its navigation agent. Update pins the arm's world
 * rotation during agent following unless the lever is held or body following is on, and otherwise
 * records the current rotation. RotateArm sets pullingLever while rotation is enabled, and
 * ReleaseLeverToRotateArm clears it. Initialise must run first to enable rotation and supply the
 * speed.
 */
using UnityEngine;
using DG.Tweening;

public class TkVehicleArmHelper : MonoBehaviour
{
    protected TkVehicle vehicle;
    protected bool bEnableRotate = false;
    Vector3 forwardDirection = Vector3.zero;
    Vector3 backwardDirection = new Vector3(0, 180f, 0);
    protected bool pullingLever = false;
    bool followBodyRotation = false;
    float armRotationSpeed;

    Quaternion currentWorldRotation;
    Tweener localRotateTweener;

    #region INIT
    public virtual void Initialise(TkVehicle vehicle, float armRotationSpeed)
    {
        bEnableRotate = true;
        this.vehicle = vehicle;
        this.armRotationSpeed = armRotationSpeed;
    }
    #endregion INIT

    #region BODY-ARM MOVEMENT
    protected virtual void Update()
    {
        if (this.vehicle != null)
        {
            if (vehicle.VehicleController.IsFollowingAgent == true && pullingLever == false && followBodyRotation == false)
            {
                // Re-applying the stored world rotation each frame cancels the turn the parent
                // body imparts.
                transform.rotation = currentWorldRotation;
            }
            else
            {
                currentWorldRotation = transform.rotation;
            }
        }
    }
    public void ToggleFollowBodyRotation(bool on)
    {
        followBodyRotation = on;
    }
    #endregion BODY-ARM MOVEMENT

    #region REVERSE ROTATE
    public void RevertToForwardDirection()
    {
        // The running rotation tween is passed to KillTween before a new 0.5-second tween replaces
        // it in localRotateTweener.
        TkUtils.KillTween(localRotateTweener, false);
        localRotateTweener = transform.DOLocalRotate(forwardDirection, 0.5f);
    }
    public void RevertToBackwardDirection()
    {
        TkUtils.KillTween(localRotateTweener, false);
        localRotateTweener = transform.DOLocalRotate(backwardDirection, 0.5f);
    }
    #endregion REVERSE ROTATE

    #region ROTATE
    public virtual void RotateArm(float percentage)
    {
        if (bEnableRotate == true)
        {
            pullingLever = true;

            float currentSpeed;
            if (TkDataManager.Instance.IsTutorialCompleted)
            {
                currentSpeed = armRotationSpeed;
            }
            else
            {
                currentSpeed = armRotationSpeed * 1f;
            }

            // Percentage 0 to 1 maps linearly from full reverse to full forward and Mathf.Lerp
            // clamps it, so with speed 90, 0.25 gives -45 and 0.5 gives 0 degrees per second,
            // scaled below by frame time.
            float actualSpeed = Mathf.Lerp(-currentSpeed, currentSpeed, percentage);
            transform.Rotate(0, actualSpeed * Time.deltaTime, 0, Space.World);
        }
    }
    public virtual void ReleaseLeverToRotateArm()
    {
        pullingLever = false;
    }
    public void ToggleEnableRotation(bool on)
    {
        bEnableRotate = on;
    }
    #endregion ROTATE
    void OnDestroy()
    {
        TkUtils.KillTween(localRotateTweener, false);
    }
}
