/*
 * Shows the grid's hint particles through the inherited particle player, and does nothing while
 * inactive, which is how Initialise leaves it. The ghost-building hint appears when a block is
 * removed and the grid is below its minimum count. It shows immediately the first time, then after
 * delayShowGhostTime seconds on later removals, and it stops once the minimum is reached.
 */
using UnityEngine;
using System.Collections;

public class TkGridParticleHelper : TkParticlePlayer
{
	private bool isActived;
	private int shownTimes;

	private ParticleSystem ghostParticleSystem;
	private IEnumerator delayShowGhostEnumerator;

	[SerializeField]
	private float delayShowGhostTime = 20;

	// ------------------------
	public override void Initialise()
	{
		base.Initialise();
		shownTimes = 0;
		ToggleGridParticleHelper(false);
	}
	// ------------------------
	public void ToggleGridParticleHelper(bool on)
	{
		isActived = on;
	}
	// ------
	public void ShowConstructionHint()
	{
		if (isActived)
		{
			Play(TkParticleEnum.BuildingArea_Arrow);
			Play(TkParticleEnum.BuildingArea_Glow, scale: Vector3.one);
		}
	}

	public void HideConstructionHint()
	{
		if (isActived)
		{
			Stop(TkParticleEnum.BuildingArea_Arrow, true);
			Stop(TkParticleEnum.BuildingArea_Glow, true);
		}
	}
	// ------
	public void ShowGhostBuildingtHint()
	{
		if (isActived && !TkGridManager.HasEnoughBlockOnGrid() && !IsPlayingGhostbuildingParticle())
		{
			if (hasPlayedOnce())
			{
				// Cancelling first leaves at most one delayed show pending.
				InvokeHelper.CancelInvoke(delayShowGhostEnumerator);
				delayShowGhostEnumerator = InvokeHelper.Invoke(PlayGhostBuildingParticle, delayShowGhostTime);
			}
			else
			{
				PlayGhostBuildingParticle();
			}
			shownTimes++;
		}
	}

	public void HideGhostHint()
	{
		if (isActived && TkGridManager.HasEnoughBlockOnGrid())
		{
			InvokeHelper.CancelInvoke(delayShowGhostEnumerator);
			Stop(TkParticleEnum.BuildingArea_GhostBuilding, true);
		}
	}
	// ---------------------------
	private void OnDestroy()
	{
		InvokeHelper.CancelInvoke(delayShowGhostEnumerator);
	}
	// ----------------
	private bool hasPlayedOnce()
	{
		bool result = false;
		if (shownTimes >= 1)
		{
			// Pinning the counter at 1 keeps it from growing, since only whether it has reached 1
			// matters.
			shownTimes = 1;
			result = true;
		}
		return result;
	}

	private void PlayGhostBuildingParticle()
	{
		Play(TkParticleEnum.BuildingArea_GhostBuilding);
	}

	private bool IsPlayingGhostbuildingParticle()
	{
		bool result = false;
		if (ghostParticleSystem == null)
		{
			// The ghost particle system is looked up once and cached for later checks.
			ghostParticleSystem = GetParticleObject(TkParticleEnum.BuildingArea_GhostBuilding);
		}
		result = ghostParticleSystem.isPlaying;
		return result;
	}
}
