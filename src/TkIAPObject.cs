/*
 * Represents an in-app-purchase item on the map. A tappable trigger opens the store for it, and
 * unlocking removes the trigger, opens its gate and enables its animals. Initialise should run
 * before taps so the trigger knows its owner. Purchase state comes from TkIAPHelper, while the
 * local flag records whether the unlock has already been applied.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TkIAPObject : MonoBehaviour
{
    [SerializeField] private TkIAPObjectType iapObjectType = TkIAPObjectType.None;
    [SerializeField] private GateTarget gateToOpen = GateTarget.None;
    [SerializeField] private TkPointType animalPointType = TkPointType.None;
    [SerializeField] private TkIAPStoreTrigger IAPStoreTriggerCollider = null;
    [SerializeField] private TkParticlePlayer unlockParticle = null;

    /// <summary>
    /// Guards UnlockObject so its effects run once per object.
    /// </summary>
    private bool hasUnlocked = false;

    public Action OnUnlock;

    public void Initialise()
    {
        if (IAPStoreTriggerCollider != null)
        {
            IAPStoreTriggerCollider.Initialise(this);
        }

        if (unlockParticle != null)
        {
            unlockParticle.Initialise();
        }
    }

    public TkIAPObjectType IAPObjectType() { return iapObjectType; }

    public void UnlockObject()
    {
        if (!hasUnlocked)
        {
            if (IAPStoreTriggerCollider != null)
            {
                // Destroying the trigger stops further store taps on this object.
                Destroy(IAPStoreTriggerCollider.gameObject);
                IAPStoreTriggerCollider = null;
            }

            TkGateManager.Instance.OpenGate(gateToOpen, false);
            TkAnimalsManager.Instance.EnableSpecificAnimals(animalPointType);

            hasUnlocked = true;
            OnUnlock?.Invoke();
        }
    }

    public void PlayUnlockParticle(float loopDelay)
    {
        if (unlockParticle == null)
        {
            return;
        }

        unlockParticle.Play(TkParticleEnum.IAP_Unlock);
        // Plays the particle now and again after loopDelay seconds, for example 2.2 s later with
        // the manager's default.
        StartCoroutine(PlayUnlockParticleTwice(loopDelay));
    }

    private IEnumerator PlayUnlockParticleTwice(float loopDelay)
    {
        yield return new WaitForSeconds(loopDelay);
        unlockParticle.Play(TkParticleEnum.IAP_Unlock);
    }

    public bool HasUnlocked() { return hasUnlocked; }

    public bool IsPurchased()
    {
        return TkIAPHelper.Instance.IsIAPObjectUnlocked(iapObjectType);
    }
}
