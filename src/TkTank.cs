/*
 * Sets up the tank as a purchasable vehicle with a turret arm and a gun, and routes UI input to
 * them: the lever percentage rotates the top, release stops it, and firing goes to the gun. On
 * activation the shoot button is disabled when the gun is not firing, and it is re-enabled when
 * the gun reports it has finished firing. Environment interaction hooks switch whether the arm
 * follows the body's rotation.
 */
using UnityEngine;

public class TkTank : TkIAPVehicle, ITkVehicleWithArm
{
    [SerializeField]
    private TkTankArmHelper armHelper;
    [SerializeField]
    private TkTankGun tankGun;
    [SerializeField]
    private float tankHeadRotationSpeed = 90f;

    public override void Initialise(TkVehicleNavigationAgent navigationAgent)
    {
        vehicleType = TkVehicleType.Tank;
        // Type and gate target are set before base.Initialise, so the base setup sees them.
        gateTarget = GateTarget.IAP_Tank;
        base.Initialise(navigationAgent);

        armHelper.Initialise(this, this.tankHeadRotationSpeed);
        tankGun.Initialise(this);
        this.tankGun.OnGunFinishedFiring += OnTankGunFinished;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        this.tankGun.OnGunFinishedFiring -= OnTankGunFinished;
    }

    protected override void SetUpUIHelper()
    {
        vehicleUIHelper = new TkTankUIHelper();
        base.SetUpUIHelper();
    }

    protected override void OnVehicleActivatedAction()
    {
        base.OnVehicleActivatedAction();

        if (!tankGun.IsFiring)
        {
            ToggleShootButton(false);
        }
    }

    public void RotateTankTop(float percentage)
    {
        armHelper.RotateArm(percentage);
    }

    public void ReleaseLeverToStopRotatingArm()
    {
        this.armHelper.ReleaseLeverToRotateArm();
    }

    public void FireBullet()
    {
        this.tankGun.FireGun();
    }

    private void OnTankGunFinished()
    {
        this.ToggleShootButton(true);
    }

    private void ToggleShootButton(bool on)
    {
        (this.vehicleUIHelper as TkTankUIHelper).ToggleShootButtonInput(on);
    }

    public override void OnTriggeredEnvironmentInteractible()
    {
        armHelper.ToggleFollowBodyRotation(true);
    }

    public override void OnFinishedWithEnvironmentInteractible()
    {
        armHelper.ToggleFollowBodyRotation(false);
    }

    /// <summary>
    /// The null checks let these be called on a tank whose arm helper is not assigned.
    /// </summary>
    public void RotateArmToForwardDirection()
    {
        if (this.armHelper != null)
            this.armHelper.RevertToForwardDirection();
    }

    public void RotateArmToBackwardDirection()
    {
        if (this.armHelper != null)
            this.armHelper.RevertToBackwardDirection();
    }
}
