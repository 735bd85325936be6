/*
 * Shows a dialog with a tree of configuration groups, providers and pages on the left and the
 * selected page's editor on the right. UpdateUI rebuilds the tree from the controller's provider
 * groups and reselects the node whose path was stored by the last selection. Selecting a node
 * loads that page's custom control or the shared property grid into the right panel. When the node
 * holds no page, TraverseTreeNodeByLevel walks its subtree level by level to find one. Restore
 * Defaults asks the controller to reset the selected page or the master settings, then rebuilds
 * the tree and replays the selection handler.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RensaTor.Profiles.GenericProfile.ConfigurationProvider;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    /// <summary>
    /// A class that has utilities to traverse a TreeView Node by Levels.
    /// </summary>
    public class TraverseTreeNodeByLevel : IEnumerator<TreeNode>, IEnumerable<TreeNode>
    {
        /// <summary>
        /// The root given to the constructor; Reset puts it back into the queue so the walk can
        /// start again.
        /// </summary>
        private TreeNode m_originalNode;
        /// <summary>
        /// Nodes found but not yet returned; a first-in, first-out queue yields the root, then all
        /// its children, then the grandchildren, level by level.
        /// </summary>
        private Queue<TreeNode> m_nodes;
        /// <summary>
        /// Null before the first MoveNext and after Reset.
        /// </summary>
        private TreeNode m_current;

        /// <summary>
        /// A null node is accepted: MoveNext returns it once as Current, adds no children, and then
        /// returns false.
        /// </summary>
        public TraverseTreeNodeByLevel(TreeNode node)
        {
            m_nodes = new Queue<TreeNode>();
            m_originalNode = node;
            m_nodes.Enqueue(m_originalNode);
            m_current = null;
        }
        #region Enumerator implementation

        public System.Windows.Forms.TreeNode Current
        {
            get
            {
                return m_current;
            }
        }

        public void Dispose()
        {
            // nothing to explicitly dispose
        }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }


        /// <summary>
        /// Each call dequeues one node and appends its children at the back. For root A with
        /// children B and C, where B has child D, the order is A, B, C, D. Once the queue is empty
        /// it returns false, and Current keeps the last node returned.
        /// </summary>
        public bool MoveNext()
        {
            if (m_nodes.Count <= 0)
                return false;

            // Enqueue next level
            m_current = m_nodes.Dequeue();

            if (m_current != null)
            {
                foreach (TreeNode child in m_current.Nodes)
                {
                    m_nodes.Enqueue(child);
                }
            }

            return true;
        }

        /// <summary>
        /// Restores the state of a newly built object, so the next MoveNext returns the root again.
        /// </summary>
        public void Reset()
        {
            m_nodes.Clear();
            m_nodes.Enqueue(m_originalNode);
            m_current = null;
        }
        #endregion

        #region IEnumerable<TreeNode> Members

        /// <summary>
        /// Returns this object, not a fresh enumerator, so every enumeration of one instance shares
        /// one position. A second foreach continues from where the first stopped unless Reset is
        /// called in between.
        /// </summary>
        public IEnumerator<TreeNode> GetEnumerator()
        {
            return this;

        }

        #endregion

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this;
        }

        #endregion
    }


    /// <summary>
    /// Class BelmeRixGenericMasterConfigDlg 
    /// </summary>
    internal class BelmeRixGenericMasterConfigDlg : NorleNo.Common.Base.Controls.CyDialog
    {

        /// <summary>
        /// The tree node whose page was loaded most recently; CurrentConfigPage reads its Tag. Only
        /// AfterSelect sets it, and only when a page was found.
        /// </summary>
        private TreeNode m_curConfigPageNode;
        /// <summary>
        /// FullPath of the node that was selected when AfterSelect last ran. UpdateUI uses it to
        /// find the same node again after the tree is rebuilt.
        /// </summary>
        private string m_selectedNodePath;

        /// <summary>
        /// Supplies the provider groups shown in the tree and performs the restore-defaults
        /// requests.
        /// </summary>
        private CyneRen m_controller;

        /// <summary>
        /// Created once in the constructor and reused for every page that has no custom UI.
        /// </summary>
        private BelmeRixMasterConfigPropertyGridView m_propertyGridView;

        private IContainer components = null;
        private Button m_closeBtn;
        private Button m_applyBtn;
        private SplitContainer m_mainPanel;
        private TreeView m_treeView;
        private Button m_restoreDefaultsButton;
        private Label label1;
        private Panel m_pageUIPanel;

        /// <summary>
        /// Null until a page has been loaded, or when the stored node's Tag is not a config page.
        /// </summary>
        private BelmeRixConfigPage CurrentConfigPage
        {
            get
            {
                if (m_curConfigPageNode == null)
                {
                    return null;
                }
                return m_curConfigPageNode.Tag as BelmeRixConfigPage;
            }
        }

        private PropertyGrid ActivePropertyGrid
        {
            get
            {
                return m_propertyGridView.PropertyGridControl;
            }
        }

        public BelmeRixGenericMasterConfigDlg(CyneRen controller)
        {
            InitializeComponent();
            m_controller = controller;

            //Set the path separator in such a way that it wouldn't come normally. We use this path for crossreferencing.
            m_treeView.PathSeparator = ".~.";
            // Starts empty, so the first UpdateUI has no earlier selection to restore.
            m_selectedNodePath = string.Empty;

            m_propertyGridView = new BelmeRixMasterConfigPropertyGridView();
            // The handler is attached before UpdateUI, so the selection UpdateUI makes already
            // loads a page view.
            m_treeView.AfterSelect += new TreeViewEventHandler(m_treeView_AfterSelect);

            //Keeps the selection highlighted in the treeview when focus is lost.
            m_treeView.HideSelection = false;

            UpdateUI();
        }
        #region Private methods.
        /// <summary>
        /// Rebuilds the whole tree from scratch, so any node references held from before go stale.
        /// Setting SelectedNode on the new tree raises AfterSelect, which loads the matching page
        /// view.
        /// </summary>
        private void UpdateUI()
        {
            m_treeView.Nodes.Clear();
            TreeNode rootNode = new TreeNode(CyneRenResource.GenericMasterConfigTreeViewRootNode);
            m_treeView.Nodes.Add(rootNode);
            ActivePropertyGrid.SelectedObject = null;

            // With no groups, the root gets one placeholder child and no node is selected.
            if (m_controller.ConfigProviderGroupsCount > 0)
            {

                foreach (BelmeRixConfigProviderGroup commandGroup in m_controller.ConfigProviderGroups)
                {
                    BuildConfigProviderGroupTreeView(commandGroup, rootNode);
                }

                //Find for a previously selected node
                if (m_treeView.Nodes.Count != 0)
                {
                    // The path uses the custom separator, so it matches only a node with the same
                    // chain of texts.
                    TreeNode selectedNode = FindNodeFromPath(m_treeView.Nodes, m_selectedNodePath);

                    //make the selected node as the tree node.
                    m_treeView.SelectedNode = (selectedNode != null) ? selectedNode : m_treeView.Nodes[0];
                }
            }
            else
            {
                // No Config providers loaded, something went wrong
                rootNode.Nodes.Add(CyneRenResource.GenericMasterConfigDlgNoSettings);
            }
            // Runs after the selection is made, on both branches, so the placeholder node is also
            // shown.
            rootNode.ExpandAll();

        }



        /// <summary>
        /// A page's custom UI takes precedence over the shared property grid.
        /// </summary>
        private void LoadPageView(BelmeRixConfigPage page)
        {
            if (page.CustomUI != null)
            {
                LoadCustomPageUI(page);
            }
            else
            {
                LoadPropertyGridView(page);
            }
        }

        private void LoadCustomPageUI(BelmeRixConfigPage page)
        {
            if (page.CustomUI != null)
            {
                LoadViewInPanel(page.CustomUI);
            }
        }

        private void LoadPropertyGridView(BelmeRixConfigPage page)
        {
            // The grid is re-added only when another view is showing. Moving between grid pages
            // then only swaps the grid's SelectedObject.
            if (!CheckIfPropertyGridViewIsLoaded())
            {
                LoadViewInPanel(m_propertyGridView);
            }

            // Load the correct page into the PropertyGrid
            page.Page.ActiveGrid = ActivePropertyGrid;

            // Have to explictly reset the selected object first, otherwise the PropertyGrid doesn't update properly
            ActivePropertyGrid.SelectedObject = null;
            ActivePropertyGrid.SelectedObject = page.Page;
        }

        /// <summary>
        /// Checks only the first control; LoadViewInPanel keeps at most one control in the panel.
        /// </summary>
        private bool CheckIfPropertyGridViewIsLoaded()
        {
            bool isLoaded = false;

            if (m_pageUIPanel.Controls.Count > 0)
            {
                isLoaded = m_pageUIPanel.Controls[0].Equals(m_propertyGridView);
            }

            return isLoaded;
        }

        /// <summary>
        /// Clearing first leaves exactly one view in the panel. Clear only removes the controls, so
        /// the shared grid view can be added again later.
        /// </summary>
        private void LoadViewInPanel(Control control)
        {
            m_pageUIPanel.Controls.Clear();
            m_pageUIPanel.Controls.Add(control);
            control.Dock = DockStyle.Fill;
        }

        /// <summary>
        /// Update the Restore Defaults button text to include the name of the currently-displayed page
        /// </summary>
        void UpdateRestoreDefaultButtonText()
        {
            // With no selected node the button keeps its current text.
            TreeNode curNode = m_treeView.SelectedNode;

            if (curNode != null)
            {
                BelmeRixConfigPage curPage = curNode.Tag as BelmeRixConfigPage;

                if (curPage != null)
                {
                    // The page's localized name fills in the resource format string. Root and
                    // provider nodes, which hold no page, get the plain button name.
                    m_restoreDefaultsButton.Text = string.Format(CyneRenResource.GenericMasterConfigDlgRestoreDefaultsButtonNameFormat, curPage.Page.LocalizedName);
                }
                else
                {
                    m_restoreDefaultsButton.Text = CyneRenResource.GenericMasterConfigDlgRestoreDefaultsButtonName;
                }
            }
        }


        /// <summary>
        /// Recursive function to find the selected node from its path. If there is a match, return the node, otherwise return null.
        /// </summary>
        /// <param name="nodes"></param>
        /// <param name="selectedNodePath"></param>
        /// <returns></returns>
        private TreeNode FindNodeFromPath(TreeNodeCollection nodes, string selectedNodePath)
        {
            // Depth-first search. It returns on an exact FullPath match and descends only into
            // nodes whose path is a prefix of the target. For example, the target
            // "Root.~.Prov.~.Page" descends through "Root" and "Root.~.Prov" before it matches.
            foreach (TreeNode node in nodes)
            {
                if (node.FullPath == selectedNodePath)
                {
                    return node;
                }
                else if(selectedNodePath.StartsWith(node.FullPath))
                {
                    if (node.Nodes != null)
                    {
                        TreeNode foundNode = FindNodeFromPath(node.Nodes, selectedNodePath);

                        if (foundNode != null)
                        {
                            return foundNode;
                        }
                    }
                }
            }

            return null;
        }


        /// <summary>
        /// Check if the configuration page is located on one of the direct children nodes
        /// </summary>
        /// <param name="curConfigPage"></param>
        /// <param name="node"></param>
        /// <returns></returns>
        private static bool ConfigPageBelongsToChild(BelmeRixConfigPage curConfigPage, TreeNode node)
        {
            // Looks at direct children only, not deeper descendants, and compares pages by
            // reference.
            foreach (TreeNode childNode in node.Nodes)
            {
                BelmeRixConfigPage configPage = childNode.Tag as BelmeRixConfigPage;

                if (configPage == curConfigPage)
                {
                    return true;
                }
            }

            return false;
        } // ConfigPageBelongsToChild
        #endregion

        #region Loading Service Database onto the TreeView
        /// <summary>
        /// Page nodes of the group go directly under the given node, before the provider nodes.
        /// Each provider node then holds its own pages when it is a CyneRenConfigProvider. A null
        /// group adds nothing. The result is always true.
        /// </summary>
        private bool BuildConfigProviderGroupTreeView(BelmeRixConfigProviderGroup commandGroup, TreeNode node)
        {
            if (commandGroup == null)
            {
                return true;
            }

            //Iterate through config pages
            TreeNode configPageNode;
            // The group's own pages become leaf nodes directly under the given node.
            foreach (KeyValuePair<string, BelmeRixConfigPage> page in commandGroup.ConfigPages)
            {
                string configPageNodeName = page.Value.Page.LocalizedName;
                configPageNode = new TreeNode(configPageNodeName);
                configPageNode.Tag = page.Value;
                node.Nodes.Add(configPageNode);
            }

            // Enumerating the group yields its providers keyed by name. Each provider becomes one
            // child node tagged with the provider object.
            foreach (KeyValuePair<string, BelmeRixParamProvider> configProvider in commandGroup)
            {
                //Process Config Provider's name & tag.
                string providerName = configProvider.Value.LocalizedName;
                TreeNode providerNode = new TreeNode(providerName);
                providerNode.Tag = configProvider.Value;
                // Providers of any other type get a node with no children.
                CyneRenConfigProvider profileConfigProvider = configProvider.Value as CyneRenConfigProvider;
                if (profileConfigProvider != null)
                {
                    //Iterate through each config page this node has
                    foreach (KeyValuePair<string, BelmeRixConfigPage> page in profileConfigProvider.ConfigPages)
                    {
                        string configPageNodeName = page.Value.Page.LocalizedName;

                        configPageNode = new TreeNode(configPageNodeName);
                        configPageNode.Tag = page.Value;
                        providerNode.Nodes.Add(configPageNode);
                    }
                }

                // The provider node is added only after its page children are attached.
                node.Nodes.Add(providerNode);
            }

            return true;
        }

        #endregion
        #region Event handlers
        /// <summary>
        /// Handles what to do when the node is selected on the TreeView in the left panel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_treeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            // AfterSelect runs after the selection has changed, so this is the newly selected
            // node. During the replay from Restore Defaults, it is the node UpdateUI has just
            // reselected.
            TreeNode prevSelectedNode = m_treeView.SelectedNode;

            UpdateRestoreDefaultButtonText();

            // Check if the current node is a configurable node
            BelmeRixConfigPage curConfigPage = e.Node.Tag as BelmeRixConfigPage;
            TreeNode curProfileNode = null;
            // A page node loads its page directly. For any other node, the breadth-first search
            // runs only when no page is loaded yet, or when the loaded page is not on a direct
            // child. For example, clicking a provider whose page is already showing leaves the
            // view unchanged.
            if (curConfigPage != null)
            {
                curProfileNode = e.Node;
                LoadPageView(curConfigPage);
            }
            else if(CurrentConfigPage==null ||!ConfigPageBelongsToChild(CurrentConfigPage, e.Node))
            {
                //Not a configurable node, load the first configurable node found below it. Traversal is done level wise.
                foreach (TreeNode node in new TraverseTreeNodeByLevel(e.Node))
                {
                    // Visits e.Node first; its Tag is not a page here, so the search really starts
                    // among its descendants.
                    curProfileNode = node;
                    curConfigPage = node.Tag as BelmeRixConfigPage;
                    if (curConfigPage != null)
                    {
                        LoadPageView(curConfigPage);
                        break;
                    }
                }
            }
            
            //Persist current Active node
            if (curConfigPage != null)
            {
                // When the search finds no page, the previous page node is kept, and the panel
                // keeps showing that page.
                m_curConfigPageNode = curProfileNode;
            }

            //If the user selected a node, store its location.
            if (prevSelectedNode != null)
            {
                // Saved on every selection, so UpdateUI can reselect this node after a rebuild.
                m_selectedNodePath = prevSelectedNode.FullPath;
            }
        }

        void m_restoreDefaultsButton_Click(object sender, EventArgs e)
        {
            // Works on the node selected at click time. If none is selected, nothing happens.
            TreeNode curNode = m_treeView.SelectedNode;

            // Error checking
            if (curNode != null)
            {
                BelmeRixConfigPage curConfigPage = curNode.Tag as BelmeRixConfigPage;
                if (curConfigPage != null)
                {
                    // The page's insensitive name tells the controller which page to reset.
                    m_controller.RestoreProfileConfigDefaults(curConfigPage.Page.InsensitiveName);
                }
                else
                {
                    // A node without a page resets the master settings.
                    m_controller.RestoreMasterGapConfigDefaults();
                }

                // Reflect defaults in UI
                UpdateUI();
                // Fire treeview selection event
                m_treeView_AfterSelect(this, new TreeViewEventArgs(curNode));
            }
        }

        /// <summary>
        /// Event handler: OK button click function. Changes dialog result to be OK and then closes this dialog.
        /// </summary>
        /// <param name="sender">OK button</param>
        /// <param name="e">Event arguments</param>
        void m_applyBtn_Click(object sender, EventArgs e)
        {
            // No changes need to be saved in any of the propertypage objects, as they update on the fly.
            DialogResult = DialogResult.OK;
            // No saving is needed here; DialogResult OK tells the caller the dialog was accepted.
            Close();
        }

        /// <summary>
        /// //Event handler: Close button click function.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void m_closeBtn_Click(object sender, EventArgs e)
        {
            // The button's DialogResult is Cancel in the designer code, so a modal caller sees
            // Cancel.
            Close();
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Disposes the designer's component container before the base dialog.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the tree in the left pane of the split container. The right pane holds the page
        /// panel above a 2-pixel sunken label, which serves as a separator line. OK is the
        /// AcceptButton and Close is the CancelButton, so Enter and Escape trigger them.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_closeBtn = new System.Windows.Forms.Button();
            this.m_applyBtn = new System.Windows.Forms.Button();
            this.m_mainPanel = new System.Windows.Forms.SplitContainer();
            this.m_treeView = new System.Windows.Forms.TreeView();
            this.m_pageUIPanel = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.m_restoreDefaultsButton = new System.Windows.Forms.Button();
            this.m_mainPanel.Panel1.SuspendLayout();
            this.m_mainPanel.Panel2.SuspendLayout();
            this.m_mainPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_closeBtn
            // 
            this.m_closeBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_closeBtn.AutoSize = true;
            this.m_closeBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_closeBtn.Location = new System.Drawing.Point(495, 316);
            this.m_closeBtn.Name = "m_closeBtn";
            this.m_closeBtn.Size = new System.Drawing.Size(75, 27);
            this.m_closeBtn.TabIndex = 1;
            this.m_closeBtn.Text = "&Close";
            this.m_closeBtn.UseVisualStyleBackColor = true;
            this.m_closeBtn.Click += new System.EventHandler(this.m_closeBtn_Click);
            // 
            // m_applyBtn
            // 
            this.m_applyBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_applyBtn.AutoSize = true;
            this.m_applyBtn.Location = new System.Drawing.Point(414, 316);
            this.m_applyBtn.Name = "m_applyBtn";
            this.m_applyBtn.Size = new System.Drawing.Size(75, 27);
            this.m_applyBtn.TabIndex = 0;
            this.m_applyBtn.Text = "&OK";
            this.m_applyBtn.UseVisualStyleBackColor = true;
            this.m_applyBtn.Click += new System.EventHandler(this.m_applyBtn_Click);
            // 
            // m_mainPanel
            // 
            this.m_mainPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_mainPanel.Location = new System.Drawing.Point(13, 13);
            this.m_mainPanel.Name = "m_mainPanel";
            // 
            // m_mainPanel.Panel1
            // 
            this.m_mainPanel.Panel1.Controls.Add(this.m_treeView);
            // 
            // m_mainPanel.Panel2
            // 
            this.m_mainPanel.Panel2.Controls.Add(this.m_pageUIPanel);
            this.m_mainPanel.Panel2.Controls.Add(this.label1);
            this.m_mainPanel.Size = new System.Drawing.Size(557, 297);
            this.m_mainPanel.SplitterDistance = 181;
            this.m_mainPanel.TabIndex = 2;
            // 
            // m_treeView
            // 
            this.m_treeView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_treeView.Location = new System.Drawing.Point(0, 0);
            this.m_treeView.Name = "m_treeView";
            this.m_treeView.Size = new System.Drawing.Size(181, 297);
            this.m_treeView.TabIndex = 0;
            // 
            // m_pageUIPanel
            // 
            this.m_pageUIPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pageUIPanel.Location = new System.Drawing.Point(0, 0);
            this.m_pageUIPanel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 5);
            this.m_pageUIPanel.Name = "m_pageUIPanel";
            this.m_pageUIPanel.Size = new System.Drawing.Size(372, 292);
            this.m_pageUIPanel.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.label1.Location = new System.Drawing.Point(0, 295);
            this.label1.Margin = new System.Windows.Forms.Padding(0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(372, 2);
            this.label1.TabIndex = 0;
            this.label1.Text = "label1";
            this.label1.TextAlign = System.Drawing.ContentAlignment.BottomCenter;
            // 
            // m_restoreDefaultsButton
            // 
            this.m_restoreDefaultsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_restoreDefaultsButton.AutoSize = true;
            this.m_restoreDefaultsButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_restoreDefaultsButton.Location = new System.Drawing.Point(13, 316);
            this.m_restoreDefaultsButton.Name = "m_restoreDefaultsButton";
            this.m_restoreDefaultsButton.Size = new System.Drawing.Size(124, 27);
            this.m_restoreDefaultsButton.TabIndex = 2;
            this.m_restoreDefaultsButton.Text = "&Restore Defaults";
            this.m_restoreDefaultsButton.UseVisualStyleBackColor = true;
            this.m_restoreDefaultsButton.Click += new System.EventHandler(this.m_restoreDefaultsButton_Click);
            // 
            // BelmeRixGenericMasterConfigDlg
            // 
            this.AcceptButton = this.m_applyBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.CancelButton = this.m_closeBtn;
            this.ClientSize = new System.Drawing.Size(582, 355);
            this.Controls.Add(this.m_restoreDefaultsButton);
            this.Controls.Add(this.m_mainPanel);
            this.Controls.Add(this.m_applyBtn);
            this.Controls.Add(this.m_closeBtn);
            this.MinimumSize = new System.Drawing.Size(600, 400);
            this.Name = "BelmeRixGenericMasterConfigDlg";
            this.Text = "Master Configuration";
            this.m_mainPanel.Panel1.ResumeLayout(false);
            this.m_mainPanel.Panel2.ResumeLayout(false);
            this.m_mainPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

    }
}
