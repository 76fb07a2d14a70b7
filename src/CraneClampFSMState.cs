/*
 * Defines four states for the crane clamp's state machine. Each state keeps the clamp helper it
 * was given and sets a fixed stateID from 1 to 4. On entry, every state hides the block grid under
 * the clamp's current hit collider and the highlight on its current tile, so no marker from the
 * previous state stays visible. The two states without a block probe the scene on each Execute:
 * they raycast straight down from the clamp and pass any hit to TrySwitchToNewBuildingBlock, or
 * hide the grid when nothing is hit. The in-grid-with-block state asks the clamp to check for a
 * new grid tile instead.
 */
using UnityEngine;

public class TkFSMStateCraneClamp_InGridWithBlock : TkFSMState
{
	private TkCraneClampHelper clamp;

	public TkFSMStateCraneClamp_InGridWithBlock(TkCraneClampHelper clamp)
	{
		stateID = 1;
		this.clamp = clamp;
	}

	public override void DoBeforeEntering<T>(T tObject)
	{
		clamp.ToggleBlockGrid(clamp.CurrentHitCollider, false);
		clamp.ToggleTile(clamp.CurrentHitTile, false);
	}

	public override void Execute()
	{
		clamp.HasOnNewGridTileInGridArea();
	}

	public override void DoBeforeLeaving()
	{
	}
}
public class TkFSMStateCraneClamp_InGridWithoutBlock : TkFSMState
{
	private TkCraneClampHelper clamp;

	public TkFSMStateCraneClamp_InGridWithoutBlock(TkCraneClampHelper clamp)
	{
		stateID = 2;
		this.clamp = clamp;
	}

	public override void DoBeforeEntering<T>(T tObject)
	{
		clamp.ToggleBlockGrid(clamp.CurrentHitCollider, false);
		clamp.ToggleTile(clamp.CurrentHitTile, false);
	}

	public override void Execute()
	{
		RaycastHit hitInfo;
		// The ray reaches 1000 units below the clamp. The enum value is cast straight to the
		// layer-mask argument, so TKLayer.RaycastCollider is treated as a bit mask, not a layer
		// index.
		if (Physics.Raycast(clamp.transform.position, -Vector3.up, out hitInfo, 1000f, (int)TKLayer.RaycastCollider))
		{
			clamp.TrySwitchToNewBuildingBlock(hitInfo);
		}
		else
		{
			clamp.ToggleBlockGrid(clamp.CurrentHitCollider, false);
		}
	}

	public override void DoBeforeLeaving()
	{
	}
}
public class TkFSMStateCraneClamp_OutGridWithBlock : TkFSMState
{
	private TkCraneClampHelper clamp;

	public TkFSMStateCraneClamp_OutGridWithBlock(TkCraneClampHelper clamp)
	{
		stateID = 3;
		this.clamp = clamp;
	}

	public override void DoBeforeEntering<T>(T tObject)
	{
		clamp.ToggleBlockGrid(clamp.CurrentHitCollider, false);
		clamp.ToggleTile(clamp.CurrentHitTile, false);
	}

	/// <summary>
	/// Nothing is polled while the clamp is out of the grid holding a block.
	/// </summary>
	public override void Execute()
	{
	}

	public override void DoBeforeLeaving()
	{
	}
}
public class TkFSMStateCraneClamp_OutGridWithoutBlock : TkFSMState
{
	private TkCraneClampHelper clamp;

	public TkFSMStateCraneClamp_OutGridWithoutBlock(TkCraneClampHelper clamp)
	{
		stateID = 4;
		this.clamp = clamp;
	}

	public override void DoBeforeEntering<T>(T tObject)
	{
		clamp.ToggleBlockGrid(clamp.CurrentHitCollider, false);
		clamp.ToggleTile(clamp.CurrentHitTile, false);
	}

	public override void Execute()
	{
		RaycastHit hitInfo;
		if (Physics.Raycast(clamp.transform.position, -Vector3.up, out hitInfo, 1000f, (int)TKLayer.RaycastCollider))
		{
			clamp.TrySwitchToNewBuildingBlock(hitInfo);
		}
		else
		{
			clamp.ToggleBlockGrid(clamp.CurrentHitCollider, false);
		}
	}

	public override void DoBeforeLeaving()
	{
	}
}
