/*
 * Drives a cleaning truck whose vacuum mode widens the body, starts sprays, particles and sounds,
 * and sends vacuumed debris into a storage container. ToggleVacuum is the entry point. It cancels
 * pending delayed calls, locks the vacuum button, marks the truck busy and starts the widen or
 * close clip. Two callbacks timed to that clip's length later switch to the matching driving loop
 * and re-enable the button. The container's dumping events close the vacuum and keep the truck
 * busy until dumping completes. isWidened and isTransitioningAnimation together record whether the
 * truck is open or mid-transition.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class TkCleaningTruck : TkIAPVehicle
{
	[SerializeField]
	private TkCleaningTruckContainer container;

	[SerializeField]
	private TkCleaningTruckVacuum vacuum;

	[SerializeField]
	private TkScalableCollider[] scalableColliders;

	private TkParticleCleaningTruckHelper cleanTruckParticleHelper;

	/// <summary>
	/// Clip lengths read during Initialise; they set the delay of the callbacks that follow a widen
	/// or close.
	/// </summary>
	private float widenAnimationLength;

	private float closeAnimationLength;

	/// <summary>
	/// Handles returned by InvokeHelper.Invoke. Each new toggle and OnDestroy cancel them, so a
	/// callback left over from an earlier widen or close cannot fire later.
	/// </summary>
	private IEnumerator enableVacuumButton;

	private IEnumerator playWidenDrivingAnimation;

	private int waterSoundId;

	private int vacuumSoundId;

	private int brushSoundId;

	/// <summary>
	/// Name of the clip now playing, so the next transition can stop it before blending in another.
	/// </summary>
	private string currentAnimationName = string.Empty;

	private bool isTransitioningAnimation;

	private bool isWidened;

	public TkParticleCleaningTruckHelper CleanTruckParticleHelper
	{
		get
		{
			return cleanTruckParticleHelper;
		}
	}

	public override void Initialise(TkVehicleNavigationAgent navigationAgent)
	{
		vehicleType = TkVehicleType.CleaningTruck;
		gateTarget = GateTarget.IAP_CleaningTruck;
		base.Initialise(navigationAgent);
		foreach (TkScalableCollider scalableCollider in scalableColliders)
		{
			scalableCollider.Initialise();
		}
		container.Initialise(this);
		container.OnDumpingStarted += OnDumpingStarted;
		container.OnDumpingComplete += OnDumpingComplete;
		vacuum.Initialise(container);
		// Views the base particle helper as the cleaning-truck variant, to reach its spray,
		// disc-spray and vacuum effects.
		cleanTruckParticleHelper = vehicleParticleHelper as TkParticleCleaningTruckHelper;
		vehicleAnimationPlayer.TryGetClipLength("An_Vehicle_Widen", out widenAnimationLength);
		vehicleAnimationPlayer.TryGetClipLength("An_Vehicle_GoBack", out closeAnimationLength);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		container.OnDumpingStarted -= OnDumpingStarted;
		container.OnDumpingComplete -= OnDumpingComplete;
		TkUtils.CancelInvokeHelperEnumerator(enableVacuumButton);
		TkUtils.CancelInvokeHelperEnumerator(playWidenDrivingAnimation);
	}

	protected override void SetUpUIHelper()
	{
		vehicleUIHelper = new TkCleaningTruckUIHelper();
		base.SetUpUIHelper();
	}

	protected override void OnVehicleActivatedAction()
	{
		base.OnVehicleActivatedAction();
		// A truck activated while its container is dumping keeps its vacuum button locked.
		if (container.IsDumping())
		{
			ToggleVacuumButtonInput(false);
		}
		PlayNormalDrivingAnimation();
	}

	protected override void OnVehicleDeactivatedAction()
	{
		base.OnVehicleDeactivatedAction();
		// This reduces to isWidened || isTransitioningAnimation: the truck is closed and the
		// button reset whether it is fully open or still animating.
		if (isWidened || (!isWidened && isTransitioningAnimation))
		{
			ToggleVacuum(false);
			(vehicleUIHelper as TkCleaningTruckUIHelper).ResetVacuumButton();
		}
		cleanTruckParticleHelper.StopSprays();
		cleanTruckParticleHelper.StopDiscSprays();
		vehicleAnimationPlayer.Stop("An_Vehicle_Driving_Normal");
	}

	public override void SetVehicleBusy()
	{
		// The button is locked before the base marks the truck busy.
		ToggleVacuumButtonInput(false);
		base.SetVehicleBusy();
	}

	public override void SetVehicleNotBusy()
	{
		// The base clears busy first, so ToggleVacuumButtonInput sees isBusy false and can enable
		// the button.
		base.SetVehicleNotBusy();
		ToggleVacuumButtonInput(true);
	}

	private void OnDumpingStarted()
	{
		ToggleVacuum(false);
		// ToggleVacuum(false) has already scheduled the button re-enable. That callback runs
		// ToggleVacuumButtonInput(true), which resolves to false while dumping, so the button
		// stays locked until OnDumpingComplete.
		SetVehicleBusy();
		(vehicleUIHelper as TkCleaningTruckUIHelper).ResetVacuumButton();
	}

	private void OnDumpingComplete()
	{
		SetVehicleNotBusy();
	}

	public override void OnTriggeredEnvironmentInteractible()
	{
		container.ToggleBlocksInContainerCollision(false);
	}

	public override void OnFinishedWithEnvironmentInteractible()
	{
		container.ToggleBlocksInContainerCollision(true);
	}

	public void ToggleVacuum(bool on)
	{
		// Cancelling both pending callbacks first means a quick second toggle replaces the earlier
		// transition's delayed calls instead of adding to them.
		TkUtils.CancelInvokeHelperEnumerator(enableVacuumButton);
		TkUtils.CancelInvokeHelperEnumerator(playWidenDrivingAnimation);
		ToggleVacuumButtonInput(false);
		vacuum.ToggleVacuuming(on);
		SetVehicleBusy();
		if (on)
		{
			WidenTruck();
			ChangeColliderScale(true, widenAnimationLength);
		}
		else
		{
			CloseTruck();
			ChangeColliderScale(false, closeAnimationLength);
		}
	}

	private void ToggleVacuumButtonInput(bool on)
	{
		// A request to turn off always passes through as off. A request to turn on, on the active
		// truck, becomes true only when the truck is neither busy nor dumping; for example, active
		// with isBusy true gives false. On an inactive truck, a true request passes through as
		// true.
		bool on2 = ((!on || !base.IsActiveVehicle) ? on : (!isBusy && !container.IsDumping()));
		(vehicleUIHelper as TkCleaningTruckUIHelper).ToggleVacuumButtonInput(on2);
	}

	private void WidenTruck()
	{
		isTransitioningAnimation = true;
		cleanTruckParticleHelper.StopDiscSprays();
		vehicleAnimationPlayer.Stop(currentAnimationName);
		vehicleAnimationPlayer.PlayBlend("An_Vehicle_Widen", 1f, 0.3f);
		currentAnimationName = "An_Vehicle_Widen";
		// Both callbacks fire after widenAnimationLength, when the widen clip has finished.
		playWidenDrivingAnimation = InvokeHelper.Invoke(delegate
		{
			PlayWidenedDrivingAnimation();
		}, widenAnimationLength);
		enableVacuumButton = InvokeHelper.Invoke(delegate
		{
			ToggleVacuumButtonInput(true);
		}, widenAnimationLength);
	}

	private void PlayWidenedDrivingAnimation()
	{
		// While the container is dumping, the truck stays busy after the clip ends;
		// OnDumpingComplete clears it later.
		if (!container.IsDumping())
		{
			SetVehicleNotBusy();
		}
		isTransitioningAnimation = false;
		isWidened = true;
		vehicleAnimationPlayer.Stop(currentAnimationName);
		vehicleAnimationPlayer.PlayBlend("An_Vehicle_Driving_Widen", 1f, 0.3f);
		currentAnimationName = "An_Vehicle_Driving_Widen";
		cleanTruckParticleHelper.PlaySprays();
		cleanTruckParticleHelper.PlayDiscSprays();
		cleanTruckParticleHelper.PlayVacuumParticle();
		brushSoundId = vehicleSoundHelper.PlaySound("sfx_brush_rotate", base.transform.position);
		waterSoundId = vehicleSoundHelper.PlaySound("sfx_clean_water", base.transform.position);
		vacuumSoundId = vehicleSoundHelper.PlaySound("sfx_clean_suck", base.transform.position);
	}

	private void CloseTruck()
	{
		isTransitioningAnimation = true;
		vehicleAnimationPlayer.Stop(currentAnimationName);
		vehicleAnimationPlayer.PlayBlend("An_Vehicle_GoBack", 1f, 0.3f);
		currentAnimationName = "An_Vehicle_GoBack";
		vehicleSoundHelper.StopSound("sfx_brush_rotate");
		vehicleSoundHelper.StopSound("sfx_clean_water");
		vehicleSoundHelper.StopSound("sfx_clean_suck");
		cleanTruckParticleHelper.StopSprays();
		cleanTruckParticleHelper.StopVacuumParticle();
		cleanTruckParticleHelper.StopDiscSprays();
		playWidenDrivingAnimation = InvokeHelper.Invoke(delegate
		{
			PlayNormalDrivingAnimation();
		}, closeAnimationLength);
		enableVacuumButton = InvokeHelper.Invoke(delegate
		{
			ToggleVacuumButtonInput(true);
		}, closeAnimationLength);
	}

	private void PlayNormalDrivingAnimation()
	{
		if (!container.IsDumping())
		{
			SetVehicleNotBusy();
		}
		isTransitioningAnimation = false;
		isWidened = false;
		// The flags update even for an inactive truck, but the driving loop only starts on the
		// active one.
		if (base.IsActiveVehicle)
		{
			vehicleAnimationPlayer.Stop(currentAnimationName);
			vehicleAnimationPlayer.PlayBlend("An_Vehicle_Driving_Normal", 1f, 0.3f);
			currentAnimationName = "An_Vehicle_Driving_Normal";
		}
	}

	private void ChangeColliderScale(bool useScaledSize, float speed)
	{
		TkScalableCollider[] array = scalableColliders;
		foreach (TkScalableCollider tkScalableCollider in array)
		{
			if (useScaledSize)
			{
				tkScalableCollider.ScaleCollider(0f);
			}
			else
			{
				tkScalableCollider.ResetCollider(0f);
			}
		}
	}
}
