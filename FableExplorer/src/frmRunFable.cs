/*
 * Starts Fable.exe in frmMain.FableDir when the form is first shown, and closes the form once that
 * process exits.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace FableExplorer
{
    /// <summary>
    /// Starts the game from its folder and stays open until it exits.
    /// </summary>
    public partial class frmRunFable : Form
    {
        public frmRunFable()
        {
            InitializeComponent();
        }

        private void frmRunFable_Shown(object sender, EventArgs e)
        {
            // FableDir is joined by plain concatenation, so it has to end with a separator.
            ProcessStartInfo start = new ProcessStartInfo(frmMain.FableDir + "Fable.exe");
            start.WorkingDirectory = frmMain.FableDir;
            start.UseShellExecute = false;
            Process fable = new Process();
            fable.StartInfo = start;
            // Without this, Process never raises Exited.
            fable.EnableRaisingEvents = true;
            fable.Exited += new EventHandler(fable_Exited);
            fable.Start();
        }

        private void fable_Exited(object sender, EventArgs e)
        {
            // Exited can run off the UI thread, so Close is queued onto the form's thread.
            BeginInvoke(new MethodInvoker(Close));
        }
    }
}
