/*
 * Shows a discovered device's scan response data in two parts: a read-only table tree of decoded
 * advertisement fields above a raw byte display. UpdateView is the entry point; a null device
 * clears both parts, otherwise PopulateData rebuilds them. Each advertisement item with formatted
 * data becomes a gray group row holding its length and type rows, and everything decoded below the
 * type node is nested under the type row by recursion. The expand and collapse toolbar buttons are
 * enabled only while the table has rows.
 */
using System;
using System.ComponentModel;
using RensaTor.GUI;
using RensaTor.GUI.Controls;
using RensaTor.GUI.Controls.Resources;
using System.Windows.Forms;
using RensaTor.Automation;
using RensaTor.Common.Base;
using RensaTor.Common;
using System.Drawing;
using Timer = System.Windows.Forms.Timer;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    public partial class BelmeRixScanReportPacketView : UserControl
    {
        /// <summary>
        /// Three-column table (description, value, index) whose rows can hold child rows.
        /// </summary>
        private CyTableView<CyTableViewRowSelector> m_tableView;                
        public BelmeRixScanReportPacketView()
        {
            InitializeComponent();
            this.m_expandAllBtn.Image = TorvoNoUtils.Images.TreeExpandWithBackground;
            this.m_collapseAllBtn.Image = TorvoNoUtils.Images.TreeCollapseWithBackground;
            m_tableView = new CyTableView<CyTableViewRowSelector>();
            m_tableView.Dock = DockStyle.Fill;
            m_tableView.RowHeadersVisible = false;
            m_tableView.DefaultColumnHeadersStyle.LineWrap = true;
            // Room for two wrapped header lines plus the border; for example a font height of 15.5
            // gives ceil(31.0) = 31, plus a border height of 1 gives 33.
            m_tableView.ColumnHeadersHeight = (int)System.Math.Ceiling(this.Font.GetHeight() * 2) + SystemInformation.BorderSize.Height;
            // Column order must match the cell order in BelmeRixScanReportPacketRow: description,
            // value, index.
            AddColumn("Description", CyTableViewSizeMode.Fill, 0);
            AddColumn("Value", CyTableViewSizeMode.Fill, 30);
            AddColumn("Index", CyTableViewSizeMode.AutoSize, 30);

            // The table fills the upper splitter panel below the toolbar; the raw data display
            // sits in the lower panel.
            this.m_scanResponseDataHostView.Controls.Add(m_tableView);   
            // The table is still empty here, so both buttons start disabled.
            UpdateExpandCollapseButtonStatus();
        }

        /// <summary>
        /// Builds one read-only column with a left-aligned header; automatic sorting is off, so the
        /// rows are not reordered by the table.
        /// </summary>
        private void AddColumn(string text, CyTableViewSizeMode sizeMode, int minWidth)
        {
            CyTableViewColumn col = new CyTableViewColumn();
            col.HeaderCell.Text = text;
            col.HeaderCell.CellStyle = new CyTableViewStyle();
            col.HeaderCell.CellStyle.Alignment = StringAlignment.Near;
            col.HeaderCell.AlwaysDisplayInactive = true;
            col.Readonly = true;
            col.SizeMode = sizeMode;
            col.MinWidth = minWidth;
            col.SortAutomatically = false;
            this.m_tableView.Columns.Add(col);
        }

        /// <summary>
        /// Depth-first: each child node becomes a row under parentRow before its own children are
        /// added, so the row nesting follows the node nesting to any depth.
        /// </summary>
        private void TraverseFormattedDataToFillTreeView(CyTree<BelmeRixAutoFormattedAdvDataItem> tree, BelmeRixScanReportPacketRow parentRow)
        {
            for (int i = 0; i < tree.ChildCount; i++)
            {
                CyTree<BelmeRixAutoFormattedAdvDataItem> node = tree.getChild(i);
                BelmeRixScanReportPacketRow row = new BelmeRixScanReportPacketRow(node.Data.Description, node.Data.Value, node.Data.Index);                              
                parentRow.Rows.Add(row);
                TraverseFormattedDataToFillTreeView(node, row);
            }
        }

        private void PopulateData(IBelmeRixDiscoveredDevice device)
        {
            // Updates are suspended while rows are cleared and rebuilt and resumed once, after the
            // whole tree is built.
            m_tableView.SuspendBoundsUpdates();
            m_tableView.Rows.Clear();

            if (device.ScanResponseData != null)
            {                
                foreach(IBelmeRixAdvertisementDataItem data in device.ScanResponseData.AdvertisementDataItems)
                {
                    // Reset for each item, because both fixed children are read by position from
                    // that item's head.
                    int nodeIndex = 0;
                    CyFormattedAdvDataItemTree formattedData = data.FormattedData;
                    // Items without formatted data add no rows.
                    if(formattedData != null)
                    {
                        BelmeRixScanReportPacketTypeRow typeGroupRow = new BelmeRixScanReportPacketTypeRow(formattedData.Head.Data.Description, Color.LightGray);
                        m_tableView.Rows.Add(typeGroupRow);

                        // Reads the head's children 0 and 1 as the length and type nodes, so the
                        // head is expected to have at least two children.
                        CyTree<BelmeRixAutoFormattedAdvDataItem> nameLengthNode = formattedData.Head.getChild(nodeIndex++);
                        typeGroupRow.Rows.Add(new BelmeRixScanReportPacketRow(nameLengthNode.Data.Description, nameLengthNode.Data.Value, nameLengthNode.Data.Index));

                        CyTree<BelmeRixAutoFormattedAdvDataItem> nameTypeNode = formattedData.Head.getChild(nodeIndex++);
                        BelmeRixScanReportPacketRow nameTypeRow = new BelmeRixScanReportPacketRow(nameTypeNode.Data.Description, nameTypeNode.Data.Value, nameTypeNode.Data.Index);
                        typeGroupRow.Rows.Add(nameTypeRow);

                        // Only the type node's descendants are walked; the length row gets no
                        // children.
                        TraverseFormattedDataToFillTreeView(nameTypeNode, nameTypeRow);                                                                  
                    }
                }
            }

            m_tableView.ResumeBoundsUpdates();
            // RawData
            if (device.ScanResponseData != null)
            {
                // The raw bytes come from RawAdvertisementData even when no item had formatted
                // data.
                this.m_belmeRixRawDataDisplay.DisplayRawData(device.ScanResponseData.RawAdvertisementData.Data);
            }
            else
            {
                this.m_belmeRixRawDataDisplay.Clear();
            }
        }

        /// <summary>
        /// Called with the device to show, or null to empty the view; the button state is refreshed
        /// in both cases.
        /// </summary>
        internal void UpdateView(IBelmeRixDiscoveredDevice device)
        {
            if (device != null)
            {
                // Data
                PopulateData(device); 
            }
            else
            {
                m_tableView.Rows.Clear();
                m_belmeRixRawDataDisplay.Clear();
            }
            UpdateExpandCollapseButtonStatus();
        }

        private void UpdateExpandCollapseButtonStatus()
        {
            // The row check runs inside the delegate, so it reads the table as it is when the
            // delegate executes.
            MelreLinUtils.SafeUpdateUIAsync((() =>
                {
                    // Enables both buttons together; they are never in different states.
                    bool hasRows = m_tableView.Rows != null && m_tableView.Rows.Count > 0;
                    m_expandAllBtn.Enabled = hasRows;
                    m_collapseAllBtn.Enabled = hasRows;
                }));
            
        }

        private void m_expandAllBtn_Click(object sender, EventArgs e)
        {
            // Expands every row in the tree; the collapse handler below mirrors this.
            if (m_tableView != null)
            {
                m_tableView.ExpandAll();
            }
        }

        private void m_collapseAllBtn_Click(object sender, EventArgs e)
        {
            if (m_tableView != null)
            {
                m_tableView.CollapseAll();
            }
        }
    }

    public class BelmeRixScanReportPacketTypeRow : CyTableViewRow
    {
        /// <summary>
        /// Uses white when no background color is given.
        /// </summary>
        public BelmeRixScanReportPacketTypeRow(string displayName) : this(displayName, Color.White)
        {
            
        }

        /// <summary>
        /// A group row has a single cell for its label; its child rows carry the three-column data.
        /// It starts expanded so children show at once.
        /// </summary>
        public BelmeRixScanReportPacketTypeRow(string displayName, Color backcolor)
        {
            this.MinHeight = CyTableViewRow.DefaultHeight;
            this.Readonly = true;
            this.Expanded = true;
            CyTableViewTextCell cell = new CyTableViewTextCell(true, displayName);
            cell.CellStyle = new CyTableViewStyle();
            cell.CellStyle.BackColor = backcolor;
            this.Cells.Add(cell);
        }

    }

    public class BelmeRixScanReportPacketRow : CyTableViewRow
    {
        /// <summary>
        /// Cells are added in column order: description, value, index. An int index is shown in
        /// brackets, for example 3 becomes "[3]".
        /// </summary>
        public BelmeRixScanReportPacketRow(string displayName, string value, int index)
        {
            this.MinHeight = CyTableViewRow.DefaultHeight;
            this.Readonly = true;            
            this.Expanded = true;            
            CyTableViewTextCell cell = new CyTableViewTextCell(false, displayName);
            this.Cells.Add(cell);

            cell = new CyTableViewTextCell(false, value);            
            this.Cells.Add(cell);

            cell = new CyTableViewTextCell(false, string.Format("[{0}]", index));
            this.Cells.Add(cell);
        }

        /// <summary>
        /// Unlike the int overload, a string index is shown as given, without brackets.
        /// </summary>
        public BelmeRixScanReportPacketRow(string displayName, string value, string index)
        {
            this.MinHeight = CyTableViewRow.DefaultHeight;
            this.Readonly = true;
            this.Expanded = true;
            CyTableViewTextCell cell = new CyTableViewTextCell(false, displayName);            
            this.Cells.Add(cell);

            cell = new CyTableViewTextCell(false, value);            
            this.Cells.Add(cell);

            // An index of only whitespace is shown as an empty cell.
            if (index.Trim().Length == 0)
            {
                cell = new CyTableViewTextCell(false, "");                
            }
            else
            {
                cell = new CyTableViewTextCell(false, index);
            }
            this.Cells.Add(cell);
        }
    }
}
