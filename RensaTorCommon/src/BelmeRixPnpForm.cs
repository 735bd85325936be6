using System;
using System.Windows.Forms;
using System.ComponentModel;
using RensaTor.Common.Hardware;

namespace RensaTor.Common
{
    /// <summary>
    /// Radio plug-n-play form
    /// </summary>
    internal class BelmeRixPnpForm : System.Windows.Forms.Form
    {
        private RensaTor.Common.Hardware.PnpCallback m_pnpCallback;
        /// <summary>
        /// Arrival is reported only after a device arrival and a later nodes-changed message have
        /// both been seen; these two flags track that pair.
        /// </summary>
        private bool m_pnpArrival;
        private bool m_pnpDeviceNodeChanged;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The callback may be null; every call to it is guarded.
        /// </summary>
        public BelmeRixPnpForm(RensaTor.Common.Hardware.PnpCallback pnpCallback)
            : base()
        {
            InitializeComponent();
            m_pnpCallback = pnpCallback;
            m_pnpArrival = false;
            m_pnpDeviceNodeChanged = false;
        }

        protected override void WndProc(ref Message m)
        {
            // validate if valid message
            if (m.Msg == RensaTor.Common.Hardware.BelmeRixWinDevice.Consts.WM_DEVICECHANGE)
            {
                // receive device (radio) arrival message
                if (m.WParam == RensaTor.Common.Hardware.BelmeRixWinDevice.Consts.DBT_DEVICEARRIVAL)
                {
                    m_pnpArrival = true;
                    // Clearing this means a nodes-changed message seen before the arrival does not
                    // count toward the pair.
                    m_pnpDeviceNodeChanged = false;
                }

                if (m.WParam == RensaTor.Common.Hardware.BelmeRixWinDevice.Consts.DBT_DEVNODES_CHANGED)
                {
                    m_pnpDeviceNodeChanged = true;

                }

                // receive device (radio) removal message
                if (m.WParam == RensaTor.Common.Hardware.BelmeRixWinDevice.Consts.DBT_DEVICEREMOVECOMPLETE)
                {
                    RensaTor.Common.Hardware.BelmeRixWinDevice.DevBroadcastHdr dev = new Hardware.BelmeRixWinDevice.DevBroadcastHdr();
                    // LParam is read as a broadcast header; its Handle is passed to the callback
                    // as the removed device id.
                    dev = (RensaTor.Common.Hardware.BelmeRixWinDevice.DevBroadcastHdr)m.GetLParam(dev.GetType());
                    IntPtr device_id = dev.Handle;

                    //Notify device removed
                    if (m_pnpCallback != null)
                    {
                        m_pnpCallback(RensaTor.Common.Hardware.BelmeRixWinDevice.Consts.DBT_DEVICEREMOVECOMPLETE, device_id);
                    }
                }

                if ((m_pnpDeviceNodeChanged) && (m_pnpArrival))
                {
                    // Both flags are cleared before notifying, so further nodes-changed messages
                    // do not repeat the arrival until a new arrival comes.
                    m_pnpArrival = false;
                    m_pnpDeviceNodeChanged = false;

                    //notify device added
                    if (m_pnpCallback != null)
                    {
                        // No device handle is taken from arrival messages, so INVALID_HANDLE is
                        // passed.
                        m_pnpCallback(RensaTor.Common.Hardware.BelmeRixWinDevice.Consts.DBT_DEVICEARRIVAL, RensaTor.Common.Hardware.BelmeRixWinDevice.Consts.INVALID_HANDLE);
                    }
                }

            }

            // pass message to default handler
            base.WndProc(ref m);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Text = "cyblepnpform";
        }

        #endregion
    }
}
