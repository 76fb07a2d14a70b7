/*
 * A node in a bundle graph: its children are the items a bundle includes, and a node may have
 * several parents. ProcessChildren passes the bought flag down from bought bundles. It also marks
 * a bundle bought when its remaining unbought content costs less than the bundle's own price.
 */
using System.Collections.Generic;
using DRATEREX.IAP.Overlay.Data;

namespace DRATEREX.IAP.Overlay
{
    public class ItemNode
    {
        private List<ItemNode> _children = new List<ItemNode>(10);
        /// <summary>
        /// A list, because one item may be included in several bundles.
        /// </summary>
        private List<ItemNode> _parent = new List<ItemNode>(10);

        public ItemNode(BackendItemData backendItemData)
        {
            ItemData = backendItemData;
        }

        public BackendItemData ItemData { get; private set; }

        public void AddChild(ItemNode node)
        {
            _children.Add(node);
            // Links both directions so roots can be found by walking up.
            node._parent.Add(this);
        }


        private void Buy()
        {
            ItemData.IsBought = true;
        }

        public List<ItemNode> GetRoots()
        {
            var roots = new List<ItemNode>();
            // A node with no parent is its own root; otherwise the roots of every parent are
            // collected, with repeats when paths meet. Bundle links must not form a cycle, or this
            // recursion never ends.
            if (_parent.Count == 0)
            {
                return new List<ItemNode>(new[] {this});
            }

            foreach (var node in _parent)
            {
                roots.AddRange(node.GetRoots());
            }

            return roots;
        }

        public void ProcessChildren()
        {
            foreach (var child in _children)
            {
                if (ItemData.IsBought)
                {
                    child.Buy();
                }

                child.ProcessChildren();
            }

            // For example, a bundle priced "9.99" with unbought child A at "2.99" and bought leaf
            // child B gives 2.99 + 0 = 2.99 < 9.99, so the bundle is marked bought.
            if (UnpurchasedChildrenCheaper())
            {
                ItemData.IsBought = true;
            }
        }

        private bool UnpurchasedChildrenCheaper()
        {
            // A leaf is never marked bought by this rule.
            if (_children.Count == 0)
                return false;

            float itemTotalPrice;
            // A bundle whose price cannot be parsed is left unchanged.
            if (!DataSynchronizer.ParsePrice(ItemData.Price, out itemTotalPrice))
            {
                return false;
            }

            var childrenPrice = GetChildrenPrice();

            return childrenPrice < itemTotalPrice;
        }

        private float GetChildrenPrice()
        {
            var price = 0.0f;
            foreach (var child in _children)
            {
                if (!child.ItemData.IsBought)
                {
                    float childPrice;
                    // A child price that cannot be parsed adds nothing to the total.
                    if (DataSynchronizer.ParsePrice(child.ItemData.Price, out childPrice))
                    {
                        price += childPrice;
                    }
                }
                else
                {
                    // A bought child adds the prices of its own unbought content rather than its
                    // own price.
                    price += child.GetChildrenPrice();
                }
            }

            return price;
        }
    }
}
