/*
 * Builds the connection details tab of a peer display and the name/value views shown in it. A tree
 * lists detail nodes under one root, and selecting a node that carries a view docks that view into
 * the right-hand panel. Views derived from the list base publish their rows through ShowValues,
 * which replaces all rows at once. The connection parameters view starts from the host's master
 * GAP settings and then follows the host's parameter updates. The data length view follows its
 * controller's data length changes and raises a command to request new values, and both views
 * unhook their events when disposed.
 */
using System;
using System.Windows.Forms;

using RensaTor.Common;
using RensaTor.Common.Base;
using RensaTor.Common.Datatypes;
using RensaTor.Common.Hardware;
using RensaTor.Framework;
using RensaTor.Profiles.GenericProfile;
using RensaTor.Profiles.GenericProfile.Model;

namespace RensaTor.Profiles.PeerDisplays.Generic.GUI
{
    /// <summary>
    /// The "connection details" tab of a peer display: a tree of detail nodes; the view of the
    /// selected node is shown beside the tree.
    /// </summary>
    internal class BelmeRixConnectionDetailsView : UserControl, IBelmeRixView
    {
        private readonly SplitContainer m_splitContainer;
        private readonly TreeView m_treeView;
        private readonly TreeNode m_rootNode;

        public BelmeRixConnectionDetailsView()
        {
            m_splitContainer = new SplitContainer();
            m_splitContainer.Dock = DockStyle.Fill;
            m_treeView = new TreeView();
            m_treeView.Dock = DockStyle.Fill;
            // Keeps the selected node highlighted while focus is in the shown view.
            m_treeView.HideSelection = false;
            m_rootNode = new TreeNode(TelbeVoResource.ConnectionDetailsRootNode);
            m_treeView.Nodes.Add(m_rootNode);
            m_treeView.AfterSelect += m_treeView_AfterSelect;
            m_splitContainer.Panel1.Controls.Add(m_treeView);
            Controls.Add(m_splitContainer);
        }

        /// <summary>
        /// Adds a node under the root; the first node added is selected.
        /// </summary>
        public void AddNode(BelmeRixDetailsTreeNode node)
        {
            m_rootNode.Nodes.Add(node);
            m_rootNode.Expand();
            // Only the first node added gets selected; selecting it raises AfterSelect, which puts
            // its view on the right at once, and later nodes leave the selection alone.
            if (m_treeView.SelectedNode == null)
            {
                m_treeView.SelectedNode = node;
            }
        }

        private void m_treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            BelmeRixDetailsTreeNode node = e.Node as BelmeRixDetailsTreeNode;
            // The root node is a plain TreeNode, so selecting it keeps whatever view is already
            // shown.
            if (node != null)
            {
                // Removing the previous view from the panel does not dispose it, so it can be
                // shown again when its node is reselected.
                m_splitContainer.Panel2.Controls.Clear();
                node.NodeControl.View.Dock = DockStyle.Fill;
                m_splitContainer.Panel2.Controls.Add(node.NodeControl.View);
            }
        }

        #region IBelmeRixView
        /// <summary>
        /// Explicit implementation because UserControl already has a Name property; it returns the
        /// same title text as Title.
        /// </summary>
        string IBelmeRixView.Name
        {
            get { return TelbeVoResource.ConnectionDetailsViewTitle; }
        }

        public string Description
        {
            get { return TelbeVoResource.ConnectionDetailsViewDescription; }
        }

        public string Title
        {
            get { return TelbeVoResource.ConnectionDetailsViewTitle; }
        }

        public UserControl Control
        {
            // The view is its own control, so hosting it places this tree and panel directly.
            get { return this; }
        }
        #endregion
    }

    /// <summary>
    /// A node of the connection details tree with the view it shows.
    /// </summary>
    internal class BelmeRixDetailsTreeNode : TreeNode
    {
        /// <summary>
        /// The view a details node shows.
        /// </summary>
        internal class DetailsNodeControl
        {
            public DetailsNodeControl(Control view)
            {
                View = view;
            }

            public Control View { get; private set; }
        }

        public BelmeRixDetailsTreeNode(string name, Control view)
            : base(name)
        {
            // The view is created by the caller and only held here; the tree view docks it when
            // the node is selected.
            NodeControl = new DetailsNodeControl(view);
        }

        public DetailsNodeControl NodeControl { get; private set; }
    }

    /// <summary>
    /// Name/value list used by the details views.
    /// </summary>
    internal class BelmeRixDetailsListView : UserControl
    {
        private readonly ListView m_listView;

        public BelmeRixDetailsListView()
        {
            m_listView = new ListView();
            m_listView.Dock = DockStyle.Fill;
            m_listView.View = System.Windows.Forms.View.Details;
            m_listView.FullRowSelect = true;
            m_listView.HeaderStyle = ColumnHeaderStyle.Nonclickable;
            // Two columns: the row name, 200 pixels wide, and its value, 150 pixels wide.
            m_listView.Columns.Add(TelbeVoResource.L2CapChannelProperty, 200);
            m_listView.Columns.Add(TelbeVoResource.L2CapChannelPropertyValue, 150);
            Controls.Add(m_listView);
        }

        /// <summary>
        /// Shows the rows (name, value); safe to call from any thread.
        /// </summary>
        protected void ShowValues(params string[][] rows)
        {
            MelreLinUtils.SafeUpdateUIAsync(() =>
            {
                // Batching the clear and refill draws the list once; every call replaces all rows,
                // so callers pass the complete set each time.
                m_listView.BeginUpdate();
                m_listView.Items.Clear();
                foreach (string[] row in rows)
                {
                    // The first string of a row becomes the item text and the following strings
                    // become its sub-items.
                    m_listView.Items.Add(new ListViewItem(row));
                }
                m_listView.EndUpdate();
            });
        }

        /// <summary>
        /// The value shown in the row of that name, or null.
        /// </summary>
        internal string GetValue(string name)
        {
            foreach (ListViewItem item in m_listView.Items)
            {
                // Matches on the first column exactly; the first matching row wins and its second
                // column is returned.
                if (item.Text == name)
                    return item.SubItems[1].Text;
            }
            return null;
        }
    }

    /// <summary>
    /// Connection parameters of the peer's connection: interval, slave latency and supervision
    /// timeout. It starts from the master's connection settings and follows the updates the
    /// dongle reports.
    /// </summary>
    internal class BelmeRixConnectionParametersView : BelmeRixDetailsListView
    {
        internal const string ConnectionIntervalName = "Connection Interval";
        internal const string SlaveLatencyName = "Slave Latency";
        internal const string SupervisionTimeoutName = "Supervision Timeout";

        private readonly IBelmeRixPeerDisplayHost m_host;

        public BelmeRixConnectionParametersView(TelbeVo controller)
        {
            m_host = controller.Host;
            // Until an update arrives, the maximum connection interval from the master's settings
            // is shown as the interval; with no settings the list stays empty.
            BelmeRixMasterGapSettings settings = m_host.MasterGapSettings;
            if (settings != null)
            {
                Show(settings.MaximumConnectionInterval, settings.SlaveLatency, settings.ConnectionSupervisionTimeout);
            }
            // Subscribed after the initial rows are shown, so a later update replaces them.
            m_host.ConnectionParamsUpdated += m_host_ConnectionParamsUpdated;
        }

        private void m_host_ConnectionParamsUpdated(object sender, BelmeRixConnectionParamsUpdatedEventArgs e)
        {
            Show(e.ConnectionInterval, e.ConnectionLatency, e.SupervisionTimeout);
        }

        /// <summary>
        /// Each value is shown in hex and then converted: interval 0x0018 (24) gives 24 × 1.25 = 30
        /// ms, and timeout 0x01F4 (500) gives 500 × 10 = 5000 ms; latency is shown in hex only.
        /// </summary>
        private void Show(ushort interval, ushort latency, ushort timeout)
        {
            // Interval in 1.25 ms units, supervision timeout in 10 ms units.
            ShowValues(new string[] { ConnectionIntervalName, string.Format("0x{0:X4} ({1} ms)", interval, interval * 1.25) },
                       new string[] { SlaveLatencyName, string.Format("0x{0:X4}", latency) },
                       new string[] { SupervisionTimeoutName, string.Format("0x{0:X4} ({1} ms)", timeout, timeout * 10) });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Detaching means the host no longer calls into the disposed list.
                m_host.ConnectionParamsUpdated -= m_host_ConnectionParamsUpdated;
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// Data length settings of the peer's connection (4.2), updated when the dongle reports a
    /// change.
    /// </summary>
    internal class BelmeRixDleSettingsView : BelmeRixDetailsListView
    {
        internal const string MaxTxOctetsName = "Max TX Octets";
        internal const string MaxTxTimeName = "Max TX Time";
        internal const string MaxRxOctetsName = "Max RX Octets";
        internal const string MaxRxTimeName = "Max RX Time";

        /// <summary>
        /// May be null; then no event is hooked, no rows are shown and the update button does
        /// nothing.
        /// </summary>
        private readonly TelbeVo4Dot2 m_controller;
        private readonly NumericUpDown m_maxTxOctets;
        private readonly NumericUpDown m_maxTxTime;

        public BelmeRixDleSettingsView(TelbeVo4Dot2 controller)
        {
            m_controller = controller;

            // Max TX octets 27..251, max TX time 328..2120 us (Bluetooth 4.2 data length extension).
            FlowLayoutPanel update = new FlowLayoutPanel() { Dock = DockStyle.Bottom, AutoSize = true };
            // Both boxes start at their maximum, so a click without edits requests 251 octets and
            // 2120 us.
            m_maxTxOctets = new NumericUpDown() { Minimum = 27, Maximum = 251, Value = 251 };
            m_maxTxTime = new NumericUpDown() { Minimum = 328, Maximum = 2120, Value = 2120 };
            Button updateButton = new Button() { Text = TelbeVoResource.WriteValueText, AutoSize = true };
            updateButton.Click += updateButton_Click;
            update.Controls.Add(new Label() { Text = MaxTxOctetsName, AutoSize = true });
            update.Controls.Add(m_maxTxOctets);
            update.Controls.Add(new Label() { Text = MaxTxTimeName, AutoSize = true });
            update.Controls.Add(m_maxTxTime);
            update.Controls.Add(updateButton);
            Controls.Add(update);

            if (m_controller != null)
            {
                m_controller.DleSettingsChanged += m_controller_DleSettingsChanged;
                ShowSettings();
            }
        }

        private void m_controller_DleSettingsChanged(object sender, EventArgs e)
        {
            ShowSettings();
        }

        /// <summary>
        /// Asks the dongle for the connection's new data length; the view follows when the dongle
        /// reports the change.
        /// </summary>
        private void updateButton_Click(object sender, EventArgs e)
        {
            if (m_controller == null)
                return;
            // The values come from the boxes, which keep them within their ranges, so the casts to
            // ushort cannot overflow.
            BelmeRixCmdSetConnectionDataLength info = new BelmeRixCmdSetConnectionDataLength(new BelmeRixWord(m_controller.PeerDeviceInfo.ConnectionHandle),
                new BelmeRixWord((ushort)m_maxTxOctets.Value), new BelmeRixWord((ushort)m_maxTxTime.Value));
            // Only the command is raised; the rows change when DleSettingsChanged fires with the
            // new settings.
            m_controller.DisplayFramework.RaiseCommand(TelbeVo.Commands.UpdateConnectionDleSettings, sender,
                new BelmeRixCommandClickedEventArgs((Button)sender, TelbeVo.Commands.UpdateConnectionDleSettings, info));
        }

        private void ShowSettings()
        {
            // Null settings leave the previous rows in place.
            BelmeRixConnectionDleSettings settings = m_controller.DleSettings;
            if (settings != null)
            {
                ShowValues(new string[] { MaxTxOctetsName, settings.MaxTxOctet.ToString() },
                           new string[] { MaxTxTimeName, string.Format("{0} us", settings.MaxTxTime) },
                           new string[] { MaxRxOctetsName, settings.MaxRxOctet.ToString() },
                           new string[] { MaxRxTimeName, string.Format("{0} us", settings.MaxRxTime) });
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && m_controller != null)
            {
                // The null check mirrors the constructor, which subscribed only when a controller
                // was given.
                m_controller.DleSettingsChanged -= m_controller_DleSettingsChanged;
            }
            base.Dispose(disposing);
        }
    }
}
