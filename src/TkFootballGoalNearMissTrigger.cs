/*
 * Raises OnBallEntered when the object passed to Initialise enters this trigger. Entries before
 * Initialise, or with no subscriber, are ignored.
 */
using System;
using UnityEngine;

public class TkFootballGoalNearMissTrigger : MonoBehaviour
{
    public Action OnBallEntered;

    private GameObject ball;

    public void Initialise(GameObject football)
    {
        ball = football;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (ball != null && other.gameObject == ball && OnBallEntered != null)
        {
            OnBallEntered();
        }
    }
}
