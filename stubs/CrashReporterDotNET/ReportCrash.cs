// Stand-in for CrashReporter.NET's ReportCrash (not served by any registry; the real one mails
// reports to a crash-report service). It shows the exception and writes it to standard error;
// it sends nothing.
using System;
using System.Windows.Forms;

namespace CrashReporterDotNET
{
    public class ReportCrash
    {
        /// <summary>
        /// Where the real service would mail the report; kept only so callers can set it.
        /// </summary>
        public string ToEmail { get; set; }

        public void Send(Exception exception)
        {
            Console.Error.WriteLine("Crash report (not sent): " + exception);
            MessageBox.Show(exception.ToString(), "Crash report", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
