/// <summary>
/// String constants holding the clip names an animal character's animations use, for name-based
/// lookups like those in TkAnimationPlayer. Each value must match a clip name exactly. They fall
/// into general actions, goal cheering and actions while riding a vehicle; the non-loop variants
/// name separate clips from their looping counterparts.
/// </summary>
public class TkAnimationAnimalName
{
	public const string Animal_CheckBlueprint 					= "An_Animal_CheckBlueprint";
	public const string Animal_Cheer 							= "An_Animal_Cheer";
	public const string Animal_Greet 							= "An_Animal_Greet";
	public const string Animal_Hammer 							= "An_Animal_Hammer";
	public const string Animal_PathFinding 						= "An_Animal_PathFinding";
	public const string Animal_Run								= "An_Animal_Run";
	public const string Animal_Shock							= "An_Animal_Shock";
	public const string Animal_Screwing 						= "An_Animal_Screwing";
	public const string Animal_StandIdle 						= "An_Animal_StandIdle";
	public const string Animal_StandIdle_NonLoop				= "An_Animal_StandIdle_NonLoop";
	public const string Animal_Sad 								= "An_Animal_Sad";

    public const string Animal_Cheer_Goal						= "An_Animal_Cheer_Goal";
    public const string An_Animal_Cheer_Idle					= "An_Animal_Cheer_Idle";


    public const string Animal_OnVehicleDriving             = "An_Animal_OnVehicleDriving";
    /// <summary>
    /// This hit-obstacle entry holds the horn clip's name, not a name built from the words hit
    /// obstacle.
    /// </summary>
    public const string Animal_OnVehicleHitObstacle         = "An_Animal_OnVehicleHorn";
    public const string Animal_OnVehicleIdle                = "An_Animal_OnVehicleIdle";
    public const string Animal_OnVehicleWaveLeft            = "An_Animal_OnVehicleWaveLeft";
    public const string Animal_OnVehicleWaveRight           = "An_Animal_OnVehicleWaveRight";
    public const string Animal_OnVehicleWaveStandUp         = "An_Animal_OnVehicleWaveStandUp";
	public const string Animal_OnVehicleWaveStandUp_NonLoop 	= "An_Animal_OnVehicleWaveStandUp_NonLoop";
}
