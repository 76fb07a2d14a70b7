/*
 * Lets a GameObject with a collider receive touch raycast events: DPRaycaster calls the four
 * OnReceiver methods, and each raises its matching event. The events start with an empty delegate,
 * so raising them needs no null check.
 */
using UnityEngine;

namespace ZenvoRix {
	public class DPRaycastReceiver : MonoBehaviour {

		//raycast received events by collider in the scene
		public delegate void TouchHandler(DPRaycastHit touch);
		public event TouchHandler OnTouch = delegate{};
		public event TouchHandler OnTouching = delegate{};
		public event TouchHandler OnRelease = delegate{};
		public event TouchHandler OnTouchAndRelease = delegate{};
	
		void Awake () {
			//check collider
			if (GetComponent<Collider>() == null && GetComponent<Collider2D>() == null)
				Debug.LogError ("Raycast receiver: " + gameObject.name + " needs a collider");
		}

		public void OnReceiverTouch (DPRaycastHit raycastHit) {
			OnTouch (raycastHit);
		}

		public void OnReceiverTouching (DPRaycastHit raycastHit) {
			OnTouching (raycastHit);
		}

		public void OnReceiverRelease(DPRaycastHit raycastHit) {
			OnRelease (raycastHit);
		}

		public void OnReceiverTouchAndRelease (DPRaycastHit raycastHit) {
			OnTouchAndRelease (raycastHit);
		}
	}
}
