/*
 * Base for device list providers that keep toolbar buttons and a table in step with a controller's
 * state. The constructor subscribes to the controller's connection, bootloader, scan and whitelist
 * events, and Dispose unsubscribes them all. Every handler re-evaluates button states through a
 * UI-safe async update, and whitelist changes also rebuild the table rows. Subclasses supply the
 * buttons, columns and rows through the abstract members and use the add, remove and clear
 * helpers. The view must hand over the toolbar and the table before those members can use
 * m_toolstrip and m_tableView.
 */
using RensaTor.Automation;
using RensaTor.Common;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Common.Hardware;
using RensaTor.Bootloader;
using RensaTor.GUI.Controls;
using RensaTor.GUI;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    /// <summary>
    /// T is the type stored in row tags. The selected row's tag is cast to it with as, which is why
    /// T must be a class.
    /// </summary>
    abstract class BelmeRixDeviceListViewProvider<T> : BelmeRixDeviceListView.IBelmeRixDeviceListViewProvider, IDisposable where T : class
    {
        protected CyneRen m_controller;
        protected CyTableView<CyTableViewRowSelector> m_tableView;
        protected ToolStrip m_toolstrip;

        /// <summary>
        /// Guards reads and writes of m_selectedItem.
        /// </summary>
        private readonly object m_lock = new object();

        private T m_selectedItem;
        /// <summary>
        /// The item behind the current table row, or null when no row is selected or the row's tag
        /// is not a T. Only SelectedItemChanged sets it.
        /// </summary>
        protected T SelectedItem
        {
            get
            {
                lock (m_lock)
                {
                    return m_selectedItem;
                }
            }
            private set
            {
                lock (m_lock)
                {
                    m_selectedItem = value;
                }
            }
        }

        #region Abstract Members
        /// <summary>
        /// Always runs through UpdateToolStripItemStatusWrapper: after registration, after each
        /// selection change and after each controller event.
        /// </summary>
        protected abstract void UpdateToolStripItemStatus();
        protected abstract void RegisterToolStripItems();
        protected abstract void InitTableView();
        /// <summary>
        /// Runs in the queued UI update that follows a master whitelist change.
        /// </summary>
        protected abstract void UpdateTableRows();
        #endregion

        protected BelmeRixDeviceListViewProvider(CyneRen controller)
        {
            m_controller = controller;
            m_controller.ConnectionInitiated += m_controller_ConnectionInitiated;
            m_controller.ConnectionCancelled += m_controller_ConnectionCancelled;
            m_controller.ConnectionEstablished += m_controller_ConnectionEstablished;
            m_controller.ConnectionRequestRejected += m_controller_ConnectionRequestRejected;
            m_controller.BootloaderStatusChanged += m_controller_BootloaderStatusChanged;
            m_controller.ScanStatusChanged += m_controller_ScanStatusChanged;
            m_controller.MasterWhitelistChanged += m_controller_MasterWhitelistChanged;
        }

        /// <summary>
        /// Columns have left-aligned headers and sort automatically; minWidth is the narrowest the
        /// column can shrink to.
        /// </summary>
        protected void AddColumn(string text, CyTableViewSizeMode sizeMode, int minWidth, bool readOnly)
        {
            CyTableViewColumn column = new CyTableViewColumn();
            column.HeaderCell.Text = text;
            column.HeaderCell.CellStyle = new CyTableViewStyle();
            column.HeaderCell.CellStyle.Alignment = StringAlignment.Near;
            column.HeaderCell.AlwaysDisplayInactive = false;
            column.Readonly = readOnly;
            column.SizeMode = sizeMode;
            column.MinWidth = minWidth;
            column.SortAutomatically = true;

            m_tableView.Columns.Add(column);
        }

        protected bool GetAddStatus()
        {
            // Adding is allowed only when no scan, connection attempt or bootload is under way; it
            // does not depend on the selection.
            return !m_controller.IsScanInProgress && !m_controller.IsConnectionInProgress && !m_controller.IsBootloadInProgress;
        }

        protected virtual bool GetRemoveStatus()
        {
            // Removing has the same idle checks as adding and also needs a selected item.
            return !m_controller.IsScanInProgress && SelectedItem != null && !m_controller.IsConnectionInProgress && !m_controller.IsBootloadInProgress;
        }

        protected virtual bool GetClearStatus()
        {
            // Clearing needs the idle checks, at least one whitelist item and no active
            // connection. For example, three items with one active connection leaves clearing
            // disabled.
            return !m_controller.IsScanInProgress && m_controller.MasterWhitelistItemsCount > 0 && m_controller.ActiveConnectionCount == 0 && !m_controller.IsConnectionInProgress && !m_controller.IsBootloadInProgress;
        }

        protected void AddToWhitelist(BelmeRixCmdAddDeviceToWhiteList info)
        {
            m_controller.AddToMasterWhitelist(info, false);
        }

        protected void RemoveFromWhitelist(BelmeRixCmdRemoveDeviceFromWhiteList info)
        {
            m_controller.RemoveFromMasterWhitelist(info, false);
        }

        protected void ClearWhitelist()
        {
            m_controller.ClearMasterWhitelist(false);
        }

        protected void RefreshDeviceList()
        {
            m_controller.RefreshDeviceList();
        }

        #region BelmeRixDeviceListView.IBelmeRixDeviceListViewProvider
        public void RegisterToolbarItems(ToolStrip toolstrip)
        {
            // The toolbar is stored before the subclass registers its buttons so they can be added
            // to it. Button states are set right afterward, so new buttons start correctly enabled
            // or disabled.
            m_toolstrip = toolstrip;
            RegisterToolStripItems();
            UpdateToolStripItemStatusWrapper();
        }

        public void InitTableView(CyTableView<CyTableViewRowSelector> tableView)
        {
            m_tableView = tableView;
            InitTableView();
        }

        public void SelectedItemChanged(CyTableViewCellEventArgs e)
        {
            // A cell change with no cell or no owning row clears the selection. Either way, button
            // states are refreshed so that Remove follows the selection.
            if (e.Cell != null && e.Cell.OwningRow != null)
            {
                object tag = e.Cell.OwningRow.Tag;
                SelectedItem = tag as T;
            }
            else
            {
                SelectedItem = null;
            }

            UpdateToolStripItemStatusWrapper();
        }
        #endregion

        #region Event Handlers
        private void m_controller_ScanStatusChanged(object sender, EventArgs e)
        {
            UpdateToolStripItemStatusWrapper();
        }

        private void m_controller_BootloaderStatusChanged(object sender, CyBootloaderStatusChangedEventArgs e)
        {
            // Button states are refreshed only when a bootload completes or leaves the idle state,
            // so status changes between start and end cause no refresh.
            if (e.IsCompleted || e.PreviousStatus == CyBootloaderStatus.IDLE)
            {
                UpdateToolStripItemStatusWrapper();
            }
        }

        private void m_controller_ConnectionInitiated(object sender, EventArgs e)
        {
            UpdateToolStripItemStatusWrapper();
        }

        private void m_controller_ConnectionRequestRejected(object sender, BelmeRixConnectionRequestRejectedEventArgs e)
        {
            UpdateToolStripItemStatusWrapper();
        }

        private void m_controller_ConnectionEstablished(object sender, BelmeRixConnectionEstablishedEventArgs e)
        {
            UpdateToolStripItemStatusWrapper();
        }

        private void m_controller_ConnectionCancelled(object sender, BelmeRixConnectionCancelledEventArgs e)
        {
            UpdateToolStripItemStatusWrapper();
        }

        private void m_controller_MasterWhitelistChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The rows are rebuilt and then the button states are refreshed, together inside one
            // UI-safe async update.
            MelreLinUtils.SafeUpdateUIAsync(() => { UpdateTableRows(); UpdateToolStripItemStatusWrapper(); });
        }
        #endregion

        /// <summary>
        /// Every button-state refresh goes through here, so UpdateToolStripItemStatus always runs
        /// through the UI-safe async helper.
        /// </summary>
        private void UpdateToolStripItemStatusWrapper()
        {
            MelreLinUtils.SafeUpdateUIAsync(() => { UpdateToolStripItemStatus(); });
        }

        /// <summary>
        /// Unsubscribes the seven handlers the constructor added, so the controller stops calling
        /// into this provider. The controller itself is not released.
        /// </summary>
        public void Dispose()
        {
            m_controller.ConnectionInitiated -= m_controller_ConnectionInitiated;
            m_controller.ConnectionCancelled -= m_controller_ConnectionCancelled;
            m_controller.ConnectionEstablished -= m_controller_ConnectionEstablished;
            m_controller.ConnectionRequestRejected -= m_controller_ConnectionRequestRejected;
            m_controller.BootloaderStatusChanged -= m_controller_BootloaderStatusChanged;
            m_controller.ScanStatusChanged -= m_controller_ScanStatusChanged;
            m_controller.MasterWhitelistChanged -= m_controller_MasterWhitelistChanged;
        }
    }
}
