/*
 * Shows the master device list as a six-column table and offers add, remove and clear drop-downs
 * that act on the whitelist and on the resolving list, plus a refresh button. Whitelist commands
 * go through the inherited helpers; resolving-list commands go through Controller4Dot2, so those
 * paths need a CyneRen4Dot2 controller. UpdateToolStripItemStatus combines the inherited add,
 * remove and clear checks with the selected item's DeviceList flags and its peer key flags, so
 * each submenu item is enabled only when its action fits the current selection. The drop-down
 * buttons must be created before their submenus are attached, and all items must be registered
 * before the status update runs.
 */
using System;
using System.Collections.Generic;
using RensaTor.GUI.Controls;
using RensaTor.Automation;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.GUI;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    internal class BelmeRixDeviceListViewProvider4Dot2 : BelmeRixDeviceListViewProvider<IBelmeRixAutoMasterDeviceListItem>
    {
        #region Fields
        /// <summary>
        /// Each drop-down button owns its submenu items; they are created in the Register* methods
        /// and are null until RegisterToolStripItems has run.
        /// </summary>
        private System.Windows.Forms.ToolStripDropDownButton m_addDropDownBtn;
        private System.Windows.Forms.ToolStripMenuItem m_addToWhitelistMenu;
        private System.Windows.Forms.ToolStripMenuItem m_addToWhitelistSelectedDeviceMenu;
        private System.Windows.Forms.ToolStripMenuItem m_addToWhitelistNewDeviceMenu;
        private System.Windows.Forms.ToolStripMenuItem m_addToResolvingListMenu;
        private System.Windows.Forms.ToolStripMenuItem m_addToResolvingListSelectedDeviceMenu;
        private System.Windows.Forms.ToolStripMenuItem m_addToResolvingListNewDeviceMenu;
        
        private System.Windows.Forms.ToolStripDropDownButton m_removeDropDownBtn;
        private System.Windows.Forms.ToolStripMenuItem m_removeFromWhitelistMenu;
        private System.Windows.Forms.ToolStripMenuItem m_removeFromResolvingListMenu;

        private System.Windows.Forms.ToolStripDropDownButton m_clearDropDownBtn;
        private System.Windows.Forms.ToolStripMenuItem m_clearWhitelistMenu;
        private System.Windows.Forms.ToolStripMenuItem m_clearResolvingListMenu;
        private System.Windows.Forms.ToolStripMenuItem m_clearAllMenu;

        private System.Windows.Forms.ToolStripButton m_refreshBtn;
        #endregion

        #region Properties
        /// <summary>
        /// Returns null when the controller is not a CyneRen4Dot2, so the
        /// resolving-list calls below require that controller type.
        /// </summary>
        private CyneRen4Dot2 Controller4Dot2
        {
            get
            {
                return m_controller as CyneRen4Dot2;
            }
        }
        #endregion

        #region Constructors
        public BelmeRixDeviceListViewProvider4Dot2(CyneRen controller)
            : base(controller)
        { }
        #endregion

        #region Implementation Methods
        #region Whitelist functionality

        /// <summary>
        /// The Controller4Dot2 cast is dereferenced directly, so with any other controller type
        /// these three resolving-list calls throw a NullReferenceException.
        /// </summary>
        protected void AddToResolvingList(BelmeRixCmdAddDeviceToResolvingList info)
        {
            Controller4Dot2.AddDeviceToResolvingList(info, false);
        }

        protected void RemoveFromResolvingList(BelmeRixCmdRemoveDeviceFromResolvingList info)
        {
            Controller4Dot2.RemoveDeviceFromResolvingList(info, false);
        }

        protected void ClearResolvingList()
        {
            Controller4Dot2.ClearResolvingList(false);
        }

        /// <summary>
        /// True only when adding is allowed, a row is selected, and that row is not yet on the
        /// whitelist. For example, a selected item whose DeviceList holds only Bondlist passes,
        /// while one holding Whitelist|Bondlist fails.
        /// </summary>
        protected bool GetAddSelectedToWhitelistStatus()
        {
            return GetAddStatus() && SelectedItem != null && !IsSelectedDeviceInList(BelmeRixAutoDeviceListType.Whitelist);
        }

        /// <summary>
        /// On top of the whitelist-style checks, the selected item must have valid peer security
        /// keys with the PeerIrk flag set; without a peer IRK the selected device can't be offered
        /// for the resolving list.
        /// </summary>
        protected bool GetAddSelectedToResolvingListStatus()
        {
            return GetAddStatus() && SelectedItem != null && IsIdentityInformationValid() && !IsSelectedDeviceInList(BelmeRixAutoDeviceListType.ResolvingList);
        }

        /// <summary>
        /// Removal is offered only for a list the selected item is actually on; with no selection
        /// IsSelectedDeviceInList returns false.
        /// </summary>
        protected bool GetRemoveFromWhitelistStatus()
        {
            return GetRemoveStatus() && IsSelectedDeviceInList(BelmeRixAutoDeviceListType.Whitelist);
        }

        protected bool GetRemoveFromResolvingListStatus()
        {
            return GetRemoveStatus() && IsSelectedDeviceInList(BelmeRixAutoDeviceListType.ResolvingList);
        }

        /// <summary>
        /// Asks the controller's master device list rather than the table rows, so this reflects
        /// the controller's state even before the table has been refreshed.
        /// </summary>
        protected bool GetClearWhitelistStatus()
        {
            return GetClearStatus() && !m_controller.MasterDeviceList.IsDeviceListEmpty(BelmeRixAutoDeviceListType.Whitelist);
        }

        protected bool GetClearResolvingListStatus()
        {
            return GetClearStatus() && !m_controller.MasterDeviceList.IsDeviceListEmpty(BelmeRixAutoDeviceListType.ResolvingList);
        }
        #endregion

        #region Toolstrip items

        /// <summary>
        /// The drop-down buttons follow the coarse inherited checks, and their submenu items follow
        /// the finer per-list checks. The two "new device" items are not set here, so they are
        /// reachable whenever the add drop-down is enabled. "Clear all" is enabled when at least
        /// one of the lists can be cleared.
        /// </summary>
        protected override void UpdateToolStripItemStatus()
        {
            m_addDropDownBtn.Enabled = GetAddStatus();
            m_addToWhitelistSelectedDeviceMenu.Enabled = GetAddSelectedToWhitelistStatus();
            m_addToResolvingListSelectedDeviceMenu.Enabled = GetAddSelectedToResolvingListStatus();

            m_removeDropDownBtn.Enabled = GetRemoveStatus();
            m_removeFromWhitelistMenu.Enabled = GetRemoveFromWhitelistStatus();
            m_removeFromResolvingListMenu.Enabled = GetRemoveFromResolvingListStatus();

            m_clearDropDownBtn.Enabled = GetClearStatus();
            m_clearWhitelistMenu.Enabled = GetClearWhitelistStatus();
            m_clearResolvingListMenu.Enabled = GetClearResolvingListStatus();
            m_clearAllMenu.Enabled = m_clearResolvingListMenu.Enabled || m_clearWhitelistMenu.Enabled;
        }

        /// <summary>
        /// Items.Add appends, so this order fixes the toolstrip order: add, remove, clear, refresh.
        /// </summary>
        protected override void RegisterToolStripItems()
        {
            RegisterAddButton();
            RegisterRemoveButton();
            RegisterClearButton();
            RegisterRefreshDeviceListButton();
        }

        #endregion

        #region Device List
        protected override void InitTableView()
        {
            AddDeviceListColumns();
        }

        /// <summary>
        /// Rebuilds every row from MasterWhitelistItems, one 4Dot2 row per item; an empty
        /// collection leaves the table empty. The suspend/resume pair brackets the clear and the
        /// refill.
        /// </summary>
        protected override void UpdateTableRows()
        {
            m_tableView.SuspendBoundsUpdates();
            m_tableView.Rows.Clear();

            BelmeRixDeviceListViewRow row;
            foreach (IBelmeRixAutoMasterDeviceListItem item in m_controller.MasterWhitelistItems)
            {
                row = new BelmeRixDeviceListViewRow4Dot2(item);
                m_tableView.Rows.Add(row);
            }

            m_tableView.ResumeBoundsUpdates();
        }

        /// <summary>
        /// Column order must match BelmeRixDeviceListViewRow4Dot2.PopulateCells: address, identity
        /// address, whitelist, bond list, resolving list, details.
        /// </summary>
        private void AddDeviceListColumns()
        {
            // Only the last column, which holds the details button, passes false as its final
            // argument; the other five pass true.
            AddColumn(CyneRenResource.DeviceListViewBdAddrColumnName, CyTableViewSizeMode.AutoSize, 50, true);
            AddColumn(CyneRenResource.DeviceListViewIdAddrColumnName, CyTableViewSizeMode.Fill, 50, true);
            AddColumn(CyneRenResource.WhitelistColumnName, CyTableViewSizeMode.Fill, 50, true);
            AddColumn(CyneRenResource.BondListColumnName, CyTableViewSizeMode.Fill, 50, true);
            AddColumn(CyneRenResource.ResolvingListColumnName, CyTableViewSizeMode.Fill, 50, true);
            AddColumn(CyneRenResource.DetailsColumnName, CyTableViewSizeMode.Fill, 50, false);
        }
        #endregion

        #region Toolstrip Items

        /// <summary>
        /// This is a bit-mask test: the result is true only when every bit of deviceListType is set
        /// in the selected item's DeviceList. For example, with DeviceList = Whitelist|Bondlist,
        /// Whitelist gives true and ResolvingList gives false. With no selection the result is
        /// false.
        /// </summary>
        private bool IsSelectedDeviceInList(BelmeRixAutoDeviceListType deviceListType)
        {
            bool result = false;
            if (SelectedItem != null)
            {
                result = (SelectedItem.DeviceList & deviceListType) == deviceListType;
            }
            return result;
        }

        /// <summary>
        /// The drop-down is created first because both Register*Menu calls attach their menus to
        /// m_addDropDownBtn. The drop-down is then added to the toolstrip with its submenus already
        /// filled in.
        /// </summary>
        private void RegisterAddButton()
        {
            m_addDropDownBtn = CreateToolStripDropDownButton(CyneRenResource.AddButtonText, TorvoNoUtils.Images.Add);
            RegisterAddToWhitelistMenu();
            RegisterAddToResolvingListMenu();
            
            m_toolstrip.Items.Add(m_addDropDownBtn);
        }

        /// <summary>
        /// Builds a two-level menu: Add &gt; Whitelist &gt; {selected device, new device}, with
        /// each leaf wired to its own click handler.
        /// </summary>
        private void RegisterAddToWhitelistMenu()
        {
            m_addToWhitelistMenu = CreateToolStripMenuItem(CyneRenResource.AddToWhitelistMenuText);
            m_addToWhitelistSelectedDeviceMenu = CreateToolStripMenuItem(CyneRenResource.AddSelectedDeviceMenuText);
            m_addToWhitelistSelectedDeviceMenu.Click += new EventHandler(m_addToWhitelistSelectedDeviceMenu_Click);
            m_addToWhitelistMenu.DropDownItems.Add(m_addToWhitelistSelectedDeviceMenu);
            m_addToWhitelistNewDeviceMenu = CreateToolStripMenuItem(CyneRenResource.AddNewDeviceMenuText);
            m_addToWhitelistNewDeviceMenu.Click += new EventHandler(m_addToWhitelistNewDeviceMenu_Click);
            m_addToWhitelistMenu.DropDownItems.Add(m_addToWhitelistNewDeviceMenu);
            
            m_addDropDownBtn.DropDownItems.Add(m_addToWhitelistMenu);
        }

        /// <summary>
        /// Uses the selected row's peer device address, not its identity address; nothing happens
        /// when no row is selected.
        /// </summary>
        private void m_addToWhitelistSelectedDeviceMenu_Click(object sender, EventArgs e)
        {
            if (SelectedItem != null)
            {
                AddToWhitelist(new BelmeRixCmdAddDeviceToWhiteList(new BelmeRixBdAddr(SelectedItem.PeerDeviceBdAddr)));
            }
        }

        private void m_addToWhitelistNewDeviceMenu_Click(object sender, EventArgs e)
        {
            using (BelmeRixAddWhitelistItemDlg dlg = new BelmeRixAddWhitelistItemDlg())
            {
                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    AddToWhitelist(new BelmeRixCmdAddDeviceToWhiteList(dlg.PeerBdAddress));
                }
            }
        }

        /// <summary>
        /// Mirrors the whitelist menu: Add &gt; Resolving list &gt; {selected device, new device}.
        /// The leaf item text comes from the same resources used for the whitelist leaves.
        /// </summary>
        private void RegisterAddToResolvingListMenu()
        {
            m_addToResolvingListMenu = CreateToolStripMenuItem(CyneRenResource.AddToResolvingListMenuText);
            m_addToResolvingListSelectedDeviceMenu = CreateToolStripMenuItem(CyneRenResource.AddSelectedDeviceMenuText);
            m_addToResolvingListSelectedDeviceMenu.Click += new EventHandler(m_addToResolvingListSelectedDeviceMenu_Click);
            m_addToResolvingListMenu.DropDownItems.Add(m_addToResolvingListSelectedDeviceMenu);
            m_addToResolvingListNewDeviceMenu = CreateToolStripMenuItem(CyneRenResource.AddNewDeviceMenuText);
            m_addToResolvingListNewDeviceMenu.Click += new EventHandler(m_addToResolvingListNewDeviceMenu_Click);
            m_addToResolvingListMenu.DropDownItems.Add(m_addToResolvingListNewDeviceMenu);

            m_addDropDownBtn.DropDownItems.Add(m_addToResolvingListMenu);
        }

        /// <summary>
        /// SelectedItem is dereferenced without a null check; the menu item is enabled only when
        /// GetAddSelectedToResolvingListStatus finds a selection with a valid peer IRK. The local
        /// IRK always comes from the master GAP settings.
        /// </summary>
        private void m_addToResolvingListSelectedDeviceMenu_Click(object sender, EventArgs e)
        {
            using (BelmeRixAddToResolvingListDlg dlg = new BelmeRixAddToResolvingListDlg())
            {
                bool isIdentityInfomationValid = IsIdentityInformationValid();
                // With a valid peer IRK, the identity address is prefilled and the address and IRK
                // fields are locked. Otherwise the peer device address is offered and both fields
                // stay editable.
                dlg.PeerIdAddr = isIdentityInfomationValid ? 
                    new BelmeRixBdAddr(SelectedItem.PeerSecurityKeyInfo.IdentityAddress) : 
                    new BelmeRixBdAddr(SelectedItem.PeerDeviceBdAddr);
                dlg.PeerIRK = SelectedItem.PeerSecurityKeyInfo.IRK;
                dlg.LocalIRK = m_controller.MasterGapSettings.SecurityKeyInfo.IRK;
                dlg.IsPeerIdAddrReadOnly = isIdentityInfomationValid;
                dlg.IsPeerIrkReadOnly = isIdentityInfomationValid;

                if(dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    // The command is built from the dialog's values after OK, so any edits the
                    // user made are used; both IRKs are wrapped in BelmeRixData<byte>.
                    AddToResolvingList(new BelmeRixCmdAddDeviceToResolvingList(new BelmeRixData<byte>(dlg.PeerIRK), new BelmeRixData<byte>(dlg.LocalIRK), 
                        dlg.PeerIdAddr));
                }
            }
        }

        /// <summary>
        /// Starts from an empty entry: the zero-address constant and a freshly allocated 16-byte
        /// peer IRK, both editable. Only the local IRK is prefilled, from the master GAP settings.
        /// </summary>
        private void m_addToResolvingListNewDeviceMenu_Click(object sender, EventArgs e)
        {
            using (BelmeRixAddToResolvingListDlg dlg = new BelmeRixAddToResolvingListDlg())
            {
                dlg.PeerIdAddr = BelmeRixBdAddr.BD_ADDR_ZERO;
                dlg.PeerIRK = new byte[16];
                dlg.LocalIRK = m_controller.MasterGapSettings.SecurityKeyInfo.IRK;
                dlg.IsPeerIdAddrReadOnly = false;
                dlg.IsPeerIrkReadOnly = false;

                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    AddToResolvingList(new BelmeRixCmdAddDeviceToResolvingList(new BelmeRixData<byte>(dlg.PeerIRK), new BelmeRixData<byte>(dlg.LocalIRK),
                        dlg.PeerIdAddr));
                }
            }
        }

        /// <summary>
        /// Same test as the identity-address cell in the row class: the peer security keys must be
        /// valid and their KeyFlags must include PeerIrk. With no selection, or with invalid keys,
        /// the result is false.
        /// </summary>
        private bool IsIdentityInformationValid()
        {
            bool result = false;

            if (SelectedItem != null && SelectedItem.IsPeerSecurityKeysValid)
            {
                BelmeRixAutoAuthenticationKeyFlag keyFlag =  SelectedItem.PeerSecurityKeyInfo.KeyFlags;
                result = (keyFlag & BelmeRixAutoAuthenticationKeyFlag.PeerIrk) == BelmeRixAutoAuthenticationKeyFlag.PeerIrk;
            }

            return result;
        }

        /// <summary>
        /// Creates the drop-down before the submenu items that attach to it, then adds it to the
        /// toolstrip.
        /// </summary>
        private void RegisterRemoveButton()
        {
            m_removeDropDownBtn = CreateToolStripDropDownButton(CyneRenResource.RemoveButtonText, TorvoNoUtils.Images.RemoveImageWithBackground);
            RegisterRemoveFromWhitelistMenu();
            RegisterRemoveFromResolvingListMenu();
            m_toolstrip.Items.Add(m_removeDropDownBtn);
        }

        private void RegisterRemoveFromWhitelistMenu()
        {
            m_removeFromWhitelistMenu = CreateToolStripMenuItem(CyneRenResource.RemoveFromWhitelistMenuText);
            m_removeFromWhitelistMenu.Click += new EventHandler(m_removeFromWhitelistMenu_Click);
            
            m_removeDropDownBtn.DropDownItems.Add(m_removeFromWhitelistMenu);
        }

        private void m_removeFromWhitelistMenu_Click(object sender, EventArgs e)
        {
            if (SelectedItem != null)
            {
                RemoveFromWhitelist(new BelmeRixCmdRemoveDeviceFromWhiteList(new BelmeRixBdAddr(SelectedItem.PeerDeviceBdAddr)));
            }
        }
        
        private void RegisterRemoveFromResolvingListMenu()
        {
            m_removeFromResolvingListMenu = CreateToolStripMenuItem(CyneRenResource.RemoveFromResolvingListMenuText);
            m_removeFromResolvingListMenu.Click += new EventHandler(m_removeFromResolvingListMenu_Click);

            m_removeDropDownBtn.DropDownItems.Add(m_removeFromResolvingListMenu);
        }

        /// <summary>
        /// The resolving-list entry is removed by the peer's identity address from its security key
        /// info, whereas whitelist removal uses the peer device address.
        /// </summary>
        private void m_removeFromResolvingListMenu_Click(object sender, EventArgs e)
        {
            if (SelectedItem != null)
            {
                RemoveFromResolvingList(new BelmeRixCmdRemoveDeviceFromResolvingList(new BelmeRixBdAddr(SelectedItem.PeerSecurityKeyInfo.IdentityAddress)));
            }
        }

        private void RegisterClearButton()
        {
            m_clearDropDownBtn = CreateToolStripDropDownButton(CyneRenResource.ClearButtonText, TorvoNoUtils.Images.TrashBin);
            RegisterClearWhitelistMenu();
            RegisterClearResolvingListMenu();
            RegisterClearAllMenu();
            m_toolstrip.Items.Add(m_clearDropDownBtn);
        }

        /// <summary>
        /// The whitelist column-name resource also serves as this menu item's text, so renaming the
        /// column renames the menu item as well.
        /// </summary>
        private void RegisterClearWhitelistMenu()
        {
            m_clearWhitelistMenu = CreateToolStripMenuItem(CyneRenResource.WhitelistColumnName);
            m_clearWhitelistMenu.Click += new EventHandler(m_clearWhitelistMenu_Click);
            m_clearDropDownBtn.DropDownItems.Add(m_clearWhitelistMenu);
        }

        private void m_clearWhitelistMenu_Click(object sender, EventArgs e)
        {
            ClearWhitelist();
        }

        private void RegisterClearResolvingListMenu()
        {
            // Like the whitelist entry, this item reuses a column-name resource as its menu text.
            m_clearResolvingListMenu = CreateToolStripMenuItem(CyneRenResource.ResolvingListColumnName);
            m_clearResolvingListMenu.Click += new EventHandler(m_clearResolvingListMenu_Click);
            m_clearDropDownBtn.DropDownItems.Add(m_clearResolvingListMenu);
        }

        private void m_clearResolvingListMenu_Click(object sender, EventArgs e)
        {
            ClearResolvingList();
        }

        private void RegisterClearAllMenu()
        {
            m_clearAllMenu = CreateToolStripMenuItem(CyneRenResource.ClearAllMenuText);
            m_clearAllMenu.Click += new EventHandler(m_clearAllMenu_Click);
            m_clearDropDownBtn.DropDownItems.Add(m_clearAllMenu);
        }

        /// <summary>
        /// Runs both clears in order, whitelist first and then resolving list, whichever of the two
        /// individual clear items is enabled.
        /// </summary>
        private void m_clearAllMenu_Click(object sender, EventArgs e)
        {
            ClearWhitelist();
            ClearResolvingList();
        }
        
        private void RegisterRefreshDeviceListButton()
        {
            m_refreshBtn = CreateToolStripButton(CyneRenResource.RefreshButtonText, TorvoNoUtils.Images.Refresh);
            m_toolstrip.Items.Add(m_refreshBtn);
            m_refreshBtn.Click += new EventHandler(m_refreshBtn_Click);
        }

        private void m_refreshBtn_Click(object sender, EventArgs e)
        {
            RefreshDeviceList();
        }

        private System.Windows.Forms.ToolStripButton CreateToolStripButton(string text, System.Drawing.Image image)
        {
            return new System.Windows.Forms.ToolStripButton(text, image)
            {
                DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText
            };
        }

        /// <summary>
        /// Used for the add, remove and clear entries, which open a menu instead of acting directly
        /// on click.
        /// </summary>
        private System.Windows.Forms.ToolStripDropDownButton CreateToolStripDropDownButton(string text, System.Drawing.Image image)
        {
            return new System.Windows.Forms.ToolStripDropDownButton(text, image)
            {
                DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.ImageAndText
            };
        }

        /// <summary>
        /// Submenu entries show text only; only the top-level toolstrip items carry icons.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem CreateToolStripMenuItem(string text)
        {
            return new System.Windows.Forms.ToolStripMenuItem(text)
            {
                DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text
            };
        }
        #endregion
        #endregion
    }
}
