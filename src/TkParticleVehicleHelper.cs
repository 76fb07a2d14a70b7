using System;
using System.Collections;

using UnityEngine;

public class TkParticleVehicleHelper : TkParticlePlayer
{
    /// <summary>
    /// Particle that is unparented from the vehicle and optionally copies its scene transform, so
    /// trails stay in the world when not following.
    /// </summary>
    [Serializable]
    private class MoveableParticle : ParticlePrefab {
        private Transform particleTransform = null;

        private bool initialised = false;
        private bool followSceneTransform = false;

        public void Initialise(Transform particleTransform) {
            // Without a scene transform there is nothing to follow, so the particle stays
            // uninitialised and UpdateParticle does nothing for it.
            if(SceneTransform == null) {
                Debug.LogError(Name + " particle must have a scene transform", particleTransform.gameObject);
                return;
            }
            
            this.particleTransform = particleTransform;
            // Detached so emitted trails are not dragged along with the vehicle once following
            // stops.
            this.particleTransform.parent = null;

            initialised = true;
        }

        public void UpdateParticle() {
            if(initialised && followSceneTransform) {
                particleTransform.position = SceneTransform.position;
                particleTransform.rotation = SceneTransform.rotation;
            }
        }

        public void ToggleFollowSceneTransform(bool on) {
            followSceneTransform = on;
        }
    }
    
    [SerializeField]
    private MoveableParticle[] moveableParticles = null;

    private Vector3 arrowParticleLocalPosition = new Vector3(0f, 1f, 0f);
    
    private TkVehicle vehicle = null;
    private Transform arrowDirectionTransform = null;
    private Transform targetTransform = null;
    
    private bool hasMoveableParticles = false;
    private bool isPlayArrowParticle = true;
    
    private IEnumerator delayPlayDirectionalParticleEnumerator = null;
    
    /// <summary>
    /// Sets up the vehicle particle helper.
    /// </summary>
    /// <param name="vehicle">Reference to vehicle.</param>
    public virtual void Initialise(TkVehicle vehicle)
    {
        // The base particle setup must run before the arrow transform and moveable particles are
        // looked up.
        base.Initialise();
        
        this.vehicle = vehicle;
        
        SetupDirectionalParticle();
        InitialiseMoveableParticles();
    }

    protected virtual void Update() {
        // The guiding arrow is only updated while the tutorial is incomplete.
        if(!TkDataManager.Instance.IsTutorialCompleted) {
            UpdateMoveArrow();
        }
        
        UpdateMoveableParticles();
    }
    
    protected virtual void OnDestroy() {
        InvokeHelper.CancelInvoke(delayPlayDirectionalParticleEnumerator);
        delayPlayDirectionalParticleEnumerator = null;
    }
    
    /// <summary>
    /// Play the tire smoke particle.
    /// </summary>
    public virtual void PlayTireSmoke()
    {
        Play(TkParticleEnum.Vehicle_TireSmoke);
    }

    /// <summary>
    /// Stops the tire smoke particle.
    /// </summary>
    public virtual void StopTireSmoke()
    {
        Stop(TkParticleEnum.Vehicle_TireSmoke, true);
    }

    /// <summary>
    /// Plays the mud trail.
    /// </summary>
    public void PlayMudTrail() {
        ToggleMoveableParticleFollowStatus(TkParticleEnum.Vehicle_MudTrail, true);
        Play(TkParticleEnum.Vehicle_MudTrail);
    }

    /// <summary>
    /// Stops the mud trail.
    /// </summary>
    public void StopMudTrail() {
        ToggleMoveableParticleFollowStatus(TkParticleEnum.Vehicle_MudTrail, false);
        // StopEmitting lets existing trail particles fade out instead of vanishing.
        Stop(TkParticleEnum.Vehicle_MudTrail, ParticleSystemStopBehavior.StopEmitting);
    }

    /// <summary>
    /// Plays the water trail.
    /// </summary>
    public void PlayWaterTrail() {
        ToggleMoveableParticleFollowStatus(TkParticleEnum.Vehicle_WaterTrail, true);
        Play(TkParticleEnum.Vehicle_WaterTrail);
    }

    /// <summary>
    /// Stops the water trail.
    /// </summary>
    public void StopWaterTrail() {
        ToggleMoveableParticleFollowStatus(TkParticleEnum.Vehicle_WaterTrail, false);
        Stop(TkParticleEnum.Vehicle_WaterTrail, ParticleSystemStopBehavior.StopEmitting);
    }

    /// <summary>
    /// Plays the move arrow.
    /// </summary>
    /// <param name="targetTrans">The transform of the target to aim the arrow at.</param>
    public void PlayMoveArrow(Transform targetTrans) {
        // The arrow appears after a 1 second delay; StopMoveArrow cancels it if called first.
        delayPlayDirectionalParticleEnumerator = InvokeHelper.Invoke(PlayDirectionalParticle, 1f);

        targetTransform = targetTrans;
        isPlayArrowParticle = true;
    }

    /// <summary>
    /// Stops the move arrow.
    /// </summary>
    public void StopMoveArrow() {
        InvokeHelper.CancelInvoke(delayPlayDirectionalParticleEnumerator);
        delayPlayDirectionalParticleEnumerator = null;

        Stop(TkParticleEnum.vehicle_DirectionArrow, true);
        isPlayArrowParticle = false;
    }

    private void PlayDirectionalParticle() {
        Play(TkParticleEnum.vehicle_DirectionArrow, null, null, Vector3.one);
    }

    private void UpdateMoveArrow() {
        if(isPlayArrowParticle && targetTransform != null) {
            // Get a vector between the vehicle itself and the target position
            Vector3 targetDir = targetTransform.position - vehicle.VehicleRigidbody.position;
            targetDir.y = 0f;

            // Extend and pull in particle system to match the distance from the vehicle
            float distance = Vector3.Magnitude(targetDir);
            arrowDirectionTransform.localPosition = arrowParticleLocalPosition;
            // Length grows with distance: at 11 units z scale is 1.0, and at 1 unit or less it is
            // zero or negative, which flips the arrow.
            arrowDirectionTransform.localScale = new Vector3(0.6f, 1f, distance * 0.1f - 0.1f);
            // The y component was zeroed so the arrow stays level; a target straight above gives a
            // zero vector.
            arrowDirectionTransform.forward = targetDir.normalized;
        }
    }

    private void SetupDirectionalParticle() {
        if(arrowDirectionTransform == null) {
            // Arrow particle system for directional help
            arrowDirectionTransform = GetParticleSceneTransform(TkParticleEnum.vehicle_DirectionArrow);
        }
    }
    
    /// <summary>
    /// Initialises all moveable particles configured. 
    /// </summary>
    private void InitialiseMoveableParticles() {
        // Assumes the serialized array is not null; an empty array leaves moveable updates off.
        if(moveableParticles.Length > 0) {
            // Initialise the transform cache
            TryInitialiseParticleDictionary(moveableParticles);

            // Detach each particle transform so it can follow its scene transform
            foreach(MoveableParticle particle in moveableParticles) {
                // The particle dictionary must be filled first so GetParticleObject can resolve
                // each name.
                particle.Initialise(GetParticleObject(particle.Name).transform);
            }

            hasMoveableParticles = true;
        }
    }

    /// <summary>
    /// Updates particles that require the vehicle reference.
    /// </summary>
    private void UpdateMoveableParticles() {
        // Update the moveable particles configured
        if(hasMoveableParticles) {
            for(int i = 0; i < moveableParticles.Length; i++) {
                moveableParticles[i].UpdateParticle();
            }
        }
    }

    private void ToggleMoveableParticleFollowStatus(TkParticleEnum name, bool canFollowVehicle) {
        // Only the first particle with a matching name is changed.
        foreach(MoveableParticle particle in moveableParticles) {
            if(particle.Name == name) {
                particle.ToggleFollowSceneTransform(canFollowVehicle);
                break;
            }
        }
    }
}
