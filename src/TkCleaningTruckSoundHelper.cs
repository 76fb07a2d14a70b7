/*
 * After base initialisation, sets the cleaning truck's engine, horn and background-music sound
 * names in the fields the base sound helper exposes.
 */
using DG.Tweening;
using UnityEngine;

public class TkCleaningTruckSoundHelper : TkVehicleSoundHelper
{
	private TkCleaningTruck cleaningTruck;

	public override void Initialise(TkVehicle vehicle)
	{
		base.Initialise(vehicle);
		cleaningTruck = vehicle as TkCleaningTruck;
		drivingSoundName = "sfx_clean_engine";
		hornSoundName = "sfx_clean_horn";
		bgmName = "BackgroundMusicNormal";
	}
}
