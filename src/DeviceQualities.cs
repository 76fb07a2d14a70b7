/// <summary>
/// Device tiers, lowest first: callers compare them by their order.
/// </summary>
public enum DeviceQualities
{
    LowEnd,
    Middle,
    High
}
