/*
 * Runs the monitoring form with the first command-line argument ("" when there is none): empty checks
 * and installs the client tool, any other text writes its version file. The form ends the program.
 */
using System;
using System.Windows.Forms;

namespace CBMonitoring
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.Run(new frmMain(args.Length > 0 ? args[0] : ""));
        }
    }
}
