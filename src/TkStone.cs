/*
 * Plays the stone hit sound at the stone's position on every hit, whatever the animation index.
 */
using UnityEngine;

public class TkStone : TkInteractionOnHitPlayer
{
	protected override void OnHitAction(int animationIndex)
	{
		TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_stone_hit", transform.position);
	}
}
