/*
 * Prepares and launches Commence from a server whose base URL is the first command-line argument,
 * showing progress in a borderless form. A background worker downloads commence.cab and
 * settings.cnf into a Commence folder under the current directory. It then expands the cab, sets
 * the keyboard layout from settings.cnf, starts Commence.exe and waits until that program is idle.
 * Fixed percentages reported on the way drive the bar and label on the UI thread. The form hides
 * at 100, and the application exits once Commence ends or any step fails.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Telerik.WinControls;
using Telerik.WinControls.UI;

using System.Net;
using System.Threading;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Text.RegularExpressions;

namespace Preloader
{
    public partial class Progress : RadForm
    {
        /// <summary>
        /// Set only when the first argument is a well-formed absolute URI; Progress_Load closes the
        /// form instead of starting work while it is empty.
        /// </summary>
        private string url = string.Empty;
        /// <summary>
        /// Assigned by StartCommence on the worker thread and polled by DoWork until the process is
        /// ready.
        /// </summary>
        private Process commenceProcess = null;

        public Progress(string[] args)
        {
            InitializeComponent();

            // Either failure path leaves url empty, which Progress_Load relies on to close the
            // form rather than start downloading.
            if (args.Length == 0)
            {
                RadMessageBox.Show("Commence is started without a required url argument. Commence needs to download files from the server and cannot continue without these files present. The computer will now shut down.", "Commence cannot load", MessageBoxButtons.OK, RadMessageIcon.Error);
                System.Windows.Forms.Application.Exit();
            }
            else
            {
                if (Uri.IsWellFormedUriString(args[0], UriKind.Absolute))
                {
                    url = args[0];
                }
                else
                {
                    RadMessageBox.Show("Commence is started with an invalid service url (" + args[0] + "). Commence needs to download files from the server and cannot continue without these files present. The computer will now shut down.", "Commence cannot load", MessageBoxButtons.OK, RadMessageIcon.Error);
                    System.Windows.Forms.Application.Exit();
                }
            }
        }

        private void Progress_Load(object sender, EventArgs e)
        {
            if (String.IsNullOrEmpty(url))
            {
                this.Close();
                return;
            }
            // The whole sequence runs on the worker thread, and its progress returns to the UI
            // thread through bgwMain_ProgressChanged.
            bgwMain.RunWorkerAsync();
        }

        private void bgwMain_DoWork(object sender, DoWorkEventArgs e)
        {
            Thread.Sleep(50);
            // Each report uses one of the fixed percentages that bgwMain_ProgressChanged maps to a
            // status text; any other value would move the bar without changing the label.
            bgwMain.ReportProgress(20);
            // On a failed download a message has already been shown, DoWork simply returns, and
            // bgwMain_RunWorkerCompleted exits the application.
            if (DownloadFiles())
            {
                Thread.Sleep(50);
                bgwMain.ReportProgress(50);
                // A nonzero expand.exe exit code throws here, which ends DoWork and reaches
                // bgwMain_RunWorkerCompleted as e.Error.
                ExpandFiles();

                Thread.Sleep(50);
                bgwMain.ReportProgress(70);
                SetKeyboardLanguage();

                Thread.Sleep(50);
                bgwMain.ReportProgress(80);
                StartCommence();

                bool started = false;
                // Each pass waits up to 100 ms for input idle plus a 50 ms pause, and the loop
                // stops once Commence is idle or has already exited.
                do
                {
                    if (commenceProcess != null)
                    { started = commenceProcess.HasExited || commenceProcess.WaitForInputIdle(100); }
                    Thread.Sleep(50);
                }
                while (!started);

                // The 100 report hides the form, and the worker then blocks until Commence exits
                // before ending the application.
                Thread.Sleep(1500);
                bgwMain.ReportProgress(100);
                commenceProcess.WaitForExit();

                System.Windows.Forms.Application.Exit();
            }
        }

        private void bgwMain_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread after DoWork returns, whether it returned after a step failed,
            // after a failed download, or after Commence exited.
            if (e.Error != null)
                RadMessageBox.Show("Unable to start Commence. " + e.Error.Message);
            System.Windows.Forms.Application.Exit();
        }

        private void bgwMain_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            radProgressBarStatus.Value1 = e.ProgressPercentage;
            switch (e.ProgressPercentage)
            {
                case 20:
                    this.radLabelStatus.Text = "Downloading Commence files...";
                    break;
                case 50:
                    this.radLabelStatus.Text = "Expanding Commence files...";
                    break;
                case 70:
                    this.radLabelStatus.Text = "Setting keyboard layout...";
                    break;
                case 80:
                    this.radLabelStatus.Text = "Starting Commence...";
                    break;
                case 100:
                    this.radLabelStatus.Text = "Commence is running.";
                    // Hidden rather than closed, because closing the main form would end the
                    // message loop while the worker still waits on Commence.
                    this.Hide();
                    break;
                default:
                    break;
            }
        }

        private bool DownloadFiles()
        {
            try
            {
                // ensure we can write files
                try { if (!Directory.Exists(Environment.CurrentDirectory + @"\Commence")) Directory.CreateDirectory(Environment.CurrentDirectory + @"\Commence"); }
                catch { }

                using (WebClient client = new WebClient())
                {
                    client.DownloadFile(url + "/commence.cab", Environment.CurrentDirectory + @"\Commence\commence.cab");
                    client.DownloadFile(url + "/settings.cnf", Environment.CurrentDirectory + @"\Commence\settings.cnf");
                    // A failure to fetch this file is ignored and does not stop the launch.
                    try { client.DownloadFile(url + "/sdelete.exe", Environment.CurrentDirectory + @"\Commence\sdelete.exe"); }
                    catch { }
                }
                return true;
            }
            catch (Exception ex)
            {
                RadMessageBox.Show("Unable to download files from server. " + ex.Message);
                return false;
            }
        }

        private void ExpandFiles()
        {
            // expand commence.cab into the Commence folder
            Process process = new Process();
            process.StartInfo.FileName = "expand.exe";
            // Extracts every file (-F:*) from the cab into the same Commence folder, with both
            // paths quoted so spaces in the current directory are kept.
            process.StartInfo.Arguments = "\"" + Environment.CurrentDirectory + "\\Commence\\commence.cab\" -F:* \"" + Environment.CurrentDirectory + "\\Commence\"";
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            process.Start();
            process.WaitForExit();
            if (process.ExitCode != 0)
                throw new Exception("expand.exe failed with exit code " + process.ExitCode + ".");
        }

        private void SetKeyboardLanguage()
        {
            // Used when settings.cnf is missing, lacks the node, or holds text that the pattern
            // below rejects.
            string kbCode = "0409:00000409";
            if (File.Exists(Directory.GetCurrentDirectory() + @"\Commence\settings.cnf"))
            {
                XmlDocument oDoc = new XmlDocument();
                // With no resolver, loading does not fetch external DTDs or entities.
                oDoc.XmlResolver = null;
                oDoc.Load(Directory.GetCurrentDirectory() + @"\Commence\settings.cnf");
                XmlNode node = oDoc.DocumentElement.SelectSingleNode("//Boost/Application/KeyboardLayoutCode");
                if (node != null)
                {
                    // Only hex digits, colons, braces and hyphens pass, so 0407:00000407 is
                    // accepted while a value containing spaces falls back to the default.
                    if (!String.IsNullOrEmpty(node.InnerText) && Regex.IsMatch(node.InnerText, @"^[0-9A-Fa-f:{}\-]+$"))
                        kbCode = node.InnerText;
                }
            }

            Process process = new Process();
            process.StartInfo.FileName = "wpeutil.exe";
            process.StartInfo.Arguments = "SetKeyboardLayout " + kbCode;
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            process.Start();
            // The exit code is not checked, so a failed layout change does not stop the launch.
            process.WaitForExit();
        }

        private void StartCommence()
        {
            commenceProcess = new Process();
            // Expected to be among the files ExpandFiles extracted into the Commence folder.
            commenceProcess.StartInfo.FileName = Environment.CurrentDirectory + "\\Commence\\Commence.exe";
            commenceProcess.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            commenceProcess.Start();
        }
    }
}
