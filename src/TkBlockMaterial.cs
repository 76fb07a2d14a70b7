/// <summary>
/// Block materials numbered 0 to 2 with NONE as -1, so an unset value is CONCRETE, not NONE.
/// </summary>
public enum TkBlockMaterial
{
	NONE = -1,
	CONCRETE = 0,
	METAL = 1,
	WOOD = 2
}
