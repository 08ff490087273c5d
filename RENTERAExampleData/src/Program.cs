/*
 * Starts the example-data form with the command-line arguments joined into one string, or exits
 * when there are none.
 */
using System;
using System.Windows.Forms;

namespace RENTERAExampleData
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            string Command = "";
            if (args.Length > 0)
            {
                for (int i = 0; i <= args.Length - 1; i++)
                {
                    // Each argument is followed by a space, so arguments a and b give the string a
                    // b with a trailing space.
                    Command = Command + args[i] + " ";
                }
            }

            if (string.IsNullOrEmpty(Command))
            {
                Environment.Exit(0);
            }
            else
            {
                Application.Run(new FrmMain(Command));
            }
        }
    }
}
