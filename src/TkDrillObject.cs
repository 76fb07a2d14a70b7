/// <summary>
/// A wrecking object that starts with destruction off and shows a blast particle at its own
/// position each time it enters a destructible.
/// </summary>
public class TkDrillObject : TkWreckingObject
{
    public TkDrillObject()
    {
    }

    public override void Initialise()
    {
        base.Initialise();
        base.ToggleCanDestruct(false);
    }

    public override void EnteredDestructible()
    {
        base.EnteredDestructible();
        TkEnvironmentManager.Instance.ParticleHelper.ShowParticleAt(TkParticleEnum.Vehicle_WreckingBall_Ball_Blast, base.transform.position, 1f, 1f);
    }
}
