/*
 * Sends the animal to a cheer point, stops it there facing the building corner to play the cheer
 * clip, and frees the point on leaving. If no point is free, it moves straight to path following.
 * It subscribes to the animal's destroy action so it can kill a running look-at tween.
 */
using UnityEngine;
using DG.Tweening;

public class TkFSMStateAnimal_Cheer : TkFSMState
{
    private TkAnimalBase animal;
    private TkPointsBase cheerPoint;
    private float runSpeed = 20f;
    private bool hasExecuted = false;
    private Tweener animalTweener;

    public TkFSMStateAnimal_Cheer( TkAnimalBase animal )
    {
        stateID = (int)TkFSMStateID.AnimalStateID_Cheer;
        this.animal = animal;
        SetupEvents();
    }

    public override void DoBeforeEntering<T>( T tObject )
    {
        hasExecuted = false;

        // On failure, the nested transition runs this state's DoBeforeLeaving before control
        // returns here.
        if ( animal.AnimalNavMeshHelper.TryGotoCheerPoint( out cheerPoint ) )
        {
            animal.AnimalTriggerColliderHelper.ToggleTriggerCollider( false );
            animal.AnimalNavMeshHelper.ToggleStopAgent( false );
            animal.AnimalNavMeshHelper.SetAgentSpeed( false, runSpeed );
            animal.AnimalAnimationPlayer.Play( "An_Animal_PathFinding" );
        }
        else
        {
            animal.AnimalFsmHelper.FsmSystem.PerformTransition<object>( (int)TkFSMStateID.AnimalStateID_FollowPath, null );
        }
    }

    public override void Execute()
    {
        // hasExecuted makes the turn, stop and clip happen once per visit, rather than on every
        // frame after the animal comes within 1 unit.
        if ( HasArrivedCheerPoint() && !hasExecuted )
        {
            hasExecuted = true;
            animalTweener = animal.transform.DOLookAt( TkGridManager.BuildingCornerHelper.transform.position, 0.5f );
            animal.AnimalNavMeshHelper.ToggleStopAgent( true );
            animal.AnimalAnimationPlayer.Play( "An_Animal_Cheer" );
        }
    }

    public override void DoBeforeLeaving()
    {
        hasExecuted = false;
        RevertCheerPoint();
        animal.AnimalTriggerColliderHelper.ToggleTriggerCollider( true );
        animal.AnimalNavMeshHelper.ToggleStopAgent( false );
        animal.AnimalNavMeshHelper.SetAgentSpeed( true, 0f );
    }

    private bool HasArrivedCheerPoint()
    {
        float magnitude = Vector3.Distance( animal.transform.position, cheerPoint.transform.position );
        return magnitude <= 1f;
    }

    private void RevertCheerPoint()
    {
        // Guards the case where no point was handed out.
        if ( cheerPoint != null )
        {
            cheerPoint.IsOccupied = false;
        }
    }
    
    private void SetupEvents()
    {
        animal.OnAnimalDestroyAction += OnAnimalDestroy;
    }

    private void CleanEvents()
    {
        if ( animal != null && animal.OnAnimalDestroyAction != null )
        {
            // Assigning null clears every handler, yet the invocation already under way in
            // OnDestroy still reaches all the handlers it started with.
            animal.OnAnimalDestroyAction = null;
        }
    }

    private void OnAnimalDestroy()
    {
        if ( animalTweener != null )
        {
            animalTweener.Kill();
        }

        CleanEvents();
    }
}
