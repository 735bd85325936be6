/*
 * Lets the user pick a command page from the display's provider groups, edit its parameters in a
 * property grid and run it. The tree holds group nodes tagged with their group, untagged provider
 * nodes beneath them, and page nodes tagged with their page; a group's own pages follow its
 * providers. Send asks the group that owns the selected node to execute the page, and Stop raises
 * a GATT stop for the peer's connection. The controller's GATT status events update the status
 * line and turn Stop off once an operation is no longer in progress.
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
using RensaTor.Profiles.PeerDisplays.Generic.CommandProviders;

namespace RensaTor.Profiles.PeerDisplays.Generic.GUI
{
    /// <summary>
    /// Send-command tab: the command pages of the display's provider groups in a tree, the
    /// parameters of the selected page in a property grid, and Send (and Stop for pages that can
    /// be cancelled). The status line shows the outcome.
    /// </summary>
    internal class BelmeRixSendCommandView : UserControl
    {
        private readonly TelbeVo m_controller;
        private readonly TreeView m_commandTree;
        private readonly PropertyGrid m_propertyGrid;
        private readonly Button m_sendButton;
        private readonly Button m_stopButton;
        /// <summary>
        /// Shows the no-commands message, an execution error, or the last GATT operation status.
        /// </summary>
        private readonly Label m_statusLabel;

        public BelmeRixSendCommandView(TelbeVo controller)
        {
            m_controller = controller;

            SplitContainer split = new SplitContainer() { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            m_commandTree = new TreeView() { Dock = DockStyle.Fill, HideSelection = false };
            m_commandTree.AfterSelect += m_commandTree_AfterSelect;
            split.Panel1.Controls.Add(m_commandTree);

            m_propertyGrid = new PropertyGrid() { Dock = DockStyle.Fill, ToolbarVisible = false };
            split.Panel2.Controls.Add(m_propertyGrid);

            FlowLayoutPanel buttons = new FlowLayoutPanel() { Dock = DockStyle.Bottom, AutoSize = true };
            m_sendButton = new Button() { Text = TelbeVoResource.SendCommandName, AutoSize = true, Enabled = false };
            m_sendButton.Click += m_sendButton_Click;
            m_stopButton = new Button() { Text = TelbeVoResource.StopName, AutoSize = true, Enabled = false };
            m_stopButton.Click += m_stopButton_Click;
            m_statusLabel = new Label() { AutoSize = true, Anchor = AnchorStyles.Left };
            buttons.Controls.Add(m_sendButton);
            buttons.Controls.Add(m_stopButton);
            buttons.Controls.Add(m_statusLabel);

            Controls.Add(split);
            Controls.Add(buttons);

            FillCommandTree();
            m_controller.GattOperationStatusChanged += m_controller_GattOperationStatusChanged;
        }

        /// <summary>
        /// The page selected in the tree, or null.
        /// </summary>
        internal BelmeRixCommandPage SelectedPage
        {
            // Group and provider nodes carry no page in their Tag, so selecting them yields null.
            get { return m_commandTree.SelectedNode == null ? null : m_commandTree.SelectedNode.Tag as BelmeRixCommandPage; }
        }

        internal string StatusText
        {
            get { return m_statusLabel.Text; }
        }

        /// <summary>
        /// Selects the page of that insensitive name.
        /// </summary>
        internal bool SelectPage(string insensitiveName)
        {
            // Searches each group depth first; the first page whose name matches is selected,
            // which also fires AfterSelect, and when no page matches it returns false and leaves
            // the selection as it is.
            foreach (TreeNode groupNode in m_commandTree.Nodes)
            {
                TreeNode node = FindPageNode(groupNode, insensitiveName);
                if (node != null)
                {
                    m_commandTree.SelectedNode = node;
                    return true;
                }
            }
            return false;
        }

        private static TreeNode FindPageNode(TreeNode parent, string insensitiveName)
        {
            foreach (TreeNode node in parent.Nodes)
            {
                BelmeRixCommandPage page = node.Tag as BelmeRixCommandPage;
                // Compared with ==, so the caller must pass the name in exactly the form
                // InsensitiveName holds.
                if (page != null && page.InsensitiveName == insensitiveName)
                    return node;
                // A node's children are searched before its later siblings.
                TreeNode found = FindPageNode(node, insensitiveName);
                if (found != null)
                    return found;
            }
            return null;
        }

        private void FillCommandTree()
        {
            m_commandTree.BeginUpdate();
            foreach (BelmeRixCommandProviderGroup group in m_controller.CommandProviderGroups)
            {
                TreeNode groupNode = new TreeNode(group.DisplayName) { Tag = group };
                foreach (BelmeRixCommandProvider provider in group.CommandProviders)
                {
                    TreeNode providerNode = new TreeNode(provider.LocalizedName);
                    foreach (BelmeRixCommandPage page in provider.Pages)
                    {
                        providerNode.Nodes.Add(new TreeNode(page.LocalizedName) { Tag = page });
                    }
                    groupNode.Nodes.Add(providerNode);
                }
                foreach (BelmeRixCommandPage page in group.Pages)
                {
                    groupNode.Nodes.Add(new TreeNode(page.LocalizedName) { Tag = page });
                }
                m_commandTree.Nodes.Add(groupNode);
            }
            // Every group adds a node, so only an empty group list leaves the tree empty; groups
            // without pages still suppress this message.
            if (m_commandTree.Nodes.Count == 0)
            {
                m_statusLabel.Text = TelbeVoResource.SendCommandDlgNoCommands;
            }
            m_commandTree.ExpandAll();
            m_commandTree.EndUpdate();
        }

        private BelmeRixCommandProviderGroup GroupOf(TreeNode node)
        {
            // Walks up from a page to the nearest ancestor tagged with a group, so a page under a
            // provider maps to that provider's group.
            while (node != null && !(node.Tag is BelmeRixCommandProviderGroup))
                node = node.Parent;
            return node == null ? null : (BelmeRixCommandProviderGroup)node.Tag;
        }

        private void m_commandTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            BelmeRixCommandPage page = SelectedPage;
            m_propertyGrid.SelectedObject = page;
            if (page != null)
                page.ActiveGrid = m_propertyGrid;
            m_sendButton.Enabled = page != null;
            // Stop is offered only after Send on a page that supports cancellation.
            m_stopButton.Enabled = false;
        }

        /// <summary>
        /// Runs the selected page; an invalid parameter is shown in the status line.
        /// </summary>
        internal void m_sendButton_Click(object sender, EventArgs e)
        {
            BelmeRixCommandPage page = SelectedPage;
            BelmeRixCommandProviderGroup group = GroupOf(m_commandTree.SelectedNode);
            if (page == null || group == null)
                return;
            m_statusLabel.Text = string.Empty;
            // Enabled before Execute, so Stop is available while the operation runs; a failed
            // start disables it again.
            m_stopButton.Enabled = page.SupportsCancellation;
            // The send button is passed as the source of the command.
            CyErr err = group.Execute(page, m_sendButton);
            if (err.IsNotOK)
            {
                m_stopButton.Enabled = false;
                m_statusLabel.Text = err.Message;
            }
        }

        private void m_stopButton_Click(object sender, EventArgs e)
        {
            // Stops the GATT operation on the peer's connection, whichever page started it.
            m_controller.DisplayFramework.RaiseCommand(BelmeRixGattCommands.GattStop, m_stopButton,
                new BelmeRixCommandClickedEventArgs(m_stopButton, BelmeRixGattCommands.GattStop, new BelmeRixCmdGattStop(new BelmeRixWord(m_controller.PeerDeviceInfo.ConnectionHandle))));
        }

        private void m_controller_GattOperationStatusChanged(object sender, BelmeRixGattOperationNotificationEventArg e)
        {
            MelreLinUtils.SafeUpdateUIAsync(() =>
            {
                m_statusLabel.Text = e.Status.ToString();
                // Stop is only ever disabled here; a status update never turns it back on.
                if (e.Status != BelmeRixGattOperationStatus.IN_PROGRESS)
                    m_stopButton.Enabled = false;
            });
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_controller.GattOperationStatusChanged -= m_controller_GattOperationStatusChanged;
            }
            base.Dispose(disposing);
        }
    }
}
