using UnityEngine;

namespace ZenvoRix
{
	public class ConstantRotate : MonoBehaviour {

		public enum RotatingAxis { X, Y, Z };
		public RotatingAxis axis = RotatingAxis.Z;
		public float speed = 1;
		
		// the rotation applied in the last update
		private float increase;
		
		// if the rolling is toggled on or not
		private bool on = true;
		
		void Update () {
			// While off, increase keeps its last value, so GetLastIncrease does not drop to zero.
			if (!on) return;
			// speed is degrees per second about the object's local axis, so speed 90 gives a
			// quarter turn each second.
			increase = speed * Time.deltaTime;
			transform.Rotate ( axis == RotatingAxis.X?increase:0, axis==RotatingAxis.Y?increase:0, axis==RotatingAxis.Z?increase:0 );
		}
		
		public float GetLastIncrease () {
			return increase;
		}
		
		public void Toggle ( bool _on ) {
			on = _on;
		}
		
		public bool IsOn () {
			return on;
		}
	}
}
