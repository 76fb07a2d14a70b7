/*
 * Makes the animal run to another point at speed 27, with its run sound and clip and its trigger
 * collider off. It returns to path following on arrival or after 8 seconds, whichever comes first.
 */
using UnityEngine;
using System.Collections;

public class TkFSMStateAnimal_RunToNextPoint : TkFSMState
{
    private TkAnimalBase animal;
    private float runSpeed = 27f;
    private float runDuration = 8f;
    private IEnumerator delayFollowPathEnumarator;

    public TkFSMStateAnimal_RunToNextPoint( TkAnimalBase animal )
    {
        stateID = (int)TkFSMStateID.AnimalStateID_RunToNextPoint;
        this.animal = animal;
    }

    public override void DoBeforeEntering<T>( T tObject )
    {
        animal.AnimalNavMeshHelper.ToggleStopAgent( false );
        animal.AnimalNavMeshHelper.GotoOtherPoint();
        animal.AnimalNavMeshHelper.SetAgentSpeed( false, runSpeed );
        animal.AnimalSoundHelper.PlayRunAwaySound();
        animal.AnimalAnimationPlayer.Play( "An_Animal_Run" );
        animal.AnimalTriggerColliderHelper.ToggleTriggerCollider( false );

        // The delayed call is the upper bound if the destination is not reached.
        delayFollowPathEnumarator = InvokeHelper.Invoke( FollowPath, runDuration );
    }
    
    public override void Execute()
    {
        if ( animal.AnimalNavMeshHelper.IsArrivedDestination( false ) )
        {
            FollowPath();
        }
    }

    public override void DoBeforeLeaving()
    {
        // Restores the collider that was turned off on entry.
        animal.AnimalTriggerColliderHelper.ToggleTriggerCollider( true );
        animal.AnimalNavMeshHelper.ToggleStopAgent( true );
        animal.AnimalNavMeshHelper.SetAgentSpeed( true, 0f );

        // Cancelling keeps the timer from forcing a follow-path transition after this state has
        // already been left.
        InvokeHelper.CancelInvoke( delayFollowPathEnumarator );
        delayFollowPathEnumarator = null;
    }

    private void FollowPath()
    {
        animal.AnimalFsmHelper.FsmSystem.PerformTransition<object>( (int)TkFSMStateID.AnimalStateID_FollowPath, null );
    }
}
