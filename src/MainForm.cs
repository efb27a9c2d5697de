/*
 * Switches a modem's GPS on and off by sending AT commands over a management serial port, from a
 * form that can sit in the tray, and can echo NMEA text from a second serial port into the output
 * box. Each enable or disable opens the management port, sends commands through IssueCommand, then
 * closes it again. The GPS port instead stays open while "Show NMEA Output" is checked. Text from
 * both ports reaches the output box through SetOutput on the UI thread. Port choices and the three
 * checkboxes are read from HKCU\Software\Dell GPS in the constructor and written back only by
 * Exit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

namespace DellGPS
{
    /// <summary>
    /// Signature used with BeginInvoke to hand received serial text to SetOutput on the UI thread.
    /// </summary>
    public delegate void SetOutputDelegate(string output);

    public partial class MainForm : Form
    {
        /// <summary>
        /// True once this app has switched the GPS on. It starts false whatever state the modem is
        /// in. DoGPS flips it, and gpsPort_DataReceived drops NMEA text while it is false.
        /// </summary>
        private bool enabled;
        /// <summary>
        /// Never changed here, so SetOutput scrolls to the end after every append.
        /// </summary>
        private bool autoScroll = true;
        /// <summary>
        /// Each DoGPS call creates and opens a new port here, then closes it in its finally block.
        /// </summary>
        private SerialPort managementPort;
        /// <summary>
        /// Stays open from ShowGPS(true) until ShowGPS(false).
        /// </summary>
        private SerialPort gpsPort;

        public MainForm()
        {
            this.InitializeComponent();
            
            // The embedded icon is loaded as a bitmap and turned into an Icon through an HICON, so
            // one Icon serves both the window and the tray.
            Stream resourceStream = Assembly.GetAssembly(this.GetType()).GetManifestResourceStream("DellGPS.app.ico");
            Bitmap appIcon = new Bitmap(resourceStream, true);
            Icon icon = Icon.FromHandle(appIcon.GetHicon());
            this.Icon = icon;
            this.NIDellGPS.Icon = icon;

            // Each combo box gets its own array copy. Two controls bound to the same list would
            // share one CurrencyManager, so picking a port in one box would move the other.
            List<string> serialPorts = new List<string>();
            foreach (string serialport in SerialPort.GetPortNames())
            {
                serialPorts.Add(serialport);
            }
            serialPorts.Sort();
            this.CBBManagementPort.DataSource = serialPorts.ToArray();
            this.CBBGPSPort.DataSource = serialPorts.ToArray();

            if (serialPorts.Contains("COM4"))
            {
                this.CBBManagementPort.SelectedItem = "COM4";
            }
            if (serialPorts.Contains("COM5"))
            {
                this.CBBGPSPort.SelectedItem = "COM5";
            }

            // CreateSubKey opens the key, or creates it if missing. A stored port name overrides
            // the defaults above. With nothing stored, COM4 or COM5 is used if present, otherwise
            // null.
            this.CBBManagementPort.SelectedItem = Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Dell GPS").GetValue("ManPort", (serialPorts.Contains("COM4") ? "COM4" : null));
            this.CBBGPSPort.SelectedItem = Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Dell GPS").GetValue("GPSPort", (serialPorts.Contains("COM5") ? "COM5" : null));
            // The stored DWORD 0 gives false; any other number gives true.
            CBStartEnabled.Checked = Convert.ToBoolean(Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Dell GPS").GetValue("StartEnabled", false));
            CBStartMinimized.Checked = Convert.ToBoolean(Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Dell GPS").GetValue("StartMinimized", false));
            // Setting this to true fires CBShowNMEAOutput_CheckedChanged, so the GPS port is
            // opened during construction.
            CBShowNMEAOutput.Checked = Convert.ToBoolean(Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Dell GPS").GetValue("ShowNMEA", false));

            // The minimized state is set before Application.Run shows the form, and the form hides
            // once it has been shown, so the app starts in the tray.
            if (this.CBStartMinimized.Checked)
            {
                this.WindowState = FormWindowState.Minimized;
                this.Shown += (sender, e) => this.Hide();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A null enable toggles, true only switches on and false only switches off. For example,
        /// with enabled already true, DoGPS(true) sends nothing but still opens and closes the
        /// port.
        /// </summary>
        private void DoGPS(bool? enable)
        {
            try
            {
                // Both triggers stay disabled while commands are sent, because IssueCommand pumps
                // messages and a second click could re-enter DoGPS.
                this.TSMIGPSEnabled.Enabled = false;
                this.ButtEnableGPS.Enabled = false;
                this.managementPort = new SerialPort((string)this.CBBManagementPort.SelectedItem);
                this.managementPort.DataReceived += new SerialDataReceivedEventHandler(this.managementPort_DataReceived);
                // WriteLine ends each AT command with a carriage return.
                this.managementPort.NewLine = "\r";
                this.managementPort.Open();
                
                if (!enabled && (!enable.HasValue || enable.Value))
                {
                    // The modem is first set to full functionality. The GPS is then switched off
                    // with the same command the disable branch uses, and switched on again.
                    this.IssueCommand("AT+CFUN=1");
                    this.IssueCommand("AT*E2GPSCTL=0");
                    this.IssueCommand("AT*E2GPSCTL=1,1,1");
                    this.enabled = true;
                    this.TSMIGPSEnabled.Checked = true;
                    this.ButtEnableGPS.Text = "Disable GPS";
                }
                else if (enabled && (!enable.HasValue || !enable.Value))
                {
                    this.IssueCommand("AT*E2GPSCTL=0");
                    this.enabled = false;
                    this.TSMIGPSEnabled.Checked = false;
                    this.ButtEnableGPS.Text = "Enable GPS";
                }
            }
            catch (Exception ex)
            {
                // If a step throws, for example because the port is missing or in use, enabled and
                // the button text keep their old values.
                MessageBox.Show(ex.Message);
            }
            finally
            {
                // The handler is unhooked and the port closed on success and failure alike, so the
                // next call can open the port again.
                if (this.managementPort != null)
                {
                    this.managementPort.DataReceived -= new SerialDataReceivedEventHandler(this.managementPort_DataReceived);
                    this.managementPort.Close();
                }
                this.TSMIGPSEnabled.Enabled = true;
                this.ButtEnableGPS.Enabled = true;
            }
        }

        /// <summary>
        /// Each true call opens a new SerialPort on the selected port. A false call closes the
        /// current port and leaves the closed object in gpsPort.
        /// </summary>
        private void ShowGPS(bool enable)
        {
            try
            {
                if (enable)
                {
                    this.gpsPort = new SerialPort((string)this.CBBGPSPort.SelectedItem);
                    this.gpsPort.DataReceived += new SerialDataReceivedEventHandler(this.gpsPort_DataReceived);
                    this.gpsPort.NewLine = "\r";
                    this.gpsPort.Open();
                }
                else if (this.gpsPort != null)
                {
                    this.gpsPort.DataReceived -= new SerialDataReceivedEventHandler(this.gpsPort_DataReceived);
                    this.gpsPort.Close();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Runs only on the UI thread, called through BeginInvoke. It appends raw chunks, which may
        /// be partial lines.
        /// </summary>
        private void SetOutput(string output)
        {
            this.TBOutput.Text += output;
            if (this.autoScroll)
            {
                // The caret moves to the end of the text before scrolling, so the newest text
                // comes into view.
                this.TBOutput.Select(this.TBOutput.Text.Length, 0);
                this.TBOutput.ScrollToCaret();
            }
        }

        private void IssueCommand(string command)
        {
            this.managementPort.WriteLine(command);
            // This loop pumps messages for about 100 ms (10 × 10 ms). Modem replies are marshalled
            // to this thread with BeginInvoke, so they can be shown before the next command or
            // before Close.
            for (int i = 0; i < 10; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        private void ButtEnableGPS_Click(object sender, EventArgs e)
        {
            // A null argument toggles the GPS.
            DoGPS(null);
        }

        private void managementPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // DataReceived fires on a worker thread, so the text goes to the UI thread through
            // BeginInvoke, which does not wait for it: Close on the UI thread waits for this handler.
            string output;
            try
            {
                output = this.managementPort.ReadExisting();
            }
            catch (InvalidOperationException)
            {
                // The port was closed as the reply arrived.
                return;
            }
            this.BeginInvoke(new SetOutputDelegate(this.SetOutput), output);
        }

        private void gpsPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
        {
            // NMEA text is read and dropped while this app has not switched the GPS on.
            string output;
            try
            {
                output = this.gpsPort.ReadExisting();
            }
            catch (InvalidOperationException)
            {
                // The port was closed as the text arrived.
                return;
            }
            if (!this.enabled)
            {
                return;
            }
            this.BeginInvoke(new SetOutputDelegate(this.SetOutput), output);
        }

        private void NIDellGPS_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Show comes before restoring the window state, so a form started minimized and hidden
            // comes back at normal size.
            this.Show();
            this.WindowState = FormWindowState.Normal;
        }

        private void TSMIDellGPS_Click(object sender, EventArgs e)
        {
            this.Show();
            this.WindowState = FormWindowState.Normal;
        }

        private void TSMIGPSEnabled_Click(object sender, EventArgs e)
        {
            // A null argument toggles the GPS, the same as the button.
            DoGPS(null);
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Load runs when Application.Run first shows the form, after the constructor has
            // loaded StartEnabled. Passing true can only switch the GPS on.
            if (this.CBStartEnabled.Checked)
            {
                DoGPS(true);
            }
        }

        private void ButtExit_Click(object sender, EventArgs e)
        {
            // Only the NMEA port is closed. The GPS keeps whatever state it has.
            this.ShowGPS(false);
            // SelectedValue is the selected string, because the combo boxes set no ValueMember.
            // When nothing is selected, an empty string is stored, since SetValue rejects null.
            Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Dell GPS").SetValue("ManPort", this.CBBManagementPort.SelectedValue ?? string.Empty, RegistryValueKind.String);
            Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Dell GPS").SetValue("GPSPort", this.CBBGPSPort.SelectedValue ?? string.Empty, RegistryValueKind.String);
            // Booleans are stored as DWORD 0 or 1.
            Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Dell GPS").SetValue("StartEnabled", Convert.ToInt32(this.CBStartEnabled.Checked), RegistryValueKind.DWord);
            Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Dell GPS").SetValue("StartMinimized", Convert.ToInt32(this.CBStartMinimized.Checked), RegistryValueKind.DWord);
            Registry.CurrentUser.CreateSubKey("Software").CreateSubKey("Dell GPS").SetValue("ShowNMEA", Convert.ToInt32(this.CBShowNMEAOutput.Checked), RegistryValueKind.DWord);
            // Exit is the only path out of the app, because a user close only hides the form. The
            // tray icon is disposed first: left to its finalizer, it can hang Mono's shutdown.
            this.NIDellGPS.Dispose();
            Application.Exit();
        }

        private void ButtClearOutput_Click(object sender, EventArgs e)
        {
            this.TBOutput.Clear();
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Only a close by the user is cancelled and turned into hiding the form;
            // Application.Exit closes it normally.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                this.Hide();
            }
        }

        private void CBShowNMEAOutput_CheckedChanged(object sender, EventArgs e)
        {
            // Checking the box opens the GPS port and unchecking closes it.
            this.ShowGPS(this.CBShowNMEAOutput.Checked);
        }

        private void CBBGPSPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The GPS port is reopened on the newly selected port only while NMEA output is shown.
            if (this.CBShowNMEAOutput.Checked)
            {
                ShowGPS(false);
                ShowGPS(true);
            }
        }
    }
}
