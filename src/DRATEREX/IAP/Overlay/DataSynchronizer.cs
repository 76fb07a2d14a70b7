/*
 * Copies each store item's price and bought flag onto the backend item with the same ID, then
 * marks further items as bought through the bundle graph in ItemNodeTree. It also parses price
 * strings and checks that each access point config has an image. Flow calls these on cached data,
 * on downloaded data and after store setup.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace DRATEREX.IAP.Overlay
{
    public static class DataSynchronizer
    {
        public static void SynchronizeData(List<DRATEREX.IAP.Base.BaseItemData> iapBaseData, Data.IAPBackendData backendData)
        {
            IAP.Logger.Log("Synchronize data from IAP Base with backend data.");
            //change price from backend by desired market price
            //also update wether the item is bought or not
            foreach (var backendItemData in backendData.BackendItemDatas)
            {
                // The flag is reset first, so a backend item with no matching store entry ends up
                // not bought; if several store entries share an ID, the last one wins.
                backendItemData.IsBought = false;
                foreach (var baseData in iapBaseData)
                {
                    if (baseData.ID == backendItemData.ID)
                    {
                        backendItemData.Price = baseData.ItemPrice;
                        backendItemData.IsBought = baseData.IsBought;
                    }
                }
            }

            //organize all items of the store in a tree
            //make element as bought
            var tree = new ItemNodeTree(backendData.BackendItemDatas);
            // Runs after the merge, so bundle rules work on the store's bought flags and market
            // prices.
            tree.Process();
        }
        
        public static bool ParsePrice(string price, out float priceValue)
        {
            var gotValue = false;
            priceValue = 0;
            if (!string.IsNullOrEmpty(price))
            {
                // Takes the first run of digits, optionally followed by '.' and/or ',' and more
                // digits. For example, "$4,99" matches "4,99", which becomes "4.99" and parses to
                // 4.99. Without any digit the match is empty, so parsing fails and the method
                // returns false with 0.
                var match = Regex.Match(price, @"\d+\.?\,?\d*");
                gotValue = float.TryParse(match.Value.Replace(",", "."),
                    System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture,
                    out priceValue);
            }

            return gotValue;
        }

        /// <summary>
        /// Check data OK
        /// </summary>
        public static bool CheckDataIntegrity(Data.IAPBackendData data, out string errors)
        {
            // Messages are appended to this one string, one per faulty item.
            errors = string.Empty;
            var allFieldsAreOk = true;
            foreach (var backendItemData in data.BackendItemDatas)
            {
                foreach (var accessPointConfig in backendItemData.AccessPointConfigs)
                {
                    if (string.IsNullOrEmpty(accessPointConfig.ImagePath))
                    {
                        errors += "Image of " + backendItemData.ID + " is missing in access point " +
                                  accessPointConfig.ID;
                        allFieldsAreOk = false;
                        // Stops at an item's first missing image, so each item adds at most one
                        // message; the remaining items are still checked.
                        break;
                    }
                }
            }

            return allFieldsAreOk;
        }
    }
}
