using System.Collections;
using UnityEngine;

/// <summary>
/// The bulldozer: a free vehicle with only the horn on its panel. Driving into a wall stack that
/// stands on the grid pushes the stack (and the stacks lined up behind it) one tile on, along the
/// grid axis nearest to the direction from the bulldozer to the block; stacks with a roof on top do
/// not move.
/// </summary>
public class TkBulldozer : TkVehicle
{
    private bool isPushing;
    private IEnumerator pushEnumerator;

    public override void Initialise(TkVehicleNavigationAgent navigationAgent)
    {
        // Set before the base set-up, which looks up this type's button and panel.
        vehicleType = TkVehicleType.Bulldozer;
        base.Initialise(navigationAgent);
    }

    protected override void SetUpUIHelper()
    {
        vehicleUIHelper = new TkVehicleUIHelper();
        base.SetUpUIHelper();
        // The other vehicles' helpers give their bound button its selection sound; the base helper has none.
        TkUIManager.Instance.GetSwitchVehicleButton(vehicleType).SetActivatedSoundName("ui_select_bulldozer");
    }

    protected override void SetupEvents()
    {
        base.SetupEvents();
        vehicleTriggerColHelper.OnTriggerEnterVehicleAction += OnTouchedWhileMoving;
        vehicleTriggerColHelper.OnTriggerStayVehicleAction += OnTouchedWhileMoving;
    }

    protected override void CleanEvents()
    {
        base.CleanEvents();
        vehicleTriggerColHelper.OnTriggerEnterVehicleAction -= OnTouchedWhileMoving;
        vehicleTriggerColHelper.OnTriggerStayVehicleAction -= OnTouchedWhileMoving;
        InvokeHelper.CancelInvoke(this.pushEnumerator);
    }

    /// <summary>
    /// Shows the push and ignores further touches until the pushed blocks have slid to their tile.
    /// </summary>
    public override void OnPushBlocksInGrid(float pushDuration)
    {
        this.isPushing = true;
        vehicleParticleHelper.Play(TkParticleEnum.Vehicle_Bulldozer_Dust);
        vehicleSoundHelper.PlaySound(TkSoundsNameVehicle.Bulldozer_Shovel, transform.position);
        this.pushEnumerator = InvokeHelper.Invoke(() => this.isPushing = false, pushDuration);
    }

    /// <summary>
    /// Reported by the trigger helper only while this is the active vehicle and it moves.
    /// </summary>
    private void OnTouchedWhileMoving(Collider other, TkVehicle vehicle)
    {
        if (this.isPushing)
        {
            return;
        }

        // Decoration blocks have no transform helper and never move.
        TkBuildingBlocksBase block = other.GetComponentInParent<TkBuildingBlocksBase>();
        if (block == null || block.BlockTransformHelper == null || !block.BlockTransformHelper.IsPushable)
        {
            return;
        }

        int level;
        TkTileIndex index = block.BlockTransformHelper.TileIndex;
        if (!TkGridManager.TryCheckValidIndex(index.Row, index.Line) || !block.BlockTransformHelper.TryGetBlockLevel(out level))
        {
            return;
        }

        // Rows run along x and lines along z.
        Vector3 direction = block.transform.position - transform.position;
        int offsetRow = 0;
        int offsetLine = 0;
        if (Mathf.Abs(direction.x) >= Mathf.Abs(direction.z))
        {
            offsetRow = direction.x > 0f ? 1 : -1;
        }
        else
        {
            offsetLine = direction.z > 0f ? 1 : -1;
        }

        if (block.BlockTransformHelper.TrySnapToNeighbouringTile(offsetRow, offsetLine))
        {
            RelinkBlocksOnGrid();
            OnPushBlocksInGrid(block.BlockTransformHelper.MoveInGridDuration);
        }
    }

    /// <summary>
    /// Moving blocks between tiles unlinks them from their neighbours, so the links for breaking
    /// are made again for every block on the grid.
    /// </summary>
    private static void RelinkBlocksOnGrid()
    {
        TkDestructionModeHelper destructionModeHelper = TkEnvironmentManager.Instance.BuildingBlocksManager.DestructionModeHelper;
        foreach (TkTile tile in TkGridManager.TileList)
        {
            foreach (TkBuildingBlocksBase block in tile.AttachBlockList)
            {
                destructionModeHelper.SetBlockNeighbours(block);
            }
        }
    }
}
