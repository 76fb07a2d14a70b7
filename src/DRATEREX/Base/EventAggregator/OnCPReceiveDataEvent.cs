namespace DRATEREX.Base.EventAggregator
{
    /// <summary>
    /// The cross-promotion document fetched from the backend; its payload's ToString() is the JSON text.
    /// DPBase publishes it, CPBackendData receives it.
    /// </summary>
    public class OnCPReceiveDataEvent : DPBaseEvent<object>
    {
    }
}
