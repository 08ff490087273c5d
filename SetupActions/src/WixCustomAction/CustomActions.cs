/*
 * Windows Installer custom actions, each reading its inputs from session.CustomActionData inside a
 * try/catch and returning ActionResult.Success on every path, so nothing here fails the install or
 * uninstall. They delete registry keys and per-user folders on removal, with EmptyFolder doing the
 * recursive delete and DeleteDB first asking about a database file. They also back up a settings
 * file before an upgrade and restore it afterwards, write the embedded prems32 resource to disk,
 * and record encrypted markers under an HKLM key. Executables are registered for browser emulation
 * through FindIEVersion, ConverttoIEVersion, GetIERegEntryValue and SetIEKeyforWebBrowserControl,
 * in that order.
 */
namespace WixCustomAction
{
    using System;
    using System.Collections.Generic;
    using Microsoft.Deployment.WindowsInstaller;
    using System.IO;
    using System.Windows.Forms;
    using System.Diagnostics;
    using Microsoft.Win32;
    using System.Management;
    using SetupActions;
    using taltadex;
    public class CustomActions
    {
        /// <summary>
        /// Replaced with a new instance on each CreateRegKey call; its Encrypt output supplies both
        /// the value names and the value data written there.
        /// </summary>
        public static taltadex.cCryptographer objCrpto;
        /// <summary>
        /// Each member's number equals the browser's major version, which is what
        /// ConverttoIEVersion matches the parsed registry number against.
        /// </summary>
        private enum IEVersion
        {
            IE7 = 7,
            IE8 = 8,
            IE9 = 9,
            IE10 = 10,
            IE11 = 11,
        }

        /// <summary>
        /// Passes ProductName to CreateRegKey. The inner catch ignores registry failures and the
        /// outer one any failure reading the action data, so Success comes back either way.
        /// </summary>
        [CustomAction]
        public static ActionResult CreateNewMSReg(Session session)
        {

            try
            {

                string strProductName = session.CustomActionData["ProductName"];
                try
                {
                    CreateRegKey(strProductName);
                }
                catch
                {

                }

            }
            catch
            {
                return ActionResult.Success;
            }
            return ActionResult.Success;
        }



        /// <summary>
        /// Removes the HKCU key named by RegistryAppFolderName, then deletes the FolderName
        /// subfolder of the fixed ApplicationData folder together with everything inside it.
        /// </summary>
        [CustomAction]
        public static ActionResult DeleteAppSettingFile(Session session)
        {

            try
            {
                string FolderName = session.CustomActionData["FolderName"];
                string FileName = session.CustomActionData["FileName"];
                string strRegKey = session.CustomActionData["RegistryAppFolderName"];

                try
                {
                    DeleteRegistryAppFolder(strRegKey);
                }
                catch
                {
                }
                string strFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "taltadex.com");
                // An empty FolderName is refused because Path.Combine with an empty second part
                // returns the parent folder, which EmptyFolder would then delete. Only the
                // parent's existence is checked; a missing subfolder makes EmptyFolder throw, and
                // the outer catch turns that into Success.
                if (!string.IsNullOrEmpty(FolderName) && Directory.Exists(strFolderPath))
                {

                    strFolderPath = Path.Combine(strFolderPath, FolderName);

                    EmptyFolder(new DirectoryInfo(strFolderPath));

                }

            }
            catch
            {
                return ActionResult.Success;
            }
            return ActionResult.Success;
        }

        /// <summary>
        /// Returns Success whether or not any process with the fixed name is running.
        /// </summary>
        [CustomAction]
        public static ActionResult CheckOutlookRunning(Session session)
        {
            try
            {
                Process[] processes = Process.GetProcessesByName("OUTLOOK");
                if (processes.Length > 0)
                {
                    foreach (Process p in processes)
                    {
                    }

                }
            }
            catch
            {
                return ActionResult.Success;
            }
            return ActionResult.Success;
        }

        /// <summary>
        /// Deletes the MyDocFolderName folder under the user's Documents folder
        /// (SpecialFolder.Personal) with all its contents.
        /// </summary>
        [CustomAction]
        public static ActionResult DeleteMyDocumentsFolder(Session session)
        {
            try
            {

                string MyDocFolderName = session.CustomActionData["MyDocFolderName"];
                string strMyDocumentFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), MyDocFolderName);
                // The empty-name check matters because Path.Combine with an empty name yields the
                // Documents folder itself.
                if (!string.IsNullOrEmpty(MyDocFolderName) && Directory.Exists(strMyDocumentFolderPath))
                {

                    EmptyFolder(new DirectoryInfo(strMyDocumentFolderPath));
                }
            }
            catch
            {
                return ActionResult.Success;
            }
            return ActionResult.Success;
        }
        /// <summary>
        /// Deletes the folder and everything below it: its files first, then each subfolder
        /// recursively, then the folder itself. Example: for A holding f.txt and B\g.txt, it
        /// deletes f.txt, then recurses into B to delete g.txt and B, and finally deletes A. It
        /// throws on a missing folder or a file that cannot be deleted, and every caller catches
        /// that.
        /// </summary>
        private static void EmptyFolder(DirectoryInfo directoryInfo)
        {
            foreach (FileInfo file in directoryInfo.GetFiles())
            {
                if (File.Exists(file.FullName))
                    file.Delete();
            }
            foreach (DirectoryInfo subfolder in directoryInfo.GetDirectories())
            {
                EmptyFolder(subfolder);
                // The recursive call has already removed the subfolder, so this check normally
                // skips a second delete.
                if (Directory.Exists(subfolder.FullName))
                    Directory.Delete(subfolder.FullName);
            }
            // The recursive flag also removes anything created in the folder after the listings
            // above were taken.
            Directory.Delete(directoryInfo.FullName, true);

        }
        /// <summary>
        /// Copies FileName to Backup_FileName in the same FolderName folder under ApplicationData.
        /// This only happens when the WMI query finds OldProductName installed, and an existing
        /// backup is never overwritten, so the first backup survives repeated runs.
        /// </summary>
        [CustomAction]
        public static ActionResult BackupAppSettingFile(Session session)
        {
            try
            {
                string FolderName = session.CustomActionData["FolderName"];
                string FileName = session.CustomActionData["FileName"];
                string OldProductName = session.CustomActionData["OldProductName"];
                //If the old app not installed, then this directory could be mydocuemnts dir as well.So we should not copy it to avoid setting corruption
                if (CheckIsProductInstalledUsingManagementObject(OldProductName))
                {
                    string strFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "taltadex.com");
                    if (Directory.Exists(strFolderPath))
                    {

                        strFolderPath = Path.Combine(strFolderPath, FolderName);
                        if (Directory.Exists(strFolderPath))
                        {

                            // Example: FileName settings.xml gives Backup_settings.xml beside it,
                            // the same name RestoreAppSettingFile looks for.
                            string BackupFile = Path.Combine(strFolderPath, "Backup_" + FileName);
                            strFolderPath = Path.Combine(strFolderPath, FileName);
                            if (File.Exists(strFolderPath))
                            {
                                if (!File.Exists(BackupFile))
                                    File.Copy(strFolderPath, BackupFile);
                            }

                        }

                    }
                }

            }
            catch
            {

            }
            // Errors are swallowed; a backup that failed only means RestoreAppSettingFile later
            // finds nothing to restore.
            return ActionResult.Success;

        }

        /// <summary>
        /// Restores the backup only when the settings file itself is missing, then deletes the
        /// backup. If a settings file already exists, the backup is left where it is.
        /// </summary>
        [CustomAction]
        public static ActionResult RestoreAppSettingFile(Session session)
        {
            try
            {
                string FolderName = session.CustomActionData["FolderName"];
                string FileName = session.CustomActionData["FileName"];

                string strFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "taltadex.com");
                if (Directory.Exists(strFolderPath))
                {

                    strFolderPath = Path.Combine(strFolderPath, FolderName);
                    if (Directory.Exists(strFolderPath))
                    {

                        string BackupFile = Path.Combine(strFolderPath, "Backup_" + FileName);
                        strFolderPath = Path.Combine(strFolderPath, FileName);
                        if (File.Exists(BackupFile))
                        {
                            if (!File.Exists(strFolderPath))
                            {
                                // The user message is sent before the copy, so it is shown even if
                                // the copy or delete that follows fails.
                                Record customDialogRecord = new Record();
                                customDialogRecord.FormatString = string.Format("Upgrade successfully completed!");
                                session.Message(InstallMessage.User, customDialogRecord);
                                File.Copy(BackupFile, strFolderPath);
                                File.Delete(BackupFile);
                            }
                        }

                    }
                }

            }
            catch
            {

            }
            return ActionResult.Success;

        }

        /// <summary>
        /// Runs a WMI query on Win32_Product for an exact Name match and reports whether any row
        /// came back; any exception from the query yields false.
        /// </summary>
        public static bool CheckIsProductInstalledUsingManagementObject(string ProductName)
        {
            bool IsInstalled = false;

            try
            {
                // Backslashes are escaped before single quotes so the backslashes added for quotes
                // are not doubled again; for example A'B becomes A\'B inside the WQL literal. A
                // null name becomes an empty one.
                string strSafeName = (ProductName ?? "").Replace("\\", "\\\\").Replace("'", "\\'");
                string strQuery = "SELECT * FROM Win32_Product where Name = '" + strSafeName + "'";
                ManagementObjectSearcher objSearcher = new ManagementObjectSearcher(strQuery);
                ManagementObjectCollection objCollection = objSearcher.Get();
                if (objCollection.Count != 0)
                {
                    IsInstalled = true;
                }
                else
                {
                    IsInstalled = false;
                }
                objSearcher = null;
                objCollection = null;

            }
            catch
            {
                IsInstalled = false;
            }
            return IsInstalled;
        }
        /// <summary>
        /// Hands the MyDocFolderName folder under Documents to DeleteDB, but only when that name is
        /// non-empty and the folder exists.
        /// </summary>
        [CustomAction]
        public static ActionResult DeleteDataBaseFile(Session session)
        {
            try
            {
                string DBFileName = session.CustomActionData["DBFileName"];

                string MyDocFolderName = session.CustomActionData["MyDocFolderName"];
                string ProductName = session.CustomActionData["ProductName"];
                if (!string.IsNullOrEmpty(MyDocFolderName))
                {
                    string strMyDocumentFolderPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), MyDocFolderName);
                    if (Directory.Exists(strMyDocumentFolderPath))
                    {
                        DeleteDB(strMyDocumentFolderPath, DBFileName, ProductName);
                    }
                }
            }
            catch
            {
                return ActionResult.Success;
            }
            return ActionResult.Success;
        }
        /// <summary>
        /// If the database file exists, the user is asked about it: Yes deletes the file and then
        /// the whole folder, No keeps both. If the file is absent, the folder is deleted without
        /// asking. All errors are swallowed.
        /// </summary>
        private static void DeleteDB(string FolderPath, string FileName, string ProductName)
        {

            try
            {
                bool MayBeDeleteDb = true;
                string strDBPath = Path.Combine(FolderPath, FileName);
                if (File.Exists(strDBPath))
                {
                    using (CustomDailog dialog = new CustomDailog("Do you want to remove the " + ProductName + " database as well?", ProductName))
                    {
                        if (dialog.Prompt())
                        {
                            File.Delete(strDBPath);
                        }
                        else
                        {
                            MayBeDeleteDb = false;
                        }
                    }
                }

                if (MayBeDeleteDb == true)
                {
                    EmptyFolder(new DirectoryInfo(FolderPath));
                }
            }
            catch
            {

            }
        }
        /// <summary>
        /// Apps is a comma-separated list of executable names, passed to SetApplicationinIE.
        /// </summary>
        [CustomAction]
        public static ActionResult AddAppforIEEmulation(Session session)
        {



            try
            {
                string Apps = session.CustomActionData["Apps"];
                if (!string.IsNullOrEmpty(Apps))
                {
                    SetApplicationinIE(Apps);
                }
            }
            catch
            {
                return ActionResult.Success;
            }
            return ActionResult.Success;
        }
        /// <summary>
        /// Writes the embedded prems32 bytes to prems32.dll in the fixed ApplicationData folder,
        /// then moves that file to premsing32.dll inside the RegFile folder. A cached copy that
        /// already exists is rewritten only when it is older than 180 days.
        /// </summary>
        [CustomAction]
        public static ActionResult WriteRegFile(Session session)
        {
            try
            {
                string RegFile = session.CustomActionData["RegFile"];

                string fldrPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "taltadex.com");

                if (!Directory.Exists(fldrPath))
                {
                    Directory.CreateDirectory(fldrPath);
                }

                fldrPath = Path.Combine(fldrPath, "prems32.dll");

                // RegFile arrives as a folder path, and the target file name is appended to it
                // here.
                RegFile = Path.Combine(RegFile, "premsing32.dll");


                if (File.Exists(fldrPath))
                {
                    FileInfo objFileInfo = new FileInfo(fldrPath);
                    TimeSpan objDiffdate = DateTime.Now - objFileInfo.LastWriteTime;
                    // Convert.ToInt64 rounds the day count to the nearest whole day. So 180.4 days
                    // gives 180 and keeps the file, while 180.6 gives 181 and rewrites it.
                    float Fldr_Updtdate = Convert.ToInt64(objDiffdate.TotalDays);

                    if (Fldr_Updtdate > 180)
                    {
                        byte[] FileContent = SetupActions.Properties.Resources.prems32;
                        WriteFile(FileContent, fldrPath, true);
                    }

                }
                else
                {
                    byte[] FileContent = SetupActions.Properties.Resources.prems32;
                    WriteFile(FileContent, fldrPath, true);
                }

                // The move takes the cached copy away, so the next run finds nothing and writes it
                // again. File.Move throws if premsing32.dll already exists at the target, and the
                // catch then returns Success.
                File.Move(fldrPath, RegFile);


            }
            catch
            {
                return ActionResult.Success;
            }
            return ActionResult.Success;
        }
        /// <summary>
        /// To Create any type of File
        /// </summary>
        /// <param name="objFile">Byte object of the file.</param>
        /// <param name="fileNameWithFolderPath">Full path of the file</param>
        /// <param name="OverWrite">Delete an existing file first</param>
        private static void WriteFile(byte[] objFile, string fileNameWithFolderPath, bool OverWrite)
        {
            // The overwrite flag deletes any existing file before the stream opens it with
            // FileMode.Create.
            try
            {
                //If Over write is true first delete the file.
                if (OverWrite == true)
                {
                    if (File.Exists(fileNameWithFolderPath))
                    {
                        File.Delete(fileNameWithFolderPath);
                    }
                }
                FileStream fs = new FileStream(fileNameWithFolderPath, FileMode.Create, FileAccess.ReadWrite);
                BinaryWriter writer = new BinaryWriter(fs);
                writer.Write(objFile);
                writer.Flush();
                writer.Close();
            }
            catch (Exception Ex)
            {
                // Failures are shown in a message box instead of being thrown, so WriteRegFile
                // still goes on to its move step.
                MessageBox.Show(Ex.Message);
            }
        }

        /// <summary>
        /// Detects the browser major version once, then sets the emulation value for each non-empty
        /// name in the list; for example "a.exe,,b.exe" handles a.exe and b.exe. An exception from
        /// FindIEVersion ends the pass with nothing written.
        /// </summary>
        private static void SetApplicationinIE(string applications)
        {

            try
            {
                if (!string.IsNullOrEmpty(applications))
                {
                    IEVersion _IEVersion = FindIEVersion();
                    string[] apps = applications.Split(",".ToCharArray());
                    foreach (String app in apps)
                    {
                        if (!string.IsNullOrEmpty(app))
                        {
                            SetIEKeyforWebBrowserControl(_IEVersion, app);
                        }
                    }

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Reads svcUpdateVersion, falls back to Version when that is missing or empty, and
        /// converts the part before the first dot. For example, 11.0.9600 gives 11. A non-numeric
        /// part leaves the default 8.
        /// </summary>
        private static IEVersion FindIEVersion()
        {
            IEVersion _IEVersion = IEVersion.IE8;
            RegistryKey regIEKey = Registry.LocalMachine.OpenSubKey("SOFTWARE\\\\Microsoft\\\\Internet Explorer", false);
            string str_svcUpdateVersion = "";
            try
            {
                 // A missing value makes GetValue return null and ToString throw; the catch leaves
                 // the string empty so Version is read instead.
                 str_svcUpdateVersion = regIEKey.GetValue("svcUpdateVersion").ToString();
            }
            catch
            {
            }
            string strVersion;
            if (string.IsNullOrEmpty(str_svcUpdateVersion))
            {
                // A missing key or Version value throws out of this method, and SetApplicationinIE
                // catches it.
                strVersion = regIEKey.GetValue("Version").ToString();
            }
            else
            {
                strVersion = str_svcUpdateVersion;
            }
            regIEKey.Close();
            int intVersion = 8;
            string[] strVerArray = strVersion.Split(".".ToCharArray());
            try
            {
                intVersion = Convert.ToInt32(strVerArray[0]);
            }
            catch
            {
            }
            _IEVersion = ConverttoIEVersion(intVersion);
            return _IEVersion;
        }

        /// <summary>
        /// Any number outside 7 to 11 falls back to IE8, the same default FindIEVersion starts
        /// from.
        /// </summary>
        private static IEVersion ConverttoIEVersion(int intVersion)
        {
            IEVersion _IEVersion = IEVersion.IE8;
            switch (intVersion)
            {
                case 7:
                    _IEVersion = IEVersion.IE7;
                    break;
                case 8:
                    _IEVersion = IEVersion.IE8;
                    break;
                case 9:
                    _IEVersion = IEVersion.IE9;
                    break;
                case 10:
                    _IEVersion = IEVersion.IE10;
                    break;
                case 11:
                    _IEVersion = IEVersion.IE11;
                    break;
                default:
                    _IEVersion = IEVersion.IE8;
                    break;
            }
            return _IEVersion;
        }

        /// <summary>
        /// Pairs the decimal text of the emulation value with the DWORD to write, both being
        /// version × 1000. For example, IE11 gives "11000" and 0x2af8, which is 11000. The text
        /// form lets SetIEKeyforWebBrowserControl compare against the value already stored.
        /// </summary>
        private static KeyValuePair<string, object> GetIERegEntryValue(IEVersion objIEVersion)
        {

            KeyValuePair<string, object> oKeyValue = new KeyValuePair<string, object>("8000", 0x1f40);
            switch (objIEVersion)
            {
                case IEVersion.IE7:
                    oKeyValue = new KeyValuePair<string, object>("7000", 0x1b58);
                    break;
                case IEVersion.IE8:
                    oKeyValue = new KeyValuePair<string, object>("8000", 0x1f40);
                    break;
                case IEVersion.IE9:
                    oKeyValue = new KeyValuePair<string, object>("9000", 0x2328);
                    break;
                case IEVersion.IE10:
                    oKeyValue = new KeyValuePair<string, object>("10000", 0x2710);
                    break;
                case IEVersion.IE11:
                    oKeyValue = new KeyValuePair<string, object>("11000", 0x2af8);
                    break;
            }

            return oKeyValue;

        }
        /// <summary>
        /// Opens the emulation key under HKLM for writing, using the Wow6432Node path on 64-bit
        /// Windows, and sets the ExeName DWORD unless it already holds the target. The key is never
        /// created, so if it is missing nothing is written.
        /// </summary>
        private static void SetIEKeyforWebBrowserControl(IEVersion objIEVersion, string ExeName)
        {
            RegistryKey key = null;
            try
            {

                KeyValuePair<string, object> oKeyValue = GetIERegEntryValue(objIEVersion);
                if (Environment.Is64BitOperatingSystem)
                {
                    key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\\\Wow6432Node\\\\Microsoft\\\\Internet Explorer\\\\MAIN\\\\FeatureControl\\\\FEATURE_BROWSER_EMULATION", true);
                }
                else
                {
                    key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\\\Microsoft\\\\Internet Explorer\\\\Main\\\\FeatureControl\\\\FEATURE_BROWSER_EMULATION", true);
                }
                if (key == null)
                {
                    return;
                }

                // A stored DWORD of 11000 converts to "11000" and matches IE11, so the write is
                // skipped. An absent value converts to an empty string and always triggers the
                // write.
                string IE_Regset_Value = Convert.ToString(key.GetValue(ExeName));
                if (IE_Regset_Value == oKeyValue.Key)
                {
                    key.Close();
                    return;
                }
                key.SetValue(ExeName, oKeyValue.Value, RegistryValueKind.DWord);

            }
            catch
            {
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }


        }

        /// <summary>
        /// Deletes the named key and all its subkeys under a fixed HKCU SOFTWARE path. Path.Combine
        /// only joins the parts with a backslash, so a key name AppX is appended as \AppX. A
        /// missing key throws, and the catch ignores it.
        /// </summary>
        private static void DeleteRegistryAppFolder(string strKey)
        {
            try
            {
                string strRootKeyPath = Path.Combine("SOFTWARE\\taltadex.nu\\", strKey);
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(strRootKeyPath);
            }
            catch
            {
            }



        }

        /// <summary>
        /// Writes the encrypted current time under two encrypted names in the MSREG key, using the
        /// registry view that matches the OS bitness. The name from the product name alone is
        /// written only when absent or empty, so it keeps its first time. The name from the product
        /// name plus Upgrade is written on every run, so it holds the latest time.
        /// </summary>
        private static void CreateRegKey(string strProductName)
        {
            RegistryKey baseRegistryKey_Cu;

            try
            {
                if (Environment.Is64BitOperatingSystem)
                {
                    baseRegistryKey_Cu = Microsoft.Win32.RegistryKey.OpenBaseKey
                                                (Microsoft.Win32.RegistryHive.LocalMachine, RegistryView.Registry64);

                }
                else
                {
                    baseRegistryKey_Cu = Microsoft.Win32.RegistryKey.OpenBaseKey
                                                (Microsoft.Win32.RegistryHive.LocalMachine, RegistryView.Registry32);
                }

                objCrpto = new cCryptographer();
                //Set in Old key
                string ValueName = objCrpto.Encrypt(strProductName);
                //Set in New key
                string ValueName_New = objCrpto.Encrypt(strProductName + "Upgrade");
                Object regKeyValue = null;
                // The "s" format gives local time as yyyy-MM-ddTHH:mm:ss before encryption.
                string RegKeyValue_New = objCrpto.Encrypt(DateTime.Now.ToString("s"));
                string strRootKeyPath = @"SOFTWARE\Microsoft\MSREG";
                baseRegistryKey_Cu = baseRegistryKey_Cu.OpenSubKey(strRootKeyPath, true);
                // When the key is missing it is created in the 64-bit view, whatever view was
                // chosen above.
                if (baseRegistryKey_Cu == null)
                {
                    baseRegistryKey_Cu = (Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine
                            , Microsoft.Win32.RegistryView.Registry64).CreateSubKey(strRootKeyPath));
                }

                regKeyValue = baseRegistryKey_Cu.GetValue(ValueName, null);
                if ((regKeyValue == null || string.IsNullOrEmpty(regKeyValue.ToString())))
                {
                    baseRegistryKey_Cu.SetValue(ValueName, RegKeyValue_New);

                }
                baseRegistryKey_Cu.SetValue(ValueName_New, RegKeyValue_New);
                baseRegistryKey_Cu.Close();
            }

            catch
            {

            }
        }
    }
}
