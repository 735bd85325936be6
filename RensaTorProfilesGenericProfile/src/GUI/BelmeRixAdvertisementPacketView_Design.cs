/*
 * Designer layout for the advertisement packet view: a horizontally split container fills the
 * control, with the toolstrip and the empty table host panel in the upper panel and the raw-data
 * display filling the lower one. The two toolstrip buttons are wired here to their click handlers;
 * their images are later replaced by the constructor. Dispose releases the components container
 * before the base control.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RensaTor.GUI.Controls.Resources;
namespace RensaTor.Profiles.GenericProfile.GUI
{
    partial class BelmeRixAdvertisementPacketView
    {
        #region Windows Form Designer generated code
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_mainSplitContainer = new System.Windows.Forms.SplitContainer();
            this.m_belmeRixRawDataDisplay = new RensaTor.GUI.Controls.Resources.BelmeRixRawDataDisplay();
            this.m_advDataViewToolStrip = new System.Windows.Forms.ToolStrip();
            this.m_expandTreeListViewBtn = new System.Windows.Forms.ToolStripButton();
            this.m_collapseAllTreeListViewBtn = new System.Windows.Forms.ToolStripButton();
            this.m_treeListViewHostPanel = new System.Windows.Forms.Panel();
            this.m_mainSplitContainer.Panel1.SuspendLayout();
            this.m_mainSplitContainer.Panel2.SuspendLayout();
            this.m_mainSplitContainer.SuspendLayout();
            this.m_advDataViewToolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_mainSplitContainer
            // 
            this.m_mainSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_mainSplitContainer.Location = new System.Drawing.Point(0, 0);
            this.m_mainSplitContainer.Name = "m_mainSplitContainer";
            this.m_mainSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_mainSplitContainer.Panel1
            // 
            this.m_mainSplitContainer.Panel1.AutoScroll = true;
            this.m_mainSplitContainer.Panel1.Controls.Add(this.m_treeListViewHostPanel);
            this.m_mainSplitContainer.Panel1.Controls.Add(this.m_advDataViewToolStrip);
            // 
            // m_mainSplitContainer.Panel2
            // 
            this.m_mainSplitContainer.Panel2.Controls.Add(this.m_belmeRixRawDataDisplay);
            this.m_mainSplitContainer.Size = new System.Drawing.Size(254, 346);
            this.m_mainSplitContainer.SplitterDistance = 249;
            this.m_mainSplitContainer.TabIndex = 0;
            // 
            // m_belmeRixRawDataDisplay
            // 
            this.m_belmeRixRawDataDisplay.AutoScroll = true;
            this.m_belmeRixRawDataDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_belmeRixRawDataDisplay.Location = new System.Drawing.Point(0, 0);
            this.m_belmeRixRawDataDisplay.Name = "m_belmeRixRawDataDisplay";
            this.m_belmeRixRawDataDisplay.Size = new System.Drawing.Size(254, 93);
            this.m_belmeRixRawDataDisplay.TabIndex = 0;
            // 
            // m_advDataViewToolStrip
            // 
            this.m_advDataViewToolStrip.GripStyle = ToolStripGripStyle.Hidden;
            this.m_advDataViewToolStrip.Items.AddRange(new ToolStripItem[]{this.m_expandTreeListViewBtn, this.m_collapseAllTreeListViewBtn});
            this.m_advDataViewToolStrip.Location = new System.Drawing.Point(0, 0);
            this.m_advDataViewToolStrip.Name = "m_advDataViewToolStrip";
            this.m_advDataViewToolStrip.Size = new System.Drawing.Size(254, 25);
            this.m_advDataViewToolStrip.TabIndex = 0;
            // 
            // m_expandTreeListViewBtn
            // 
            this.m_expandTreeListViewBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_expandTreeListViewBtn.Image = CyneRenResource.TreeExpand;
            this.m_expandTreeListViewBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_expandTreeListViewBtn.Name = "m_expandTreeListViewBtn";
            this.m_expandTreeListViewBtn.Size = new System.Drawing.Size(23, 22);
            this.m_expandTreeListViewBtn.Text = "Expand All";
            this.m_expandTreeListViewBtn.Click += new System.EventHandler(this.m_expandTreeListViewBtn_Click);
            // 
            // m_collapseAllTreeListViewBtn
            // 
            this.m_collapseAllTreeListViewBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_collapseAllTreeListViewBtn.Image = CyneRenResource.TreeCollapse;
            this.m_collapseAllTreeListViewBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_collapseAllTreeListViewBtn.Name = "m_collapseAllTreeListViewBtn";
            this.m_collapseAllTreeListViewBtn.Size = new System.Drawing.Size(23, 22);
            this.m_collapseAllTreeListViewBtn.Text = "Collapse All";
            this.m_collapseAllTreeListViewBtn.Click += new System.EventHandler(this.m_collapseAllTreeListViewBtn_Click);
            // 
            // m_treeListViewHostPanel
            // 
            this.m_treeListViewHostPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_treeListViewHostPanel.Location = new System.Drawing.Point(0, 25);
            this.m_treeListViewHostPanel.Name = "m_treeListViewHostPanel";
            this.m_treeListViewHostPanel.Size = new System.Drawing.Size(254, 224);
            this.m_treeListViewHostPanel.TabIndex = 1;
            // 
            // BelmeRixAdvertisementPacketView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_mainSplitContainer);
            this.Name = "BelmeRixAdvertisementPacketView";
            this.Size = new System.Drawing.Size(254, 346);
            this.m_mainSplitContainer.Panel1.ResumeLayout(false);
            this.m_mainSplitContainer.Panel1.PerformLayout();
            this.m_mainSplitContainer.Panel2.ResumeLayout(false);
            this.m_mainSplitContainer.ResumeLayout(false);
            this.m_advDataViewToolStrip.ResumeLayout(false);
            this.m_advDataViewToolStrip.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        private SplitContainer m_mainSplitContainer;
        private BelmeRixRawDataDisplay m_belmeRixRawDataDisplay;
        private ToolStrip m_advDataViewToolStrip;
        private ToolStripButton m_expandTreeListViewBtn;
        private ToolStripButton m_collapseAllTreeListViewBtn;
        /// <summary>
        /// Left empty here; the constructor adds the table view to this panel after
        /// InitializeComponent returns.
        /// </summary>
        private Panel m_treeListViewHostPanel;

    }
}
