/*
 * Request states: None is 0, the default, followed by Pending through Timeout.
 */
namespace DRATEREX.Base.WWWSupport.Services {
    public enum DPBaseWWWRequestState {
        None = 0,
        Pending,
        Running,
        Completed,
        Cancelled,
        Timeout
    }
}
