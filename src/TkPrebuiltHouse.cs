/*
 * Activates a prebuilt house layout and spawns a block at each TkPrebuiltPoint found under its
 * level transforms. The point list is cleared before it is refilled. Each spawned block is built
 * at once with isSavable false, and then its sound helper's events are set up.
 */
using System.Collections.Generic;
using UnityEngine;

public class TkPrebuiltHouse : MonoBehaviour
{
    [SerializeField]
    private Transform[] levels;

    private List<TkPrebuiltPoint> prebuiltPointList = new List<TkPrebuiltPoint>();

    public void SetupBuildingBlocks()
    {
        gameObject.SetActive(true);
        prebuiltPointList.Clear();

        for (int i = 0; i < levels.Length; i++)
        {
            prebuiltPointList.AddRange(levels[i].GetComponentsInChildren<TkPrebuiltPoint>());
        }

        BuildPrebuildHouse();
    }

    private void BuildPrebuildHouse()
    {
        TkBuildingBlocksBase destroyObject = null;

        for (int i = 0; i < prebuiltPointList.Count; i++)
        {
            // Color.black is passed as the spawn colour. Points whose spawn fails are skipped.
            if (TkEnvironmentManager.Instance.BuildingBlocksManager.TrySpawnBlock(prebuiltPointList[i].BlockType, prebuiltPointList[i].BlockMaterial, prebuiltPointList[i].BlockShape, Color.black, prebuiltPointList[i].transform.position, out destroyObject))
            {
                destroyObject.BuildBlocks(false);
                destroyObject.BlockSoundHelper.SetupEvents();
            }
        }
    }
}
