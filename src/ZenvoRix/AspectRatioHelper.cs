/*
 * Outlines in the scene view the screen area that each listed resolution or aspect ratio would
 * fill on the attached camera. Every frame, in the editor too, Update rebuilds data from the
 * Resolutions strings. Each AspectRatioData turns a width and height into four world-space
 * corners, and OnDrawGizmos joins them with lines in one colour per ratio.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace ZenvoRix
{
	/// <summary>
	/// Spits out all information usefull in determining if the camera is correctly set for the aspect ratio, just place it on the camera thats giving you trouble for practical use, else just attach it to an object and see if everything is ok.
	/// </summary>

	[ExecuteInEditMode]
	public class AspectRatioHelper : MonoBehaviour {
		
		/// <summary>
		/// Entries such as "1920x1080" or "16:9"; only the first two numbers are read.
		/// </summary>
		public List<string> Resolutions;
		public List<AspectRatioData> data = new List<AspectRatioData>();
		
		/// <summary>
		/// Random gizmo colour for each distinct width/height ratio, kept across rebuilds so a
		/// ratio keeps its colour.
		/// </summary>
		Dictionary<float, Color> aspects = new Dictionary<float, Color>();
		char[] sep = new char[] {'x', ':'};
		
		void Update () {
			if (Resolutions != null && Resolutions.Count > 0) {
				ReadData ();
			}
		}
		
		void ReadData () {
			data.Clear();
			foreach ( string s in Resolutions ) {
				// An entry with neither separator ends the whole pass, so entries after it are not
				// added.
				if ( !s.Contains("x") && !s.Contains(":") ) {
					return;
				}
				string[] str = s.Split ( sep );
				// A non-number or a missing second part throws and is logged below, skipping only
				// this entry.
				try {
					int x = Int32.Parse ( str[0] );
					int y = Int32.Parse ( str[1] );
					
					float aspectratio = (float)x / (float)y;
					
					Color c;
					if ( !aspects.ContainsKey ( aspectratio ) ) {
						c = new Color ( UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value );
						aspects.Add ( aspectratio, c );
					}
					
					Camera cam = GetComponent<Camera>();
					if (cam == null) throw new Exception ( "You need to attach this script to an object with a camera component !" );
					
					data.Add ( new AspectRatioData ( x, y, s, cam ) );
				}
				catch ( Exception e ) {
					Debug.LogError ( e.Message );
				}
			}
		}
		
		void OnDrawGizmos () {
			if ( data != null ) {
				foreach ( AspectRatioData ard in data ) {
					Color c;
					if ( !aspects.TryGetValue ( ard.aspectratio, out c ) ) {
						c = new Color ( UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value );
						aspects.Add ( ard.aspectratio, c );
					}
					
					Gizmos.color = c;
					Gizmos.DrawLine ( ard.lb, ard.rb );
					Gizmos.DrawLine ( ard.rb, ard.rt );
					Gizmos.DrawLine ( ard.rt, ard.lt );
					Gizmos.DrawLine ( ard.lt, ard.lb );				
				}
			}
		}
	}

	/// <summary>
	/// Aspect ratio data.
	/// </summary>
	public class AspectRatioData {
		public Vector3 lb;
		public Vector3 rb;
		public Vector3 lt;
		public Vector3 rt;
		public float aspectratio;
		public string name;
		
		public AspectRatioData ( int width, int height, string s, Camera camera ) {
			// Scales the rectangle to the full screen height. On a 1920x1080 screen, 4:3 gives a
			// ratio of 360 and a width of 1440, so x runs from 240 to 1680.
			float ratio = (float)Screen.height / (float)height;
			
			// Corners are projected through Camera.main at the attached camera's near clip
			// distance.
			lb = Camera.main.ScreenToWorldPoint ( new Vector3 ( Screen.width/2 - width*ratio/2, Screen.height/2 - height*ratio/2, camera.nearClipPlane ) );
			rb = Camera.main.ScreenToWorldPoint ( new Vector3 ( Screen.width/2 + width*ratio/2, Screen.height/2 - height*ratio/2, camera.nearClipPlane ) );
			lt = Camera.main.ScreenToWorldPoint ( new Vector3 ( Screen.width/2 - width*ratio/2, Screen.height/2 + height*ratio/2, camera.nearClipPlane ) );
			rt = Camera.main.ScreenToWorldPoint ( new Vector3 ( Screen.width/2 + width*ratio/2, Screen.height/2 + height*ratio/2, camera.nearClipPlane ) );
			
			aspectratio = (float)width / (float)height;
			name = s;
		}
	}
}
