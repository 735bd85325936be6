namespace RensaTor.GUI.Controls.Resources
{
    partial class BelmeRixRawDataDisplay
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private CyPanelWithHeader m_rawDisplayPanel;
        private System.Windows.Forms.TextBox m_txtRawData;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_rawDisplayPanel = new RensaTor.GUI.Controls.CyPanelWithHeader();
            this.m_txtRawData = new System.Windows.Forms.TextBox();
            this.m_rawDisplayPanel.InnerPanel.SuspendLayout();
            this.m_rawDisplayPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_rawDisplayPanel
            // 
            this.m_rawDisplayPanel.AllowDrop = true;
            this.m_rawDisplayPanel.Caption = "Raw Data";
            this.m_rawDisplayPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // m_rawDisplayPanel.InnerPanel
            // 
            this.m_rawDisplayPanel.InnerPanel.Controls.Add(this.m_txtRawData);
            this.m_rawDisplayPanel.InnerPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_rawDisplayPanel.InnerPanel.Location = new System.Drawing.Point(0, 24);
            this.m_rawDisplayPanel.InnerPanel.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_rawDisplayPanel.InnerPanel.Name = "InnerPanel";
            this.m_rawDisplayPanel.InnerPanel.Size = new System.Drawing.Size(235, 63);
            this.m_rawDisplayPanel.InnerPanel.TabIndex = 1;
            this.m_rawDisplayPanel.Location = new System.Drawing.Point(0, 0);
            this.m_rawDisplayPanel.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.m_rawDisplayPanel.Name = "m_rawDisplayPanel";
            this.m_rawDisplayPanel.Size = new System.Drawing.Size(235, 87);
            this.m_rawDisplayPanel.TabIndex = 0;
            // 
            // m_txtRawData
            // 
            this.m_txtRawData.BackColor = System.Drawing.SystemColors.ButtonHighlight;
            this.m_txtRawData.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_txtRawData.Location = new System.Drawing.Point(0, 0);
            this.m_txtRawData.Multiline = true;
            this.m_txtRawData.Name = "m_txtRawData";
            this.m_txtRawData.ReadOnly = true;
            this.m_txtRawData.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.m_txtRawData.Size = new System.Drawing.Size(235, 63);
            this.m_txtRawData.TabIndex = 3;
            // 
            // BelmeRixRawDataDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_rawDisplayPanel);
            this.Name = "BelmeRixRawDataDisplay";
            this.Size = new System.Drawing.Size(235, 87);
            this.m_rawDisplayPanel.InnerPanel.ResumeLayout(false);
            this.m_rawDisplayPanel.InnerPanel.PerformLayout();
            this.m_rawDisplayPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
