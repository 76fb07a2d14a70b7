/// <summary>
/// String constants for vehicle animation clip names. Bulldozer_Widen and CleaningTruck_Widen share
/// one value, as do Bulldozer_Close and CleaningTruck_GoBack, so both vehicles use the same clip
/// names for those moves.
/// </summary>
public class TkAnimationVehicleName
{
	public const string VehicleDriving 				= "An_Vehicle_Driving";
	public const string VehicleIdle 				= "An_Vehicle_Idle";
	public const string Bulldozer_Widen				= "An_Vehicle_Widen";
	public const string Bulldozer_Close				= "An_Vehicle_GoBack";
	public const string WreckingBall_Hit 			= "An_WreckingBall_Hit";
	public const string Drill_Drilling 				= "An_Drill_Drilling";
	public const string DumpTruck_Lower 			= "An_DumpTruck_Down";
	public const string DumpTruck_Raise 			= "An_DumpTruck_Up";
	public const string Tank_Shoot 					= "An_Tank_Shoot";
    public const string CleaningTruck_Widen            = "An_Vehicle_Widen";
    public const string CleaningTruck_GoBack        = "An_Vehicle_GoBack";
    public const string CleaningTruck_Driving_Normal   = "An_Vehicle_Driving_Normal";
    public const string CleaningTruck_Driving_Widen    = "An_Vehicle_Driving_Widen";
}
