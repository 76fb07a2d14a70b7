using System;

namespace DRATEREX.Deploy.FullSerializer
{
	/// <summary>
	/// An AOT-capable converter is a converter that can work in an environment where no code
	/// generation of any sort is permitted (such as an iOS device). In addition to being AOT-capable,
	/// it must also support some form of versioning.
	/// </summary>
	public interface fsIAotConverter
	{
		/// <summary>
		/// This is a separate type from DRATEREX.Base.FullSerializer.fsIAotConverter, even though
		/// the members are identical.
		/// </summary>
		Type ModelType { get; }
		fsAotVersionInfo VersionInfo { get; }
	}
}
