using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Handles Wrecking Ball ui panel and button
/// </summary>
public class TkWreckingBallUIHelper : TkVehicleUIHelper
{
    /// <summary>
    /// target wreckingball vehicle
    /// </summary>
    private TkWreckingBall wreckingBallVehicle;

    /// <summary>
    /// swing button
    /// </summary>
    private TkVehicleUISwingButton swingButton;

    /// <summary>
    /// lever to change arm's direction
    /// </summary>
    private TkVehicleUIRotateLever rotateLever;

    /// <summary>
    /// when wrecking ball ui panel functionality has been activated
    /// </summary>
    /// <param name="tkVehicle"></param>
    public override void Initialise(TkVehicle tkVehicle)
    {
        // Must be set before base initialisation, because the base calls SetUpButtonListeners,
        // which uses this vehicle.
        wreckingBallVehicle = tkVehicle as TkWreckingBall;

        base.Initialise(tkVehicle);
        // Depends on the bound button existing for the wrecking ball type.
        boundUIButton.SetActivatedSoundName("ui_select_wrecking_ball");
    }

    /// <summary>
    /// sets up button listeners
    /// </summary>
    protected override void SetUpButtonListeners()
    {
        base.SetUpButtonListeners();

        // Swing and lever are looked up in the panel and assumed present.
        swingButton = vehicleUIPanel.GetPanelObject(typeof(TkVehicleUISwingButton)) as TkVehicleUISwingButton;
        swingButton.OnButtonPressed += wreckingBallVehicle.ReleaseWreckingBall;

        rotateLever = vehicleUIPanel.GetPanelObject(typeof(TkVehicleUIRotateLever)) as TkVehicleUIRotateLever;
        rotateLever.SetSoundMoveSoundName("sfx_wrecking_ball_rotation");
        rotateLever.OnLeverHeldDown += wreckingBallVehicle.RotateWreckingballArm;
        // Releasing the lever stops the arm rotation started while it was held.
        rotateLever.OnLeverRelease += wreckingBallVehicle.ReleaseLeverToStopRotatingArm;
    }

    /// <summary>
    /// clean button listeners
    /// </summary>
    protected override void CleanButtonListeners()
    {
        base.CleanButtonListeners();
        // Handlers must be the same methods as in setup for the removal to take effect.
        swingButton.OnButtonPressed -= wreckingBallVehicle.ReleaseWreckingBall;
        rotateLever.OnLeverHeldDown -= wreckingBallVehicle.RotateWreckingballArm;
        rotateLever.OnLeverRelease -= wreckingBallVehicle.ReleaseLeverToStopRotatingArm;
    }

    /// <summary>
    /// toggles swing button
    /// </summary>
    public void ToggleSwingButton(bool on)
    {
        swingButton.ToggleInput(on);
    }
}
