/// <summary>
/// Alien state in which it stays hidden, replaying the hide-idle clip each frame until a truck
/// entering its trigger moves the FSM to jump-out.
/// </summary>
public class TkFSMStateAlien_HideIdle : TkFSMState
{
    TkAnimalBase animal;

    public TkFSMStateAlien_HideIdle( TkAnimalBase animal )
    {
        stateID = (int)TkFSMAlienStateID.AlienStateID_HideIdle;

        this.animal = animal;
    }

    public override void DoBeforeEntering<T>( T tObject )
    {
    }

    public override void Execute()
    {
        animal.AnimalAnimationPlayer.Play( TKAlienAnimationClipName.HideIdle );
    }

    public override void DoBeforeLeaving()
    {
    }

    public void OnTruckEnterCollider()
    {
        SwitchToJumpOut();
    }

    private void SwitchToJumpOut()
    {
        // Passes no payload; the jump-out state must be registered, as TkAlienFSMHelper does.
        animal.AnimalFsmHelper.FsmSystem.PerformTransition<object>( (int)TkFSMAlienStateID.AlienStateID_JumpOut, null );
    }
}
