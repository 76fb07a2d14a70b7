namespace DRATEREX.CrossPromotion.Events
{
    /// <summary>
    /// The cross-promotion events namespace; the settings screen imports it, and the events it uses
    /// live in DRATEREX.Base.EventAggregator.
    /// </summary>
    internal static class NamespaceDoc
    {
    }
}
