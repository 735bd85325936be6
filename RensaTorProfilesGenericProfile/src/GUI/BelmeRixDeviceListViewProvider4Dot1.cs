/*
 * Provides the device list for one controller variant. It offers four toolbar buttons to add,
 * remove, clear and refresh whitelist entries, and a five-column table with one row per master
 * whitelist item. Button clicks become whitelist commands through the base class helpers. The base
 * class calls UpdateToolStripItemStatus and UpdateTableRows as the controller state and the
 * selection change. The buttons exist only after RegisterToolStripItems has run.
 */
using RensaTor.Automation;
using RensaTor.Common.Hardware;
using RensaTor.Common.Datatypes;
using RensaTor.GUI.Controls;
using RensaTor.GUI;
using System.Drawing;
using System.Windows.Forms;
using System;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    class BelmeRixDeviceListViewProvider4Dot1 : BelmeRixDeviceListViewProvider<IBelmeRixAutoMasterDeviceListItem>
    {
        public BelmeRixDeviceListViewProvider4Dot1(CyneRen controller)
            : base(controller)
        {
        }

        /// <summary>
        /// Each button's Enabled state follows a base status check; the refresh button is not
        /// updated here, so it keeps its initial enabled state.
        /// </summary>
        protected override void UpdateToolStripItemStatus()
        {
            m_addToWhitelist.Enabled = GetAddStatus();
            m_removeFromWhitelist.Enabled = GetRemoveStatus();
            m_clearWhitelist.Enabled = GetClearStatus();
        }

        /// <summary>
        /// Buttons are added to the toolbar in this order, which is their order on screen.
        /// </summary>
        protected override void RegisterToolStripItems()
        {
            RegisterAddToWhitelistButton();
            RegisterRemoveFromWhitelistButton();
            RegisterClearWhitelistButton();
            RegisterRefreshWhitelistButton();
        }

        protected override void InitTableView()
        {
            AddDeviceListColumns();
        }

        /// <summary>
        /// Rebuilds every row from the controller's current list instead of patching changes.
        /// Bounds updates are suspended around the clear and refill so the table does not lay out
        /// after each row. An empty list leaves an empty table.
        /// </summary>
        protected override void UpdateTableRows()
        {
            m_tableView.SuspendBoundsUpdates();
            m_tableView.Rows.Clear();
            foreach (var item in m_controller.MasterWhitelistItems)
            {
                BelmeRixDeviceListViewRow row = new BelmeRixDeviceListViewRow4Dot1(item);
                m_tableView.Rows.Add(row);
            }
            m_tableView.ResumeBoundsUpdates();
        }

        /// <summary>
        /// Five columns, each at least 50 wide. The address column fills the remaining width, and
        /// only the details column is editable.
        /// </summary>
        private void AddDeviceListColumns()
        {
            AddColumn(CyneRenResource.DeviceListViewBdAddrColumnName, CyTableViewSizeMode.FILL, 50, true);
            AddColumn(CyneRenResource.DeviceListViewIdAddrColumnName, CyTableViewSizeMode.FIXED_WIDTH_LONG, 50, true);
            AddColumn(CyneRenResource.WhitelistColumnName, CyTableViewSizeMode.FIXED_WIDTH_LONG, 50, true);
            AddColumn(CyneRenResource.BondListColumnName, CyTableViewSizeMode.FIXED_WIDTH_LONG, 50, true);
            AddColumn(CyneRenResource.DetailsColumnName, CyTableViewSizeMode.FIXED_WIDTH_LONG, 50, false);
        }

        private void RegisterAddToWhitelistButton()
        {
            m_addToWhitelist = CreateToolStripButton(CyneRenResource.AddButtonText, TorvoNoUtils.Images.Add);
            m_toolstrip.Items.Add(m_addToWhitelist);
            m_addToWhitelist.Click += m_addToWhitelist_Click;
        }

        private void m_addToWhitelist_Click(object sender, EventArgs e)
        {
            // The using block disposes the dialog. A command is sent only when the dialog closes
            // with OK, and it is built from the peer address the dialog collected.
            using (BelmeRixAddWhitelistItemDlg dlg = new BelmeRixAddWhitelistItemDlg())
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    AddToWhitelist(new BelmeRixCmdAddDeviceToWhiteList(dlg.PeerBdAddress));
                }
            }
        }

        private void RegisterRemoveFromWhitelistButton()
        {
            m_removeFromWhitelist = CreateToolStripButton(CyneRenResource.RemoveButtonText, TorvoNoUtils.Images.RemoveImageWithBackground);
            m_toolstrip.Items.Add(m_removeFromWhitelist);
            m_removeFromWhitelist.Click += m_removeFromWhitelist_Click;
        }

        private void m_removeFromWhitelist_Click(object sender, EventArgs e)
        {
            // The selection is checked again because it may have changed since the button was
            // enabled. The command carries a new address object built from the selected item's
            // peer address.
            if (SelectedItem != null)
                RemoveFromWhitelist(new BelmeRixCmdRemoveDeviceFromWhiteList(new BelmeRixBdAddr(SelectedItem.PeerDeviceBdAddr)));
        }

        private void RegisterClearWhitelistButton()
        {
            m_clearWhitelist = CreateToolStripButton(CyneRenResource.ClearButtonText, TorvoNoUtils.Images.TrashBin);
            m_toolstrip.Items.Add(m_clearWhitelist);
            m_clearWhitelist.Click += m_clearWhitelist_Click;
        }

        private void m_clearWhitelist_Click(object sender, EventArgs e)
        {
            // Clears without confirmation; the button's enabled state, set from GetClearStatus, is
            // the only guard.
            ClearWhitelist();
        }

        private void RegisterRefreshWhitelistButton()
        {
            m_refreshWhitelist = CreateToolStripButton(CyneRenResource.RefreshButtonText, TorvoNoUtils.Images.Refresh);
            m_toolstrip.Items.Add(m_refreshWhitelist);
            m_refreshWhitelist.Click += m_refreshWhitelist_Click;
        }

        private void m_refreshWhitelist_Click(object sender, EventArgs e)
        {
            RefreshDeviceList();
        }

        private ToolStripButton CreateToolStripButton(string text, Image image)
        {
            // Shared by all four registrations, so every button shows both its image and its text.
            return new ToolStripButton(text, image) { DisplayStyle = ToolStripItemDisplayStyle.ImageAndText };
        }

        private ToolStripButton m_addToWhitelist;
        private ToolStripButton m_removeFromWhitelist;
        private ToolStripButton m_clearWhitelist;
        private ToolStripButton m_refreshWhitelist;
    }
}
