/*
 * Runs the roof machine's repeating show. Each cycle crossfades the machine animation and then,
 * after two separate delays, plays a stomp sound and brings out a roof model that matches the
 * target material. The roof is tweened from its spawn point to an inner point while the inner
 * glass belt runs. When that tween completes, or straight away if no roof matches, the roof is
 * hidden and reset, and the next cycle starts. The loop continues until StopPlayingEffects cancels
 * the pending calls and the tween, shows a puff where any roof in flight is, and halts the inner
 * belt.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class TkRoofSpawningMachineVisualEffects : TkSpawningMachineVisualEffects
{
    //==========================================================================================
    // OUTLETS
    //==========================================================================================

    [SerializeField] private TkConveyorBelt innerGlassConveryorBelt = null;
    /// <summary>
    /// GetTargetDisplayRoof searches this array by material, and the first entry whose material
    /// matches is the one used.
    /// </summary>
    [SerializeField] private RoofModel[] roofModels = null;
    [SerializeField] private Animation machineAnimation = null;
    /// <summary>
    /// A roof is placed back here whenever it is hidden, so every cycle starts its move from the
    /// same point.
    /// </summary>
    [SerializeField] private Transform displayRoofSpawnPos = null;
    [SerializeField] private Transform displayRoofMovePos = null;

    //==========================================================================================
    // VARAIABLES
    //==========================================================================================

    [SerializeField] private float spawnDisplayRoofDelay = 0.7f;
    /// <summary>
    /// Both delays are timed from the same PlayMachineAnimation call. With the defaults, the stomp
    /// plays at 0.2 s and the roof appears at 0.7 s.
    /// </summary>
    [SerializeField] private float stompSoundDelay = 0.2f;
    [SerializeField] private float displayRoofMoveDuration = 0.7f;
    
    //==========================================================================================
    // PRIVATE FIELDS
    //==========================================================================================

    private IEnumerator showDisplayRoof;
    /// <summary>
    /// These hold the pending InvokeHelper calls so that CancelEnumeratorsAndTweens can stop them
    /// before they fire.
    /// </summary>
    private IEnumerator playStompSound;
    /// <summary>
    /// Holds the roof currently on show, or null between cycles; both reset paths check it before
    /// touching a roof.
    /// </summary>
    private GameObject displayRoof;
    private Tween displayRoofTween;
    private int stompSoundId = -1;
    /// <summary>
    /// This is a default that Initialise replaces with the assigned clip's name, which requires
    /// machineAnimation to be set by then.
    /// </summary>
    private string downAndUpAnimation = "DownAndUp";

    public override void Initialise(TkSoundHelper soundHelper = null)
    {
        base.Initialise(soundHelper);

        innerGlassConveryorBelt.Initialise(soundHelper);
        downAndUpAnimation = machineAnimation.clip.name;
    }

    private void OnDestroy()
    {
        // Cancels any delayed calls still pending so they cannot run against a destroyed object.
        CancelEnumeratorsAndTweens();
    }

    public override void StartPlayingEffects()
    {
        base.StartPlayingEffects();

        PlayMachineAnimation();
    }

    /// <summary>
    /// This starts one cycle. It is called from StartPlayingEffects and again from
    /// OnBlockMovedInsideMachine, and that second call is what makes the show loop.
    /// </summary>
    private void PlayMachineAnimation()
    {
        if(machineAnimation != null)
        {
            machineAnimation.CrossFade(downAndUpAnimation, 0.25f);
        }

        // Each cycle overwrites both handles, so only the latest pending calls can be cancelled.
        showDisplayRoof = InvokeHelper.Invoke(() =>
        {
            SpawnDisplayRoof();
        }, spawnDisplayRoofDelay);

        playStompSound = InvokeHelper.Invoke(() =>
        {
            PlayStompSound();
        }, stompSoundDelay);
    }

    private void SpawnDisplayRoof()
    {
        // Kills any earlier move so that two tweens never drive the same roof.
        TkUtils.KillTween(displayRoofTween);

        displayRoof = GetTargetDisplayRoof();

        if(displayRoof != null)
        {
            displayRoof.SetActive(true);
            
            innerGlassConveryorBelt.MoveConveyorBelt();
            displayRoofTween = displayRoof.transform.DOMove(displayRoofMovePos.position, displayRoofMoveDuration)
                                    .OnComplete(() => 
                                    { 
                                        OnBlockMovedInsideMachine();
                                    });
        }
        else
        {
            // When no roof matches the material, the move is skipped but the cycle still restarts,
            // so the animation and the stomp keep repeating.
            OnBlockMovedInsideMachine();
        }
    }

    private void PlayStompSound()
    {
        stompSoundId = effectsSoundHelper.PlaySound("sfx_machine_stomp", transform.position);
    }

    private void OnBlockMovedInsideMachine()
    {
        if (displayRoof != null)
        {
            displayRoof.SetActive(false);
            displayRoof.transform.position = displayRoofSpawnPos.position;
            displayRoof = null;
        }

        PlayMachineAnimation();
    }

    public override void StopPlayingEffects()
    {
        base.StopPlayingEffects();

        // Cancelling first stops a pending callback from showing or moving a roof after the reset
        // below.
        CancelEnumeratorsAndTweens();
        
        if(displayRoof != null)
        {
            // Shows the puff at the roof's current position along its move, before the roof is
            // hidden.
            TkEnvironmentManager.Instance.ShowParticleAt(TkParticleEnum.General_Poof, displayRoof.transform.position, 1, 1);
            displayRoof.SetActive(false);
            displayRoof.transform.position = displayRoofSpawnPos.position;
            displayRoof = null;
        }

        innerGlassConveryorBelt.StopConveyorBelt();
    }

    private void CancelEnumeratorsAndTweens()
    {
        TkUtils.KillTween(displayRoofTween);
        TkUtils.CancelInvokeHelperEnumerator(showDisplayRoof);
        TkUtils.CancelInvokeHelperEnumerator(playStompSound);
    }

    private GameObject GetTargetDisplayRoof()
    {
        GameObject roofObject = null;

        for(int i = 0; i < roofModels.Length; i++)
        {
            if(roofModels[i].roofMaterial == targetMaterial)
            {
                // The integer Random.Range excludes its maximum, so with three roof objects the
                // index is 0, 1 or 2.
                int randIndex = Random.Range(0, roofModels[i].roofObjects.Length);
                roofObject = roofModels[i].roofObjects[randIndex];
                break;
            }
        }

        return roofObject;
    }

    /// <summary>
    /// Pairs one material with its candidate roof objects and is edited in the inspector.
    /// </summary>
    [System.Serializable]
    private class RoofModel
    {
        public TkBlockMaterial roofMaterial;
        public GameObject[] roofObjects;
    }
}
