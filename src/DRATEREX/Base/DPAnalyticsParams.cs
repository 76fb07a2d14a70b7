/*
 * Names three analytics parameters, numbered 0 through 2 in declaration order.
 */
namespace DRATEREX.Base {
    public enum DPAnalyticsParams {
        GameID = 0,
        TileID = 1,
        On = 2
    }
}
