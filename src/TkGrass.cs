/*
 * Plays the grass hit sound at this position on each vehicle hit that starts an animation.
 */
using UnityEngine;

public class TkGrass : TkInteractionOnHitPlayer
{
    protected override void OnHitAction(int animationIndex)
    {
        TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_grass_hit", transform.position);
    }
}
