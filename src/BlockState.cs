/// <summary>
/// Whether a building block can be picked up and moved (Available) or is held by a vehicle,
/// container or animation (Busy).
/// </summary>
public enum BlockState
{
    Available,
    Busy
}
