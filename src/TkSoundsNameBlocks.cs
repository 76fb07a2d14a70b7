/// <summary>
/// Sound names for building blocks and roofs, grouped by event (destroyed, landing on the ground,
/// pushed) and by material (wood, metal and concrete). The Concrete constants map to names that end
/// in stone. Block push sounds use the sfx_wall_ prefix, while roof sounds use sfx_roof_.
/// Decoration_Added is the only entry outside the material grid.
/// </summary>
public class TkSoundsNameBlocks
{
	//Destory
	public const string Block_Destroy_Wood = "sfx_block_destroy_wood";
	public const string Block_Destroy_Metal = "sfx_block_destroy_metal";
	public const string Block_Destroy_Concrete = "sfx_block_destroy_stone";

	//Falling on Ground
	public const string Block_On_Ground_Wood = "sfx_block_on_ground_wood";
	public const string Block_On_Ground_Metal = "sfx_block_on_ground_metal";
	public const string Block_On_Ground_Concrete = "sfx_block_on_ground_stone";

	//Push
	public const string Block_Push_Wood = "sfx_wall_wood_push";
	public const string Block_Push_Metal = "sfx_wall_metal_push";
	public const string Block_Push_Concrete = "sfx_wall_stone_push";

	//Roof on Walls
	public const string Roof_Destroy_Wood = "sfx_roof_destroy_wood";
	public const string Roof_Destroy_Metal = "sfx_roof_destroy_metal";
	public const string Roof_Destroy_Concrete = "sfx_roof_destroy_stone";

	//Falling on Ground
	public const string Roof_On_Ground_Wood = "sfx_roof_on_ground_wood";
	public const string Roof_On_Ground_Metal = "sfx_roof_on_ground_metal";
	public const string Roof_On_Ground_Concrete = "sfx_roof_on_ground_stone";

	//Push
	public const string Roof_Push_Wood = "sfx_roof_push_wood";
	public const string Roof_Push_Metal = "sfx_roof_push_metal";
	public const string Roof_Push_Concrete = "sfx_roof_push_stone";

	public const string Decoration_Added = "sfx_wall_decoration";
}
