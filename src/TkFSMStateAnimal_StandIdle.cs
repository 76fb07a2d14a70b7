/*
 * Keeps the animal stopped with the stand-idle clip for 1 second, then moves to path following; as
 * the first registered animal state, it is the state animals start in.
 */
using UnityEngine;

public class TkFSMStateAnimal_StandIdle : TkFSMState
{
    private TkAnimalBase animal;
    private float idleDuration = 1f;
    private float curretIdleTime;

    public TkFSMStateAnimal_StandIdle( TkAnimalBase animal )
    {
        stateID = (int)TkFSMStateID.AnimalStateID_StandIdle;
        this.animal = animal;
    }

    public override void DoBeforeEntering<T>( T tObject )
    {
        curretIdleTime = 0f;
        animal.AnimalNavMeshHelper.ToggleStopAgent( true );
        animal.AnimalAnimationPlayer.Play( "An_Animal_StandIdle" );
    }
    
    public override void Execute()
    {
        // Time accumulates per frame, so the switch happens on the first frame at or past 1 s.
        curretIdleTime += Time.deltaTime;

        if ( curretIdleTime >= idleDuration )
        {
            animal.AnimalFsmHelper.FsmSystem.PerformTransition<object>( (int)TkFSMStateID.AnimalStateID_FollowPath, null );
        }
    }

    public override void DoBeforeLeaving()
    {
        animal.AnimalNavMeshHelper.ToggleStopAgent( false );
    }
}
