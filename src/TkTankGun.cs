/*
 * Fires the tank's bullet alongside the shoot animation and reports completion only after the
 * animation has run its length and the bullet has exploded, in whichever order those happen.
 * FireGun schedules the two timed callbacks through InvokeHelper, and the bullet's explosion event
 * sets the other flag. TryActivateShootButton raises OnGunFinishedFiring and resets state once
 * both flags are set. Initialise must run before FireGun, because it supplies the animation, sound
 * and bullet wiring.
 */
using System;
using UnityEngine;

public class TkTankGun : MonoBehaviour
{
    public Action OnGunFinishedFiring;
    [SerializeField] private float fireBulletDelay = 0.3f;

    [SerializeField] private Transform bulletSpawnTransform;
    [SerializeField] private TkTankBullet tankBullet;
    private TkParticleVehicleHelper particleHelper;
    public TkParticleVehicleHelper ParticleHelper { get => particleHelper; }
    private TkAnimationPlayer animationPlayer;
    private TkVehicleSoundHelper soundHelper;
    private bool shootAnimationCompleted = false;
    private bool bulletExploded = false;
    private float shootAnimationTime = 2f;
    private System.Collections.IEnumerator shootAnimationEnumerator;
    private System.Collections.IEnumerator fireBulletEnumerator;
    private bool isFiring = false;
    public bool IsFiring { get => isFiring; }

    #region INIT
    public void Initialise(TkTank tank)
    {
        this.animationPlayer = tank.VehicleAnimationPlayer;
        particleHelper = tank.VehicleParticleHelper;
        this.soundHelper = tank.VehicleSoundHelper;
        // Because the argument is an out parameter, whatever TryGetClipLength writes replaces the
        // 2-second initial value.
        animationPlayer.TryGetClipLength("An_Tank_Shoot", out shootAnimationTime);
        tankBullet.Initialise(this);
        tankBullet.OnBulletExploded += OnBulletExploded;
    }
    /// <summary>
    /// Cancels pending spawn and completion callbacks so they cannot run after the component is
    /// destroyed.
    /// </summary>
    private void OnDestroy()
    {
        if (shootAnimationEnumerator != null)
        {
            InvokeHelper.CancelInvoke(shootAnimationEnumerator);
        }

        if (fireBulletEnumerator != null)
        {
            InvokeHelper.CancelInvoke(fireBulletEnumerator);
        }
    }
    #endregion INIT
    public void FireGun()
    {
        animationPlayer.PlayBlend("An_Tank_Shoot", 1, 0.3f);

        fireBulletEnumerator = InvokeHelper.Invoke(() =>
        {
            SpawnBullet();
        }, fireBulletDelay);

        shootAnimationEnumerator = InvokeHelper.Invoke(() =>
        {
            OnShootAnimationCompleted();
        }, shootAnimationTime);

        isFiring = true;
    }
    private void SpawnBullet()
    {
        tankBullet.Fire(bulletSpawnTransform);
        soundHelper.PlaySound("sfx_tank_shoot", transform.position);
    }
    private void OnBulletExploded()
    {
        bulletExploded = true;
        TryActivateShootButton();
    }
    private void OnShootAnimationCompleted()
    {
        this.shootAnimationCompleted = true;
        TryActivateShootButton();
    }
    private void TryActivateShootButton()
    {
        // Example: if the bullet explodes at 1.2 s and the clip lasts 2 s, the first call returns
        // without effect and the second, at 2 s, completes the shot.
        if (shootAnimationCompleted && bulletExploded)
        {
            OnGunFinishedFiring?.Invoke();
            isFiring = false;
            this.shootAnimationCompleted = false;
            this.bulletExploded = false;
        }
    }
}
