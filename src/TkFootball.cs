/*
 * Sets up one football pitch when the map starts: the ball gets its play area and reset point,
 * then the goal is bound to that ball, then each fan gets both delay ranges.
 */
using UnityEngine;

public class TkFootball : TkMapInitialisable
{
    [SerializeField] private GameObject footballArea;
    [SerializeField] private Transform ballResetPos;
    [SerializeField] private TkFootballGoal goal;
    [SerializeField] private TkFootball_Ball ball;
    [SerializeField] private TkFootballAnimal[] fans;
    [SerializeField] private FloatRange fansAnimationDelayRange = new FloatRange(0.0f, 0.6f);
    private FloatRange fansIdleAnimationDelayRange = new FloatRange(0.1f, 2f);

    public TkFootballGoal Goal
    {
        get { return goal; }
    }

    public override void Initialise()
    {
        // The ball must come first because the goal asks it for its trigger object, which the ball
        // only sets in its own Initialise.
        ball.Initialise(footballArea, ballResetPos);
        goal.Initialise(ball);

        foreach (TkFootballAnimal animal in fans)
        {
            animal.Initialise(fansAnimationDelayRange, fansIdleAnimationDelayRange);
        }
    }
}
