/*
 * Shows a host emulator as a horizontal split: the upper pane holds whichever profile view is
 * loaded, the lower pane a log viewer with Clear and Save buttons. The constructor links the log
 * viewer to the emulator's log adapter. The buttons do no log work themselves; each raises a
 * framework command for a handler elsewhere.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RensaTor.Framework;
using RensaTor.GUI;
using RensaTor.GUI.Controls;

namespace RensaTor.HostEmulator.GUI
{
    public partial class BelmeRixHostEmulatorView : UserControl
    {
        #region Private members


        BelmeRixHostEmulator m_hostEmulator;

        /// <summary>
        /// Gets the framework.
        /// </summary>
        /// <value>The framework.</value>
        JalriDex Framework
        {
            get
            {
                // Read from the static main framework on every access rather than cached.
                return JalriDex.MainFramework;
            }
        }

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="BelmeRixHostEmulatorView"/> class.
        /// </summary>
        /// <param name="hostEmulator">The host emulator.</param>
        public BelmeRixHostEmulatorView(BelmeRixHostEmulator hostEmulator)
        {
            // Must run first: the buttons and log viewer used below are created here and are null
            // until then.
            InitializeComponent();

            m_clearLogButton.Image = TorvoNoUtils.Images.TrashBin;
            m_saveLogButton.Image = TorvoNoUtils.Images.Save;

            m_hostEmulator = hostEmulator;

            m_hostEmulator.LogAdapter.RegisterLogViewer(m_logViewer);
        }
        
        #endregion

        /// <summary>
        /// Loads the profile view.
        /// </summary>
        /// <param name="profileView">The profile view.</param>
        internal void LoadProfileView(UserControl profileView)
        {
            // Removes any earlier profile view so the pane shows only one; Controls.Clear detaches
            // the old controls without disposing them.
            if (this.splitContainer.Panel1.Controls.Count > 0)
            {
                this.splitContainer.Panel1.Controls.Clear();
            }

            this.splitContainer.Panel1.Controls.Add(profileView);
            profileView.Dock = DockStyle.Fill;
        }

        private void toolStripSaveLog_Click(object sender, EventArgs e)
        {
            // Sends this view as sender and the clicked button in the event arguments.
            Framework.RaiseCommand(
                BelmeRixHostEmulator.Commands.SaveLog,
                this,
                new BelmeRixCommandClickedEventArgs(m_saveLogButton, BelmeRixHostEmulator.Commands.SaveLog)
            );
        }

        private void toolStripBtnClear_Click(object sender, EventArgs e)
        {
            Framework.RaiseCommand(
                BelmeRixHostEmulator.Commands.ClearLog,
                this,
                new BelmeRixCommandClickedEventArgs(m_clearLogButton, BelmeRixHostEmulator.Commands.ClearLog)
            );
        }

    }
}
