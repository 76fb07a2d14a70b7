/*
 * Hold-to-move trigger: a touch on this object's receiver records its finger, and once that finger
 * has stayed down for touchingDuration the target vehicle is asked to MoveToPoint on every
 * touching frame. Lifting the finger resets the hold and stops the move. When the vehicle comes
 * within settle range, its Pre event disables the collider and forgets the finger. Initialise and
 * SetTargetVehicle must both run before touches arrive.
 */
using ZenvoRix;
using System;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(DPRaycastReceiver))]
public class TkVehicleForceMoveTrigger : MonoBehaviour
{
    [SerializeField]
    private Transform targetPoint;
    [SerializeField]
    private float touchingDuration = 0.5f, vehicleMoveToSpeed = 3f;


    private TkVehicle targetVehicle;
    private Collider triggerCollider;
    private DPRaycastReceiver raycastReceiver;

    /// <summary>
    /// int.MinValue marks that no finger is being tracked.
    /// </summary>
    private int fingerID = int.MinValue;
    private float elapsetouchingTime;

    public Action<bool> OnToggleOnTouchAction;

    private bool hasAdjustRotation;


    public void Initialise()
    {
        triggerCollider = GetComponent<Collider>();
        raycastReceiver = GetComponent<DPRaycastReceiver>();
        raycastReceiver.OnTouch += RaycastReceiver_OnTouch;

        DPInput.Instance.OnTouching += DPInput_OnTouching;
        DPInput.Instance.OnTouchUp += DPInput_OnRelease;
    }

    void OnDestroy()
    {
        if (raycastReceiver != null)
        {
            raycastReceiver.OnTouch -= RaycastReceiver_OnTouch;
        }

        if (targetVehicle != null && targetVehicle.VehicleController != null)
        {
            targetVehicle.VehicleController.OnVehicleMovedToTargetPointPre -= DisableTouchCollider;
        }

        DPInput.Instance.OnTouchUp -= DPInput_OnRelease;
        DPInput.Instance.OnTouching -= DPInput_OnTouching;
    }

    public void SetTargetVehicle(TkVehicle vehicle)
    {
        targetVehicle = vehicle;
        SetUpTargetVehicleEvent();
    }

    public void ToggleAdjustRotationAfterMovedToPoint(bool on)
    {
        hasAdjustRotation = on;
    }


    private void SetUpTargetVehicleEvent()
    {
        targetVehicle.VehicleController.OnVehicleMovedToTargetPointPre += DisableTouchCollider;

    }

    private void DisableTouchCollider(TkVehicle vehicle)
    {
        ToggleTrigger(false);
        // After this, lifting that finger no longer matches, so neither
        // OnToggleOnTouchAction(false) nor ForceStopMovingToPoint runs for it.
        fingerID = int.MinValue;
        elapsetouchingTime = 0f;
    }

    private void RaycastReceiver_OnTouch(DPRaycastHit hit)
    {
        fingerID = hit.touch.fingerId;

        if (OnToggleOnTouchAction != null)
        {
            OnToggleOnTouchAction.Invoke(true);
        }
    }

    private void DPInput_OnTouching(DPTouch touch)
    {
        if (touch.fingerId == fingerID)
        {
            // Time counts only on frames where the tracked finger is reported, e.g. 0.5 s at 60
            // frames per second is about 30 frames.
            elapsetouchingTime += Time.deltaTime;

            if (elapsetouchingTime >= touchingDuration)
            {
                // Called every frame past the threshold, since each MoveToPoint call advances the
                // vehicle only one step.
                targetVehicle.VehicleController.MoveToPoint(targetPoint, vehicleMoveToSpeed, hasAdjustRotation);
            }
        }
    }

    private void DPInput_OnRelease(DPTouch touch)
    {
        if (touch.fingerId == fingerID)
        {
            if (OnToggleOnTouchAction != null)
            {
                OnToggleOnTouchAction.Invoke(false);
            }

            fingerID = int.MinValue;
            elapsetouchingTime = 0f;

            // Runs even if the hold never reached touchingDuration.
            targetVehicle.VehicleController.ForceStopMovingToPoint();
        }
    }

    public void ToggleTrigger(bool on)
    {
        triggerCollider.enabled = on;
    }
}
