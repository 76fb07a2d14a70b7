/*
 * Each frame, in the editor too, gives the particle system a random hue at the set saturation and
 * brightness.
 */
using UnityEngine;

namespace ZenvoRix
{
	[ExecuteInEditMode]
	public class RandomParticleStartColor : MonoBehaviour {
		
		public float saturation = 0.8f;
		public float brightness = 0.8f;
		
		void Update () {
			GetComponent<ParticleSystem>().startColor = HSBColorModel.FromAhsb(255, Random.Range( 0f, 360f), saturation, brightness);
		}
		
	}
}
