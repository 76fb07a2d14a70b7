/// <summary>
/// Adds crane controls to the vehicle UI. A grab/drop button starts the crane's automatic grab or
/// drop, and holding or releasing a rotate lever starts or stops automatic arm rotation. Both
/// controls are found on the vehicle panel during setup, and their listeners are removed again on
/// cleanup.
/// </summary>
public class TkCraneUIHelper : TkVehicleUIHelper
{
    private TkCrane craneVehicle;

    private TkVehicleUIGrabDropButton grabDropButton;

    private TkVehicleUIRotateLever rotateLever;

    public TkCraneUIHelper()
    {
    }

    public override void Initialise(TkVehicle tkVehicle)
    {
        this.craneVehicle = (tkVehicle as TkCrane);
        base.Initialise(tkVehicle);
        this.boundUIButton.SetActivatedSoundName("ui_select_crane");
    }

    public void ResetGrabOrDropButton(bool enableInput)
    {
        this.grabDropButton.ResetButton();
        this.grabDropButton.ToggleInput(enableInput);
    }

    protected override void SetUpButtonListeners()
    {
        base.SetUpButtonListeners();
        this.grabDropButton = (this.vehicleUIPanel.GetPanelObject(typeof(TkVehicleUIGrabDropButton)) as TkVehicleUIGrabDropButton);
        this.grabDropButton.OnToggled += this.OnGrabDropButtonPressed;
        this.rotateLever = (this.vehicleUIPanel.GetPanelObject(typeof(TkVehicleUIRotateLever)) as TkVehicleUIRotateLever);
        this.rotateLever.OnLeverHeldDown += this.craneVehicle.RotateArmAutomatically;
        this.rotateLever.OnLeverRelease += this.craneVehicle.ReleaseLeverToStopRotatingArm;
        this.rotateLever.SetSoundMoveSoundName("sfx_crane_rotation");
    }

    protected override void CleanButtonListeners()
    {
        base.CleanButtonListeners();
        this.grabDropButton.OnToggled -= this.OnGrabDropButtonPressed;
        this.rotateLever.OnLeverHeldDown -= this.craneVehicle.RotateArmAutomatically;
        this.rotateLever.OnLeverRelease -= this.craneVehicle.ReleaseLeverToStopRotatingArm;
    }

    private void OnGrabDropButtonPressed(bool on)
    {
        // Only switching the button on does anything; switching it off does nothing here.
        if (on)
        {
            this.craneVehicle.GrabDropBlockAutomatically(true);
            // Input stays off after a press; ResetGrabOrDropButton is the only method here that
            // turns it back on.
            this.grabDropButton.ToggleInput(false);
        }
    }
}
