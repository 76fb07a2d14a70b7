using UnityEngine;

/// <summary>
/// Base bird class if we ever want to implement different types of birds.
/// </summary>
public class TkBird : TkMapInitialisable
{
    [SerializeField]
    private Animation birdAnimation;
    [SerializeField]
    protected TkParticlePlayer particlePlayer;

    /// <summary>
    /// Set by subclasses in their own Initialise.
    /// </summary>
    protected Vector3 defaultPosition;

    /// <summary>
    /// Initialise bird and its particle effects (if any).
    /// </summary>
    public override void Initialise()
    {
        // A particle player is optional for a bird.
        if (particlePlayer != null)
        {
            particlePlayer.Initialise();
        }
    }
    
    /// <summary>
    /// Animation toggle (not applicable to all bird types).
    /// </summary>
    protected void ToggleFlyingAnimation(bool on)
    {
        // A bird without an Animation component ignores the toggle.
        if (birdAnimation != null)
        {
            if (on)
            {
                birdAnimation.Play();
            }
            else
            {
                birdAnimation.Stop();
            }
        }
    }
}
