/*
 * Shows a loading overlay over a web view through a lazily created singleton. On first access the
 * overlay is loaded from a Resources prefab, chooses its landscape or portrait object as
 * loadingCanvas, and starts hidden. ShowLoading and HideLoading toggle that canvas, and hiding
 * also closes the generic message popup and raises OnHideLoading. The connection-problem methods
 * swap the spinner and the popup panel, and Escape runs HomeButtonLogic.
 */
using UnityEngine;

namespace DRATEREX.CrossPromotion
{
	public class CPWebViewLoadingOverlay : MonoBehaviour
	{
		#region Variables

		[SerializeField]
		private GameObject landscape;

		[SerializeField]
		private GameObject portrait;

		private static CPWebViewLoadingOverlay instance;

		public System.Action OnHideLoading;

		[SerializeField]
		private GameObject loadingCanvas;
		[SerializeField]
		private GameObject popUpPanel;
		[SerializeField]
		private GameObject loadingSprite;

		#endregion

		// Singleton 
		public static CPWebViewLoadingOverlay Instance
		{
			get { return GetInstance(); }
		}

		public bool IsVisible
		{
			get { return loadingCanvas.activeInHierarchy; }
		}


		/// <summary>
		/// The orientation canvas is chosen before HideLoading runs, because HideLoading
		/// deactivates whatever loadingCanvas currently refers to.
		/// </summary>
		static CPWebViewLoadingOverlay GetInstance()
		{
			if (instance == null)
			{
				var go = Resources.Load("CPWebViewLoadingOverlay") as GameObject;

				GameObject goInstatiated= GameObject.Instantiate(go) as GameObject;

				goInstatiated.name = typeof(CPWebViewLoadingOverlay).Name;


				instance = goInstatiated.GetComponent<CPWebViewLoadingOverlay>();


				

				instance.SelectCPModuleBaseOnGameOrientation();

				instance.HideLoading();

				instance.popUpPanel.SetActive(false);


			}
			return instance;
		}

		/// <summary>
		/// Method that select base on Game orientation the style of our module from the 2(landscape,portrait).
		/// </summary>
		void SelectCPModuleBaseOnGameOrientation()
		{
			// Orientation is read once, at creation; any non-landscape value, including
			// auto-rotation, selects portrait.
			if(Screen.orientation == ScreenOrientation.LandscapeLeft ||
			   Screen.orientation == ScreenOrientation.LandscapeRight || 
			   Screen.orientation == ScreenOrientation.Landscape)
			{
				loadingCanvas = landscape.gameObject;
			}
			else
			{
				loadingCanvas = portrait.gameObject;
			}
		}

		public void ShowLoading()
		{
			loadingCanvas.SetActive(true);
			loadingSprite.SetActive(true);
			popUpPanel.SetActive(false);
		}

		public void HideLoading ()
		{
			loadingCanvas.SetActive(false);
			instance.popUpPanel.SetActive(false);
			DPGenericMessagePopUp.Close ();
			if (OnHideLoading!=null)
			{
				OnHideLoading ();
			}
		}

		/// <summary>
		/// Works like HideLoading but first clears CPLoader.SetIsModuleOnScreen; Update calls it
		/// when Escape, the Android back button, is pressed.
		/// </summary>
		public void HomeButtonLogic()
		{
			CPLoader.SetIsModuleOnScreen = false;
			loadingCanvas.SetActive(false);
			instance.popUpPanel.SetActive(false);
			DPGenericMessagePopUp.Close ();
			if (OnHideLoading!=null)
			{
				OnHideLoading ();
			}
		}

		/// <summary>
		/// Swaps the spinner for the popup panel and leaves the canvas as it is;
		/// CloseConectionProblemPopUp reverses the swap.
		/// </summary>
		public void ShowConectionProblemPopUp(){
			loadingSprite.SetActive(false);
			popUpPanel.SetActive(true);
		}

		public void CloseConectionProblemPopUp(){
			popUpPanel.SetActive(false);
			loadingSprite.SetActive(true);
		}

		#region Unity Methods

		/// <summary>
		/// Clears the static reference only when it points at this object, so the next Instance
		/// access builds a fresh overlay.
		/// </summary>
		void OnDestroy()
		{
			// reset singleton instance
			if (instance == this)
			{
				instance = null;
			}

			// destroy ourself
			GameObject.Destroy(this.gameObject);
		}

		void Update()
		{
			if (Input.GetKeyDown (KeyCode.Escape)) 
			{
				HomeButtonLogic ();
			}
		}

		#endregion
	}
}
