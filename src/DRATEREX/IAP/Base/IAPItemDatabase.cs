using System.Collections.Generic;

namespace DRATEREX.IAP.Base
{
    /// <summary>
    /// The items the store base sells, by id.
    /// </summary>
    public class IAPItemDatabase
    {
        private readonly List<BaseItemData> items = new List<BaseItemData>();

        public List<BaseItemData> Items
        {
            get { return this.items; }
        }

        /// <summary>
        /// An item with an id already there replaces the old one.
        /// </summary>
        public void AddItem(BaseItemData item)
        {
            this.items.RemoveAll(x => x.ID == item.ID);
            this.items.Add(item);
        }

        /// <summary>
        /// The item with that id, or null.
        /// </summary>
        public BaseItemData Find(string id)
        {
            return this.items.Find(x => x.ID == id);
        }
    }
}
