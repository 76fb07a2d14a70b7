/*
 * Item kinds numbered 0 to 2; Consumable is first, so it is the default.
 */
namespace DRATEREX.IAP.Overlay.Data
{
	public enum ItemType
	{
		Consumable,
		NonConsumable,
		Subscription
	}
}
