using System.Collections;
using UnityEngine;

public class TkPhysicsObject : TkMapInitialisable
{
    [SerializeField]
    private bool checkForPushSound = true;
    [SerializeField]
    private float targetPushMagnitude = 1.5f;
    [SerializeField]
    private float targetIdleAfterPushMagnitude = 1f;
    
    [SerializeField]
    private bool checkForFallingSound = true;
    [SerializeField]
    private float minimumFallingVelocity = -5f;

    [SerializeField]
    private bool checkForHitSound = false;
    [SerializeField]
    private float hitSoundCooldown = 1f;

    /// <summary>
    /// Objects above this height count as off the ground for push sounds.
    /// </summary>
    private readonly float groundY = 1.5f; // Nice height for the object on the ground
    private readonly float minIdleVelocity = 0.5f; // Idle velocity, is this really idle?
    
    private bool initialised = false;
    private bool isFalling = false;
    private bool isBeingPushed = false;
    private bool canPlayHitSound = true;
    private IEnumerator resetHitSound = null;
    
    // Sound that plays when the object is falling
    protected string fallSoundName = string.Empty;
    // Sound that plays when object is being pushed
    protected string pushSoundName = string.Empty;
    // Sound that plays when the object is hitting something
    protected string hitSoundName = string.Empty;
    
    // Object sound helper, using for general sound
    protected TkSoundHelper soundHelper = null;
    // Object physic helper that contains useful methods to move objects around
    protected TkObjectPhysicHelper objectPhysicHelper = null;
    
    protected Rigidbody objRigidbody = null;
    
    public TkObjectPhysicHelper ObjectPhysicHelper
    {
        get { return objectPhysicHelper; }
    }

    protected bool Initialised
    {
        get { return initialised; }   
    }
    
    /// <summary>
    /// Setups rigidbody and relevant helpers.
    /// </summary>
    public override void Initialise() {
        objRigidbody = GetComponent<Rigidbody>();
        
        SetupHelper();

        // Set last so FixedUpdate and collisions do nothing until the rigidbody and helpers exist.
        initialised = true;
    }

    protected virtual void SetupHelper()
    {
        soundHelper = TkEnvironmentManager.Instance.SoundPlayer;
        objectPhysicHelper = new TkObjectPhysicHelper(objRigidbody);
    }

    protected virtual void OnDestroy() {
        TkUtils.CancelInvokeHelperEnumerator(resetHitSound);
    }

    protected virtual void FixedUpdate() {
        if (initialised)
        {
            // Fall and push sound checks are skipped on low quality devices to save work.
            if (QualityHelper.DeviceQuality != DeviceQualities.LowEnd)
            {
                CheckIfFalling();
                CheckIfBeingPushed();
            }
        }
    }

    /// <summary>
    /// Checks to see if the object is being pushed.
    /// </summary>
    protected virtual void CheckIfBeingPushed() {
        if(checkForPushSound) {
            // Get a vector with just the Y position on it
            float yPos = objRigidbody.position.y;

            // Push sound needs the object grounded and not falling.
            if(!isFalling && yPos <= groundY) {
                // If we are not falling and roughly on the ground, play
                // the pushing sound when moving fast enough.
                
                // Work out our velocity only in the X and Z plane (not Y)
                Vector3 velocity = objRigidbody.velocity;
                velocity.y = 0f;

                float flatVelocity = velocity.magnitude;
                // Two thresholds give hysteresis: the sound starts at 1.5 and stops only below 1,
                // so speeds between them keep the current state without flicker.
                if(flatVelocity >= targetPushMagnitude) {
                    // We're moving fast enough that we should be playing the sound
                    PlayPushSound();
                    isBeingPushed = true;
                } else if (isBeingPushed && flatVelocity < targetIdleAfterPushMagnitude) {
                    // We're moving too slowly to play the sound so we should stop
                    // playing it
                    StopPushSound();
                    isBeingPushed = false;
                }
            }
            else if (isBeingPushed || yPos > groundY)
            {
                // While airborne the push sound is cut only once a fall has been detected.
                if (isFalling)
                {
                    StopPushSound();
                    isBeingPushed = false;
                }
            }
        }
    }

    /// <summary>
    /// Checks to see if the object is falling.
    /// </summary>
    protected virtual void CheckIfFalling() {
        // Check if we're falling and play the relevant sound
        if(checkForFallingSound) {
            // Check the Y velocity to see if it's going down, if it isn't we should check if that should definitely be 
            // playing, it then checks to see if it has been landed, and stops plaing if so.
            if (!isFalling)
            {
                // The fall starts only at a downward speed of 5 or more, so small drops make no
                // sound.
                isFalling = objRigidbody.velocity.y <= minimumFallingVelocity;
            }

            if(isFalling) {
                // We count as landed once the downward velocity has stopped or reversed,
                // so we'll check that for simplicity's sake
                bool hasLanded = objRigidbody.velocity.y >= -minIdleVelocity;

                if(hasLanded) {
                    PlayFallSound();
                    isFalling = false;
                }
            }

        }
    }

    /// <summary>
    /// Checks to see if the object has collided with something.
    /// </summary>
    /// <param name="collision">Collision data.</param>
    private void OnCollisionEnter(Collision collision) {
        if(initialised) {
            if(checkForHitSound && canPlayHitSound) {
                PlayHitSound();
                // The cooldown stops a burst of contacts from stacking hit sounds; with 1 second
                // only one hit plays per second.
                canPlayHitSound = false;
                resetHitSound = InvokeHelper.Invoke(()=> {
                    canPlayHitSound = true;
                }, hitSoundCooldown);
            }
        }
    }
    
    protected virtual void PlayPushSound() {
        soundHelper.PlaySound(pushSoundName, objRigidbody.position);
    }
    
    protected virtual void StopPushSound() {
        soundHelper.StopSound(pushSoundName);
    }

    protected virtual void PlayFallSound() {
        soundHelper.PlaySound(fallSoundName, objRigidbody.position);
    }

    protected virtual void PlayHitSound() {
        soundHelper.PlaySound(hitSoundName, objRigidbody.position);
    }
    
    /// <summary>
    /// Method to reset any pre-occuring states.
    /// </summary>
    protected void ResetPhysicsState() {
        isFalling = false;
        isBeingPushed = false;
        canPlayHitSound = true;
    }
}
