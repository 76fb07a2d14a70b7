using System;

namespace DRATEREX.Deploy.FullSerializer
{
	/// <summary>
	/// This is a separate type from the DRATEREX.Base.FullSerializer interface, and ref lets
	/// callbacks swap the fsData instance.
	/// </summary>
	public interface fsISerializationCallbacks
	{
		void OnBeforeSerialize(Type storageType);
		void OnAfterSerialize(Type storageType, ref fsData data);

		void OnBeforeDeserialize(Type storageType, ref fsData data);
		void OnAfterDeserialize(Type storageType);
	}
}
