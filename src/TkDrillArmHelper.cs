/// <summary>
/// A drill arm with no behaviour beyond the base arm helper's.
/// </summary>
public class TkDrillArmHelper : TkVehicleArmHelper
{
    public TkDrillArmHelper()
    {
    }
}
