namespace RensaTor.Profiles.PeerDisplays.Generic
{
    using System.Collections.Generic;

    using RensaTor.Automation;
    using RensaTor.Common.Compatibility.Net20;

    using RensaTor.GUI.Controls;
    using RensaTor.Common;

    /// <summary>
    /// Table view provider for the flat attribute list view.
    /// </summary>
    public class BelmeRixAttrListFlatView : IBelmeRixAttrListViewProvider
    {
        /// <summary>
        /// Dictionary of attribute handle to row provided by this provider.
        /// </summary>
        private Dictionary<ushort, BelmeRixAttributeListRow> m_attrTableMap = null;

        /// <summary>
        /// Constructs an instance of <see cref="BelmeRixAttrListFlatView" />.
        /// </summary>
        public BelmeRixAttrListFlatView()
        {
            m_attrTableMap = new Dictionary<ushort, BelmeRixAttributeListRow>();
        }

        /// <summary>
        /// Refreshes the specified attribute list view with the specified attributes.
        /// </summary>
        /// <param name="tableView">attribute list view</param>
        /// <param name="attributes">list attributes</param>
        public void RefreshAttributeListView(CyTableView<CyTableViewRowSelector> tableView, IEnumerable<IBelmeRixAutoBleAttr> attributes)
        {
            // Bounds updates stay suspended until all rows are added, so the table lays out once
            // rather than once per row.
            tableView.SuspendBoundsUpdates();
            m_attrTableMap.Clear();
            tableView.Rows.Clear();
            // The old rows are gone, so their cells are dropped from the shared highlight list
            // without restyling them.
            BelmeRixAttributeListRow.ClearHighlightCellList();
            foreach (IBelmeRixAutoBleAttr attr in attributes)
            {
                var newRow = new BelmeRixAttributeListRow(attr);
                tableView.Rows.Add(newRow);
                // With duplicate handles the later row wins in the map, though both rows stay in
                // the table.
                if (m_attrTableMap.ContainsKey(attr.Handle))
                {
                    m_attrTableMap[attr.Handle] = newRow;
                }
                else
                {
                    m_attrTableMap.Add(attr.Handle, newRow);
                }
            }
            tableView.ResumeBoundsUpdates();
        }
        
        /// <summary>
        /// Update the list view with the new attribute.
        /// </summary>
        /// <param name="tableView">attribute list view</param>
        /// <param name="e">event arguments</param>
        public void UpdateAttributeListView(CyTableView<CyTableViewRowSelector> tableView, NotifyCollectionChangedEventArgs e)
        {
            // Supports only "Add" operation for flat view
            tableView.SuspendBoundsUpdates();
            // Only NewItems is read; removals or replacements in the event leave the existing rows
            // untouched.
            foreach (IBelmeRixAutoBleAttr attr in e.NewItems)
            {
                var newRow = new BelmeRixAttributeListRow(attr);
                tableView.Rows.Add(newRow);
                if (m_attrTableMap.ContainsKey(attr.Handle))
                {
                    m_attrTableMap[attr.Handle] = newRow;
                }
                else
                {
                    m_attrTableMap.Add(attr.Handle, newRow);
                }
            }
            tableView.ResumeBoundsUpdates();
        }
        
        /// <summary>
        /// Gets the localized name for the table view provider 
        /// that would be displayed on the UI.
        /// </summary>
        public string LocalizedName { get { return TelbeVoResource.AttrListFlatViewProviderLocalizedName; } }

        /// <summary>
        /// Does the provider support expand and collapse all.
        /// </summary>
        public bool SupportsExpandAndCollapseAll { get { return false; } }

        /// <summary>
        /// Returns the associated attribute for the specified row.
        /// </summary>
        /// <param name="row">row</param>
        /// <returns>associated attribute</returns>
        public IBelmeRixAutoBleAttr GetAssociatedAttribute(CyTableViewRow row)
        {
            IBelmeRixAutoBleAttr attribute = null;
            if (row != null)
            {
                attribute = row.Tag as IBelmeRixAutoBleAttr;
            }
            return attribute;
        }

        /// <summary>
        /// Updates attribute row with the specified attribute on the attribute list view.
        /// </summary>
        /// <param name="tableView">Attribute list view</param>
        /// <param name="attr">attribute</param>
        public void UpdateAttributeRow(CyTableView<CyTableViewRowSelector> tableView, IBelmeRixAutoBleAttr attr)
        {
            // Runs through SafeUpdateUI because value updates can come from outside the UI thread;
            // the map lookup happens inside that delegate.
            MelreLinUtils.SafeUpdateUI(
                delegate()
                {
                    if (attr != null)
                    {
                        // Signal to highlight the row
                        BelmeRixAttributeListRow attributeRow = null;
                        if (m_attrTableMap.TryGetValue(attr.Handle, out attributeRow))
                        {
                            if (attributeRow != null)
                            {
                                attributeRow.UpdateAttributeValue(attr);
                            }
                        }
                    }
                });
        }

        /// <summary>
        /// Returns the associated row of the attribute list view associated to 
        /// the specified attribute handle.
        /// </summary>
        /// <param name="attributeHandle">attribute handle</param>
        /// <returns>attribute row</returns>
        public CyTableViewRow GetAssociatedRow(ushort attributeHandle)
        {
            CyTableViewRow row = null;
            // Returns null for an unknown handle instead of throwing.
            if (m_attrTableMap.ContainsKey(attributeHandle))
            {
                row = m_attrTableMap[attributeHandle];
            }
            return row;
        }
    }
}
