namespace DRATEREX.Deploy.FullSerializer
{
	/// <summary>
	/// Describes how object members should be serialized.
	/// </summary>
	public enum fsMemberSerialization
	{
		/// <summary>
		/// Only serialize fields marked with an attribute.
		/// </summary>
		OptIn = 0,
		
		/// <summary>
		/// Serialize all members except those marked with an attribute.
		/// </summary>
		OptOut = 1,

		/// <summary>
		/// Serialize as per the default policy.
		/// </summary>
		Default = 2
	}
}
