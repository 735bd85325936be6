using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RensaTor.Framework
{
    /// <summary>
    /// Tools &gt; Options: a tree of the option pages that plugins registered with
    /// <see cref="JalriDex.RegisterOptionsPage"/>. The selected node's page and help text are shown
    /// beside the tree. OK and Apply call <see cref="IBelmeRixOptionsControl.OnApplyOk"/> on the pages
    /// that went dirty since the last apply; Reset to Defaults calls
    /// <see cref="IBelmeRixOptionsControl.ResetToDefaults"/> on the selected page.
    /// </summary>
    public partial class BelmeRixOptionsDialog : Form
    {
        /// <summary>
        /// Pages changed since the last apply, in the order they changed.
        /// </summary>
        private readonly List<BelmeRixOptionsTreeNode> m_changedNodes = new List<BelmeRixOptionsTreeNode>();

        public BelmeRixOptionsDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds a page (with its child pages) to the tree.
        /// </summary>
        public void AddNode(BelmeRixOptionsTreeNode node)
        {
            m_optionsTree.Nodes.Add(node);
            HookDirty(node, true);
            if (m_optionsTree.SelectedNode == null)
            {
                m_optionsTree.SelectedNode = node;
            }
        }

        /// <summary>
        /// Takes a page (with its child pages) out of the tree.
        /// </summary>
        public void RemoveNode(BelmeRixOptionsTreeNode node)
        {
            HookDirty(node, false);
            m_changedNodes.Remove(node);
            if (node.OptionsControl != null && m_pagePanel.Controls.Contains(node.OptionsControl.View))
            {
                m_pagePanel.Controls.Clear();
                m_helpLabel.Text = string.Empty;
            }
            node.Remove();
        }

        private void HookDirty(TreeNode node, bool hook)
        {
            BelmeRixOptionsTreeNode optionsNode = node as BelmeRixOptionsTreeNode;
            if (optionsNode != null)
            {
                optionsNode.Dirty -= OptionsNode_Dirty;
                if (hook)
                {
                    optionsNode.Dirty += OptionsNode_Dirty;
                }
            }
            foreach (TreeNode child in node.Nodes)
            {
                HookDirty(child, hook);
            }
        }

        private void OptionsNode_Dirty(object sender, EventArgs e)
        {
            MarkChanged(sender as BelmeRixOptionsTreeNode);
        }

        private void MarkChanged(BelmeRixOptionsTreeNode node)
        {
            if (node != null && !m_changedNodes.Contains(node))
            {
                m_changedNodes.Add(node);
            }
            m_applyButton.Enabled = m_changedNodes.Count > 0;
        }

        /// <summary>
        /// Hands the changed pages their OnApplyOk.
        /// </summary>
        private void ApplyChanges()
        {
            BelmeRixOptionsTreeNode[] changed = m_changedNodes.ToArray();
            m_changedNodes.Clear();
            foreach (BelmeRixOptionsTreeNode node in changed)
            {
                if (node.OptionsControl != null)
                {
                    node.OptionsControl.OnApplyOk();
                }
            }
            m_applyButton.Enabled = m_changedNodes.Count > 0;
        }

        private void m_optionsTree_AfterSelect(object sender, TreeViewEventArgs e)
        {
            BelmeRixOptionsTreeNode node = e.Node as BelmeRixOptionsTreeNode;
            m_pagePanel.Controls.Clear();
            m_helpLabel.Text = (node != null && node.Help != null) ? node.Help : string.Empty;
            m_resetButton.Enabled = node != null && node.OptionsControl != null;
            if (node != null && node.OptionsControl != null)
            {
                Control view = node.OptionsControl.View;
                view.Dock = DockStyle.Fill;
                m_pagePanel.Controls.Add(view);
            }
        }

        private void m_okButton_Click(object sender, EventArgs e)
        {
            ApplyChanges();
            DialogResult = DialogResult.OK;
            Close();
        }

        private void m_applyButton_Click(object sender, EventArgs e)
        {
            ApplyChanges();
        }

        private void m_cancelButton_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void m_resetButton_Click(object sender, EventArgs e)
        {
            BelmeRixOptionsTreeNode node = m_optionsTree.SelectedNode as BelmeRixOptionsTreeNode;
            if (node != null && node.OptionsControl != null)
            {
                node.OptionsControl.ResetToDefaults();
                // The page's values changed, so OK or Apply keeps them.
                MarkChanged(node);
            }
        }

        /// <summary>
        /// Closing without OK or Apply drops the pending changes; the dialog is only hidden so the
        /// pages stay registered for the next time.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!e.Cancel)
            {
                m_changedNodes.Clear();
                m_applyButton.Enabled = false;
            }
        }
    }
}
