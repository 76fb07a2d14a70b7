/*
 * Greets a driver for 2 seconds: the animal stops, plays its hello sound and clip, keeps turning
 * toward the driver, then returns to path following. The greet cooldown is reset on entry and
 * again on leaving.
 */
using UnityEngine;
using DG.Tweening;

public class TkFSMStateAnimal_Greet : TkFSMState
{
    private TkAnimalBase animal;
    private TkDriver driver;
    private float duration = 2f;
    private float curretTime;
    private Tweener animalTweener;

    public TkFSMStateAnimal_Greet( TkAnimalBase animal )
    {
        stateID = (int)TkFSMStateID.AnimalStateID_Greet;
        this.animal = animal;
        SetupEvents();
    }

    public override void DoBeforeEntering<T>( T tObject )
    {
        curretTime = 0f;
        // The payload must be a TkDriver, since LookAtDriver reads its transform.
        driver = tObject as TkDriver;

        animal.AnimalNavMeshHelper.ToggleStopAgent( true );
        animal.AnimalSoundHelper.PlayHelloSound();
        animal.ResetGreetTime();
        animal.AnimalAnimationPlayer.Play( "An_Animal_Greet" );
    }

    public override void Execute()
    {
        LookAtDriver();
        curretTime += Time.deltaTime;

        if ( curretTime >= duration )
        {
            animal.AnimalFsmHelper.FsmSystem.PerformTransition<object>( (int)TkFSMStateID.AnimalStateID_FollowPath, null );
        }
    }

    public override void DoBeforeLeaving()
    {
        animal.AnimalNavMeshHelper.ToggleStopAgent( false );
        // Resetting here starts the cooldown from the end of the greet, so with the default 5 s
        // the next greet can come about 7 s after this one began.
        animal.ResetGreetTime();
    }

    private void LookAtDriver()
    {
        // A new 0.5 s tween starts only when none exists or the last has finished; the driver's
        // height is set to 0.
        if ( ( animalTweener != null && !animalTweener.IsPlaying() ) || animalTweener == null )
        {
            Vector3 target = driver.transform.position;
            target.y = 0f;
            animalTweener = animal.transform.DOLookAt( target, 0.5f );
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
