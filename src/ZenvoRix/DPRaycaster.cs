using UnityEngine;
using System.Collections.Generic;

namespace ZenvoRix {
	/// <summary>
	/// Routes every DPInput touch phase through the registered cameras and delivers it to the first
	/// DPRaycastReceiver that is hit.
	/// </summary>
	public static class DPRaycaster {
		#region static fields
		//qaque type that hold RaycastHit, used to do comparison of 2d or 3d raycast
		private static RaycastHit rayHit;
		private static RaycastHit2D rayHit2D;
		private static List<RaycastHit2D> rayHit2DList;
		
		//info struct that hold the touch, world position, receiver of type and raycastCamera
		private static DPRaycastHit hitInfo;

		//ray hold by the ScreenPointTReay methods
		private static Ray ray;

		//list of camera used for raycast
		private static List<DPRaycastCamera> raycastCameraList = new List<DPRaycastCamera>();

		//subscription to DPInput.OnTouchDown
		private static bool listeningToTouchEventSender = false;
		#endregion

		#region public methods
		//Enable Raycast
		public static void EnableRaycast () {
			ListenTouchEventSender ();
		}
		//Disable Raycast
		public static void DisableRaycast () {
			UnlistenTouchEventSender ();
		}
		//add a new dprayCastCamera to the RaycastCameraList
		public static void AddRaycastCamera (DPRaycastCamera camera) {
			// Adding any camera also subscribes to input, so EnableRaycast is not needed once a
			// camera exists.
			ListenTouchEventSender ();
			if (camera != null && !raycastCameraList.Contains (camera)) {
				raycastCameraList.Add (camera);
			}
			// Re-sorted on every add, so a camera depth changed later only takes effect at the
			// next registration.
			raycastCameraList.Sort (SortCamera);
		}

		//remove a dpraycastCamera from the raycastCameraList
		public static void RemoveRaycastCamera (DPRaycastCamera camera) {
			if (camera != null && raycastCameraList.Contains (camera)) {
				raycastCameraList.Remove (camera);
			}
			//if raycastCameraList is empty, then stop listeneing to TouchDown
			if (raycastCameraList.Count == 0) {
				UnlistenTouchEventSender ();
			}
		}
		#endregion

		#region private sorting method of the registered cameras
		//sort the DPRaycastCamera against the depth of their monobehaviour Camera
		static int SortCamera (DPRaycastCamera a, DPRaycastCamera b) {
			// Descending depth order, so the topmost rendered camera is tried first.
			if (a.GetComponent<Camera> ().depth > b.GetComponent<Camera> ().depth)
				return -1;
			if (a.GetComponent<Camera> ().depth == b.GetComponent<Camera> ().depth)
				return 0;
			return 1;
		}
		#endregion

		//control the input sender subscription
		#region listenTouchEvent
		static void ListenTouchEventSender () {
			if (!listeningToTouchEventSender) {
				listeningToTouchEventSender = true;
				DPInput.Instance.OnTouchUp += HandleOnTouchUp;
				DPInput.Instance.OnTouching += HandleOnTouching;
				DPInput.Instance.OnTouchDown += HandleOnTouchDown;
			}
		}

		static void UnlistenTouchEventSender () {
			if (listeningToTouchEventSender) {
				listeningToTouchEventSender = false;
				// DPInput may already be destroyed during shutdown, so it is checked before
				// unsubscribing.
				if (DPInput.Instance) {
					DPInput.Instance.OnTouchUp -= HandleOnTouchUp;
					DPInput.Instance.OnTouching -= HandleOnTouching;
					DPInput.Instance.OnTouchDown -= HandleOnTouchDown;
				}
			}
		}
		#endregion

		#region HandleTouch
		static void HandleOnTouchUp (DPTouch touch) {
			RaycastHitReceiver (touch);
		}

		static void HandleOnTouching (DPTouch touch) {
			RaycastHitReceiver (touch);
		}

		static void HandleOnTouchDown (DPTouch touch) {
			RaycastHitReceiver (touch);
		}
		#endregion
		
		#region private methods
		//spread the Raycast received from TouchEvents
		static void RaycastHitReceiver (DPTouch touch) {
			//for each raycast camera, check raycast properties, build the RayCast on touch.touchPosition, RaycastOver comparer or not, and send the raycastHit and receiver
			for (int i = 0; i < raycastCameraList.Count; i++) {
				//reset RaycastHit

				hitInfo = new DPRaycastHit ();

				//check touch and camera conditions
				DPRaycastCamera dpRaycastCamera = raycastCameraList[i];
				if (!dpRaycastCamera.enabled || IsBlockedByUI(touch, dpRaycastCamera))
					continue;

				//get ScreenPointToRay from Camera
				Camera camera = dpRaycastCamera.GetComponent<Camera>();
				ray = camera.ScreenPointToRay (touch.touchPosition);
				
				//debug ray with or without comparer
				if (dpRaycastCamera.debugRay) {
					Debug.DrawLine(ray.origin, ray.origin + ray.direction * dpRaycastCamera.rayDistance, dpRaycastCamera.debugColor);
				}
				
				
				//check RaycastMode
				switch (dpRaycastCamera.raycastMode) {
				case DPRaycastMode.Raycast3D:
					//call Unity3d physic for 3d raycast
					if (Physics.Raycast (ray, out rayHit, dpRaycastCamera.rayDistance, dpRaycastCamera.mask)) {
						//store RaycastHit result
						hitInfo.touch = touch;
						hitInfo.worldPosition = rayHit.point;
						// A collider without a receiver leaves raycastReceiver null, and the loop
						// moves on to the next camera instead of stopping.
						hitInfo.raycastReceiver = rayHit.collider.GetComponent<DPRaycastReceiver> ();
						hitInfo.camera = camera;
					}
					break;
						
				case DPRaycastMode.Raycast2D:
					//call Unity2d physic for 2d raycast
					rayHit2D = Physics2D.Raycast (ray.origin, ray.direction, dpRaycastCamera.rayDistance, dpRaycastCamera.mask);
					if (rayHit2D.collider != null) {
						//store RaycastHit result
						hitInfo.touch = touch;
						hitInfo.worldPosition = rayHit2D.point;
						hitInfo.raycastReceiver = rayHit2D.collider.GetComponent<DPRaycastReceiver> ();
						hitInfo.camera = camera;
					}
					break;

				case DPRaycastMode.Raycast2DSorted:
						//Another way to handle 2d raycast with the RaycastAll method and a secondary compare
						//call Unity2d.raycastAll to get all colliders under the touch
						List<RaycastHit2D> temporaryList = 
							new List<RaycastHit2D> (Physics2D.RaycastAll (ray.origin, ray.direction, dpRaycastCamera.rayDistance, dpRaycastCamera.mask));
						//perform a sort depending of the collider type and sorting layer. if none of them are out of interest then it sort with their distance to camera.
						temporaryList.Sort (SortRaycastHit2D);
						//Get the first item in the list
						rayHit2D = temporaryList.Count > 0 ? temporaryList [0] : new RaycastHit2D ();

						//no need to check compare result because it already was done previously.
						if (rayHit2D.collider != null) {
							//store RaycastHit result
							hitInfo.touch = touch;
							hitInfo.worldPosition = rayHit2D.point;
							hitInfo.raycastReceiver = rayHit2D.collider.GetComponent<DPRaycastReceiver> ();
							hitInfo.camera = camera;
						}
						break;
				}

				// Only the first camera in depth order that hits a receiver gets the event.
				if (hitInfo.raycastReceiver != null) {
					HandleRaycastHit(hitInfo);
					break;	//this break allow the return of only the closest within the cameras
				}
			}
		}

		private static bool IsBlockedByUI(DPTouch touch, DPRaycastCamera raycastCamera) {
			return touch.isOverUI && raycastCamera.blockedByUI;
		}

		//call receiver status depending of the touchPhase of the hit
		static void HandleRaycastHit (DPRaycastHit raycastHit) {
			if (raycastHit.raycastReceiver == null || !raycastHit.raycastReceiver.enabled)
				return;
			switch (raycastHit.touch.touchPhase) {
			case TouchPhase.Began:
				raycastHit.raycastReceiver.OnReceiverTouch (raycastHit);
				// Remembers which receiver the touch started on, for the TouchAndRelease check
				// when it ends.
				raycastHit.touch.raycastReceiver = raycastHit.raycastReceiver;
				break;
				
			case TouchPhase.Ended:
				raycastHit.raycastReceiver.OnReceiverRelease (raycastHit);
				// Release fires on whatever receiver is under the finger; TouchAndRelease fires
				// only if that is also where the touch began.
				if (raycastHit.raycastReceiver == raycastHit.touch.raycastReceiver) {
					raycastHit.raycastReceiver.OnReceiverTouchAndRelease (raycastHit);
				}
				break;

			default:	//moving & stationary
				raycastHit.raycastReceiver.OnReceiverTouching (raycastHit);
				break;
			}
		}

		//Handle Raycast2DSorted gesture, where the SortingProxy for each collider is compared
		static int SortRaycastHit2D (RaycastHit2D a, RaycastHit2D b) {
			IDPRaycastReceiverSortingProxy SortProxyA, SortProxyB;
			if (!GetSortingProxy (a, out SortProxyA) || !GetSortingProxy (b, out SortProxyB))
				return 0;
			if (SortProxyA.GetSortingLayerValue () > SortProxyB.GetSortingLayerValue ()) {
				return -1;
			}
			if (SortProxyA.GetSortingLayerValue () == SortProxyB.GetSortingLayerValue ()) {
				if (SortProxyA.GetOrderInLayer () > SortProxyB.GetOrderInLayer ()) {
					return -1;
				}
				if (SortProxyA.GetOrderInLayer () == SortProxyB.GetOrderInLayer ()) {
					return SortRaycastHit2DByPosition (a, b);
				}
				return 1;
			}
			return 1;
		}
		static int SortRaycastHit2DByPosition (RaycastHit2D a, RaycastHit2D b) {
			// The distance is to the object's own pivot, not to the camera.
			float distanceA = Vector2.Distance (a.point, a.transform.position);
			float distanceB = Vector2.Distance (b.point, b.transform.position);
			if (distanceA > distanceB) {
				return 1;
			}
			if (distanceA == distanceB) {
				return 0;
			}
			return -1;
		}
		//check and get RaycastSortingProxy from a raycastHit2D
		static bool GetSortingProxy (RaycastHit2D rayHit2D, out IDPRaycastReceiverSortingProxy proxy) {
			proxy = rayHit2D.collider.GetComponent<IDPRaycastReceiverSortingProxy> ();
			bool res = !(proxy == null);
			if (!res) {
				Debug.LogError ("Raycast receiver: " + rayHit2D.collider.gameObject.name + " doesn't implement IDPRaycastReceiverSortingProxy.");
			}
			return res;
		}

		#endregion
	}
	#region AdditionnalStructure
	//struct that define informations about the recast
	public struct DPRaycastHit {
		public DPTouch touch;
		public Vector3 worldPosition;
		public DPRaycastReceiver raycastReceiver;
		public Camera camera;
	}
	//Define the correct type of raycast
	public enum DPRaycastMode {
		Raycast3D,
		Raycast2D,
		Raycast2DSorted
	}
	
	public interface IDPRaycastReceiverSortingProxy {
		int GetSortingLayerValue ();
		int GetOrderInLayer ();
	}
	#endregion
}
