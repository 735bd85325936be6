namespace RensaTor.Framework
{
    partial class BelmeRixOptionsDialog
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
            this.m_splitContainer = new System.Windows.Forms.SplitContainer();
            this.m_optionsTree = new System.Windows.Forms.TreeView();
            this.m_pagePanel = new System.Windows.Forms.Panel();
            this.m_helpLabel = new System.Windows.Forms.Label();
            this.m_buttonPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_applyButton = new System.Windows.Forms.Button();
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_resetButton = new System.Windows.Forms.Button();
            this.m_splitContainer.Panel1.SuspendLayout();
            this.m_splitContainer.Panel2.SuspendLayout();
            this.m_splitContainer.SuspendLayout();
            this.m_buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_splitContainer
            // 
            this.m_splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_splitContainer.Location = new System.Drawing.Point(0, 0);
            this.m_splitContainer.Name = "m_splitContainer";
            this.m_splitContainer.Panel1.Controls.Add(this.m_optionsTree);
            this.m_splitContainer.Panel2.Controls.Add(this.m_pagePanel);
            this.m_splitContainer.Panel2.Controls.Add(this.m_helpLabel);
            this.m_splitContainer.Size = new System.Drawing.Size(584, 326);
            this.m_splitContainer.SplitterDistance = 180;
            this.m_splitContainer.TabIndex = 0;
            // 
            // m_optionsTree
            // 
            this.m_optionsTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_optionsTree.HideSelection = false;
            this.m_optionsTree.Location = new System.Drawing.Point(0, 0);
            this.m_optionsTree.Name = "m_optionsTree";
            this.m_optionsTree.Size = new System.Drawing.Size(180, 326);
            this.m_optionsTree.TabIndex = 0;
            this.m_optionsTree.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.m_optionsTree_AfterSelect);
            // 
            // m_pagePanel
            // 
            this.m_pagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_pagePanel.Location = new System.Drawing.Point(0, 0);
            this.m_pagePanel.Name = "m_pagePanel";
            this.m_pagePanel.Size = new System.Drawing.Size(400, 286);
            this.m_pagePanel.TabIndex = 0;
            // 
            // m_helpLabel
            // 
            this.m_helpLabel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_helpLabel.Location = new System.Drawing.Point(0, 286);
            this.m_helpLabel.Name = "m_helpLabel";
            this.m_helpLabel.Size = new System.Drawing.Size(400, 40);
            this.m_helpLabel.TabIndex = 1;
            // 
            // m_buttonPanel
            // 
            this.m_buttonPanel.Controls.Add(this.m_cancelButton);
            this.m_buttonPanel.Controls.Add(this.m_applyButton);
            this.m_buttonPanel.Controls.Add(this.m_okButton);
            this.m_buttonPanel.Controls.Add(this.m_resetButton);
            this.m_buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.m_buttonPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.m_buttonPanel.Location = new System.Drawing.Point(0, 326);
            this.m_buttonPanel.Name = "m_buttonPanel";
            this.m_buttonPanel.Size = new System.Drawing.Size(584, 35);
            this.m_buttonPanel.TabIndex = 1;
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(75, 23);
            this.m_cancelButton.TabIndex = 3;
            this.m_cancelButton.Text = "Cancel";
            this.m_cancelButton.Click += new System.EventHandler(this.m_cancelButton_Click);
            // 
            // m_applyButton
            // 
            this.m_applyButton.Enabled = false;
            this.m_applyButton.Name = "m_applyButton";
            this.m_applyButton.Size = new System.Drawing.Size(75, 23);
            this.m_applyButton.TabIndex = 2;
            this.m_applyButton.Text = "&Apply";
            this.m_applyButton.Click += new System.EventHandler(this.m_applyButton_Click);
            // 
            // m_okButton
            // 
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(75, 23);
            this.m_okButton.TabIndex = 1;
            this.m_okButton.Text = "OK";
            this.m_okButton.Click += new System.EventHandler(this.m_okButton_Click);
            // 
            // m_resetButton
            // 
            this.m_resetButton.AutoSize = true;
            this.m_resetButton.Enabled = false;
            this.m_resetButton.Name = "m_resetButton";
            this.m_resetButton.Size = new System.Drawing.Size(110, 23);
            this.m_resetButton.TabIndex = 0;
            this.m_resetButton.Text = "&Reset to Defaults";
            this.m_resetButton.Click += new System.EventHandler(this.m_resetButton_Click);
            // 
            // BelmeRixOptionsDialog
            // 
            this.AcceptButton = this.m_okButton;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(584, 361);
            this.Controls.Add(this.m_splitContainer);
            this.Controls.Add(this.m_buttonPanel);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 250);
            this.Name = "BelmeRixOptionsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Options";
            this.m_splitContainer.Panel1.ResumeLayout(false);
            this.m_splitContainer.Panel2.ResumeLayout(false);
            this.m_splitContainer.ResumeLayout(false);
            this.m_buttonPanel.ResumeLayout(false);
            this.m_buttonPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer m_splitContainer;
        private System.Windows.Forms.TreeView m_optionsTree;
        private System.Windows.Forms.Panel m_pagePanel;
        private System.Windows.Forms.Label m_helpLabel;
        private System.Windows.Forms.FlowLayoutPanel m_buttonPanel;
        private System.Windows.Forms.Button m_cancelButton;
        private System.Windows.Forms.Button m_applyButton;
        private System.Windows.Forms.Button m_okButton;
        private System.Windows.Forms.Button m_resetButton;
    }
}
