using System;

namespace DRATEREX.IAP.Overlay.Data
{
    /// <summary>
    /// The store's backend document (iapData): the items sold and the document's version. Read and
    /// written with JsonUtility, so its parts are public fields.
    /// </summary>
    [Serializable]
    public class IAPBackendData
    {
        public BackendItemData[] BackendItemDatas = new BackendItemData[0];
        public int BackendVersion;
        public ABTesting ABTestingID;
    }

    /// <summary>
    /// One item of the store: a product or a bundle of other items.
    /// </summary>
    [Serializable]
    public class BackendItemData
    {
        /// <summary>
        /// The app store's product id.
        /// </summary>
        public string ID;
        public string Title;
        public string Description;

        /// <summary>
        /// The localized price; the app store's price replaces the backend's once known.
        /// </summary>
        public string Price;
        public bool IsBought;
        public ItemType ItemType;

        /// <summary>
        /// The ids of the items a bundle holds; empty for a single item.
        /// </summary>
        public string[] BundleIncludedItems = new string[0];

        /// <summary>
        /// The access points where the item is featured, each with its picture.
        /// </summary>
        public AccessPointConfig[] AccessPointConfigs = new AccessPointConfig[0];

        /// <summary>
        /// The address of the item's video; empty for an item without one.
        /// </summary>
        public string VideoURL;
    }

    /// <summary>
    /// An access point (a place in the game that opens the store) that features an item, and the picture
    /// shown there.
    /// </summary>
    [Serializable]
    public class AccessPointConfig
    {
        public string ID;

        /// <summary>
        /// An address; a relative one is taken from the program's folder.
        /// </summary>
        public string ImagePath;
    }

    /// <summary>
    /// The document a loader got, or why it got none.
    /// </summary>
    public class BackendDataLoadingResult
    {
        public LoadingError LoadingError;
        public IAPBackendData BackendData;
    }
}
