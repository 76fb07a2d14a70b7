/*
 * Picks push, ground-drop and destruction sound names from the block's material and type, then
 * plays sounds at the block's position through the sound helper it is given. The owner calls
 * Initialise first, which stores the block and sound helper before the names are chosen, and then
 * SetupEvents, which hooks decoration and roof-combination events to fixed sound names. OnDestroy
 * unhooks those same handlers.
 */
using UnityEngine;

/// <summary>
/// Handle block sound, called by event on block runtime
/// </summary>
public class TkBlockSoundHelper : MonoBehaviour
{
    private TkSoundHelper soundPlayerHelper;

    private TkBuildingBlocksBase buildingBlock;

    /// <summary>
    /// These three names are filled by SetUpSoundNames during Initialise and do not change
    /// afterwards.
    /// </summary>
    private string pushSoundName = string.Empty;
    private string dropOnGroundSoundName = string.Empty;
    private string destructionSoundName = string.Empty;

    public void Initialise(TkBuildingBlocksBase buildingBlock, TkSoundHelper soundPlayerHelper)
    {
        // Both fields are assigned before SetUpSoundNames because it reads buildingBlock's
        // material and type.
        this.buildingBlock = buildingBlock;
        this.soundPlayerHelper = soundPlayerHelper;
        SetUpSoundNames();
    }
    public void SetupEvents()
    {
        // Blocks without a decoration helper get no decoration sound.
        if (buildingBlock.BlockDecorationHelper != null)
        {                   
            buildingBlock.BlockDecorationHelper.OnAttachDecorationAction += PlayDecoratedSound;
        }

        // Only roof blocks carry a combination helper, so the cast filters out every other block
        // type.
        TkBuildingBlocksRoof buildingRoof = buildingBlock as TkBuildingBlocksRoof;
        if (buildingRoof != null && buildingRoof.RoofCombinationHelper != null)
        {                   
            buildingRoof.RoofCombinationHelper.OnCombinedRoofAction += PlayBigRoofSound;
        }
    }
    void OnDestroy()
    {
        // Guards against the component being destroyed before Initialise set the block.
        if (buildingBlock != null)
        {
            if (buildingBlock.BlockDecorationHelper != null)
            {                   
                buildingBlock.BlockDecorationHelper.OnAttachDecorationAction -= PlayDecoratedSound;
            }

            TkBuildingBlocksRoof buildingRoof = buildingBlock as TkBuildingBlocksRoof;
            if (buildingRoof != null && buildingRoof.RoofCombinationHelper != null && buildingRoof.RoofCombinationHelper.OnCombinedRoofAction != null)
            {                   
                buildingRoof.RoofCombinationHelper.OnCombinedRoofAction -= PlayBigRoofSound;
            }
        }
    }

    public void PlayDestructionSound()
    {
       this.soundPlayerHelper.PlaySound(destructionSoundName, transform.position);
    }

    public void PlayMoveBlockSound()
    {
        // Skips restarting the push sound while it is already playing, so repeated calls during
        // one move keep a single instance running.
        if (this.soundPlayerHelper.IsPlaying(pushSoundName) == false)
        {
            this.soundPlayerHelper.PlaySound(pushSoundName, transform.position);
        }
    }

    public void StopMoveBlockSound()
    {
        // Passes 0f as the second argument when stopping the push sound.
        this.soundPlayerHelper.StopSound(pushSoundName, 0f);
    }

    public void PlayDroppedOnGroundSound()
    {
        this.soundPlayerHelper.PlaySound(dropOnGroundSoundName, transform.position);
    }

    private void PlayDecoratedSound()
    {
        this.soundPlayerHelper.PlaySound("sfx_wall_decoration", transform.position);
    }

    private void PlayBigRoofSound()
    {
        this.soundPlayerHelper.PlaySound("sfx_big_roof", transform.position);
    }

    private void SetUpSoundNames()
    {
        var blockMaterial = buildingBlock.BlockMaterial;
        // Any block type other than WALL takes the roof sound names.
        var isWall = buildingBlock.BlockType == TkBlockType.WALL;

        if (blockMaterial == TkBlockMaterial.WOOD)
        {
            this.pushSoundName = isWall ? "sfx_wall_wood_push" : "sfx_roof_push_wood";
            this.dropOnGroundSoundName = isWall ? "sfx_block_on_ground_wood" : "sfx_roof_on_ground_wood";
            this.destructionSoundName = isWall ? "sfx_block_destroy_wood" : "sfx_roof_destroy_wood";
        }
        else if (blockMaterial == TkBlockMaterial.METAL)
        {
            this.pushSoundName = isWall ? "sfx_wall_metal_push" : "sfx_roof_push_metal";
            this.dropOnGroundSoundName = isWall ? "sfx_block_on_ground_metal" : "sfx_roof_on_ground_metal";
            this.destructionSoundName = isWall ? "sfx_block_destroy_metal" : "sfx_roof_destroy_metal";
        }
        else// Stone 
        {
            // Any material other than WOOD or METAL reaches this branch and uses the stone sounds.
            this.pushSoundName = isWall ? "sfx_wall_stone_push" : "sfx_roof_push_stone";
            this.dropOnGroundSoundName = isWall ? "sfx_block_on_ground_stone" : "sfx_roof_on_ground_stone";
            this.destructionSoundName = isWall ? "sfx_block_destroy_stone" : "sfx_roof_destroy_stone";
        }
    }
}
