/*
 * Instantiates the base tile for a grid cell under a given parent at the cell's position. It
 * returns that tile's TkBaseTile after initialising it, or null if the prefab lacks that
 * component.
 */
using UnityEngine;

public class TkGridBuilderHelper
{
	private GameObject[] baseTilePrefabs;
	private Vector2 tileSize;
	private Transform baseTileParent;

	public TkGridBuilderHelper(GameObject[] baseTilePrefabs, Vector2 tileSize, Transform parent)
	{
		this.baseTilePrefabs = baseTilePrefabs;
		this.baseTileParent = parent;
	}

	private bool BuildBaseTile(TkTile tile, out GameObject baseTile)
	{
		// Alternates two prefabs as a checkerboard: (0,0) and (1,1) give index 0, while (0,1) and
		// (1,0) give 1, so the array needs at least two entries.
		int tileIndex = (tile.Index.Row + tile.Index.Line) % 2;
		baseTile = GameObject.Instantiate<GameObject>(baseTilePrefabs[tileIndex], baseTileParent);
		baseTile.transform.position = new Vector3(tile.Position.x, tile.Position.y, tile.Position.z);
		return baseTile != null;
	}

	/********************************************/
	public TkBaseTile GetBaseTile(TkTile tile)
	{
		GameObject baseTileObj = null;
		TkBaseTile baseTile = null;

		if (BuildBaseTile(tile, out baseTileObj))
		{
			baseTile = baseTileObj.GetComponent<TkBaseTile>();
			if (baseTile != null)
			{
				baseTile.Initialise();
				return baseTile;
			}
		}

		return null;
	}
}
