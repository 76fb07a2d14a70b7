/*
 * Base class for a touch-selectable vehicle. Initialise gathers and initialises the controller,
 * particle, trigger-collider, render and sound helpers, subscribes to touch and building-corner
 * events, then sets up the optional UI helper and spawns the driver. A touch asks
 * TkVehiclesManager to make this the active vehicle, after which activation effects run and the
 * raycast receiver stays hidden until SetInavtive restores it. Parking, busy, building-area and
 * finger state live in fields that subclasses hook around, and the construction hint is recomputed
 * on activation and on building-area entry or exit.
 */
using ZenvoRix;
using System;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(TkVehicleController))]
public class TkVehicle : MonoBehaviour
{
    #region REFERENCE

    #region ACTION
    public event Action<TkVehicle> OnVehicleActivated;
    public event Action<TkVehicle> OnVehicleDeactivated;
    public event Action OnVehicleParked;
    public event Action OnVehicleUIPanelShown;
    public event Action<DPRaycastHit> OnVehicleTouch;
    #endregion ACTION

    #region SERIALIZE
    [SerializeField] private DPRaycastReceiver raycastReceiver;
    [SerializeField] private Transform driverSeat;
    [SerializeField] private GameObject vehicleDriverPrefab;
    [SerializeField] private GameObject vehicleActiveCircle;
    [SerializeField] private Material vehicleSharedMaterial;
    [SerializeField] private List<Collider> vehicleCollidibleCollider = new List<Collider>();
    #endregion SERIALIZE

    #region DATA TYPE
    protected TkVehicleType vehicleType = TkVehicleType.None;
    protected TkVehicleController vehicleController = null;
    protected TkVehicleSoundHelper vehicleSoundHelper = null;
    protected TkParticleVehicleHelper vehicleParticleHelper = null;
    protected TkVehicleUIHelper vehicleUIHelper = null;
    protected TkVehicleTriggerColliderHelper vehicleTriggerColHelper = null;
    protected TkAnimationPlayer vehicleAnimationPlayer = null;
    protected TkVehicleRenderHelper vehicleRenderHelper = null;
    protected TkParkingSpotTrigger currentParkingSpot = null;

    protected Rigidbody vehicleRigidbody = null;
    protected Animation vehicleAnimation = null;
    protected Collider vehicleTriggerCollider = null;
    protected TkDriver driver = null;
    #endregion DATA TYPE

    #region DATA VALUE
    /// <summary>
    /// int.MinValue marks that no finger is bound; SetInavtive resets to it and a touch replaces it
    /// with the touch's fingerId.
    /// </summary>
    private int fingerID = int.MinValue;
    /// <summary>
    /// When false, touches on the raycast receiver are ignored entirely, so the vehicle cannot be
    /// selected by touch.
    /// </summary>
    private bool touchEnabled = true;

    protected bool isParked = false;
    protected bool isBusy = false;

    protected bool isInBuildingArea = false;
    private bool isActiveVehicle = false;
    #endregion DATA VALUE

    #region GETTER
    public TkAnimationPlayer VehicleAnimationPlayer { get => vehicleAnimationPlayer; }
    public TkVehicleController VehicleController { get => vehicleController; }
    public TkVehicleSoundHelper VehicleSoundHelper { get => vehicleSoundHelper; }
    public TkVehicleTriggerColliderHelper VehicleTriggerColHelper { get => vehicleTriggerColHelper; }
    public TkParticleVehicleHelper VehicleParticleHelper { get => vehicleParticleHelper; }
    public TkVehicleRenderHelper VehicleRenderHelper { get => vehicleRenderHelper; }

    public int FingerID { get => fingerID; }
    public TkVehicleType GetVehicleType { get => vehicleType; }
    public TkDriver Driver { get => driver; }
    public bool IsActiveVehicle { get => isActiveVehicle; }
    public bool IsParked { get => isParked; }
    public bool IsBusy { get => isBusy; }
    public Rigidbody VehicleRigidbody { get => vehicleRigidbody; }
    #endregion GETTER

    #endregion REFERENCE

    #region INIT
    public virtual void Initialise(TkVehicleNavigationAgent navigationAgent)
    {
        // The rigidbody is fetched before the controller is initialised because the controller
        // receives it along with the navigation agent; each helper afterwards receives this
        // vehicle.
        vehicleRigidbody = GetComponent<Rigidbody>();
        vehicleAnimation = GetComponentInChildren<Animation>();
        vehicleTriggerCollider = GetComponent<Collider>();
        vehicleAnimationPlayer = new TkAnimationPlayer(vehicleAnimation);

        vehicleController = GetComponent<TkVehicleController>();
        vehicleController.Initialise(this, vehicleRigidbody, navigationAgent);

        vehicleParticleHelper = GetComponentInChildren<TkParticleVehicleHelper>();
        vehicleParticleHelper.Initialise(this);

        vehicleTriggerColHelper = GetComponent<TkVehicleTriggerColliderHelper>();
        vehicleTriggerColHelper.Initialise(this);

        vehicleRenderHelper = new TkVehicleRenderHelper();
        vehicleRenderHelper.Initialise(this, vehicleSharedMaterial);

        vehicleSoundHelper = GetComponentInChildren<TkVehicleSoundHelper>();
        vehicleSoundHelper.Initialise(this);

        SetupEvents();

        // This class does not assign vehicleUIHelper itself; SetUpUIHelper skips when it is null.
        SetUpUIHelper();
        SetUpDriver();
    }

    /// <summary>
    /// Assumes Initialise ran; vehicleRenderHelper is used without a null check.
    /// </summary>
    protected virtual void OnDestroy()
    {
        CleanEvents();
        vehicleRenderHelper.Dispose();
    }
    #endregion INIT

    #region BUILDING
    public bool IsInBuildingArea()
    {
        return isInBuildingArea;
    }
    #endregion BUILDING

    #region COLLIDER
    public void ToggleCollidibleColliders(bool on)
    {
        // Null entries in the serialized list are skipped.
        for (int i = 0; i < vehicleCollidibleCollider.Count; i++)
        {
            if (vehicleCollidibleCollider[i] != null)
            {
                vehicleCollidibleCollider[i].enabled = on;
            }
        }
    }
    #endregion COLLIDER

    #region ACTIVATE
    public TkParkingSpotTrigger CurrentParkedSpot()
    {
        return this.currentParkingSpot;
    }
    public virtual void ResetVehicle()
    {

    }
    public bool TrySetVehicleActive()
    {
        bool result = false;

        // The manager decides whether this vehicle may become active; on refusal no state changes
        // and false is returned.
        if (TkVehiclesManager.Instance.SetActiveVehicle(this))
        {
            OnVehicleActivatedAction();
            result = true;
        }

        return result;
    }
    public void SetInavtive()
    {
        // Order: clear the active flag and finger binding, stop movement, notify listeners, then
        // turn off effects and restore the raycast receiver for re-selection.
        this.isActiveVehicle = false;
        UpdateFingerID(int.MinValue);
        vehicleController.StopMovementOnVehicleInactive();
        OnVehicleDeactivated?.Invoke(this);

        OnVehicleDeactivatedAction();
    }

    public virtual void SetUpForTutorial()
    {
    }
    #endregion ACTIVATE

    #region PARK
    public virtual void EnterParkingMode(TkParkingSpotTrigger parkingSpot)
    {
        // Subclasses overriding parking should call the base so that isParked and
        // currentParkingSpot stay in step with IsParked and CurrentParkedSpot.
        this.isParked = true;
        this.currentParkingSpot = parkingSpot;
        OnVehicleParked?.Invoke();
    }
    public virtual void OnTriggeredEnvironmentInteractible()
    {
    }
    public virtual void OnFinishedWithEnvironmentInteractible()
    {
    }
    public virtual void ExitParkingMode()
    {
        this.isParked = false;
        currentParkingSpot = null;
    }
    #endregion PARK

    #region TOUCH
    public void UpdateFingerID(int id)
    {
        fingerID = id;
    }
    public void ToggleTouch(bool on)
    {
        touchEnabled = on;
    }
    #endregion TOUCH

    #region BUSY
    public virtual void SetVehicleBusy()
    {
        isBusy = true;
    }
    public virtual void SetVehicleNotBusy()
    {
        isBusy = false;
    }
    #endregion BUSY

    #region LISTENERS
    public void ClearListeners()
    {
        // Assigning null removes every subscriber at once, which only the declaring class can do
        // for a field-like event.
        OnVehicleActivated = null;
        OnVehicleDeactivated = null;
        OnVehicleParked = null;
        OnVehicleUIPanelShown = null;
        OnVehicleTouch = null;
    }
    #endregion LISTENERS

    #region EVENTS
    protected virtual void SetupEvents()
    {
        // Removing before adding keeps a single touch subscription if SetupEvents runs more than
        // once.
        raycastReceiver.OnTouch -= OnTouchVehicle;
        raycastReceiver.OnTouch += OnTouchVehicle;

        // These subscribe to a helper reached through the TkGridManager type, so they must be
        // removed in CleanEvents or that event keeps this vehicle referenced.
        TkGridManager.BuildingCornerHelper.OnTriggerEnterAction += BuildingCornerEnter;
        TkGridManager.BuildingCornerHelper.OnTriggerExitAction += BuildingCornerExit;
    }
    protected virtual void CleanEvents()
    {
        raycastReceiver.OnTouch -= OnTouchVehicle;
        if (vehicleUIHelper != null)
        {
            vehicleUIHelper.OnUIPanelShown -= OnUIPanelShown;
            vehicleUIHelper.CleanData();
        }

        TkGridManager.BuildingCornerHelper.OnTriggerEnterAction -= BuildingCornerEnter;
        TkGridManager.BuildingCornerHelper.OnTriggerExitAction -= BuildingCornerExit;
    }
    protected virtual void BuildingCornerEnter(Collider collider)
    {
        // The layer index is turned into a single-bit mask and compared with the enum value, e.g.
        // layer 9 gives 512; only this vehicle's own trigger collider then counts.
        if ((1 << collider.gameObject.layer) == (int)TKLayer.VehicleTriggerCol)
        {
            if (collider == vehicleTriggerCollider)
            {
                OnEnteredBuildingArea();
            }
        }
    }
    protected virtual void BuildingCornerExit(Collider collider)
    {
        if ((1 << collider.gameObject.layer) == (int)TKLayer.VehicleTriggerCol)
        {
            if (collider == vehicleTriggerCollider)
            {
                OnExitBuildingArea();
            }
        }
    }
    public virtual void OnPushBlocksInGrid(float pushDuration)
    {
    }
    void OnTouchVehicle(DPRaycastHit hit)
    {
        // The finger ID is recorded and OnVehicleTouch raised even when the manager refuses
        // TrySetVehicleActive.
        if (touchEnabled)
        {
            TrySetVehicleActive();
            UpdateFingerID(hit.touch.fingerId);
            OnVehicleTouch?.Invoke(hit);
        }
    }
    #endregion EVENTS

    #region DRIVER
    void SetUpDriver()
    {
        var obj = Instantiate(vehicleDriverPrefab, driverSeat);
        // The driver is parented to the seat and its local pose zeroed so it sits exactly at the
        // seat's position and orientation.
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;

        driver = obj.GetComponent<TkDriver>();
        driver.Initialise(this);
    }
    #endregion DRIVER

    #region UI
    protected virtual void SetUpUIHelper()
    {
        // Only when a subclass supplied a UI helper is it initialised and its panel-shown event
        // forwarded as OnVehicleUIPanelShown.
        if (vehicleUIHelper != null)
        {
            vehicleUIHelper.Initialise(this);
            vehicleUIHelper.OnUIPanelShown += OnUIPanelShown;
        }
    }
    void OnUIPanelShown()
    {
        OnVehicleUIPanelShown?.Invoke();
    }
    #endregion UI

    #region ON ACTIVATE/ DEACTIVATE
    protected virtual void OnVehicleActivatedAction()
    {
        // isActiveVehicle is set first because CheckIfShowConstructionHint below does nothing
        // while it is false.
        isActiveVehicle = true;
        ToggleActiveCircle(true);
        vehicleSoundHelper.UpdateBGM();
        vehicleSoundHelper.PlayIdleSound();
        vehicleController.StartMovementOnVehicleActivated();
        vehicleParticleHelper.PlayTireSmoke();

        raycastReceiver.gameObject.SetActive(false); // WHEN selected, no need to touch the vehicle to select
        CheckIfShowConstructionHint();

        OnVehicleActivated?.Invoke(this);
    }
    protected virtual void OnVehicleDeactivatedAction()
    {
        ToggleActiveCircle(false);
        vehicleSoundHelper.StopDrivingSound();
        vehicleParticleHelper.StopTireSmoke();

        // Re-enabling the receiver lets a later touch select this vehicle again.
        raycastReceiver.gameObject.SetActive(true);
    }
    void ToggleActiveCircle(bool on)
    {
        if (vehicleActiveCircle != null)
        {
            vehicleActiveCircle.SetActive(on);
        }
    }
    protected virtual void OnEnteredBuildingArea()
    {
        // Entering or leaving the area re-evaluates the hint immediately, so it follows the
        // vehicle while active.
        this.isInBuildingArea = true;
        CheckIfShowConstructionHint();
    }
    protected virtual void OnExitBuildingArea()
    {
        this.isInBuildingArea = false;
        CheckIfShowConstructionHint();
    }
    protected void CheckIfShowConstructionHint()
    {
        // Only the active vehicle updates the hint; for inactive vehicles the hint's current state
        // is left untouched.
        if (isActiveVehicle == true)
        {
            // The hint shows only when all three hold: the vehicle is in the building area, the
            // manager reports it as a construction truck with blocks, and the grid does not yet
            // have enough blocks; any other combination hides it.
            if (this.isInBuildingArea == true && TkVehiclesManager.Instance.IsConstructionTruckWithBlocks(this) && !TkGridManager.HasEnoughBlockOnGrid())
            {
                TkGridManager.Instance.ParticleHelper.ShowConstructionHint();
            }
            else
            {
                TkGridManager.Instance.ParticleHelper.HideConstructionHint();
            }
        }
    }
    #endregion ON ACTIVATE/ DEACTIVATE
}
