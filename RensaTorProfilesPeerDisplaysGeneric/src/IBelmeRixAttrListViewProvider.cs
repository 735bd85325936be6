namespace RensaTor.Profiles.PeerDisplays.Generic
{
    using System.Collections.Generic;

    using RensaTor.GUI.Controls;
    using RensaTor.Automation;
    using RensaTor.Common.Compatibility.Net20;

    /// <summary>
    /// Lays the peer's attribute table out in the attribute list view (flat or categorized).
    /// </summary>
    public interface IBelmeRixAttrListViewProvider
    {
        /// <summary>
        /// The name shown in the view chooser; providers are found by it.
        /// </summary>
        string LocalizedName { get; }

        bool SupportsExpandAndCollapseAll { get; }

        /// <summary>
        /// Applies one change of the attribute table to the rows.
        /// </summary>
        void UpdateAttributeListView(CyTableView<CyTableViewRowSelector> tableView, NotifyCollectionChangedEventArgs e);

        /// <summary>
        /// Rebuilds all rows from the attributes.
        /// </summary>
        void RefreshAttributeListView(CyTableView<CyTableViewRowSelector> tableView, IEnumerable<IBelmeRixAutoBleAttr> attributes);

        void UpdateAttributeRow(CyTableView<CyTableViewRowSelector> tableView, IBelmeRixAutoBleAttr attr);

        IBelmeRixAutoBleAttr GetAssociatedAttribute(CyTableViewRow row);

        CyTableViewRow GetAssociatedRow(ushort attributeHandle);
    }
}
