using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace DellGPS.Tests
{
    /// <summary>
    /// Drives MainForm as Program.Main makes it, against the modem's stand-in (stubs/modem.py),
    /// which each test starts anew. Needs root (for the links in /dev), a display and
    /// stubs/ptyshim.so preloaded; the README's test command gives all three.
    /// </summary>
    public class MainFormTests : IDisposable
    {
        private const string ManagementLink = "/dev/ttyACM8";
        private const string GpsLink = "/dev/ttyACM9";
        private readonly List<string> received = new List<string>();
        private readonly Process modem;
        private MainForm form;
        /// <summary>
        /// Counts handler calls made by WhileDataReceived's worker; a test waits for it to pass
        /// zero to know that arrived text was handled.
        /// </summary>
        private int raised;

        public MainFormTests()
        {
            // Passing false means no error when the key is absent, so every test starts from
            // default settings and the exit test sees only what it saved.
            Registry.CurrentUser.DeleteSubKeyTree(@"Software\Dell GPS", false);
            File.Delete(ManagementLink);
            File.Delete(GpsLink);
            // The -u flag unbuffers Python's output, so each command line reaches
            // OutputDataReceived as soon as it is printed.
            this.modem = Process.Start(new ProcessStartInfo("python3", $"-u modem.py {ManagementLink} {GpsLink}")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            });
            // A null Data marks the end of the stream and is not recorded.
            this.modem.OutputDataReceived += (sender, e) => { if (e.Data != null) lock (this.received) this.received.Add(e.Data); };
            this.modem.BeginOutputReadLine();
            WaitFor(() => File.Exists(ManagementLink) && File.Exists(GpsLink));
            this.form = new MainForm();
            this.form.Show();
            // Commands are sent on this port, and the exit test expects this choice to come back
            // after a restart.
            this.Control<ComboBox>("CBBManagementPort").SelectedItem = ManagementLink;
        }

        public void Dispose()
        {
            this.form.Dispose();
            Process.Start("kill", this.modem.Id.ToString()).WaitForExit();
            this.modem.WaitForExit();
        }

        [Fact]
        public void StartShowsTitleIconAndThePortLists()
        {
            // Sorted because both lists are expected to match the port names in sorted order.
            string[] ports = SerialPort.GetPortNames();
            Array.Sort(ports);
            Assert.Equal("Dell GPS by quaverex", this.form.Text);
            Assert.NotNull(this.Field<NotifyIcon>("NIDellGPS").Icon);
            // The tray icon must be the very object used as the form's icon.
            Assert.Same(this.form.Icon, this.Field<NotifyIcon>("NIDellGPS").Icon);
            Assert.Contains(GpsLink, ports);
            Assert.Equal(ports, this.Control<ComboBox>("CBBManagementPort").Items.Cast<string>());
            Assert.Equal(ports, this.Control<ComboBox>("CBBGPSPort").Items.Cast<string>());
        }

        [Fact]
        public void EnableSendsTheSequenceRepeatSendsNothingAndDisableSendsTheOffCommand()
        {
            Button button = this.Control<Button>("ButtEnableGPS");
            ToolStripMenuItem trayItem = this.Field<ToolStripMenuItem>("TSMIGPSEnabled");
            button.PerformClick();
            // After three lines arrive, the exact comparison proves both their order and that
            // nothing else was sent.
            WaitFor(() => this.Received().Length >= 3);
            Assert.Equal(new[] { "AT+CFUN=1", "AT*E2GPSCTL=0", "AT*E2GPSCTL=1,1,1" }, this.Received());
            Assert.Equal("Disable GPS", button.Text);
            Assert.True(trayItem.Checked);

            // GPS is already on, so a fourth line before the tray click would break the four-line
            // list checked below.
            this.Call("DoGPS", true);
            trayItem.PerformClick();
            WaitFor(() => this.Received().Length >= 4);
            Assert.Equal(new[] { "AT+CFUN=1", "AT*E2GPSCTL=0", "AT*E2GPSCTL=1,1,1", "AT*E2GPSCTL=0" }, this.Received());
            Assert.Equal("Enable GPS", button.Text);
            Assert.False(trayItem.Checked);
        }

        [Fact]
        public void ModemRepliesAreAppendedToTheOutput()
        {
            // The worker passes the modem's replies to the handler while the click sends the
            // enable sequence.
            this.WhileDataReceived("managementPort", "managementPort_DataReceived", () => this.Control<Button>("ButtEnableGPS").PerformClick());
            string output = this.Control<TextBox>("TBOutput").Text;
            Assert.Contains("AT+CFUN=1\r\r\nOK\r\n", output);
            Assert.Contains("AT*E2GPSCTL=1,1,1\r\r\nOK\r\n", output);

            // A reply that arrives as DoGPS closes the port is not read from the closed port.
            this.Call("managementPort_DataReceived", this.Field<SerialPort>("managementPort"), null);
        }

        [Fact]
        public void NmeaIsDroppedWhileOffShownWhileOnAndFollowsTheChosenPort()
        {
            TextBox output = this.Control<TextBox>("TBOutput");
            // Choosing a GPS port while NMEA display is on opens gpsPort at once.
            this.Control<ComboBox>("CBBGPSPort").SelectedItem = GpsLink;
            this.Control<CheckBox>("CBShowNMEAOutput").Checked = true;
            SerialPort gpsPort = this.Field<SerialPort>("gpsPort");
            Assert.True(gpsPort.IsOpen);

            // Another program switches the modem's GPS on: its text is dropped, not kept for later.
            using (SerialPort other = new SerialPort(ManagementLink))
            {
                other.Open();
                other.Write("AT*E2GPSCTL=1,1,1\r");
                WaitFor(() => this.Received().Length == 1);
            }
            this.WhileDataReceived("gpsPort", "gpsPort_DataReceived", () => WaitFor(() => this.raised > 0));
            // Text that arrived while GPS was off is neither shown nor left in the port buffer.
            Assert.Equal(string.Empty, output.Text);
            Assert.Equal(0, gpsPort.BytesToRead);

            this.Control<Button>("ButtEnableGPS").PerformClick();
            this.WhileDataReceived("gpsPort", "gpsPort_DataReceived", () => WaitFor(() => output.Text.Contains("$GPGGA,")));
            Assert.StartsWith("$GPGGA,", output.Text);

            // Text arrives as the port closes: Close waits for the handler, so it must not wait for this thread.
            WaitFor(() => gpsPort.BytesToRead > 0);
            // The handler runs on its own thread, as the runtime would, so the UI thread can close
            // the port during its call.
            Thread eventThread = new Thread(() => this.Call("gpsPort_DataReceived", gpsPort, null)) { IsBackground = true };
            eventThread.Start();
            // This waits up to five seconds for the handler to take the bytes, so the port switch
            // below happens while the call is still in progress.
            SpinWait.SpinUntil(() => gpsPort.BytesToRead == 0 || !eventThread.IsAlive, 5000);
            // Switching the port closes the old object and puts a new one, opened on the
            // management link, in its place.
            this.Control<ComboBox>("CBBGPSPort").SelectedItem = ManagementLink;
            SerialPort reopened = this.Field<SerialPort>("gpsPort");
            Assert.False(gpsPort.IsOpen);
            Assert.True(reopened.IsOpen);
            Assert.Equal(ManagementLink, reopened.PortName);
            // The handler must finish within three seconds even though its port was closed under
            // it.
            Assert.True(eventThread.Join(3000), "the handler waits for the UI thread");

            this.Control<CheckBox>("CBShowNMEAOutput").Checked = false;
            Assert.False(reopened.IsOpen);
            // A handler call on the closed port must not throw; reflection would surface the
            // exception and fail the test.
            this.Call("gpsPort_DataReceived", reopened, null);
        }

        [Fact]
        public void ClearOutputEmptiesTheOutput()
        {
            // Fills the output box so that Clear has something to empty.
            this.Call("SetOutput", "OK\r\n");
            this.Control<Button>("ButtClearOutput").PerformClick();
            Assert.Equal(string.Empty, this.Control<TextBox>("TBOutput").Text);
        }

        [Fact]
        public void ExitSavesTheSettingsAndTheNextStartRestoresThem()
        {
            this.Control<ComboBox>("CBBGPSPort").SelectedItem = GpsLink;
            this.Control<CheckBox>("CBStartEnabled").Checked = true;
            this.Control<CheckBox>("CBStartMinimized").Checked = true;
            this.Control<CheckBox>("CBShowNMEAOutput").Checked = true;
            SerialPort gpsPort = this.Field<SerialPort>("gpsPort");
            bool trayIconDisposed = false;
            // The tray icon has no disposed flag, so its Disposed event records that exiting
            // released it.
            this.Field<NotifyIcon>("NIDellGPS").Disposed += (sender, e) => trayIconDisposed = true;
            this.Control<Button>("ButtExit").PerformClick();
            Assert.False(gpsPort.IsOpen);
            Assert.True(trayIconDisposed);
            this.form.Dispose();

            // The new form reads the saved settings while it is built, before it is shown.
            this.form = new MainForm();
            Assert.Equal(ManagementLink, this.Control<ComboBox>("CBBManagementPort").SelectedItem);
            Assert.Equal(GpsLink, this.Control<ComboBox>("CBBGPSPort").SelectedItem);
            Assert.True(this.Control<CheckBox>("CBStartEnabled").Checked);
            Assert.True(this.Control<CheckBox>("CBStartMinimized").Checked);
            Assert.True(this.Field<SerialPort>("gpsPort").IsOpen);
            Assert.Equal(FormWindowState.Minimized, this.form.WindowState);
            // The port opens and the window starts minimized during construction, but no command
            // is sent before Show.
            Assert.Empty(this.Received());

            this.form.Show();
            // Showing the form runs the enable sequence because the start-enabled setting was
            // saved.
            WaitFor(() => this.Received().Length >= 3);
            Assert.Equal("Disable GPS", this.Control<Button>("ButtEnableGPS").Text);
        }

        [Fact]
        public void ClosingHidesTheWindowAndTheFirstTrayItemShowsIt()
        {
            // Closing is turned into hiding: the form stays undisposed and can be shown again.
            this.form.Close();
            Assert.False(this.form.Visible);
            Assert.False(this.form.IsDisposed);
            this.Field<ToolStripMenuItem>("TSMIDellGPS").PerformClick();
            Assert.True(this.form.Visible);
            Assert.Equal(FormWindowState.Normal, this.form.WindowState);
        }

        private static void WaitFor(Func<bool> condition)
        {
            // After ten seconds the Assert fails the test with "timed out".
            DateTime deadline = DateTime.Now.AddSeconds(10);
            while (!condition())
            {
                Assert.True(DateTime.Now < deadline, "timed out");
                // Pumps queued UI work, such as calls that the handlers post to this thread, which
                // the awaited conditions may depend on.
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Mono never raises DataReceived, so while <paramref name="ui"/> runs on this thread a
        /// worker does what the runtime would: it calls the form's handler whenever the port holds
        /// bytes.
        /// </summary>
        private void WhileDataReceived(string portField, string handler, Action ui)
        {
            // Set by the test thread and read by the worker loop to stop it.
            bool done = false;
            Thread worker = new Thread(() =>
            {
                while (!done)
                {
                    // Read anew on every pass because the form can replace the port object.
                    SerialPort port = this.Field<SerialPort>(portField);
                    try
                    {
                        if (port != null && port.IsOpen && port.BytesToRead > 0)
                        {
                            this.Call(handler, port, null);
                            this.raised++;
                        }
                    }
                    catch (InvalidOperationException)
                    {
                        // The port was closed between IsOpen and BytesToRead.
                    }
                    Thread.Sleep(5);
                }
            });
            worker.Start();
            try
            {
                ui();
            }
            finally
            {
                done = true;
                // The worker must stop before ui's effects are checked, and DoEvents then runs
                // whatever its last handler call queued.
                WaitFor(() => !worker.IsAlive);
                Application.DoEvents();
            }
        }

        private string[] Received()
        {
            lock (this.received)
            {
                return this.received.ToArray();
            }
        }

        /// <summary>
        /// Searches only the form's direct children, and indexing fails when no control has that
        /// name.
        /// </summary>
        private T Control<T>(string name) where T : Control => (T)this.form.Controls.Find(name, false)[0];

        /// <summary>
        /// Reads a private instance field by name; a missing name makes GetField return null and
        /// the call throw.
        /// </summary>
        private T Field<T>(string name) => (T)typeof(MainForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this.form);

        /// <summary>
        /// Any exception the method throws comes back wrapped in a TargetInvocationException and
        /// fails the test.
        /// </summary>
        private void Call(string method, params object[] arguments) => typeof(MainForm).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(this.form, arguments);
    }
}
