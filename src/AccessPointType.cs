/// <summary>
/// Where the store was opened from: a trigger on the map or a button of the UI.
/// </summary>
public enum AccessPointType
{
    AccessPoint_Map,
    AccessPoint_UI
}
