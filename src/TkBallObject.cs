using UnityEngine;

/// <summary>
/// handles ball object on wrecking ball
/// </summary>
public class TkBallObject : TkWreckingObject
{
    /// <summary>
    /// invoked when entered destructible trigger area
    /// shows vfx
    /// </summary>
    public override void EnteredDestructible()
    {
        base.EnteredDestructible();
        // Plays the ball blast effect where the ball is when it enters a destructible area.
        TkEnvironmentManager.Instance.ParticleHelper.ShowParticleAt(TkParticleEnum.Vehicle_WreckingBall_Ball_Blast, transform.position, 1.0f, 1.0f);
    }
}
