/*
 * Default roaming state: on entry it restarts the agent at default speed toward another point with
 * the path-finding clip, it calls FindNewTarget every frame, and it stops the agent on leaving.
 */
using UnityEngine;

public class TkFSMStateAnimal_FollowPath : TkFSMState
{
    private TkAnimalBase animal;

    public TkFSMStateAnimal_FollowPath( TkAnimalBase animal )
    {
        stateID = (int)TkFSMStateID.AnimalStateID_FollowPath;
        this.animal = animal;
    }

    public override void DoBeforeEntering<T>( T tObject )
    {
        animal.AnimalNavMeshHelper.ToggleStopAgent( false );
        animal.AnimalNavMeshHelper.SetAgentSpeed( true, 0f );
        animal.AnimalNavMeshHelper.GotoOtherPoint();
        animal.AnimalAnimationPlayer.Play( "An_Animal_PathFinding" );
    }
    
    public override void Execute()
    {
        // Retargeting is left to the nav helper.
        animal.AnimalNavMeshHelper.FindNewTarget();
    }

    public override void DoBeforeLeaving()
    {
        animal.AnimalNavMeshHelper.ToggleStopAgent( true );
    }
}
