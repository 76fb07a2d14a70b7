/*
 * Maps animation enum values to clip name strings held in a dictionary filled by the constructor
 * and read through a static lookup. The constructor stores itself as the static instance, so one
 * must be constructed before TryFindAnimationName is called, and a later construction replaces the
 * earlier one. The working state uses this lookup to pick a clip and falls back to path following
 * when a value has no entry.
 */
using System.Collections.Generic;

public class TkAnimalAnimationNameHelper
{
    static TkAnimalAnimationNameHelper instance;
    private Dictionary<TkAnimationAnimalNameEnum, string> animalAnimationNameDictionay;

    public TkAnimalAnimationNameHelper()
    {
        instance = this;
        animalAnimationNameDictionay = new Dictionary<TkAnimationAnimalNameEnum, string>();
        // Dictionary.Add throws on a repeated key, so each enum value may be listed only once;
        // some names differ from their enum, e.g. Animal_VehicleHitObstacle maps to
        // An_Animal_OnVehicleHorn.
        animalAnimationNameDictionay.Add( TkAnimationAnimalNameEnum.Animal_VehicleDriving, "An_Animal_OnVehicleDriving" );
        animalAnimationNameDictionay.Add( TkAnimationAnimalNameEnum.Animal_VehicleHitObstacle, "An_Animal_OnVehicleHorn" );
        animalAnimationNameDictionay.Add( TkAnimationAnimalNameEnum.Animal_VehicleIdle, "An_Animal_OnVehicleIdle" );
        animalAnimationNameDictionay.Add( TkAnimationAnimalNameEnum.Animal_VehicleWaveLeft, "An_Animal_OnVehicleWaveLeft" );
        animalAnimationNameDictionay.Add( TkAnimationAnimalNameEnum.Animal_VehicleWaveRight, "An_Animal_OnVehicleWaveRight" );
        animalAnimationNameDictionay.Add( TkAnimationAnimalNameEnum.Animal_VehicleWaveStandUp, "An_Animal_OnVehicleWaveStandUp" );
        animalAnimationNameDictionay.Add( TkAnimationAnimalNameEnum.Animal_CheckBlueprint, "An_Animal_CheckBlueprint" );
        animalAnimationNameDictionay.Add( TkAnimationAnimalNameEnum.Animal_Cheer, "An_Animal_Cheer" );
        animalAnimationNameDictionay.Add( TkAnimationAnimalNameEnum.Animal_Greet, "An_Animal_Greet" );
        animalAnimationNameDictionay.Add( TkAnimationAnimalNameEnum.Animal_Hammer, "An_Animal_Hammer" );
        animalAnimationNameDictionay.Add( TkAnimationAnimalNameEnum.Animal_PathFinding, "An_Animal_PathFinding" );
        animalAnimationNameDictionay.Add( TkAnimationAnimalNameEnum.Animal_Screwing, "An_Animal_Screwing" );
        animalAnimationNameDictionay.Add( TkAnimationAnimalNameEnum.Animal_StandIdle, "An_Animal_StandIdle" );
        animalAnimationNameDictionay.Add( TkAnimationAnimalNameEnum.Animal_Shock, "An_Animal_Shock" );
        animalAnimationNameDictionay.Add( TkAnimationAnimalNameEnum.Animal_Run, "An_Animal_Run" );
    }

    /// <summary>
    /// Returns false and leaves name empty for an enum value with no entry.
    /// </summary>
    public static bool TryFindAnimationName( TkAnimationAnimalNameEnum nameEnum, out string name )
    {
        bool isExist = false;
        name = string.Empty;

        if ( instance.animalAnimationNameDictionay.ContainsKey( nameEnum ) )
        {
            name = instance.animalAnimationNameDictionay[nameEnum];
            isExist = true;
        }

        return isExist;
    }
}
