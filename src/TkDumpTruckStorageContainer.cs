/*
 * Specialises the vehicle storage container for the dump truck. It builds dump-truck container
 * points on its own box trigger, forwards filling-mode and tutorial calls to them, and plays the
 * truck's raise and lower animation clips. Blocks entering the trigger are added to the points
 * only while the container is not full and the block is available.
 */
using UnityEngine;
using DG.Tweening;

public class TkDumpTruckStorageContainer : TkVehicleStorageContainer
{
    TkDumpTruckContainerPoints dumpTruckContainerPoints;

    public override void Initialise(TkVehicle tkVehicle)
    {
        base.Initialise(tkVehicle);

        // Clip lengths are read from the animation player into the base timing fields for the
        // lower and raise animations.
        vehicle.VehicleAnimationPlayer.TryGetClipLength("An_DumpTruck_Down", out lowerAnimationTime);
        vehicle.VehicleAnimationPlayer.TryGetClipLength("An_DumpTruck_Up", out raisedAnimationTime);
    }

    protected override void OnDestroy()
    {
        StopEnumerators();
        dumpTruckContainerPoints.OnAllPointsFull -= SendOnContainerFullEvent;
        dumpTruckContainerPoints.Dispose();
        dumpingAnimation.OnDumpingAnimationComplete -= OnDumpingFinished;
        dumpingAnimation.Dispose();

    }

    protected override void InitialiseContainerPoints()
    {
        BoxCollider containerTriggerCollider = this.GetComponent<BoxCollider>();
        containerPoints = new TkDumpTruckContainerPoints(this.storagePoints, this.transform, containerTriggerCollider);
        dumpTruckContainerPoints = containerPoints as TkDumpTruckContainerPoints;
        dumpTruckContainerPoints.OnAllPointsFull += SendOnContainerFullEvent;
    }

    public void ToggleFillingMode(bool on)
    {
        dumpTruckContainerPoints.ToggleContainerPoints(on);
    }

    public void SetUpForTutorial()
    {
        dumpTruckContainerPoints.SetPrePlacedBlocksForTutorial();
    }

    protected override void PlayLoweringContainerAnimation()
    {
        this.vehicle.VehicleAnimationPlayer.PlayBlend("An_DumpTruck_Down", 1, 0.3f);
    }

    protected override void PlayRaisingContainerAnimation()
    {
        this.vehicle.VehicleAnimationPlayer.PlayBlend("An_DumpTruck_Up", 1, 0.3f);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (this.IsFull())
            return;
        // Shifts to a bitmask so a single layer can be compared with the TKLayer value; for
        // example, layer 9 gives 512.
        int otherLayer = 1 << other.gameObject.layer;

        if (otherLayer == (int)TKLayer.BlockTriggerCol)
        {
            TkBuildingBlocksBase block = other.GetComponentInParent<TkBuildingBlocksBase>();
            // Only blocks in the Available state are taken. AddBlockToContainerPoint sets them to
            // Busy, so the same block is not added twice.
            if (block != null && block.GetBlockState == BlockState.Available)
            {
                dumpTruckContainerPoints.AddBlockToContainerPoint(block);
            }
        }
    }
}
