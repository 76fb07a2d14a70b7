/*
 * Detects the ball entering the goal trigger, raises OnGoalScored, plays the goal effects and
 * sounds, and after ballResetDelay puts the ball back if it is still inside. canScore stops repeat
 * goals and the goal's near-miss events until that delayed reset runs, and ballInGoal follows the
 * ball through enter and exit events. Near-miss triggers are subscribed in Initialise and
 * unsubscribed in OnDestroy, which also cancels a pending reset. Initialise must run before any
 * trigger fires, because every check compares against ballColliderObject.
 */
using System;
using System.Collections;
using UnityEngine;
using Random = UnityEngine.Random;

public class TkFootballGoal : MonoBehaviour
{
    public Action OnGoalScored;
    public Action OnNearMiss;

    [SerializeField] private TkFootballGoalAnimationOnHitPlayer animationOnHitPlayer;
    [SerializeField] private TkParticlePlayer particlePlayer;
    [SerializeField] private TkFootballGoalNearMissTrigger[] nearMissTriggers; 
    [SerializeField] private float ballResetDelay = 3f;
    
    /// <summary>
    /// This is cleared on a goal and set again only by ResetBall, so a ball that bounces in and out
    /// within ballResetDelay counts as one goal.
    /// </summary>
    private bool canScore = true;
    private TkFootball_Ball ball;
    private GameObject ballColliderObject;
    private bool ballInGoal;

    private IEnumerator resetBallEnumerator;

    public void Initialise(TkFootball_Ball football_Ball)
    {
        ball = football_Ball;
        ballColliderObject = ball.BallTriggerObject();
        animationOnHitPlayer.Initialise(ballColliderObject);
        if (particlePlayer != null)
        {
            particlePlayer.Initialise();
        }

        foreach (TkFootballGoalNearMissTrigger nearMissTrigger in nearMissTriggers)
        {
            nearMissTrigger.Initialise(ballColliderObject);
            nearMissTrigger.OnBallEntered += SendOnNearMissEvent;
        }
    }
    private void OnDestroy()
    {
        foreach (TkFootballGoalNearMissTrigger nearMissTrigger in nearMissTriggers)
        {
            nearMissTrigger.OnBallEntered -= SendOnNearMissEvent;
        }
        TkUtils.CancelInvokeHelperEnumerator(resetBallEnumerator);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject == ballColliderObject)
        {
            // This is set even while scoring is blocked, so the pending reset still finds a ball
            // that rolled out and then came back in.
            ballInGoal = true;
            if (canScore)
            {
                OnBallEntered();
                if (OnGoalScored != null)
                {
                    OnGoalScored();
                }
            }

        }

    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject == ballColliderObject)
        {
            OnBallExit();
        }
    }

    private void OnBallEntered()
    {
        canScore = false;
        if (particlePlayer != null)
        {
            particlePlayer.Play();
        }
        TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_football_goal", transform.position);
        TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_fireworks", transform.position);

        resetBallEnumerator = InvokeHelper.Invoke(() =>
        {
            ResetBall();
        }, ballResetDelay);
    }

    private void OnBallExit()
    {
        ballInGoal = false;
    }

    private void ResetBall()
    {
        // A ball that has already left the goal when the delay ends stays where it is, but scoring
        // is re-enabled either way.
        if (ballInGoal)
        {
            ball.ResetBall();
        }
        
        ballInGoal = false;
        canScore = true;
    }

    private void SendOnNearMissEvent()
    {
        if (canScore && OnNearMiss != null)
        {
          OnNearMiss();  
        }
    }
}
