using UnityEngine;

namespace DRATEREX.IAP.Overlay.UI
{
    /// <summary>
    /// Makes the store's items of one size: copies of a hidden template, put in the row's content object.
    /// </summary>
    public class IAPUIItemInstantiator : MonoBehaviour, IUIItemInstantiator
    {
        [SerializeField]
        private IAPUIItem template = null;
        [SerializeField]
        private Transform content = null;

        /// <summary>
        /// A hidden copy of the template.
        /// </summary>
        public IUIItem Instantiate()
        {
            IAPUIItem item = Object.Instantiate(this.template, this.content);
            item.gameObject.SetActive(false);
            return item;
        }
    }
}
