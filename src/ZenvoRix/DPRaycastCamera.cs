/*
 * Registers this camera's raycast settings with DPRaycaster in Start and removes them in
 * OnDestroy, so the shared camera list holds only live components.
 */
using UnityEngine;
using EasyEditor;

namespace ZenvoRix
{
    [RequireComponent(typeof(Camera))]
	public class DPRaycastCamera : MonoBehaviour
	{
		public float rayDistance = 1000;
		public LayerMask mask = ~0;
		[Comment("If true, raycast will not be cast if the touch is over Unity >4.6 UI elements.")]
		public bool blockedByUI = true;
		public bool debugRay = true;
		public Color debugColor = Color.white;
		public DPRaycastMode raycastMode = DPRaycastMode.Raycast3D;

		void Start ()
		{
			DPRaycaster.AddRaycastCamera (this);
		}

		void OnDestroy ()
		{
			DPRaycaster.RemoveRaycastCamera (this);
		}
	}
}
