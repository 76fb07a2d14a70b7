/*
 * Cleaning-truck storage container that animates only its door. Lowering the container rotates the
 * door to zero local rotation. Raising it rotates the door 90 degrees about X. DOTween uses
 * containerMovementSpeed as the tween's duration, so a larger value means a slower door. Both
 * tweens are killed before either one starts and again on destroy, so only one door tween runs at
 * a time.
 */
using DG.Tweening;
using UnityEngine;

public class TkCleaningTruckContainer : TkVehicleStorageContainer
{
	[SerializeField]
	private Transform door;

	private Tween openDoorTween;

	private Tween closeDoorTween;

	private TkCleaningTruck cleanTruck;

	private readonly float doorCloseRotateX = 90f;

	[SerializeField]
	private float containerMovementSpeed = 1.5f;

	protected override void OnDestroy()
	{
		base.OnDestroy();
		TkUtils.KillTween(openDoorTween);
		TkUtils.KillTween(closeDoorTween);
	}

	public override void Initialise(TkVehicle tkVehicle)
	{
		base.Initialise(tkVehicle);
		cleanTruck = tkVehicle as TkCleaningTruck;
	}

	protected override void InitialiseContainerPoints()
	{
		base.InitialiseContainerPoints();
	}

	protected override void PlayLoweringContainerAnimation()
	{
		TkUtils.KillTween(openDoorTween);
		TkUtils.KillTween(closeDoorTween);
		openDoorTween = door.DOLocalRotate(Vector3.zero, containerMovementSpeed, RotateMode.Fast);
	}

	protected override void PlayRaisingContainerAnimation()
	{
		TkUtils.KillTween(openDoorTween);
		TkUtils.KillTween(closeDoorTween);
		closeDoorTween = door.DOLocalRotate(new Vector3(doorCloseRotateX, 0f, 0f), containerMovementSpeed, RotateMode.Fast);
	}
}
