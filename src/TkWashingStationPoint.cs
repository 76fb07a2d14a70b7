using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Box collider is required because parking is detected through trigger enter and exit on this
/// object.
/// </summary>
[Serializable]
[RequireComponent(typeof(BoxCollider))]
public class TkWashingStationPoint : MonoBehaviour
{
    public Action StartedPlayingAnimation;
    
    [SerializeField]
    private AnimationClip animationClip = null;

    [SerializeField]
    private TkParticleEnum[] targetParticleNames = null;
    [SerializeField]
    private float vehicleDirtyValueModfier = -0.01f;
    
    /// <summary>
    /// Created only in Initialise, so triggers and OnDestroy expect Initialise to have run first.
    /// </summary>
    private List<TkVehicle> vehiclesInPoint = null;
    private Animation machineAnimation = null;
    private TkParticlePlayer machineParticlePlayer = null;
    
    private bool cleanVehicles = false;
    private bool showingEffects = false;
    private bool showingBubbles = false;
    
    /// <summary>
    /// Sets up relevant helpers and data for vehicle collider.
    /// </summary>
    /// <param name="animation">Target washing machine animation component.</param>
    /// <param name="particlePlayer">Target washing machine particle player.</param>
    public void Initialise(Animation animation, TkParticlePlayer particlePlayer) {
        vehiclesInPoint = new List<TkVehicle>();
        machineAnimation = animation;
        machineParticlePlayer = particlePlayer;
    }
    
    private void OnDestroy() {
        // Before destroying, cleanup events
        for (int i = 0; i < vehiclesInPoint.Count; i++) {
            CleanVehicleListeners(vehiclesInPoint[i]);
        }
    }

    // Pass off the trigger enter data to the OnVehicleParked function
    private void OnTriggerEnter(Collider other) {
        // Non-vehicle colliders give null here, and OnVehicleParked ignores null.
        OnVehicleParked(GetVehicleComponent(other), true);
    }

    // When the vehicle enters the point, check for a vehicle component and add it to the list
    private void OnVehicleParked(TkVehicle vehicle, bool register) {
        if(vehicle != null) {
            // Guards against double entries when a vehicle has several trigger colliders or is
            // reactivated while still listed.
            if(!vehiclesInPoint.Contains(vehicle)) {
                // Not already inside our list so add it
                vehiclesInPoint.Add(vehicle);
                // Reactivation passes false so the same vehicle is never subscribed twice.
                if(register) {
                    // Subscribe to the activation status changes of this vehicle
                    vehicle.OnVehicleActivated += OnVehicleInPointActivated;
                    vehicle.OnVehicleDeactivated += OnVehicleInPointDeactivated;
                }
            }
            
            // Effects start only on the empty-to-occupied change, so a second vehicle does not
            // restart the animation.
            cleanVehicles = vehiclesInPoint.Count > 0;
            if(cleanVehicles && !showingEffects) {
                ToggleEffects(true);
            }
        }
    }

    // Pass off the trigger exit data to the OnVehicleExited function
    private void OnTriggerExit(Collider other) {
        OnVehicleExited(GetVehicleComponent(other), true);
    }

    // When the vehicle exits the point, remove it from the list
    private void OnVehicleExited(TkVehicle vehicle, bool cleanListeners) {
        if(vehicle != null) {
            if(vehiclesInPoint.Contains(vehicle)) {
                vehiclesInPoint.Remove(vehicle);
            }

            // Deactivation passes false so the listeners stay and a reactivated vehicle is picked
            // up again while still in the trigger.
            if(cleanListeners) {
                CleanVehicleListeners(vehicle);
            }

            cleanVehicles = vehiclesInPoint.Count > 0;
            // Effects stop only when the last vehicle leaves.
            if(!cleanVehicles && showingEffects) {
                ToggleEffects(false);
            }
        }
    }

    private void Update() {
        // The modifier is applied every frame, so the cleaning rate depends on frame rate; at
        // -0.01 and 60 fps a vehicle drops 0.6 per second.
        if(cleanVehicles) {
            for(int i = 0; i < vehiclesInPoint.Count; i++) {
                vehiclesInPoint[i].VehicleRenderHelper.AdjustDirtyValue(vehicleDirtyValueModfier);
            }
        }
    }

    /// <summary>
    /// Toggles particles and animation for the washing station point.
    /// </summary>
    /// <param name="on">Toggle on or off.</param>
    private void ToggleEffects(bool on) {
        if(on) {
            if(StartedPlayingAnimation != null) {
                StartedPlayingAnimation();
            }
            
            PlayTargetParticles();
            // Blend fades the clip in rather than cutting to it, so other clips on the same
            // Animation keep their weight.
            machineAnimation.Blend(animationClip.name);
        } else {
            StopTargetParticles();
            machineAnimation.Stop(animationClip.name);
        }
        
        showingEffects = on;
    }

    /// <summary>
    /// Plays all configurated target machine particles.
    /// </summary>
    private void PlayTargetParticles() {
        for(int i = 0; i < targetParticleNames.Length; i++) {
            machineParticlePlayer.Play(targetParticleNames[i]);
        }
    }

    /// <summary>
    /// Stops all configurated target machine particles.
    /// </summary>
    private void StopTargetParticles() {
        for(int i = 0; i < targetParticleNames.Length; i++) {
            machineParticlePlayer.Stop(targetParticleNames[i]);
        }
    }

    /// <summary>
    /// Tries to find a vehicle component from a collider depending on their physics layer.
    /// </summary>
    /// <param name="other">Collider component.</param>
    /// <returns>Vehicle component.</returns>
    private TkVehicle GetVehicleComponent(Collider other) {
        // Find a vehicle component if this collided with a vehicle
        TkVehicle vehicle = null;
        // The layer index is turned into a bit mask and compared with the whole enum value, so
        // this matches only if VehicleTriggerCol is a single-layer mask.
        if(1 << other.gameObject.layer == (int)TKLayer.VehicleTriggerCol) {
            vehicle = other.GetComponent<TkVehicle>();
        }
        
        return vehicle;
    }

    // Vehicle in the point has been activated again, so treat it as parked
    private void OnVehicleInPointActivated(TkVehicle vehicle) {
        OnVehicleParked(vehicle, false);
    }

    // Vehicle in the point has been deactivated, so treat it as exited
    private void OnVehicleInPointDeactivated(TkVehicle vehicle) {
        OnVehicleExited(vehicle, false);
    }
    
    /// <summary>
    /// Removing a handler that was never added is harmless, so this is safe to call for any
    /// vehicle.
    /// </summary>
    private void CleanVehicleListeners(TkVehicle vehicle) {
        vehicle.OnVehicleActivated -= OnVehicleInPointActivated;
        vehicle.OnVehicleDeactivated -= OnVehicleInPointDeactivated;
    }
}
