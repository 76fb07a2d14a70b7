/*
 * Runs a drill vehicle whose drill heads can destroy only while spinning. SpinDrill starts the
 * sound, enables destruction on every drill object, schedules the drilling particle after a delay
 * and sets the spin animation to ramp up. StopSpinning reverses these steps and sets the spin to
 * ramp down, and deactivating the vehicle stops the spin and resets the drill button. Arm rotation
 * and direction changes go to the arm helper.
 */
using System.Collections;
using UnityEngine;

public class TkDrill : TkIAPVehicle, ITkVehicleWithArm
{
    [SerializeField]
    private TkDrillObject[] drillObject;

    [SerializeField]
    private float armRotationSpeed = 90f;

    [SerializeField]
    private float drillingParticleDelay = 1f;

    private bool allowedChangeSpeed = true;

    private bool isSpeedUp;

    private float spinSpeed;

    private float spinMaxSpeed = 1f;

    private int drillingSoundId;

    private TkDrillArmHelper armHelper;

    private IEnumerator drillingParticleEnumerator;

    public TkDrill()
    {
    }

    public override void Initialise(TkVehicleNavigationAgent navigationAgent)
    {
        this.vehicleType = TkVehicleType.Drill;
        this.gateTarget = GateTarget.IAP_Drill;
        this.armHelper = base.GetComponentInChildren<TkDrillArmHelper>();
        this.InitialiseDrillObjects();
        this.armHelper.Initialise(this, this.armRotationSpeed);
        this.ToggleDrillColliderTriggers(false);
        base.Initialise(navigationAgent);
    }

    private void InitialiseDrillObjects()
    {
        for (int i = 0; i < this.drillObject.Length; i++)
        {
            if (this.drillObject[i] != null)
            {
                this.drillObject[i].Initialise();
            }
        }
    }

    protected override void SetUpUIHelper()
    {
        this.vehicleUIHelper = new TkDrillUIHelper();
        base.SetUpUIHelper();
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        TkUtils.CancelInvokeHelperEnumerator(this.drillingParticleEnumerator);
    }

    protected override void OnVehicleActivatedAction()
    {
        base.OnVehicleActivatedAction();
    }

    protected override void OnVehicleDeactivatedAction()
    {
        base.OnVehicleDeactivatedAction();
        (this.vehicleUIHelper as TkDrillUIHelper).ResetDrillButton();
        this.StopSpinning();
    }

    public void RotateWreckingballArm(float percentage)
    {
        this.armHelper.RotateArm(percentage);
    }

    public void ReleaseLeverToStopRotatingArm()
    {
        this.armHelper.ReleaseLeverToRotateArm();
    }

    public void SpinDrill()
    {
        // The returned id is kept so StopSpinning can stop this exact sound.
        this.drillingSoundId = this.vehicleSoundHelper.PlaySound("sfx_drill_drill", null);
        this.ToggleDrillColliderTriggers(true);
        this.vehicleAnimationPlayer.PlayBlend("An_Drill_Drilling", 1f, 0.3f);
        // The handle is kept so StopSpinning and OnDestroy can cancel the delayed particle.
        this.drillingParticleEnumerator = InvokeHelper.Invoke(delegate
        {
            this.PlayDrillingParticle();
        }, this.drillingParticleDelay);
        this.allowedChangeSpeed = true;
        this.isSpeedUp = true;
    }

    private void PlayDrillingParticle()
    {
        this.vehicleParticleHelper.Play(TkParticleEnum.Vehicle_Drill_Drilling, null, null, null, null);
    }

    public void StopSpinning()
    {
        // Cancelling the pending invoke keeps the drilling particle from starting after the drill
        // has stopped.
        TkUtils.CancelInvokeHelperEnumerator(this.drillingParticleEnumerator);
        this.vehicleParticleHelper.Stop(TkParticleEnum.Vehicle_Drill_Drilling, true);
        this.vehicleSoundHelper.StopSound(this.drillingSoundId, 0.2f);
        this.ToggleDrillColliderTriggers(false);
        this.allowedChangeSpeed = true;
        this.isSpeedUp = false;
    }

    private void ToggleDrillColliderTriggers(bool on)
    {
        for (int i = 0; i < this.drillObject.Length; i++)
        {
            this.drillObject[i].ToggleCanDestruct(on);
        }
    }

    private void Update()
    {
        this.ModifySpinSpeed();
    }

    private void ModifySpinSpeed()
    {
        // Spin speed changes by one per second, so reaching the maximum of 1 takes about a second
        // at any frame rate. The flag turns off once the speed goes past the maximum, where it is
        // clamped, or below zero, where it is set to 0 and the animation stops. Ramping then
        // pauses until SpinDrill or StopSpinning sets the flag again.
        if (this.allowedChangeSpeed)
        {
            this.allowedChangeSpeed = false;
            if (this.isSpeedUp)
            {
                this.spinSpeed += Time.deltaTime;
            }
            else
            {
                this.spinSpeed -= Time.deltaTime;
            }
            if (this.spinSpeed < 0f)
            {
                this.spinSpeed = 0f;
                this.vehicleAnimationPlayer.Stop("An_Drill_Drilling");
            }
            else if (this.spinSpeed >= 0f && this.spinSpeed <= this.spinMaxSpeed)
            {
                this.allowedChangeSpeed = true;
                this.vehicleAnimationPlayer.ChangeAnimationSpeed("An_Drill_Drilling", this.spinSpeed);
            }
            else
            {
                this.spinSpeed = this.spinMaxSpeed;
                this.vehicleAnimationPlayer.ChangeAnimationSpeed("An_Drill_Drilling", this.spinSpeed);
            }
        }
    }

    public override void OnTriggeredEnvironmentInteractible()
    {
        this.armHelper.ToggleFollowBodyRotation(true);
    }

    public override void OnFinishedWithEnvironmentInteractible()
    {
        this.armHelper.ToggleFollowBodyRotation(false);
    }

    public void RotateArmToForwardDirection()
    {
        if (this.armHelper != null)
        {
            this.armHelper.RevertToForwardDirection();
        }
    }

    public void RotateArmToBackwardDirection()
    {
        if (this.armHelper != null)
        {
            this.armHelper.RevertToBackwardDirection();
        }
    }
}
