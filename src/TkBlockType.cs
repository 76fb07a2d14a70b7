/// <summary>
/// NONE is -1, so an unset value reads as WALL.
/// </summary>
public enum TkBlockType
{
	NONE = -1,
	WALL = 0,
	ROOF = 1,
	ROOF_COMBINED = 2
}
