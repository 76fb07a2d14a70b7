/*
 * Central store for save data and tutorial progress, reached through a shared instance created on
 * first use. Saving turns the grid's tiles and their attached blocks into a TkSaveData, writes a
 * PNG thumbnail, and then writes the JSON under the current map's ID; loading and the existence
 * check read that same file back. Tutorial completion is kept separately in PlayerPrefs as 0 or 1,
 * cached on construction, and reset whenever the save data is cleared. CurrentMapInfo must be set,
 * for example by SetUpDefaultMapInfo, before any save or load call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Handle Load and save and pass data between scenes
/// </summary>
public class TkDataManager
{
    /// <summary>
    /// The trailing '/' lets TkSaveDataManager append file names directly.
    /// </summary>
    public readonly string DataPath = Application.persistentDataPath + "/SaveData/";
    public const string DefaultMapName = "Map_01";
    private const string tutorialPrefsName = "TkTutorialStatus";

    public TkMapInfo CurrentMapInfo;
    private bool isTutorialCompleted;

    private SaveData.TkSaveDataManager saveDataManager;

    public TkDataManager()
    {
        this.saveDataManager = new SaveData.TkSaveDataManager(DataPath);
        CheckTutorialStatus();
    }

    #region Properties

    public bool IsTutorialCompleted
    {
        get
        {
            return this.isTutorialCompleted;
        }
    }


    private static TkDataManager _instance;
    /// <summary>
    /// Built on first access; the constructor creates the save folder and reads the tutorial flag.
    /// </summary>
    public static TkDataManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TkDataManager();
            }

            return _instance;
        }
    }
    #endregion

    private void CheckTutorialStatus()
    {
        // Any non-zero stored value counts as completed; a missing key reads as 0.
        isTutorialCompleted = PlayerPrefs.GetInt(tutorialPrefsName, 0) != 0;
    }

    #region --函数库--
    public void ClearData()
    {
        //接到自动化测试汇报的bug：清理存档后，再次进入游戏教程依然会跳过，因此在清理存档时判断并清理教程状态
        ResetTutorialData();
        this.saveDataManager.DeleteAll();
    }

    public void FinishTutorial()
    {
        PlayerPrefs.SetInt(tutorialPrefsName, 1);
        isTutorialCompleted = true;
    }

    private void ResetTutorialData()
    {
        PlayerPrefs.SetInt(tutorialPrefsName, 0);
        isTutorialCompleted = false;
    }

    /// <summary>
    /// Encodes the captured texture to PNG and destroys it at once, since only the bytes are kept.
    /// The file is written next to the save, for example "Map_01_Screenshot.png".
    /// </summary>
    private void CaptureSaveThumbnail()
    {
        Texture2D screenshot = TkCaptureCamera.Instance.Capture();
        byte[] bytes = screenshot.EncodeToPNG();
        UnityEngine.Object.DestroyImmediate(screenshot);

        var fileName = CurrentMapInfo.ID + "_Screenshot" + ".png";
        this.saveDataManager.WriteFile(fileName, bytes);

        bytes = null;
    }

    /// <summary>
    /// The thumbnail is written before the JSON; both file names come from CurrentMapInfo.ID.
    /// </summary>
    public void SaveData(TkTile[] tilesOnGrid)
    {
        TkSaveData data = new TkSaveData();
        data.mapInfo = CurrentMapInfo;
        SaveGridData(data, tilesOnGrid);

        CaptureSaveThumbnail();

        this.saveDataManager.WriteSaveData<TkSaveData>(data, CurrentMapInfo.ID);
    }

    /// <summary>
    /// Adds one GridTileData per tile, in array order. Each holds one GridBlockData per attached
    /// block, recording its type, shape, material, current color, world position and occupied
    /// decoration.
    /// </summary>
    private void SaveGridData(TkSaveData data, TkTile[] tilesOnGrid)
    {
        for (int i = 0; i < tilesOnGrid.Length; i++)
        {
            TkTile tile = tilesOnGrid[i];
            GridTileData tileData = new GridTileData();
            tileData.indexOnGrid = tile.Index;
            tileData.tilePosition = tile.Position;

            for (int j = 0; j < tile.AttachBlockList.Count; j++)
            {
                TkBuildingBlocksBase block = tile.AttachBlockList[j];
                GridBlockData blockData = new GridBlockData();
                blockData.decorationData = new BlockDecorationData();

                blockData.blockType = block.BlockType;
                blockData.blockShape = block.BlockShape;
                blockData.blockMaterial = block.BlockMaterial;

                blockData.blockColor = block.BlockRenderHelper.CurrentColor;

                blockData.blockPosition = block.transform.position;

                blockData.decorationData.decorationDirection = block.BlockDecorationHelper.GetOccupiedDecorationDirection();
                blockData.decorationData.decorationType = block.BlockDecorationHelper.GetOccupiedDecorationType();

                tileData.blocksInTile.Add(blockData);
            }

            data.gridTileDatas.Add(tileData);
        }
    }

    public bool LoadData(out GridTileData[] gridTileData)
    {
        bool result = false;
        gridTileData = null;

        TkSaveData data;
        if (this.saveDataManager.ReadSaveData<TkSaveData>(CurrentMapInfo.ID, out data))
        {

            // Copies the loaded list into a new array.
            gridTileData = new List<GridTileData>(data.gridTileDatas).ToArray();

            result = true;
        }
        else
        {
            Debug.Log("No data to load");
        }

        return result;
    }

    /// <summary>
    /// Reads and parses the whole file just to learn whether it exists; a missing file leaves data
    /// null.
    /// </summary>
    public bool HasDataForMap()
    {
        TkSaveData data;
        this.saveDataManager.ReadSaveData<TkSaveData>(CurrentMapInfo.ID, out data);
        
        return (data != null);
    }

    public void SetUpDefaultMapInfo()
    {
        TkMapInfo mapInfo = new TkMapInfo();
        this.CurrentMapInfo = mapInfo;
    }

    #endregion
}
