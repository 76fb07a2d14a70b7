using UnityEngine.Purchasing;

namespace DRATEREX.IAP.Base
{
	/// <summary>
	/// Describes errors that triggers unity's InitializeFailed function.
	/// </summary>
	public enum InitializeIAPBaseError
	{
		/// <summary>
		/// None = 0 is the default value.
		/// </summary>
		None = 0,
		Unknown,
		NoInternet,
		IAPDisabledOnDevice,
		NoIAPItems,
		AppUnknown
	}
}
