/*
 * Starts the regular game. It defers activating the starting vehicle and moving in the UI until
 * the loader's out-animation has ended. It rebuilds the house from saved grid data, or builds the
 * prebuilt house when nothing loads, and then starts the stage at the current index. The rebuild
 * spawns the saved blocks level by level and skips tiles already covered by a combined roof that
 * spans several tiles.
 */
using UnityEngine;
using System.Collections.Generic;

public class TkNormalGameFlowController : TkGameFlowController
{
	[SerializeField] private TkPrebuiltHouseController prebuiltHouseController		= null;
	[SerializeField] private TkVehicleType startingVehicle;
	private List <TkTileIndex> ignoredTileIndexList									= new List <TkTileIndex> ();

	public void SetUpAndStartNormalGameFlow ()
	{
		if (ZenvoRix.Loader.IsLoading ())
		{
			ZenvoRix.Loader.OnLoadAnimationOutComplete += Loader_OnLoadAnimationOutComplete;
		}
		else
		{
			// When nothing is loading, the completion handler runs at once with no loader.
			Loader_OnLoadAnimationOutComplete (null);
		}

		GridTileData[] gridTileData;
		if (TkDataManager.Instance.LoadData (out gridTileData))
		{
			BuildLoadedHouse (gridTileData);
		}
		else
		{
			TkEnvironmentManager.Instance.BuildingBlocksManager.DecorationManager.SetupEvents ();
			prebuiltHouseController.BuildPrebuiltHouseForDevice ();
		}
		StartNextState ();
    }

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		// Covers destruction before the load animation has finished, while the handler is still
		// subscribed to the static event.
		ZenvoRix.Loader.OnLoadAnimationOutComplete -= Loader_OnLoadAnimationOutComplete;
	}

	private void Loader_OnLoadAnimationOutComplete (ZenvoRix.Loader loader)
	{
		// Unsubscribes itself so that it runs only once per setup.
		ZenvoRix.Loader.OnLoadAnimationOutComplete -= Loader_OnLoadAnimationOutComplete;
		TkVehicle vehicle = TkVehiclesManager.Instance.GetVehicleOnMap (startingVehicle);
		if (vehicle != null)
		{
			vehicle.TrySetVehicleActive ();
		}
		TkUIManager.Instance.MoveInUI ();
	}

	private void BuildLoadedHouse (GridTileData [] gridTileData)
	{
		if (gridTileData != null)
		{
			TkBuildingBlocksBase block = null;
			// Levels form the outer loop, so every tile's lowest block spawns before any block
			// above it. For example, with tiles holding 3 and 1 blocks, level 0 spawns on both
			// tiles, then levels 1 and 2 spawn on the first tile only.
			for (int i = 0; i < TkEnvironmentManager.Instance.BuildingBlocksManager.BuildingLevelLimit; i++) 
			{
				for (int j = 0; j < gridTileData.Length; j++) 
				{
					GridTileData data = gridTileData [j];
					var blocksInTile = data.blocksInTile.ToArray ();
					if (blocksInTile.Length > i)
					{
						if (blocksInTile [i].blockType == TkBlockType.ROOF_COMBINED)
						{
							// A combined roof is stored on each tile it covers. The first of those
							// tiles spawns the roof and lists all its tiles, so the others are
							// skipped. A roof over tiles A and B is spawned at A and ignored at B.
							if (!ExistInIgnoreList (data.indexOnGrid))
							{
								TryLoadCombinedBlock (blocksInTile [i], out block);
							}
						}
						else
						{
							TryLoadNormalBlock (blocksInTile [i], out block);
						}
					}
				}
			}

			if (TkDataManager.Instance != null && TkGridManager.TileList != null)
			{
				// Writes the rebuilt grid's tiles back through the data manager.
				TkDataManager.Instance.SaveData (TkGridManager.TileList.ToArray ());
			}
		}
		TkEnvironmentManager.Instance.BuildingBlocksManager.DecorationManager.SetupEvents ();
		// Cleared so that a later rebuild does not inherit skipped tiles.
		ignoredTileIndexList.Clear ();
	}

	private bool TryLoadNormalBlock (GridBlockData data, out TkBuildingBlocksBase block)
	{
		block = null;
		if (TkEnvironmentManager.Instance.BuildingBlocksManager.TrySpawnBlock (data.blockType, 
			data.blockMaterial, data.blockShape, data.blockColor, data.blockPosition, out block))
		{
			// Builds the spawned block with false, then restores its saved decoration type and
			// direction and wires up its sound events.
			block.BuildBlocks (false);
			block.BlockDecorationHelper.ResetDecorationFromSaveData (data.decorationData.decorationType, data.decorationData.decorationDirection);
			block.BlockSoundHelper.SetupEvents ();
		}
		return block != null;
	}

	private bool TryLoadCombinedBlock (GridBlockData data, out TkBuildingBlocksBase block)
	{
		block = null;
		if (TryLoadNormalBlock (data, out block))
		{
			TkBuildingBlockCombinedRoof combinedBlock = block as TkBuildingBlockCombinedRoof;
			for (int i = 0; i < combinedBlock.OccupiedTileList.Count; i++) 
			{
				ignoredTileIndexList.Add (combinedBlock.OccupiedTileList [i].Index);
			}
		}
		return block != null;
	}

	private bool ExistInIgnoreList (TkTileIndex tileIndex)
	{
		bool result = false;
		// A linear search; an empty list gives false.
		for (int i = 0; i < ignoredTileIndexList.Count; i++)
		{
			if (ignoredTileIndexList[i] == tileIndex)
			{
				result = true;
				break;
			}
			else
			{
				result = false;
			}
		}
		return result;
	}
}
