/// <summary>
/// Alien FSM helper that registers hide-idle, jump-out, run and jump-in states, and passes truck
/// trigger events to hide-idle only while it is the current state.
/// </summary>
public class TkAlienFSMHelper : TkAnimalFSMHelper
{
    public TkAlienFSMHelper( TkAnimalBase animal )
        : base()
    {
        // The base constructor called here sets nothing, so the system is created here before any
        // state is added.
        fsmSystem = new TkFSMSystem();
        this.animal = animal;
        SetupAnimalState();
    }

    protected override void SetupAnimalState()
    {
        TkFSMStateAlien_HideIdle hideIdle = new TkFSMStateAlien_HideIdle( animal );
        TKFSMStateAlien_JumpOut jumpOut = new TKFSMStateAlien_JumpOut( animal );
        TKFSMStateAlien_Run run = new TKFSMStateAlien_Run( animal );
        TKFSMStateAlien_JumpIn jumpIn = new TKFSMStateAlien_JumpIn( animal );

        fsmSystem.AddState( hideIdle );
        fsmSystem.AddState( jumpOut );
        fsmSystem.AddState( run );
        fsmSystem.AddState( jumpIn );
    }

    public void OnTruckEnterCollider()
    {
        TkFSMStateAlien_HideIdle hideIdle = fsmSystem.CurrentState as TkFSMStateAlien_HideIdle;

        if ( hideIdle != null )
        {
            hideIdle.OnTruckEnterCollider();
        }
    }
}
