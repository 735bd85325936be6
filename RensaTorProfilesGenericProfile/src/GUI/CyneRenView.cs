/*
 * Hosts the generic profile's master page: a toolbar with Scan, Connect, Add to Whitelist and
 * Update Firmware buttons above the discovered-devices list, a device list panel, advertisement
 * and scan response tabs, and one extra tab for each connected peer. The constructor subscribes to
 * the profile's scan, collection, connection and bootloader events. Each handler re-reads the
 * profile's flags, such as IsScanInProgress, IsConnectionInProgress and IsBootloadInProgress, to
 * recompute button labels and enabled states, so the view keeps little state of its own. Button
 * clicks never change the profile directly; they raise commands on the main framework. Control
 * changes are wrapped in delegates passed to MelreLinUtils. The peer tab map and the bootloading
 * device are the only state shared between handlers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

using RensaTor.Bootloader;
using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Compatibility.Net20;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Framework;
using RensaTor.GUI;
using RensaTor.GUI.Controls;
using RensaTor.ProfileMgr;
using RensaTor.Profiles.GenericProfile.GUI.OTA;
using RensaTor.Profiles.GenericProfile.Model;

using Action = RensaTor.Common.Compatibility.Net20.Action;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    /// <summary>
    /// Serves as both the profile view and the general view: Control returns this control, and
    /// Title, Description and Name come from resources or the control's own name.
    /// </summary>
    internal class CyneRenView : UserControl, IBelmeRixProfileView, IBelmeRixView
    {
        /// <summary>
        /// Every button state in this view is derived from this profile's flags at the moment an
        /// Update method runs, and all profile events handled here come from it.
        /// </summary>
        private CyneRen m_profile;
        /// <summary>
        /// Created in the constructor over the same profile. Its SelectedDevice is the target of
        /// the connect, whitelist and firmware commands and may be null when nothing is selected.
        /// </summary>
        private BelmeRixDiscoveredDevicesView m_discoveredDevicesView;
        /// <summary>
        /// This map links each connected peer to its tab so the tab can be removed on disconnect.
        /// </summary>
        private Dictionary<IBelmeRixConnectedPeerDevice, TabPage> m_peerDeviceTabPageMap;
        /// <summary>
        /// Supplied by the constructor's caller and hosted in the Device List panel; this view
        /// docks it and calls InitializeView once.
        /// </summary>
        private BelmeRixDeviceListView m_deviceListView;
        /// <summary>
        /// Holds a device from the discovered list, set when a bootloader status leaves Idle and
        /// reset to null when a bootload completes.
        /// </summary>
        private IBelmeRixDiscoveredDevice m_peerDeviceBootloadInProgress;
        /// <summary>
        /// This lock guards m_peerDeviceBootloadInProgress, which the bootloader status handler
        /// writes and the Abort click reads.
        /// </summary>
        private readonly object m_lock = new object();

        /// <summary>
        /// Designer container. In Dispose, a non-null value is also what allows the profile
        /// handlers to be detached.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Top-level tab control. Index 0 is the Master page built by InitializeComponent, and peer
        /// tabs are appended after it at run time.
        /// </summary>
        private TabControl m_tabGenericProfileContainer;
        private TabPage tabMasterPage;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
        private ListView listView1;
        private ImageList imageListSmall;
        private Panel panelMain;
        private Panel panel1;
        private CyPanelWithHeader cyDiscoveredDevicesPanel;
        private SplitContainer splitContainer2;
        private SplitContainer m_discoveredDeviceSplitContainer;
        private Panel m_discoveredDevicesViewPanel;
        private BelmeRixToolStrip belmeRixToolStrip3;
        private ToolStripButton m_scanButton;
        private ToolStripButton m_addToWhiteListButton;
        private ToolStripButton m_connectButton;
        private CyPanelWithHeader CyWhiteListPanel;
        private BelmeRixTabControl tabPeripheralParameters;
        private TabPage tabPage1;
        private BelmeRixAdvertisementPacketView m_advDataView;
        private TabPage tabPage2;
        private BelmeRixScanReportPacketView m_scanResponseDataView;
        private Panel InnerPanel;
        private Panel m_deviceViewPanel;
        private ToolStripButton m_firmwareUpdateBtn;

        /// <summary>
        /// The shared main framework instance receives every command this view raises.
        /// </summary>
        private JalriDex Framework
        {
            // Read on every access rather than cached, so commands always go to whatever
            // MainFramework holds at that moment.
            get { return JalriDex.MainFramework; }
        }

        /// <summary>
        /// The order matters here: InitializeComponent must run first, because the panels and
        /// buttons that the later lines fill and update are created there.
        /// </summary>
        public CyneRenView(CyneRen profile, BelmeRixDeviceListView deviceListView)
        {
            InitializeComponent();
            // Runs after InitializeComponent so the shared images replace the images loaded from
            // the resource file.
            InitializeIcons();

            m_profile = profile;
            m_deviceListView = deviceListView;

            // Each subscription made here has a matching removal in Dispose, which uses new
            // delegates for the same method and target and so removes these handlers.
            m_profile.ScanStatusChanged += new EventHandler(m_profile_ScanStatusChanged);
            m_profile.DiscoveredDevicesCollectionChanged += new EventHandler<NotifyCollectionChangedEventArgs>(m_profile_DiscoveredDevicesCollectionChanged);
            m_profile.ConnectionInitiated += new EventHandler(m_profile_ConnectionInitiated);
            m_profile.ConnectionEstablished += new EventHandler<BelmeRixConnectionEstablishedEventArgs>(m_profile_ConnectionEstablished);
            m_profile.ConnectionTerminated += new EventHandler<BelmeRixConnectionTerminatedEventArgs>(m_profile_ConnectionTerminated);
            m_profile.ConnectionCancelled += new EventHandler<BelmeRixConnectionCancelledEventArgs>(m_profile_ConnectionCancelled);
            m_profile.ConnectionRequestRejected += new EventHandler<BelmeRixConnectionRequestRejectedEventArgs>(m_profile_ConnectionRequestRejected);
            m_profile.BootloaderStatusChanged += new EventHandler<CyBootloaderStatusChangedEventArgs>(m_profile_BootloaderStatusChanged);

            // The child view reads its devices from the same profile. Its selection and
            // double-click events feed the Connect logic handled below.
            m_discoveredDevicesView = new BelmeRixDiscoveredDevicesView(m_profile);
            m_discoveredDevicesView.Dock = DockStyle.Fill;
            m_discoveredDevicesView.SelectedDeviceChanged += new EventHandler(m_discoveredDevicesView_SelectedDeviceChanged);
            m_discoveredDevicesView.DeviceDoubleClicked += new EventHandler(m_discoveredDevicesView_DeviceDoubleClicked);
            // The child view fills m_discoveredDevicesViewPanel, which sits below the toolbar in
            // the upper half of the left split.
            m_discoveredDevicesViewPanel.Controls.Add(m_discoveredDevicesView);

            m_deviceListView.Dock = DockStyle.Fill;
            m_deviceViewPanel.Controls.Add(m_deviceListView);
            // The device list view is docked and initialized here. The instance passed in is owned
            // by the caller.
            m_deviceListView.InitializeView();

            // Starts empty. Only LoadPeerDeviceView adds entries and only UnloadPeerDeviceView
            // removes them.
            m_peerDeviceTabPageMap = new Dictionary<IBelmeRixConnectedPeerDevice, TabPage>();
            // No bootload is in progress at start. The Abort path relies on this field being null
            // until a bootload leaves Idle.
            m_peerDeviceBootloadInProgress = null;

            // Buttons are brought in line with the profile's current state here, because events
            // raised before this point were missed.
            UpdateScanButtonText();
            // Connect status and text are refreshed separately: status decides whether the button
            // can be clicked, and text decides which of three actions a click means.
            UpdateConnectButtonStatus();
            UpdateConnectButtonText();
            UpdateAddToWhitelistStatus();
            UpdateFirmwareUpdateButtonStatus();
            // Setting the firmware text here matters because the click handler chooses update or
            // abort by comparing this text with the resource strings.
            UpdateFirmwareUpdateButtonText();
        }

        /// <summary>
        /// The firmware button reuses the notification image, which is also the device icon shown
        /// during a bootload.
        /// </summary>
        private void InitializeIcons()
        {
            m_scanButton.Image = TorvoNoUtils.Images.Scan;
            m_connectButton.Image = TorvoNoUtils.Images.Connect;
            m_addToWhiteListButton.Image = TorvoNoUtils.Images.AddToWhitelist;
            m_firmwareUpdateBtn.Image = TorvoNoUtils.Images.EnableNotificationWithBackground;
        }

        /// <summary>
        /// Only scanning and the whitelist button are affected here. The Connect label already
        /// switched to Cancel in ConnectButtonClicked when the request was raised.
        /// </summary>
        private void m_profile_ConnectionInitiated(object sender, EventArgs e)
        {
            // Scanning is disabled while a connection is being made. Established, cancelled and
            // rejected connections turn it back on.
            UpdateUI(new Action(() =>
            {
                m_scanButton.Enabled = false;
                UpdateAddToWhitelistStatus();
            }));
        }

        /// <summary>
        /// Unlike the other connection handlers, this one does not touch the scan button's enabled
        /// state.
        /// </summary>
        private void m_profile_ConnectionTerminated(object sender, BelmeRixConnectionTerminatedEventArgs e)
        {
            // The list is refreshed so it matches the profile after the disconnect, before the
            // buttons read the current selection.
            UpdateDiscoveredDevicesView();
            UpdateConnectButtonStatus();
            UpdateConnectButtonText();
            UpdateFirmwareUpdateButtonStatus();
            // The peer tab is removed after the buttons are refreshed. A device that has no tab is
            // skipped.
            UnloadPeerDeviceView(e.DisconnectedDevice);
        }

        /// <summary>
        /// The same refreshes as for a termination, plus re-enabling scanning and adding the peer
        /// tab.
        /// </summary>
        private void m_profile_ConnectionEstablished(object sender, BelmeRixConnectionEstablishedEventArgs e)
        {
            UpdateDiscoveredDevicesView();
            UpdateConnectButtonStatus();
            UpdateConnectButtonText();
            UpdateFirmwareUpdateButtonStatus();
            // These button changes are queued asynchronously and may run after the updates above.
            MelreLinUtils.SafeUpdateUIAsync(new Action(() =>
            {
                m_scanButton.Enabled = true;
                UpdateAddToWhitelistStatus();
            }));
            // Each established connection gets its own tab, which is selected and recorded so it
            // can be removed on disconnect.
            LoadPeerDeviceView(e.ConnectedDevice, true);
        }

        /// <summary>
        /// A cancelled attempt created no peer, so no tab work is needed. Only the Connect label is
        /// reset, and scanning is re-enabled.
        /// </summary>
        private void m_profile_ConnectionCancelled(object sender, BelmeRixConnectionCancelledEventArgs e)
        {
            UpdateDiscoveredDevicesView();
            UpdateConnectButtonText();
            // SafeUpdateUIAsync queues the change instead of running it inline like UpdateUI.
            MelreLinUtils.SafeUpdateUIAsync(new Action(() =>
            {
                m_scanButton.Enabled = true;
                UpdateAddToWhitelistStatus();
            }));
        }

        /// <summary>
        /// Handled like a cancellation, except that the whitelist button is not refreshed here.
        /// </summary>
        private void m_profile_ConnectionRequestRejected(object sender, BelmeRixConnectionRequestRejectedEventArgs e)
        {
            UpdateDiscoveredDevicesView();
            UpdateConnectButtonText();
            MelreLinUtils.SafeUpdateUIAsync(new Action(() =>
            {
                m_scanButton.Enabled = true;
            }));
        }

        /// <summary>
        /// Every button that depends on the selection is refreshed, then both packet views show the
        /// newly selected device, which may be null.
        /// </summary>
        private void m_discoveredDevicesView_SelectedDeviceChanged(object sender, EventArgs e)
        {
            UpdateConnectButtonStatus();
            UpdateConnectButtonText();
            UpdateAddToWhitelistStatus();
            UpdateFirmwareUpdateButtonStatus();
            // The cast works because this handler is wired only to the discovered devices view in
            // the constructor.
            UpdateScanResponseView((sender as BelmeRixDiscoveredDevicesView).SelectedDevice);
            UpdateAdvertisementPacketView((sender as BelmeRixDiscoveredDevicesView).SelectedDevice);
        }

        private void m_discoveredDevicesView_DeviceDoubleClicked(object sender, EventArgs e)
        {
            // A double-click connects only when the Connect button would allow it, so it follows
            // the same rules.
            if (m_connectButton.Enabled)
            {
                // Reuses the button handler so double-click and button click share the disconnect,
                // cancel and connect branches.
                ConnectButtonClicked(sender, e);
            }
        }

        /// <summary>
        /// A thin wrapper. The device may be null when the selection is cleared, and what then
        /// shows is up to the packet view.
        /// </summary>
        private void UpdateAdvertisementPacketView(IBelmeRixDiscoveredDevice device)
        {
            m_advDataView.UpdateView(device);
        }

        /// <summary>
        /// Same as the advertisement wrapper, for the scan response tab.
        /// </summary>
        private void UpdateScanResponseView(IBelmeRixDiscoveredDevice device)
        {
            m_scanResponseDataView.UpdateView(device);
        }

        /// <summary>
        /// The action is chosen from the profile's IsScanInProgress at click time, not from the
        /// button's label. Label and action agree only after UpdateScanButtonText has run.
        /// </summary>
        private void m_scanButton_Click(object sender, EventArgs e)
        {
            if (!m_profile.IsScanInProgress)
            {
                // The early return keeps Start and Stop exclusive: one click raises exactly one
                // command.
                Framework.RaiseCommand(CyneRenCommands.StartScan, this,
                    new BelmeRixCommandClickedEventArgs(m_scanButton, CyneRenCommands.StartScan));
                return;
            }

            Framework.RaiseCommand(CyneRenCommands.StopScan, this,
                new BelmeRixCommandClickedEventArgs(m_scanButton, CyneRenCommands.StopScan));
        }

        /// <summary>
        /// A click picks one of three actions in priority order: disconnect if the selected device
        /// is connected, cancel if a connection is pending, otherwise connect. This matches the
        /// branch order of UpdateConnectButtonText, so the label predicts the action.
        /// </summary>
        private void ConnectButtonClicked(object sender, EventArgs e)
        {
            // The selection is read once, so every branch acts on the same device even if the
            // selection changes during the confirmation dialog.
            IBelmeRixDiscoveredDevice selectedDevice = m_discoveredDevicesView.SelectedDevice;

            // A click on a connected device disconnects it. If no peer object is found, nothing is
            // sent.
            if (m_profile.IsDeviceConnected(selectedDevice))
            {
                BelmeRixConnectedPeerDevice peerDevice = m_profile.GetConnectedPeerDevice(selectedDevice);
                if (peerDevice != null)
                {
                    // Termination is addressed by the peer's connection handle, wrapped in a
                    // BelmeRixWord, not by device address.
                    BelmeRixCmdTerminateConnection terminateCmd = new BelmeRixCmdTerminateConnection(
                        new BelmeRixWord(peerDevice.PeerDeviceInfo.ConnectionHandle));
                    Framework.RaiseCommand(CyneRenCommands.TerminateConnection, this,
                        new BelmeRixCommandClickedEventArgs(m_connectButton, CyneRenCommands.TerminateConnection, terminateCmd));
                }
                return;
            }

            // This test matches the Cancel branch in UpdateConnectButtonText. The button shows
            // Cancel exactly when a click here would cancel.
            if (m_profile.IsDeviceConnectionInProgress(selectedDevice) ||
                (m_profile.IsConnectionInProgress && m_profile.IsConnectionFilterPolicyUseWhitelist))
            {
                // A whitelist-based connection may have no selected device, so the whitelist stub
                // address is sent in that case.
                BelmeRixBdAddr bdAddr = BelmeRixDiscoveredDevice.WHITELIST_DEVICE_STUB.DeviceBdAddr;
                // Example: during a whitelist connection with nothing selected, the stub address
                // is sent; with a device selected, that device's address is sent instead.
                if (selectedDevice != null)
                {
                    bdAddr = selectedDevice.DeviceBdAddr;
                }

                Framework.RaiseCommand(CyneRenCommands.CancelConnection, this,
                    new BelmeRixCommandClickedEventArgs(m_connectButton, CyneRenCommands.CancelConnection, new BelmeRixCmdCancelConnection(bdAddr)));
                return;
            }

            // The disconnect and cancel paths above handle a null selection. A new connection
            // needs a selected device.
            if (selectedDevice == null)
            {
                return;
            }

            // With the whitelist policy off, proceed stays true and the connect command is raised
            // without asking.
            bool proceed = true;
            // With the whitelist filter policy on, the user must confirm before connecting.
            // Answering No sends nothing.
            if (m_profile.IsConnectionFilterPolicyUseWhitelist)
            {
                // Yes is the default button, so pressing Enter confirms the connection.
                DialogResult result = MessageBox.Show(
                    CyneRenResource.ConnectionFilterPolicyUseWhitelistEnabledCaption,
                    CyneRenResource.ConnectionFilterPolicyUseWhitelistEnableTitle,
                    MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
                proceed = result == DialogResult.Yes;
            }

            if (proceed)
            {
                // The connect command carries only the selected device's address.
                BelmeRixCmdEstablishConnection connectCmd = new BelmeRixCmdEstablishConnection(selectedDevice.DeviceBdAddr);
                Framework.RaiseCommand(CyneRenCommands.EstablishConnection, this,
                    new BelmeRixCommandClickedEventArgs(m_connectButton, CyneRenCommands.EstablishConnection, connectCmd));
                // The list is refreshed right after the command is raised, before any connection
                // event arrives.
                UpdateDiscoveredDevicesView();
                // The button changes to Cancel right away instead of waiting for a profile event,
                // so a second click cancels the pending request.
                m_connectButton.Text = CyneRenResource.CancelConnectionButtonText;
                m_connectButton.Image = TorvoNoUtils.Images.Cancel;
            }
        }

        /// <summary>
        /// Handles every change to the profile's discovered list, whether from scanning or from
        /// connection changes.
        /// </summary>
        private void m_profile_DiscoveredDevicesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // A Replace only refreshes the fields of the changed devices, without rebuilding the
            // whole list. Any other change redraws the full view.
            if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace)
            {
                UpdateUI(new Action(() =>
                {
                    // For a Replace, NewItems holds the changed devices. Each one updates its row
                    // and the advertisement view, even if it is not the selected device.
                    foreach (IBelmeRixDiscoveredDevice device in e.NewItems)
                    {
                        m_discoveredDevicesView.UpdateDeviceFields(device);
                        UpdateAdvertisementPacketView(device);
                    }
                }));
            }
            else
            {
                UpdateDiscoveredDevicesView();
            }

            // Buttons are refreshed for every kind of change, because the selected device may have
            // been removed or its state may have changed.
            UpdateConnectButtonStatus();
            UpdateConnectButtonText();
            UpdateAddToWhitelistStatus();
            UpdateFirmwareUpdateButtonStatus();
        }

        /// <summary>
        /// Scanning affects Connect, whitelist and firmware availability. The Connect label does
        /// not depend on scanning and is not refreshed here.
        /// </summary>
        private void m_profile_ScanStatusChanged(object sender, EventArgs e)
        {
            UpdateScanButtonText();
            UpdateConnectButtonStatus();
            UpdateAddToWhitelistStatus();
            UpdateConnectButtonStatus();
            UpdateFirmwareUpdateButtonStatus();
        }

        /// <summary>
        /// A null selection does nothing. Normally the button is disabled then, since
        /// UpdateAddToWhitelistStatus requires a selection.
        /// </summary>
        private void m_addToWhiteListButton_Click(object sender, EventArgs e)
        {
            if (m_discoveredDevicesView.SelectedDevice != null)
            {
                BelmeRixCmdAddDeviceToWhiteList addCmd = new BelmeRixCmdAddDeviceToWhiteList(m_discoveredDevicesView.SelectedDevice.DeviceBdAddr);
                Framework.RaiseCommand(CyneRenCommands.AddDeviceToWhiteList, this,
                    new BelmeRixCommandClickedEventArgs(m_addToWhiteListButton, CyneRenCommands.AddDeviceToWhiteList, addCmd));
            }
        }

        /// <summary>
        /// If the text matches neither resource string, the click does nothing.
        /// </summary>
        private void m_firmwareUpdateBtn_Click(object sender, EventArgs e)
        {
            // The button's current text picks the mode. UpdateFirmwareUpdateButtonText switches
            // the text between the update label and the abort label based on IsBootloadInProgress.
            if (m_firmwareUpdateBtn.Text.Equals(CyneRenResource.FwUpdateButtonTextFwUpdate))
            {
                // Without a selection no wizard opens. The wizard is given the profile and the
                // selected device's address.
                if (m_discoveredDevicesView.SelectedDevice != null)
                {
                    // The wizard is modal. It is disposed right after it closes.
                    BelmeRixFirmwareUpdateWizard wizard = new BelmeRixFirmwareUpdateWizard(m_profile, m_discoveredDevicesView.SelectedDevice.DeviceBdAddr);
                    // ShowDialog blocks this handler until the user closes the wizard.
                    wizard.ShowDialog();
                    wizard.Dispose();
                }
            }
            else if (m_firmwareUpdateBtn.Text.Equals(CyneRenResource.FwUpdateButtonTextAbort))
            {
                // Declared outside the lock so the copied value can be used after the lock is
                // released.
                IBelmeRixDiscoveredDevice device;
                // The device is copied under the lock and the command is raised outside it, so the
                // lock is never held across framework calls.
                lock (m_lock)
                {
                    device = m_peerDeviceBootloadInProgress;
                }

                // If no bootload device is recorded yet, clicking Abort does nothing.
                if (device != null)
                {
                    // Abort is sent as a PerformBootload command carrying the address of the
                    // device being programmed.
                    Framework.RaiseCommand(CyneRenCommands.PerformBootload, m_firmwareUpdateBtn,
                        new BelmeRixCommandClickedEventArgs(CyneRenCommands.PerformBootload, new BelmeRixPeerDeviceBootloader.BelmeRixPeerDeviceBootloaderInfo(device.DeviceBdAddr)));
                }
            }
        }

        /// <summary>
        /// A linear search over the profile's discovered devices using Equals on the address. It
        /// returns the first match, or null if the device has left the list.
        /// </summary>
        private IBelmeRixDiscoveredDevice GetDiscoveredDeviceFromBdAddr(BelmeRixBdAddr bdAddr)
        {
            foreach (IBelmeRixDiscoveredDevice device in m_profile.DiscoveredDevices)
            {
                if (device.DeviceBdAddr.Equals(bdAddr))
                {
                    return device;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps one bootloader status change onto the UI: the device icon, the progress bar, the
        /// result message, the device recorded for Abort and the button states. Only some events
        /// reach the lower parts, as the filter further down decides.
        /// </summary>
        private void m_profile_BootloaderStatusChanged(object sender, CyBootloaderStatusChangedEventArgs e)
        {
            // A null event or an unknown address is ignored. The device must still be in the
            // discovered list for its status to be shown.
            if (e == null)
            {
                return;
            }

            // Events carry only an address, so the view looks the device up again on every event.
            IBelmeRixDiscoveredDevice device = GetDiscoveredDeviceFromBdAddr(e.PeerDeviceBdAddr);
            if (device == null)
            {
                return;
            }

            // Programming events update the icon and the progress bar even when the filter below
            // then returns early.
            if (e.NewStatus == CyBootloaderStatus.Programming)
            {
                // Programming progress makes the device icon blink. Percentages divisible by 5
                // clear the icon and all others show it, so 10% has no icon and 11% has one.
                Image statusImage = (e.ProgressPercentage % 5 == 0) ? null : TorvoNoUtils.Images.EnableNotificationWithBackground;
                m_discoveredDevicesView.UpdateDiscoveredDeviceStatus(device, statusImage, CyneRenResource.BootloadDeviceStatusTooltip);
                // The true flag goes with a percentage. The completion report further down passes
                // false and no percentage.
                Framework.UpdateProgressbar(new BelmeRixReportProgressInfo(CyneRenResource.UpdateFirmwareProgress, true, e.ProgressPercentage));
            }

            // Started shows a steady icon, while Programming switches the icon on and off.
            if (e.NewStatus == CyBootloaderStatus.Started)
            {
                m_discoveredDevicesView.UpdateDiscoveredDeviceStatus(device, TorvoNoUtils.Images.EnableNotificationWithBackground, CyneRenResource.BootloadDeviceStatusTooltip);
            }

            // While a bootload is running, intermediate events stop here. Only the first event out
            // of Idle and the final completed event go on to the bookkeeping and button refresh
            // below.
            if (!e.IsCompleted && e.PreviousStatus != CyBootloaderStatus.Idle)
            {
                return;
            }

            // Example: Idle to Started passes the filter as the first event; Started to
            // Programming returns early; a completed event passes and reaches this block.
            if (e.IsCompleted)
            {
                // logMsg is shared with the delegates below, so the value set inside
                // ExceptionSafeCall is the one shown and logged.
                string logMsg = string.Empty;
                // On failure the progress bar is cleared at once, with no delay as on success,
                // after the user dismisses the error box.
                if (e.Error.IsNotOK)
                {
                    logMsg = CyneRenResource.FirmwareUpdateFailed;
                    MessageBox.Show(e.Error.Message, logMsg, MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1);
                    Framework.UpdateProgressbar(BelmeRixReportProgressInfo.CLEAR_PROGRESS);
                    MelreLinUtils.LogMessage(new string[] { logMsg, Environment.NewLine });
                }
                else
                {
                    // If formatting fails, logMsg keeps its empty value, and an empty message is
                    // shown and logged.
                    MelreLinUtils.ExceptionSafeCall(new Action(() =>
                    {
                        // The duration is shown in seconds with two decimals, so 12345 ms becomes
                        // "12.35".
                        logMsg = string.Format(CyneRenResource.FirmwareUpdateCompleted,
                            (e.OtaUpdateDurationInMilliSeconds / 1000f).ToString("0.00"));
                    }));
                    // Success is reported in the progress bar as a message with the false flag.
                    Framework.UpdateProgressbar(new BelmeRixReportProgressInfo(logMsg, false));
                    // The completion message stays in the progress bar for 2 seconds before it is
                    // cleared and logged. The wait runs on a pool thread so this handler is not
                    // blocked.
                    ThreadPool.QueueUserWorkItem(state =>
                    {
                        // The sleep runs on a pool thread, and the progress bar and log calls are
                        // made from that thread as well.
                        Thread.Sleep(2000);
                        Framework.UpdateProgressbar(BelmeRixReportProgressInfo.CLEAR_PROGRESS);
                        MelreLinUtils.LogMessage(new string[] { logMsg, Environment.NewLine });
                    });
                }

                // The icon and tooltip are cleared for both success and failure, before the Abort
                // device is reset.
                m_discoveredDevicesView.UpdateDiscoveredDeviceStatus(device, null, string.Empty);
                // The bootload device is cleared under the same lock the Abort handler reads it
                // with.
                lock (m_lock)
                {
                    m_peerDeviceBootloadInProgress = null;
                }
            }

            // Leaving Idle marks the start of a bootload. The device is stored so the Abort button
            // can find it later.
            if (e.PreviousStatus == CyBootloaderStatus.Idle)
            {
                // Written under m_lock because the Abort click reads this field with the same
                // lock.
                lock (m_lock)
                {
                    m_peerDeviceBootloadInProgress = device;
                }
            }

            // Buttons are refreshed last, after the recorded device is updated. They read
            // IsBootloadInProgress from the profile, not from this field.
            UpdateAddToWhitelistStatus();
            UpdateConnectButtonStatus();
            UpdateFirmwareUpdateButtonStatus();
            UpdateFirmwareUpdateButtonText();
            UpdateScanButtonStatus();
        }

        /// <summary>
        /// Label and image follow IsScanInProgress: Stop while scanning, Scan otherwise.
        /// </summary>
        private void UpdateScanButtonText()
        {
            UpdateUI(new Action(() =>
            {
                if (m_profile.IsScanInProgress)
                {
                    m_scanButton.Text = CyneRenResource.ScanButtonStopScanText;
                    m_scanButton.Image = TorvoNoUtils.Images.Stop;
                }
                else
                {
                    m_scanButton.Text = CyneRenResource.ScanButtonStartScanText;
                    m_scanButton.Image = TorvoNoUtils.Images.Scan;
                }
            }));
        }

        /// <summary>
        /// Called only from the bootloader handler. It overwrites the enabled state that the
        /// connection handlers set on the same button.
        /// </summary>
        private void UpdateScanButtonStatus()
        {
            UpdateUI(new Action(() =>
            {
                // Scanning is disabled for the whole time a bootload runs.
                m_scanButton.Enabled = !m_profile.IsBootloadInProgress;
            }));
        }

        /// <summary>
        /// Example: a connected selection shows Disconnect; an unconnected selection that is
        /// connecting, or any pending whitelist connection, shows Cancel; anything else shows
        /// Connect.
        /// </summary>
        private void UpdateConnectButtonText()
        {
            UpdateUI(new Action(() =>
            {
                if (m_profile.IsDeviceConnected(m_discoveredDevicesView.SelectedDevice))
                {
                    m_connectButton.Text = CyneRenResource.ConnectButtonDisconnectText;
                    m_connectButton.Image = TorvoNoUtils.Images.Disconnect;
                }
                else if (m_profile.IsDeviceConnectionInProgress(m_discoveredDevicesView.SelectedDevice) ||
                    (m_profile.IsConnectionInProgress && m_profile.IsConnectionFilterPolicyUseWhitelist))
                {
                    m_connectButton.Text = CyneRenResource.CancelConnectionButtonText;
                    m_connectButton.Image = TorvoNoUtils.Images.Cancel;
                }
                else
                {
                    m_connectButton.Text = CyneRenResource.ConnectButtonConnectText;
                    m_connectButton.Image = TorvoNoUtils.Images.Connect;
                }
            }));
        }

        /// <summary>
        /// Starts from enabled and disables on the first failing test. Example with the whitelist
        /// policy off: no selection gives false; another device connecting gives false; an active
        /// bootload gives false; a non-connectable undirected advertiser gives false; otherwise
        /// true.
        /// </summary>
        private void UpdateConnectButtonStatus()
        {
            UpdateUI(new Action(() =>
            {
                bool enabled = true;
                // During a whitelist-based connection the button stays enabled, whatever is
                // selected, so that connection can always be cancelled.
                if (!m_profile.IsConnectionInProgress || !m_profile.IsConnectionFilterPolicyUseWhitelist)
                {
                    if (m_discoveredDevicesView.SelectedDevice == null)
                    {
                        enabled = false;
                    }
                    else if (m_profile.IsConnectionInProgress && !m_profile.IsDeviceConnectionInProgress(m_discoveredDevicesView.SelectedDevice))
                    {
                        enabled = false;
                    }
                    else if (m_profile.IsBootloadInProgress)
                    {
                        enabled = false;
                    }
                    else if (m_discoveredDevicesView.SelectedDevice.AdvertisementEventType == BelmeRixAdvEventType.NonConnectableUndirected)
                    {
                        enabled = false;
                    }
                }
                // A single assignment inside the delegate, so the button never shows an
                // intermediate value.
                m_connectButton.Enabled = enabled;
            }));
        }

        /// <summary>
        /// All four conditions must hold. Example: a selected device while a scan runs leaves the
        /// button disabled.
        /// </summary>
        private void UpdateAddToWhitelistStatus()
        {
            UpdateUI(new Action(() =>
            {
                // Adding to the whitelist is blocked while scanning, connecting or bootloading.
                m_addToWhiteListButton.Enabled = !m_profile.IsScanInProgress &&
                    m_discoveredDevicesView.SelectedDevice != null &&
                    !m_profile.IsConnectionInProgress &&
                    !m_profile.IsBootloadInProgress;
            }));
        }

        /// <summary>
        /// Redraws the whole discovered list, unlike the per-device refresh used for Replace
        /// changes.
        /// </summary>
        private void UpdateDiscoveredDevicesView()
        {
            UpdateUI(new Action(() =>
            {
                m_discoveredDevicesView.UpdateView();
            }));
        }

        /// <summary>
        /// IsBootloadInProgress is not tested, so during a bootload these same conditions decide
        /// whether the Abort label can be clicked.
        /// </summary>
        private void UpdateFirmwareUpdateButtonStatus()
        {
            UpdateUI(new Action(() =>
            {
                // A firmware update is offered only when no link exists or is being made and no
                // scan is running.
                m_firmwareUpdateBtn.Enabled = m_discoveredDevicesView.SelectedDevice != null &&
                    !m_profile.IsConnectionInProgress &&
                    m_profile.ActiveConnectionCount == 0 &&
                    !m_profile.IsScanInProgress;
            }));
        }

        /// <summary>
        /// The label set here is what m_firmwareUpdateBtn_Click compares against, so the click mode
        /// follows IsBootloadInProgress as of the last call.
        /// </summary>
        private void UpdateFirmwareUpdateButtonText()
        {
            UpdateUI(new Action(() =>
            {
                if (m_profile.IsBootloadInProgress)
                {
                    m_firmwareUpdateBtn.Text = CyneRenResource.FwUpdateButtonTextAbort;
                    m_firmwareUpdateBtn.Image = TorvoNoUtils.Images.Cancel;
                    m_firmwareUpdateBtn.ToolTipText = CyneRenResource.FwUpdateButtonTooltipAbort;
                }
                else
                {
                    m_firmwareUpdateBtn.Text = CyneRenResource.FwUpdateButtonTextFwUpdate;
                    m_firmwareUpdateBtn.Image = TorvoNoUtils.Images.EnableNotificationWithBackground;
                    m_firmwareUpdateBtn.ToolTipText = CyneRenResource.FwUpdateButtonTextFwUpdate;
                }
            }));
        }

        /// <summary>
        /// Builds a tab around the peer's display: Init receives the framework, then the display's
        /// view control is docked into a new page titled with the view's title.
        /// </summary>
        private void LoadPeerDeviceView(IBelmeRixConnectedPeerDevice peerDevice, bool switchFocus)
        {
            UpdateUI(new Action(() =>
            {
                try
                {
                    // Peers with no display get no tab, so nothing is recorded for them in the
                    // map.
                    if (peerDevice != null && peerDevice.PeerDisplay != null)
                    {
                        // Init runs before View is read, so the view's title and control come from
                        // the initialized display.
                        peerDevice.PeerDisplay.Init(Framework);
                        TabPage tabPage = new TabPage(peerDevice.PeerDisplay.View.Title);
                        peerDevice.PeerDisplay.View.Control.Dock = DockStyle.Fill;
                        tabPage.Controls.Add(peerDevice.PeerDisplay.View.Control);
                        m_tabGenericProfileContainer.TabPages.Add(tabPage);
                        // The new tab is selected whenever one is added.
                        m_tabGenericProfileContainer.SelectTab(tabPage);
                        // Dictionary.Add throws for a peer that is already mapped. The catch below
                        // stops such errors from reaching the UI delegate.
                        m_peerDeviceTabPageMap.Add(peerDevice, tabPage);
                    }
                }
                catch (Exception)
                {
                }
            }));
        }

        /// <summary>
        /// Removes the tab recorded for the peer and its map entry. A null peer, or one that was
        /// never mapped, changes nothing.
        /// </summary>
        private void UnloadPeerDeviceView(IBelmeRixConnectedPeerDevice peerDevice)
        {
            UpdateUI(new Action(() =>
            {
                TabPage tabPage;
                // TryGetValue covers peers that never had a tab, for example when loading failed.
                if (peerDevice != null && m_peerDeviceTabPageMap.TryGetValue(peerDevice, out tabPage))
                {
                    // Under Mono a page that is selected, with the focus on a control inside it,
                    // cannot be removed: the selection and the focus leave it first.
                    if (m_tabGenericProfileContainer.SelectedTab == tabPage)
                    {
                        // Index 0 is always the Master page, since peer tabs are only ever
                        // appended after it.
                        m_tabGenericProfileContainer.SelectedIndex = 0;
                        m_tabGenericProfileContainer.Focus();
                    }
                    // The page leaves the tab control and the map in the same delegate, so
                    // ShownPeerDevice never finds a page that is gone.
                    m_tabGenericProfileContainer.TabPages.Remove(tabPage);
                    m_peerDeviceTabPageMap.Remove(peerDevice);
                }
            }));
        }

        /// <summary>
        /// Every control change in this view goes through this helper, so handlers raised off the
        /// UI thread can call the Update methods.
        /// </summary>
        private static void UpdateUI(Action updateDelegate)
        {
            // Runs the delegate through MelreLinUtils.SafeUpdateUI. Async changes go through
            // SafeUpdateUIAsync instead.
            MelreLinUtils.SafeUpdateUI(updateDelegate);
        }

        /// <summary>
        /// Detaching the profile handlers keeps the profile from calling into a disposed control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Handlers are detached only on an explicit Dispose. The finalizer passes false, so it
            // never touches m_profile.
            if (disposing && components != null)
            {
                m_profile.ScanStatusChanged -= new EventHandler(m_profile_ScanStatusChanged);
                m_profile.DiscoveredDevicesCollectionChanged -= new EventHandler<NotifyCollectionChangedEventArgs>(m_profile_DiscoveredDevicesCollectionChanged);
                m_profile.ConnectionInitiated -= new EventHandler(m_profile_ConnectionInitiated);
                m_profile.ConnectionEstablished -= new EventHandler<BelmeRixConnectionEstablishedEventArgs>(m_profile_ConnectionEstablished);
                m_profile.ConnectionTerminated -= new EventHandler<BelmeRixConnectionTerminatedEventArgs>(m_profile_ConnectionTerminated);
                m_profile.ConnectionRequestRejected -= new EventHandler<BelmeRixConnectionRequestRejectedEventArgs>(m_profile_ConnectionRequestRejected);
                m_profile.BootloaderStatusChanged -= new EventHandler<CyBootloaderStatusChangedEventArgs>(m_profile_BootloaderStatusChanged);
                m_profile.ConnectionCancelled -= new EventHandler<BelmeRixConnectionCancelledEventArgs>(m_profile_ConnectionCancelled);
                // Only the selection handler is detached from the child view.
                m_discoveredDevicesView.SelectedDeviceChanged -= new EventHandler(m_discoveredDevicesView_SelectedDeviceChanged);
                components.Dispose();
            }
            // The base dispose runs whether or not the handlers were detached.
            base.Dispose(disposing);
        }

        /// <summary>
        /// The finalizer only forwards to the base dispose path with disposing false.
        /// </summary>
        ~CyneRenView()
        {
            // Passing false keeps the finalizer off the managed-resource branch above.
            Dispose(false);
        }

        /// <summary>
        /// Comes from the profile resources, not from the profile instance.
        /// </summary>
        public string Description
        {
            get { return CyneRenResource.ProfileDescription; }
        }

        public string Title
        {
            get { return CyneRenResource.ProfileName; }
        }

        /// <summary>
        /// The view is its own control, so hosts place this object directly.
        /// </summary>
        public UserControl Control
        {
            get { return this; }
        }

        /// <summary>
        /// The connected peer whose tab is shown, or null while the Master tab is shown.
        /// </summary>
        internal IBelmeRixConnectedPeerDevice ShownPeerDevice
        {
            // A linear scan comparing each mapped page with the selected tab. While the Master
            // page or any unmapped page is selected, no entry matches and null is returned.
            get
            {
                foreach (KeyValuePair<IBelmeRixConnectedPeerDevice, TabPage> entry in m_peerDeviceTabPageMap)
                {
                    if (entry.Value == m_tabGenericProfileContainer.SelectedTab)
                        return entry.Key;
                }
                return null;
            }
        }

        /// <summary>
        /// The explicit interface property returns the control's Name, which InitializeComponent
        /// sets.
        /// </summary>
        string IBelmeRixView.Name
        {
            get { return this.Name; }
        }

        /// <summary>
        /// Builds the layout with layout suspended until the end: tab container, Master page, then
        /// the discovered-devices header panel holding a vertical split. Its left side is a
        /// horizontal split with the toolbar and discovered list above the Device List panel, and
        /// its right side holds the Advertisement and Scan response tabs. The four toolbar Click
        /// handlers are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyneRenView));
            this.m_tabGenericProfileContainer = new TabControl();
            this.tabMasterPage = new TabPage();
            this.panel1 = new Panel();
            this.cyDiscoveredDevicesPanel = new CyPanelWithHeader();
            this.splitContainer2 = new SplitContainer();
            this.m_discoveredDeviceSplitContainer = new SplitContainer();
            this.m_discoveredDevicesViewPanel = new Panel();
            this.belmeRixToolStrip3 = new BelmeRixToolStrip();
            this.m_scanButton = new ToolStripButton();
            this.m_connectButton = new ToolStripButton();
            this.m_addToWhiteListButton = new ToolStripButton();
            this.m_firmwareUpdateBtn = new ToolStripButton();
            this.CyWhiteListPanel = new CyPanelWithHeader();
            this.m_deviceViewPanel = new Panel();
            this.tabPeripheralParameters = new BelmeRixTabControl();
            this.tabPage1 = new TabPage();
            this.m_advDataView = new BelmeRixAdvertisementPacketView();
            this.tabPage2 = new TabPage();
            this.m_scanResponseDataView = new BelmeRixScanReportPacketView();
            this.imageListSmall = new ImageList(this.components);
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.listView1 = new ListView();
            this.InnerPanel = new Panel();
            this.panelMain = new Panel();
            this.m_tabGenericProfileContainer.SuspendLayout();
            this.tabMasterPage.SuspendLayout();
            this.panel1.SuspendLayout();
            this.cyDiscoveredDevicesPanel.InnerPanel.SuspendLayout();
            this.cyDiscoveredDevicesPanel.SuspendLayout();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.m_discoveredDeviceSplitContainer.Panel1.SuspendLayout();
            this.m_discoveredDeviceSplitContainer.Panel2.SuspendLayout();
            this.m_discoveredDeviceSplitContainer.SuspendLayout();
            this.belmeRixToolStrip3.SuspendLayout();
            this.CyWhiteListPanel.InnerPanel.SuspendLayout();
            this.CyWhiteListPanel.SuspendLayout();
            this.tabPeripheralParameters.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tabGenericProfileContainer
            // 
            this.m_tabGenericProfileContainer.Controls.Add(this.tabMasterPage);
            this.m_tabGenericProfileContainer.Dock = DockStyle.Fill;
            this.m_tabGenericProfileContainer.Location = new Point(0, 0);
            this.m_tabGenericProfileContainer.Margin = new Padding(3, 2, 3, 2);
            this.m_tabGenericProfileContainer.Name = "m_tabGenericProfileContainer";
            this.m_tabGenericProfileContainer.SelectedIndex = 0;
            this.m_tabGenericProfileContainer.Size = new Size(977, 482);
            this.m_tabGenericProfileContainer.TabIndex = 0;
            // 
            // tabMasterPage
            // 
            this.tabMasterPage.Controls.Add(this.panel1);
            this.tabMasterPage.Location = new Point(4, 25);
            this.tabMasterPage.Margin = new Padding(3, 2, 3, 2);
            this.tabMasterPage.Name = "tabMasterPage";
            this.tabMasterPage.Padding = new Padding(3, 2, 3, 2);
            this.tabMasterPage.Size = new Size(969, 453);
            this.tabMasterPage.TabIndex = 0;
            this.tabMasterPage.Text = "Master";
            this.tabMasterPage.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.AutoScroll = true;
            this.panel1.Controls.Add(this.cyDiscoveredDevicesPanel);
            this.panel1.Dock = DockStyle.Fill;
            this.panel1.Location = new Point(3, 2);
            this.panel1.Margin = new Padding(3, 2, 3, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(963, 449);
            this.panel1.TabIndex = 0;
            // 
            // cyDiscoveredDevicesPanel
            // 
            this.cyDiscoveredDevicesPanel.AllowDrop = true;
            this.cyDiscoveredDevicesPanel.AutoScroll = true;
            this.cyDiscoveredDevicesPanel.AutoSize = true;
            this.cyDiscoveredDevicesPanel.Caption = "Discovered devices";
            this.cyDiscoveredDevicesPanel.Dock = DockStyle.Fill;
            // 
            // cyDiscoveredDevicesPanel.InnerPanel
            // 
            this.cyDiscoveredDevicesPanel.InnerPanel.AutoScroll = true;
            this.cyDiscoveredDevicesPanel.InnerPanel.Controls.Add(this.splitContainer2);
            this.cyDiscoveredDevicesPanel.InnerPanel.Dock = DockStyle.Fill;
            this.cyDiscoveredDevicesPanel.InnerPanel.Location = new Point(0, 24);
            this.cyDiscoveredDevicesPanel.InnerPanel.Margin = new Padding(2);
            this.cyDiscoveredDevicesPanel.InnerPanel.Name = "InnerPanel";
            this.cyDiscoveredDevicesPanel.InnerPanel.Size = new Size(963, 425);
            this.cyDiscoveredDevicesPanel.InnerPanel.TabIndex = 1;
            this.cyDiscoveredDevicesPanel.Location = new Point(0, 0);
            this.cyDiscoveredDevicesPanel.Margin = new Padding(3, 2, 3, 2);
            this.cyDiscoveredDevicesPanel.Name = "cyDiscoveredDevicesPanel";
            this.cyDiscoveredDevicesPanel.Size = new Size(963, 449);
            this.cyDiscoveredDevicesPanel.TabIndex = 2;
            // 
            // splitContainer2
            // 
            this.splitContainer2.Dock = DockStyle.Fill;
            this.splitContainer2.Location = new Point(0, 0);
            this.splitContainer2.Name = "splitContainer2";
            // 
            // splitContainer2.Panel1
            // 
            this.splitContainer2.Panel1.AutoScroll = true;
            this.splitContainer2.Panel1.Controls.Add(this.m_discoveredDeviceSplitContainer);
            // 
            // splitContainer2.Panel2
            // 
            this.splitContainer2.Panel2.Controls.Add(this.tabPeripheralParameters);
            this.splitContainer2.Size = new Size(963, 425);
            this.splitContainer2.SplitterDistance = 503;
            this.splitContainer2.TabIndex = 4;
            // 
            // m_discoveredDeviceSplitContainer
            // 
            this.m_discoveredDeviceSplitContainer.Dock = DockStyle.Fill;
            this.m_discoveredDeviceSplitContainer.Location = new Point(0, 0);
            this.m_discoveredDeviceSplitContainer.Margin = new Padding(3, 2, 3, 2);
            this.m_discoveredDeviceSplitContainer.Name = "m_discoveredDeviceSplitContainer";
            this.m_discoveredDeviceSplitContainer.Orientation = Orientation.Horizontal;
            // 
            // m_discoveredDeviceSplitContainer.Panel1
            // 
            this.m_discoveredDeviceSplitContainer.Panel1.AutoScroll = true;
            this.m_discoveredDeviceSplitContainer.Panel1.Controls.Add(this.m_discoveredDevicesViewPanel);
            this.m_discoveredDeviceSplitContainer.Panel1.Controls.Add(this.belmeRixToolStrip3);
            // 
            // m_discoveredDeviceSplitContainer.Panel2
            // 
            this.m_discoveredDeviceSplitContainer.Panel2.Controls.Add(this.CyWhiteListPanel);
            this.m_discoveredDeviceSplitContainer.Size = new Size(503, 425);
            this.m_discoveredDeviceSplitContainer.SplitterDistance = 249;
            this.m_discoveredDeviceSplitContainer.TabIndex = 0;
            // 
            // m_discoveredDevicesViewPanel
            // 
            this.m_discoveredDevicesViewPanel.AutoScroll = true;
            this.m_discoveredDevicesViewPanel.Dock = DockStyle.Fill;
            this.m_discoveredDevicesViewPanel.Location = new Point(0, 27);
            this.m_discoveredDevicesViewPanel.Margin = new Padding(3, 2, 3, 2);
            this.m_discoveredDevicesViewPanel.Name = "m_discoveredDevicesViewPanel";
            this.m_discoveredDevicesViewPanel.Size = new Size(503, 222);
            this.m_discoveredDevicesViewPanel.TabIndex = 1;
            // 
            // belmeRixToolStrip3
            // 
            this.belmeRixToolStrip3.GripStyle = ToolStripGripStyle.Hidden;
            this.belmeRixToolStrip3.Items.AddRange(new ToolStripItem[] {
                this.m_scanButton,
                this.m_connectButton,
                this.m_addToWhiteListButton,
                this.m_firmwareUpdateBtn});
            this.belmeRixToolStrip3.Location = new Point(0, 0);
            this.belmeRixToolStrip3.Name = "belmeRixToolStrip3";
            this.belmeRixToolStrip3.Size = new Size(503, 27);
            this.belmeRixToolStrip3.TabIndex = 0;
            this.belmeRixToolStrip3.Text = "belmeRixToolStrip3";
            // 
            // m_scanButton
            // 
            this.m_scanButton.Image = (Image)resources.GetObject("m_scanButton.Image");
            this.m_scanButton.ImageTransparentColor = Color.Magenta;
            this.m_scanButton.Name = "m_scanButton";
            this.m_scanButton.Size = new Size(60, 24);
            this.m_scanButton.Text = "Scan";
            this.m_scanButton.Click += new EventHandler(this.m_scanButton_Click);
            // 
            // m_connectButton
            // 
            this.m_connectButton.Image = (Image)resources.GetObject("m_connectButton.Image");
            this.m_connectButton.ImageTransparentColor = Color.Magenta;
            this.m_connectButton.Name = "m_connectButton";
            this.m_connectButton.Size = new Size(83, 24);
            this.m_connectButton.Text = "Connect";
            this.m_connectButton.Click += new EventHandler(this.ConnectButtonClicked);
            // 
            // m_addToWhiteListButton
            // 
            this.m_addToWhiteListButton.Image = (Image)resources.GetObject("m_addToWhiteListButton.Image");
            this.m_addToWhiteListButton.ImageTransparentColor = Color.Magenta;
            this.m_addToWhiteListButton.Name = "m_addToWhiteListButton";
            this.m_addToWhiteListButton.Size = new Size(137, 24);
            this.m_addToWhiteListButton.Text = "Add to Whitelist";
            this.m_addToWhiteListButton.Click += new EventHandler(this.m_addToWhiteListButton_Click);
            // 
            // m_firmwareUpdateBtn
            // 
            this.m_firmwareUpdateBtn.Image = (Image)resources.GetObject("m_firmwareUpdateBtn.Image");
            this.m_firmwareUpdateBtn.ImageTransparentColor = Color.Magenta;
            this.m_firmwareUpdateBtn.Name = "m_firmwareUpdateBtn";
            this.m_firmwareUpdateBtn.Size = new Size(143, 24);
            this.m_firmwareUpdateBtn.Text = "Update Firmware";
            this.m_firmwareUpdateBtn.Click += new EventHandler(this.m_firmwareUpdateBtn_Click);
            // 
            // CyWhiteListPanel
            // 
            this.CyWhiteListPanel.AllowDrop = true;
            this.CyWhiteListPanel.AutoScroll = true;
            this.CyWhiteListPanel.Caption = "Device List";
            this.CyWhiteListPanel.Dock = DockStyle.Fill;
            // 
            // CyWhiteListPanel.InnerPanel
            // 
            this.CyWhiteListPanel.InnerPanel.Controls.Add(this.m_deviceViewPanel);
            this.CyWhiteListPanel.InnerPanel.Dock = DockStyle.Fill;
            this.CyWhiteListPanel.InnerPanel.Location = new Point(0, 24);
            this.CyWhiteListPanel.InnerPanel.Margin = new Padding(2);
            this.CyWhiteListPanel.InnerPanel.Name = "InnerPanel";
            this.CyWhiteListPanel.InnerPanel.Size = new Size(503, 148);
            this.CyWhiteListPanel.InnerPanel.TabIndex = 1;
            this.CyWhiteListPanel.Location = new Point(0, 0);
            this.CyWhiteListPanel.Margin = new Padding(3, 2, 3, 2);
            this.CyWhiteListPanel.Name = "CyWhiteListPanel";
            this.CyWhiteListPanel.Size = new Size(503, 172);
            this.CyWhiteListPanel.TabIndex = 4;
            // 
            // m_deviceViewPanel
            // 
            this.m_deviceViewPanel.AutoScroll = true;
            this.m_deviceViewPanel.Dock = DockStyle.Fill;
            this.m_deviceViewPanel.Location = new Point(0, 0);
            this.m_deviceViewPanel.Name = "m_deviceViewPanel";
            this.m_deviceViewPanel.Size = new Size(503, 148);
            this.m_deviceViewPanel.TabIndex = 1;
            // 
            // tabPeripheralParameters
            // 
            this.tabPeripheralParameters.Controls.Add(this.tabPage1);
            this.tabPeripheralParameters.Controls.Add(this.tabPage2);
            this.tabPeripheralParameters.Dock = DockStyle.Fill;
            this.tabPeripheralParameters.Location = new Point(0, 0);
            this.tabPeripheralParameters.Margin = new Padding(3, 2, 3, 2);
            this.tabPeripheralParameters.Name = "tabPeripheralParameters";
            this.tabPeripheralParameters.SelectedIndex = 0;
            this.tabPeripheralParameters.Size = new Size(456, 425);
            this.tabPeripheralParameters.TabIndex = 0;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.m_advDataView);
            this.tabPage1.Location = new Point(-2, 22);
            this.tabPage1.Margin = new Padding(3, 2, 3, 2);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(3, 2, 3, 2);
            this.tabPage1.Size = new Size(457, 402);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Advertisement data";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // m_advDataView
            // 
            this.m_advDataView.AutoScroll = true;
            this.m_advDataView.Dock = DockStyle.Fill;
            this.m_advDataView.Location = new Point(3, 2);
            this.m_advDataView.Margin = new Padding(3, 2, 3, 2);
            this.m_advDataView.Name = "m_advDataView";
            this.m_advDataView.Size = new Size(451, 398);
            this.m_advDataView.TabIndex = 0;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.m_scanResponseDataView);
            this.tabPage2.Location = new Point(-2, 22);
            this.tabPage2.Margin = new Padding(3, 2, 3, 2);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(3, 2, 3, 2);
            this.tabPage2.Size = new Size(457, 402);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Scan response data";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // m_scanResponseDataView
            // 
            this.m_scanResponseDataView.Dock = DockStyle.Fill;
            this.m_scanResponseDataView.Location = new Point(3, 2);
            this.m_scanResponseDataView.Margin = new Padding(3, 2, 3, 2);
            this.m_scanResponseDataView.Name = "m_scanResponseDataView";
            this.m_scanResponseDataView.Size = new Size(451, 398);
            this.m_scanResponseDataView.TabIndex = 0;
            // 
            // imageListSmall
            // 
            this.imageListSmall.TransparentColor = Color.Transparent;
            // 
            // columnHeader1
            // 
            this.columnHeader1.Text = "Configuration parameter";
            this.columnHeader1.Width = 250;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Value";
            this.columnHeader2.Width = 86;
            // 
            // listView1
            // 
            this.listView1.Columns.AddRange(new ColumnHeader[] {
                this.columnHeader1,
                this.columnHeader2});
            this.listView1.Dock = DockStyle.Fill;
            this.listView1.Location = new Point(0, 27);
            this.listView1.Name = "listView1";
            this.listView1.Size = new Size(342, 180);
            this.listView1.TabIndex = 1;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = View.Details;
            // 
            // InnerPanel
            // 
            this.InnerPanel.Dock = DockStyle.Fill;
            this.InnerPanel.Location = new Point(0, 24);
            this.InnerPanel.Margin = new Padding(2);
            this.InnerPanel.Name = "InnerPanel";
            this.InnerPanel.Size = new Size(710, 490);
            this.InnerPanel.TabIndex = 0;
            // 
            // panelMain
            // 
            this.panelMain.Dock = DockStyle.Fill;
            this.panelMain.Location = new Point(0, 24);
            this.panelMain.Margin = new Padding(2);
            this.panelMain.Name = "panelMain";
            this.panelMain.Size = new Size(342, 104);
            this.panelMain.TabIndex = 0;
            // 
            // CyneRenView
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.m_tabGenericProfileContainer);
            this.Margin = new Padding(3, 2, 3, 2);
            this.Name = "CyneRenView";
            this.Size = new Size(977, 482);
            this.m_tabGenericProfileContainer.ResumeLayout(false);
            this.tabMasterPage.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.cyDiscoveredDevicesPanel.InnerPanel.ResumeLayout(false);
            this.cyDiscoveredDevicesPanel.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            this.splitContainer2.ResumeLayout(false);
            this.m_discoveredDeviceSplitContainer.Panel1.ResumeLayout(false);
            this.m_discoveredDeviceSplitContainer.Panel1.PerformLayout();
            this.m_discoveredDeviceSplitContainer.Panel2.ResumeLayout(false);
            this.m_discoveredDeviceSplitContainer.ResumeLayout(false);
            this.belmeRixToolStrip3.ResumeLayout(false);
            this.belmeRixToolStrip3.PerformLayout();
            this.CyWhiteListPanel.InnerPanel.ResumeLayout(false);
            this.CyWhiteListPanel.ResumeLayout(false);
            this.tabPeripheralParameters.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
