/*
 * Launches a vehicle along a jump path when it enters the ramp, then drops it back to its starting
 * height. On entry, the vehicle's controls are frozen, the landing point is moved to the first
 * clear spot, and the first path point is pinned under the vehicle. The vehicle's transform is
 * then tweened through every path point. A landing sound plays at a chosen waypoint. When the path
 * ends, the rigidbody is tweened down, and OnReturnedToGround restores the vehicle and sets
 * canInteract back to true.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
#pragma warning disable 0649

public class TkRamp : TkEnvironmentInteractible
{
	#region Inspector Fields

	[SerializeField]
	private Transform[] pathPoints;
	
	[SerializeField]
	private float pathDuration = 3f;

	[SerializeField]
	private float firstPathPointYPos;

	[SerializeField]
	private float pathLookAt = 1f;

	[SerializeField]
	private PathType pathType;

	[SerializeField]
	private float backToGroundSpeed = 0.5f;

	[SerializeField]
	private float maxChecksForLandingPos = 15f;

	[SerializeField]
	private float dynamicPointOffset = -5f;

	[SerializeField]
	private float sphereCheckZOffsetFromDynamicPoint = -8f;

	[SerializeField]
	private float sphereCheckRadius = 8f;

	[SerializeField]
	private float sphereCheckYPosition = 4.2f;

	[SerializeField]
	private Ease pathEase = Ease.InSine;

	[SerializeField]
	private Transform dynamicPathPoint;

	#endregion

	#region Private / Protected Fields

	private TkParticlePlayer particlePlayer;
	private Tween pathTween;
	private Tween backToGroundTween;

	private Vector3 originalDynamicPointPosition;
	private List<Vector3> currentWayPoints;
	private Rigidbody vehicleRigidbody;
	private float vehicleYPos = 0.6f;
	private int currentArrowIndex;
	private int targetLandingSoundPointIndex;

	/// <summary>
	/// Counted back from the end of pathPoints. With five points, the target index is 5 - 2 = 3,
	/// one point before the last.
	/// </summary>
	private readonly int landingPointToPlaySound = 2;

	#endregion
	public override void Initialise()
	{
		particlePlayer = GetComponentInChildren<TkParticlePlayer>();
		particlePlayer.Initialise();
		particlePlayer.Play();

		// Stored once so every landing search starts from the authored position, not from the
		// previous result.
		originalDynamicPointPosition = dynamicPathPoint.localPosition;

		targetLandingSoundPointIndex = pathPoints.Length - landingPointToPlaySound;
	}

	private void OnDestroy()
	{
		TkUtils.KillTween(pathTween);
		TkUtils.KillTween(backToGroundTween);
	}

	protected override void OnVehicleEntered(TkVehicle vehicle)
	{
		base.OnVehicleEntered(vehicle);

		MoveOnPath(vehicle);
	}

	private void MoveOnPath(TkVehicle vehicle)
	{
		vehicle.VehicleController.FreezeMovement();
		vehicle.VehicleController.ToggleFreezeVehicleHeight(false);
		vehicle.VehicleController.ToggleFreezeVehicleRotation(false);

		vehicleRigidbody = vehicle.VehicleRigidbody;
		vehicleYPos = vehicleRigidbody.position.y;

		SetDynamicPointPosition();

		// The jump starts at the vehicle's current x and z, lifted to firstPathPointYPos, wherever
		// the vehicle entered.
		Vector3 firstPathPoint = vehicleRigidbody.position;
		firstPathPoint.y = firstPathPointYPos;
		pathPoints[0].position = firstPathPoint;

		// Rebuilt for each jump, because the first point and the landing point move each time.
		currentWayPoints = new List<Vector3>();
		foreach (var pathPoint in pathPoints)
		{
			currentWayPoints.Add(pathPoint.position);
		}

		TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_ramp_jump", vehicleRigidbody.position);
	
		pathTween = vehicle.transform.DOPath(currentWayPoints.ToArray(), pathDuration, pathType, PathMode.Full3D).SetLookAt(pathLookAt)
			.SetEase(pathEase).OnWaypointChange(OnWayPointChanged).OnComplete(() => 
			{
				MoveVehicleBackToGround(vehicle);
			});
	}

	private void OnWayPointChanged(int index)
	{
		if (index == targetLandingSoundPointIndex)
		{
			TkEnvironmentManager.Instance.SoundPlayer.PlaySound("sfx_ramp_land", vehicleRigidbody.position);
		}
	}

	private void MoveVehicleBackToGround(TkVehicle vehicle)
	{
		// Rotation is frozen again before the drop; height stays unfrozen until
		// OnReturnedToGround.
		vehicle.VehicleController.ToggleFreezeVehicleRotation(true);
		
		backToGroundTween = vehicleRigidbody.DOMoveY(vehicleYPos, backToGroundSpeed).OnComplete(() => 
		{
			OnReturnedToGround(vehicle);
		});
	}

	/// <summary>
	/// Steps the landing point back along local z and tests a sphere for vehicles at each step,
	/// keeping the first clear step. If all steps are blocked, the point stays at its original
	/// position. With the defaults, step i puts the point at original z - 5i and tests at z - 5i -
	/// 8, at height 4.2 with radius 8. The point keeps its original y; only the test uses
	/// sphereCheckYPosition.
	/// </summary>
	private void SetDynamicPointPosition()
	{
		Vector3 targetPos = originalDynamicPointPosition;
		Vector3 dynamicPointPos = originalDynamicPointPosition;
		dynamicPointPos.y = sphereCheckYPosition;

		for (int i = 0; i < maxChecksForLandingPos; i++)
		{
			dynamicPointPos.z = originalDynamicPointPosition.z + (i * dynamicPointOffset);

			Vector3 checkPos = dynamicPointPos;
			checkPos.z += sphereCheckZOffsetFromDynamicPoint;

			// The test offset is in the ramp's local space; CheckSphere needs world space.
			var worldCheckPos = transform.TransformPoint(checkPos);

			bool checkSphere = Physics.CheckSphere(worldCheckPos, sphereCheckRadius, (int) TKLayer.VehicleTriggerCol);

			if (!checkSphere)
			{
				targetPos.z = dynamicPointPos.z;
				break;
			}
		}

		dynamicPathPoint.localPosition = targetPos;
	}

	/// <summary>
	/// Height is frozen again before movement is restored, so the vehicle is back at its starting y
	/// before it can drive.
	/// </summary>
	private void OnReturnedToGround(TkVehicle vehicle)
	{
		vehicle.VehicleController.ToggleFreezeVehicleHeight(true);

		vehicle.SetVehicleNotBusy();
		vehicle.VehicleController.UnFreezeMovement();

		vehicle.OnFinishedWithEnvironmentInteractible();
		vehicleRigidbody = null;

		canInteract = true;
	}
}
