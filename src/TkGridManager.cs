/*
 * Builds a rectangular grid of tiles around a centre transform, with one base tile per cell. It
 * answers static queries that map world positions to tiles, find neighbouring blocks by direction
 * and stack level, and measure stack heights. Initialise must run before any static member is
 * used, since it sets Instance and the shared statics, builds the tables and helpers, and
 * subscribes to every tile's add and remove events. Those events keep a running block count, raise
 * grid-wide events, drive the ghost-building hint and schedule a delayed save. A block's level is
 * its index in its tile's AttachBlockList.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class TkGridManager : MonoBehaviour, ITkMainGameComponent
{
	public static TkGridManager Instance { get; private set; }
	public static List<TkTile> TileList 
	{ 
		// Each read builds a new list, so edits to the result leave the grid unchanged. A write
		// replaces the list that saving, height checks and event cleanup iterate.
		get { return new List<TkTile>(Instance.tileList); }
		set { Instance.tileList = value; }
	}

	public int TotalBlocksOnGrid
	{
		get { return this.totalBlocksOnGrid; }
	}

	public TkGridParticleHelper ParticleHelper
	{
		get { return this.particleHelper; }
	}

	public Transform CenterTransform
	{
		get { return this.centerTransform; }
	}

	public TkTileIndex GridSize
	{
		get { return this.gridSize; }
	}

	public Transform TutorialMaskTransform
	{
		get { return this.tutorialMaskTransform; }
	}

	/// <summary>
	/// Indexed [row, line]: row steps along world x and line along world z, as SetupTable lays them
	/// out.
	/// </summary>
	public static TkTile[,] tileTable;

	[SerializeField]
	private GameObject[] baseTilePrefabs;

	[SerializeField]
	private TkTileIndex gridSize;

	[SerializeField]
	private int minimunBlockOnGrid = 3;

	[SerializeField]
	private Vector2 tileSize;

	[SerializeField]
	private Transform centerTransform;

	[SerializeField]
	private TkGridParticleHelper particleHelper;

	[SerializeField]
	private Transform tutorialMaskTransform;

	public static TkGridColliderHelper ColliderHelper;
	public static TkBuildingCornerHelper BuildingCornerHelper;

	private Dictionary<NeighbourDirectionEnum, Vector3> neighbourDirectionDictionary;
	private TkGridBuilderHelper builderHelper;
	private TkCameraController cameraCtrl;
	private List<TkTile> tileList;
	private Vector3 startTouchWorldPos;
	private Vector3 currentTouchWorldPos;
	private int totalBlocksOnGrid = 0;

	// --------------------------

	private readonly float autoSaveDelay           = 0.5f;

	/// <summary>
	/// Matched to NeighbourDirectionEnum by position in SetupDictionary. Here x is the row offset,
	/// y the stack level offset and z the line offset, as GetNeighbourBlock reads them.
	/// </summary>
	private Vector3[] neighbourIndexDirection = 
	{
		new Vector3( 0,  1, 0), //top
		new Vector3( 0, -1, 0), //bottom
		new Vector3(-1,  0, 0), //left
		new Vector3( 1,  0, 0), //right
		new Vector3( 0,  0, 1), //front
		new Vector3( 0,  0,-1), //back
	};

	private Vector2[,] neighbourIndexOnSameLevel = 
	{
		{new Vector2(-1, 0), new Vector2(-1,-1), new Vector2( 0,-1)},
		{new Vector2( 0,-1), new Vector2( 1,-1), new Vector2( 1, 0)},
		{new Vector2( 1, 0), new Vector2( 1, 1), new Vector2( 0, 1)},
		{new Vector2( 0, 1), new Vector2(-1, 1), new Vector2(-1, 0)}
	};

	private IEnumerator saveEnumerator;
	private int fingerID = int.MaxValue;

	// --------- EVENTS ----------
	public static System.Action OnAllBlocksDestroyed;
	public static System.Action<bool> OnBuildingChangedAction;
	public static System.Action<TkBuildingBlocksBase> OnBlockAddedToGrid;

	/********************************************/
	public void Initialise()
	{
		Instance = this;
		cameraCtrl = TkCameraController.Instance;
		ColliderHelper = GetComponent<TkGridColliderHelper>();
		BuildingCornerHelper = GetComponentInChildren<TkBuildingCornerHelper>();
		// The tile's x size doubles as the height of one stacked block level in the height and
		// slot calculations.
		TileStandardSize = tileSize.x;
		// ----------------
		particleHelper.Initialise();
		// ----------------
		SetupDictionary();
		// SetupHelper has to precede SetupTable, which builds base tiles through builderHelper.
		// SetupEvents has to follow it, because it subscribes to the tiles that SetupTable
		// creates.
		SetupHelper();
		SetupTable();
		SetupEvents();
	}

	private void OnDestroy() 
	{
		CancelAutoSaveEnumerator();
		CleanEvents();
	}

	private void SetupDictionary()
	{
		neighbourDirectionDictionary = new Dictionary<NeighbourDirectionEnum, Vector3>();
		Array neighbourDirectionArray = Enum.GetValues(typeof(NeighbourDirectionEnum));
		// Keys come from casting the loop index, so this relies on the enum's values running 0, 1,
		// 2 in order. The loop stops one short of the enum's count, leaving its last value without
		// an entry.
		for (int i = 0, n = neighbourDirectionArray.Length - 1; i < n; i++)
		{
			neighbourDirectionDictionary.Add((NeighbourDirectionEnum)i, neighbourIndexDirection[i]);
		}
	}
	
	private void SetupHelper()
	{
		builderHelper = new TkGridBuilderHelper(baseTilePrefabs, tileSize, this.transform);
		ColliderHelper.Initialise(centerTransform.position, gridSize, tileSize);
		BuildingCornerHelper.Initialise();
	}
	
	private void SetupTable()
	{
		tileTable = new TkTile[gridSize.Row, gridSize.Line];
		tileList = new List<TkTile>(gridSize.Row * gridSize.Line);
		// These offsets centre the grid on centerTransform. For 4 rows and 3 lines of 2 by 2 tiles
		// centred at x = z = 0, deltaHalfIndex is (1.5, 1). Rows then land at x = -3, -1, 1, 3 and
		// lines at z = -2, 0, 2.
		Vector2 deltaHalfIndex = new Vector2((gridSize.Row - 1) / 2f, (gridSize.Line - 1) / 2f);

		for (int row = 0; row < gridSize.Row; row++)
		{
			float x = (row - deltaHalfIndex.x) * tileSize.x + centerTransform.position.x;
			for (int line = 0; line < gridSize.Line; line++)
			{
				float z = (line - deltaHalfIndex.y) * tileSize.y + centerTransform.position.z;
				TkTile newTile = new TkTile();
				newTile.Index = new TkTileIndex(row, line);
				newTile.Position = new Vector3(x, centerTransform.position.y, z);
				// create base tile
				newTile.BaseTile = builderHelper.GetBaseTile(newTile);
				// --------------
				newTile.AttachBlockList = new List<TkBuildingBlocksBase>();
				tileTable[row, line] = newTile;
				tileList.Add(newTile);
			}
		}

		SetupBoundary();
	}

	// --------------------------EVENTS FUNCTIONS------------------------------
	private void SetupEvents()
	{
		for (int i = 0; i < tileList.Count; i++)
		{
			tileList[i].OnBlockAddedAction   += OnBlockAdded;
			tileList[i].OnBlockRemovedAction += OnBlockRemoved;
		}
	}
	
	private void OnBlockAdded(TkBuildingBlocksBase block, bool isSavable)
	{
		totalBlocksOnGrid++;
		if (OnBlockAddedToGrid != null)
		{
			OnBlockAddedToGrid(block);
		}
		if (isSavable)
		{
			// Cancelling the pending save before scheduling another means a burst of savable
			// additions causes only one save, half a second after the last of them.
			CancelAutoSaveEnumerator();
			saveEnumerator = InvokeHelper.Invoke(() =>
			{
				SaveGridData();
			}, autoSaveDelay);
		}

		// ----------------
		particleHelper.HideGhostHint();
	}
	
	private void OnBlockRemoved()
	{
		totalBlocksOnGrid--;
		// Fires only on the removal that brings the count down to zero.
		if (totalBlocksOnGrid == 0 && OnAllBlocksDestroyed != null)
		{
			OnAllBlocksDestroyed();
		}

		// ----------------
		particleHelper.ShowGhostBuildingtHint();
	}

	private void SaveGridData()
	{
		TkDataManager.Instance.SaveData(tileList.ToArray());
	}

	private void CancelAutoSaveEnumerator()
	{
		if (saveEnumerator != null)
		{
			InvokeHelper.CancelInvoke(saveEnumerator);	
		}
	}

	private void CleanEvents()
	{
		for (int i = 0; i < tileList.Count; i++)
		{
			tileList[i].OnBlockAddedAction   -= OnBlockAdded;
			tileList[i].OnBlockRemovedAction -= OnBlockRemoved;
		}
	}
	// ---------------------
	public static float TileStandardSize;
	public static Vector3 MinPos;
	public static Vector3 MaxPos;
	

	/********************************************/
	public static bool TryGetTileByPosition(Vector3 pos, out TkTile tile)
	{
		// These static wrappers reach through Instance, so calling any of them before Initialise
		// throws a NullReferenceException.
		return Instance.GetTilePyPosition(pos, out tile);
	}

	public static bool TryGetTileIndexByPosition(Vector3 pos, out TkTileIndex index, bool bClampIndex = false)
	{
		return Instance.GetTileIndexByPosition(pos, out index, bClampIndex);
	}

	public static bool TryGetNeighbourBlock(TkTileIndex index, int blockLevel, NeighbourDirectionEnum nbDirection, out TkBuildingBlocksBase block)
	{
		return Instance.GetNeighbourBlock(index, blockLevel, nbDirection, out block);
	}

	public static bool TryGetAllNeighbourBlocks(TkTileIndex index, int blockLevel, out List<TkBuildingBlocksBase> neighbourBlockList)
	{
		return Instance.GetAllNeighbourBlocks(index, blockLevel, out neighbourBlockList);
	}

	public static float GetBuildingTopHeight()
	{
		// Returns the height of the tallest stack. With 3 blocks on the highest tile and a
		// standard size of 2, it returns 6; a grid with no blocks returns 0.
		int maxLevel = -1;
		for (int i = 0; i < Instance.tileList.Count; i++)
		{
			if (Instance.tileList[i].AttachBlockList.Count > maxLevel)
			{
				maxLevel = Instance.tileList[i].AttachBlockList.Count;
			}	
		}

		return maxLevel * TileStandardSize;
	}

	public static bool TryGetEmptySlotPositionOnTile(out Vector3? targetPos, TkTile tile)
	{
		// The result is the centre of the next free level. For a tile at y 0 holding 2 blocks of
		// size 2, it is y = 2 * 2 + 1 = 5. Only a null tile returns false.
		targetPos = null;
		if (tile != null)
		{
			// get empty slot
			targetPos = new Vector3
				(
					tile.Position.x, 
					tile.Position.y + tile.AttachBlockList.Count * TileStandardSize + TileStandardSize * 0.5f, 
					tile.Position.z
				);
		}
		return targetPos != null;
	}

	// ----------------------------------------------
	public static void ResetGrid()
	{
		// Stacks are cleared directly, so no remove events fire and totalBlocksOnGrid is left as
		// it was.
		for (int row = 0; row < Instance.gridSize.Row; row++)
		{
			for (int line = 0; line < Instance.gridSize.Line; line++)
			{
				tileTable[row, line].AttachBlockList.Clear();
			}
		}
	}
	// ----------------------------------------------
	public static bool TryCheckValidIndex(int row, int line)
	{
		return Instance.IsValidIndex(row, line);
	}

	public static bool HasEnoughBlockOnGrid()
	{
		return Instance.IsEnoughBlocksOnGrid();
	}

	public static int GetTileWeight(int row, int line)
	{
		int value = int.MinValue;
		// Each part is 1 when the value is 0 or equals the grid size, which is one past the last
		// index, and 0 otherwise. On a 4 by 4 grid, (0, 4) weighs 2, (3, 0) weighs 1 and (1, 2)
		// weighs 0.
		value = Instance.GetRowWeight(row) + Instance.GetLineWeight(line);
		return value;
	}

#region private methods
	// ----------- GET TILE --------
	private bool GetTilePyPosition(Vector3 pos, out TkTile tile)
	{
		// Floors the distance from the outer edge of tile [0, 0], measured in tile widths. With
		// tile [0, 0] at x -3 and width 2, the edge is -4, so x -0.5 gives 3.5 / 2 = 1.75, which
		// is row 1. Positions before the edge give negative indices and fail IsValidIndex.
		int row  = Mathf.FloorToInt((pos.x - (tileTable[0, 0].Position.x - tileSize.x * 0.5f)) / tileSize.x);
		int line = Mathf.FloorToInt((pos.z - (tileTable[0, 0].Position.z - tileSize.y * 0.5f)) / tileSize.y);
		tile = null;
		if (IsValidIndex(row, line))
		{
			tile = tileTable[row, line];
			return true;
		}
		return false;
	}

	private bool GetTileIndexByPosition(Vector3 pos, out TkTileIndex index, bool bClampIndex = false)
	{
		int row  = Mathf.FloorToInt((pos.x - (tileTable[0, 0].Position.x - tileSize.x * 0.5f)) / tileSize.x);
		int line = Mathf.FloorToInt((pos.z - (tileTable[0, 0].Position.z - tileSize.y * 0.5f)) / tileSize.y);
		// Even when false is returned, index holds the unclamped, out-of-range values. With
		// bClampIndex set, an outside position snaps to the nearest edge tile and the result is
		// always true.
		index = new TkTileIndex(row, line);

		if (bClampIndex)
		{
			row  = Mathf.Clamp(row, 0, gridSize.Row - 1);
			line = Mathf.Clamp(line, 0, gridSize.Line - 1);
			index = new TkTileIndex(row, line);
			return true;
		}

		return IsValidIndex(row, line);
	}
	// ----- GET NEIGHBOUR BLOCK---------
	private bool GetNeighbourBlock(TkTileIndex index, int blockLevel, NeighbourDirectionEnum nbDirection, out TkBuildingBlocksBase block)
	{
		block = null;
		if (IsValidIndex(index.Row, index.Line))
		{
			int nbRow   = index.Row + (int)neighbourDirectionDictionary[nbDirection].x;
			// The y component shifts the stack level. Top from level 2 asks for level 3 of the
			// same tile, which is found only if that stack has at least 4 blocks.
			int blockLv = blockLevel + (int)neighbourDirectionDictionary[nbDirection].y;
			int nbLine  = index.Line + (int)neighbourDirectionDictionary[nbDirection].z;
			if (IsValidIndex(nbRow, nbLine) && blockLv >= 0 && blockLv < tileTable[nbRow, nbLine].AttachBlockList.Count)
			{
				block = tileTable[nbRow, nbLine].AttachBlockList[blockLv];
			}
		}

		return block != null;
	}
	
	private bool GetAllNeighbourBlocks(TkTileIndex index, int blockLevel, out List<TkBuildingBlocksBase> nbBlocksList)
	{
		nbBlocksList = new List<TkBuildingBlocksBase>();
		TkBuildingBlocksBase block = null;

		Array neighbourDirectionArray = Enum.GetValues(typeof(NeighbourDirectionEnum));
		for (int i = 0, n = neighbourDirectionArray.Length - 1; i < n; i++)
		{
			if (GetNeighbourBlock(index, blockLevel, (NeighbourDirectionEnum)i, out block))
			{
				nbBlocksList.Add(block);
			}
		}
		
		return nbBlocksList.Count > 0;
	}
	// ------------ CONDITION CHECK -----
	private bool IsValidIndex(int row, int line)
	{
		return row >= 0 && row < gridSize.Row && line >= 0 && line < gridSize.Line;
	}

	private bool IsEnoughBlocksOnGrid()
	{
		bool result = false;
		if (totalBlocksOnGrid >= minimunBlockOnGrid)
		{
			result = true;
		}
		return result;
	}

	// Row[1]  Line[1]
	//      [0, 1]   
	// Row[0]  Line[0]
	private int GetRowWeight(int rowValue)
	{
		int value = int.MinValue;
		value = (rowValue == 0 || rowValue == gridSize.Row) ? 1 : 0;
		return value;
	}

	private int GetLineWeight(int lineValue)
	{
		int value = int.MinValue;
		value = (lineValue == 0 || lineValue == gridSize.Line) ? 1 : 0;
		return value;
	}
#endregion

	private void SetupBoundary()
	{
		// MinPos and MaxPos are the outer corners of the grid at y 0. For the 4 by 3 example
		// above, they are (-4, 0, -3) and (4, 0, 3).
		MinPos = new Vector3(tileTable[0, 0].Position.x - tileSize.x / 2f, 
							 0, 
							 tileTable[0, 0].Position.z - tileSize.y / 2f);

		MaxPos = new Vector3(tileTable[gridSize.Row - 1, gridSize.Line - 1].Position.x + tileSize.x / 2f, 
							 0, 
							 tileTable[gridSize.Row - 1, gridSize.Line - 1].Position.z + tileSize.y / 2f);
	}
}
