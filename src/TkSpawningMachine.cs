/*
 * Serves one parked vehicle at a time by sending blocks along a path and on towards that vehicle.
 * A parking trigger reports a vehicle. If the vehicle is accepted, the other triggers stop
 * listening, and once no earlier blocks remain on the path the visual effects restart. Their start
 * event begins a chain that spawns a block every spawnNextBlockDelay. Each block is parented to
 * the spawn point and tweened along the local path, then handed back to physics and, while the
 * machine is occupied, tweened towards the drop point. When the vehicle leaves or a dump truck's
 * container fills, the machine stops and every trigger listens again. While the machine is free,
 * Update slides the spawner sideways to follow the vehicle or a requested point, and nearby
 * vehicles can start an idle demo run by the visual effects.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

[RequireComponent(typeof(TkSpawningMachineVisualEffects))]
public class TkSpawningMachine : TkMachine
{
    //==========================================================================================
    // CONSTANTS
    //==========================================================================================

    private enum MachineState
    {
        None,
        /// <summary>
        /// Serving a vehicle; blocks that finish their path are sent towards it.
        /// </summary>
        Occupied,
        /// <summary>
        /// A vehicle has been accepted, but blocks from an earlier run are still travelling, so
        /// spawning waits for them.
        /// </summary>
        WaitingToStartSpawning,
        Idling
    }

    //==========================================================================================
    // EVENTS
    //==========================================================================================

    public System.Action OnBlockFinishedPath;

    //==========================================================================================
    // OUTLETS
    //==========================================================================================

    [SerializeField] private TkSpawningMachineTriggerData[] spawningTriggers = null;
    [SerializeField] protected Transform spawnerTransform = null;
    [SerializeField] protected Transform blockSpawnPoint = null;
    [SerializeField] protected Transform referenceConveryorEndPoint = null;
    [SerializeField] private Transform[] spawnPath = null;
    [SerializeField] protected TkSoundHelper machineSoundHelper = null;
    [SerializeField] private TkBlockType machineBlockType;
    [SerializeField] protected Transform[] decorationBlocksPositions = null;

    //==========================================================================================
    // VARAIABLES
    //==========================================================================================
    
    [SerializeField] private float machineMoveDuration = 5.0f;
    /// <summary>
    /// This is passed to DOLocalPath as the tween duration in seconds, so a larger value makes
    /// blocks travel more slowly.
    /// </summary>
    [SerializeField] private float blockPathOutOfMachineSpeed = 1.5f;
    [SerializeField] private float idleAnimationReset = 2;
    /// <summary>
    /// The move duration is the distance times this modifier, with minBlockDropSpeed as a lower
    /// limit. A distance of 10 gives 0.5 s, while a distance of 1 gives 0.05 s, which is raised to
    /// 0.1 s.
    /// </summary>
    [SerializeField] private float blockDropSpeedModifier = 0.05f;
    [SerializeField] private float minBlockDropSpeed = 0.1f;
    [SerializeField] private float spawnNextBlockDelay = 0.75f;
    [SerializeField] private Ease blockPathEase = Ease.InSine;
    [SerializeField] private Ease blockMoveTowardsVehicleEase = Ease.Linear;

    //==========================================================================================
    // PRIVATE FIELDS
    //==========================================================================================

    private Vector3 originSpawnerWorldPosition;
    /// <summary>
    /// This is the world point Update slides the spawner towards. Only its offset along the
    /// spawner's right axis is used.
    /// </summary>
    private Vector3 spawnerMoveTarget;
    /// <summary>
    /// These are the local positions of spawnPath, rebuilt by SetUpSpawnPath and fed to
    /// DOLocalPath.
    /// </summary>
    private Vector3[] pathPoints;
    /// <summary>
    /// Holds blocks still travelling the path. A newly accepted vehicle waits until this list is
    /// empty.
    /// </summary>
    private List<TkBuildingBlocksBase> blocksOnPath = new List<TkBuildingBlocksBase>();
    /// <summary>
    /// Created once in Initialise; every path and drop tween is appended to it.
    /// </summary>
    private Sequence blockSequence = null;
    private IEnumerator spawnNextBlock = null;
    private IEnumerator idleAnimationResetEnumerator = null;
    private MachineState currentState = MachineState.None;
    private Transform targetBlockDroppingPoint;
    /// <summary>
    /// Set only while the current vehicle is a dump truck whose container still has room.
    /// </summary>
    private TkDumpTruck dumpTruck;
    protected TkSpawningMachineVisualEffects machineVisualEffects = null;
    protected TkVehicle curVehicleUsingMachine;
    protected TkSpawningMachineTriggerData currentSpawningData;
    /// <summary>
    /// Holds one less than the number of enum members and is used as the exclusive maximum for
    /// random material picks.
    /// </summary>
    protected int blockMaterialCount = 0;
    protected int blockShapeCount = 0;
    /// <summary>
    /// Cleared when the idle demo is stopped, and set again after idleAnimationReset seconds, which
    /// gives the demo a cooldown.
    /// </summary>
    private bool canPlayIdle = true;
    /// <summary>
    /// These ids are kept so that StopSounds can end the looping sounds. They stay at -1 until
    /// PlaySounds first runs.
    /// </summary>
    protected int hummingSoundId = -1;
    protected int slideSoundID = -1;
    protected int lightSoundID = -1;

    //==========================================================================================
    // MONO METHODS
    //==========================================================================================

    public override void Initialise()
    {
        base.Initialise();

        machineSoundHelper.Initialise();
        // pathPoints must exist before any block is sent along the path.
        SetUpSpawnPath();
        SetUpDecorationBlocks();
        InitialiseSpawnTriggers();

        machineVisualEffects = GetComponent<TkSpawningMachineVisualEffects>();
        machineVisualEffects.Initialise(machineSoundHelper);
        machineVisualEffects.SetSpawningMachine(this);
        // The effects' start event drives continuous spawning, and their block request drives the
        // idle demo.
        machineVisualEffects.OnEffectsStarted += OnVisualEffectsStarted;
        machineVisualEffects.NeedBlockForSpawning += SpawnBlockForIdleAnimation;
        // The spawner's starting position is recorded once, and every later sideways move is
        // measured from it.
        originSpawnerWorldPosition = spawnerTransform.position;
        spawnerMoveTarget = originSpawnerWorldPosition;
        blockSequence = DOTween.Sequence();
        blockMaterialCount = System.Enum.GetValues(typeof(TkBlockMaterial)).Length - 1;
        blockShapeCount = System.Enum.GetValues(typeof(TkBlockShape)).Length - 1;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Unhooks the container-full callback so that a surviving truck cannot call back into this
        // object.
        ClearVehicleContainerReferences();
        TkUtils.KillTween(blockSequence);
        TkUtils.CancelInvokeHelperEnumerator(idleAnimationResetEnumerator);
        StopSpawnNextBlockEnumerator();

        if(machineVisualEffects != null)
        {
            machineVisualEffects.OnEffectsStarted -= OnVisualEffectsStarted;
            machineVisualEffects.NeedBlockForSpawning -= SpawnBlockForIdleAnimation;
        }
    }
    //==========================================================================================
    // PUBLIC METHODS
    //==========================================================================================

    public void MoveSpawner(Vector3 newLookAtPosition)
    {
        // This only has an effect while no vehicle is using the machine, because Update replaces
        // the target with the vehicle's position every frame.
        spawnerMoveTarget = newLookAtPosition;
    }

    //==========================================================================================
    // PRIVATE METHODS
    //==========================================================================================

    private void Update()
    {
        if(currentState != MachineState.None)
        {
            // A vehicle in use always overrides the target. Without one, the last value set by
            // MoveSpawner is kept.
            spawnerMoveTarget = curVehicleUsingMachine != null ? curVehicleUsingMachine.transform.position : spawnerMoveTarget;

            if (spawnerMoveTarget != spawnerTransform.position)
            {
                // Rebuilds pathPoints from the current local positions of spawnPath before the
                // spawner moves.
                SetUpSpawnPath();

                // Keeps only the sideways component. For example, with the origin at (0,0,0),
                // right at (1,0,0) and the target at (3,0,5), the move is (3,0,0).
                Vector3 moveAmout = Vector3.Project(spawnerMoveTarget - originSpawnerWorldPosition, spawnerTransform.right);
                Vector3 targetPosition = originSpawnerWorldPosition + moveAmout;
                // t is the frame time multiplied by machineMoveDuration. At 60 fps with the
                // default of 5, each frame closes about 8% of the remaining gap, so a larger value
                // moves the spawner faster.
                spawnerTransform.position = Vector3.Lerp(spawnerTransform.position, targetPosition, Time.deltaTime * machineMoveDuration);
            }
        }
    }

    private void InitialiseSpawnTriggers()
    {
        foreach(TkSpawningMachineTriggerData curTrigger in spawningTriggers)
        {
            curTrigger.Initialise();
            curTrigger.OnVehicleEntered += OnVehicleEntered;
        }
    }

    protected virtual void SetUpDecorationBlocks()
    {
        // Decoration blocks are placed only once the tutorial has been completed, and they are
        // always squares.
        if(TkDataManager.Instance.IsTutorialCompleted)
        {
            foreach (Transform curPos in decorationBlocksPositions)
            {
                TkBlockMaterial blockMat = (TkBlockMaterial)Random.Range(0, blockMaterialCount);
                TkBlockShape blockShape = TkBlockShape.SQUARE;

                SpawnBlock(blockMat, blockShape, curPos.position);
            }
        }
    }
    protected void OnVehicleEntered(TkSpawningMachineTriggerData spawner, TkVehicle vehicle)
    {
        // Only a machine that is neither occupied nor waiting accepts a vehicle; entry is then
        // decided by CheckIfVehicleCanUseMachine.
        if (currentState != MachineState.Occupied && currentState != MachineState.WaitingToStartSpawning)
        {
            // Besides accepting or rejecting the vehicle, this call stores the dump truck
            // reference when the vehicle is a truck that is not full.
            if(CheckIfVehicleCanUseMachine(vehicle) == true)
            {
                // Ends any idle demo before the real run takes over the effects.
                StopIdleAnimation();
                machineSoundHelper.PlaySound("sfx_machine_on", transform.position);
                
                currentState = MachineState.Occupied;
                currentSpawningData = spawner;

                //only one vehicle can use the machine at the same time
                foreach(TkSpawningMachineTriggerData curSpawner in spawningTriggers)
                {
                    if(curSpawner != currentSpawningData)
                    {
                        curSpawner.ListenForVehicles(false);
                    }
                }

                curVehicleUsingMachine = vehicle;

                // Stops any continuous spawning left over from an earlier run.
                StopSpawnNextBlockEnumerator();

                // If blocks are still travelling, OnBlockPathComplete calls
                // ReadyMachineForSpawning once the last of them finishes.
                if(blocksOnPath.Count == 0)
                {
                    ReadyMachineForSpawning();
                }
                else
                {
                    currentState = MachineState.WaitingToStartSpawning;
                }

                // The exit callback is attached only to the trigger that accepted the vehicle, and
                // OnVehicleExited detaches it again.
                spawner.OnVehicleExited += OnVehicleExited;
            }
        }
    }

    protected void OnVehicleExited(TkSpawningMachineTriggerData spawner, TkVehicle vehicle)
    {
        // Exits are ignored unless a vehicle is being served or waited for.
        if (currentState == MachineState.Occupied || currentState == MachineState.WaitingToStartSpawning)
        {
            ClearVehicleContainerReferences();
            StopMachine();
            currentSpawningData = null;
            curVehicleUsingMachine = null;
            spawner.OnVehicleExited -= OnVehicleExited;
        
            //activate the machine again for the other vehicles
            foreach(TkSpawningMachineTriggerData data in spawningTriggers)
            {
                data.ListenForVehicles(true);
            }
        }
    }

    /// <summary>
    /// A vehicle that is not a dump truck is always accepted. A dump truck is rejected only when
    /// its container is full.
    /// </summary>
    private bool CheckIfVehicleCanUseMachine(TkVehicle vehicle)
    {
        bool canUse = true;
        if (vehicle != null && vehicle is TkDumpTruck)
        {
            dumpTruck = vehicle as TkDumpTruck;
            if (dumpTruck.BlockContainer.IsFull() == true)
            {
                canUse = false;
                dumpTruck = null;
            }
        }

        return canUse;
    }

    protected void ReadyMachineForSpawning()
    {
        // The vehicle's own transform is the default drop target, and
        // SetUpVehicleWithContainerForSpawning replaces it for dump trucks.
        targetBlockDroppingPoint = curVehicleUsingMachine.transform;
        SetUpVehicleWithContainerForSpawning();
        if (currentSpawningData != null)
        {
            // The effects are stopped before the new material is set and then started again, so
            // they pick up this trigger's material.
            machineVisualEffects.StopPlayingEffects();
            machineVisualEffects.SetTargetBlockMaterial(currentSpawningData.BlockMaterial);
            machineVisualEffects.StartPlayingEffects();
            PlaySounds();
        }

        currentState = MachineState.Occupied;
    }

    private void SetUpVehicleWithContainerForSpawning()
    {
        if (dumpTruck != null)
        {
            targetBlockDroppingPoint = dumpTruck.MachineTargetDroppingPoint;
            dumpTruck.ToggleContainerFillingMode(true);
            // When the container fills, the machine treats it as the vehicle leaving.
            dumpTruck.BlockContainer.OnContainerFull += OnVehicleContainerFull;
        }
    }

    private void OnVehicleContainerFull()
    {
        ClearVehicleContainerReferences();
        // Stops this spot listening before the exit path runs, which clears the vehicle and the
        // truck.
        currentSpawningData.ListenForVehicles(false);
        OnVehicleExited(currentSpawningData, curVehicleUsingMachine);
    }

    protected void OnVisualEffectsStarted()
    {
        // During the idle demo, blocks come from NeedBlockForSpawning instead, one at a time.
        if (currentState != MachineState.Idling)
        {
            SpawnBlocksOnPath(currentSpawningData.BlockMaterial, true);
        }
    }

    protected virtual void SetUpSpawnPath()
    {
        pathPoints = new Vector3[spawnPath.Length];

        for(int i = 0; i < spawnPath.Length; i ++)
        {
            pathPoints[i] = spawnPath[i].localPosition;
        }
    }

    protected void SpawnBlocksOnPath(TkBlockMaterial blockMaterial, bool continuosSpawning)
    {
        TkBuildingBlocksBase block = SpawnTargetBlockForPath(blockMaterial);
        
        if (block != null)
        {
            // The block is tracked until its path ends, and that tracking is what holds back a
            // waiting vehicle.
            blocksOnPath.Add(block);
            block.ObjectPhysicHelper.ModifyBlockRigidbody(false, true, RigidbodyConstraints.FreezeRotation);
            // Parenting the block to the spawn point makes the local path follow the spawner as it
            // slides.
            block.transform.parent = blockSpawnPoint.transform;
            // OnComplete hands the block on normally. OnKill runs the same release with
            // tweenKilled set, so a killed tween still returns its block to physics without
            // raising the finished event or sending it on.
            Tween blockTween = block.transform.DOLocalPath(pathPoints, blockPathOutOfMachineSpeed, PathType.Linear, PathMode.Full3D)
                                   .SetEase(blockPathEase)
                                   .SetLookAt(1.0f)
                                   .OnComplete(() =>
                                   {
                                       OnBlockPathComplete(block);
                                   })
                                   .OnKill(() =>
                                   {
                                       OnBlockPathComplete(block, true);
                                   });

            blockSequence.Append(blockTween);

            if (continuosSpawning)
            {
                // The chain reschedules itself. It ends when StopSpawnNextBlockEnumerator cancels
                // it or when a spawn returns no block.
                spawnNextBlock = InvokeHelper.Invoke(() =>
                {
                    SpawnBlocksOnPath(blockMaterial, true);
                }, spawnNextBlockDelay);
            }
        }
    }

    protected virtual TkBuildingBlocksBase SpawnTargetBlockForPath(TkBlockMaterial blockMaterial)
    {
        // The base machine spawns square blocks at the spawn point, and subclasses may override
        // this choice.
        return SpawnBlock(blockMaterial, TkBlockShape.SQUARE, blockSpawnPoint.position);
    }

    protected TkBuildingBlocksBase SpawnBlock(TkBlockMaterial material, TkBlockShape shape, Vector3 position)
    {
        TkBuildingBlocksBase block = null;

        // The block is spawned in black. If the spawn fails, block stays null, which callers check
        // before using it.
        TkEnvironmentManager.Instance.BuildingBlocksManager.TrySpawnBlock(machineBlockType, material, shape, Color.black, position, out block);

        if (block != null)
        {
            block.BlockTransformHelper.ScaleToHalfSize(0.0f);
            block.BlockSoundHelper.SetupEvents();
        }

        return block;
    }

    private void OnBlockPathComplete(TkBuildingBlocksBase block, bool tweenKilled = false)
    {
        // The block is detached from the spawner and its rigidbody settings are reset for free
        // physics.
        block.transform.parent = null;
        block.ObjectPhysicHelper.ModifyBlockRigidbody(true, false, RigidbodyConstraints.None);

        if (blocksOnPath.Contains(block))
        {
            blocksOnPath.Remove(block);
        }

        // Killed tweens do not raise this event; the visual effects count raised events to pace
        // the idle demo.
        if (OnBlockFinishedPath != null && !tweenKilled)
        {
            OnBlockFinishedPath();
        }

        // While a vehicle is being served, each block that arrives is passed on towards that
        // vehicle.
        if (!tweenKilled && currentState == MachineState.Occupied && currentState != MachineState.WaitingToStartSpawning)
        {
            MoveBlockTowardsVehicle(block);
        }
        else if (currentState == MachineState.WaitingToStartSpawning && blocksOnPath.Count == 0)
        {
            ReadyMachineForSpawning();
        }
        else if(currentState != MachineState.Occupied && currentState != MachineState.Idling && blocksOnPath.Count == 0)
        {
            StopSounds();
            machineVisualEffects.StopPlayingEffects();
        }
    }

    private void MoveBlockTowardsVehicle(TkBuildingBlocksBase block)
    {
        if (curVehicleUsingMachine != null)
        {
            // Uses the conveyor end marker if one is set, and otherwise the last point of the
            // path.
            Vector3 endPoint = referenceConveryorEndPoint != null ? referenceConveryorEndPoint.position : spawnPath[spawnPath.Length - 1].position;
            Vector3 targetMoveEndPoint = targetBlockDroppingPoint.position;
            // Keeps the block's current height so that the block moves only horizontally.
            targetMoveEndPoint.y = block.transform.position.y;

            Vector3 dir = (endPoint - targetMoveEndPoint).normalized;
            // The block is moved only when the end point lies further along +z than the drop
            // point. For example, an end at z 10 and a drop at z 4 qualifies; otherwise the block
            // stays where its path ended.
            if (dir.z > 0)
            {
                float distance = Vector3.Distance(endPoint, targetMoveEndPoint);
                float blockMoveDuration = distance * blockDropSpeedModifier;
                blockMoveDuration = blockMoveDuration < minBlockDropSpeed ? minBlockDropSpeed : blockMoveDuration;

                Tween blockTween = block.transform.DOMove(targetMoveEndPoint, blockMoveDuration).SetEase(blockMoveTowardsVehicleEase);
                blockSequence.Append(blockTween);
            }
        }
    }

    private void StopMachine()
    {
        // The state becomes None first, so blocks that finish later take the stop branch in
        // OnBlockPathComplete.
        currentState = MachineState.None;
        StopSpawnNextBlockEnumerator();

        machineSoundHelper.PlaySound("sfx_machine_off", transform.position);

        // If blocks are still on the path, the last one to finish stops the effects instead.
        if (blocksOnPath.Count == 0)
        {
            machineVisualEffects.StopPlayingEffects();
        }
    }

    private void StopSpawnNextBlockEnumerator()
    {
        if(spawnNextBlock != null)
        {
            InvokeHelper.CancelInvoke(spawnNextBlock);
        }
    }

    private void ClearVehicleContainerReferences()
    {
        if(dumpTruck != null)
        {
            dumpTruck.BlockContainer.OnContainerFull -= OnVehicleContainerFull;
            dumpTruck = null;
        }
    }

    protected virtual void PlaySounds()
    {
        // Stops any sounds already playing first, so that a restart does not layer a second set.
        StopSounds();
        hummingSoundId = machineSoundHelper.PlaySound("sfx_machine_block_hum", transform.position);
        slideSoundID = machineSoundHelper.PlaySound("sfx_machine_block_slide", transform.position);
        lightSoundID = machineSoundHelper.PlaySound("sfx_light_wall_on", transform.position);
    }

    protected void StopSounds()
    {
        machineSoundHelper.StopSound(hummingSoundId);
        machineSoundHelper.StopSound(slideSoundID);
        machineSoundHelper.StopSound(lightSoundID);
    }

    protected override void OnActiveVehicleNearby()
    {
        // The idle demo starts only when the machine is free and its cooldown has ended.
        if(canPlayIdle && currentState == MachineState.None)
        {
            currentState = MachineState.Idling;
            machineVisualEffects.PlayIdleAnimation();
        }
    }

    protected override void OnActiveVehicleExitTrigger()
    {
        StopIdleAnimation();
    }

    private void StopIdleAnimation()
    {
        if(currentState == MachineState.Idling)
        {
            ToggleCanIdle(false);
            machineVisualEffects.StopIdleAnimation();
            currentState = MachineState.None;

            // Idle is allowed again after idleAnimationReset seconds.
            idleAnimationResetEnumerator = InvokeHelper.Invoke(() =>
            {
                ToggleCanIdle(true);
            }, idleAnimationReset);
        }
    }

    private void ToggleCanIdle(bool on)
    {
        canPlayIdle = on;
    }

    private void SpawnBlockForIdleAnimation(TkBlockMaterial targetMat)
    {
        // Sends a single block with no chain, because the visual effects request each demo block
        // one at a time.
        SpawnBlocksOnPath(targetMat, false);
    }
}
