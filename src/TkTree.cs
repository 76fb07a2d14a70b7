/*
 * Plays the tree hit sound at the tree's position on every hit, whatever the animation index.
 */
using UnityEngine;

public class TkTree : TkInteractionOnHitPlayer
{
	protected override void OnHitAction(int animationIndex)
	{
		TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_tree_hit", transform.position);
	}
}
