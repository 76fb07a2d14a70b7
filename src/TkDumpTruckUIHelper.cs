/// <summary>
/// Links the dump truck's raise/lower panel button to its storage container. While the truck is
/// busy, a press is ignored and the button is reset; otherwise the container is asked to rotate,
/// and the button is locked if RotateContainer returns true. The container reference comes from
/// SetUpOtherComponents, which TkDumpTruck calls after base UI setup, and the truck re-enables the
/// button through ToggleContainerButtonInput.
/// </summary>
public class TkDumpTruckUIHelper : TkVehicleUIHelper
{
    private TkDumpTruck dumpTruckVehicle;
    private TkDumpTruckStorageContainer blockContainer;
    private TkVehicleUIRaiseLowerButton containerButton;

    public override void Initialise(TkVehicle tkVehicle)
    {
        dumpTruckVehicle = tkVehicle as TkDumpTruck;

        base.Initialise(tkVehicle);

        boundUIButton.SetActivatedSoundName("ui_select_dump_truck");
    }

    protected override void SetUpButtonListeners()
    {
        base.SetUpButtonListeners();
        containerButton = vehicleUIPanel.GetPanelObject(typeof(TkVehicleUIRaiseLowerButton)) as TkVehicleUIRaiseLowerButton;
        containerButton.OnToggled += OnContainerButtonPressed;
    }

    public void SetUpOtherComponents(TkDumpTruckStorageContainer container)
    {
        blockContainer = container;
    }

    protected override void CleanButtonListeners()
    {
        base.CleanButtonListeners();
        containerButton.OnToggled -= OnContainerButtonPressed;
    }

    public void ToggleContainerButtonInput(bool on)
    {
        containerButton.ToggleInput(on);
    }

    public void ResetContainerButton()
    {
        containerButton.ResetButton();
    }

    private void OnContainerButtonPressed(bool on)
    {

        if (this.dumpTruckVehicle.IsBusy)
        {
            ResetContainerButton();
            return;
        }


        if (blockContainer.RotateContainer())
        {
            ToggleContainerButtonInput(false);
        }



    }
}
