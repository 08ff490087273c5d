/*
 * Runs as a windowless helper whose work happens in the constructor and the Load handler, and each
 * of them ends the process. The constructor reads the Upgrading value under the current user's
 * CalendarBrowser key. If that value holds any text, it deletes the value and exits before the
 * form is built. Otherwise the Load handler branches on the constructor argument. An empty
 * argument builds a localized new-version message and hands it to the client tool checker. Any
 * other argument makes WriteClientToolVersion write the client tool's version number to
 * ClientToolVersion.txt beside the executable.
 */
using System;
using System.Windows.Forms;
using taltadex;
using Microsoft.Win32;

namespace CBMonitoring
{
    public partial class frmMain : Form
    {
        cOutlookCloseEventHandler ObjOLClose;
        /// <summary>
        /// Null or empty selects the client tool install path in the Load handler; any other value,
        /// whatever its content, selects the version file path.
        /// </summary>
        string CommandParameter;

        public frmMain(string _CommandParameter)
        {
            // Must really close an upgrade function if not complete.
            string Upgrading = GetValuesFromReg("Upgrading", "Software\\taltadex.nu\\CalendarBrowser");
            // Any non-empty value counts as an upgrade in progress; a missing value or a registry
            // failure yields an empty string, so startup continues normally.
            if (!String.IsNullOrEmpty(Upgrading))
            {
                try
                {
                    string strPath = "Software\\taltadex.nu\\CalendarBrowser";
                    // Opened writable because the value is deleted; any exception here is
                    // swallowed by the empty catch and the process still exits.
                    using (RegistryKey key = Registry.CurrentUser.OpenSubKey(strPath, true))
                    {
                        if (key == null)
                        { }
                        else
                        {
                            key.DeleteValue("Upgrading");
                        }
                    }
                }
                catch { }
                // Exits before InitializeComponent, so no form is shown and Load never runs.
                Environment.Exit(0);
            }

            InitializeComponent();
            CommandParameter = _CommandParameter;
        }

        /// <summary>
        /// Returns the named value under HKEY_CURRENT_USER as text, or an empty string when it is
        /// absent or the registry throws. A missing subkey is created first, so even a read leaves
        /// the key in place.
        /// </summary>
        private string GetValuesFromReg(string RegKey, string strRegPath)
        {
            try
            {
                // Opening the registry key
                RegistryKey rk;

                // Key doesn't exist. Below code will create the key in Registry
                object objRet = null;
                string strReturn = "";

                rk = Registry.CurrentUser.OpenSubKey(strRegPath, true);
                if (rk == null)
                {
                    rk = Registry.CurrentUser.CreateSubKey(strRegPath, RegistryKeyPermissionCheck.ReadWriteSubTree);
                }

                try { objRet = rk.GetValue(RegKey); }
                finally { rk.Close(); }
                if (objRet != null) {  strReturn = objRet.ToString(); }

                return strReturn;
            }
            catch
            {
                // Registry was not accessible.
                return "";
            }
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            cCommonFunctions.IsExe = true;
            cCommonFunctions.ApplicationVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            cCommonFunctions.ApplicationName = "Calendar Browser Monitoring";

            // A false result returns at once, skipping the work and also the Close and Exit calls
            // below.
            if (!cCommonFunctions.LogAndCheck("frmMain_Load", "CBMonitoring.frmMain", "", "")) { return; }
            try
            {
                if (String.IsNullOrEmpty(CommandParameter))
                {
                    // Called before objLang is read; in the message, [PRODUCT] becomes Calendar
                    // Browser and each <BR> becomes a line break.
                    CBCommonCodes.CBStatic.setLangObject();

                    // new version
                    string strMessage = CBCommonCodes.CBStatic.objLang.LNGNEWVERSION.Replace("[PRODUCT]", "Calendar Browser").Replace("<BR>", Environment.NewLine);

                    // Set up type of local shut down
                    this.ObjOLClose = new cOutlookCloseEventHandler();
                    this.ObjOLClose.ExitOnOutlookClose = true;

                    // Installing client tool
                    CBCommonCodes.cClientTool ClTl = new CBCommonCodes.cClientTool(Application.StartupPath, strMessage);
                    ClTl.CheckClientTools();
                }
                else
                {
                    WriteClientToolVersion();
                }
            }
            catch (Exception ex)
            {
                // Errors from either branch go to cErrorHandling with a stack trace that skips
                // this frame; execution then continues to Close and Exit.
                cErrorHandling objErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }

            Close();
            Environment.Exit(0);
        }

        /// <summary>
        /// Tries the Version class of CBClientTool.dll beside this program first and falls back to CBClientTool.dll in the program
        /// files folder if that throws. It then writes GetVersion as an Int64 to
        /// ClientToolVersion.txt, so a version of 1234 becomes the text 1234 with no newline.
        /// </summary>
        private void WriteClientToolVersion()
        {
            Int64 i64 = 0;
            dynamic obj = null;
            Type t = null;

            try
            {
                string ClientToolClassName = "13FE32AD-4BF8-495f-AB4D-6C61BD463EA5";
                t = System.Reflection.Assembly.LoadFrom(Application.StartupPath + "\\CBClientTool.dll").GetType("CBClientTool.Version");
                obj = Activator.CreateInstance(t);
                if (t != null)
                {
                    if (System.Runtime.InteropServices.Marshal.IsComObject(t))
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(t);
                    t = null;
                }
            }
            catch (Exception)
            {
                string CBPFFolder = CBCommonCodes.CBStatic.GetCBProgramFilesFolder();
                string strCBClientToolLocation = CBPFFolder + "\\CBClientTool.dll";
                // If the DLL is also missing, obj stays null and no file is written.
                if (System.IO.File.Exists(strCBClientToolLocation))
                    obj = Activator.CreateComInstanceFrom(strCBClientToolLocation, "CBClientTool.Version").Unwrap();
            }

            try
            {
                if (obj != null)
                {
                    i64 = Convert.ToInt64(obj.GetVersion());
                    string strFile = Application.StartupPath + "\\ClientToolVersion.txt";
                    // A failed delete is ignored because CreateText overwrites an existing file
                    // anyway.
                    if (System.IO.File.Exists(strFile))
                    {
                        try
                        {
                            System.IO.File.Delete(strFile);
                        }
                        catch { }
                    }

                    System.IO.StreamWriter sw = System.IO.File.CreateText(strFile);
                    sw.Write(i64);
                    sw.Flush();
                    sw.Close();
                    sw = null;

                    // Releasing object if not released in client tool
                    if (obj != null)
                    {
                        // The fallback object is released only if it is a COM object; otherwise
                        // the reference is just dropped.
                        if (System.Runtime.InteropServices.Marshal.IsComObject(obj))
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(obj);

                        obj = null;
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures from GetVersion, the conversion or the write are reported the same way,
                // and the method returns normally.
                cErrorHandling objErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }
    }

}
