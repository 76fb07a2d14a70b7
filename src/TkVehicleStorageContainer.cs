/*
 * Runs a container that is raised to tip out stored blocks and then lowered again, as a small
 * state machine driven by timed callbacks. RotateContainer starts a raise. After a delay, the
 * completion either lowers straight away when nothing is being dumped, or waits for the dumping
 * animation, whose completion empties the storage points and then lowers. Each move cancels any
 * earlier pending callback, so only one is pending at a time. Subclasses supply the animations,
 * and events report lowering, the start and end of dumping, and a full container.
 */
using UnityEngine;
using System.Collections;

public class TkVehicleStorageContainer : MonoBehaviour 
{
    public System.Action OnContainerLowered;
    public System.Action OnDumpingStarted;
    public System.Action OnDumpingComplete;
    public System.Action OnContainerFull;

    /// <summary>
    /// Lowered is the first member, so a new container starts out Lowered.
    /// </summary>
    private enum ContainerState
    {
        Lowered,
        Moving,
        Dumping,
        Raised
    }

    [SerializeField]
    private float minimumDumpingSpeed = 0.5f;
    [SerializeField]
    protected Transform[] storagePoints;
    [SerializeField]
    private Transform targetDumpingPoint;
    [SerializeField]
    private bool disableBlockCollisionOnDump;
    [SerializeField]
    private DG.Tweening.Ease dumpingEase = DG.Tweening.Ease.InSine;

    private ContainerState currentState;

    /// <summary>
    /// Handle for the pending move-complete callback, kept so StopEnumerators can cancel it.
    /// </summary>
    private System.Collections.IEnumerator rotateEnumerator;
    
    protected TkDumpingAnimation dumpingAnimation;
    protected TkVehicle vehicle;

    protected float lowerAnimationTime;
    protected float raisedAnimationTime;

    protected TkVehicleContainerPoints containerPoints;

    public virtual void Initialise(TkVehicle tkVehicle)
    {
        vehicle = tkVehicle;

        InitialiseContainerPoints();
        dumpingAnimation = new TkDumpingAnimation(targetDumpingPoint, minimumDumpingSpeed,
            disableBlockCollisionOnDump, dumpingEase);

        dumpingAnimation.OnDumpingAnimationComplete += OnDumpingFinished;
    }

    protected virtual void OnDestroy()
    {
        // Assumes Initialise has run, since containerPoints and dumpingAnimation are both
        // dereferenced here.
        StopEnumerators();

        containerPoints.OnAllPointsFull -= SendOnContainerFullEvent;
        containerPoints.Dispose();

        dumpingAnimation.OnDumpingAnimationComplete -= OnDumpingFinished;
        dumpingAnimation.Dispose();
    }

    protected virtual void InitialiseContainerPoints()
    {
        containerPoints = new TkVehicleContainerPoints (storagePoints, transform);
        containerPoints.OnAllPointsFull += SendOnContainerFullEvent;
    }

    protected void SendOnContainerFullEvent()
    {
        if (OnContainerFull != null)
        {
            OnContainerFull();
        }
    }

    public bool IsFull()
    {
        return containerPoints.IsFull;
    }

    public bool HasBlockInStorage()
    {
        bool hasBlocks = false;

        if (containerPoints.TotalBlocksInContainer() > 0)
        {
            hasBlocks = true;
        }

        return hasBlocks;
    }

    public void ToggleBlocksInContainerCollision(bool on)
    {
        containerPoints.ToggleBlocksInContainerCollision(on);        
    }

    public bool RotateContainer()
    {
        bool rotated = false;

        // Returns false without acting while a move or dump is under way.
        if (!IsMoving() && !IsDumping())
        {
            RaiseContainer();
            rotated = true;
        }

        return rotated;
    }

    public virtual void LowerContainer()
    {
        StopEnumerators();

        currentState = ContainerState.Moving;

        PlayLoweringContainerAnimation();

        // The callback argument names the state the move started from: a lower began from Raised,
        // so its completion lands in Lowered.
        rotateEnumerator = InvokeHelper.Invoke(
            new System.Action(() =>
            {
                OnContainerMoveComplete(ContainerState.Raised);
            }), lowerAnimationTime);
    }

    protected virtual void RaiseContainer()
    {
        StopEnumerators();

        currentState = ContainerState.Moving;

        PlayRaisingContainerAnimation();

        // Completion after lowerAnimationTime is reported as starting from Lowered, which lowers
        // again unless a dump is running.
        rotateEnumerator = InvokeHelper.Invoke(
            new System.Action(() =>
            {
                OnContainerMoveComplete(ContainerState.Lowered);
            }), lowerAnimationTime);

        // Runs after scheduling, so when there are blocks the state goes straight from Moving to
        // Dumping, and the move completion then leaves lowering to OnDumpingFinished.
        if(HasBlockInStorage())
        {
            ReleaseBlocksInContainer();
        }
    }

    private void OnContainerMoveComplete(ContainerState stateWhenStartedMoving)
    {
        if(stateWhenStartedMoving == ContainerState.Lowered)
        {
            // While dumping, lowering is left to OnDumpingFinished so the container does not drop
            // mid-dump.
            if(!IsDumping())
            {
                currentState = ContainerState.Raised;
                LowerContainer();
            }
        }
        else if(stateWhenStartedMoving == ContainerState.Raised)
        {
            currentState = ContainerState.Lowered;
            if (OnContainerLowered != null)
            {
                OnContainerLowered();
            }
        }
    }

    protected virtual void PlayLoweringContainerAnimation()
    {
        //to be overriden
    }

    protected virtual void PlayRaisingContainerAnimation()
    {
        //to be overriden
    }

    protected virtual void ReleaseBlocksInContainer()
    {
        currentState = ContainerState.Dumping;
        
        // Hands the level's blocks to the animation; its completion event calls OnDumpingFinished.
        dumpingAnimation.PlayDumpingAnimation(containerPoints.BlocksInLevel);

        if(OnDumpingStarted != null)
        {
            OnDumpingStarted();
        }
    }

    protected void OnDumpingFinished()
    {
        // Storage is emptied before listeners hear of it, so the storage is already reset inside
        // OnDumpingComplete handlers.
        containerPoints.ResetContainer();

        currentState = ContainerState.Raised;

        if(OnDumpingComplete != null)
        {
            OnDumpingComplete();
        }

        LowerContainer();
    }

    protected void StopEnumerators()
    {
        if (rotateEnumerator != null)
        {
            InvokeHelper.CancelInvoke(rotateEnumerator);
            rotateEnumerator = null;
        }
    }

    public bool IsMoving()
    {
        return currentState == ContainerState.Moving;
    }

    public bool IsDumping()
    {
        return currentState == ContainerState.Dumping;
    }

    public void AddBlockToContainerPoint(TkBuildingBlocksBase block)
    {
        containerPoints.AddBlockToContainerPoint(block);
    }
}
