using UnityEngine;

namespace ZenvoRix {
	public class ExampleLoader : MonoBehaviour {
		/**
		 * Load the scene you created in the Example folder.
		 */
		public static void LoadScene (string name) {
			Loader.LoadScene (name);
		}
		public void Start () {
		}

		// Add the back button overlay.
		private void OnLoadAdditionalScenes  (Loader loader) {
            
			// Every example scene but the index gets a back button overlay.
			if (Loader.GetLoadingScene () != "allexamples") {
                
				UnityLoader.LoadLevelAdditive ("backbutton");
			} 
        }
	}
}
