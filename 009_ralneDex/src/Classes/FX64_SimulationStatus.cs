using System;
using System.Windows.Forms;
using ralneDex.Dialogs;

namespace ralneDex.Classes
{
    /// <summary>
    ///     Where the progress of the running simulation is written: to the old browser dialog's
    ///     status label while that dialog exists, and to whoever registered for TextChanged or
    ///     ProgressChanged.
    /// </summary>
    internal static class FX64_SimulationStatus
    {
        /// <summary>Appended to the end-of-run text in the old browser dialog.</summary>
        internal static string Note { get; set; } = "";

        /// <summary>
        /// Handlers run on the calling thread, so a handler that touches controls has to marshal
        /// the call itself.
        /// </summary>
        internal static event Action<string> TextChanged;
        internal static event Action<long, long> ProgressChanged;

        /// <summary>Shows a progress text in both places.</summary>
        internal static void Show(string text)
        {
            ShowInOldBrowser(text);
            Report(text);
        }

        /// <summary>End-of-run text, followed by Note where one is set.</summary>
        internal static void Summary(string text)
        {
            ShowInOldBrowser(string.IsNullOrEmpty(Note) ? text : text + " | " + Note);
            // Listeners receive Note alone, not the text. When no note is set, they get an empty
            // string.
            Report(Note);
        }

        private static void ShowInOldBrowser(string text)
        {
            frmBrowserDialog dialog = FX64_Utility.LambdaSpectApplication?.BrowserDialog;

            // Invoke needs a created handle and waits for the dialog's thread. If the dialog
            // closes in between, the catch logs it and progress carries on.
            if (dialog != null && !dialog.IsDisposed && dialog.IsHandleCreated)
            {
                try
                {
                    dialog.Invoke(new MethodInvoker(() => { dialog.lblStatus.Text = text; }));
                }
                catch (Exception error)
                {
                    FX64_Utility.LogException(error);
                }
            }
        }

        internal static void Report(string text)
        {
            TextChanged?.Invoke(text);
        }

        internal static void Progress(long value, long maximum)
        {
            // Passed on as given; neither value is checked against the other.
            ProgressChanged?.Invoke(value, maximum);
        }
    }
}
