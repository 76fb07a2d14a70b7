/*
 * Clamps the object's world or local position into a box of the given size around worldCenter
 * during each enabled update step, then raises OnPositionCorrect. The gizmo draws the same box, in
 * parent space when local is set.
 */
using UnityEngine;

namespace ZenvoRix
{
	/// <summary>
	/// Keeps the gameobject within a certain area.
	/// </summary>

	public class KeepInSquareArea : MonoBehaviour {
		
		public bool local = false;
		public Vector3 worldCenter;
		public Vector3 size;
		
		public delegate void EventHandler ( KeepInSquareArea kisa );
		/// <summary>
		/// Raised after every clamp, whether or not the position changed.
		/// </summary>
		public event EventHandler OnPositionCorrect;
		
		public bool doOnUpdate = false;
		public bool doOnFixedUpdate = true;
		public bool doOnLateUpdate = true;
		
		void FixedUpdate () {
			if (doOnFixedUpdate)
				KeepInSquare();
		}
		
		void Update () {
			if (doOnUpdate)
				KeepInSquare ();
		}
		
		void LateUpdate () {
			if (doOnLateUpdate)
				KeepInSquare();
		}
		
		void KeepInSquare () {
			Vector3 pos = local?transform.localPosition:transform.position;
			
			// Each axis stays within half the size on either side of the centre: with size.x 10
			// and centre 0, an x of 7 becomes 5.
			pos.x = Mathf.Clamp ( pos.x, worldCenter.x-(size.x/2), worldCenter.x+(size.x/2) );
			pos.y = Mathf.Clamp ( pos.y, worldCenter.y-(size.y/2), worldCenter.y+(size.y/2) );
			pos.z = Mathf.Clamp ( pos.z, worldCenter.z-(size.z/2), worldCenter.z+(size.z/2) );
			
			if (local)
				transform.localPosition = pos;
			else
				transform.position = pos;
			
			if (OnPositionCorrect!=null)
				OnPositionCorrect ( this );
		}
			
		void OnDrawGizmos () {
			if (!enabled) return;
			
			if (local && transform.parent != null)
				Gizmos.matrix = transform.parent.localToWorldMatrix;
			
			Gizmos.color = Color.blue;
			Gizmos.DrawWireCube ( worldCenter, size);
		}
	}
}
