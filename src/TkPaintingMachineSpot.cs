/*
 * Tracks the blocks inside one painting spot through trigger events on the block-trigger layer,
 * and tells the machine when the spot is ready and when it empties. Decoration blocks make the
 * spot ready at once. Other blocks count only once interaction is enabled, and each entry or exit
 * restarts a countdown of paintingStartDelay seconds. When the machine calls
 * GetReadyToChangeBlockColor, every listed block takes paintColor after changeBlockColorDelay, and
 * the list is then cleared. Initialise must run before any trigger fires, because it creates the
 * block list and fetches the collider.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TkPaintingMachineSpot : MonoBehaviour
{
	public Action<TkPaintingMachineSpot> ReadyForPainting;
	public Action<TkPaintingMachineSpot> OnSpotEmptied;

	public string PaintingAnimationName
	{
		get { return paintingMachineAnimationName; }
	}
	public TkParticleEnum[] SprayParticlesToPlay
	{
		// Returns a copy, so callers cannot change the serialized array.
		get { return (TkParticleEnum[]) sprayParticlesToPlay.Clone(); }
	}

	[SerializeField]
	private string paintingMachineAnimationName = "Spray Left01";
	[SerializeField]
	private float changeBlockColorDelay = 1.0f;
	[SerializeField]
	private Color paintColor;
	[SerializeField]
	private TkParticleEnum[] sprayParticlesToPlay;
	private List<TkBuildingBlocksBase> blocksInSpot;
	private IEnumerator countdownEnumerator = null;
	private IEnumerator changeBlockColor = null;
	private float paintingStartDelay = 2.0f;
	private bool interactionEnabled = false;
	private Collider spotCollider;

	public void Initialise(float paintingDelay)
	{
		paintingStartDelay = paintingDelay;
		blocksInSpot = new List<TkBuildingBlocksBase>();
		spotCollider = GetComponent<Collider>();
	}

	private void OnDestroy()
	{
		StopCountdown();
		if (changeBlockColor != null)
			InvokeHelper.CancelInvoke(changeBlockColor);
	}

	public void SetInteractionEnabled(bool on)
	{
		interactionEnabled = on;
		if (on)
		{
			// Toggling the collider lets trigger-enter events fire again for blocks already
			// overlapping it, so blocks placed before unlocking get counted.
			spotCollider.enabled = false;
			spotCollider.enabled = true;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		// Compares the object's layer bit with the TKLayer value, so BlockTriggerCol must be
		// exactly one layer's bit.
		if ((1 << other.gameObject.layer) == (int) TKLayer.BlockTriggerCol)
		{
			TkBuildingBlocksBase block = other.GetComponentInParent<TkBuildingBlocksBase>();
			if (block != null)
			{
				if (block is TkDecorationBlock)
				{
					if (!blocksInSpot.Contains(block))
						blocksInSpot.Add(block);
					SendReadyForPaintingDelay();
				}
				else if (interactionEnabled)
				{
					if (!blocksInSpot.Contains(block))
						blocksInSpot.Add(block);
					// The countdown runs from the latest entry. Example: with a 2-second delay and
					// two entries 1 second apart, the spot reports ready 3 seconds after the first
					// entry.
					StopCountdown();
					StartCountdown();
				}
			}
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if ((1 << other.gameObject.layer) == (int) TKLayer.BlockTriggerCol)
		{
			TkBuildingBlocksBase block = other.GetComponentInParent<TkBuildingBlocksBase>();
			if (block != null)
			{
				// Only listed blocks count here, so a block that entered before unlocking changes
				// nothing when it leaves.
				if (blocksInSpot.Contains(block))
				{
					blocksInSpot.Remove(block);
					StopCountdown();
					if (blocksInSpot.Count == 0)
					{
						if (OnSpotEmptied != null)
							OnSpotEmptied(this);
					}
					else
					{
						// Any remaining blocks restart the full countdown.
						StartCountdown();
					}
				}
			}
		}
	}

	public Color PaintColor()
	{
		return paintColor;
	}

	public void GetReadyToChangeBlockColor()
	{
		changeBlockColor = InvokeHelper.Invoke(() => PaintBlocksInSpot(), changeBlockColorDelay);
	}

	private void PaintBlocksInSpot()
	{
		foreach (TkBuildingBlocksBase block in blocksInSpot)
		{
			block.BlockRenderHelper.SetBlockColour(paintColor);
		}

		// After painting, the list is empty, and blocks still inside are not counted until they
		// enter again.
		blocksInSpot.Clear();
	}

	private void SendReadyForPaintingDelay()
	{
		if (ReadyForPainting != null)
			ReadyForPainting(this);
	}

	#region Countdown

	private void StartCountdown()
	{
		countdownEnumerator = InvokeHelper.Invoke(() => SendReadyForPaintingDelay(), paintingStartDelay);
	}

	private void StopCountdown()
	{
		if (countdownEnumerator != null)
		{
			InvokeHelper.CancelInvoke(countdownEnumerator);
			countdownEnumerator = null;
		}
	}

	#endregion
}
