/*
 * Models a row and line index and a grid cell that holds a stack of blocks. Adding a block skips
 * ones already present, moves the block to the Default layer, and makes every stacked block
 * pushable when the new one is a wall and unpushable otherwise. It then raises the tile's event
 * and the grid-wide one, and subscribes to the block's destroy action so that destruction removes
 * it. Removing makes the remaining blocks pushable and moves the block to IgnoreCaptureCamera
 * unless told not to. It then raises the same events and unregisters the block from its neighbours
 * and the destroy action.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class TkTileIndex
{
	public int Row;
	public int Line;

	public TkTileIndex(){}

	public TkTileIndex(int row, int line)
	{
		Row = row;
		Line = line;
	}

	public static bool operator == (TkTileIndex ti1, TkTileIndex ti2)
	{
		// Compares Row and Line only, and both operands must be non-null.
		return ti1.Row == ti2.Row && ti1.Line == ti2.Line;
	}

	public static bool operator != (TkTileIndex ti1, TkTileIndex ti2)
	{
		return ti1.Row != ti2.Row || ti1.Line != ti2.Line;
	}
}

[Serializable]
public class TkTile
{
	public System.Action<TkBuildingBlocksBase, bool> OnBlockAddedAction;
	public System.Action OnBlockRemovedAction;

	// visible
	public TkTileIndex Index;
	public Vector3 Position;
	public TkBaseTile BaseTile;

	// invisible
	public List<TkBuildingBlocksBase> AttachBlockList;
	//------------------------------------------------
	public void AddBuldingBlock(TkBuildingBlocksBase block, bool isSavable)
	{
		if (!AttachBlockList.Contains(block))
		{
			AttachBlockList.Add(block);
			block.BlockRenderHelper.ResetAllMeshesLayer(TKLayer.Default);
			//-------------
			if (block.BlockType == TkBlockType.WALL)
			{
				ToggleBuildingBlocksPushable(true);
			}
			else
			{
				ToggleBuildingBlocksPushable(false);
			}
			//-------------
			if (OnBlockAddedAction != null)
			{
				// The block is already in the list when this fires, so listeners such as the
				// grid's counter see the new stack.
				this.OnBlockAddedAction(block, isSavable);
			}
			//-------------
			if (TkGridManager.OnBuildingChangedAction != null)
			{
				TkGridManager.OnBuildingChangedAction(block.DestrutibleBlockHelper.IsReadyToDestroy);
			}
			//----------
			block.DestrutibleBlockHelper.OnBlockDestroyAction += RemoveBuldingBlock;
		}
	}

	public void RemoveBuldingBlock(TkBuildingBlocksBase block, bool changeMeshLayer = true)
	{
		if (block != null && AttachBlockList.Contains(block))
		{
			AttachBlockList.Remove(block);
			ToggleBuildingBlocksPushable(true);
			if (changeMeshLayer)
			{
				block.BlockRenderHelper.ResetAllMeshesLayer(TKLayer.IgnoreCaptureCamera);
			}
			//-------------
			if (OnBlockRemovedAction != null)
			{
				this.OnBlockRemovedAction();
			}
			//-------------
			if (TkGridManager.OnBuildingChangedAction != null)
			{
				TkGridManager.OnBuildingChangedAction(block.DestrutibleBlockHelper.IsReadyToDestroy);
			}
			//----------
			block.DestrutibleBlockHelper.DeregisterFromNeighbours();
			block.DestrutibleBlockHelper.OnBlockDestroyAction -= RemoveBuldingBlock;
		}
	}

	public void ToggleBuildingBlocksPushable(bool on)
	{
		for (int i = 0; i < AttachBlockList.Count; i++)
		{
			AttachBlockList[i].BlockTransformHelper.IsPushable = on;
		}
	}
}
