using System;
using System.Windows.Forms;

namespace RENTERASettings
{
    static class Program
    {
        /// <summary>
        /// Joins the arguments as RENTERAExampleData and RENTERASynch do and runs the hidden host
        /// form on them; without arguments no form is shown.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            string Command = "";
            for (int i = 0; i <= args.Length - 1; i++)
            {
                Command = Command + args[i] + " ";
            }
            if (string.IsNullOrEmpty(Command))
            {
                Environment.Exit(0);
            }
            Application.Run(new frmMain(Command));
        }
    }
}
