/*
 * Drives a vehicle's engine, reversing and horn sounds from the vehicle controller's events.
 * Initialise stores the vehicle, calls the base Initialise and subscribes. Each move event raises
 * pitch and volume with speed and starts or stops the reversing sound. Slow-down events fade
 * toward idle, and a stopped-at-point event sets a flag so Update keeps fading each frame while
 * the vehicle is active. Playing the driving or idle sound, or stopping the driving sound, cancels
 * that fade.
 */
using UnityEngine;

public class TkVehicleSoundHelper : TkSoundHelper 
{
    protected string drivingSoundName = "sfx_bulldozer_engine";
    protected string reversingSoundName = "sfx_vehicle_backwards";
    protected string hornSoundName = "sfx_bulldozer_horn";
    protected string bgmName = "BackgroundMusicNormal";

    /// <summary>
    /// Handles returned by PlaySound; -1 marks that no sound was started.
    /// </summary>
    protected int currentEventSoundID = -1;
    protected int reversingSoundID = -1;

    protected TkVehicle vehicle;

    [SerializeField]
    private FloatRange drivingPitch = new FloatRange(0.1f, 1.0f);
    [SerializeField]
    private float drivingSoundFadeOut = 0.25f;
    [SerializeField]
    private float idleSoundVolume = 0.5f;

    /// <summary>
    /// Current engine pitch and volume, eased on each call rather than set outright, so the sound
    /// follows speed smoothly.
    /// </summary>
    private float curDrivingSoundPitch;
    private float curSoundVolume = 1f;
    private bool fadeToIdle;

    public virtual void Initialise(TkVehicle vehicle)
    {
        this.vehicle = vehicle;
        curSoundVolume = idleSoundVolume;

        Initialise();

        SetUpEvents();
    }

    protected virtual void OnDestroy()
    {
        CleanEvents();
    }

    private void Update()
    {
        // Fading only continues for the active vehicle; the flag stays set otherwise, so fading
        // resumes once the vehicle is active again.
        if (vehicle != null && vehicle.IsActiveVehicle && fadeToIdle)
        {
            FadeToIdleSound();
        }
    }

    protected virtual void PlayDrivingSound(float speed, bool isReversing)
    {
        StopFadingToIdle();

        // Starts the reversing sound once per reversal and stops it with a fade when the vehicle
        // drives forward again.
        if(isReversing && !IsPlaying(reversingSoundName))
        {
            reversingSoundID = PlaySound(reversingSoundName);
        }
        else if(!isReversing && IsPlaying(reversingSoundName))
        {
            StopSound(reversingSoundID, drivingSoundFadeOut);
            reversingSoundID = -1;
        }
                
        // Target pitch is speed clamped to the pitch range, so speeds above the max give full
        // pitch. The blend factor also grows with speed: speed 10 over a 0.016 frame eases 16% of
        // the way.
        curDrivingSoundPitch = Mathf.Lerp(curDrivingSoundPitch,
            Mathf.Clamp(speed, drivingPitch.Min, drivingPitch.Max),
            speed * Time.deltaTime);

        SetSoundPitch(currentEventSoundID, curDrivingSoundPitch);

        // Pitch always tracks speed, but volume changes only when CanPlaySFX allows it.
        if (CanPlaySFX())
        {
            curSoundVolume = Mathf.Lerp(curSoundVolume, 1f, speed * Time.deltaTime);

            SetSoundVolume(currentEventSoundID, curSoundVolume);
        }
    }

    private void FadeToIdleSound()
    {
        // Once pitch reaches the minimum, the fade flag clears and Update stops calling this. The
        // rate is the vehicle's Decceleration setting, matching how fast the vehicle itself slows.
        if(curDrivingSoundPitch > drivingPitch.Min)
        {
            StopReversingSound();

            curDrivingSoundPitch = Mathf.Lerp(curDrivingSoundPitch, drivingPitch.Min,
                vehicle.VehicleController.MovementSettings.Decceleration * Time.deltaTime);

            SetSoundPitch(currentEventSoundID, curDrivingSoundPitch);

            if (CanPlaySFX())
            {
                curSoundVolume = Mathf.Lerp(curSoundVolume, idleSoundVolume,
                    vehicle.VehicleController.MovementSettings.Decceleration * Time.deltaTime);

                SetSoundVolume(currentEventSoundID, curSoundVolume);
            }
        }
        else
        {
            StopFadingToIdle();
        }
    }

    private void StopReversingSound()
    {
        if(IsPlaying(reversingSoundName))
        {
            StopSound(reversingSoundID, drivingSoundFadeOut);
            reversingSoundID = -1;
        }
    }

    public void PlayHornSound()
    {
        PlaySound(hornSoundName, transform.position);
    }

    public void PlayIdleSound()
    {
        StopFadingToIdle();
        StopReversingSound();
        
        if (!IsPlaying(drivingSoundName))
        {
            currentEventSoundID = PlaySound(drivingSoundName);
        }

        curDrivingSoundPitch = drivingPitch.Min;

        // With SFX disabled, the engine sound still starts, but at volume 0.
        float soundVol = !CanPlaySFX() ? 0f : idleSoundVolume;
        curSoundVolume = soundVol;

        SetSoundPitch(currentEventSoundID, curDrivingSoundPitch);
        SetSoundVolume(currentEventSoundID, curSoundVolume);
    }

    public virtual void StopDrivingSound()
    {
        StopFadingToIdle();

        StopSound(currentEventSoundID, drivingSoundFadeOut);
        StopSound(reversingSoundID, drivingSoundFadeOut);
    }

    protected virtual void SetUpEvents()
    {
        if(vehicle != null)
        {
            // These subscriptions are mirrored in CleanEvents, which OnDestroy calls, so a
            // destroyed helper is not left on the controller's delegates.
            vehicle.VehicleController.OnMoveVehicleAction += PlayDrivingSound;
            vehicle.VehicleController.OnSlowDownVehicleAction += FadeToIdleSound;

            vehicle.VehicleController.OnVehicleStoppedMovingToPoint += StartFadingToIdle;
        }
    }

    protected virtual void CleanEvents()
    {
        if (vehicle != null)
        {
            vehicle.VehicleController.OnMoveVehicleAction -= PlayDrivingSound;
            vehicle.VehicleController.OnSlowDownVehicleAction -= FadeToIdleSound;

            vehicle.VehicleController.OnVehicleStoppedMovingToPoint -= StartFadingToIdle;
        }
    }

    private void StartFadingToIdle()
    {
        fadeToIdle = true;
    }

    private void StopFadingToIdle()
    {
        fadeToIdle = false;
    }

    public void UpdateBGM()
    {
        if (TkGlobalSoundManager.Instance != null)
        {
            TkGlobalSoundManager.Instance.PlayMusic(bgmName);
        }
    }
}
