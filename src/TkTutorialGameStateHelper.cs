/*
 * Scene-side settings for a tutorial state: where and how fast the state vehicle drives when done,
 * how long the fireworks last, a queue of destinations for spawned force-move triggers, and
 * DOTween path settings for tutorial animations. TrySpawnAndInitliseMoveTrigger instantiates the
 * trigger prefab under a given or queued parent, configures it for a vehicle and remembers it, so
 * that DestroyCurrentForceMoveTrigger can remove it. The path helpers turn the configured
 * transforms into world positions.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using DG.Tweening;

[Serializable]
public class TkTutorialAnimationAttributes
{
	public Transform[] pathTransforms;
	public float pathDuration;
    public PathType pathType;
    public PathMode pathMode;
}

public class TkTutorialGameStateHelper : TkGameStateHelper
{
	public TkVehicleForceMoveTrigger VehicleMoveTrigger
	{
		get
		{
			return vehicleMoveTrigger;
		}
	}

	public float FireworkDuration
	{
		get
		{
			return fireworkDuration;
		}
	}

	[SerializeField] private Transform vehicleMoveToPosition								= null;
	[SerializeField] private GameObject 	moveTriggerPrefab 									= null;
	[SerializeField] private float moveToPositionSpeed										= 3.0f;
	[SerializeField] private float fireworkDuration											= 3.0f;
	[SerializeField] protected TkTutorialAnimationAttributes animationAttribute				= null;
	[SerializeField] protected List<Transform>  vehicleMoveDestiantionList					= new List<Transform> ();
	/// <summary>
	/// Holds only the most recently spawned trigger.
	/// </summary>
	protected TkVehicleForceMoveTrigger vehicleMoveTrigger									= null;

    public override void Initialise ()
	{
	}

	public virtual void OnFinishState ()
	{
	}

	public Transform GetVehicleMoveToTarget ()
	{
		return vehicleMoveToPosition;
	}

	public float MoveToPositionSpeed ()
	{
		return moveToPositionSpeed;
	}

	public bool TrySpawnAndInitliseMoveTrigger (out GameObject triggerObject, Transform parent, TkVehicle vehicle, bool adjustRotation = true, bool isLocalIdentityRotate = true)
	{
		triggerObject = null;
		// Without a parent, the next queued destination is used up. With [A, B] queued, two calls
		// with null use A and then B; a third call finds nothing, spawns nothing and returns
		// false.
		if (parent == null)
		{
			parent = GetNewDestinationTransform ();
		}

		if (TrySpawnMoveTriggerPrefab (parent, isLocalIdentityRotate, out triggerObject))
		{
			InitialiseVehicleMoveTrigger (triggerObject, vehicle, adjustRotation);
		}
		return triggerObject != null;
	}

	public void DestroyCurrentForceMoveTrigger ()
	{
		if (vehicleMoveTrigger != null)
		{
			// Removes only the latest trigger; earlier triggers spawned by this helper stay in the
			// scene.
			Destroy (vehicleMoveTrigger.gameObject);
		}
	}

	private void InitialiseVehicleMoveTrigger (GameObject triggerObject, TkVehicle vehicle, bool adjustRotation)
	{
		TkVehicleForceMoveTrigger forceMoveTrigger = triggerObject.GetComponent <TkVehicleForceMoveTrigger> ();
		vehicleMoveTrigger = forceMoveTrigger;
		vehicleMoveTrigger.Initialise ();
		vehicleMoveTrigger.SetTargetVehicle (vehicle);
		vehicleMoveTrigger.ToggleAdjustRotationAfterMovedToPoint (adjustRotation);
	}

	private bool TrySpawnMoveTriggerPrefab (Transform parent, bool isLocalIdentityRotate, out GameObject triggerObject)
	{
		triggerObject = null;
		if (parent != null) 
		{
			// Placed at the parent's origin. Its rotation either matches the parent (local
			// identity) or lines up with the world axes (world identity).
			triggerObject = Instantiate (moveTriggerPrefab, parent);
			triggerObject.transform.localPosition = Vector3.zero;
			if (isLocalIdentityRotate)
			{
				triggerObject.transform.localRotation = Quaternion.identity;
			}
			else
			{
				triggerObject.transform.rotation = Quaternion.identity;
			}
		}
		return triggerObject != null;
	}

	private Transform GetNewDestinationTransform ()
	{
		Transform destinationTransform = null;
		if (vehicleMoveDestiantionList.Count > 0)
		{
			destinationTransform = vehicleMoveDestiantionList [0];
			// Removing the head makes each destination single-use.
			vehicleMoveDestiantionList.RemoveAt (0);
		}
		return destinationTransform;
	}

	protected Vector3[] GetAnimationPathVectors (TkTutorialAnimationAttributes attribute, Vector3? firstPosition = null)
	{
		// Puts the optional start point first, then each path transform's world position: with
		// firstPosition P and two transforms, this returns [P, T1, T2].
		List <Vector3> pathList = new List <Vector3> ();
		if (firstPosition != null)
		{
			pathList.Add (firstPosition.Value);
		}
		for (int i = 0; i < attribute.pathTransforms.Length; i++) 
		{
			pathList.Add (attribute.pathTransforms [i].position);
		}
		return pathList.ToArray ();
	}

	public TkTutorialAnimationAttributes GetDefaultAnimationPathVectors (out Vector3 [] path)
	{
		// Uses the serialized attributes with no extra start point.
		path = GetAnimationPathVectors (animationAttribute);
		return animationAttribute;
	}

    protected virtual void OnCompletedAnimation (Action onAnimationCompleted)
    {
        // A null-safe call, so subclasses can pass no callback.
        if (onAnimationCompleted != null)
        {
            onAnimationCompleted ();
        }
    }

    private void OnUpdateAnimation (Action onAnimationUpdate)
    {
        if (onAnimationUpdate != null)
        {
            onAnimationUpdate ();
        }
    }
}
