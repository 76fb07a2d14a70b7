/*
 * Crane vehicle that uses an arm helper and a clamp helper together to pick up and set down
 * blocks. Initialise adds the raise, lower and rotate durations into autoOperationTotalDuration
 * and passes the timings to the helpers. A grab-or-drop request is ignored while bEnableGrabODrop
 * is false. Each accepted request, and each grid push, freezes grabbing for a duration and
 * schedules EnableGrabOrDrop, which resets the UI button and raises OnEnableGrabDrop. Entering a
 * building area lifts the arm to building height and keeps it following building changes until the
 * crane leaves.
 */
using System;
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class TkCrane : TkVehicle, ITkVehicleWithArm, ITkVehicleConstruction
{
	[SerializeField]
	private float armRotationSpeed = 90f;

	[SerializeField]
	private float forceOnObjectWhenDropping = 0.3f;

	private float autoRaiseClampDuration = 0.3f;

	private float autoLowerClampDuration = 0.3f;

	private float autoRotateArmDuration = 0.2f;

	private float autoOperationTotalDuration;

	private TkCraneArmHelper armHelper;

	private TkCraneClampHelper clampHelper;

	private bool bEnableGrabODrop = true;

	private IEnumerator freezeClampEnumerator;

	public event Action OnEnableGrabDrop;

	public TkCraneArmHelper ArmHelper
	{
		get
		{
			return armHelper;
		}
	}

	public TkCraneClampHelper ClampHelper
	{
		get
		{
			return clampHelper;
		}
	}

	public float AutoRotateArmDuration
	{
		get
		{
			return autoRotateArmDuration;
		}
	}

	public float AutoOperationTotalDuration
	{
		get
		{
			return autoOperationTotalDuration;
		}
	}

	public override void Initialise(TkVehicleNavigationAgent navigationAgent)
	{
		vehicleType = TkVehicleType.Crane;
		// With the defaults: 0.3 + 0.3 + 0.2 = 0.8, the time one automatic grab or drop takes.
		autoOperationTotalDuration = autoRaiseClampDuration + autoLowerClampDuration + autoRotateArmDuration;
		armHelper = GetComponentInChildren<TkCraneArmHelper>();
		clampHelper = GetComponentInChildren<TkCraneClampHelper>();
		armHelper.Initialise(this, armRotationSpeed);
		clampHelper.Initialise(this, forceOnObjectWhenDropping, autoRaiseClampDuration, autoLowerClampDuration, autoOperationTotalDuration);
		base.Initialise(navigationAgent);
	}

	protected override void SetUpUIHelper()
	{
		vehicleUIHelper = new TkCraneUIHelper();
		base.SetUpUIHelper();
	}

	protected override void OnDestroy()
	{
		CleanEvents();
		base.OnDestroy();
	}

	protected override void SetupEvents()
	{
		base.SetupEvents();
		clampHelper.OnGrabbedObjectAction += CheckIfShowConstructionHint;
		clampHelper.OnDroppedObjectAction += CheckIfShowConstructionHint;
	}

	protected override void CleanEvents()
	{
		base.CleanEvents();
		InvokeHelper.CancelInvoke(freezeClampEnumerator);
		// Unsubscribes from the static building event, which would otherwise keep calling this
		// crane's arm after it is destroyed.
		TkGridManager.OnBuildingChangedAction -= armHelper.LiftArmToBuildingHeight;
		if (clampHelper != null)
		{
			clampHelper.OnGrabbedObjectAction -= CheckIfShowConstructionHint;
			clampHelper.OnDroppedObjectAction -= CheckIfShowConstructionHint;
		}
	}

	protected override void OnEnteredBuildingArea()
	{
		base.OnEnteredBuildingArea();
		armHelper.LiftArmToBuildingHeight(false);
		TkGridManager.OnBuildingChangedAction += armHelper.LiftArmToBuildingHeight;
	}

	protected override void OnExitBuildingArea()
	{
		base.OnExitBuildingArea();
		armHelper.LiftArmToDefualtHeight();
		TkGridManager.OnBuildingChangedAction -= armHelper.LiftArmToBuildingHeight;
	}

	protected override void OnVehicleActivatedAction()
	{
		// Removing the handler before adding it leaves exactly one subscription, however often the
		// crane is activated.
		VehicleController.OnMovingStateChanged -= ((TkParticleCraneHelper)vehicleParticleHelper).ToggleCranePromptLine;
		VehicleController.OnMovingStateChanged += ((TkParticleCraneHelper)vehicleParticleHelper).ToggleCranePromptLine;
		((TkParticleCraneHelper)vehicleParticleHelper).PlayCranePromptLine();
		base.OnVehicleActivatedAction();
	}

	protected override void OnVehicleDeactivatedAction()
	{
		((TkParticleCraneHelper)vehicleParticleHelper).StopCranePromptLine();
		base.OnVehicleDeactivatedAction();
	}

	public override void OnPushBlocksInGrid(float pushDuration)
	{
		base.OnPushBlocksInGrid(pushDuration);
		FreezeGrabOrDrop(pushDuration);
	}

	public void GrabDropBlockAutomatically(bool on)
	{
		// Acts only on a press (on true), only when grabbing is not frozen, and only when both
		// helpers exist.
		if (!on || !bEnableGrabODrop || !(armHelper != null) || !(clampHelper != null))
		{
			return;
		}
		// Freezing first means a second press during the roughly 0.8-second automatic sequence is
		// ignored.
		FreezeGrabOrDrop(autoOperationTotalDuration);
		if (clampHelper.GrabbedObject != null)
		{
			DropBlockAutomatically();
		}
		else
		{
			if (!(clampHelper.HitGrabableObject != null))
			{
				return;
			}
			TkBuildingBlocksBase tkBuildingBlocksBase = clampHelper.HitGrabableObject as TkBuildingBlocksBase;
			// Grabs anything that is not a building block, and any block except a combined roof.
			// The arm turns toward the object minus the clamp offset, and the grab runs in the
			// callback once the arm has turned.
			if (tkBuildingBlocksBase == null || (tkBuildingBlocksBase != null && tkBuildingBlocksBase.BlockType != TkBlockType.ROOF_COMBINED))
			{
				armHelper.LookAtTarget(clampHelper.HitGrabableObject.transform.position - clampHelper.ClampOffsetPositon, delegate(Vector3 p)
				{
					clampHelper.GrabBlock(p);
				});
			}
		}
	}

	public void RotateArmAutomatically(float percentage)
	{
		armHelper.RotateArm(percentage);
	}

	public void ReleaseLeverToStopRotatingArm()
	{
		armHelper.ReleaseLeverToRotateArm();
	}

	public override void OnTriggeredEnvironmentInteractible()
	{
		armHelper.ToggleFollowBodyRotation(true);
	}

	public override void OnFinishedWithEnvironmentInteractible()
	{
		armHelper.ToggleFollowBodyRotation(false);
	}

	public void RotateArmToForwardDirection()
	{
		if (armHelper != null)
		{
			armHelper.RevertToForwardDirection();
		}
	}

	public void RotateArmToBackwardDirection()
	{
		if (armHelper != null)
		{
			armHelper.RevertToBackwardDirection();
		}
	}

	public bool HasGrabbedBlock()
	{
		bool flag = false;
		if (clampHelper.GrabbedObject != null)
		{
			flag = true;
		}
		return flag;
	}

	/// <summary>
	/// Each call restarts the timer: the pending enable is cancelled and a new one is scheduled.
	/// The freeze therefore ends freezeDuration after the latest call, not the first.
	/// </summary>
	private void FreezeGrabOrDrop(float freezeDuration)
	{
		bEnableGrabODrop = false;
		InvokeHelper.CancelInvoke(freezeClampEnumerator);
		freezeClampEnumerator = InvokeHelper.Invoke(EnableGrabOrDrop, freezeDuration);
	}

	private void EnableGrabOrDrop()
	{
		(vehicleUIHelper as TkCraneUIHelper).ResetGrabOrDropButton(true);
		bEnableGrabODrop = true;
		if (this.OnEnableGrabDrop != null)
		{
			this.OnEnableGrabDrop();
		}
	}

	private void DropBlockAutomatically()
	{
		// With a tile under the clamp, the drop is aimed at an empty slot on it; without one, the
		// block is dropped where it hangs.
		if (clampHelper.CurrentHitTile != null)
		{
			RotateToTargetPositionAndDropBlock();
		}
		else
		{
			clampHelper.DropBlockInstantly(clampHelper.GrabbedObject.transform.position);
		}
	}

	private void RotateToTargetPositionAndDropBlock()
	{
		TkBuildingBlocksBase tkBuildingBlocksBase = clampHelper.GrabbedObject as TkBuildingBlocksBase;
		Vector3? emptySlotPos = null;
		// All five checks must pass: the held object is a building block, a tile is hit, that tile
		// has an empty slot, the block type may go on top of that building, and the clamp's
		// raycast does not hit TruckCollidible. Otherwise nothing happens and the block stays
		// held.
		if (tkBuildingBlocksBase != null && clampHelper.CurrentHitTile != null && TkGridManager.TryGetEmptySlotPositionOnTile(out emptySlotPos, clampHelper.CurrentHitTile) && TkEnvironmentManager.Instance.BuildingBlocksManager.CanPutBlockOnTopOfBuilding(tkBuildingBlocksBase.BlockType, clampHelper.CurrentHitTile) && !clampHelper.HasRaycastSpecificLayer(TKLayer.TruckCollidible))
		{
			armHelper.LookAtTarget(emptySlotPos.Value - clampHelper.ClampOffsetPositon, delegate(Vector3 v)
			{
				clampHelper.DropBlock(v);
			});
		}
		else
		{
			Debug.Log("cannot Drop");
		}
	}
}
