using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Class to manage a group of birds and their behaviour towards vehicles.
/// </summary>
[RequireComponent(typeof(BoxCollider))]
public class TkBirdGroup : TkMapInitialisable
{
    [SerializeField]
    private TkFollowBird[] birds;

    /// <summary>
    /// Each gap between chirps is drawn again from 3 to 5 seconds.
    /// </summary>
    [SerializeField]
    private FloatRange randomSoundTime = new FloatRange(3f, 5f);

    private System.Collections.IEnumerator soundEnumerator;

    private List<TkVehicle> vehiclesInArea = new List<TkVehicle>();
    private int soundId = -1;

    /// <summary>
    /// Initialise birds and play chirping sound at random intervals.
    /// </summary>
    public override void Initialise()
    {
        foreach (TkFollowBird bird in birds)
        {
            bird.Initialise();
        }

        // Starts a chain that plays the sound and schedules itself again for as long as the group
        // exists.
        PlaySoundRandomly();
    }

    private void OnDestroy()
    {
        // Event handlers are removed so vehicles that outlive the group do not call back into it.
        foreach(var vehicle in vehiclesInArea)
        {
            DeregisterVehicleInArea(vehicle);
        }

        // Stops the chirp chain; without this the scheduled call would run after the group is
        // destroyed.
        if(soundEnumerator != null)
        {
            InvokeHelper.CancelInvoke(soundEnumerator);
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        TkVehicle vehicle;
        if (CheckColliderLayerForMoving(other, out vehicle))
        {
            // A vehicle is only added once, so its events are subscribed once even if it enters
            // twice.
            if (!vehiclesInArea.Contains(vehicle))
            { 
                vehiclesInArea.Add(vehicle);
                RegisterVehicleInArea(vehicle);
            }

            // Only the active vehicle is followed; others are tracked so the birds can switch when
            // one of them becomes active.
            if(vehicle.IsActiveVehicle)
            {
                FollowVehicle(vehicle.transform);
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        TkVehicle vehicle;
        if(CheckColliderLayerForMoving(other, out vehicle))
        {
            if(vehiclesInArea.Contains(vehicle))
            {
                vehiclesInArea.Remove(vehicle);
                DeregisterVehicleInArea(vehicle);
            }

            // Birds return home only when the active vehicle leaves, not when other karts leave.
            if (vehicle.IsActiveVehicle)
            {
                ResetBirds();
            }
        }
    }
    /// <summary>
    /// Check if we hit a moving vehicle.
    /// </summary>
    /// <param name="other">The collider that entered the trigger.</param>
    /// <param name="vehicle">The vehicle returned on success.</param>
    private bool CheckColliderLayerForMoving(Collider other, out TkVehicle vehicle)
    {
        vehicle = null;
        int otherLayer = other.gameObject.layer;
        // The layer is turned into a bit mask and compared to the single-layer mask value of the
        // enum.
        if (1 << otherLayer == (int)TKLayer.VehicleTriggerCol)
        {
            vehicle = other.GetComponent<TkVehicle>();
            if (vehicle != null)
            {   
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// If a vehicle already inside the area becomes active, the birds start following it without a
    /// new trigger enter.
    /// </summary>
    private void OnVehicleInAreaActivated(TkVehicle vehicle)
    {
        FollowVehicle(vehicle.transform);
    }
    
    private void OnVehicleInAreaDeactivated(TkVehicle vehicle)
    {
        ResetBirds();
    }

    /// <summary>
    /// Indicate to birds that they shouldn't follow the vehicle anymore.
    /// </summary>
    private void ResetBirds()
    {
        foreach(TkFollowBird bird in birds)
        {
            // A null target sends each bird back to its default position.
            bird.SetFollowTarget(null);
        }
    }

    /// <summary>
    /// Indicate to birds that they should follow a vehicle.
    /// </summary>
    /// <param name="vehicle">The vehicle that will be followed.</param>
    private void FollowVehicle(Transform vehicle)
    {
        foreach(TkFollowBird bird in birds)
        {
            bird.SetFollowTarget(vehicle);
        }
    }
    
    private void RegisterVehicleInArea(TkVehicle vehicle)
    {
        vehicle.OnVehicleDeactivated += OnVehicleInAreaDeactivated;
        vehicle.OnVehicleActivated += OnVehicleInAreaActivated;
    }
    
    private void DeregisterVehicleInArea(TkVehicle vehicle)
    {
        vehicle.OnVehicleDeactivated -= OnVehicleInAreaDeactivated;
        vehicle.OnVehicleActivated -= OnVehicleInAreaActivated;
    }

    /// <summary>
    /// Play a chirping sound at random time intervals.
    /// </summary>
    private void PlaySoundRandomly()
    {
        float waitTime = randomSoundTime.RandomValue;
        soundId = TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_bird_chirp", transform.position);
        // The next chirp is scheduled for a new random gap, so the intervals differ.
        soundEnumerator = InvokeHelper.Invoke(() =>
        {
            PlaySoundRandomly();
        }, waitTime);
    }
}
