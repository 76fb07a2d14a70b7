using UnityEngine;

namespace ZenvoRix
{
	/// <summary>
	/// This class is used to align an object to a camera at the beginning of the game by calculating a offsetting towards it's supposed to be alignment stance
	/// </summary>

	[ExecuteInEditMode]
	public class ScreenAlign : MonoBehaviour {
		
		public Camera cameraToAlignTo;
		[SerializeField]
		private Mode mode = Mode.DistanceToEdgeBased;
		private enum Mode {
			RelativeToScreenSizeBased,
			DistanceToEdgeBased
		}
		
		[EasyEditor.Visibility("mode", Mode.RelativeToScreenSizeBased)]
		public float oldScreenWidth = 1024;
		[EasyEditor.Visibility("mode", Mode.RelativeToScreenSizeBased)]
		public float oldScreenHeight = 768;
		[EasyEditor.Visibility("mode", Mode.DistanceToEdgeBased)]
		public float distanceFromLeftEdge = 0.5f;
		
		/// <summary>
		/// In play mode the component disables itself before its first Update, so the alignment
		/// only runs in the editor.
		/// </summary>
		void Start () {
			if ( Application.isPlaying ) {
				enabled = false;
			}
		}
		
		void Update () {
			// Nothing is moved while no camera is assigned.
			if (cameraToAlignTo != null) {
				float multiplier = 0;
				// Get the right and front facing vectors of the camera local space , we need those to calculalte the right values for proportional distance due to the nature of the cameras aspectratio property
				Vector3 nR = cameraToAlignTo.transform.right;
				Vector3 nF = cameraToAlignTo.transform.forward;
				// calculate the depth of our target
		        float depth = Vector3.Dot(transform.position - cameraToAlignTo.transform.position, nF);
		        // current screenwidth
				float curW = Screen.width;
				// get the center of the screen
		        float halfW = (curW/2);
				// halfW equals centerX, so the left and right points below are the screen's left
				// and right edges.
				float centerX = (curW/2);
				
				// When we use RelativeToScreenSizeBased mode we use this additional knowledge in combination with the old screenwidth to height ratio to compute the sideoffset that should be applied
				if (mode==Mode.RelativeToScreenSizeBased) {
					// Get the measured aspect ratio from which the measured coord system was based on ( 1280 / 800 ) for instance
					float oldW = oldScreenWidth / oldScreenHeight;
					// Get the new aspect ratio
					float newW = curW / Screen.height;
					// Get the ratio of the new aspect ratio to the old one
					float ratio = newW / oldW;
					// Apply the ratio to half the screen width
					float neededW = halfW / ratio;
					
					// Get the screen points in the viewport, in the current width and height
					Vector3 nleftPlane = new Vector3(centerX - neededW, 0, 0);
					Vector3 nrightPlane = new Vector3(centerX + neededW, 0, 0);
					
					// Convert them into the world points that occupy what we're trying to screen wise
					Vector3 objLeftWorld = cameraToAlignTo.ScreenToWorldPoint(new Vector3(nleftPlane.x, nleftPlane.y, depth));
					Vector3 objRightWorld = cameraToAlignTo.ScreenToWorldPoint(new Vector3(nrightPlane.x, nrightPlane.y, depth));
					
					// Project the distance between the worldspace points based on the right vector that represents the horizontal axis in local camera space, if he wasnt rotated he'd be horizontal relatively to the screen
					float worldDist = Vector3.Dot((objRightWorld - objLeftWorld), nR);
					
					Vector3 origin = objRightWorld;
					
					// Get the distance between the right edge and our position
					float objDot = Vector3.Dot((origin - transform.position), nR);
		
					// objRatio is the object's distance from the old layout's right edge as a
					// fraction of its width. One minus that is its fraction from the left, so an
					// object at the centre gives 0.5.
					float objRatio = objDot / worldDist;
					
					// Set the multiplier to that distance in regards of this one since it will turn this into the needed multiplier for the sideoffset
					multiplier = 1 - objRatio;
				}
				// in DistanceToEdgeBased mode it's pretty simple 
				else {
					// we simply set the mixin multiplier to be that what we need the object to be distanced from the left edge
					multiplier = distanceFromLeftEdge;
				}
				
				// Get the screen points in the viewport based on the center height
				Vector3 leftPlane = new Vector3(centerX - halfW, 0, 0);
				Vector3 rightPlane = new Vector3(centerX + halfW, 0, 0);
				
				// Convert them into the world points that occupy what we're trying to screen wise
				Vector3 objLeftWorldS = cameraToAlignTo.ScreenToWorldPoint(new Vector3(leftPlane.x, leftPlane.y, depth));
				Vector3 objRightWorldS = cameraToAlignTo.ScreenToWorldPoint(new Vector3(rightPlane.x, rightPlane.y, depth));
				
				// Project the distance between the worldspace points based on the right vector that represents the horizontal axis in local camera space, if he wasnt rotated he'd be horizontal relatively to the screen
				float worldDistS = Vector3.Dot((objRightWorldS - objLeftWorldS), nR);
				
				Vector3 originS = objLeftWorldS;
				
				// multiply the distance with the multiplier to get the proper distance needed for our global offsetting
				float distanceS = worldDistS * multiplier;
				
				// Get the distance between the object and it's offsetted position
				float objDotS = Vector3.Dot((transform.position - originS), nR);
				
				// Move the object by the difference of those distances
				Vector3 shift = (distanceS - objDotS) * nR;
				transform.position += shift;
				
			}
		}
	}
}
