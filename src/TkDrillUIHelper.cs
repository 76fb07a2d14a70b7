/// <summary>
/// Connects the drill's UI panel controls to the drill vehicle: a toggle button starts or stops the
/// drill spinning, and the lever's hold and release events go to the drill's arm rotation and
/// release methods. The vehicle reference is cast before base initialisation runs. Listeners are
/// added in SetUpButtonListeners and removed by matching unsubscriptions in CleanButtonListeners.
/// </summary>
public class TkDrillUIHelper : TkVehicleUIHelper
{
    private TkDrill drillVehicle;
    private TkVehicleUIDrillingButton drillButton;
    private TkVehicleUIRotateLever rotateLever;

    public override void Initialise(TkVehicle tkVehicle)
    {
        // Assigned before base.Initialise, so drillVehicle is already set for any listener setup
        // that the base performs.
        drillVehicle = tkVehicle as TkDrill;

        base.Initialise(tkVehicle);

        boundUIButton.SetActivatedSoundName("ui_select_drill");
    }

    protected override void SetUpButtonListeners()
    {
        base.SetUpButtonListeners();

        drillButton = vehicleUIPanel.GetPanelObject(typeof(TkVehicleUIDrillingButton)) as TkVehicleUIDrillingButton;
        drillButton.OnToggled += OnDrillButtonPressed;

        rotateLever = vehicleUIPanel.GetPanelObject(typeof(TkVehicleUIRotateLever)) as TkVehicleUIRotateLever;
        rotateLever.SetSoundMoveSoundName("sfx_drill_rotation");
        rotateLever.OnLeverHeldDown += drillVehicle.RotateWreckingballArm;
        rotateLever.OnLeverRelease += drillVehicle.ReleaseLeverToStopRotatingArm;
    }

    protected override void CleanButtonListeners()
    {
        base.CleanButtonListeners();

        drillButton.OnToggled -= OnDrillButtonPressed;
        rotateLever.OnLeverHeldDown -= drillVehicle.RotateWreckingballArm;
        rotateLever.OnLeverRelease -= drillVehicle.ReleaseLeverToStopRotatingArm;

    }

    /// <summary>
    /// Maps the toggle state to the drill: true spins it and false stops it.
    /// </summary>
    void OnDrillButtonPressed(bool on)
    {
        if (on)
            drillVehicle.SpinDrill();
        else
            drillVehicle.StopSpinning();

    }

    /// <summary>
    /// For showing hint from out of vehicle, the button will also have to reset the UI 
    /// when the spinning has stopped
    /// </summary>
    public void ResetDrillButton()
    {
        drillButton.ResetButton();
    }


}
