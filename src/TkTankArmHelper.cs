/// <summary>
/// Uses the shared vehicle arm behaviour unchanged, as the tank's own arm type.
/// </summary>
public class TkTankArmHelper : TkVehicleArmHelper
{
   
}
