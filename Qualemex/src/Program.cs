using System;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using Qualemex.ErrorsHandling;
using TelraRen;
using TelraRen.Lang;

namespace Qualemex 
{
    /// <summary>
    /// Entry point. "-showPref" runs only the preferences form; otherwise one tray instance runs,
    /// with unhandled UI-thread exceptions sent to the report dialog.
    /// </summary>
    static class Program
    {
        private static PreferencesForm pf;
        /// <summary>
        /// Kept in a static field so the named mutex stays referenced for the whole process and
        /// later launches still find it.
        /// </summary>
        private static Mutex mutex;

        [STAThread]
        static void Main(string[] args)
        {
            LocalizationEngine.SetComponentName("clipper");

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            bool showPref = false;
            foreach (string value in args)
            {
                if (value == "-showPref")
                {
                    showPref = true;
                    break;
                }
            }
            if (showPref)
            {
                try
                {
                    pf = new PreferencesForm(true);
                    pf.FormClosing += new FormClosingEventHandler(disposePref);
                    Application.Run(pf);
                }
                catch (Exception e)
                {
                    MessageBox.Show(e.Message);
                }
            }
            else
            {
                // A second launch shows a notice that closes after 3000 ms, then returns without
                // starting anything.
                if (IsRunning())
                {
                    NotificationDialog ntdlg = new NotificationDialog();
                    ntdlg.SetMessageType(NotificationType.OK);
                    ntdlg.Title = "Qualemex";
                    ntdlg.Message = "Qualemex is running already.";
                    ntdlg.TimeOut = 3000;
                    ntdlg.AcceptText = "";

                    Application.Run(ntdlg);
                    return;
                }
                Application.ThreadException += new System.Threading.ThreadExceptionEventHandler(Application_ThreadException);

                Application.Run(new Clipper());
            }
        }

        private static void disposePref(object sender, EventArgs e)
        {
            if (pf != null)
            {
                Process clipp= Process.GetCurrentProcess();
                clipp.Close();
            }
        }

        public static bool IsRunning()
        {
            bool isRunning;
            // createdNew comes back false when a mutex with this name already exists, so the
            // negation means another instance holds it.
            mutex = new Mutex(false, "{58C99D07-219A-4a3a-B42B-6DA5ABC7C61C}", out isRunning);
            return !isRunning;
        }

        private static void Application_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            ReportException(e.Exception);
        }

        private static void ReportException(Exception ex)
        {
            bool retry = false;
            try
            {
                // Failures while reporting are swallowed so the process still reaches Exit.
                retry = (new ExceptionSender(ex).ShowDialog(null) == DialogResult.Retry);
                Clipper.DisposeTrayIcon();
            }
            catch
            {
            }

            // Retry starts a fresh copy of the executable from the startup folder before this
            // process exits.
            if (retry)
            {
                try
                {
                    ProcessStartInfo s = new ProcessStartInfo(System.IO.Path.Combine(Application.StartupPath, "Qualemex.exe"));
                    s.WorkingDirectory = Application.StartupPath;
                    System.Diagnostics.Process.Start(s);
                }
                catch
                {
                }
            }

            System.Environment.Exit(0);
        }
    }
}
