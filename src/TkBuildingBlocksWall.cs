/*
 * A building block with no behaviour beyond TkBuildingBlocksBase.
 */
using UnityEngine;

public class TkBuildingBlocksWall : TkBuildingBlocksBase
{
}
