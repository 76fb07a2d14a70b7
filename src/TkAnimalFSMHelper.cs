/*
 * Owns one animal's TkFSMSystem, registers the shared animal states with it, and executes the
 * current state when TkAnimalBase.Update calls OnUpdateFSM.
 */
using UnityEngine;

public class TkAnimalFSMHelper
{
    protected TkAnimalBase animal;
    protected TkFSMSystem fsmSystem;
    public TkFSMSystem FsmSystem
    {
        get
        {
            return fsmSystem;
        }
    }

    /// <summary>
    /// Leaves the FSM and animal unset; a subclass using this constructor must set both itself.
    /// </summary>
    public TkAnimalFSMHelper()
    {

    }

    public TkAnimalFSMHelper( TkAnimalBase animal )
    {
        fsmSystem = new TkFSMSystem();
        this.animal = animal;
        SetupAnimalState();
    }

    /// <summary>
    /// Stand-idle is added first, and TkFSMSystem makes its first added state current, so animals
    /// start idle.
    /// </summary>
    protected virtual void SetupAnimalState()
    {
        TkFSMStateAnimal_StandIdle standIdle = new TkFSMStateAnimal_StandIdle( animal );
        TkFSMStateAnimal_FollowPath followPath = new TkFSMStateAnimal_FollowPath( animal );
        TkFSMStateAnimal_RunToNextPoint runToNextPoint = new TkFSMStateAnimal_RunToNextPoint( animal );
        TkFSMStateAnimal_Greet greet = new TkFSMStateAnimal_Greet( animal );
        TkFSMStateAnimal_Cheer cheer = new TkFSMStateAnimal_Cheer( animal );
        TkFSMStateAnimal_Working working = new TkFSMStateAnimal_Working( animal );

        fsmSystem.AddState( standIdle );
        fsmSystem.AddState( followPath );
        fsmSystem.AddState( runToNextPoint );
        fsmSystem.AddState( greet );
        fsmSystem.AddState( cheer );
        fsmSystem.AddState( working );
    }

    /// <summary>
    /// Runs once per frame; the current state's Execute decides any transition.
    /// </summary>
    public void OnUpdateFSM()
    {
        fsmSystem.CurrentState.Execute();
    }
}
