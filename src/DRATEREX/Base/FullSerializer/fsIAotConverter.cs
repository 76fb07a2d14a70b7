using System;

namespace DRATEREX.Base.FullSerializer {
    /// <summary>
    /// An AOT-capable converter is a converter that can work in an environment where no code
    /// generation of any sort is permitted (such as an iOS device). In addition to being AOT-capable,
    /// it must also support some form of versioning.
    /// </summary>
    public interface fsIAotConverter {
        /// <summary>
        /// This has the same shape as DRATEREX.Deploy.FullSerializer.fsIAotConverter, but the two
        /// are separate types and implementing one does not satisfy the other.
        /// </summary>
        Type ModelType { get; }
        fsAotVersionInfo VersionInfo { get; }
    }
}
