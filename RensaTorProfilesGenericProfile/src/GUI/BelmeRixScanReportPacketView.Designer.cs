namespace RensaTor.Profiles.GenericProfile.GUI
{
    partial class BelmeRixScanReportPacketView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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
            this.m_mainSpliterPanel = new System.Windows.Forms.SplitContainer();
            this.m_scanResponseDataHostView = new System.Windows.Forms.Panel();
            this.m_toolstrip = new System.Windows.Forms.ToolStrip();
            this.m_expandAllBtn = new System.Windows.Forms.ToolStripButton();
            this.m_collapseAllBtn = new System.Windows.Forms.ToolStripButton();
            this.m_belmeRixRawDataDisplay = new RensaTor.GUI.Controls.Resources.BelmeRixRawDataDisplay();
            this.m_mainSpliterPanel.Panel1.SuspendLayout();
            this.m_mainSpliterPanel.Panel2.SuspendLayout();
            this.m_mainSpliterPanel.SuspendLayout();
            this.m_toolstrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_mainSpliterPanel
            // 
            this.m_mainSpliterPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_mainSpliterPanel.Location = new System.Drawing.Point(0, 0);
            this.m_mainSpliterPanel.Name = "m_mainSpliterPanel";
            this.m_mainSpliterPanel.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // m_mainSpliterPanel.Panel1
            // 
            this.m_mainSpliterPanel.Panel1.Controls.Add(this.m_scanResponseDataHostView);
            this.m_mainSpliterPanel.Panel1.Controls.Add(this.m_toolstrip);
            // 
            // m_mainSpliterPanel.Panel2
            // 
            this.m_mainSpliterPanel.Panel2.Controls.Add(this.m_belmeRixRawDataDisplay);
            this.m_mainSpliterPanel.Size = new System.Drawing.Size(264, 311);
            this.m_mainSpliterPanel.SplitterDistance = 206;
            this.m_mainSpliterPanel.TabIndex = 0;
            // 
            // m_scanResponseDataHostView
            // 
            this.m_scanResponseDataHostView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_scanResponseDataHostView.Location = new System.Drawing.Point(0, 25);
            this.m_scanResponseDataHostView.Name = "m_scanResponseDataHostView";
            this.m_scanResponseDataHostView.Size = new System.Drawing.Size(264, 181);
            this.m_scanResponseDataHostView.TabIndex = 1;
            // 
            // m_toolstrip
            // 
            this.m_toolstrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolstrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_expandAllBtn,
            this.m_collapseAllBtn});
            this.m_toolstrip.Location = new System.Drawing.Point(0, 0);
            this.m_toolstrip.Name = "m_toolstrip";
            this.m_toolstrip.Size = new System.Drawing.Size(264, 25);
            this.m_toolstrip.TabIndex = 0;
            // 
            // m_expandAllBtn
            // 
            this.m_expandAllBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_expandAllBtn.Image = global::RensaTor.Profiles.GenericProfile.CyneRenResource.TreeExpand;
            this.m_expandAllBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_expandAllBtn.Name = "m_expandAllBtn";
            this.m_expandAllBtn.Size = new System.Drawing.Size(23, 22);
            this.m_expandAllBtn.Text = "Exand All";
            this.m_expandAllBtn.Click += new System.EventHandler(this.m_expandAllBtn_Click);
            // 
            // m_collapseAllBtn
            // 
            this.m_collapseAllBtn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.m_collapseAllBtn.Image = global::RensaTor.Profiles.GenericProfile.CyneRenResource.TreeCollapse;
            this.m_collapseAllBtn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.m_collapseAllBtn.Name = "m_collapseAllBtn";
            this.m_collapseAllBtn.Size = new System.Drawing.Size(23, 22);
            this.m_collapseAllBtn.Click += new System.EventHandler(this.m_collapseAllBtn_Click);
            // 
            // m_belmeRixRawDataDisplay
            // 
            this.m_belmeRixRawDataDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_belmeRixRawDataDisplay.Location = new System.Drawing.Point(0, 0);
            this.m_belmeRixRawDataDisplay.Name = "m_belmeRixRawDataDisplay";
            this.m_belmeRixRawDataDisplay.Size = new System.Drawing.Size(264, 101);
            this.m_belmeRixRawDataDisplay.TabIndex = 0;
            // 
            // BelmeRixScanReportPacketView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_mainSpliterPanel);
            this.Name = "BelmeRixScanReportPacketView";
            this.Size = new System.Drawing.Size(264, 311);
            this.m_mainSpliterPanel.Panel1.ResumeLayout(false);
            this.m_mainSpliterPanel.Panel1.PerformLayout();
            this.m_mainSpliterPanel.Panel2.ResumeLayout(false);
            this.m_mainSpliterPanel.ResumeLayout(false);
            this.m_toolstrip.ResumeLayout(false);
            this.m_toolstrip.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer m_mainSpliterPanel;
        private RensaTor.GUI.Controls.Resources.BelmeRixRawDataDisplay m_belmeRixRawDataDisplay;
        private System.Windows.Forms.Panel m_scanResponseDataHostView;
        private System.Windows.Forms.ToolStrip m_toolstrip;
        private System.Windows.Forms.ToolStripButton m_expandAllBtn;
        private System.Windows.Forms.ToolStripButton m_collapseAllBtn;
    }
}
