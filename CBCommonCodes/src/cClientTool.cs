/*
 * Decides whether to install or upgrade the client tools from a network folder, and removes an
 * older client installation first. CheckClientTools runs a monitoring exe that is expected to
 * write the installed version to a text file, compares that value with a built-in number, and
 * calls InstallClientTools. InstallClientTools calls checkOldCleintTool before it runs the MSI.
 * When an old client is detected, checkOldCleintTool backs up the settings file, shows a notice,
 * writes an updater exe from embedded resources into the network folder and runs it with an
 * uninstall argument. Each method first calls LogAndCheck and returns early if that fails, and
 * exceptions go to cErrorHandling or are swallowed.
 */
namespace CBCommonCodes
{
    using taltadex;
    using System;
    using System.Diagnostics;
    using System.IO;
    using System.Windows.Forms;

    public class cClientTool
    {
        private string FolderPath = (Path.GetTempPath() + @"CBClientToolUnInstallerTemp\");
        private const string OldClientToolProductName = "Calendar Browser Client";
        /// <summary>
        /// Holds the setup, monitoring and updater executables; paths below are built by appending
        /// a backslash and a file name to it.
        /// </summary>
        private string NetworkFolderPath;
        private string NewClientToolVersionMsg;
        /// <summary>
        /// An installed version below this number leads to an upgrade prompt in CheckClientTools.
        /// </summary>
        private static long CB_CLIENT_TOOL_VERSION = 900056;

        public cClientTool(string ClientToolFolderPath, string _NewClientToolVersionMsg)
        {
            this.NetworkFolderPath = ClientToolFolderPath;
            this.NewClientToolVersionMsg = _NewClientToolVersionMsg;
        }

        public void checkOldCleintTool(string strSelectedFolderpath)
        {
            if (!cCommonFunctions.LogAndCheck("checkOldCleintTool", "CBCommonCodes.cClientTool", "", ""))
            {
                return;
            }
            try
            {
                GC.Collect();
                string text = "Calendar Browser detected an old client tool installation on this computer." + Environment.NewLine + "Please wait while Calendar Browser tries to uninstalls it.";
                if (this.IsCBOldClinetToolInstalled())
                {
                    GC.Collect();
                    // The settings backup is made before the updater is started to uninstall the
                    // old client.
                    this.MakeaSettingFileCopy();
                    cCommonFunctions.ShowMessageBox(text, MessageBoxButtons.OK);
                    strSelectedFolderpath = cCommonFunctions.ClearEndSlash(strSelectedFolderpath);
                    this.ExtractClientToolUnInstaller();
                    GC.Collect();
                    // This must come after ExtractClientToolUnInstaller, because that step writes
                    // the exe being run here into the network folder.
                    cCommonFunctions.ExecuteApplication(this.NetworkFolderPath + @"\CBClientToolUpdater.exe", "UnInstallOldClientTool", true);
                }
            }
            catch (Exception exception)
            {
                new cErrorHandling(new StackTrace(1, true), exception, false);
            }
        }

        private bool IsCBOldClinetToolInstalled()
        {
            bool flag = false;
            if (!cCommonFunctions.LogAndCheck("IsCBOldClinetToolInstalled", "CBCommonCodes.cClientTool", "", ""))
            {
                return false;
            }
            try
            {
                // Detection goes by the product name through a management object query, and any
                // error counts as not installed.
                flag = cCommonFunctions.CheckIsProductInstalledUsingManagementObject("Calendar Browser Client");
            }
            catch (Exception exception)
            {
                new cErrorHandling(new StackTrace(1, true), exception, false);
            }
            return flag;
        }

        public void CheckClientTools()
        {
            if (!cCommonFunctions.LogAndCheck("CheckClientTools", "CBCommonCodes.cClientTool", "", ""))
            {
                return;
            }
            try
            {
                long num = 0L;
                // The monitoring exe has to run first, because it is expected to produce the
                // version file read below. That file is deleted after it is read, so a stale file
                // is not reused on a later check.
                cCommonFunctions.ExecuteApplication(this.NetworkFolderPath + @"\CBMonitoring.exe", "CheckClienttoolVersion", true);
                string path = this.NetworkFolderPath + @"\ClientToolVersion.txt";
                if (File.Exists(path))
                {
                    try
                    {
                        // If the text is not a number, the catch leaves num at 0, which is below
                        // the built-in version, so the upgrade path still runs; in that case the
                        // file is not deleted. A file containing 900055 gives 900055 < 900056,
                        // which calls InstallClientTools(true).
                        num = Convert.ToInt64(File.ReadAllText(path));
                        File.Delete(path);
                    }
                    catch
                    {
                    }
                    if (num < CB_CLIENT_TOOL_VERSION)
                    {
                        this.InstallClientTools(true);
                    }
                }
                else
                {
                    GC.Collect();
                    // A missing version file is treated as no client installed, so the install
                    // runs without asking the user.
                    this.InstallClientTools(false);
                }
            }
            catch (Exception exception)
            {
                new cErrorHandling(new StackTrace(1, true), exception, false);
            }
        }

        public void InstallClientTools(bool IsUgrade)
        {
            if (!cCommonFunctions.LogAndCheck("InstallClientTools", "CBCommonCodes.cClientTool", "", ""))
            {
                return;
            }
            string str = this.NetworkFolderPath + @"\" + this.ClinetToolName;
            try
            {
                // If the MSI is missing, nothing happens, and the old-client check is skipped too.
                if (!File.Exists(str))
                {
                    return;
                }
                this.checkOldCleintTool(this.NetworkFolderPath);
                // A fresh install runs right away. An upgrade runs only after the user answers Yes
                // to the message given to the constructor.
                if (!IsUgrade)
                {
                    cCommonFunctions.ExecuteApplication(str, "", true);
                    return;
                }
                if (CBStatic.ShowMessageBox(this.NewClientToolVersionMsg, MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    this.NetworkFolderPath = cCommonFunctions.ClearEndSlash(this.NetworkFolderPath);
                    cCommonFunctions.ExecuteApplication(str, "", true);
                }
            }
            catch (Exception exception)
            {
                new cErrorHandling(new StackTrace(1, true), exception, false);
            }
        }

        public void MakeaSettingFileCopy()
        {
            if (!cCommonFunctions.LogAndCheck("MakeaSettingFileCopy", "CBCommonCodes.cClientTool", "", ""))
            {
                return;
            }
            try
            {
                string path = CBStatic.GetAppFolder();
                path = cCommonFunctions.ClearEndSlash(path);
                // The copy is made only when the source exists and no backup exists yet, so an
                // earlier backup is never overwritten.
                if (!File.Exists(path + @"\UpgradeCBGLOBALSETTINGS.xml") && File.Exists(path + @"\CBGLOBALSETTINGS.xml"))
                {
                    File.Copy(path + @"\CBGLOBALSETTINGS.xml", path + @"\UpgradeCBGLOBALSETTINGS.xml");
                }
            }
            catch
            {
            }
        }

        public void unInstallOldClientToolusingExe(string strSelectedFolderpath)
        {
            if (!cCommonFunctions.LogAndCheck("unInstallOldClientToolusingExe", "CBCommonCodes.cClientTool", "", ""))
            {
                return;
            }
            try
            {
                // Runs the old setup exe from the "Old files" subfolder of the given folder,
                // passing uninstall switches.
                cCommonFunctions.ExecuteApplication(strSelectedFolderpath + @"\Old files\" + this.OldClinetToolExeName, "/x /s /v/qn", true);
            }
            catch (Exception exception)
            {
                new cErrorHandling(new StackTrace(1, true), exception, false);
            }
        }

        public void unInstallOldClientToolusingProductCode()
        {
            if (!cCommonFunctions.LogAndCheck("unInstallOldClientToolusingProductCode", "CBCommonCodes.cClientTool", "", ""))
            {
                return;
            }
            try
            {
                // Uninstalling by product code is a fallback that runs only when uninstalling by
                // product name returns false.
                if (!cCommonFunctions.UninstallProgramusingProductName("Calendar Browser Client"))
                {
                    string productCode = this.OldClinetToolProductCode;
                    cCommonFunctions.UninstallUsingProductCode(productCode, this.OldClinetToolExeName);
                }
            }
            catch (Exception exception)
            {
                new cErrorHandling(new StackTrace(1, true), exception, false);
            }
        }

        private void ExtractClientToolUnInstaller()
        {
            if (!cCommonFunctions.LogAndCheck("ExtractClientToolUnInstaller", "CBCommonCodes.cClientTool", "", ""))
            {
                return;
            }
            try
            {
                // The updater exe is stored as an embedded byte resource and written out to the
                // network folder.
                byte[] buffer = Properties.Resources.CBClientToolUpdater;
                string outFile = this.NetworkFolderPath + @"\CBClientToolUpdater.exe";
                cCommonFunctions.CreateFilefromByte(buffer, outFile, true);
            }
            catch (Exception exception)
            {
                new cErrorHandling(new StackTrace(1, true), exception, false);
            }
        }

        public string OldClinetToolExeName
        {
            get
            {
                return "CBClientSetup.exe";
            }
        }

        public string ClinetToolName
        {
            get
            {
                return "CBClientSetup.msi";
            }
        }

        /// <summary>
        /// Used by unInstallOldClientToolusingProductCode together with OldClinetToolExeName when
        /// uninstalling by product name fails.
        /// </summary>
        public string OldClinetToolProductCode
        {
            get
            {
                return "{C005569F-756A-46E9-A762-8191B2C06CA2}";
            }
        }
    }
}
