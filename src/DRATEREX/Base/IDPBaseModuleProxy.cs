/*
 * Contract for a module proxy: load and initialize the module, report its key, and report whether
 * it is on screen.
 */
namespace DRATEREX.Base {
    public interface IDPBaseModuleProxy {
        void LoadAndInitializeModule();
        string GetModuleKey();
        bool IsModuleOnScreen();
    }
}
