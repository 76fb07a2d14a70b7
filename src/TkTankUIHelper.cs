/// <summary>
/// Adds tank controls to the vehicle UI: a shoot button that fires the tank's bullet and locks
/// itself, and a rotate lever whose hold and release events drive the tank's top rotation.
/// </summary>
public class TkTankUIHelper : TkVehicleUIHelper
{
    TkTank tankVehicle;
    TkVehicleUIShootButton shootButton;
    TkVehicleUIRotateLever rotateLever;
    public override void Initialise(TkVehicle tkVehicle)
    {
        // Set before base.Initialise so tankVehicle is ready if base setup calls
        // SetUpButtonListeners, which subscribes tankVehicle methods.
        tankVehicle = tkVehicle as TkTank;
        base.Initialise(tkVehicle);
        boundUIButton.SetActivatedSoundName("ui_select_tank");
    }
    public override void CleanData()
    {
        base.CleanData();
    }
    protected override void SetUpButtonListeners()
    {
        base.SetUpButtonListeners();
        shootButton = vehicleUIPanel.GetPanelObject(typeof(TkVehicleUIShootButton)) as TkVehicleUIShootButton;
        shootButton.OnToggled += OnShootButtonPressed;

        rotateLever = vehicleUIPanel.GetPanelObject(typeof(TkVehicleUIRotateLever)) as TkVehicleUIRotateLever;
        rotateLever.SetSoundMoveSoundName("sfx_tank_rotation");
        rotateLever.OnLeverHeldDown += tankVehicle.RotateTankTop;
        rotateLever.OnLeverRelease += tankVehicle.ReleaseLeverToStopRotatingArm;
    }
    protected override void CleanButtonListeners()
    {
        base.CleanButtonListeners();
        shootButton.OnToggled -= OnShootButtonPressed;

        rotateLever.OnLeverHeldDown -= tankVehicle.RotateTankTop;
        rotateLever.OnLeverRelease -= tankVehicle.ReleaseLeverToStopRotatingArm;
    }
    void OnShootButtonPressed(bool on)
    {
        if (on)
        {
            // Input is turned off before firing so further presses are ignored until
            // ToggleShootButtonInput(true) is called.
            ToggleShootButtonInput(false);
            tankVehicle.FireBullet();
        }
    }
    public void ToggleShootButtonInput(bool on)
    {
        // Re-enabling resets the button first; disabling leaves its toggled state as is.
        if (on)
        {
            shootButton.ResetButton();
        }

        shootButton.ToggleInput(on);
    }
}
