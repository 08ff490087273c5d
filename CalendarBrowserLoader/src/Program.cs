/*
 * CalendarBrowserInstaller.exe (and its 64-bit copy CalendarBrowserInstaller64.exe): runs the
 * installer wizard. The folder the installer runs from is the base of the proposed install folder.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using taltadex;

namespace CalendarBrowserLoader
{
    static class Program
    {
        /// <summary>
        /// Runs frmMain with the startup folder and the bitness of the build this file stands for
        /// (CalendarBrowserInstaller64.exe the 64-bit one), which its Load compares with Outlook's.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (!cCommonFunctions.LogAndCheck("Main", "CalendarBrowserLoader.Program", "", "")) return;
            try
            {
                Application.Run(new frmMain(Application.StartupPath, System.Reflection.Assembly.GetExecutingAssembly().Location.EndsWith("64.exe", StringComparison.OrdinalIgnoreCase)));
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
    }
}
