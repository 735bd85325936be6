/*
 * Shows a borderless, topmost progress dialog while a connection to one device is being made, with
 * a button to cancel it. The constructor subscribes to three connection-outcome events on the
 * profile and puts a loader control, which shows the device's display name and raw-hex address, in
 * the panel's first row above the cancel button. Clicking cancel hides the button, changes the
 * loader text and raises a cancel-connection command for the device's address through the main
 * framework. Each outcome handler runs its update through SafeUpdateUI: it hides the button, sets
 * a final status text and then closes the dialog after a short pause. Dispose undoes the
 * subscriptions and disposes the loader.
 */
using RensaTor.Common.Hardware;
using RensaTor.Framework;
using RensaTor.GUI.Controls;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    /// <summary>
    /// Borderless, topmost progress dialog for connecting to one device. It closes itself only when
    /// the profile reports the connection established, cancelled or rejected.
    /// </summary>
    public class BelmeRixEstablishConnectionLoaderDlg : Form
    {
        #region Internal Data Members
        private CyneRen m_profile;
        private BelmeRixGenericLoaderControl m_loader;
        /// <summary>
        /// Its address is used both for the loader text and for the cancel command.
        /// </summary>
        private IBelmeRixDiscoveredDevice m_device;
        #endregion

        #region Designer Members
        private IContainer components;
        private TableLayoutPanel m_mainTablePanel;
        private BelmeRixButton m_cancelConnectionBtn;
        #endregion

        #region Constructor
        internal BelmeRixEstablishConnectionLoaderDlg(CyneRen profile, IBelmeRixDiscoveredDevice device)
        {
            // Must come first, because the loader is added to m_mainTablePanel further down and
            // that panel is created here.
            this.InitializeComponent();
            this.m_profile = profile;
            this.m_device = device;

            // Detached in Dispose. Otherwise the profile would keep this dialog reachable and call
            // into disposed controls.
            this.m_profile.ConnectionEstablished += ConnectionEstablishedHandler;
            this.m_profile.ConnectionCancelled += ConnectionCancelledHandler;
            this.m_profile.ConnectionRequestRejected += ConnectionRequestRejectedHandler;

            // Reads device.DeviceBdAddr directly, so a null device throws here; likewise, a null
            // profile throws at the subscriptions above.
            this.m_loader = new BelmeRixGenericLoaderControl(new BelmeRixGenericLoaderInfo(String.Format(CyneRenResource.StatusEstablishingConnectionFormat, CyneRenUtils.GetDiscoveredDeviceDisplayName(device), CyneRenUtils.GetFormattedBdAddress(device.DeviceBdAddr, CyneRenUtils.BelmeRixBdAddrDisplayFormat.RAW_HEX_FORMAT))));
            this.m_loader.Dock = DockStyle.Fill;

            // Row 0 is the 100 percent row, so the loader fills the space above the auto-sized
            // button row.
            this.m_mainTablePanel.Controls.Add(this.m_loader, 0, 0);
        }
        #endregion

        #region Cancel Connection button Handler
        private void m_cancelConnectionBtn_Click(object sender, EventArgs e)
        {
            // Hidden first so the cancel command goes out only once. The dialog stays open until
            // the profile reports an outcome.
            DisableCancelConnectionButton();

            this.m_loader.LoaderText = CyneRenResource.StatusCancelConnection;
            // The command names the address stored at construction, and the button is passed as
            // the command's source.
            this.CurrentFramework.RaiseCommand(CyneRenCommands.CancelConnection, this.m_cancelConnectionBtn,
                new BelmeRixCommandClickedEventArgs(CyneRenCommands.CancelConnection, new BelmeRixCmdCancelConnection(this.m_device.DeviceBdAddr)));
        }
        #endregion

        #region On Connection Request Rejected
        private void ConnectionRequestRejectedHandler(object sender, BelmeRixConnectionRequestRejectedEventArgs e)
        {
            global::RensaTor.Common.MelreLinUtils.SafeUpdateUI(() =>
                {
                    // Once any outcome is known, cancelling is no longer offered.
                    DisableCancelConnectionButton();
                    this.m_loader.LoaderText = CyneRenResource.StatusConnectionRejected;
                    this.TriggerClosing();
                });
        }
        #endregion

        #region On Connection Cancelled
        private void ConnectionCancelledHandler(object sender, BelmeRixConnectionCancelledEventArgs e)
        {
            global::RensaTor.Common.MelreLinUtils.SafeUpdateUI(() =>
                {
                    DisableCancelConnectionButton();
                    this.m_loader.LoaderText = CyneRenResource.StatusConnectionCancelled;
                    this.TriggerClosing();
                });
        }
        #endregion

        #region On Connection Established
        private void ConnectionEstablishedHandler(object sender, BelmeRixConnectionEstablishedEventArgs e)
        {
            global::RensaTor.Common.MelreLinUtils.SafeUpdateUI(() =>
                {
                    DisableCancelConnectionButton();
                    this.m_loader.LoaderText = CyneRenResource.StatusConnectionEstablished;
                    this.TriggerClosing();
                });
        }
        #endregion

        #region Helpers
        private JalriDex CurrentFramework
        {
            // Looked up on each access instead of being stored in a field.
            get { return JalriDex.MainFramework; }
        }

        private void DisableCancelConnectionButton()
        {
            // Calling this again when the button is already hidden changes nothing, so every
            // outcome handler can call it whether or not cancel was clicked.
            this.m_cancelConnectionBtn.Enabled = false;
            this.m_cancelConnectionBtn.Visible = false;
        }

        private void TriggerClosing()
        {
            // Forces the final status text to paint before the 200 ms sleep blocks the thread, so
            // it is visible briefly before closing.
            this.m_loader.Update();
            Thread.Sleep(200);
            this.Close();
        }
        #endregion

        #region Clean Up
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Must run while m_profile is still set, undoing the constructor's subscriptions.
                this.m_profile.ConnectionCancelled -= ConnectionCancelledHandler;
                this.m_profile.ConnectionEstablished -= ConnectionEstablishedHandler;
                this.m_profile.ConnectionRequestRejected -= ConnectionRequestRejectedHandler;
                this.m_profile = null;
                this.m_device = null;

                this.m_loader.Dispose();
                this.m_loader = null;
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Component Initialization
        /// <summary>
        /// The cancel button goes in row 1, anchored bottom-right. Both the panel and the form
        /// auto-size with GrowAndShrink, starting from a 459 by 132 client area.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_mainTablePanel = new TableLayoutPanel();
            this.m_cancelConnectionBtn = new BelmeRixButton();
            this.m_mainTablePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_mainTablePanel
            // 
            this.m_mainTablePanel.AutoSize = true;
            this.m_mainTablePanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.m_mainTablePanel.ColumnCount = 1;
            this.m_mainTablePanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.m_mainTablePanel.Controls.Add(this.m_cancelConnectionBtn, 0, 1);
            this.m_mainTablePanel.Dock = DockStyle.Fill;
            this.m_mainTablePanel.Location = new Point(0, 0);
            this.m_mainTablePanel.Name = "m_mainTablePanel";
            this.m_mainTablePanel.RowCount = 2;
            this.m_mainTablePanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.m_mainTablePanel.RowStyles.Add(new RowStyle());
            this.m_mainTablePanel.Size = new Size(459, 132);
            this.m_mainTablePanel.TabIndex = 0;
            // 
            // m_cancelConnectionBtn
            // 
            this.m_cancelConnectionBtn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.m_cancelConnectionBtn.AutoSize = true;
            this.m_cancelConnectionBtn.CommandID = null;
            this.m_cancelConnectionBtn.Location = new Point(320, 98);
            this.m_cancelConnectionBtn.Name = "m_cancelConnectionBtn";
            this.m_cancelConnectionBtn.Size = new Size(136, 31);
            this.m_cancelConnectionBtn.TabIndex = 0;
            this.m_cancelConnectionBtn.Text = "&Cancel Connection";
            this.m_cancelConnectionBtn.UseVisualStyleBackColor = true;
            this.m_cancelConnectionBtn.Click += new EventHandler(this.m_cancelConnectionBtn_Click);
            // 
            // BelmeRixEstablishConnectionLoaderDlg
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.ClientSize = new Size(459, 132);
            this.Controls.Add(this.m_mainTablePanel);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Name = "BelmeRixEstablishConnectionLoaderDlg";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.TopMost = true;
            this.m_mainTablePanel.ResumeLayout(false);
            this.m_mainTablePanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
