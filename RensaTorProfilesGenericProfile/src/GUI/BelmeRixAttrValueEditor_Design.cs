/*
 * Designer layout for the value editor: a label, a multiline hex text box with a vertical
 * scrollbar and ':' as its split character, and OK and Cancel buttons anchored to the bottom-right
 * corner. OK is the AcceptButton and Cancel is the CancelButton, so Enter and Escape trigger their
 * click handlers. The form has no border, which fits its use inside a drop-down.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace RensaTor.Profiles.GenericProfile.GUI
{
    partial class BelmeRixAttrValueEditor
    {
        #region Windows Form Designer generated code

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
            // Disposes the components container only during explicit disposal, then lets the base
            // form release its own resources.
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
            this.m_valueLabel = new System.Windows.Forms.Label();
            this.m_cancelButton = new System.Windows.Forms.Button();
            this.m_okButton = new System.Windows.Forms.Button();
            this.m_valueTxtBox = new RensaTor.GUI.Controls.CyHexTextBox();
            this.SuspendLayout();
            // 
            // m_valueLabel
            // 
            this.m_valueLabel.AutoSize = true;
            this.m_valueLabel.Location = new System.Drawing.Point(10, 9);
            this.m_valueLabel.Name = "m_valueLabel";
            this.m_valueLabel.Size = new System.Drawing.Size(48, 17);
            this.m_valueLabel.TabIndex = 0;
            this.m_valueLabel.Text = "Value:";
            // 
            // m_cancelButton
            // 
            this.m_cancelButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_cancelButton.AutoSize = true;
            this.m_cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_cancelButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_cancelButton.Location = new System.Drawing.Point(189, 78);
            this.m_cancelButton.Name = "m_cancelButton";
            this.m_cancelButton.Size = new System.Drawing.Size(75, 29);
            this.m_cancelButton.TabIndex = 3;
            this.m_cancelButton.Text = "&Cancel";
            this.m_cancelButton.UseVisualStyleBackColor = true;
            this.m_cancelButton.Click += new System.EventHandler(this.m_cancelButton_Click);
            // 
            // m_okButton
            // 
            this.m_okButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_okButton.AutoSize = true;
            this.m_okButton.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.m_okButton.Location = new System.Drawing.Point(108, 78);
            this.m_okButton.Name = "m_okButton";
            this.m_okButton.Size = new System.Drawing.Size(75, 29);
            this.m_okButton.TabIndex = 2;
            this.m_okButton.Text = "&OK";
            this.m_okButton.UseVisualStyleBackColor = true;
            this.m_okButton.Click += new System.EventHandler(this.m_okButton_Click);
            // 
            // m_valueTxtBox
            // 
            this.m_valueTxtBox.Location = new System.Drawing.Point(13, 30);
            this.m_valueTxtBox.Multiline = true;
            this.m_valueTxtBox.Name = "m_valueTxtBox";
            this.m_valueTxtBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_valueTxtBox.Size = new System.Drawing.Size(251, 42);
            this.m_valueTxtBox.SplitChar = ':';
            this.m_valueTxtBox.TabIndex = 1;
            // 
            // BelmeRixAttrValueEditor
            // 
            this.AcceptButton = this.m_okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_cancelButton;
            this.ClientSize = new System.Drawing.Size(275, 114);
            this.Controls.Add(this.m_valueTxtBox);
            this.Controls.Add(this.m_okButton);
            this.Controls.Add(this.m_cancelButton);
            this.Controls.Add(this.m_valueLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "BelmeRixAttrValueEditor";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Label m_valueLabel;
        private Button m_cancelButton;
        private Button m_okButton;
        private RensaTor.GUI.Controls.CyHexTextBox m_valueTxtBox;
    }
}
