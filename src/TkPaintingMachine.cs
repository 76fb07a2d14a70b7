/*
 * Runs the painting machine's queue. Spots report a block as ready, are queued in arrival order
 * and are painted one at a time. For the front spot, StartPaintingSequence sets up the colour,
 * animation and particles. The visual effects then signal ready, either after a colour spin or at
 * once when the colour is unchanged. PaintNextSpot plays the spray and schedules the block
 * recolouring, and OnPaintingFinished removes the spot and moves on to the next one. When a
 * vehicle comes near and nothing is being painted, an idle animation loop runs. Spots accept
 * non-decoration blocks only after the IAP object unlocks.
 */
using UnityEngine;

[RequireComponent(typeof(TkPaintingMachineVisualEffects))]
public class TkPaintingMachine : TkMachine
{
	[SerializeField]
	private TkPaintingMachineSpot[] paintingSpots;
	[SerializeField]
	private TkPaintingMachineSoundHelper soundHelper;
	[SerializeField]
	private float minBlockInSpotTime = 2.0f;

	private TkPaintingMachineVisualEffects visualEffects;

	/// <summary>
	/// Spots waiting to be painted. Index 0 is the spot currently being set up or painted, and it
	/// leaves the list only in OnPaintingFinished.
	/// </summary>
	private System.Collections.Generic.List<TkPaintingMachineSpot> spotsToPaint = new System.Collections.Generic.List<TkPaintingMachineSpot>();
	private TkPaintingMachineSpot currentSpotBeingPainted;
	private TkIAPObject iapObject;
	private bool playingIdle;
	private bool waitingToPaint;
	private bool vehicleInArea;

	public override void Initialise()
	{
		base.Initialise();
		soundHelper.Initialise();

		iapObject = GetComponent<TkIAPObject>();
		iapObject.OnUnlock += OnUnlocked;

		visualEffects = GetComponent<TkPaintingMachineVisualEffects>();
		visualEffects.Initialise(soundHelper, paintingSpots);
		visualEffects.OnReadyToPaint += PaintNextSpot;
		visualEffects.OnPaintingAnimationFinished += OnPaintingFinished;
		visualEffects.OnAnimationPhaseCompleted += OnIdleAnimationPhaseCompleted;

		foreach (TkPaintingMachineSpot spot in paintingSpots)
		{
			spot.Initialise(minBlockInSpotTime);
			spot.ReadyForPainting += OnBlockEnteredSpot;
			spot.OnSpotEmptied += OnSpotBecameEmpty;
		}
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		iapObject.OnUnlock -= OnUnlocked;
		visualEffects.OnReadyToPaint -= PaintNextSpot;
		visualEffects.OnPaintingAnimationFinished -= OnPaintingFinished;
		visualEffects.OnAnimationPhaseCompleted -= OnIdleAnimationPhaseCompleted;

		foreach (TkPaintingMachineSpot spot in paintingSpots)
		{
			spot.ReadyForPainting -= OnBlockEnteredSpot;
			spot.OnSpotEmptied -= OnSpotBecameEmpty;
		}
	}

	private void OnUnlocked()
	{
		foreach (TkPaintingMachineSpot spot in paintingSpots)
			spot.SetInteractionEnabled(true);
	}

	private void OnBlockEnteredSpot(TkPaintingMachineSpot spot)
	{
		// A spot that is already being painted is not queued again when its countdown fires again.
		if (currentSpotBeingPainted != spot)
		{
			spotsToPaint.Add(spot);
			if (spotsToPaint.Count == 1)
			{
				// Ends a running idle loop after its current phase so it is not replayed over the painting.
				waitingToPaint = true;
				StartPaintingSequence();
			}
			else
			{
				waitingToPaint = true;
			}
		}
	}

	private void OnSpotBecameEmpty(TkPaintingMachineSpot spot)
	{
		// The front spot is never removed here while it is being painted, so RemoveAt(0) in
		// OnPaintingFinished still removes the right entry.
		if (currentSpotBeingPainted != spot && spotsToPaint.Contains(spot))
		{
			spotsToPaint.Remove(spot);
		}
		if (spotsToPaint.Count == 0)
		{
			waitingToPaint = false;
		}
	}

	private void PaintNextSpot()
	{
		if (spotsToPaint.Count > 0)
		{
			currentSpotBeingPainted = spotsToPaint[0];
			visualEffects.PlayPaintingAnimation();
			currentSpotBeingPainted.GetReadyToChangeBlockColor();
		}
	}

	private void OnPaintingFinished()
	{
		currentSpotBeingPainted = null;
		spotsToPaint.RemoveAt(0);
		if (spotsToPaint.Count > 0)
		{
			StartPaintingSequence();
		}
		else
		{
			soundHelper.StopHumSound();
			waitingToPaint = false;
		}
	}

	private void StartPaintingSequence()
	{
		// Setting currentSpotBeingPainted here, before the spin, already protects the front spot
		// from OnSpotBecameEmpty during set-up.
		currentSpotBeingPainted = spotsToPaint[0];

		if (currentSpotBeingPainted != null)
		{
			// When the colour is unchanged, SetUpEffects raises OnReadyToPaint synchronously.
			// PaintNextSpot therefore runs before StartPlayingEffects and the sounds below.
			visualEffects.SetUpEffects(currentSpotBeingPainted.PaintingAnimationName, currentSpotBeingPainted.PaintColor(), currentSpotBeingPainted.SprayParticlesToPlay);
			visualEffects.StartPlayingEffects();
			soundHelper.PlayMachineOnSound();
			soundHelper.PlayHumSound();
		}
	}

	protected override void OnActiveVehicleNearby()
	{
		vehicleInArea = true;
		// The idle animation starts only between paint jobs.
		if (currentSpotBeingPainted == null)
			visualEffects.PlayIdleAnimation();
	}

	protected override void OnActiveVehicleExitTrigger()
	{
		vehicleInArea = false;
	}

	private void OnIdleAnimationPhaseCompleted()
	{
		// Returning without replaying ends the idle loop. The flag is consumed, so the next phase
		// completion is handled normally.
		if (waitingToPaint)
		{
			waitingToPaint = false;
			return;
		}

		if (vehicleInArea)
			visualEffects.PlayIdleAnimation();
		else
			visualEffects.StopIdleAnimation();
	}
}
