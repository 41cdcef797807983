/*
 * Starts the loader by running the Progress form with the command-line arguments, after
 * registering a handler that shows the message of any unhandled exception in a message box.
 */
using System;
using System.Windows.Forms;

namespace Preloader
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Registered before the form is built, so exceptions thrown while constructing or
            // running it reach this handler.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Progress(args));
        }

        static void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs args)
        {
            Exception e = (Exception)args.ExceptionObject;
            MessageBox.Show("Exception caught: " + e.Message);
        }
    }
}
