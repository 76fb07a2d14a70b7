/*
 * Drives a camera rig made of a pivot transform with the camera as its child. Each Update eases
 * the pivot toward a followed target, eases the camera's local z toward a zoom target and applies
 * damped yaw from the rotate buttons. It then clamps the pivot's position and yaw to
 * CameraSettings. Initialise must run first: it registers the singleton and waits for the UI
 * manager to hand over the left and right rotate buttons. Once the pivot reaches a followed
 * vehicle, the vehicle's building-area state picks the zoom and shows or hides the buttons, and
 * tutorial progress switches between two zoom ranges.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TkCameraController : MonoBehaviour, ITkMainGameComponent
{
	private	static	TkCameraController				_instance;
	public	static	TkCameraController				Instance => _instance;

	/// <summary>
	/// Raised on every frame the pivot is within one unit of the target horizontally, not just once
	/// on arrival.
	/// </summary>
	public	System.Action						OnCameraMovedToTarget;

	/// <summary>
	/// Raised with the matching zoom and button change on every frame the reached vehicle is found
	/// inside or outside its building area.
	/// </summary>
	public	System.Action						OnTargetVehicleInBuildingArea;
	public	System.Action						OnTargetVehicleOutBuildingArea;

	[Range(0.1f, 20f)]
	[SerializeField]
	private float						SensitiveRotateY = 1f;

	[SpaceAttribute(10)]
	[SerializeField]
	private float						followTargetSpeed = 5f;
	[SerializeField]
	private float						buttonRotateSpeed = 15f;
	[SerializeField]
	private float						rotateToCenterSpeed = 2f;
	[SerializeField]
	private float						zoomSpeed = 2;

	[SerializeField]
	private Camera						mainGameCamera;
	[SerializeField]
	private Transform					pivotTransform;
	/// <summary>
	/// Copy of the inspector follow speed, taken in Initialise and restored by
	/// RevertCameraSpeedToDefault.
	/// </summary>
	private	float						followTargetSpeedDefault;

	[SerializeField]
	private CameraSettings				currentSetting;

	[Range(0, 0.99f)]
	[SerializeField]
	private float						DampeningFactorRotateY;
	private	ZenvoRix.DPInput			touchEventSender;

	private	TkRaycastCamera 			raycastCamera;

	/// <summary>
	/// Only y is written, and Rotate uses it as degrees per frame around world axes.
	/// </summary>
	private Vector3						rotateYVelocity;

	/// <summary>
	/// Scratch vector shared by ApplyAndClampYRotation and ClampTransition; each overwrites it
	/// before use.
	/// </summary>
	private	Vector3						tempVector3;

	private	bool						followTarget;
	/// <summary>
	/// True while the rotate buttons are shown. It gates yaw input; when false, the pivot eases
	/// back to zero rotation.
	/// </summary>
	private	bool						listenForRotate;
	/// <summary>
	/// Set from outside; the rotate buttons can only be shown while this is true.
	/// </summary>
	private	bool						cameraRotationActivated;
	/// <summary>
	/// While set, ZoomIn and ZoomOut leave targetZoom alone so the tutorial zoom is kept.
	/// </summary>
	private bool						animalGreetZoom = false;

	/// <summary>
	/// Local camera position that the zoom eases toward. Only z is set, and it is negative, so the
	/// camera sits behind the pivot.
	/// </summary>
	private	Vector3						targetZoom;

	private	TkVehicle					targetVehicleToFollow;
	private	Transform					targetTransformToFollow;
	
	private	TkMainUIButton				leftRotateButton, rightRotateButton;

	public	Transform					PivotTransform { get => pivotTransform; set => pivotTransform = value; }
	public	Camera						MainGameCamera => mainGameCamera;

	/// <summary>
	/// Handle of the pending tutorial zoom callback, kept so a new request or OnDestroy can cancel
	/// it.
	/// </summary>
	private System.Collections.IEnumerator completedZoomVehicelInTutorial;

	/// <summary>
	/// Only the first call takes effect. The rotate buttons arrive later through
	/// OnUIManagerInitialised, and the zoom starts at the farthest normal distance, ZoomLimit.Max.
	/// </summary>
	public void Initialise()
	{
        if(_instance == null)
		{
			_instance = this;
			raycastCamera = mainGameCamera.GetComponent<TkRaycastCamera>();
			raycastCamera.Initialise();
			
			TkUIManager.OnUIManagerInitialised += InitializeRotateButtons;

			followTargetSpeedDefault = followTargetSpeed;
			targetZoom = new Vector3(0,0,-currentSetting.ZoomLimit.Max);
		}
	}

	private void OnDestroy() 
	{
		CleanUIEvents();
		// Stops a pending tutorial callback from running after this object is gone.
		InvokeHelper.CancelInvoke(completedZoomVehicelInTutorial);
	    _instance = null;
    }


	/// <summary>
	/// Runs once because it unsubscribes itself first. Button handlers are hooked only when both
	/// buttons exist, and rotation stays off until the buttons are shown.
	/// </summary>
	public void InitializeRotateButtons()
	{
		TkUIManager.OnUIManagerInitialised -= InitializeRotateButtons;

		leftRotateButton	=	TkUIManager.Instance.GetMainUIButton(TkMainUIButtonType.RotateLeft);
		rightRotateButton	=	TkUIManager.Instance.GetMainUIButton(TkMainUIButtonType.RotateRight);

		if(leftRotateButton != null && rightRotateButton != null)
		{
			leftRotateButton.OnButtonHeldDown	+=	OnLeftRotateButtonDown;
			rightRotateButton.OnButtonHeldDown	+=	OnRightRotateButtonDown;
		}

		listenForRotate = false;
	}

	/// <summary>
	/// Undoes the subscriptions made in Initialise and InitializeRotateButtons so neither the
	/// static event nor the buttons call into this object.
	/// </summary>
	private void CleanUIEvents()
	{
		TkUIManager.OnUIManagerInitialised -= InitializeRotateButtons;

		if(leftRotateButton != null && rightRotateButton != null)
		{
			leftRotateButton.OnButtonHeldDown	-=	OnLeftRotateButtonDown;
			rightRotateButton.OnButtonHeldDown	-=	OnRightRotateButtonDown;
		}
	}

	public void ToggleCameraDrivingMode(bool on)
	{
		if(raycastCamera != null)
		{
			raycastCamera.ToggleDrivingMode(on);
		}
	}

	/// <summary>
	/// Disabling hides the buttons before clearing the flag. Enabling only permits the buttons;
	/// they appear when a followed vehicle is reached inside a building area.
	/// </summary>
	public void ToggleBuildingAreaCameraFunctionality(bool on)
	{
		if(!on)
		{
			ShowOrHideBuildingAreaButtons(false);
		}

		cameraRotationActivated	= on;
	}

	public void ShowOrHideBuildingAreaButtons(bool show, System.Action OnCallBack = null)
	{
		// Rotation listening and button visibility follow the same condition, so asking to show
		// while rotation is deactivated hides the buttons instead. The callback is passed only to
		// the right button's show or hide call.
		listenForRotate			= 	cameraRotationActivated && show == true;

		if(cameraRotationActivated && show == true)
		{
			leftRotateButton.ShowObject(null);
			rightRotateButton.ShowObject(OnCallBack);
		}
		else
		{
			leftRotateButton.HideObject(null,true);
			rightRotateButton.HideObject(OnCallBack,true);
		}
	}

	/// <summary>
	/// Overrides how many units per second FollowTarget moves the pivot, until
	/// RevertCameraSpeedToDefault is called.
	/// </summary>
	public	void SetCameraSpeed(float	speed)
	{
		followTargetSpeed = speed;
	}
	
	public	void RevertCameraSpeedToDefault()
	{
		followTargetSpeed = followTargetSpeedDefault;
	}
	
	/// <summary>
	/// Sets the zoom target to TutorialZoomInVehicle and keeps ZoomIn and ZoomOut from changing it
	/// until the callback fires.
	/// </summary>
	public void ZoomInVehicelInTutorial(System.Action onCompletedZoomIn)
	{
		animalGreetZoom = true;

		// The delay is the remaining zoom distance divided by zoomSpeed, scaled by 0.07. For a
		// camera at z -80, TutorialZoomInVehicle 50 and zoomSpeed 2: |80 - 50| / 2 = 15, and 15 *
		// 0.07 = 1.05.
		var	time = Mathf.Abs(Mathf.Abs(this.mainGameCamera.transform.localPosition.z) - Mathf.Abs(currentSetting.TutorialZoomInVehicle)) / zoomSpeed ;
			targetZoom = new Vector3(0,0,-currentSetting.TutorialZoomInVehicle);

		// A new request replaces any pending one, so only the latest callback runs.
		InvokeHelper.CancelInvoke(completedZoomVehicelInTutorial);
		completedZoomVehicelInTutorial = InvokeHelper.Invoke(() =>
		{
			animalGreetZoom = false;
			onCompletedZoomIn();
		}, time * 0.07f);
	}

	private void Update()
	{
		// Clamping runs after movement so neither following nor rotation leaves the pivot outside
		// its limits in a rendered frame.
		ApplyMovement();
		ClampTransition();
	}

	private void ApplyMovement()
	{
		if(followTarget)
		{
			FollowTarget();
		}
		
		ApplyZoom();
		ApplyAndClampYRotation();	
	}

	/// <summary>
	/// Both zoom methods only pick a target, and ApplyZoom eases toward it. The limits are stored
	/// as positive distances and negated; the tutorial range applies until the tutorial is
	/// completed.
	/// </summary>
	private void ZoomIn()
	{
		if(!animalGreetZoom)
		{
			var InZoomLimit = !TkDataManager.Instance.IsTutorialCompleted ? -currentSetting.TutorialZoomLimit.Min : -currentSetting.ZoomLimit.Min;

			targetZoom = new Vector3(0,0,InZoomLimit);
		}
	}

	private void ZoomOut()
	{
		if(!animalGreetZoom)
		{
			var OutZoomLimit = !TkDataManager.Instance.IsTutorialCompleted ? -currentSetting.TutorialZoomLimit.Max : -currentSetting.ZoomLimit.Max;

			targetZoom = new Vector3(0,0,OutZoomLimit);
		}
	}
	
	private void ApplyZoom()
	{
		// Lerping from the current position each frame gives an ease-out. With deltaTime 0.016 and
		// zoomSpeed 2, the camera covers 3.2% of the remaining gap per frame.
		Vector3 pos = Vector3.Lerp(mainGameCamera.transform.localPosition, targetZoom, Time.deltaTime * zoomSpeed);
		
		mainGameCamera.transform.localPosition = pos;
	}

	private void ApplyAndClampYRotation()
	{
		if(listenForRotate)
		{
			// Makes up to ten tries. Each try rotates by the velocity; if the yaw leaves
			// pivotRotateLimit, it restores the previous angles, damps the velocity and retries
			// with the smaller step. An in-range result ends the loop by setting the counter to
			// 10.
			for(float RotateYPower = 0; RotateYPower < 10; RotateYPower++)
			{
				tempVector3 = pivotTransform.localEulerAngles;

				pivotTransform.Rotate(rotateYVelocity, Space.World);
	
				var ClampedRotation		= pivotTransform.localEulerAngles;
				bool	XAngle			= ClampedRotation.y >= currentSetting.pivotRotateLimit.Min;
				bool	YAngle			= pivotTransform.localEulerAngles.y <= currentSetting.pivotRotateLimit.Max;
		
				if(!(XAngle && YAngle))
				{
					pivotTransform.localEulerAngles = tempVector3;
					rotateYVelocity *= DampeningFactorRotateY;
				}
				else
				{
					RotateYPower = 10;
				}
			}

			// Damped once more every frame, so the velocity fades even when the first try
			// succeeds.
			rotateYVelocity *= DampeningFactorRotateY;
		}
		else
		{
			// The sum of squared Euler angles serves as distance from zero rotation; at 0.5 or
			// below, the pivot is left as it is.
			float	sqrMagnitudePivot	=	Vector3.SqrMagnitude(pivotTransform.localEulerAngles);

			if(sqrMagnitudePivot > 0.5f)
			{
				// The pivot eases back to zero rotation while the buttons are hidden, and any
				// stored velocity is dropped so it does not spin when they return.
				pivotTransform.localRotation	=	Quaternion.Lerp(pivotTransform.localRotation, Quaternion.Euler(Vector3.zero), Time.deltaTime * rotateToCenterSpeed);
			}

			rotateYVelocity = Vector3.zero;
		}
	}

	private void FollowTarget()
	{
		if(followTarget && targetTransformToFollow != null)
		{
			// Only the horizontal position follows the target; the pivot keeps its own height.
			Vector3		posiiton	 =	targetTransformToFollow.position;
			posiiton.y				 =	pivotTransform.position.y;

			// Moves at most followTargetSpeed * deltaTime per frame; a speed of 5 at 60 fps is
			// about 0.083 units.
			pivotTransform.position	 =	Vector3.MoveTowards(pivotTransform.position, posiiton, Time.deltaTime * followTargetSpeed);

			Vector3	vecToTargetPos 	 =	pivotTransform.position - targetTransformToFollow.position;
			vecToTargetPos.y		 =	0f;

			float	sqrMagnitude	=	Vector3.SqrMagnitude(vecToTargetPos);

			// A squared distance under 1 means within one unit horizontally; from then on, the
			// event and the building-area check run every frame.
			if(sqrMagnitude < 1)
			{
				OnCameraMovedToTarget?.Invoke();
				CheckTargetVehicleLocation();
			}
		}
	}

	private void ClampTransition()
	{		
		// With zero padding, the pivot is clamped exactly to XLimit and ZLimit, and y is left
		// unchanged.
		Vector2	padding		=	Vector2.zero;

		tempVector3 		= 	pivotTransform.position;
		tempVector3.x		=	Mathf.Clamp(tempVector3.x, currentSetting.XLimit.Min - padding.x, currentSetting.XLimit.Max + padding.x);
		tempVector3.z		=	Mathf.Clamp(tempVector3.z, currentSetting.ZLimit.Min - padding.y, currentSetting.ZLimit.Max + padding.y);
		
		pivotTransform.position =	tempVector3;

		tempVector3 						=	pivotTransform.localEulerAngles;
		tempVector3.y						=	Mathf.Clamp(tempVector3.y,	currentSetting.pivotRotateLimit.Min,	currentSetting.pivotRotateLimit.Max);
		pivotTransform.localEulerAngles		=	tempVector3;
	}

	private void CheckTargetVehicleLocation()
	{
		// Only a vehicle target has a building area to check.
		if(targetVehicleToFollow != null)
		{
			if(targetVehicleToFollow.IsInBuildingArea())
			{
				OnTargetVehicleInBuildingArea?.Invoke();
				TargetVehicleInBuildingArea();
			}
			else
			{
				OnTargetVehicleOutBuildingArea?.Invoke();
				TargetVehicleOutBuildingArea();
			}
		}
	}

	private void TargetVehicleInBuildingArea()
	{
		ZoomIn();

		// The listenForRotate checks keep these per-frame calls from re-showing or re-hiding
		// buttons already in that state.
		if(!listenForRotate)
		{
			ShowOrHideBuildingAreaButtons(true);
		}
	}

	private void TargetVehicleOutBuildingArea()
	{
		ZoomOut();

		if(listenForRotate)
		{
			ShowOrHideBuildingAreaButtons(false);
		}
	}

	private void OnYRotate(float deltaYRotation)
	{
		// NaN input is dropped so it cannot spread into the accumulated velocity.
		if(float.IsNaN(deltaYRotation))
			return;

		// Each call adds at most 10 * SensitiveRotateY, with the sign inverted: a delta of 4 at
		// sensitivity 1 subtracts 4 from the yaw velocity.
		deltaYRotation = Mathf.Clamp(deltaYRotation, -10f, 10f);
		rotateYVelocity.y -= (deltaYRotation * SensitiveRotateY);
	}

	public void SetFollowTarget(TkVehicle vehicle)
	{
		followTarget			= true;
		targetVehicleToFollow	= vehicle;
		targetTransformToFollow	= vehicle.transform;
	}

	/// <summary>
	/// Leaves targetVehicleToFollow untouched, so a vehicle set earlier still drives the
	/// building-area checks.
	/// </summary>
	public void SetFollowTarget(Transform target)
	{
		followTarget			= true;
		targetTransformToFollow	= target;
	}

	/// <summary>
	/// Clears both targets; the pivot stays where it is.
	/// </summary>
	public void StopFollowingTarget()
	{
		followTarget			= false;
		targetTransformToFollow	= null;
		targetVehicleToFollow	= null;
	}

	/// <summary>
	/// Called on each frame the button is held and scaled by deltaTime: speed 15 at 0.016 s passes
	/// 0.24.
	/// </summary>
	private void OnLeftRotateButtonDown()
	{
		OnYRotate(-buttonRotateSpeed * Time.deltaTime);
	}

	private void OnRightRotateButtonDown()
	{
		OnYRotate( buttonRotateSpeed * Time.deltaTime);
	}
}

/// <summary>
/// XLimit and ZLimit bound the pivot's world position. ZoomLimit and TutorialZoomLimit are camera
/// distances that get negated into local z, and pivotRotateLimit bounds the pivot's local yaw in
/// degrees.
/// </summary>
[Serializable]
public class CameraSettings
{
	public	FloatRange	XLimit				=	new FloatRange(0,0);
	public	FloatRange	ZLimit				=	new FloatRange(0,0);
	public	FloatRange	RotateLimit			=	new FloatRange(0,0);
	public	FloatRange	ZoomLimit			=	new FloatRange(0,0);
	public	FloatRange	pivotRotateLimit	=	new FloatRange(-720f, 720f);
	[Space(10)]
	public	FloatRange	TutorialZoomLimit	=	new FloatRange(0,0);
	/// <summary>
	/// Distance used by ZoomInVehicelInTutorial, also negated into local z.
	/// </summary>
	public	float		TutorialZoomInVehicle =	50;
}
