/*
 * Holds a tree of formatted advertising data items whose root is either a given item or a default
 * "Head" item with empty value and index. It also exposes separate type and length items that only
 * this assembly can set.
 */
using RensaTor.Common.Base;
using RensaTor.Automation;

namespace RensaTor.Profiles.GenericProfile
{
    public class CyFormattedAdvDataItemTree
    {
        private CyTree<BelmeRixAutoFormattedAdvDataItem> m_tree = null;

        public CyTree<BelmeRixAutoFormattedAdvDataItem> Head
        {
            get { return m_tree; }
        }

        public BelmeRixAutoFormattedAdvDataItem AdvDataItemType { get; internal set; }
        public BelmeRixAutoFormattedAdvDataItem AdvDataItemLength { get; internal set; }

        public CyFormattedAdvDataItemTree(BelmeRixAutoFormattedAdvDataItem data)
        {
            m_tree = new CyTree<BelmeRixAutoFormattedAdvDataItem>(data);
        }

        /// <summary>
        /// The default root has empty value and index strings, so it acts only as a label for its
        /// children.
        /// </summary>
        public CyFormattedAdvDataItemTree() : 
            this(new BelmeRixAutoFormattedAdvDataItem("Head", "", ""))
        {
        }
    }
}
