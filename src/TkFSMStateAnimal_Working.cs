/*
 * Plays a work animation chosen by a TkPointAnimation payload with the agent stopped, then returns
 * to path following after a delay. When the enum has no clip name, it goes to path following at
 * once.
 */
using UnityEngine;
using System.Collections;

public class TkFSMStateAnimal_Working : TkFSMState
{
    private TkAnimalBase animal;
    private IEnumerator transitEnumerator;

    public TkFSMStateAnimal_Working( TkAnimalBase animal )
    {
        stateID = (int)TkFSMStateID.AnimalStateID_Working;
        this.animal = animal;
    }
        
    public override void DoBeforeEntering<T>( T tObject )
    {
        // The payload must be a TkPointAnimation; its AnimationName is read right away.
        TkPointAnimation point = tObject as TkPointAnimation;
        string animationName = string.Empty;

        if ( TkAnimalAnimationNameHelper.TryFindAnimationName( point.AnimationName, out animationName ) )
        {
            animal.AnimalNavMeshHelper.ToggleStopAgent( true );
            animal.AnimalAnimationPlayer.Play( animationName );
            GoToOtherStateAfterCertainTime( animationName, point.AnimtionDuration );
        }
        else
        {
            GotoFollowPath();
        }
    }

    public override void Execute()
    {

    }

    public override void DoBeforeLeaving()
    {
        animal.AnimalNavMeshHelper.ToggleStopAgent( false );

        // Stops a pending transition when the state is left early.
        InvokeHelper.CancelInvoke( transitEnumerator );
        transitEnumerator = null;
    }

    private void GotoFollowPath()
    {
        animal.AnimalFsmHelper.FsmSystem.PerformTransition<object>( (int)TkFSMStateID.AnimalStateID_FollowPath, null );
    }

    private void GoToOtherStateAfterCertainTime( string clipName, float duration )
    {
        float clipDuration = 0f;

        // A positive duration is used as given (e.g. 3 gives 3 s); zero or less uses the clip's
        // length from the animation player.
        if ( duration <= 0f )
        {
            animal.AnimalAnimationPlayer.TryGetClipLength( clipName, out clipDuration );
        }
        else
        {
            clipDuration = duration;
        }

        transitEnumerator = InvokeHelper.Invoke( GotoFollowPath, clipDuration );
    }
}
