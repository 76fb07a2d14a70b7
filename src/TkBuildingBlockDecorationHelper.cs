/*
 * Places and removes decorations on one building block's decoration points. Initialise must run
 * first: it records the owning block and collects the point components from the block's active
 * children, and every later lookup scans that list. Loading from save data attaches a given
 * decoration type at a given direction. A gameplay reset either attaches one randomly chosen
 * decoration or removes the one on the occupied point. Spawning goes through the decoration
 * manager, and each attach or detach raises the matching action so listeners can react.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TkBuildingBlockDecorationHelper : MonoBehaviour
{
    private TkBuildingBlocksBase buildingBlock = null;
    /// <summary>
    /// Point of the last decoration attached. Any detach sets it back to null, so it tracks at most
    /// one decoration.
    /// </summary>
    private TkBuildingBlockDecorationPoint occupiedPoint = null;
    private List<TkBuildingBlockDecorationPoint> decorationPointsList = null;
    /// <summary>
    /// Scratch list, refilled on each gameplay reset, of the open empty points a new decoration may
    /// go on.
    /// </summary>
    private List<TkBuildingBlockDecorationPoint> candidateSpawningPointsList = null;

    public TkBuildingBlockDecorationPoint OccupiedPoint { get { return occupiedPoint; } }

    /// <summary>
    /// Raised after a decoration is spawned and placed on a point. It is not raised when the point
    /// was already filled or spawning failed.
    /// </summary>
    public Action OnAttachDecorationAction = null;
    public Action OnDetachDecorationAction = null;

    public void Initialise(TkBuildingBlocksBase buildingBlock)
    {
        this.buildingBlock = buildingBlock;
        SetupDecorationPoints();
    }

    private void SetupDecorationPoints()
    {
        decorationPointsList = new List<TkBuildingBlockDecorationPoint>(GetComponentsInChildren<TkBuildingBlockDecorationPoint>());
        candidateSpawningPointsList = new List<TkBuildingBlockDecorationPoint>();
    }

    /// <summary>
    /// Passes level -1 with a specific type, so the manager picks the prefab by type rather than
    /// randomly, and the given direction picks the point.
    /// </summary>
    public void ResetDecorationFromSaveData(TkDecorationTypeEnum decorType, NeighbourDirectionEnum pointDirec)
    {
        AttachDecoration(buildingBlock.BlockType, buildingBlock.BlockMaterial, decorType, -1, pointDirec);
    }

    public void ResetDecorationFromGamePlay(bool isAttach)
    {
        if(isAttach)
        {
            // Combined roofs skip neighbour checks. A None direction picks any point at random,
            // and a None type with level -1 picks a random non-door prefab. If the chosen point is
            // already decorated, nothing is added.
            if (buildingBlock.BlockType == TkBlockType.ROOF_COMBINED)
            {
                AttachDecoration(TkBlockType.ROOF_COMBINED, buildingBlock.BlockMaterial, TkDecorationTypeEnum.None, -1, NeighbourDirectionEnum.None);
            }
            else
            {
                int blockLevel = -1;
                // A block whose level cannot be found gets no decoration update.
                if (buildingBlock.BlockTransformHelper.TryGetBlockLevel(out blockLevel))
                {
                    UpdateDecorationOnPoints(buildingBlock.BlockTransformHelper.TileIndex, blockLevel);
                }
            }
        }
        else
        {
            // A block in an unbuilt group loses only the decoration on its occupied point.
            DetachDecorationsOnOccupiedPoint();
        }
    }

    public NeighbourDirectionEnum GetOccupiedDecorationDirection()
    {
        NeighbourDirectionEnum decorDirec = NeighbourDirectionEnum.None;
        if (occupiedPoint != null)
        {
            decorDirec = occupiedPoint.DecorationDirection;
        }
        return decorDirec;
    }

    public TkDecorationTypeEnum GetOccupiedDecorationType()
    {
        TkDecorationTypeEnum decorType = TkDecorationTypeEnum.None;
        if (occupiedPoint != null && occupiedPoint.Decoration != null)
        {
            decorType = occupiedPoint.Decoration.DecorationType;
        }
        return decorType;
    }

    /// <summary>
    /// Walks the points in list order. A point facing a neighbour block has its decoration removed.
    /// An empty open point becomes a candidate. An open point that already holds a decoration ends
    /// the walk with no candidates, so the block keeps that decoration and nothing new is spawned;
    /// points after it are not visited.
    /// </summary>
    private void UpdateDecorationOnPoints(TkTileIndex tileIndex, int blockLevel)
    {
        candidateSpawningPointsList.Clear();
        TkBuildingBlocksBase neighbourBlock = null;

        for (int i = 0; i < decorationPointsList.Count; i++)
        {
            if (TkGridManager.TryGetNeighbourBlock(buildingBlock.BlockTransformHelper.TileIndex, blockLevel, decorationPointsList[i].DecorationDirection, out neighbourBlock))
            {
                DetachDecoration(decorationPointsList[i].DecorationDirection);
                continue;
            }
            else if (decorationPointsList[i].Decoration == null)
            {
                candidateSpawningPointsList.Add(decorationPointsList[i]);
                continue;
            }
            else
            {
                candidateSpawningPointsList.Clear();
                break;
            }
        }

        AttachDecorationOnRandomCandidatePoints(blockLevel);
    }

    private void AttachDecorationOnRandomCandidatePoints(int blockLevel)
    {
        int pointsCount = candidateSpawningPointsList.Count;

        if (pointsCount > 0)
        {
            // The 0–999 roll is folded onto the candidates. For example, with 3 candidates a roll
            // of 742 gives 742 % 3 = 1, the second candidate.
            int rnKey = UnityEngine.Random.Range(0, 1000) % pointsCount;
            // Passes the real block level so that door prefabs are filtered out above level 0.
            AttachDecoration(buildingBlock.BlockType, buildingBlock.BlockMaterial, TkDecorationTypeEnum.None, blockLevel, candidateSpawningPointsList[rnKey].DecorationDirection);
        }
    }

    /// <summary>
    /// Only fills an empty point. An occupied point or a failed spawn leaves everything unchanged
    /// and raises no action.
    /// </summary>
    private void AttachDecoration(TkBlockType blockType, TkBlockMaterial blockMaterial, TkDecorationTypeEnum decorType,
                                    int blockLevel, NeighbourDirectionEnum pointDirection)
    {
        TkBuildingBlockDecorationPoint decorationPoint = null;
        TkBuildingBlockDecorationBase buildingBlockDecoration = null;
        if (TryGetAttachPoint(pointDirection, out decorationPoint))
        {
            if (decorationPoint.Decoration == null)
            {
                if (TkEnvironmentManager.Instance.BuildingBlocksManager.DecorationManager.TrySpawnDecoration(blockType, blockMaterial, decorType, blockLevel,
                                                                                    decorationPoint.transform, out buildingBlockDecoration))
                {
                    decorationPoint.Decoration = buildingBlockDecoration;
                    occupiedPoint = decorationPoint;
                    
                    if(OnAttachDecorationAction != null)
                        OnAttachDecorationAction();
                }
            }
        }
    }

    /// <summary>
    /// Destroys the decoration's GameObject on the matched point and clears both that point and
    /// occupiedPoint, whichever point occupiedPoint held.
    /// </summary>
    private void DetachDecoration(NeighbourDirectionEnum pointDirection)
    {
        TkBuildingBlockDecorationPoint decorationPoint = null;

        if (TryGetAttachPoint(pointDirection, out decorationPoint))
        {
            if (decorationPoint.Decoration != null)
            {
                Destroy(decorationPoint.Decoration.gameObject);
                decorationPoint.Decoration = null;
                occupiedPoint = null;

                if(OnDetachDecorationAction != null)
                    OnDetachDecorationAction();
            }
        }
    }

    private void DetachDecorationsOnOccupiedPoint()
    {
        if (occupiedPoint != null)
        {
            DetachDecoration(occupiedPoint.DecorationDirection);
        }
    }

    /// <summary>
    /// None means any point at random; any other direction means the first point facing it. Fails
    /// only when no point is found.
    /// </summary>
    private bool TryGetAttachPoint(NeighbourDirectionEnum pointDirection, out TkBuildingBlockDecorationPoint point)
    {
        point = null;

        if (pointDirection == NeighbourDirectionEnum.None)
        {
            point = GetAttachPointRandomly();
        }
        else
        {
            point = GetAttachPointSpecifically(pointDirection);
        }

        return (point != null);
    }

    private TkBuildingBlockDecorationPoint GetAttachPointRandomly()
    {
        TkBuildingBlockDecorationPoint point = null;

        if (decorationPointsList.Count > 0)
        {
            // Any point may be picked, including one that is already decorated, in which case the
            // caller adds nothing.
            int rnKey = UnityEngine.Random.Range(0, 1000) % decorationPointsList.Count;
            point = decorationPointsList[rnKey];
        }

        return point;
    }

    /// <summary>
    /// Returns null when no point faces that direction.
    /// </summary>
    private TkBuildingBlockDecorationPoint GetAttachPointSpecifically(NeighbourDirectionEnum pointDirection)  //for loading board
    {
        TkBuildingBlockDecorationPoint point = null;

        for (int i = 0; i < decorationPointsList.Count; i++)
        {
            if (decorationPointsList[i].DecorationDirection == pointDirection)
            {
                point = decorationPointsList[i];
                break;
            }
        }

        return point;
    }
}
