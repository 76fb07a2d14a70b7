/*
 * Adds a vacuum toggle button to the cleaning truck's vehicle UI. A press calls the truck's
 * ToggleVacuum, and the truck in turn calls this helper to reset or enable or disable the button
 * as its busy and dumping state changes.
 */
using DG.Tweening;
using MovementEffects;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TkCleaningTruckUIHelper : TkVehicleUIHelper
{
	private TkVehicleUIVacuumButton vacuumButton;

	private TkCleaningTruck cleaningTruck;

	public override void Initialise(TkVehicle tkVehicle)
	{
		base.Initialise(tkVehicle);
		cleaningTruck = tkVehicle as TkCleaningTruck;
		boundUIButton.SetActivatedSoundName("ui_select_cleaning truck");
	}

	protected override void SetUpButtonListeners()
	{
		base.SetUpButtonListeners();
		vacuumButton = vehicleUIPanel.GetPanelObject(typeof(TkVehicleUIVacuumButton)) as TkVehicleUIVacuumButton;
		vacuumButton.OnToggled += OnVacuumButtonPressed;
	}

	protected override void CleanButtonListeners()
	{
		base.CleanButtonListeners();
		// vacuumButton is only looked up in SetUpButtonListeners, so it can still be null here.
		if (vacuumButton != null)
		{
			vacuumButton.OnToggled -= OnVacuumButtonPressed;
		}
	}

	private void OnVacuumButtonPressed(bool on)
	{
		cleaningTruck.ToggleVacuum(on);
	}

	public void ResetVacuumButton()
	{
		vacuumButton.ResetButton();
	}

	public void ToggleVacuumButtonInput(bool on)
	{
		// While the truck is busy, every request, including one to enable, just resets the button.
		if (cleaningTruck.IsBusy)
		{
			ResetVacuumButton();
		}
		else
		{
			vacuumButton.ToggleInput(on);
		}
	}
}
