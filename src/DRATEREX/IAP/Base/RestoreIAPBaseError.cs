using UnityEngine.Purchasing;

namespace DRATEREX.IAP.Base
{
	/// <summary>
	/// If user cancels the authentication process or 
	/// authentication process failed for any mentionable reason.
	/// </summary>
	public enum RestoreIAPBaseError
	{
		/// <summary>
		/// Unknown = 0 is also what default(RestoreIAPBaseError) yields.
		/// </summary>
		Unknown = 0,
		NotImplemented
	}
}
