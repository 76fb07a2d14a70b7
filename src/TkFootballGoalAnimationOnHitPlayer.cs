/*
 * Replaces the base class's vehicle-layer check, so only the given ball object starts the goal's
 * hit animation.
 */
using UnityEngine;

public class TkFootballGoalAnimationOnHitPlayer : TkInteractionOnHitPlayer
{
    private GameObject ball;

    public void Initialise(GameObject footballGameObject)
    {
        ball = footballGameObject;
        base.Initialise();
    }

    protected override bool CheckIfTargetObjectEntered(Collider other)
    {
        return other.gameObject == ball.gameObject;
    }
}
