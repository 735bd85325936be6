/*
 * Shows the master device list as a three-column table (address, whitelist, bond list) with a
 * toolstrip to add, remove, clear and refresh whitelist entries. The overrides are hooks of the
 * generic provider base: RegisterToolStripItems creates the four buttons, InitTableView adds the
 * columns, UpdateTableRows refills rows from the controller's MasterWhitelistItems, and
 * UpdateToolStripItemStatus gates the buttons through the inherited Get*Status checks. Button
 * clicks turn dialog input or the selected row into whitelist commands handed to the inherited
 * AddToWhitelist, RemoveFromWhitelist and ClearWhitelist helpers. The buttons must be registered
 * before UpdateToolStripItemStatus runs, because it dereferences the button fields.
 */
using System;
using System.Collections.Generic;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using System.Drawing;
using RensaTor.GUI;
using RensaTor.GUI.Controls;
using RensaTor.Automation;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    internal class BelmeRixDeviceListViewProvider4Dot1Rdk : BelmeRixDeviceListViewProvider<IBelmeRixAutoMasterDeviceListItem>
    {
        #region Fields
        /// <summary>
        /// Assigned only in the Register*Button methods, so they are null until
        /// RegisterToolStripItems has run.
        /// </summary>
        private System.Windows.Forms.ToolStripButton m_addToWhitelist;
        private System.Windows.Forms.ToolStripButton m_removeFromWhitelist;
        private System.Windows.Forms.ToolStripButton m_clearWhitelist;
        private System.Windows.Forms.ToolStripButton m_refreshWhitelist;
        #endregion

        #region Constructors
        public BelmeRixDeviceListViewProvider4Dot1Rdk(CyneRen controller)
            : base(controller)
        { }
        #endregion

        #region Implementation Methods
        #region Toolstrip Items

        /// <summary>
        /// The refresh button is not touched here and keeps whatever Enabled state it already has.
        /// </summary>
        protected override void UpdateToolStripItemStatus()
        {
            m_addToWhitelist.Enabled = GetAddStatus();
            m_removeFromWhitelist.Enabled = GetRemoveStatus();
            m_clearWhitelist.Enabled = GetClearStatus();
        }

        /// <summary>
        /// Items.Add appends, so the call order fixes the left-to-right order on the toolstrip:
        /// add, remove, clear, refresh.
        /// </summary>
        protected override void RegisterToolStripItems()
        {
            RegisterAddToWhitelistButton();
            RegisterRemoveFromWhitelistButton();
            RegisterClearWhitelistButton();
            RegisterRefreshWhitelistButton();
        }

        #endregion

        #region Device List
        protected override void InitTableView()
        {
            AddDeviceListColumns();
        }

        /// <summary>
        /// The whole table is rebuilt on each call: every row is cleared and one row is added per
        /// item, so an empty MasterWhitelistItems leaves the table empty. The suspend/resume pair
        /// brackets the clear and the refill.
        /// </summary>
        protected override void UpdateTableRows()
        {
            m_tableView.SuspendBoundsUpdates();
            m_tableView.Rows.Clear();

            BelmeRixDeviceListViewRow row;
            foreach (IBelmeRixAutoMasterDeviceListItem item in m_controller.MasterWhitelistItems)
            {
                // The Rdk row type builds exactly three cells, matching the three columns added in
                // AddDeviceListColumns.
                row = new BelmeRixDeviceListViewRow4Dot1Rdk(item);
                m_tableView.Rows.Add(row);
            }

            m_tableView.ResumeBoundsUpdates();
        }

        private void AddDeviceListColumns()
        {
            // Column order must match the cell order in
            // BelmeRixDeviceListViewRow4Dot1Rdk.PopulateCells: address, whitelist, bond list.
            AddColumn(CyneRenResource.DeviceListViewBdAddrColumnName, CyTableViewSizeMode.AutoSize, 50, true);
            AddColumn(CyneRenResource.WhitelistColumnName, CyTableViewSizeMode.Fill, 50, true);
            AddColumn(CyneRenResource.BondListColumnName, CyTableViewSizeMode.Fill, 50, true);
        }
        #endregion

        #region Toolstrip Items
        private void RegisterAddToWhitelistButton()
        {
            m_addToWhitelist = CreateToolStripButton(CyneRenResource.AddButtonText, TorvoNoUtils.Images.Add);
            m_toolstrip.Items.Add(m_addToWhitelist);
            m_addToWhitelist.Click += new EventHandler(m_addToWhitelist_Click);
        }

        /// <summary>
        /// The dialog is disposed by the using block; only an OK result sends a command, built from
        /// the address entered in the dialog, and cancelling changes nothing.
        /// </summary>
        private void m_addToWhitelist_Click(object sender, EventArgs e)
        {
            using (BelmeRixAddWhitelistItemDlg dlg = new BelmeRixAddWhitelistItemDlg())
            {
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    AddToWhitelist(new BelmeRixCmdAddDeviceToWhiteList(dlg.PeerBdAddress));
                }
            }
        }

        private void RegisterRemoveFromWhitelistButton()
        {
            m_removeFromWhitelist = CreateToolStripButton(CyneRenResource.RemoveButtonText, TorvoNoUtils.Images.RemoveImageWithBackground);
            m_toolstrip.Items.Add(m_removeFromWhitelist);
            m_removeFromWhitelist.Click += new EventHandler(m_removeFromWhitelist_Click);
        }

        /// <summary>
        /// Does nothing when no row is selected; otherwise the removal is keyed on the selected
        /// item's peer device address, wrapped in a new BelmeRixBdAddr.
        /// </summary>
        private void m_removeFromWhitelist_Click(object sender, EventArgs e)
        {
            if (SelectedItem != null)
            {
                RemoveFromWhitelist(new BelmeRixCmdRemoveDeviceFromWhiteList(new BelmeRixBdAddr(SelectedItem.PeerDeviceBdAddr)));
            }
        }

        private void RegisterClearWhitelistButton()
        {
            m_clearWhitelist = CreateToolStripButton(CyneRenResource.ClearButtonText, TorvoNoUtils.Images.TrashBin);
            m_toolstrip.Items.Add(m_clearWhitelist);
            m_clearWhitelist.Click += new EventHandler(m_clearWhitelist_Click);
        }

        private void m_clearWhitelist_Click(object sender, EventArgs e)
        {
            ClearWhitelist();
        }

        private void RegisterRefreshWhitelistButton()
        {
            m_refreshWhitelist = CreateToolStripButton(CyneRenResource.RefreshButtonText, TorvoNoUtils.Images.Refresh);
            m_toolstrip.Items.Add(m_refreshWhitelist);
            m_refreshWhitelist.Click += new EventHandler(m_refreshWhitelist_Click);
        }

        private void m_refreshWhitelist_Click(object sender, EventArgs e)
        {
            RefreshDeviceList();
        }

        /// <summary>
        /// ImageAndText makes each button show both its icon and its label.
        /// </summary>
        private System.Windows.Forms.ToolStripButton CreateToolStripButton(string text, System.Drawing.Image image)
        {
            return new System.Windows.Forms.ToolStripButton(text, image)
            {
                DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText
            };
        }
        #endregion
        #endregion
    }
}
