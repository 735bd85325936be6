namespace RensaTor.Profiles.GenericProfile.GUI.OTA
{
    partial class BelmeRixSelectFirwmareUpdateTypePage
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_appOnlyRadioBtn = new System.Windows.Forms.RadioButton();
            this.m_appStackCombinedRadioBtn = new System.Windows.Forms.RadioButton();
            this.m_appStackRadioBtn = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_appOnlyRadioBtn
            // 
            this.m_appOnlyRadioBtn.AutoSize = true;
            this.m_appOnlyRadioBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_appOnlyRadioBtn.Location = new System.Drawing.Point(3, 77);
            this.m_appOnlyRadioBtn.Name = "m_appOnlyRadioBtn";
            this.m_appOnlyRadioBtn.Size = new System.Drawing.Size(176, 21);
            this.m_appOnlyRadioBtn.TabIndex = 2;
            this.m_appOnlyRadioBtn.TabStop = true;
            this.m_appOnlyRadioBtn.Text = "Application only update";
            this.m_appOnlyRadioBtn.UseVisualStyleBackColor = true;
            // 
            // m_appStackCombinedRadioBtn
            // 
            this.m_appStackCombinedRadioBtn.AutoSize = true;
            this.m_appStackCombinedRadioBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_appStackCombinedRadioBtn.Location = new System.Drawing.Point(3, 3);
            this.m_appStackCombinedRadioBtn.Name = "m_appStackCombinedRadioBtn";
            this.m_appStackCombinedRadioBtn.Size = new System.Drawing.Size(286, 21);
            this.m_appStackCombinedRadioBtn.TabIndex = 0;
            this.m_appStackCombinedRadioBtn.TabStop = true;
            this.m_appStackCombinedRadioBtn.Text = "Application and stack (combined) update";
            this.m_appStackCombinedRadioBtn.UseVisualStyleBackColor = true;
            // 
            // m_appStackRadioBtn
            // 
            this.m_appStackRadioBtn.AutoSize = true;
            this.m_appStackRadioBtn.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.m_appStackRadioBtn.Location = new System.Drawing.Point(3, 149);
            this.m_appStackRadioBtn.Name = "m_appStackRadioBtn";
            this.m_appStackRadioBtn.Size = new System.Drawing.Size(211, 21);
            this.m_appStackRadioBtn.TabIndex = 4;
            this.m_appStackRadioBtn.TabStop = true;
            this.m_appStackRadioBtn.Text = "Application and stack update";
            this.m_appStackRadioBtn.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(27, 101);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(487, 43);
            this.label1.TabIndex = 3;
            this.label1.Text = "Application and stack firmware exist in independent memory locations. Select this option to update only the application firmware.";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(27, 27);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(487, 41);
            this.label2.TabIndex = 1;
            this.label2.Text = "Application and stack firmware co-exist in the same memory location. Select this option to update the complete fimware.";
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(27, 173);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(487, 38);
            this.label3.TabIndex = 5;
            this.label3.Text = "Application and stack firmware exist in independent memory locations. Select this option to update both stack and the application firmware.";
            // 
            // BelmeRixSelectFirwmareUpdateTypePage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.m_appStackRadioBtn);
            this.Controls.Add(this.m_appStackCombinedRadioBtn);
            this.Controls.Add(this.m_appOnlyRadioBtn);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "BelmeRixSelectFirwmareUpdateTypePage";
            this.Size = new System.Drawing.Size(527, 228);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.RadioButton m_appOnlyRadioBtn;
        private System.Windows.Forms.RadioButton m_appStackCombinedRadioBtn;
        private System.Windows.Forms.RadioButton m_appStackRadioBtn;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
    }
}
