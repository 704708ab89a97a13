/*
 * Reports an exception to the user and optionally to the server. The constructor fills localized
 * texts, puts the exception's type into the message, beeps and brings the window forward. The info
 * link toggles between that message and a read-only box with OS, components, type, message and
 * stack trace. Send runs sendReport on a background worker, which signs in with the stored
 * credentials and uploads the exception; its progress codes drive changeWaitStatus, which updates
 * the spinner, Send button and message. Restart returns Retry as the dialog result, while Close
 * returns Cancel through its designer-set DialogResult.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.VisualStyles;
using Qualemex.ErrorsHandling;
using MiraTix;
using TelraRen;
using TelraRen.Lang;


namespace Qualemex.ErrorsHandling {
    public partial class ExceptionSender : Form {

        /// <summary>
        /// May be null: the message then shows "-" and the info box "No Information".
        /// </summary>
        private Exception exception;
        /// <summary>
        /// True while the details box replaces the message; the link handler and changeWaitStatus
        /// both reset it.
        /// </summary>
        private bool infoShown = false;

        public ExceptionSender(Exception ex) {
            InitializeComponent();

            Preferences.Refresh(false);

            //text configure
            Text = LocalizationEngine.m_ResourceManager.GetString("ExSenderFormText");
            lbInfo.Text = LocalizationEngine.m_ResourceManager.GetString("ExSenderShowInfo");
            btnSkip.Text = LocalizationEngine.m_ResourceManager.GetString("ExSenderBtnSkipText");
            // The localized text is a format string that receives the exception's full type name
            // as its first argument.
            lbMessageToUser.Text = string.Format(LocalizationEngine.m_ResourceManager.GetString("ExSenderLbMessageToUserText"), (ex == null) ? "-" : ex.GetType().ToString());
            btnSend.Text = LocalizationEngine.m_ResourceManager.GetString("ExSenderBtnSendText");
            btnRestart.Text = LocalizationEngine.m_ResourceManager.GetString("ExSenderBtnRestartText");

            exception = ex;

            System.Media.SystemSounds.Beep.Play();
            // Reading Handle creates the window handle if it does not exist yet.
            WinApiManager.SetForegroundWindow(Handle);
        }

        private void lbInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            // Details are rebuilt on each show, since hiding clears the box.
            if (!infoShown) {
                if (exception == null) {
                    tbExceptionInfo.Text = "No Information";
                }
                else {
                    tbExceptionInfo.Text = "OS:                  Windows " + WinApiManager.extractOsVersion() + "\r\n";
                    tbExceptionInfo.Text += "Components:   " + VersionsInfo.GetComponentsVersion() + "\r\n";
                    tbExceptionInfo.Text += "Type:               " + exception.GetType().ToString() + "\r\n";
                    tbExceptionInfo.Text += "Message:        " + exception.Message + "\r\n";
                    tbExceptionInfo.Text += "Stack Trace: " + exception.StackTrace + "\r\n";
                }

                tbExceptionInfo.Visible = true;
                lbMessageToUser.Visible = false;
                lbInfo.Text = LocalizationEngine.m_ResourceManager.GetString("ExSenderHideInfo");
                infoShown = true;
            }
            else {
                tbExceptionInfo.Text = "";
                tbExceptionInfo.Visible = false;
                lbMessageToUser.Visible = true;
                lbInfo.Text = LocalizationEngine.m_ResourceManager.GetString("ExSenderShowInfo");
                infoShown = false;
            }
            btnSend.Focus();
        }

        /// <summary>
        /// Closing comes from the button's Cancel DialogResult, not from this handler.
        /// </summary>
        private void btnSkip_Click(object sender, EventArgs e) {
        }

        private void btnSend_Click(object sender, EventArgs e) {
            // ProgressChanged is raised on the thread that started the worker, so changeWaitStatus
            // may touch controls while sendReport may not.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += new DoWorkEventHandler(sendReport);
            bw.WorkerReportsProgress = true;
            bw.ProgressChanged += new ProgressChangedEventHandler(changeWaitStatus);
            bw.RunWorkerAsync();
        }

        private void changeWaitStatus(object sender, ProgressChangedEventArgs e) {
            // 1 marks the start of sending, 2 a sent report and 0 one that was not sent: then the
            // error is shown and Send is enabled again.
            if (e.ProgressPercentage == 1) {
                pbProgress.Visible = true;
                btnSend.Enabled = false;
                // Pumps pending messages so the spinner and disabled button are painted right
                // away.
                Application.DoEvents();
            }
            else {
                pbProgress.Visible = false;
                // After a sent report Send stays disabled.
                btnSend.Enabled = e.ProgressPercentage == 0;
                // On failure UserState holds the server's message or the caught exception's
                // message, shown after the localized word for error.
                lbMessageToUser.Text = e.ProgressPercentage == 2 ? LocalizationEngine.m_ResourceManager.GetString("ExSenderUserMessageSent")
                    : LocalizationEngine.m_ResourceManager.GetString("Error") + ": " + e.UserState;
                // The details box is hidden so the result message is visible.
                if (infoShown) {
                    tbExceptionInfo.Text = "";
                    tbExceptionInfo.Visible = false;
                    lbMessageToUser.Visible = true;
                    lbInfo.Text = LocalizationEngine.m_ResourceManager.GetString("ExSenderShowInfo");
                    infoShown = false;
                }
            }
        }

        private void sendReport(object sender, DoWorkEventArgs e) {
            BackgroundWorker worker = (BackgroundWorker)sender;
            // Reported before any network call so the spinner appears first.
            worker.ReportProgress(1);
            try {
                // Preferences are reloaded before the stored user name and password are passed on.
                Preferences.Refresh(false);
                // The outcome of this call is not checked; only the report's status decides the
                // result, and anything it throws lands in the catch.
                ApiServer.tryAuthorize(Preferences.UserNameOrEmail, Preferences.UserPassword);
                McResponse<string> response = ApiServer.ReportException(exception);
                // Only Created counts as sent.
                worker.ReportProgress(response.StatusCode == McResponseStatusCode.Created ? 2 : 0, response.Message);
            }
            catch (Exception ex) {
                // Any exception from refresh, sign-in or upload reports 0 with its message, so
                // Send is enabled again.
                worker.ReportProgress(0, ex.Message);
            }
        }

        private void btnRestart_Click(object sender, EventArgs e) {
            // The form hands back Retry as its result to the code that showed it.
            DialogResult = System.Windows.Forms.DialogResult.Retry;
        }

  
    }
}
