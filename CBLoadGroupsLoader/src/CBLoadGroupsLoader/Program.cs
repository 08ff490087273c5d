/*
 * Runs the load-groups form for the bitness of the build this file stands for (CBLoadGroups64.exe the
 * 64-bit one); its Load handler does the work and ends the program.
 */
using System;
using System.Windows.Forms;

namespace CBLoadGroupsLoader
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new frmMain(System.Reflection.Assembly.GetExecutingAssembly().Location.EndsWith("64.exe", StringComparison.OrdinalIgnoreCase)));
        }
    }
}
