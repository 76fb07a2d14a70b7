/*
 * Keeps a single-instance registry of map vehicles and tracks the active one, coordinating the
 * navigation agent, camera and map touch input. Selecting a vehicle deactivates the previous one
 * and waits for two events: the camera reaching its target and the vehicle's UI panel appearing.
 * Only when both have fired is OnNewVehicleActivated raised and another vehicle may be selected.
 * Touch control is tied to a finger id, where int.MinValue marks no finger.
 * WrapAgentToCurrentVehicle claims the vehicle for one finger, target updates are accepted only
 * from that finger, and StopAgent releases it. Opening the purchase menu stops a moving vehicle.
 */
using ZenvoRix;
using System;
using UnityEngine;

public class TkVehiclesManager : MonoBehaviour, ITkMainGameComponent {
    public Action<TkVehicle> OnNewVehicleActivated;

    private static TkVehiclesManager _instance;

    [SerializeField]
    TkVehicle[] vehicles;

    [SerializeField]
    TkVehicleMapTouchHelper vehicleMapTouchHelper;

    TkVehicle activeVehicle;
    TkVehicleNavigationAgent navigationAgent;

    TkCameraController cameraController;
    bool cameraOnTarget = false;
    bool vehicleUIPanelActive = false;

    public static TkVehiclesManager Instance {
        get {
            return _instance;
        }
    }

    public TkVehicle[] Vehicles {
        get {
            // Returns a shallow copy so callers cannot replace entries in the managed array,
            // though the vehicles themselves are shared.
            return (TkVehicle[])vehicles.Clone ();
        }
    }

    public void Initialise () {
        // A second instance calling Initialise does nothing, leaving the first as Instance and its
        // own vehicles unwired.
        if (_instance == null) {
            _instance = this;

            cameraController = TkCameraController.Instance;
            vehicleMapTouchHelper.Initialise ();

            navigationAgent = GetComponentInChildren<TkVehicleNavigationAgent> ();
            navigationAgent.Initialise ();

            for (int i = 0; i < vehicles.Length; i++) {
                vehicles [i].Initialise (navigationAgent);
                // Each vehicle's activation sets the camera's follow target directly.
                vehicles [i].OnVehicleActivated += cameraController.SetFollowTarget;
            }

            TkIAPHelper.Instance.OnIAPMenuVisibilityChanged += OnIAPMenuVisibilityChanged;
        }
    }

    void OnDestroy () {
        ClearListeners ();
        _instance = null;
    }

    void ClearListeners () {
        for (int i = 0; i < vehicles.Length; i++) {
            vehicles [i].ClearListeners ();
        }
        // Unsubscribing a handler that is not attached leaves the delegate unchanged, so this also
        // holds when no vehicle was ever selected.
        cameraController.OnCameraMovedToTarget -= OnCameraMovedToTarget;
        TkIAPHelper.Instance.OnIAPMenuVisibilityChanged -= OnIAPMenuVisibilityChanged;
    }

    public bool SetActiveVehicle (TkVehicle vehicle) {
        // Reselecting the current vehicle, or choosing while the previous selection is still
        // settling, returns false and changes nothing.
        if (activeVehicle != vehicle && CanChooseVehicle ()) {
            DeactivateCurrentVehicle ();
            SetNewActiveVehicle (vehicle);
            return true;
        }
        return false;
    }

    void SetNewActiveVehicle (TkVehicle vehicle) {
        // Both flags are cleared before subscribing, so the completion check waits for fresh
        // events for this vehicle.
        cameraOnTarget = false;
        vehicleUIPanelActive = false;

        activeVehicle = vehicle;
        activeVehicle.OnVehicleUIPanelShown += OnActiveVehicleUIPanelShown;

        cameraController.OnCameraMovedToTarget += OnCameraMovedToTarget;
    }

    /// <summary>
    /// Ugly work around. Vehicles can only be chosen again after
    /// the camera has finished moving to the current target and is 
    /// showing the vehicle panel.
    /// </summary>
    bool CanChooseVehicle () {
        if (activeVehicle != null) {
            return vehicleUIPanelActive && cameraOnTarget;
        }
        return true;
    }

    public void DeactivateCurrentVehicle () {
        if (activeVehicle != null) {
            vehicleMapTouchHelper.ResetMapRaycastReceiver ();
            activeVehicle.SetInavtive ();

            activeVehicle = null;
            navigationAgent.ResetAgent ();
            cameraController.StopFollowingTarget ();
        }
    }

    public bool StopAgent (int fingerID) {
        if (activeVehicle != null && fingerID == activeVehicle.FingerID) {
            navigationAgent.StopNavigation ();

            activeVehicle.UpdateFingerID (int.MinValue);
            cameraController.ToggleCameraDrivingMode (false);
            return true;
        }
        return false;
    }

    public bool WrapAgentToCurrentVehicle (int fingerID, Vector3 mapTouchPos) {
        bool wrapped = false;
        // Only a vehicle with no controlling finger can be claimed, so a second finger cannot take
        // over while one is driving.
        if (activeVehicle != null && activeVehicle.FingerID == int.MinValue) {
            navigationAgent.WrapToCurrentVehicle (mapTouchPos);

            activeVehicle.UpdateFingerID (fingerID);
            cameraController.ToggleCameraDrivingMode (true);
            wrapped = true;
        }
        return wrapped;
    }

    public bool UpdateActiveVehicleTarget (DPRaycastHit hit) {
        bool newTargetSet = false;
        if (activeVehicle != null && activeVehicle.FingerID == hit.touch.fingerId) {
            newTargetSet = navigationAgent.SetAgentTarget (hit.worldPosition);
        }
        return newTargetSet;
    }

    void OnCameraMovedToTarget () {
        cameraOnTarget = true;
        // Each handler unsubscribes itself after its first call, so each flag is set once per
        // selection.
        cameraController.OnCameraMovedToTarget -= OnCameraMovedToTarget;

        CheckIfVehicleFullyActivated ();
    }

    void OnActiveVehicleUIPanelShown () {
        vehicleUIPanelActive = true;
        activeVehicle.OnVehicleUIPanelShown -= OnActiveVehicleUIPanelShown;

        CheckIfVehicleFullyActivated ();
    }

    void CheckIfVehicleFullyActivated () {
        // The event fires from whichever of the two handlers runs second, regardless of their
        // order.
        if (cameraOnTarget && vehicleUIPanelActive) {
            if (OnNewVehicleActivated != null) {
                OnNewVehicleActivated (activeVehicle);
            }
        }
    }

    public TkVehicle GetVehicleOnMap (TkVehicleType vehicleType) {
        TkVehicle vehicle = null;
        for (int i = 0; i < vehicles.Length; i++) {
            // Returns the first vehicle of that type in array order, or null if none matches.
            if (vehicles [i].GetVehicleType == vehicleType) {
                vehicle = vehicles [i];
                break;
            }
        }
        return vehicle;
    }

    void OnIAPMenuVisibilityChanged (bool visible) {
        if (visible) {
            ForceStopActiveVehicleMovement ();
        }
    }

    public void ForceStopActiveVehicleMovement () {
        if (activeVehicle != null && activeVehicle.VehicleController.IsMoving) {
            // Passing the vehicle's own finger id satisfies StopAgent's finger check, so
            // navigation stops and the finger is released.
            StopAgent (activeVehicle.FingerID);
            vehicleMapTouchHelper.ResetMapRaycastReceiver ();
        }
    }

    public void ChangeVehicleMapTouchCollider (TkMapColliderTypes newColliderType) {
        vehicleMapTouchHelper.ChangeMapColliderType (newColliderType);
    }

    public void ToggleMapCollider (bool on) {
        vehicleMapTouchHelper.ToggleMapCollider (on);
    }

    public void ToggleFreezeAllVehicelRotation (bool on) {
        for (int i = 0; i < vehicles.Length; i++) {
            vehicles [i].VehicleController.ToggleFreezeVehicleRotation (on);
        }
    }

    public bool IsConstructionTruckWithBlocks (TkVehicle vehicle) {
        bool hasBlocks = false;

        // The cast yields null for vehicles that are not construction vehicles, and those then
        // report no blocks.
        ITkVehicleConstruction constructionVehicle = vehicle as ITkVehicleConstruction;
        if (constructionVehicle != null && constructionVehicle.HasGrabbedBlock ()) {
            hasBlocks = true;
        }

        return hasBlocks;
    }
}
