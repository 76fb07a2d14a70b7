namespace DRATEREX.Base.EventAggregator
{
    /// <summary>
    /// A module reports it is up; the payload is its module key (the cross-promotion one publishes
    /// "DPCrosspromotion"). DPBase waits for it before announcing the launch.
    /// </summary>
    public class OnModuleInitializedEvent : DPBaseEvent<string>
    {
    }
}
