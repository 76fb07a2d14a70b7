using UnityEngine;
using ZenvoRix.Promises;
using UnityEngine.SceneManagement;

namespace ZenvoRix {
		/// <summary>
		/// Every scene load goes through here, so the loading backend can change in one place.
		/// </summary>
		public  class UnityLoader {
			/**
			 * LoadLevelAdditive.
			 * Load a level as the second scene.
			 * This is a convenience wrapper to make it easy to change. (eg. use unity or easytouch loading)
			 */
			public static void LoadLevelAdditive(string scene) {
				// Additive keeps the current scenes, so the loader overlay sits on top of them.
				SceneManager.LoadScene(scene, LoadSceneMode.Additive);
			}

			/**
			 * LoadLevelAdditiveAsync.
			 */
			public static AsyncOperation LoadLevelAdditiveAsync (string scene) {
				return SceneManager.LoadSceneAsync(scene, LoadSceneMode.Additive);
			}

			/**
			 * LoadLevel
			 */
			public static void LoadLevel (string scene) {
				// Single unloads all scenes except objects marked DontDestroyOnLoad.
				SceneManager.LoadScene(scene, LoadSceneMode.Single);
			}

			/**
			 * LoadLevelAsync
			 */
			public static AsyncOperation LoadLevelAsync(string scene) {
				return SceneManager.LoadSceneAsync(scene, LoadSceneMode.Single);
			}
		}
}
