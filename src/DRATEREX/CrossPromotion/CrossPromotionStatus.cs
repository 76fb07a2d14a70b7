namespace DRATEREX.CrossPromotion
{
	/// <summary>
	/// Cross promotion status - "Hide" for hidden status and "Show" for show status.
	/// </summary>
	public enum CrossPromotionStatus
	{
		/// <summary>
		/// Numbering starts at 1, so default(CrossPromotionStatus) is 0, which is neither Hide nor
		/// Show.
		/// </summary>
		Hide = 1,
		Show = 2
	}
}
