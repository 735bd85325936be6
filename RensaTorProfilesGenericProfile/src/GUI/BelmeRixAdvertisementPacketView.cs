/*
 * Shows a discovered device's advertisement data as a read-only, expandable three-column table
 * above a raw-byte display, and enables the expand and collapse toolbar buttons only while the
 * table has rows. UpdateView is the entry point. With a device it calls PopulateData, which
 * rebuilds the table from each data item's formatted tree and passes the raw bytes to the raw
 * display; with null it clears both. Each item becomes a gray header row with two children taken
 * by position from the tree head, and the second child's whole subtree is copied recursively
 * beneath it.
 */
using System;
using System.Windows.Forms;
using RensaTor.GUI;
using RensaTor.GUI.Controls;
using System.Drawing;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Automation;
using RensaTor.GUI.Controls.Resources;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    public partial class BelmeRixAdvertisementPacketView : UserControl
    {
        #region Constants

        public const string LENGTH_OF_THIS_DATA_FIELD = "Length of this data";
        public const string DISPLAY_NAME_FORMAT = "<<{0}>>";

        #endregion

        #region Controls

        /// <summary>
        /// Created in code rather than by the designer and placed inside m_treeListViewHostPanel;
        /// PopulateData fills it and the expand and collapse buttons act on it.
        /// </summary>
        CyTableView<CyTableViewRowSelector> m_tableView;

        #endregion Controls

        #region Constructors

        public BelmeRixAdvertisementPacketView()
        {
            InitializeComponent();

            // Runs after InitializeComponent, so these images replace the ones the designer
            // assigned to the two buttons.
            m_expandTreeListViewBtn.Image = TorvoNoUtils.Images.TreeExpandWithBackground;
            m_collapseAllTreeListViewBtn.Image = TorvoNoUtils.Images.TreeCollapseWithBackground;

            m_tableView = new CyTableView<CyTableViewRowSelector>();
            m_tableView.Dock = DockStyle.Fill;
            m_tableView.RowHeadersVisible = false;
            m_tableView.DefaultColumnHeadersStyle.LineWrap = true;
            // Sizes the header for two lines of wrapped text in the control's font, rounded up,
            // plus one border height; for example, a font height of 15.3 gives Ceiling(30.6) = 31
            // plus the border.
            m_tableView.ColumnHeadersHeight = (int)Math.Ceiling(Font.GetHeight() * 2) + SystemInformation.BorderSize.Height;

            // add columns
            AddColumn("Description", CyTableViewSizeMode.ExpandsUniformlyAndFitsContent, 0);
            // Column order must match the cell order of BelmeRixAdvertisementPacketRow
            // (description, value, index); Description may shrink to zero width while Value and
            // Index keep at least 30.
            AddColumn("Value", CyTableViewSizeMode.ExpandsUniformlyAndFitsContent, 30);
            AddColumn("Index", CyTableViewSizeMode.Automatic, 30);

            // The host panel is docked to fill the space under the toolstrip, and the table fills
            // the host panel.
            m_treeListViewHostPanel.Controls.Add(m_tableView);

            // The table has no rows yet, so the check this schedules leaves both buttons disabled.
            UpdateExpandCollapseButtonStatus();

        }

        #endregion Constructors

        #region Methods

        #region Private methods

        /// <summary>
        /// Builds a read-only, resizable column whose header text is aligned to the near edge, and
        /// which the user can neither sort nor reorder.
        /// </summary>
        private void AddColumn(string text, CyTableViewSizeMode sizeMode, int minWidth)
        {
            CyTableViewColumn column = new CyTableViewColumn();
            column.HeaderCell.Text = text;
            column.HeaderCell.CellStyle = new CyTableViewStyle();
            column.HeaderCell.CellStyle.Alignment = StringAlignment.Near;
            column.HeaderCell.AlwaysDisplayInactive = true;
            column.Readonly = true;
            column.SizeMode = sizeMode;
            column.MinWidth = minWidth;
            column.SortAutomatically = false;
            column.Reorderable = false;
            column.Resizable = true;
            m_tableView.Columns.Add(column);
        }

        // Recursive
        private void TraverseFormattedDataToFillTreeView(CyTree<BelmeRixAutoFormattedAdvDataItem> tree, BelmeRixAdvertisementPacketRow parentRow)
        {
            // Depth-first copy: for each child in order, a row is made from its Description, Value
            // and Index and added under parentRow, then that child's own children are added under
            // the new row, so the table hierarchy mirrors the tree; a child with ChildCount 0 ends
            // the recursion.
            for (int i = 0; i < tree.ChildCount; i++)
            {
                CyTree<BelmeRixAutoFormattedAdvDataItem> child = tree.getChild(i);

                BelmeRixAdvertisementPacketRow newRow = new BelmeRixAdvertisementPacketRow(child.Data.Description, child.Data.Value, child.Data.Index);

                parentRow.Rows.Add(newRow);

                TraverseFormattedDataToFillTreeView(child, newRow);
            }
        }

        // Update GUI
        private void PopulateData(IBelmeRixDiscoveredDevice device)
        {
            // Bounds updates are suspended while rows are rebuilt and resumed below, outside the
            // null check, so the pair matches even when AdvertisementData is null.
            m_tableView.SuspendBoundsUpdates();
            m_tableView.Rows.Clear();

            if (device.AdvertisementData != null)
            {
                foreach (IBelmeRixAdvertisementDataItem itemData in device.AdvertisementData.AdvertisementDataItems)
                {
                    // Counts the head's children used so far: 0 for the length entry, then 1 for
                    // the type entry.
                    int startIndex = 0;
                    CyFormattedAdvDataItemTree tree = itemData.FormattedData;

                    // An item without a formatted tree adds no rows, but the raw bytes below are
                    // still shown.
                    if (tree != null)
                    {
                        BelmeRixAdvertisementPacketTypeRow typeRow = new BelmeRixAdvertisementPacketTypeRow(tree.Head.Data.Description, Color.LightGray);
                        m_tableView.Rows.Add(typeRow);

                        // length of this data
                        {
                            // The head's first child becomes a single row; any children it has are
                            // not shown.
                            CyTree<BelmeRixAutoFormattedAdvDataItem> child = tree.Head.getChild(startIndex++);
                            BelmeRixAdvertisementPacketRow childRow = new BelmeRixAdvertisementPacketRow(child.Data.Description, child.Data.Value, child.Data.Index);
                            typeRow.Rows.Add(childRow);
                        }

                        // Advertisement Type
                        {
                            // The head's second child is shown with its full subtree; children
                            // after index 1 are not read.
                            CyTree<BelmeRixAutoFormattedAdvDataItem> child = tree.Head.getChild(startIndex++);
                            BelmeRixAdvertisementPacketRow childRow = new BelmeRixAdvertisementPacketRow(child.Data.Description, child.Data.Value, child.Data.Index);
                            typeRow.Rows.Add(childRow);
                            TraverseFormattedDataToFillTreeView(child, childRow);
                        }
                    }
                }
            }

            m_tableView.ResumeBoundsUpdates();

            // The raw display is filled after the table resumes, and it is cleared when the device
            // has no advertisement data.
            if (device.AdvertisementData != null)
            {
                m_belmeRixRawDataDisplay.DisplayRawData(device.AdvertisementData.RawAdvertisementData.Data);
            }
            else
            {
                m_belmeRixRawDataDisplay.Clear();
            }
        }

        #endregion Private methods

        #region Instance methods

        #region Public methods

        /// <summary>
        /// A null device clears both the table and the raw display; in both cases the button state
        /// is refreshed afterwards from the new row count.
        /// </summary>
        internal void UpdateView(IBelmeRixDiscoveredDevice device)
        {
            if (device != null)
            {
                PopulateData(device);
            }
            else
            {
                m_tableView.Rows.Clear();
                m_belmeRixRawDataDisplay.Clear();
            }
            UpdateExpandCollapseButtonStatus();
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Both buttons are enabled exactly when the table holds at least one top-level row; the
        /// check is queued through MelreLinUtils.SafeUpdateUIAsync rather than run inline.
        /// </summary>
        private void UpdateExpandCollapseButtonStatus()
        {
            MelreLinUtils.SafeUpdateUIAsync(() =>
            {
                bool enabled = m_tableView.Rows != null && m_tableView.Rows.Count > 0;
                m_expandTreeListViewBtn.Enabled = enabled;
                m_collapseAllTreeListViewBtn.Enabled = enabled;
            });
        }

        /// <summary>
        /// Wired to the button's Click event in InitializeComponent, as is the collapse handler
        /// below.
        /// </summary>
        private void m_expandTreeListViewBtn_Click(object sender, EventArgs e)
        {
            m_tableView.ExpandAll();
        }

        private void m_collapseAllTreeListViewBtn_Click(object sender, EventArgs e)
        {
            m_tableView.CollapseAll();
        }

        #endregion Private methods

        #endregion Instance methods

        #endregion Methods
    }
}
