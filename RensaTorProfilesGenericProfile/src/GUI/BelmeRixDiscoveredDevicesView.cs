/*
 * Shows the profile's discovered devices in a read-only seven-column table and reports which
 * device the user selected or double-clicked. UpdateView rebuilds all rows from the profile, and a
 * connected device whose address already has a connected row is nested under that row instead of
 * getting its own serial number. UpdateDeviceFields and UpdateDiscoveredDeviceStatus find a
 * device's row by address and change only its name and RSSI cells or its status icon. Each public
 * update runs between suspending and resuming the table's bounds updates. Each row's Tag holds its
 * device, and current-cell changes turn that Tag into SelectedDevice.
 */
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.GUI;
using RensaTor.GUI.Controls;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    /// <summary>
    /// Hosts one CyTableView filling the control, and exposes the selection through SelectedDevice
    /// and two events whose handler lists are guarded by m_lock.
    /// </summary>
    internal class BelmeRixDiscoveredDevicesView : UserControl
    {
        /// <summary>
        /// Serializes adding and removing handlers on both events, so subscriptions from different
        /// threads do not lose each other.
        /// </summary>
        private readonly Object m_lock = new Object();

        private CyneRen m_profile;

        /// <summary>
        /// Created and configured in the constructor, then shown docked to fill the control; all
        /// rows are BelmeRixDiscoveredDeviceInfoRow instances or rows nested under them.
        /// </summary>
        private CyTableView<CyTableViewRowSelector> m_tableView;

        /// <summary>
        /// Set only through SelectedDevice, from the current-cell handler; cleared on dispose.
        /// </summary>
        private IBelmeRixDiscoveredDevice m_selectedDevice;

        private IContainer components;

        /// <summary>
        /// Read-only to callers; it follows the table's current cell and becomes null when no cell
        /// or row is current, or when the row's Tag is not a device.
        /// </summary>
        public IBelmeRixDiscoveredDevice SelectedDevice
        {
            get
            {
                return m_selectedDevice;
            }
            private set
            {
                // The comparison on the interface type is reference equality, so
                // SelectedDeviceChanged fires only when a different device object (or null)
                // becomes selected, not when the same row is reselected.
                if (m_selectedDevice != value)
                {
                    m_selectedDevice = value;
                    OnSelectedDeviceChanged();
                }
            }
        }

        #region Constructor

        public BelmeRixDiscoveredDevicesView(CyneRen profile)
        {
            // Runs first so that components exists before anything else; Dispose depends on it
            // being non-null to unhook the table handlers.
            this.InitializeComponent();

            this.m_profile = profile;
            this.m_selectedDevice = null;

            m_tableView = new CyTableView<CyTableViewRowSelector>();
            m_tableView.HideSelection = false;
            m_tableView.Dock = DockStyle.Fill;
            m_tableView.RowHeadersVisible = false;
            m_tableView.DefaultColumnHeadersStyle.LineWrap = true;
            // Makes room for two wrapped header lines: with a font height of 13.5 pixels this is
            // ceil(27) plus the border height, for example 27 + 1 = 28.
            m_tableView.ColumnHeadersHeight = (int)Math.Ceiling(this.Font.GetHeight() * 2) + SystemInformation.BorderSize.Height;
            // These three handlers are removed again in Dispose with the same method targets.
            m_tableView.CurrentCellChanged += new EventHandler<CyTableViewCellEventArgs>(m_tableView_CurrentCellChanged);
            m_tableView.MouseDoubleClickedTable += new EventHandler<CyTableViewMouseEventArgs>(m_tableView_MouseDoubleClickedTable);
            m_tableView.ClientSizeChanged += new EventHandler(m_tableView_ClientSizeChanged);
            // Column order must stay in step with the field index constants in
            // BelmeRixDiscoveredDeviceInfoRow (name 1, RSSI 4, status 6).
            AddColumn(CyneRenResource.DiscoveredDevicesTableHeaderSlNo, CyTableViewSizeMode.FIXED, 0);
            AddColumn(CyneRenResource.DiscoveredDevicesTableHeaderDevice, CyTableViewSizeMode.FIXED, 150);
            AddColumn(CyneRenResource.DiscoveredDevicesTableHeaderBdAddr, CyTableViewSizeMode.FIXED, 50);
            AddColumn(CyneRenResource.DiscoveredDevicesTableHeaderBdAddrType, CyTableViewSizeMode.FIXED, 50);
            AddColumn(CyneRenResource.DiscoveredDevicesTableHeaderRssi, CyTableViewSizeMode.FIXED, 50);
            AddColumn(CyneRenResource.AdvertisementEventTypeName, CyTableViewSizeMode.FIXED, 50);
            AddColumn(CyneRenResource.DiscoveredDevicesTableHeaderConnected, CyTableViewSizeMode.PERCENT, 50);

            this.Controls.Add(m_tableView);
        }

        #region Table View Helpers
        /// <summary>
        /// Header text is left-aligned and every column is read-only and unsorted, so row order
        /// stays the order UpdateView added them in.
        /// </summary>
        private void AddColumn(String text, CyTableViewSizeMode sizeMode, int minWidth)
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
            m_tableView.Columns.Add(column);
        }

        /// <summary>
        /// Guarded by the current state, so nested calls do not stack: two suspends followed by one
        /// resume leave updates running.
        /// </summary>
        private void TableViewSuspendBoundsUpdate()
        {
            if (!m_tableView.BoundsUpdatesSuspended)
            {
                m_tableView.SuspendBoundsUpdates();
            }
        }

        /// <summary>
        /// Only resumes when updates are actually suspended, so calling it on an idle table does
        /// nothing.
        /// </summary>
        private void TableViewResmueBoundsUpdate()
        {
            if (m_tableView.BoundsUpdatesSuspended)
            {
                m_tableView.ResumeBoundsUpdates();
            }
        }
        #endregion

        #endregion

        #region Public API
        /// <summary>
        /// Rebuilds the table from scratch on each call; rows are numbered from 1 in discovery
        /// order, skipping numbers for nested duplicates.
        /// </summary>
        public void UpdateView()
        {
            this.TableViewSuspendBoundsUpdate();

            Dictionary<BelmeRixBdAddr, BelmeRixDiscoveredDeviceInfoRow> addedConnectedDevices = new Dictionary<BelmeRixBdAddr, BelmeRixDiscoveredDeviceInfoRow>();
            // Clearing first means any previous selection row and nested rows are discarded, and
            // existing rows are not reused.
            m_tableView.Rows.Clear();

            // The next serial number; it advances only when a top-level row is added.
            Int32 index = 1;

            foreach (var discoveredDevice in m_profile.DiscoveredDevices)
            {
                bool isConnected = m_profile.IsDeviceConnected(discoveredDevice);
                int rowIndex = index;
                bool isConnectionInProgress = m_profile.IsDeviceConnectionInProgress(discoveredDevice);
                CyTableViewRowCollection rowsToUpdate = m_tableView.Rows;

                // Example: devices A (connected), B (not connected), A again (connected) give row
                // 1 for A, row 2 for B, and the second A nested under row 1 with no number,
                // leaving index at 3.
                if (isConnected)
                {
                    if (addedConnectedDevices.ContainsKey(discoveredDevice.DeviceBdAddr))
                    {
                        rowsToUpdate = addedConnectedDevices[discoveredDevice.DeviceBdAddr].Rows;
                        // A nested row gets -1 so its serial cell is blank, and isConnected is
                        // cleared so it shows no tick and is not recorded again below.
                        rowIndex = -1;
                        isConnected = false;
                    }
                    else
                    {
                        rowIndex = index++;
                    }
                }
                else
                {
                    rowIndex = index++;
                }

                // The one-argument-shorter constructor picks the yellow or white background from
                // the device itself.
                BelmeRixDiscoveredDeviceInfoRow row = new BelmeRixDiscoveredDeviceInfoRow(rowIndex, discoveredDevice, isConnected, isConnectionInProgress);
                row.Tag = discoveredDevice;
                rowsToUpdate.Add(row);

                // Only the first connected row for an address is recorded; later connected devices
                // with that address nest under it.
                if (isConnected)
                {
                    addedConnectedDevices.Add(discoveredDevice.DeviceBdAddr, row);
                }
            }

            this.TableViewResmueBoundsUpdate();
        }

        /// <summary>
        /// Refreshes only the name and RSSI cells of the first row in m_tableView.Rows whose device
        /// has the same address; a null device or no match changes nothing.
        /// </summary>
        public void UpdateDeviceFields(IBelmeRixDiscoveredDevice device)
        {
            this.TableViewSuspendBoundsUpdate();

            if (device != null)
            {
                foreach (CyTableViewRow row in m_tableView.Rows)
                {
                    var discoveredDevice = GetAssociatedDiscoveredDevice(row);
                    // Matching is by DeviceBdAddr equality, not by object identity, so a new
                    // device object for the same address still updates the existing row.
                    if (discoveredDevice != null && discoveredDevice.DeviceBdAddr.Equals(device.DeviceBdAddr))
                    {
                        var discRow = row as BelmeRixDiscoveredDeviceInfoRow;
                        if (discRow != null)
                        {
                            discRow.UpdateDiscoveredDeviceInfo(device);
                            // Stops at the first match, so if several rows in this collection
                            // share an address only the earliest one is refreshed.
                            break;
                        }
                    }
                }
            }

            this.TableViewResmueBoundsUpdate();
        }

        /// <summary>
        /// Replaces the status cell's image and tooltip for the first matching row, using the same
        /// address search as UpdateDeviceFields.
        /// </summary>
        public void UpdateDiscoveredDeviceStatus(IBelmeRixDiscoveredDevice device, Image image, string toolTip)
        {
            this.TableViewSuspendBoundsUpdate();

            if (device != null)
            {
                foreach (CyTableViewRow row in m_tableView.Rows)
                {
                    var discoveredDevice = GetAssociatedDiscoveredDevice(row);
                    if (discoveredDevice != null && discoveredDevice.DeviceBdAddr.Equals(device.DeviceBdAddr))
                    {
                        var discRow = row as BelmeRixDiscoveredDeviceInfoRow;
                        if (discRow != null)
                        {
                            discRow.UpdateDiscoveredDeviceStatus(device, image, toolTip);
                            break;
                        }
                    }
                }
            }

            this.TableViewResmueBoundsUpdate();
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Returns null for a null row or a row whose Tag is not a device.
        /// </summary>
        private IBelmeRixDiscoveredDevice GetAssociatedDiscoveredDevice(CyTableViewRow row)
        {
            IBelmeRixDiscoveredDevice discoveredDevice = null;

            if (row != null)
            {
                discoveredDevice = row.Tag as IBelmeRixDiscoveredDevice;
            }

            return discoveredDevice;
        }
        #endregion

        #region Events

        #region SelectedDeviceChanged
        /// <summary>
        /// Backing delegate for SelectedDeviceChanged; handlers are added and removed under m_lock.
        /// </summary>
        private event EventHandler m_selectedDeviceChanged;
        public event EventHandler SelectedDeviceChanged
        {
            add
            {
                lock (m_lock)
                {
                    m_selectedDeviceChanged += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_selectedDeviceChanged -= value;
                }
            }
        }

        /// <summary>
        /// Called from the SelectedDevice setter, so it fires once per actual change of selection.
        /// </summary>
        private void OnSelectedDeviceChanged()
        {
            // Copying to a local first keeps the null check and the raise on the same delegate
            // even if a handler is removed in between.
            var handler = m_selectedDeviceChanged;
            if (handler != null)
                CyBasic.RaiseEvent(handler, this, EventArgs.Empty);
        }
        #endregion

        #region DeviceDoubleClicked
        /// <summary>
        /// Backing delegate for DeviceDoubleClicked, raised from the table's double-click handler.
        /// </summary>
        private event EventHandler m_deviceDoubleClicked;
        public event EventHandler DeviceDoubleClicked
        {
            add
            {
                lock (m_lock)
                {
                    m_deviceDoubleClicked += value;
                }
            }
            remove
            {
                lock (m_lock)
                {
                    m_deviceDoubleClicked -= value;
                }
            }
        }
        #endregion

        /// <summary>
        /// A cell without an owning row, or no cell at all, clears the selection to null.
        /// </summary>
        private void m_tableView_CurrentCellChanged(object sender, CyTableViewCellEventArgs e)
        {
            if (e.Cell != null && e.Cell.OwningRow != null)
            {
                Object tag = e.Cell.OwningRow.Tag;
                this.SelectedDevice = tag as IBelmeRixDiscoveredDevice;
            }
            else
            {
                this.SelectedDevice = null;
            }
        }

        /// <summary>
        /// Acts only on a click count of two or more; the event carries no device, so subscribers
        /// read SelectedDevice for it.
        /// </summary>
        private void m_tableView_MouseDoubleClickedTable(object sender, CyTableViewMouseEventArgs e)
        {
            if (e.Clicks >= 2)
            {
                CyTableViewRow row = e.Info.Row;

                // A double click outside any cell does not raise DeviceDoubleClicked but still
                // runs the focus and selection steps below.
                if (e.Info.Cell != null)
                {
                    if (m_deviceDoubleClicked != null)
                    {
                        // The table view, not this control, is passed as the sender.
                        CyBasic.RaiseEvent(m_deviceDoubleClicked, sender, EventArgs.Empty);
                    }
                }

                // Focuses the table, selects the clicked row, then has the table's controller run
                // its lost-focus handling.
                m_tableView.Focus();
                m_tableView.Selection.SelectedItem = row;
                m_tableView.Controller.OnLostFocus(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Any resize of the table resumes bounds updates if they were left suspended.
        /// </summary>
        private void m_tableView_ClientSizeChanged(object sender, EventArgs e)
        {
            this.TableViewResmueBoundsUpdate();
        }

        #endregion

        #region Clean Up
        /// <summary>
        /// The managed cleanup runs only when disposing and components was created, so the
        /// finalizer path skips straight to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                // Removing a new delegate works because delegates with the same target and method
                // compare equal.
                m_tableView.CurrentCellChanged -= new EventHandler<CyTableViewCellEventArgs>(m_tableView_CurrentCellChanged);
                m_tableView.ClientSizeChanged -= new EventHandler(m_tableView_ClientSizeChanged);
                m_tableView.MouseDoubleClickedTable -= new EventHandler<CyTableViewMouseEventArgs>(m_tableView_MouseDoubleClickedTable);
                this.m_selectedDevice = null;
                this.m_profile = null;
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Calls Dispose(false), which in this class only passes through to the base Dispose.
        /// </summary>
        ~BelmeRixDiscoveredDevicesView()
        {
            Dispose(false);
        }
        #endregion

        #region Component Initialization
        /// <summary>
        /// Creates the components container that Dispose later checks, and scales the control with
        /// its font.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            this.AutoScaleMode = AutoScaleMode.Font;
        }
        #endregion

        /// <summary>
        /// One table row per device, holding seven cells in column order: serial number, name,
        /// address, address type, RSSI, advertisement type and connection status.
        /// </summary>
        private class BelmeRixDiscoveredDeviceInfoRow : CyTableViewRow
        {
            /// <summary>
            /// Indexes into Cells that rely on the order the constructor adds them in; reordering
            /// the cells there breaks both update methods.
            /// </summary>
            private const Int32 DEVICE_NAME_FIELD_INDEX = 1;
            private const Int32 RSSI_FIELD_INDEX = 4;
            private const Int32 DEVICE_STATUS_FIELD_INDEX = 6;

            /// <summary>
            /// Rows for devices whose IsDirectedRpaAdv is set get a light yellow background, all
            /// others white.
            /// </summary>
            public BelmeRixDiscoveredDeviceInfoRow(Int32 index, IBelmeRixDiscoveredDevice device, bool connectedStatus, bool connectionInProgress)
                : this(index, device, connectedStatus, connectionInProgress, device.IsDirectedRpaAdv ? Color.LightYellow : Color.White)
            {
            }

            public BelmeRixDiscoveredDeviceInfoRow(Int32 index, IBelmeRixDiscoveredDevice device, bool connectedStatus, bool connectionInProgress, Color backcolor)
            {
                this.MinHeight = CyTableViewRow.DefaultHeight;
                this.Readonly = true;
                this.Expanded = true;

                // Any index of zero or less leaves the serial cell blank, which is how nested rows
                // from UpdateView appear unnumbered.
                CyTableViewCell cell = new CyTableViewTextCell(false, (index > 0) ? index.ToString() : string.Empty);
                cell.CellStyle = new CyTableViewStyle();
                cell.CellStyle.Font = SystemFonts.DefaultFont;
                cell.CellStyle.BackColor = backcolor;
                this.Cells.Add(cell);

                String discoveredDeviceDisplayName = CyneRenUtils.GetDiscoveredDeviceDisplayName(device);
                cell = new CyTableViewTextCell(false, discoveredDeviceDisplayName);
                cell.CellStyle = new CyTableViewStyle();
                cell.CellStyle.BackColor = backcolor;
                this.Cells.Add(cell);

                String formattedBdAddr = CyneRenUtils.GetFormattedBdAddress(device.DeviceBdAddr, CyneRenUtils.BelmeRixBdAddrDisplayFormat.RAW_HEX_FORMAT);
                cell = new CyTableViewTextCell(false, formattedBdAddr);
                cell.CellStyle = new CyTableViewStyle();
                cell.CellStyle.BackColor = backcolor;
                this.Cells.Add(cell);

                String bdAddrType = CyneRenUtils.GetBdAddrTypeDisplay(device.DeviceBdAddr.BluetoothDeviceAddressType);
                cell = new CyTableViewTextCell(false, bdAddrType);
                cell.CellStyle = new CyTableViewStyle();
                cell.CellStyle.BackColor = backcolor;
                this.Cells.Add(cell);

                String rssiDisplayValue = CyneRenUtils.GetRssiValueDisplay(device.Rssi);
                cell = new CyTableViewTextCell(false, rssiDisplayValue);
                cell.CellStyle = new CyTableViewStyle();
                cell.CellStyle.BackColor = backcolor;
                this.Cells.Add(cell);

                String advType = MelreLinUtils.GetEnumValueDescription<global::RensaTor.Common.Base.BelmeRixAdvEventType>(device.AdvertisementEventType);
                // A null or empty enum description falls back to the unknown advertisement type
                // text.
                if (String.IsNullOrEmpty(advType))
                {
                    advType = CyneRenResource.UnknwonAdvType;
                }
                cell = new CyTableViewTextCell(false, advType);
                cell.CellStyle = new CyTableViewStyle();
                cell.CellStyle.BackColor = backcolor;
                this.Cells.Add(cell);

                cell = new CyTableViewImageCell(false);
                (cell as CyTableViewImageCell).DrawMode = CyTableViewImageCell.CyDrawMode.IMAGE_CENTERED;

                (cell as CyTableViewImageCell).Image = null;
                (cell as CyTableViewImageCell).ToolTipText = String.Empty;
                // Connected takes priority over connection in progress; when neither is set the
                // cell has no image and an empty tooltip.
                if (connectedStatus)
                {
                    (cell as CyTableViewImageCell).Image = TorvoNoUtils.Images.TickWithBackground;
                    (cell as CyTableViewImageCell).ToolTipText = CyneRenResource.ConnectedToolTip;
                }
                else if (connectionInProgress)
                {
                    (cell as CyTableViewImageCell).Image = CyneRenResource.WaitImageAnimated;
                    (cell as CyTableViewImageCell).ToolTipText = CyneRenResource.ConnectionEstablishmentInProgressToolTip;
                }
                cell.CellStyle = new CyTableViewStyle();
                cell.CellStyle.BackColor = backcolor;
                this.Cells.Add(cell);

                // The device is kept in the Tag, which the selection handler and the address
                // search both read back.
                this.Tag = device;
            }

            /// <summary>
            /// Any exception raised while formatting or assigning these two values is caught and
            /// ignored, so the row keeps whatever values were already set.
            /// </summary>
            public void UpdateDiscoveredDeviceInfo(IBelmeRixDiscoveredDevice device)
            {
                try
                {
                    this.Cells[DEVICE_NAME_FIELD_INDEX].Value = CyneRenUtils.GetDiscoveredDeviceDisplayName(device);
                    this.Cells[RSSI_FIELD_INDEX].Value = CyneRenUtils.GetRssiValueDisplay(device.Rssi);
                }
                catch (Exception)
                {
                }
            }

            /// <summary>
            /// Expects the cell at DEVICE_STATUS_FIELD_INDEX to be the image cell added last in the
            /// constructor; the device argument is not used.
            /// </summary>
            public void UpdateDiscoveredDeviceStatus(IBelmeRixDiscoveredDevice device, Image image, string toolTip)
            {
                (this.Cells[DEVICE_STATUS_FIELD_INDEX] as CyTableViewImageCell).Image = image;
                (this.Cells[DEVICE_STATUS_FIELD_INDEX] as CyTableViewImageCell).ToolTipText = toolTip;
            }
        }
    }
}
