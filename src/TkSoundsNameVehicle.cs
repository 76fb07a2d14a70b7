/// <summary>
/// Sound names for each construction vehicle: crane, dump truck, bulldozer, wrecking ball, tank,
/// cleaning truck and drill. Every vehicle has a horn entry and a drive entry, and each drive value
/// ends in _engine. Each vehicle also has tool sounds such as the crane grab or the tank shot, with
/// three for the cleaning truck. Vehicle_Reversing is the one entry not tied to a single vehicle.
/// </summary>
public class TkSoundsNameVehicle
{
	//Crane
	public const string Crane_Horn = "sfx_crane_horn";
	public const string Crane_Drive = "sfx_crane_engine";
	public const string Crane_Hand = "sfx_crane_grab";

	//DumpTruck
	public const string DumpTruck_Horn = "sfx_dump_truck_horn";
	public const string DumpTruck_Drive = "sfx_dump_truck_engine";
	public const string DumpTruck_Container = "sfx_dump_truck_container";

	//Bulldozer
	public const string Bulldozer_Horn = "sfx_bulldozer_horn";
	public const string Bulldozer_Drive = "sfx_bulldozer_engine";
	public const string Bulldozer_Shovel = "sfx_bulldozer_shovel";

	//WreckingBall
	public const string WreckingBall_Horn = "sfx_wrecking_ball_horn";
	public const string WreckingBall_Drive = "sfx_wrecking_ball_engine";
	public const string WreckingBall_Hit = "sfx_wrecking_ball_hit";
	
	//Tank
	public const string Tank_Horn = "sfx_tank_horn";
	public const string Tank_Drive = "sfx_tank_engine";
	public const string Tank_Shoot = "sfx_tank_shoot";

	//CleaningTruck
	public const string CleaningTruck_Horn = "sfx_clean_horn";
	public const string CleaningTruck_Drive = "sfx_clean_engine";
	public const string CleaningTruck_Suck = "sfx_clean_suck";
	public const string CleaningTruck_Water = "sfx_clean_water";
	public const string CleaningTruck_Brush = "sfx_brush_rotate";

	//Drill
	public const string Drill_Horn = "sfx_drill_horn";
	public const string Drill_Drive = "sfx_drill_engine";
	public const string Drill_Drilling = "sfx_drill_drill";

	//General
	public const string Vehicle_Reversing = "sfx_vehicle_backwards";
}
