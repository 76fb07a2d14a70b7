/*
 * Manhole interactible that plays the next of its manhole animations, in round-robin order, on
 * each vehicle entry the base class passes on. When an animation reports it has finished,
 * canInteract is set back to true after coolDownTime. ChangeManholeColor tints a copy of the
 * original material. OnDestroy destroys that copy, restores the original, and disposes and
 * unsubscribes the animations.
 */
using System.Collections;
using UnityEngine;

public class TkManhole : TkEnvironmentInteractible
{
    [SerializeField] private MeshRenderer manholeMesh;
    [SerializeField] private Animation manholeCoverAnimation;
    [SerializeField] private float coolDownTime = 6.0f;
    [SerializeField] private TkManholeAnimation[] manholeAnimations;
    [SerializeField] private TkParticlePlayer manholeParticlePlayer;

    private Material defaultManholeMaterial;
    private Material newManholeMaterial;
    private readonly string shaderColorProp = "_TintColor";
    private int curAnimationIndex;
    private IEnumerator coolDown;

    public override void Initialise()
    {
        // Reading .material gives the renderer's instance, which is kept as the source for tinted
        // copies and restored on destroy.
        defaultManholeMaterial = manholeMesh.material;

        if (manholeParticlePlayer != null)
        {
            manholeParticlePlayer.Initialise();
        }
        foreach (TkManholeAnimation manholeAnimation in manholeAnimations)
        {
            manholeAnimation.Initialise(manholeParticlePlayer, transform.position, manholeCoverAnimation);
            manholeAnimation.OnAnimationFinished += OnAnimationCompleted;
        }
    }

    private void OnDestroy()
    {
        if (manholeMesh != null && newManholeMaterial != null)
        {
            DestroyImmediate(newManholeMaterial);
            newManholeMaterial = null;
            manholeMesh.material = defaultManholeMaterial;
        }

        foreach (TkManholeAnimation manholeAnimation in manholeAnimations)
        {
            manholeAnimation.Dispose();
            manholeAnimation.OnAnimationFinished -= OnAnimationCompleted;
        }
        
        TkUtils.CancelInvokeHelperEnumerator(coolDown);
    }

    public void ChangeManholeColor(Color targetColor)
    {
        // The previous tinted copy is destroyed before a new one is made, so repeated calls hold
        // at most one copy.
        if (newManholeMaterial != null)
        {
            DestroyImmediate(newManholeMaterial);
            newManholeMaterial = null;
        }
        
        newManholeMaterial = new Material(defaultManholeMaterial);
        newManholeMaterial.SetColor(shaderColorProp, targetColor);
        manholeMesh.material = newManholeMaterial;
    }

    protected override void OnVehicleEntered(TkVehicle vehicle)
    {
        base.OnVehicleEntered(vehicle);
        manholeAnimations[curAnimationIndex].PlayAnimation(vehicle);
        curAnimationIndex++;

        // Wraps back to the first animation; with three animations the order is 0, 1, 2, 0.
        if (curAnimationIndex == manholeAnimations.Length)
        {
            curAnimationIndex = 0;
        }
    }

    private void OnAnimationCompleted()
    {
        coolDown = InvokeHelper.Invoke(() =>
        {
            ResetInteraction();
        }, coolDownTime);
    }

    private void ResetInteraction()
    {
        canInteract = true;
    }
}
