/*
 * Entry point that joins every command-line argument into one string and passes it to frmMain;
 * when there are no arguments the process exits with code 0 and no form opens.
 */
using System;
using System.Windows.Forms;

namespace RENTERASynch
{
    static class Program
    {        
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            string StrCommandLine = "";
            if (args.Length > 0)
            {
                for (int i = 0; i <= args.Length - 1; i++)
                {
                    // Each argument is followed by one space, so the result always ends with a
                    // trailing space.
                    StrCommandLine = StrCommandLine + args[i] + " ";
                }
            }
            if (string.IsNullOrEmpty(StrCommandLine))
            {
                Environment.Exit(0);
                return;
            }
            Application.Run(new frmMain(StrCommandLine));
        }
    }
}
