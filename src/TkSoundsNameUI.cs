/// <summary>
/// Sound names for interface actions: general menu buttons, save-slot selection and deletion, the
/// logo page, one selection sound per vehicle on the activation screen, and game page controls. The
/// GamePage group also holds sfx_-prefixed rotation sounds for the crane, wrecking ball, tank and
/// drill, plus confetti.
/// </summary>
public class TkSoundsNameUI
{
	//General
	public const string Map_Select = "ui_save_select";
	public const string Delete_Map = "ui_save_delete";
	public const string UI_Button = "ui_button";
	public const string Back_Button = "ui_back_button";
	public const string Start_Button = "ui_start_button";

	//LogoPage
	public const string UI_Logo = "ui_game_logo";

	//ActivateVehicle
	public const string Bulldozer_Select = "ui_select_bulldozer";
	public const string Crane_Select = "ui_select_crane";
	public const string DumpTruck_Select = "ui_select_dump_truck";
	public const string WreckingBall_Select = "ui_select_wrecking_ball";
	public const string Tank_Select = "ui_select_tank";
	public const string Drill_Select = "ui_select_drill";
	public const string CleaningTruck_Select = "ui_select_cleaning truck";

	//GamePage
	public const string Vehicle_General_Button = "ui_press_button";
	public const string Vehicle_Lever = "ui_lever";
	public const string Crane_Rotation = "sfx_crane_rotation";
	public const string WreckingBall_Rotation = "sfx_wrecking_ball_rotation";
	public const string Tank_Rotation = "sfx_tank_rotation";
	public const string Drill_Rotation = "sfx_drill_rotation";
	public const string Confetti = "sfx_confetti";
}
