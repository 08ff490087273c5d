/*
 * CBOverviewNET.exe: started by the add-in's Overview button from the CB group's network folder, without
 * arguments; shows the overview of the group whose settings are in that folder until it closes.
 */
using System;
using System.Windows.Forms;

namespace CBOverviewNETLoader
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Forms.frmMain(Application.StartupPath));
        }
    }
}
