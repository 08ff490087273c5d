/*
 * Turns on visual styles and runs the example-data progress form until it closes, which ends the
 * program.
 */
using System;
using System.Windows.Forms;

namespace CBCreateExampleData
{
    static class Program
    {
        /// <summary>
        /// Der centrale Punkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new frmExampleProgress());
        }
    }
}
