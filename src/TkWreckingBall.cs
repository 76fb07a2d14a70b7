using DG.Tweening;
using UnityEngine;

/// <summary>
/// holds wrecking ball info
/// </summary>
public class TkWreckingBall : TkVehicle, ITkVehicleWithArm
{
    #region Serialized Fields

    /// <summary>
    /// ball object of this wrecking ball
    /// </summary>
    [SerializeField]
    private TkBallObject ballObject;

    /// <summary>
    /// triggers area impact the destruction
    /// </summary>
    [SerializeField]
    private BoxCollider ballColliderTrigger;

    /// <summary>
    /// rotation speed of the arm
    /// </summary>
    [SerializeField]
    private float armRotationSpeed = 90.0f;

    /// <summary>
    /// trigger box's max size
    /// </summary>
    [SerializeField]
    private float ballTriggerSizeMax = 4.0f;

    /// <summary>
    /// trigger box's max size in tutorial
    /// </summary>
    [SerializeField]
    private float ballTriggerSizeMax_Tutorial = 50.0f;

    #endregion Serialized Fields

    #region private

    /// <summary>
    /// controller to handle body and arm angles
    /// </summary>
    private TkWreckingBallArmHelper armHelper;

    /// <summary>
    /// tweens coll scale
    /// </summary>
    private DG.Tweening.Tweener ballColliderTweener;

    /// <summary>
    /// ball size for ball collider
    /// </summary>
    private float ballSize;

    #endregion private

    #region Fields

    /// <summary>
    /// arm helper class which handles rotation of the arm
    /// </summary>
    public TkWreckingBallArmHelper ArmHelper
    {
        get
        {
            return armHelper;
        }
    }

    #endregion Fields

    /// <summary>
    /// initialises wrecking ball
    /// </summary>
    public override void Initialise(TkVehicleNavigationAgent navigationAgent)
    {
        // The type is set before base initialisation so the base uses the wrecking ball type.
        vehicleType = TkVehicleType.WreckingBall;
        armHelper = GetComponentInChildren<TkWreckingBallArmHelper>();
        armHelper.Initialise(this, armRotationSpeed);
        // The trigger stays off until the ball is released, so nothing is smashed while driving.
        ballColliderTrigger.enabled = false;
        // Starts at the normal size; the tutorial switches to its larger size on its own.
        SetTriggerToNormalSize();
        base.Initialise(navigationAgent);

        ballObject.Initialise();
    }

    /// <summary>
    /// sets up respective ui helper
    /// </summary>
    protected override void SetUpUIHelper()
    {
        // The subclass helper is created before the base sets it up.
        vehicleUIHelper = new TkWreckingBallUIHelper();
        base.SetUpUIHelper();
    }

    /// <summary>
    /// when clean up
    /// </summary>
    protected override void OnDestroy()
    {
        // Kills the collider tween so it does not run on a destroyed transform.
        DG.Tweening.TweenExtensions.Kill(ballColliderTweener, false);
        base.OnDestroy();
    }

    /// <summary>
    /// when this car has been activated by user
    /// </summary>
    protected override void OnVehicleActivatedAction()
    {
        base.OnVehicleActivatedAction();
    }

    /// <summary>
    /// rotates wrecking ball's arm, invoked by UI
    /// </summary>
    public void RotateWreckingballArm(float percentage)
    {
        armHelper.RotateArm(percentage);
    }

    /// <summary>
    /// stop rotating the arm by releasing the lever in the UI
    /// </summary>
    public void ReleaseLeverToStopRotatingArm()
    {
        armHelper.ReleaseLeverToRotateArm();
    }

    /// <summary>
    /// releases wrecking ball, invoked by UI
    /// </summary>
    public void ReleaseWreckingBall()
    {
        float clipLength = -1;
        // Releases only if the hit clip exists and is not already playing, so a second press
        // mid-swing does nothing.
        if (vehicleAnimationPlayer.TryGetClipLength("An_WreckingBall_Hit", out clipLength) && !vehicleAnimationPlayer.IsPlaying("An_WreckingBall_Hit"))
        {
            ballColliderTrigger.enabled = true;
            // Grows the trigger over half a second to the current ball size, tutorial or normal.
            ScaleBallCollider(Vector3.one * ballSize, 0.5f);
            // The trigger is shrunk and disabled when the hit clip has finished.
            InvokeHelper.Invoke(FinishedReleaingBall, clipLength);
            vehicleAnimationPlayer.Play("An_WreckingBall_Hit");
        }
    }

    /// <summary>
    /// invoked after finished releasing ball
    /// </summary>
    private void FinishedReleaingBall()
    {
        // Resets scale to zero so the next release grows it from nothing.
        ballColliderTrigger.transform.localScale = Vector3.zero;
        ballColliderTrigger.enabled = false;
    }

    /// <summary>
    /// scales ball collider
    /// </summary>
    private void ScaleBallCollider(Vector3 endValue, float duration)
    {
        // Stops any running scale tween before starting a new one.
        TkUtils.KillTween(ballColliderTweener, true);
        ballColliderTweener = ballColliderTrigger.transform.DOScale(endValue, duration);
    }

    /// <summary>
    /// toggles swing button of the vehicle
    /// </summary>
    public void ToggleWreckingBallSwingButton(bool on)
    {
        ((TkWreckingBallUIHelper)vehicleUIHelper).ToggleSwingButton(on);
    }

    /// <summary>
    /// sets trigger box size to tutorial size
    /// </summary>
    public void SetTriggerToTutorialSize()
    {
        // Only takes effect on the next release, since the size is read when the ball is released.
        ballSize = ballTriggerSizeMax_Tutorial;
    }

    /// <summary>
    /// sets trigger box size to max
    /// </summary>
    public void SetTriggerToNormalSize()
    {
        ballSize = ballTriggerSizeMax;
    }

    /// <summary>
    /// wreckingball keeps track of this environment element.
    /// to inform of arm rotation
    /// </summary>
    public override void OnTriggeredEnvironmentInteractible()
    {
        // While an environment element is being handled, the arm follows the body's rotation.
        armHelper.ToggleFollowBodyRotation(true);
    }

    /// <summary>
    /// wreckingball stops keeping track of this environment element.
    /// to stop informing of arm rotation
    /// </summary>
    public override void OnFinishedWithEnvironmentInteractible()
    {
        armHelper.ToggleFollowBodyRotation(false);
    }

    /// <summary>
    /// reverts the arm to forward position, used by tutorial only
    /// </summary>
    public void RotateArmToForwardDirection()
    {
        if (armHelper != null)
        {
            armHelper.RevertToForwardDirection();
        }
    }

    /// <summary>
    /// reverts the arm to backward position, used by tutorial only
    /// </summary>
    public void RotateArmToBackwardDirection()
    {
        if (armHelper != null)
        {
            armHelper.RevertToBackwardDirection();
        }
    }
}
