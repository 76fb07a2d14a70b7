/*
 * Builds one ItemNode per backend item and links each bundle to its included items by ID. Process
 * then runs ProcessChildren once from each distinct root.
 */
using System.Collections.Generic;

namespace DRATEREX.IAP.Overlay
{
    public class ItemNodeTree
    {
        private Data.BackendItemData[] _backendItemDatas;
        private List<ItemNode> _nodes;

        public ItemNodeTree(Data.BackendItemData[] backendItemDatas)
        {
            _backendItemDatas = backendItemDatas;
            CreateNodes();
            LinkNodes();
        }


        public void Process()
        {
            // The set removes roots reached from several nodes, so each root is processed once.
            var roots = new HashSet<ItemNode>();
            foreach (var node in _nodes)
            {
                foreach (var rootNode in node.GetRoots())
                {
                    roots.Add(rootNode);
                }
            }

            foreach (var rootNode in roots)
            {
                rootNode.ProcessChildren();
            }
        }

        private void CreateNodes()
        {
            _nodes = new List<ItemNode>();
            foreach (var itemData in _backendItemDatas)
            {
                _nodes.Add(new ItemNode(itemData));
            }
        }

        private void LinkNodes()
        {
            foreach (var node in _nodes)
            {
                if (node.ItemData.BundleIncludedItems == null)
                    continue;
                foreach (var includedItem in node.ItemData.BundleIncludedItems)
                {
                    // Every included ID must match an item in the array; Find returns the first
                    // match, and a missing ID gives null, which AddChild cannot accept.
                    node.AddChild(_nodes.Find(x => x.ItemData.ID == includedItem));
                }
            }
        }
    }
}
