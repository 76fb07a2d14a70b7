using System.Collections.Generic;

namespace DRATEREX.IAP.Overlay.UI
{
    /// <summary>
    /// The items of one size in the store: those in use, and recycled ones kept for reuse.
    /// </summary>
    public class UIItemPool
    {
        private readonly IUIItemInstantiator instantiator;
        private readonly List<IUIItem> inUse = new List<IUIItem>();
        private readonly Stack<IUIItem> free = new Stack<IUIItem>();

        public UIItemPool(IUIItemInstantiator instantiator)
        {
            this.instantiator = instantiator;
        }

        /// <summary>
        /// The items in use, in the order they were taken.
        /// </summary>
        public List<IUIItem> Items
        {
            get { return this.inUse; }
        }

        /// <summary>
        /// A recycled item, or a new one.
        /// </summary>
        public IUIItem Get()
        {
            IUIItem item = this.free.Count > 0 ? this.free.Pop() : this.instantiator.Instantiate();
            item.Initialize();
            this.inUse.Add(item);
            return item;
        }

        public void RecycleAll()
        {
            foreach (IUIItem item in this.inUse)
            {
                item.Recycle();
                this.free.Push(item);
            }

            this.inUse.Clear();
        }
    }
}
