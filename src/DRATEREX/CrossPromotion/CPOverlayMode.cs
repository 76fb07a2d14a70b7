namespace DRATEREX.CrossPromotion
{
	/// <summary>
	/// Numbering starts at 1, so 0 is not a named mode. This enum is a separate type from
	/// DRATEREX.Deploy.Runtime.OverlayMode.
	/// </summary>
	public enum CPOverlayMode
	{
		FullCrossPromotion = 1,
		SettingPageOnly = 2
	}
}
