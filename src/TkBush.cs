using UnityEngine;

/// <summary>
/// Class to manage a bush that decorates the map, is interactible and plays a sound.
/// </summary>
public class TkBush : TkInteractionOnHitPlayer
{
    /// <summary>
    /// Play a shuffle sound.
    /// </summary>
    protected override void OnHitAction(int animationIndex)
    {
        // Every hit plays the same sound; the animation index is not used.
        TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_bush_shuffle", transform.position);
    }
}
