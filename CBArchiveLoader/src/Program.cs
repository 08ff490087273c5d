/*
 * CBArchive.exe (and its 64-bit copy CBArchive64.exe): runs the archive dialog. The program is
 * started from the CB group's network folder, where it finds the group's settings.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using taltadex;

namespace CBArchiveLoader
{
    static class Program
    {
        /// <summary>
        /// Runs ExportToDB with the bitness of the build this file stands for (CBArchive64.exe the 64-bit
        /// one), which its Load compares with Outlook's.
        /// </summary>
        [STAThread]
        static void Main()
        {
            if (!cCommonFunctions.LogAndCheck("Main", "CBArchiveLoader.Program", "", "")) return;
            try
            {
                Application.EnableVisualStyles();
                Application.SetCompatibleTextRenderingDefault(false);
                Application.Run(new ExportToDB(System.Reflection.Assembly.GetExecutingAssembly().Location.EndsWith("64.exe", StringComparison.OrdinalIgnoreCase)));
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
    }
}
