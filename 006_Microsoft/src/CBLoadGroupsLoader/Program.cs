/*
 * Runs the load-groups form for the bitness of this process; its Load handler does the work and ends
 * the program.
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
            Application.Run(new frmMain(Environment.Is64BitProcess));
        }
    }
}
