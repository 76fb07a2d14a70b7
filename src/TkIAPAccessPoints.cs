/// <summary>
/// Turns a place in the game (the map or the UI vehicle bar) plus a purchasable object type into
/// the access-point string passed to the store. On the map, the three building types get their own
/// map strings, while the four vehicle types reuse the garage strings. The UI branch only knows the
/// four vehicles. Building types there, like any unmatched pair, fall through to string.Empty.
/// </summary>
public class TkIAPAccessPoints
{
    public const string ACCESS_POINT_UI_CLEAN = "vehiclebar_cleaner";
    public const string ACCESS_POINT_UI_TANK = "vehiclebar_tank";
    public const string ACCESS_POINT_UI_DRILL = "vehiclebar_drill";
    public const string ACCESS_POINT_UI_CRANE = "vehiclebar_crane";

    public const string ACCESS_POINT_GARAGE_CLEAN = "parking_cleaner";
    public const string ACCESS_POINT_GARAGE_TANK = "parking_tank";
    public const string ACCESS_POINT_GARAGE_DRILL = "parking_drill";
    public const string ACCESS_POINT_GARAGE_CRANE = "parking_crane";

    public const string ACCESS_POINT_MAP_ROOF = "map_roof";
    public const string ACCESS_POINT_MAP_CARWARSH = "map_carwash";
    public const string ACCESS_POINT_MAP_PAINT = "map_paintfactory";

    public static string GetAccessPoint(AccessPointType accessPointType, TkIAPObjectType IAPObjectTpye)
    {
        switch (accessPointType)
        {
            case AccessPointType.AccessPoint_Map:
                {
                    switch (IAPObjectTpye)
                    {
                        case TkIAPObjectType.WashingStation:
                            {
                                return ACCESS_POINT_MAP_CARWARSH;
                            }
                        case TkIAPObjectType.PaintingMachine:
                            {
                                return ACCESS_POINT_MAP_PAINT;
                            }
                        case TkIAPObjectType.RoofMachine:
                            {
                                return ACCESS_POINT_MAP_ROOF;
                            }

                        // A Map request for a vehicle returns the garage string; for example, Tank
                        // gives parking_tank.
                        case TkIAPObjectType.Tank:
                            {
                                return ACCESS_POINT_GARAGE_TANK;
                            }

                        case TkIAPObjectType.Drill:
                            {
                                return ACCESS_POINT_GARAGE_DRILL;
                            }
                        case TkIAPObjectType.CleaningTruck:
                            {
                                return ACCESS_POINT_GARAGE_CLEAN;
                            }

                        case TkIAPObjectType.Crane:
                            {
                                return ACCESS_POINT_GARAGE_CRANE;
                            }
                    }
                }


                // Reached only when the inner switch matched nothing, such as an unknown object
                // type, so the method ends with the empty string below.
                break;
            case AccessPointType.AccessPoint_UI:
                {
                    switch (IAPObjectTpye)
                    {
                        case TkIAPObjectType.CleaningTruck:
                            {
                                return ACCESS_POINT_UI_CLEAN;
                            }

                        case TkIAPObjectType.Tank:
                            {
                                return ACCESS_POINT_UI_TANK;
                            }

                        case TkIAPObjectType.Drill:
                            {
                                return ACCESS_POINT_UI_DRILL;
                            }

                        case TkIAPObjectType.Crane:
                            {
                                return ACCESS_POINT_UI_CRANE;
                            }

                    }
                }
                // Reached for WashingStation, PaintingMachine, RoofMachine or any other type
                // without a UI entry.
                break;

        }
        // Also the result for an access point type other than the two handled above; callers
        // receive an empty string rather than null.
        return string.Empty;
    }
}
