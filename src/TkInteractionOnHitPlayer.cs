/*
 * Base for objects that react when a vehicle trigger, or an object a subclass chooses, enters
 * their collider. On a hit it plays the next animation clip in turn and a particle, then ignores
 * hits until the clip length plus resetInteractionDelay has passed. Clip names are collected in
 * Initialise, which has to run before hits arrive. OnHitAction lets a subclass add its own effect
 * for each clip played.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Collider))]
public class TkInteractionOnHitPlayer : TkMapInitialisable
{
    [SerializeField] protected Animation animationComponent;
    [SerializeField] protected Rigidbody interactibleRigidbody;
    [SerializeField] protected TkParticlePlayer particlePlayer;
    [SerializeField] private float resetInteractionDelay;

    protected int ClipCount
    {
        get { return clipCount; }
    }

    private bool canInteract = true;
    private IEnumerator resetInteraction;
    private int clipCount;
    private Collider hitCollider;
    
    protected int playClipIndex;
    protected List<string> clipNameList;
    
    public override void Initialise()
    {
        hitCollider = GetComponent<Collider>();
        
        if (animationComponent != null)
        {
            clipCount = animationComponent.GetClipCount();
            SetupClipsName();
        }

        if (particlePlayer != null)
        {
            particlePlayer.Initialise();
        }
    }
    
    
    
    private void SetupClipsName()
    {
        clipNameList = new List<string>();
        // Enumerating an Animation component yields its AnimationStates, so the list follows the
        // component's clip order and matches the indices used in OnHit.
        foreach (AnimationState animState in animationComponent)
        {
            clipNameList.Add(animState.clip.name);
        }
    }

    protected virtual void OnDestroy()
    {
        TkUtils.CancelInvokeHelperEnumerator(resetInteraction);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (canInteract && CheckIfTargetObjectEntered(other))
        {
            OnHit();
        }
    }

    protected virtual bool CheckIfTargetObjectEntered(Collider other)
    {
        return 1 << other.gameObject.layer == (int)TKLayer.VehicleTriggerCol;
    }
    
    private void OnHit()
    {
        // For example, a delay of 0.5 and a 1.2 second clip block further hits for 1.7 seconds. If
        // an animation is still playing, no clip starts and only the delay applies.
        float time = resetInteractionDelay;

        if (animationComponent != null && !animationComponent.isPlaying)
        {
            OnHitAction(playClipIndex);
            animationComponent.Play(clipNameList[playClipIndex]);
            time += animationComponent.GetClip(clipNameList[playClipIndex]).length;
            UpdateClipIndex();
        }

        if (particlePlayer != null)
        {
            particlePlayer.Play();
        }
        
        canInteract = false;

        resetInteraction = InvokeHelper.Invoke(() =>
        {
            ResetInteraction();
        }, time);
    }

    protected virtual void OnHitAction(int animationIndex)
    {
        
    }

    private void ResetInteraction()
    {
        canInteract = true;
    }

    protected void UpdateClipIndex()
    {
        // Cycles through 0 to clipCount - 1; with three clips the order is 0, 1, 2, 0.
        playClipIndex++;
        playClipIndex %= clipCount;
    }

    protected void ToggleCollider(bool on)
    {
        if (hitCollider != null)
        {
            hitCollider.enabled = on;
        }
    }
}
