namespace DRATEREX.IAP.Overlay.UI
{
	/// <summary>
	/// View contract: show, hide, initialize, attach a controller, and turn interaction on or off.
	/// </summary>
	public interface IUIView
	{
		void Show ();
		void Hide ();
		void SetController (IUIController controller);
		void Initialize ();
		void EnableInteraction ();
		void DisableInteraction ();
	}
}
