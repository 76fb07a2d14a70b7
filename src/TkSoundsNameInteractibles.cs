/*
 * Holds the sound event names for interactable objects as string constants, so every caller uses
 * the same spelling. The class has no state or behavior.
 */
using UnityEngine;

public class TkSoundsNameInteractibles
{
	/// <summary>
	/// Conveyor belt sounds, for ground and roof belts.
	/// </summary>
	public	const	string	ConveyorBelt			=	"sfx_conveyor_belt";
	public	const	string	ConveyorBelt_Roof		=	"sfx_conveyor_roof_belt";

	public	const	string	Machine_Parking_Space	=	"ui_parking_space";

	/// <summary>
	/// Machine power switching sounds.
	/// </summary>
	public	const	string	Machine_On				=	"sfx_machine_on";
	public	const	string	Machine_Off				=	"sfx_machine_off";
	
	/// <summary>
	/// Block machine sounds: hum, slide, liquid and wall lights.
	/// </summary>
	public	const	string	Machine_Block_Hum		=	"sfx_machine_block_hum";
	public	const	string	Machine_Block_Slide		=	"sfx_machine_block_slide";
	public	const	string	Machine_Block_Liquid	=	"sfx_liquid";
	public	const	string	Machine_Block_Lights_On	=	"sfx_light_wall_on";

	/// <summary>
	/// Roof machine sounds, including its stomp and roof lights.
	/// </summary>
	public	const	string	Machine_Roof_Hum		=	"sfx_machine_roof_hum";
	public	const	string	Machine_Roof_Slide		=	"sfx_machine_roof_slide";
	public	const	string	Machine_Roof_Stomp		=	"sfx_machine_stomp";
	public	const	string	Machine_Roof_Lights_On	=	"sfx_light_roof_on";

	/// <summary>
	/// Painting machine sounds, including its arm.
	/// </summary>
	public	const	string	Machine_Painting_Hum	=	"sfx_color_machine_hum";
	public	const	string	Machine_Painting_On		=	"sfx_color_machine_on";
	public	const	string	Machine_Painting_Paint	=	"sfx_paint";
	public	const	string	Machine_Painting_Arm	=	"sfx_mech_arm";
	public	const	string	Machine_Painting_MachinePaint	=	"sfx_machine_paint";
	
	/// <summary>
	/// Six numbered piano hits.
	/// </summary>
	public	const	string	Piano_1					=	"sfx_piano_hit_1";
	public	const	string	Piano_2					=	"sfx_piano_hit_2";
	public	const	string	Piano_3					=	"sfx_piano_hit_3";
	public	const	string	Piano_4					=	"sfx_piano_hit_4";
	public	const	string	Piano_5					=	"sfx_piano_hit_5";
	public	const	string	Piano_6					=	"sfx_piano_hit_6";
}
