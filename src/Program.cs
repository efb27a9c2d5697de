/*
 * Runs the WinForms message loop on an STA thread with MainForm as the main form.
 */
using System;
using System.Windows.Forms;

namespace DellGPS
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new MainForm());
        }
    }
}
