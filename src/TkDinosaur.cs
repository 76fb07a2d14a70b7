using UnityEngine;

/// <summary>
/// Class to manage the animations of the dinosaur ice cream shop that decorates the map.
/// </summary>
public class TkDinosaur : TkInteractionOnHitPlayer
{
    [SerializeField]
    private Collider animationCollider;

    public override void Initialise()
    {
        base.Initialise();
    }

    /// <summary>
    /// Play a dino roar if the final animation will play, otherwise play a thudding hit sound.
    /// </summary>
    protected override void OnHitAction(int animationIndex)
    {
        // The last clip gets the roar; every earlier clip gets the hit sound.
        if (animationIndex == ClipCount - 1) // dino roar
        {
            TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_dinosaur_roar", transform.position);
        }
        else // dino hit
        {
            TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_dinosaur_hit", transform.position);
        }
    }
}
