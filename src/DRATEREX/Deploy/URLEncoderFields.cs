/*
 * Field identifiers numbered from 0 in order. Inserting a member shifts every later value, so new
 * members go at the end.
 */
namespace DRATEREX.Deploy
{
	public enum URLEncoderFields
	{
		AndroidOBBMode = 0,
		AndroidKeyAlias,
		AndroidOBBExcludes,
		AndroidVersion,
		iOSLanguages,
		SettingsVersion,
		IAPModes,
		GoogleLVL,
		OBBVersion,
		GoogleLVLMod,
		GoogleLVLExp,  
		Android360AppKey,
		Android360AppID,
		AndroidHuaweiDrmKey,
		AndroidHuaweiDrmID
	}
}
