/*
 * Marks a spot on a block that holds one decoration, with its inspector-set facing direction.
 */
using UnityEngine;

public class TkBuildingBlockDecorationPoint : MonoBehaviour
{
    [SerializeField] private NeighbourDirectionEnum decorationDirection = 0;
    [HideInInspector] public TkBuildingBlockDecorationBase Decoration = null;

    public NeighbourDirectionEnum DecorationDirection { get { return decorationDirection; } }
}
