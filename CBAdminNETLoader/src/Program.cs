/*
 * Start of CBAdminNET.exe and CBAdminNET64.exe: runs the settings form for the bitness of the build
 * this file stands for (CBAdminNET64.exe the 64-bit one) until it closes.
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
            Application.Run(new Forms.frmMain(System.Reflection.Assembly.GetExecutingAssembly().Location.EndsWith("64.exe", StringComparison.OrdinalIgnoreCase)));
        }
    }
}
