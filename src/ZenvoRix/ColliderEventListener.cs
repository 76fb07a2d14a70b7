/*
 * Passes the physics collision and trigger callbacks that Unity sends to this object on as C#
 * events, so other objects can subscribe instead of adding their own callback scripts to it. Each
 * callback raises its matching event with the same argument.
 */
using UnityEngine;

namespace ZenvoRix
{
	/// <summary>
	/// Listens for collision and trigger events and propagated them using events
	/// </summary>
	
	public class ColliderEventListener : MonoBehaviour
	{
		public delegate void HandleCollision ( Collision c );
		public delegate void HandleTrigger ( Collider c );
		
		public event HandleCollision OnCollisionEnterEvent;
		public event HandleCollision OnCollisionExitEvent;
		/// <summary>
		/// Stay events fire each physics step for as long as the contact lasts.
		/// </summary>
		public event HandleCollision OnCollisionStayEvent;
		
		public event HandleTrigger OnTriggerEnterEvent;
		public event HandleTrigger OnTriggerExitEvent;
		public event HandleTrigger OnTriggerStayEvent;
				
		
		/// <summary>
		/// The null check skips the call when nothing is subscribed, since invoking a null event
		/// would throw.
		/// </summary>
		void OnCollisionEnter ( Collision c ) {
			if (OnCollisionEnterEvent != null)
				OnCollisionEnterEvent ( c );
		}
		
		
		void OnCollisionStay (Collision c) {
			if (OnCollisionStayEvent != null)
				OnCollisionStayEvent ( c );
		}
		
		
		void OnCollisionExit ( Collision c ) {
			if (OnCollisionExitEvent != null)
				OnCollisionExitEvent ( c );
		}
		
		
		void OnTriggerEnter ( Collider c ) {
			if (OnTriggerEnterEvent != null)
				OnTriggerEnterEvent ( c );
		}
		
		
		void OnTriggerStay ( Collider c ) {
			if (OnTriggerStayEvent != null)
				OnTriggerStayEvent ( c );
		}
		
		
		void OnTriggerExit ( Collider c ) {
			if (OnTriggerExitEvent != null)
				OnTriggerExitEvent ( c );
		}
	}
}
