/*
 * A block that tries to place itself as savable during Initialise and never checks the grid
 * afterwards.
 */
using UnityEngine;

public class TkTutorialBuildingBlock : TkBuildingBlocksBase
{
    public override void Initialise()
    {
        base.Initialise();

        BuildBlocks(true);
    }

    protected override void FixedUpdate() { }
}
