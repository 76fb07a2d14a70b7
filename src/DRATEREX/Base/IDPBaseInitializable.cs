using DRATEREX.Base;

namespace DRATEREX.Base {
    /// <summary>
    /// This has the same shape as DRATEREX.CrossPromotion.IInitializable but is a separate
    /// interface.
    /// </summary>
    public interface IDPBaseInitializable {
        void Initialize();
    }
}
