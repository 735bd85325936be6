namespace RensaTor.Profiles.PeerDisplays.Generic
{
    using System.Collections.Generic;

    using RensaTor.Automation;
    using Profiles.GenericProfile;
    using Profiles.GenericProfile.Model;
    using RensaTor.Common.Compatibility.Net20;
    using RensaTor.GUI.Controls;
    using RensaTor.Common;

    /// <summary>
    /// Categorized attribute list view provider.
    /// </summary>
    public class BelmeRixAttrListCategorizedView : IBelmeRixAttrListViewProvider
    {
        /// <summary>
        /// Map of attribute handles to the provided attribute rows.
        /// </summary>
        private Dictionary<ushort, CyTableViewRow> m_map = null;

        /// <summary>
        /// Constructs an instance of <see cref="BelmeRixAttrListCategorizedView" />.
        /// </summary>
        public BelmeRixAttrListCategorizedView()
        {
            m_map = new Dictionary<ushort, CyTableViewRow>();
        }

        /// <summary>
        /// Refreshes the specified attribute list view with the specified attributes.
        /// </summary>
        /// <param name="tableView">attribute list view</param>
        /// <param name="attributes">new attributes</param>
        public void RefreshAttributeListView(CyTableView<CyTableViewRowSelector> tableView, IEnumerable<IBelmeRixAutoBleAttr> attributes)
        {
            tableView.SuspendBoundsUpdates();
            tableView.Rows.Clear();
            m_map.Clear();
            BelmeRixAttributeListRow.ClearHighlightCellList();
            
            // These hold the most recent service and characteristic rows, so children attach to
            // whatever came before them; attribute order sets the tree.
            CyTableViewRow service = null;
            CyTableViewRow characteristic = null;
            CyTableViewRow declaration = null;
            foreach (IBelmeRixAutoBleAttr attr in attributes)
            {
                // BelmeRixAttributePrimaryServiceHeaderRow > BelmeRixAttributeListRow
                if (attr is IBelmeRixAutoBlePrimaryService)
                {
                    declaration = new BelmeRixAttributePrimaryServiceHeaderRow(attr as IBelmeRixAutoBlePrimaryService);
                    service = new BelmeRixAttributeListRow(attr);
                    // Dictionary.Add throws on a duplicate handle, so the attributes passed in
                    // must have unique handles.
                    m_map.Add(attr.Handle, service);
                    declaration.Rows.Add(service);
                    tableView.Rows.Add(declaration);
                }
                    // BelmeRixAttributePrimaryServiceHeaderRow > BelmeRixAttributeListRow(include service)
                else if (attr is IBelmeRixAutoBleIncludedService)
                {
                    // An included service or characteristic with no earlier service is dropped
                    // from the view and the map.
                    if (service != null)
                    {
                        declaration = new BelmeRixAttributeListRow(attr);
                        service.Rows.Add(declaration);
                        m_map.Add(attr.Handle, declaration);
                    }
                }
                    // BelmeRixAttributeSecondaryServiceHeaderRow > BelmeRixAttributeListRow
                else if (attr is IBelmeRixAutoBleService)
                {
                    declaration = new BelmeRixAttributeSecondaryServiceHeaderRow(attr as IBelmeRixAutoBleService);
                    service = new BelmeRixAttributeListRow(attr);
                    m_map.Add(attr.Handle, service);
                    declaration.Rows.Add(service);
                    tableView.Rows.Add(declaration);
                }
                    // BelmeRixAttributePrimaryServiceHeaderRow.BelmeRixAttributeCharacteristicHeaderRow > BelmeRixAttributeListRow
                else if (attr is IBelmeRixAutoBleCharacteristic)
                {
                    if (service != null)
                    {
                        // The header needs the concrete BelmeRixCharacteristicAttribute; any other
                        // implementation of IBelmeRixAutoBleCharacteristic gives null and fails when
                        // the header reads CharacteristicValue.
                        var characteristicAttribute = attr as BelmeRixCharacteristicAttribute;
                        declaration = new BelmeRixAttributeCharacteristicHeaderRow(characteristicAttribute);
                        service.Rows.Add(declaration);
                        // Values and descriptors hang under this row, not under the characteristic
                        // header.
                        characteristic = new BelmeRixAttributeListRow(attr);
                        m_map.Add(attr.Handle, characteristic);
                        declaration.Rows.Add(characteristic);
                    }
                }
                    // BelmeRixAttributePrimaryServiceHeaderRow.BelmeRixAttributeCharacteristicHeaderRow.BelmeRixAttributeListRow > BelmeRixAttributeListRow
                else if (attr is IBelmeRixAutoBleCharacteristicValue ||
                         attr is IBelmeRixAutoBleCharacteristicDescriptor)
                {
                    if (characteristic != null)
                    {
                        declaration = new BelmeRixAttributeListRow(attr);
                        characteristic.Rows.Add(declaration);
                        m_map.Add(attr.Handle, declaration);
                    }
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
            tableView.SuspendBoundsUpdates();
            // New attributes are added flat at the top level, not placed under their service or
            // characteristic.
            foreach (IBelmeRixAutoBleAttr attr in e.NewItems)
            {
                var newRow = new BelmeRixAttributeListRow(attr);
                tableView.Rows.Add(newRow);
                if (!m_map.ContainsKey(attr.Handle))
                {
                    // Adding null and then setting the entry makes a later row replace an earlier
                    // one with the same handle.
                    m_map.Add(attr.Handle, null);
                }
                m_map[attr.Handle] = newRow;
            }
            tableView.ResumeBoundsUpdates();
        }
        
        /// <summary>
        /// Gets the localized name for the table view provider 
        /// that would be displayed on the UI.
        /// </summary>
        public string LocalizedName { get { return TelbeVoResource.AttrListCategorizedViewProviderLocalizedName; } }

        /// <summary>
        /// Does the provider support expand and collapse all.
        /// </summary>
        public bool SupportsExpandAndCollapseAll { get { return true; } }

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
            if (attr != null)
            {
                // Signal to highlight the row
                CyTableViewRow row = null;
                if (m_map.TryGetValue(attr.Handle, out row))
                {
                    Action updateAction = null;
                    // Header rows and any other row type get no value update.
                    BelmeRixAttributeListRow attrRow = row as BelmeRixAttributeListRow;
                    if (attrRow != null)
                    {
                        if (updateAction == null)
                        {
                            updateAction = new Action(() => { attrRow.UpdateAttributeValue(attr); });
                        }
                        MelreLinUtils.SafeUpdateUI(updateAction);
                    }

                }
            }
        }

        /// <summary>
        /// Returns the associated row of the attribute list view associated 
        /// to the specified attribute handle.
        /// </summary>
        /// <param name="attributeHandle">attribute handle</param>
        /// <returns>attribute row</returns>
        public CyTableViewRow GetAssociatedRow(ushort attributeHandle)
        {
            CyTableViewRow row = null;
            if (m_map.ContainsKey(attributeHandle))
            {
                row = m_map[attributeHandle];
            }
            return row;
        }
    }
}
