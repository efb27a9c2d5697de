namespace DellGPS
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ComboBox CBBManagementPort;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox TBOutput;
        private System.Windows.Forms.NotifyIcon NIDellGPS;
        private System.Windows.Forms.ContextMenuStrip CMSDellGPS;
        private System.Windows.Forms.ToolStripMenuItem TSMIDellGPS;
        private System.Windows.Forms.ToolStripMenuItem TSMIGPSEnabled;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.Button ButtEnableGPS;
        private System.Windows.Forms.Button ButtExit;
        private System.Windows.Forms.CheckBox CBStartMinimized;
        private System.Windows.Forms.CheckBox CBStartEnabled;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox CBBGPSPort;
        private System.Windows.Forms.CheckBox CBShowNMEAOutput;
        private System.Windows.Forms.Button ButtClearOutput;
        private System.Windows.Forms.ToolStripMenuItem TSMIExit;

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.CBBManagementPort = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.TBOutput = new System.Windows.Forms.TextBox();
            this.NIDellGPS = new System.Windows.Forms.NotifyIcon(this.components);
            this.CMSDellGPS = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.TSMIDellGPS = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.TSMIGPSEnabled = new System.Windows.Forms.ToolStripMenuItem();
            this.TSMIExit = new System.Windows.Forms.ToolStripMenuItem();
            this.ButtEnableGPS = new System.Windows.Forms.Button();
            this.ButtExit = new System.Windows.Forms.Button();
            this.CBStartMinimized = new System.Windows.Forms.CheckBox();
            this.CBStartEnabled = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.CBBGPSPort = new System.Windows.Forms.ComboBox();
            this.CBShowNMEAOutput = new System.Windows.Forms.CheckBox();
            this.ButtClearOutput = new System.Windows.Forms.Button();
            this.CMSDellGPS.SuspendLayout();
            this.SuspendLayout();
            // 
            // CBBManagementPort
            // 
            this.CBBManagementPort.FormattingEnabled = true;
            this.CBBManagementPort.Location = new System.Drawing.Point(140, 12);
            this.CBBManagementPort.Name = "CBBManagementPort";
            this.CBBManagementPort.Size = new System.Drawing.Size(92, 24);
            this.CBBManagementPort.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(123, 17);
            this.label1.TabIndex = 2;
            this.label1.Text = "Management port:";
            // 
            // TBOutput
            // 
            this.TBOutput.Location = new System.Drawing.Point(13, 73);
            this.TBOutput.Multiline = true;
            this.TBOutput.Name = "TBOutput";
            this.TBOutput.ReadOnly = true;
            this.TBOutput.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.TBOutput.Size = new System.Drawing.Size(408, 176);
            this.TBOutput.TabIndex = 3;
            // 
            // NIDellGPS
            // 
            this.NIDellGPS.ContextMenuStrip = this.CMSDellGPS;
            this.NIDellGPS.Text = "Dell GPS";
            this.NIDellGPS.Visible = true;
            this.NIDellGPS.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.NIDellGPS_MouseDoubleClick);
            // 
            // CMSDellGPS
            // 
            this.CMSDellGPS.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.TSMIDellGPS,
            this.toolStripSeparator1,
            this.TSMIGPSEnabled,
            this.TSMIExit});
            this.CMSDellGPS.Name = "CMSDellGPS";
            this.CMSDellGPS.Size = new System.Drawing.Size(163, 82);
            // 
            // TSMIDellGPS
            // 
            this.TSMIDellGPS.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.TSMIDellGPS.Name = "TSMIDellGPS";
            this.TSMIDellGPS.Size = new System.Drawing.Size(162, 24);
            this.TSMIDellGPS.Text = "Dell GPS";
            this.TSMIDellGPS.Click += new System.EventHandler(this.TSMIDellGPS_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(159, 6);
            // 
            // TSMIGPSEnabled
            // 
            this.TSMIGPSEnabled.Name = "TSMIGPSEnabled";
            this.TSMIGPSEnabled.Size = new System.Drawing.Size(162, 24);
            this.TSMIGPSEnabled.Text = "GPS Enabled";
            this.TSMIGPSEnabled.Click += new System.EventHandler(this.TSMIGPSEnabled_Click);
            // 
            // TSMIExit
            // 
            this.TSMIExit.Name = "TSMIExit";
            this.TSMIExit.Size = new System.Drawing.Size(162, 24);
            this.TSMIExit.Text = "Exit";
            this.TSMIExit.Click += new System.EventHandler(this.ButtExit_Click);
            // 
            // ButtEnableGPS
            // 
            this.ButtEnableGPS.Location = new System.Drawing.Point(15, 255);
            this.ButtEnableGPS.Name = "ButtEnableGPS";
            this.ButtEnableGPS.Size = new System.Drawing.Size(120, 33);
            this.ButtEnableGPS.TabIndex = 4;
            this.ButtEnableGPS.Text = "Enable GPS";
            this.ButtEnableGPS.UseVisualStyleBackColor = true;
            this.ButtEnableGPS.Click += new System.EventHandler(this.ButtEnableGPS_Click);
            // 
            // ButtExit
            // 
            this.ButtExit.Location = new System.Drawing.Point(301, 255);
            this.ButtExit.Name = "ButtExit";
            this.ButtExit.Size = new System.Drawing.Size(120, 33);
            this.ButtExit.TabIndex = 5;
            this.ButtExit.Text = "Exit";
            this.ButtExit.UseVisualStyleBackColor = true;
            this.ButtExit.Click += new System.EventHandler(this.ButtExit_Click);
            // 
            // CBStartMinimized
            // 
            this.CBStartMinimized.AutoSize = true;
            this.CBStartMinimized.Location = new System.Drawing.Point(13, 46);
            this.CBStartMinimized.Name = "CBStartMinimized";
            this.CBStartMinimized.Size = new System.Drawing.Size(126, 21);
            this.CBStartMinimized.TabIndex = 6;
            this.CBStartMinimized.Text = "Start minimized";
            this.CBStartMinimized.UseVisualStyleBackColor = true;
            // 
            // CBStartEnabled
            // 
            this.CBStartEnabled.AutoSize = true;
            this.CBStartEnabled.Location = new System.Drawing.Point(146, 46);
            this.CBStartEnabled.Name = "CBStartEnabled";
            this.CBStartEnabled.Size = new System.Drawing.Size(115, 21);
            this.CBStartEnabled.TabIndex = 7;
            this.CBStartEnabled.Text = "Start enabled";
            this.CBStartEnabled.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(253, 15);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(70, 17);
            this.label2.TabIndex = 9;
            this.label2.Text = "GPS port:";
            // 
            // CBBGPSPort
            // 
            this.CBBGPSPort.FormattingEnabled = true;
            this.CBBGPSPort.Location = new System.Drawing.Point(329, 12);
            this.CBBGPSPort.Name = "CBBGPSPort";
            this.CBBGPSPort.Size = new System.Drawing.Size(92, 24);
            this.CBBGPSPort.TabIndex = 8;
            this.CBBGPSPort.SelectedIndexChanged += new System.EventHandler(this.CBBGPSPort_SelectedIndexChanged);
            // 
            // CBShowNMEAOutput
            // 
            this.CBShowNMEAOutput.AutoSize = true;
            this.CBShowNMEAOutput.Location = new System.Drawing.Point(267, 46);
            this.CBShowNMEAOutput.Name = "CBShowNMEAOutput";
            this.CBShowNMEAOutput.Size = new System.Drawing.Size(154, 21);
            this.CBShowNMEAOutput.TabIndex = 10;
            this.CBShowNMEAOutput.Text = "Show NMEA Output";
            this.CBShowNMEAOutput.UseVisualStyleBackColor = true;
            this.CBShowNMEAOutput.CheckedChanged += new System.EventHandler(this.CBShowNMEAOutput_CheckedChanged);
            // 
            // ButtClearOutput
            // 
            this.ButtClearOutput.Location = new System.Drawing.Point(157, 255);
            this.ButtClearOutput.Name = "ButtClearOutput";
            this.ButtClearOutput.Size = new System.Drawing.Size(120, 33);
            this.ButtClearOutput.TabIndex = 11;
            this.ButtClearOutput.Text = "Clear Output";
            this.ButtClearOutput.UseVisualStyleBackColor = true;
            this.ButtClearOutput.Click += new System.EventHandler(this.ButtClearOutput_Click);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(434, 300);
            this.Controls.Add(this.CBShowNMEAOutput);
            this.Controls.Add(this.ButtClearOutput);
            this.Controls.Add(this.CBStartEnabled);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.CBStartMinimized);
            this.Controls.Add(this.TBOutput);
            this.Controls.Add(this.CBBGPSPort);
            this.Controls.Add(this.ButtEnableGPS);
            this.Controls.Add(this.ButtExit);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.CBBManagementPort);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Dell GPS by quaverex";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.CMSDellGPS.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
