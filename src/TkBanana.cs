using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Class to handle the management of a banana that causes the kart to do spin out animations.
/// </summary>    
public class TkBanana : TkEnvironmentInteractible
{
    [SerializeField]
    private Transform[] spawnPoints;
    [SerializeField]
    private Material[] materialsToChange;
    [SerializeField]
    private Ease rotateBackEase;
    [SerializeField]
    private Ease spinEase;

    [SerializeField]
    private float fadeDuration = 0.3f;
    [SerializeField]
    private float rotationAngle = 750.0f;
    [SerializeField]
    private float moveForwardDistance = 2.0f;
    [SerializeField]
    private float spinDuration = 1f;
    [SerializeField]
    private float rotateBackDuration = 0.5f;
    [SerializeField]
    private float moveForwardDuration = 1.0f;
    [SerializeField]
    private float fadeOutTimePosition = 0.3f;

    private Tween rotateBackTween;
    private Sequence spinMoveAndFadeSequence;
    private Sequence fadeSequence;

    private Vector3 originalRotation;
    private Vector3 vehicleForward;
    private Rigidbody vehicleRigidbody;

    /// <summary>
    /// Null until the first spawn point is chosen; afterwards it holds the point that is out of the
    /// pool.
    /// </summary>
    private Vector3? currentSpawnPos = null;
    private List<Vector3> selectableSpawnPoints;

    private readonly string shaderColorProperty = "_TintColor";

    /// <summary>
    /// Initialise important components and set the banana position to one of the selectable spawn points.
    /// </summary>
    public override void Initialise()
    {
        // Positions are copied once, so moving the spawn transforms later has no effect.
        selectableSpawnPoints = new List<Vector3>();
        foreach (Transform spawnPoint in spawnPoints)
        {
            selectableSpawnPoints.Add(spawnPoint.position);
        }

        this.transform.position = SelectNewSpawnPoint();
    }

    private void OnDestroy()
    {
        // Pass false to kill without completing, so no OnComplete callback runs on a destroyed
        // banana.
        TkUtils.KillTween(rotateBackTween, false);
        TkUtils.KillTween(fadeSequence, false);
        TkUtils.KillTween(spinMoveAndFadeSequence, false);

        // The materials are shared assets, so a fade left mid-way would persist; their tint is
        // restored to opaque white.
        foreach (Material mat in materialsToChange)
        {
            mat.SetColor(shaderColorProperty, Color.white);
        }
    }

    /// <summary>
    /// Freeze the vehicle's movement and play the spin animation. 
    /// </summary>
    /// <param name="vehicle">The vehicle that entered this area.</param>
    protected override void OnVehicleEntered(TkVehicle vehicle)
    {
        base.OnVehicleEntered(vehicle);

        // Movement is frozen before the tweens start, so the controller does not fight the spin.
        vehicle.VehicleController.FreezeMovement();

        vehicleRigidbody = vehicle.VehicleRigidbody;
        // Stored so the rotate-back tween can return the kart to its heading before the spin.
        originalRotation = vehicleRigidbody.rotation.eulerAngles;
        vehicleForward = vehicle.transform.forward;
        
        // Any running tweens on the kart are cleared so they cannot overlap the spin.
        vehicle.transform.DOKill();
        vehicleRigidbody.DOKill();
        
        PlaySpinAnimation(vehicle);
    }
    
    /// <summary>
    /// Rotate the vehicle, move forward a little bit and fade out the banana sprite quad.
    /// </summary>
    private void PlaySpinAnimation(TkVehicle vehicle)
    {
        TkUtils.KillTween(spinMoveAndFadeSequence, false);
        TkUtils.KillTween(fadeSequence, false);	

        // Only yaw changes: with 750 degrees the kart turns two full turns plus 30 degrees.
        Vector3 endSpinAngle = originalRotation;
        endSpinAngle.y = originalRotation.y + rotationAngle;

        Vector3 moveToPosition = vehicle.transform.forward;
        // A reversing kart slides backwards instead of forwards.
        moveToPosition = vehicle.VehicleController.IsReversing ? -moveToPosition : moveToPosition; //change direction depending on vehicle's reversing state
        moveToPosition = vehicleRigidbody.position + moveToPosition * moveForwardDistance;

        // FastBeyond360 keeps the full turns; Fast would take the shortest path and drop them.
        Tween spinTween = vehicleRigidbody.DORotate(endSpinAngle, spinDuration, RotateMode.FastBeyond360).SetEase(spinEase);
        Tween moveTween = vehicleRigidbody.DOMove(moveToPosition, moveForwardDuration);
        
        TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_bananaOil_slip", vehicleRigidbody.position);

        // create a fade tween for the banana sprite quads
        TkUtils.KillTween(fadeSequence, false);
        fadeSequence = DOTween.Sequence();
        foreach (Material mat in materialsToChange)
        {
            Tween fadeTween = mat.DOFade(0, shaderColorProperty, fadeDuration);
            fadeSequence.Join(fadeTween);
        }
        
        spinMoveAndFadeSequence = DOTween.Sequence();
        spinMoveAndFadeSequence.Append(spinTween);
        spinMoveAndFadeSequence.Join(moveTween);
        // The fade is placed at an absolute time in the sequence, so with the defaults it runs
        // from 0.3 s to 0.6 s while the kart still spins.
        spinMoveAndFadeSequence.Insert(fadeOutTimePosition, fadeSequence); // start fading after a certain time has passed

        // The kart is only released after the rotate-back, which finishes the reset.
        spinMoveAndFadeSequence.OnComplete(() => PlayRotateBackAnimation(vehicle));
    }

    /// <summary>
    /// After spinning around, this tween puts the vehicle into its original orientation.
    /// </summary>
    /// <param name="vehicle">The vehicle that entered this area.</param>
    private void PlayRotateBackAnimation(TkVehicle vehicle)
    {
        rotateBackTween = vehicleRigidbody.DORotate(originalRotation, rotateBackDuration, RotateMode.Fast).SetEase(rotateBackEase).OnComplete(() => ResetVehicleAndBanana(vehicle));
    }

    /// <summary>
    /// Reset vehicle and banana status.
    /// </summary>
    private void ResetVehicleAndBanana(TkVehicle vehicle)
    {
        // The banana moves before the kart is released, so the released kart cannot hit it again
        // at its old spot.
        ResetBanana();
        ResetVehicle(vehicle);
    }

    /// <summary>
    /// Reset banana, set it to a new spawn point and fade it back in.
    /// </summary>
    private void ResetBanana()
    {
        TkUtils.KillTween(fadeSequence, false);
        fadeSequence = DOTween.Sequence();

        this.transform.position = SelectNewSpawnPoint();
        foreach (Material mat in materialsToChange)
        {
            Tween fadeTween = mat.DOFade(1, shaderColorProperty, fadeDuration);
            fadeSequence.Join(fadeTween);
        }

        // The banana only accepts a new kart once it is fully visible again.
        fadeSequence.OnComplete(() => canInteract = true); // set bool to true so banana is ready for next vehicle trigger
    }
    
    /// <summary>
    /// Reset vehicle, set its busy status to false and let it keep progressing along the map.
    /// </summary>
    private void ResetVehicle(TkVehicle vehicle)
    {
        // Called before the controller is unfrozen and the busy flag is cleared, matching the
        // order used on entry.
        vehicle.OnFinishedWithEnvironmentInteractible();
        vehicle.VehicleController.UnFreezeMovement();
        vehicle.SetVehicleNotBusy();
        // Cleared so no later tween is built on a kart that has moved on.
        vehicleRigidbody = null;
    }

    /// <summary>
    /// Return a random spawn point and set that spawn point as currentSpawnPos so the banana avoids using it again for this round.
    /// </summary>
    /// <returns>A spawn point for the banana.</returns>
    private Vector3 SelectNewSpawnPoint()
    {
        // Integer Random.Range excludes its max, so the last list entry is never picked; the
        // previous spawn point is re-added at the end below, so it can't be chosen twice in a row.
        int index = UnityEngine.Random.Range(0, selectableSpawnPoints.Count - 1);
        Vector3 newSpawnPos = selectableSpawnPoints[index];
        // The chosen point leaves the pool while the banana stands on it and is returned on the
        // next call.
        selectableSpawnPoints.RemoveAt(index);
        
        // No value on the first call, so nothing is returned to the pool yet.
        if (currentSpawnPos.HasValue)
        {
            selectableSpawnPoints.Add(currentSpawnPos.Value);
        }
        
        currentSpawnPos = newSpawnPos;
        return currentSpawnPos.Value;
    }
}
