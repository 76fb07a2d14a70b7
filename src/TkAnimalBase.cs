/*
 * Core behaviour for every animal: Initialise collects sibling helper components, builds the FSM
 * helper and animation player, and initialises the helpers. Update does nothing until Initialise
 * has run; after that it advances the greet cooldown and executes the current FSM state each
 * frame. OnDestroy raises OnAnimalDestroyAction, which the greet and cheer states subscribe to so
 * they can kill their tweens.
 */
using UnityEngine;
using System;

public class TkAnimalBase : MonoBehaviour
{
    /// <summary>
    /// Invoked from OnDestroy when set; states add handlers to it in their constructors.
    /// </summary>
    public Action OnAnimalDestroyAction;
    [SerializeField]
    private TkAnimalType animalType;
    [SerializeField]
    private float greetCoolDownTimeMax = 5f;

    protected TkAnimalFSMHelper animalFsmHelper;

    private bool bInitialised;
    /// <summary>
    /// Seconds since the last greet reset; greeting is allowed once this reaches
    /// greetCoolDownTimeMax.
    /// </summary>
    private float currGreetCDTime;

    private Animation animation;
    private TkAnimalNavMeshHelper animalNavMeshHelper;
    private TkAnimationPlayer animalAnimationPlayer;
    private TkAnimalTriggerColliderHelper animalTriggerColliderHelper;
    private TkAnimalSoundHelper animalSoundHelper;

    public TkAnimalType AnimalType
    {
        get 
        {
            return animalType; 
        }
    }
    public TkAnimalSoundHelper AnimalSoundHelper
    {
        get
        {
            return animalSoundHelper;
        }
    }
    public TkAnimalFSMHelper AnimalFsmHelper
    {
        get
        {
            return animalFsmHelper;
        }
    }
    public TkAnimalNavMeshHelper AnimalNavMeshHelper
    {
        get
        {
            return animalNavMeshHelper;
        }
    }
    public TkAnimationPlayer AnimalAnimationPlayer
    {
        get
        {
            return animalAnimationPlayer;
        }
    }
    public TkAnimalTriggerColliderHelper AnimalTriggerColliderHelper
    {
        get
        {
            return animalTriggerColliderHelper;
        }
    }

    /// <summary>
    /// Virtual so a subclass can replace the FSM helper after calling this base version, as
    /// TkAnimalAlien does.
    /// </summary>
    public virtual void Initialise( TkSoundHelper soundPlayerHelper )
    {
        bInitialised = true;
        // Starting at the maximum lets an animal greet straight away.
        currGreetCDTime = greetCoolDownTimeMax;

        animalSoundHelper = GetComponent<TkAnimalSoundHelper>();
        animation = GetComponentInChildren<Animation>();
        animalNavMeshHelper = GetComponent<TkAnimalNavMeshHelper>();
        animalTriggerColliderHelper = GetComponent<TkAnimalTriggerColliderHelper>();
        animalFsmHelper = new TkAnimalFSMHelper( this );
        animalAnimationPlayer = new TkAnimationPlayer( animation );

        animalNavMeshHelper.Initialise( this );
        animalSoundHelper.Initialise( soundPlayerHelper );
        animalTriggerColliderHelper.Initialise();
    }

    public void SetWayPointsManager( TkWayPointsManager wayPointsManager )
    {
        animalNavMeshHelper.SetWayPointsManager( wayPointsManager );
    }
    
    private void Update()
    {
        if ( bInitialised )
        {
            UpdateCoolDown();
            AnimalFsmHelper.OnUpdateFSM();
        }
    }

    private void OnDestroy()
    {
        if ( OnAnimalDestroyAction != null )
        {
            OnAnimalDestroyAction();
        }
    }

    private void UpdateCoolDown()
    {
        // Counting stops at the maximum, so with the default 5 s, a reset followed by 5 s of
        // frames makes CanGreet true again.
        if ( currGreetCDTime < greetCoolDownTimeMax )
        {
            currGreetCDTime += Time.deltaTime;
        }
    }
    
    public bool CanGreet()
    {
        return currGreetCDTime >= greetCoolDownTimeMax;
    }

    public void ResetGreetTime()
    {
        currGreetCDTime = 0f;
    }
}
