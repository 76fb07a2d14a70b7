/*
 * Lists settings module kinds; NONE is first, so an unset value is NONE.
 */
namespace DRATEREX.Base.GameSettings {
    public enum DPGameSettingsModuleType {
        NONE,
        SFX,
        MUSIC,
        ADS,
        RESETIAP,
        RESETGAME,
        CUSTOM
    }
}
