/*
 * Start of CBAdminNET.exe and CBAdminNET64.exe: runs the settings form for the bitness of this
 * process until it closes.
 */
using System;
using System.Windows.Forms;

namespace CBAdminNETLoader
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.Run(new Forms.frmMain(Environment.Is64BitProcess));
        }
    }
}
