namespace DRATEREX.IAP.Base
{
    /// <summary>
    /// An item the store base sells: its id, the app store's product id and type, and what the app store
    /// said of it (its localized price, whether it is owned).
    /// </summary>
    public class BaseItemData
    {
        public BaseItemData(string id, string itemPrice, int itemType, string storeProductId)
        {
            this.ID = id;
            this.ItemPrice = itemPrice;
            this.ItemType = itemType;
            this.StoreProductID = storeProductId;
        }

        public string ID { get; private set; }

        /// <summary>
        /// The app store's localized price string, empty until the store has answered.
        /// </summary>
        public string ItemPrice { get; set; }

        /// <summary>
        /// An Overlay.Data.ItemType value.
        /// </summary>
        public int ItemType { get; private set; }

        public string StoreProductID { get; private set; }

        public bool IsBought { get; set; }
    }
}
