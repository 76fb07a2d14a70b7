using UnityEngine;
using DRATEREX.Deploy;
using DRATEREX.Deploy.Platforms;

namespace DRATEREX.Deploy.Runtime
{
	/// <summary>
	/// A generic manager to retrieve settings like "platform".
	/// 
	/// This is a simple and common kind of settings management to whom it should be possible to append
	/// design flags like wanting to have main cameras with "null" field in platform program etc.
	/// 
	/// DO NOT ADD FEATURE NOT COMMON FEATURES LIKE IAP, ADVERTISING. THESE ARE 'MODULES'.
	/// </summary>
	public enum CommonRuntimeSettings
	{
		/// <summary>
		/// The implicit values 0 to 15 follow declaration order, so inserting a member shifts the
		/// number of every later one.
		/// </summary>
		VCSVersion,

		UnityVersion,

		PlanName,

		Platform,

		BundleVersion, //2.20

		BundleIdentifier,

		BundleVersionCode, //2.20, Android

		IAPEnabled,

		OverlayMode, //CrossPromotion

		AdvertisementEnabled,

		OBBMode,

		OBBVersion,
		
		GoogleLVLKey,
		
		GoogleLVLMod,
		
		GoogleLVLExp,
		
		AndroidTargetSDK
	}

	/// <summary>
	/// None is 0 and the default.
	/// </summary>
	public enum OBBMode
	{
		None,
		TextAsset,
		Unity
	}

	/// <summary>
	/// Full is 0 and the default, and Disabled is 4.
	/// </summary>
	public enum OverlayMode
	{
		Full,
		NoAdverts,
		NoAdvertsNoExternals,
		NoAdvertsNoExternalsNoTracking,
		Disabled
	}

	/// <summary>
	/// This is a try-style lookup: the bool reports whether the key was found. C# requires value to
	/// be assigned on every return, found or not.
	/// </summary>
	public interface IRuntimeSettingsLoader
	{
		bool GetValue (string key, out string value);
	}
}
