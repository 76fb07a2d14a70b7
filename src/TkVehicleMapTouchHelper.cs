/*
 * Turns touches into driving commands for TkVehiclesManager. Touching the map or a vehicle starts
 * driving with that finger, dragging across the map updates the active vehicle's target at most
 * once per updateTouchInterval, and lifting the steering finger stops. mapInputActive gates only
 * the map receiver; vehicle touches reach TryToStartDriving directly. drivingModeOn and canUpdate
 * are the state shared by the touch handlers and Update.
 */
using ZenvoRix;
using UnityEngine;

public class TkVehicleMapTouchHelper : MonoBehaviour
{
    [SerializeField]
    private DPRaycastReceiver raycastReceiver;
    [SerializeField]
    private MapColliderChanger[] mapColliderOptions;

    [SerializeField]
    private float updateTouchInterval = 0.1f;

    private bool canUpdate = true;

    private TkVehicle[] vehiclesOnMap;

    private float endTime;

    private bool drivingModeOn, mapInputActive = true;

    public void Initialise()
    {
        SetupReceiverEvent();     

        vehiclesOnMap = TkVehiclesManager.Instance.Vehicles;
        foreach (TkVehicle vehicle in vehiclesOnMap)
        {
            vehicle.OnVehicleTouch += TryToStartDriving;
        }
    }

    void Update()
    {
        // Cooldown release: after a target update at 12.00 with interval 0.1, updates resume once
        // Time.time reaches 12.10.
        if (drivingModeOn && !canUpdate)
        {
            if(Time.time >= endTime)
            {
                canUpdate = true;
            }
        }
    }

    void OnDestroy()
    {
        foreach (TkVehicle vehicle in vehiclesOnMap)
        {
            vehicle.OnVehicleTouch -= TryToStartDriving;
        }

        raycastReceiver.OnTouch -= OnTouchMap;
        raycastReceiver.OnTouching -= OnTouchingMap;

        DPInput.Instance.OnTouchUp -= OnTouchUp;
    }

    private void SetupReceiverEvent()
    {
        if (raycastReceiver != null)
        {
            // Removing before adding keeps a handler from being attached twice if this runs again.
            raycastReceiver.OnTouch -= OnTouchMap;
            raycastReceiver.OnTouch += OnTouchMap;

            raycastReceiver.OnTouching -= OnTouchingMap;
            raycastReceiver.OnTouching += OnTouchingMap;

            DPInput.Instance.OnTouchUp -= OnTouchUp;
            DPInput.Instance.OnTouchUp += OnTouchUp;
        }
        else
        {
            Debug.LogError("raycastReceiver is null");
        }
    }

    private void OnTouchMap(DPRaycastHit hit)
    {
        if (mapInputActive)
        {
            TryToStartDriving(hit);
        }
    }

    private void OnTouchingMap(DPRaycastHit hit)
    {
        if (mapInputActive)
        {
            if (drivingModeOn && canUpdate)
            {
                if (TkVehiclesManager.Instance.UpdateActiveVehicleTarget(hit))
                {
                    // Only an update the manager accepts starts the cooldown; a rejected one lets
                    // the next touching frame try again.
                    canUpdate = false;
                    endTime = Time.time + updateTouchInterval;
                }
            }
        }
    }

    private void OnTouchUp(DPTouch touch)
    {
        // Driving ends only if the manager accepts this finger as the one steering; other
        // fingers lifting are ignored. This holds while map input is off too, so a drive begun
        // before it was turned off, or by touching a vehicle, still stops.
        if (TkVehiclesManager.Instance.StopAgent(touch.fingerId))
        {
            canUpdate = true;
            drivingModeOn = false;
        }
    }

    private void TryToStartDriving(DPRaycastHit hit)
    {
        if (!drivingModeOn)
        {
            // The manager decides whether driving starts; on false the helper stays idle and the
            // next touch tries again.
            drivingModeOn = TkVehiclesManager.Instance.WrapAgentToCurrentVehicle(hit.touch.fingerId, hit.worldPosition);
            canUpdate = true;
        }
    }

    /// <summary>
    /// Clears only local flags; it does not tell the manager to stop its agent.
    /// </summary>
    public void ResetMapRaycastReceiver()
    {
        drivingModeOn = false;
        canUpdate = true;
    }

    public void ToggleMapCollider(bool on)
    {
        mapInputActive = on;
        ResetMapRaycastReceiver();
    }

    public void ChangeMapColliderType(TkMapColliderTypes newType)
    {
        // The first option with a matching type wins; with no match the collider stays where it
        // is.
        for (int i = 0; i < mapColliderOptions.Length; i++)
        {
            if (mapColliderOptions[i].ColliderType == newType)
            {
                mapColliderOptions[i].ApplyChangesToMapCollider(transform);
                break;
            }
        }
    }

    [System.Serializable]
    private class MapColliderChanger
    {
        [SerializeField]
        private Transform transformToCopy;
        [SerializeField]
        private TkMapColliderTypes type = TkMapColliderTypes.Default;

        public TkMapColliderTypes ColliderType { get { return type; } }

        public void ApplyChangesToMapCollider(Transform mapCollider)
        {
            if (transformToCopy != null && mapCollider != null)
            {
                // Parents the map collider under the copied transform and zeroes its local offset,
                // rotation and scale, so it takes that transform's placement.
                mapCollider.parent = transformToCopy;
                mapCollider.localPosition = Vector3.zero;
                mapCollider.localEulerAngles = Vector3.zero;
                mapCollider.localScale = Vector3.one;
            }
        }
    }
}
