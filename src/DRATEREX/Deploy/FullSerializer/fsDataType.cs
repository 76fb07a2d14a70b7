namespace DRATEREX.Deploy.FullSerializer
{
	/// <summary>
	/// Identifies the type of a fsData object.
	/// </summary>
	public enum fsDataType
	{
		/// <summary>
		/// This type is separate from DRATEREX.Base.FullSerializer.fsDataType. The numbers match
		/// (Array 0 to Null 6), but converting between them needs a cast.
		/// </summary>
		Array = 0,
		Object,
		Double,
		Int64,
		Boolean,
		String,
		Null,
	}
}
