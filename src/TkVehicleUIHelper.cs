using System;
using UnityEngine;

/// <summary>
/// base class for vehicle UI helper
/// </summary>
public class TkVehicleUIHelper
{
    #region Action

    /// <summary>
    /// when main vehicle panel is shown
    /// </summary>
    public Action OnUIPanelShown;

    #endregion Action

    #region fields

    /// <summary>
    /// if enabled at the moment
    /// </summary>
    private bool vehicleIsActive;

    /// <summary>
    /// is showing vehicle functionality ui
    /// </summary>
    private bool isUIPanelActive;

    /// <summary>
    /// target vehicle
    /// </summary>
    private TkVehicle vehicle;

    /// <summary>
    /// bound vehicle controller
    /// </summary>
    private TkVehicleController vehicleController;

    /// <summary>
    /// horn ui button
    /// </summary>
    private TkVehicleUIHornButton hornButton;

    /// <summary>
    /// can interact with bound vehicle ui button
    /// </summary>
    private bool boundUIButtonInteractionEnabled = true;

    #endregion fields

    #region protected

    /// <summary>
    /// bound vehicle button
    /// </summary>
    protected TkUISwitchVehicleButton boundUIButton;

    /// <summary>
    /// vehicle ui panel
    /// </summary>
    protected TkUIPanel vehicleUIPanel;

    #endregion protected

    /// <summary>
    /// Initialises vehicle ui data
    /// </summary>
    public virtual void Initialise(TkVehicle tkVehicle)
    {
        vehicle = tkVehicle;
        vehicle.OnVehicleDeactivated += OnVehicleDeactivated;
        vehicle.OnVehicleActivated += OnVehicleActivated;
        boundUIButton = TkUIManager.Instance.GetSwitchVehicleButton(vehicle.GetVehicleType);

        if (boundUIButton != null)
        {
            // The button may be missing for this vehicle type, so every use of it here is guarded.
            boundUIButton.OnButtonPressed += OnUIButtonDown;
        }

        vehicleUIPanel = TkUIManager.Instance.GetVehicleUIPanel(vehicle.GetVehicleType);

        if (vehicleUIPanel != null)
        {
            vehicleUIPanel.OnUIObjectShown += OnPanelShown;
        }

        // Listener setup needs the panel, because the horn button is looked up inside it.
        if (vehicleUIPanel != null)
        {
            SetUpButtonListeners();
        }
    }

    /// <summary>
    /// clean listeners
    /// </summary>
    public virtual void CleanData()
    {
        // The vehicle must still be set from Initialise.
        CleanButtonListeners();
        if (boundUIButton != null)
        {
            boundUIButton.OnButtonPressed -= OnUIButtonDown;
        }
        vehicle.OnVehicleActivated -= OnVehicleActivated;
        vehicle.OnVehicleDeactivated -= OnVehicleDeactivated;
        if (vehicleUIPanel != null)
        {
            vehicleUIPanel.OnUIObjectShown -= OnPanelShown;
        }
    }

    /// <summary>
    /// toggles interaction of bound vehicle button
    /// </summary>
    public void ToggleBoundUIButtonInteraction(bool on)
    {
        boundUIButtonInteractionEnabled = on;

        // Purchasable vehicles show a lock image while their button is not interactable, so the
        // lock is the inverse of the flag.
        if (boundUIButton is TkUIIAPSwitchVehicleButton)
        {
            ((TkUIIAPSwitchVehicleButton)boundUIButton).ToggleLockImage(!on);
        }
    }

    /// <summary>
    /// when bound ui button is pressed by user
    /// </summary>
    private void OnUIButtonDown()
    {
        // Presses while interaction is disabled, or while this vehicle is already active, are
        // ignored.
        if (boundUIButtonInteractionEnabled)
        {
            if (!vehicleIsActive)
            {
                vehicle.TrySetVehicleActive();
            }
        }
    }

    /// <summary>
    /// when vehicle has been activated
    /// </summary>
    private void OnVehicleActivated(TkVehicle vehicle)
    {
        vehicleIsActive = true;
        if (boundUIButton != null)
        {
            boundUIButton.OnVehicleActivatedEffect(true);
        }

        TkUIManager.Instance.TruckBubble.ShowBubble(vehicle);

        // If the panel is already functional it is shown again; otherwise listeners are told
        // directly that the panel is shown.
        if (vehicleUIPanel.PanelFunctionalityActive)
        {
            vehicleUIPanel.ShowObject(null);
        }
        else
        {
            OnPanelShown();
        }
    }

    /// <summary>
    /// when vehicle has been deactivated
    /// </summary>
    private void OnVehicleDeactivated(TkVehicle vehicle)
    {
        vehicleIsActive = false;
        if (boundUIButton != null)
        {
            boundUIButton.OnVehicleDeactivatedEffect();
        }
        // Hides the panel when the vehicle is no longer active.
        vehicleUIPanel.HideObject(null, true);
    }

    /// <summary>
    /// sets up button listeners
    /// </summary>
    protected virtual void SetUpButtonListeners()
    {
        hornButton = vehicleUIPanel.GetPanelObject(typeof(TkVehicleUIHornButton)) as TkVehicleUIHornButton;
        // Assumes the panel holds a horn button; a missing one throws here.
        hornButton.OnButtonPressed += OnHornPressed;
    }

    /// <summary>
    /// cleans button listeners
    /// </summary>
    protected virtual void CleanButtonListeners()
    {
        if (hornButton != null)
        {
            hornButton.OnButtonPressed -= OnHornPressed;
        }
    }

    /// <summary>
    /// when horn button is pressed
    /// </summary>
    protected virtual void OnHornPressed()
    {
        // The horn both scares nearby animals and plays the vehicle's horn sound.
        vehicle.Driver.ShockAllAnimalsAround();
        vehicle.VehicleSoundHelper.PlayHornSound();
    }

    /// <summary>
    /// when vehicle panel has been shown
    /// calls OnUIPanelShown
    /// </summary>
    private void OnPanelShown()
    {
        if (OnUIPanelShown != null)
        {
            OnUIPanelShown();
        }
    }
}
