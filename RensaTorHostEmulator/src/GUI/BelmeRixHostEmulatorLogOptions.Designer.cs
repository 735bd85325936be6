namespace RensaTor.HostEmulator.GUI
{
    partial class BelmeRixHostEmulatorLogOptions
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_enableLogChkBox = new System.Windows.Forms.CheckBox();
            this.m_enableFileLogChkBox = new System.Windows.Forms.CheckBox();
            this.m_selectDirLbl = new System.Windows.Forms.Label();
            this.m_logDirPathTxtBox = new System.Windows.Forms.TextBox();
            this.m_logDirBrowseBtn = new System.Windows.Forms.Button();
            this.m_useCustomLogFileNameFormatChkBox = new System.Windows.Forms.CheckBox();
            this.m_fileNamePrefixLbl = new System.Windows.Forms.Label();
            this.m_logFileNamePrefixTxtBox = new System.Windows.Forms.TextBox();
            this.m_appendDateTimeChkBox = new System.Windows.Forms.CheckBox();
            this.m_logFileSizeLimitChkBox = new System.Windows.Forms.CheckBox();
            this.m_logFileSizeLimitNumBox = new System.Windows.Forms.NumericUpDown();
            this.m_fileSizeUnitLbl = new System.Windows.Forms.Label();
            this.m_appendSeqNumChkBox = new System.Windows.Forms.CheckBox();
            this.m_seqStartLbl = new System.Windows.Forms.Label();
            this.m_seqIncrementLbl = new System.Windows.Forms.Label();
            this.m_seqIncrementNumBox = new System.Windows.Forms.NumericUpDown();
            this.m_seqNumStartTxtBox = new RensaTor.GUI.Controls.CyNumberTextBox();
            this.m_limitLogWindowBufferChkBox = new System.Windows.Forms.CheckBox();
            this.m_forceCreateNewLogFileChkBox = new System.Windows.Forms.CheckBox();
            this.m_appendDateTimeToJsonLogFileNameChkBox = new System.Windows.Forms.CheckBox();
            this.m_jsonLogFilePrefixTxtBox = new System.Windows.Forms.TextBox();
            this.m_jsonLogFilePrefixLbl = new System.Windows.Forms.Label();
            this.m_useCustomJsonFileNameChkBox = new System.Windows.Forms.CheckBox();
            this.m_jsonLogDirBrowseBtn = new System.Windows.Forms.Button();
            this.m_jsonLogDirPathTxtBox = new System.Windows.Forms.TextBox();
            this.m_jsonLogFolderPathLbl = new System.Windows.Forms.Label();
            this.m_enableJsonLoggingChkBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.m_logFileSizeLimitNumBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_seqIncrementNumBox)).BeginInit();
            this.SuspendLayout();
            // 
            // m_enableLogChkBox
            // 
            this.m_enableLogChkBox.AutoSize = true;
            this.m_enableLogChkBox.Location = new System.Drawing.Point(3, 3);
            this.m_enableLogChkBox.Name = "m_enableLogChkBox";
            this.m_enableLogChkBox.Size = new System.Drawing.Size(280, 21);
            this.m_enableLogChkBox.TabIndex = 0;
            this.m_enableLogChkBox.Text = "Enable command and response logging";
            this.m_enableLogChkBox.UseVisualStyleBackColor = true;
            // 
            // m_enableFileLogChkBox
            // 
            this.m_enableFileLogChkBox.AutoSize = true;
            this.m_enableFileLogChkBox.Location = new System.Drawing.Point(28, 57);
            this.m_enableFileLogChkBox.Name = "m_enableFileLogChkBox";
            this.m_enableFileLogChkBox.Size = new System.Drawing.Size(356, 21);
            this.m_enableFileLogChkBox.TabIndex = 2;
            this.m_enableFileLogChkBox.Text = "Automatically log commands and responses to a file";
            this.m_enableFileLogChkBox.UseVisualStyleBackColor = true;
            // 
            // m_selectDirLbl
            // 
            this.m_selectDirLbl.AutoSize = true;
            this.m_selectDirLbl.Location = new System.Drawing.Point(47, 81);
            this.m_selectDirLbl.Name = "m_selectDirLbl";
            this.m_selectDirLbl.Size = new System.Drawing.Size(229, 17);
            this.m_selectDirLbl.TabIndex = 3;
            this.m_selectDirLbl.Text = "Select the folder to create the logs:";
            // 
            // m_logDirPathTxtBox
            // 
            this.m_logDirPathTxtBox.Location = new System.Drawing.Point(50, 101);
            this.m_logDirPathTxtBox.Name = "m_logDirPathTxtBox";
            this.m_logDirPathTxtBox.ReadOnly = true;
            this.m_logDirPathTxtBox.Size = new System.Drawing.Size(351, 22);
            this.m_logDirPathTxtBox.TabIndex = 4;
            // 
            // m_logDirBrowseBtn
            // 
            this.m_logDirBrowseBtn.AutoSize = true;
            this.m_logDirBrowseBtn.Location = new System.Drawing.Point(409, 99);
            this.m_logDirBrowseBtn.Name = "m_logDirBrowseBtn";
            this.m_logDirBrowseBtn.Size = new System.Drawing.Size(30, 27);
            this.m_logDirBrowseBtn.TabIndex = 5;
            this.m_logDirBrowseBtn.Text = "...";
            this.m_logDirBrowseBtn.UseVisualStyleBackColor = true;
            this.m_logDirBrowseBtn.Click += new System.EventHandler(this.m_logDirBrowseBtn_Click);
            // 
            // m_useCustomLogFileNameFormatChkBox
            // 
            this.m_useCustomLogFileNameFormatChkBox.AutoSize = true;
            this.m_useCustomLogFileNameFormatChkBox.Location = new System.Drawing.Point(50, 138);
            this.m_useCustomLogFileNameFormatChkBox.Name = "m_useCustomLogFileNameFormatChkBox";
            this.m_useCustomLogFileNameFormatChkBox.Size = new System.Drawing.Size(226, 21);
            this.m_useCustomLogFileNameFormatChkBox.TabIndex = 6;
            this.m_useCustomLogFileNameFormatChkBox.Text = "Use custom log file name prefix";
            this.m_useCustomLogFileNameFormatChkBox.UseVisualStyleBackColor = true;
            // 
            // m_fileNamePrefixLbl
            // 
            this.m_fileNamePrefixLbl.AutoSize = true;
            this.m_fileNamePrefixLbl.Location = new System.Drawing.Point(67, 168);
            this.m_fileNamePrefixLbl.Name = "m_fileNamePrefixLbl";
            this.m_fileNamePrefixLbl.Size = new System.Drawing.Size(111, 17);
            this.m_fileNamePrefixLbl.TabIndex = 7;
            this.m_fileNamePrefixLbl.Text = "File name prefix:";
            // 
            // m_logFileNamePrefixTxtBox
            // 
            this.m_logFileNamePrefixTxtBox.Location = new System.Drawing.Point(184, 165);
            this.m_logFileNamePrefixTxtBox.Name = "m_logFileNamePrefixTxtBox";
            this.m_logFileNamePrefixTxtBox.Size = new System.Drawing.Size(217, 22);
            this.m_logFileNamePrefixTxtBox.TabIndex = 8;
            // 
            // m_appendDateTimeChkBox
            // 
            this.m_appendDateTimeChkBox.AutoSize = true;
            this.m_appendDateTimeChkBox.Location = new System.Drawing.Point(70, 193);
            this.m_appendDateTimeChkBox.Name = "m_appendDateTimeChkBox";
            this.m_appendDateTimeChkBox.Size = new System.Drawing.Size(184, 21);
            this.m_appendDateTimeChkBox.TabIndex = 9;
            this.m_appendDateTimeChkBox.Text = "Append date-time stamp";
            this.m_appendDateTimeChkBox.UseVisualStyleBackColor = true;
            // 
            // m_logFileSizeLimitChkBox
            // 
            this.m_logFileSizeLimitChkBox.AutoSize = true;
            this.m_logFileSizeLimitChkBox.Location = new System.Drawing.Point(50, 229);
            this.m_logFileSizeLimitChkBox.Name = "m_logFileSizeLimitChkBox";
            this.m_logFileSizeLimitChkBox.Size = new System.Drawing.Size(325, 21);
            this.m_logFileSizeLimitChkBox.TabIndex = 10;
            this.m_logFileSizeLimitChkBox.Text = "Create a new log file when the file size reaches";
            this.m_logFileSizeLimitChkBox.UseVisualStyleBackColor = true;
            // 
            // m_logFileSizeLimitNumBox
            // 
            this.m_logFileSizeLimitNumBox.Location = new System.Drawing.Point(375, 228);
            this.m_logFileSizeLimitNumBox.Maximum = new decimal(new int[] {
            2048,
            0,
            0,
            0});
            this.m_logFileSizeLimitNumBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_logFileSizeLimitNumBox.Name = "m_logFileSizeLimitNumBox";
            this.m_logFileSizeLimitNumBox.Size = new System.Drawing.Size(64, 22);
            this.m_logFileSizeLimitNumBox.TabIndex = 11;
            this.m_logFileSizeLimitNumBox.Value = new decimal(new int[] {
            512,
            0,
            0,
            0});
            // 
            // m_fileSizeUnitLbl
            // 
            this.m_fileSizeUnitLbl.AutoSize = true;
            this.m_fileSizeUnitLbl.Location = new System.Drawing.Point(439, 231);
            this.m_fileSizeUnitLbl.Name = "m_fileSizeUnitLbl";
            this.m_fileSizeUnitLbl.Size = new System.Drawing.Size(42, 17);
            this.m_fileSizeUnitLbl.TabIndex = 12;
            this.m_fileSizeUnitLbl.Text = "(MB):";
            // 
            // m_appendSeqNumChkBox
            // 
            this.m_appendSeqNumChkBox.AutoSize = true;
            this.m_appendSeqNumChkBox.Location = new System.Drawing.Point(70, 256);
            this.m_appendSeqNumChkBox.Name = "m_appendSeqNumChkBox";
            this.m_appendSeqNumChkBox.Size = new System.Drawing.Size(348, 21);
            this.m_appendSeqNumChkBox.TabIndex = 13;
            this.m_appendSeqNumChkBox.Text = "Append sequence number to the original file name";
            this.m_appendSeqNumChkBox.UseVisualStyleBackColor = true;
            // 
            // m_seqStartLbl
            // 
            this.m_seqStartLbl.AutoSize = true;
            this.m_seqStartLbl.Location = new System.Drawing.Point(95, 291);
            this.m_seqStartLbl.Name = "m_seqStartLbl";
            this.m_seqStartLbl.Size = new System.Drawing.Size(94, 17);
            this.m_seqStartLbl.TabIndex = 14;
            this.m_seqStartLbl.Text = "Start number:";
            // 
            // m_seqIncrementLbl
            // 
            this.m_seqIncrementLbl.AutoSize = true;
            this.m_seqIncrementLbl.Location = new System.Drawing.Point(96, 320);
            this.m_seqIncrementLbl.Name = "m_seqIncrementLbl";
            this.m_seqIncrementLbl.Size = new System.Drawing.Size(93, 17);
            this.m_seqIncrementLbl.TabIndex = 16;
            this.m_seqIncrementLbl.Text = "Increment by:";
            // 
            // m_seqIncrementNumBox
            // 
            this.m_seqIncrementNumBox.Location = new System.Drawing.Point(195, 317);
            this.m_seqIncrementNumBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.m_seqIncrementNumBox.Name = "m_seqIncrementNumBox";
            this.m_seqIncrementNumBox.Size = new System.Drawing.Size(68, 22);
            this.m_seqIncrementNumBox.TabIndex = 17;
            this.m_seqIncrementNumBox.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // m_seqNumStartTxtBox
            // 
            this.m_seqNumStartTxtBox.Location = new System.Drawing.Point(195, 288);
            this.m_seqNumStartTxtBox.MaxValue = 65535D;
            this.m_seqNumStartTxtBox.MinValue = 0D;
            this.m_seqNumStartTxtBox.Name = "m_seqNumStartTxtBox";
            this.m_seqNumStartTxtBox.RequireInteger = true;
            this.m_seqNumStartTxtBox.Size = new System.Drawing.Size(68, 22);
            this.m_seqNumStartTxtBox.TabIndex = 15;
            this.m_seqNumStartTxtBox.Text = "1";
            // 
            // m_limitLogWindowBufferChkBox
            // 
            this.m_limitLogWindowBufferChkBox.AutoSize = true;
            this.m_limitLogWindowBufferChkBox.Location = new System.Drawing.Point(28, 30);
            this.m_limitLogWindowBufferChkBox.Name = "m_limitLogWindowBufferChkBox";
            this.m_limitLogWindowBufferChkBox.Size = new System.Drawing.Size(430, 21);
            this.m_limitLogWindowBufferChkBox.TabIndex = 1;
            this.m_limitLogWindowBufferChkBox.Text = "Limit the log window buffer size to improve the tool performance";
            this.m_limitLogWindowBufferChkBox.UseVisualStyleBackColor = true;
            // 
            // m_forceCreateNewLogFileChkBox
            // 
            this.m_forceCreateNewLogFileChkBox.AutoSize = true;
            this.m_forceCreateNewLogFileChkBox.Location = new System.Drawing.Point(50, 354);
            this.m_forceCreateNewLogFileChkBox.Name = "m_forceCreateNewLogFileChkBox";
            this.m_forceCreateNewLogFileChkBox.Size = new System.Drawing.Size(499, 21);
            this.m_forceCreateNewLogFileChkBox.TabIndex = 18;
            this.m_forceCreateNewLogFileChkBox.Text = "Save the current log file and create a new log file with the updated settings";
            this.m_forceCreateNewLogFileChkBox.UseVisualStyleBackColor = true;
            // 
            // m_appendDateTimeToJsonLogFileNameChkBox
            // 
            this.m_appendDateTimeToJsonLogFileNameChkBox.AutoSize = true;
            this.m_appendDateTimeToJsonLogFileNameChkBox.Location = new System.Drawing.Point(75, 528);
            this.m_appendDateTimeToJsonLogFileNameChkBox.Name = "m_appendDateTimeToJsonLogFileNameChkBox";
            this.m_appendDateTimeToJsonLogFileNameChkBox.Size = new System.Drawing.Size(184, 21);
            this.m_appendDateTimeToJsonLogFileNameChkBox.TabIndex = 26;
            this.m_appendDateTimeToJsonLogFileNameChkBox.Text = "Append date-time stamp";
            this.m_appendDateTimeToJsonLogFileNameChkBox.UseVisualStyleBackColor = true;
            // 
            // m_jsonLogFilePrefixTxtBox
            // 
            this.m_jsonLogFilePrefixTxtBox.Location = new System.Drawing.Point(189, 500);
            this.m_jsonLogFilePrefixTxtBox.Name = "m_jsonLogFilePrefixTxtBox";
            this.m_jsonLogFilePrefixTxtBox.Size = new System.Drawing.Size(212, 22);
            this.m_jsonLogFilePrefixTxtBox.TabIndex = 25;
            // 
            // m_jsonLogFilePrefixLbl
            // 
            this.m_jsonLogFilePrefixLbl.AutoSize = true;
            this.m_jsonLogFilePrefixLbl.Location = new System.Drawing.Point(72, 503);
            this.m_jsonLogFilePrefixLbl.Name = "m_jsonLogFilePrefixLbl";
            this.m_jsonLogFilePrefixLbl.Size = new System.Drawing.Size(111, 17);
            this.m_jsonLogFilePrefixLbl.TabIndex = 24;
            this.m_jsonLogFilePrefixLbl.Text = "File name prefix:";
            // 
            // m_useCustomJsonFileNameChkBox
            // 
            this.m_useCustomJsonFileNameChkBox.AutoSize = true;
            this.m_useCustomJsonFileNameChkBox.Location = new System.Drawing.Point(53, 473);
            this.m_useCustomJsonFileNameChkBox.Name = "m_useCustomJsonFileNameChkBox";
            this.m_useCustomJsonFileNameChkBox.Size = new System.Drawing.Size(267, 21);
            this.m_useCustomJsonFileNameChkBox.TabIndex = 23;
            this.m_useCustomJsonFileNameChkBox.Text = "Use custom JSON log file name prefix";
            this.m_useCustomJsonFileNameChkBox.UseVisualStyleBackColor = true;
            // 
            // m_jsonLogDirBrowseBtn
            // 
            this.m_jsonLogDirBrowseBtn.AutoSize = true;
            this.m_jsonLogDirBrowseBtn.Location = new System.Drawing.Point(409, 432);
            this.m_jsonLogDirBrowseBtn.Name = "m_jsonLogDirBrowseBtn";
            this.m_jsonLogDirBrowseBtn.Size = new System.Drawing.Size(30, 27);
            this.m_jsonLogDirBrowseBtn.TabIndex = 22;
            this.m_jsonLogDirBrowseBtn.Text = "...";
            this.m_jsonLogDirBrowseBtn.UseVisualStyleBackColor = true;
            this.m_jsonLogDirBrowseBtn.Click += new System.EventHandler(this.m_jsonLogDirBrowseBtn_Click);
            // 
            // m_jsonLogDirPathTxtBox
            // 
            this.m_jsonLogDirPathTxtBox.Location = new System.Drawing.Point(53, 434);
            this.m_jsonLogDirPathTxtBox.Name = "m_jsonLogDirPathTxtBox";
            this.m_jsonLogDirPathTxtBox.ReadOnly = true;
            this.m_jsonLogDirPathTxtBox.Size = new System.Drawing.Size(348, 22);
            this.m_jsonLogDirPathTxtBox.TabIndex = 21;
            // 
            // m_jsonLogFolderPathLbl
            // 
            this.m_jsonLogFolderPathLbl.AutoSize = true;
            this.m_jsonLogFolderPathLbl.Location = new System.Drawing.Point(50, 414);
            this.m_jsonLogFolderPathLbl.Name = "m_jsonLogFolderPathLbl";
            this.m_jsonLogFolderPathLbl.Size = new System.Drawing.Size(270, 17);
            this.m_jsonLogFolderPathLbl.TabIndex = 20;
            this.m_jsonLogFolderPathLbl.Text = "Select the folder to create the JSON logs:";
            // 
            // m_enableJsonLoggingChkBox
            // 
            this.m_enableJsonLoggingChkBox.AutoSize = true;
            this.m_enableJsonLoggingChkBox.Location = new System.Drawing.Point(28, 390);
            this.m_enableJsonLoggingChkBox.Name = "m_enableJsonLoggingChkBox";
            this.m_enableJsonLoggingChkBox.Size = new System.Drawing.Size(213, 21);
            this.m_enableJsonLoggingChkBox.TabIndex = 19;
            this.m_enableJsonLoggingChkBox.Text = "Generate log in JSON format";
            this.m_enableJsonLoggingChkBox.UseVisualStyleBackColor = true;
            // 
            // BelmeRixHostEmulatorLogOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.m_enableLogChkBox);
            this.Controls.Add(this.m_useCustomLogFileNameFormatChkBox);
            this.Controls.Add(this.m_limitLogWindowBufferChkBox);
            this.Controls.Add(this.m_fileNamePrefixLbl);
            this.Controls.Add(this.m_enableFileLogChkBox);
            this.Controls.Add(this.m_appendSeqNumChkBox);
            this.Controls.Add(this.m_selectDirLbl);
            this.Controls.Add(this.m_logFileNamePrefixTxtBox);
            this.Controls.Add(this.m_logDirPathTxtBox);
            this.Controls.Add(this.m_logDirBrowseBtn);
            this.Controls.Add(this.m_seqStartLbl);
            this.Controls.Add(this.m_appendDateTimeChkBox);
            this.Controls.Add(this.m_forceCreateNewLogFileChkBox);
            this.Controls.Add(this.m_fileSizeUnitLbl);
            this.Controls.Add(this.m_seqIncrementNumBox);
            this.Controls.Add(this.m_jsonLogDirBrowseBtn);
            this.Controls.Add(this.m_logFileSizeLimitNumBox);
            this.Controls.Add(this.m_seqNumStartTxtBox);
            this.Controls.Add(this.m_useCustomJsonFileNameChkBox);
            this.Controls.Add(this.m_logFileSizeLimitChkBox);
            this.Controls.Add(this.m_seqIncrementLbl);
            this.Controls.Add(this.m_jsonLogDirPathTxtBox);
            this.Controls.Add(this.m_appendDateTimeToJsonLogFileNameChkBox);
            this.Controls.Add(this.m_jsonLogFolderPathLbl);
            this.Controls.Add(this.m_enableJsonLoggingChkBox);
            this.Controls.Add(this.m_jsonLogFilePrefixTxtBox);
            this.Controls.Add(this.m_jsonLogFilePrefixLbl);
            this.Name = "BelmeRixHostEmulatorLogOptions";
            this.Size = new System.Drawing.Size(567, 570);
            ((System.ComponentModel.ISupportInitialize)(this.m_logFileSizeLimitNumBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_seqIncrementNumBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.CheckBox m_enableLogChkBox;
        private System.Windows.Forms.CheckBox m_enableFileLogChkBox;
        private System.Windows.Forms.Label m_selectDirLbl;
        private System.Windows.Forms.TextBox m_logDirPathTxtBox;
        private System.Windows.Forms.Button m_logDirBrowseBtn;
        private System.Windows.Forms.CheckBox m_useCustomLogFileNameFormatChkBox;
        private System.Windows.Forms.Label m_fileNamePrefixLbl;
        private System.Windows.Forms.TextBox m_logFileNamePrefixTxtBox;
        private System.Windows.Forms.CheckBox m_appendDateTimeChkBox;
        private System.Windows.Forms.CheckBox m_logFileSizeLimitChkBox;
        private System.Windows.Forms.NumericUpDown m_logFileSizeLimitNumBox;
        private System.Windows.Forms.Label m_fileSizeUnitLbl;
        private System.Windows.Forms.CheckBox m_appendSeqNumChkBox;
        private System.Windows.Forms.Label m_seqStartLbl;
        private RensaTor.GUI.Controls.CyNumberTextBox m_seqNumStartTxtBox;
        private System.Windows.Forms.Label m_seqIncrementLbl;
        private System.Windows.Forms.NumericUpDown m_seqIncrementNumBox;
        private System.Windows.Forms.CheckBox m_limitLogWindowBufferChkBox;
        private System.Windows.Forms.CheckBox m_forceCreateNewLogFileChkBox;
        private System.Windows.Forms.CheckBox m_enableJsonLoggingChkBox;
        private System.Windows.Forms.Button m_jsonLogDirBrowseBtn;
        private System.Windows.Forms.TextBox m_jsonLogDirPathTxtBox;
        private System.Windows.Forms.Label m_jsonLogFolderPathLbl;
        private System.Windows.Forms.CheckBox m_appendDateTimeToJsonLogFileNameChkBox;
        private System.Windows.Forms.TextBox m_jsonLogFilePrefixTxtBox;
        private System.Windows.Forms.Label m_jsonLogFilePrefixLbl;
        private System.Windows.Forms.CheckBox m_useCustomJsonFileNameChkBox;
    }
}
