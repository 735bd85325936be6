namespace RensaTor.Framework
{
    partial class RensaTorForm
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
            if (!m_isDisposed)
            {
                m_isDisposed = true;
                m_progressUpdateWorker.CancelAsync();
                m_progressBarQueue.Dispose();
                if (disposing)
                {
                    ChangeClipboardChain(this.Handle, m_nextClipboardViewer);
                }
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.panelMainWorkArea = new System.Windows.Forms.Panel();
            this.belmeRixStatusStrip1 = new RensaTor.GUI.Controls.BelmeRixStatusStrip();
            this.m_statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_dummyLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.m_mainProgressbar = new System.Windows.Forms.ToolStripProgressBar();
            this.m_mainToolStrip = new RensaTor.GUI.Controls.BelmeRixToolStrip();
            this.m_mainMenuStrip = new RensaTor.GUI.Controls.BelmeRixMenuStrip();
            this.belmeRixStatusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelMainWorkArea
            // 
            this.panelMainWorkArea.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelMainWorkArea.Location = new System.Drawing.Point(0, 49);
            this.panelMainWorkArea.Name = "panelMainWorkArea";
            this.panelMainWorkArea.Size = new System.Drawing.Size(539, 341);
            this.panelMainWorkArea.TabIndex = 3;
            // 
            // belmeRixStatusStrip1
            // 
            this.belmeRixStatusStrip1.AutoSize = false;
            this.belmeRixStatusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_statusLabel,
            this.m_dummyLabel,
            this.m_mainProgressbar});
            this.belmeRixStatusStrip1.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.belmeRixStatusStrip1.Location = new System.Drawing.Point(0, 390);
            this.belmeRixStatusStrip1.Name = "belmeRixStatusStrip1";
            this.belmeRixStatusStrip1.Size = new System.Drawing.Size(539, 27);
            this.belmeRixStatusStrip1.TabIndex = 2;
            // 
            // m_statusLabel
            // 
            this.m_statusLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.m_statusLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_statusLabel.Name = "m_statusLabel";
            this.m_statusLabel.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.m_statusLabel.Size = new System.Drawing.Size(0, 22);
            this.m_statusLabel.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // m_dummyLabel
            // 
            this.m_dummyLabel.Name = "m_dummyLabel";
            this.m_dummyLabel.Size = new System.Drawing.Size(341, 22);
            this.m_dummyLabel.Spring = true;
            // 
            // m_mainProgressbar
            // 
            this.m_mainProgressbar.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.m_mainProgressbar.AutoSize = false;
            this.m_mainProgressbar.Name = "m_mainProgressbar";
            this.m_mainProgressbar.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
            this.m_mainProgressbar.Size = new System.Drawing.Size(150, 21);
            this.m_mainProgressbar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.m_mainProgressbar.Visible = false;
            // 
            // m_mainToolStrip
            // 
            this.m_mainToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_mainToolStrip.Location = new System.Drawing.Point(0, 24);
            this.m_mainToolStrip.Name = "m_mainToolStrip";
            this.m_mainToolStrip.Size = new System.Drawing.Size(539, 25);
            this.m_mainToolStrip.TabIndex = 1;
            this.m_mainToolStrip.Text = "MainToolStrip";
            // 
            // m_mainMenuStrip
            // 
            this.m_mainMenuStrip.Location = new System.Drawing.Point(0, 0);
            this.m_mainMenuStrip.Name = "m_mainMenuStrip";
            this.m_mainMenuStrip.Size = new System.Drawing.Size(539, 24);
            this.m_mainMenuStrip.TabIndex = 0;
            this.m_mainMenuStrip.Text = "MainMenuStrip";
            // 
            // RensaTorForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(539, 417);
            this.Controls.Add(this.panelMainWorkArea);
            this.Controls.Add(this.belmeRixStatusStrip1);
            this.Controls.Add(this.m_mainToolStrip);
            this.Controls.Add(this.m_mainMenuStrip);
            this.MinimumSize = new System.Drawing.Size(300, 180);
            this.Name = "RensaTorForm";
            this.Text = "RensaTor";
            this.belmeRixStatusStrip1.ResumeLayout(false);
            this.belmeRixStatusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private RensaTor.GUI.Controls.BelmeRixMenuStrip m_mainMenuStrip;
        private RensaTor.GUI.Controls.BelmeRixToolStrip m_mainToolStrip;
        private RensaTor.GUI.Controls.BelmeRixStatusStrip belmeRixStatusStrip1;
        private System.Windows.Forms.Panel panelMainWorkArea;
        private System.Windows.Forms.ToolStripStatusLabel m_statusLabel;
        private System.Windows.Forms.ToolStripProgressBar m_mainProgressbar;
        private System.Windows.Forms.ToolStripStatusLabel m_dummyLabel;
    }
}
