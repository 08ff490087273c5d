/*
 * Shared state and helpers of every program and add-in: product and user state, the logging gate
 * LogAndCheck, message boxes, registry (HKCU), settings paths (%APPDATA%\taltadex.com\<folder>),
 * Access/SQL Server connection strings and SQL literals, processes and small Outlook helpers.
 * Enum members that the folders name differently for one state share one value.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;
using AddinExpress.Outlook;
using OL = Microsoft.Office.Interop.Outlook;

namespace taltadex
{
    public static class cCommonFunctions
    {
        #region Enums
        /// <summary>Licence state; cRegistration's status texts (Trial, Expire, Register, UnSubscribe) are names too.</summary>
        public enum RegStatus
        {
            Program = 0, NotRegistered = 0, rsOwner = 0,
            Trial = 1, RegisteredTrial = 1,
            Register = 2, Registered = 2, REGISTERED = 2, rsRegistered = 2, rstLicensed = 2,
            Expire = 3, Expired = 3, rstExpired = 3,
            UnSubscribe = 4, Unregistered = 4, rstUnLicensed = 4,
            NewRegister = 5
        }
        /// <summary>Outlook versions by major version number (ordered; written as int on command lines).</summary>
        public enum OutlookVersion
        {
            Outlook2000 = 9,
            Outlook2003 = 11, Outlook_2003 = 11,
            Outlook2007 = 12, ov2007 = 12, ol2007 = 12,
            Outlook2010 = 14, ov2010 = 14, v2010 = 14, OL_2010 = 14,
            Outlook2013 = 15,
            Outlook2016 = 16
        }
        public enum MSAccessDatabaseType
        {
            Text = 0, MSAccessText = 0, dbText = 0, dText = 0,
            Integer = 1, MSAccessInteger = 1, dbInteger = 1, dInteger = 1, Short = 1,
            Long = 2, MSAccessLong = 2, dbLong = 2,
            Boolean = 3, dbBoolean = 3, dBit = 3,
            DateTime = 4, MSAccessDateTime = 4, dbDate = 4, dDateTime = 4,
            Memo = 5, MSAccessLongText = 5, dbMemo = 5,
            Double = 6, dbDouble = 6, dNumber = 6,
            Single = 7,
            Currency = 8, MSAccessCurrency = 8
        }
        public enum ErrorState { Error = 1, esHasError = 1, CommonDBError = 2 }
        /// <summary>SharePoint sign-in; the value is the index of the sharing dialog's login combo.</summary>
        public enum enmSPAuthType { Windows = 0, Forms = 1, ClaimsBased = 2 }
        #endregion

        #region State
        public static string ProductName { get; set; }
        public static string ApplicationName { get; set; }
        public static string ApplicationVersion { get; set; }
        public static string AppNameForErrorReport { get; set; }
        public static bool IsExe { get; set; }
        public static bool Is64Bit { get; set; }
        public static OL._Application OutlookApp { get; set; }
        public static OutlookVersion ObjOutlookVersion { get; set; }
        public static string CurrentUser { get; set; }
        /// <summary>Set to Error by cErrorHandling when an error is captured.</summary>
        public static ErrorState ErrorStateProperty { get; set; }
        public static bool IsOfflineMode { get; set; }
        public static string strProductRegistryName { get; set; }
        public static string strLicFilePath { get; set; }
        public static bool ManualBrowse { get; set; }
        public static string LoaderPhrase { get; set; }
        public static string FileInUseMsg { get; set; }
        public static string CBRegPath { get; set; }
        public static bool IsDefaultNetworkSPCredentials { get; set; }
        public static Dictionary<string, string> objDicInlineImages { get; set; }
        public static string EventLogList = "";
        /// <summary>
        /// Writes the LogAndCheck trace; it logs when HKCU Software\taltadex.nu value "Logging" is "1".
        /// </summary>
        public static cErrorHandling objLogger = new cErrorHandling(Convert.ToString(Registry.GetValue(@"HKEY_CURRENT_USER\Software\taltadex.nu", "Logging", "")) == "1");
        private const string SEPERATOR = "@TALTADEXSEPERATOR@";
        #endregion

        #region Logging and messages
        /// <summary>
        /// Gate at the top of every method: logs the call (same columns as cErrorHandling.CreatLog)
        /// and returns whether the method shall run, which it always shall.
        /// </summary>
        public static bool LogAndCheck(string FunctionName, string ClassName, string Description = "", string Comments = "")
        {
            objLogger.CreatLog(FunctionName, ClassName, Description, Comments);
            return true;
        }

        public static string EventLogName(string strAppPath = "")
        {
            if (!LogAndCheck("EventLogName", "taltadex.cCommonFunctions", "", "")) return "";
            return strAppPath;
        }

        public static DialogResult ShowMessageBox(string strMessage, MessageBoxButtons objButtons, MessageBoxIcon objIcon = MessageBoxIcon.None)
        {
            DialogResult Result = DialogResult.None;
            if (!LogAndCheck("ShowMessageBox", "taltadex.cCommonFunctions", "", "")) return Result;
            try
            {
                Result = MessageBox.Show(strMessage, ProductName, objButtons, objIcon);
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return Result;
        }

        /// <summary>Asks whether to leave the installation; true on Yes.</summary>
        public static bool PromptExitInstallation()
        {
            if (!LogAndCheck("PromptExitInstallation", "taltadex.cCommonFunctions", "", "")) return false;
            return ShowMessageBox("Are you sure you want to exit the " + ProductName + " installation?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
        }

        /// <summary>Shows the no-permission-to-upgrade message that fits the store type.</summary>
        public static void AlertForNotUpgrade(string strProduct, cConnectionInfo.DBConnectionType objType, string strMsg, string strSQLMsg, string strSPMsg)
        {
            if (!LogAndCheck("AlertForNotUpgrade", "taltadex.cCommonFunctions", "", "")) return;
            string strText = objType == cConnectionInfo.DBConnectionType.SQLConnection ? strSQLMsg : objType == cConnectionInfo.DBConnectionType.SPConnection ? strSPMsg : strMsg;
            ShowMessageBox(strText.Replace("[PRODUCT]", strProduct), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        public static string ShowOpenFileDialog(string strTitle, string strInitialDirectory, string strFilter, int intFilterIndex, bool blnRestoreDirectory)
        {
            if (!LogAndCheck("ShowOpenFileDialog", "taltadex.cCommonFunctions", "", "")) return "";
            try
            {
                OpenFileDialog objDialog = new OpenFileDialog();
                objDialog.Title = strTitle;
                objDialog.InitialDirectory = strInitialDirectory;
                objDialog.Filter = strFilter;
                objDialog.FilterIndex = intFilterIndex;
                objDialog.RestoreDirectory = blnRestoreDirectory;
                if (objDialog.ShowDialog() == DialogResult.OK) return objDialog.FileName;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return "";
        }

        public static string SelectFolder(string strDescription, Environment.SpecialFolder objRoot, string strSelectedPath, bool blnShowNewFolderButton)
        {
            if (!LogAndCheck("SelectFolder", "taltadex.cCommonFunctions", "", "")) return "";
            try
            {
                FolderBrowserDialog objDialog = new FolderBrowserDialog();
                objDialog.Description = strDescription;
                objDialog.RootFolder = objRoot;
                objDialog.SelectedPath = strSelectedPath;
                objDialog.ShowNewFolderButton = blnShowNewFolderButton;
                if (objDialog.ShowDialog() == DialogResult.OK) return objDialog.SelectedPath;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return "";
        }

        /// <summary>Brings the open form with this title to the front.</summary>
        public static void SetForGround(string strWindowTitle)
        {
            if (!LogAndCheck("SetForGround", "taltadex.cCommonFunctions", "", "")) return;
            try
            {
                foreach (Form objForm in Application.OpenForms)
                {
                    if (objForm.Text == strWindowTitle) objForm.Activate();
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        #endregion

        #region Registry
        public static string GetValuesFromReg(string strValueName, string strKeyPath)
        {
            if (!LogAndCheck("GetValuesFromReg", "taltadex.cCommonFunctions", strValueName, strKeyPath)) return "";
            try
            {
                using (RegistryKey objKey = Registry.CurrentUser.OpenSubKey(strKeyPath))
                {
                    if (objKey != null) return Convert.ToString(objKey.GetValue(strValueName, ""));
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return "";
        }

        public static bool SetValuesToReg(string strValueName, object objValue, string strKeyPath)
        {
            if (!LogAndCheck("SetValuesToReg", "taltadex.cCommonFunctions", strValueName, strKeyPath)) return false;
            try
            {
                using (RegistryKey objKey = Registry.CurrentUser.CreateSubKey(strKeyPath))
                {
                    objKey.SetValue(strValueName, objValue);
                }
                return true;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>Reads a HKLM value in the view cRegistration.CreateRegKey writes to.</summary>
        public static string GetValuesFromRegLocalMachin(string strValueName, string strKeyPath)
        {
            if (!LogAndCheck("GetValuesFromRegLocalMachin", "taltadex.cCommonFunctions", "", strKeyPath)) return "";
            try
            {
                RegistryKey objBase = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
                using (RegistryKey objKey = objBase.OpenSubKey(strKeyPath))
                {
                    if (objKey != null) return Convert.ToString(objKey.GetValue(strValueName, ""));
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return "";
        }

        /// <summary>HKCU key of the licence values: Software\taltadex.nu\&lt;strProductRegistryName or ProductName&gt;.</summary>
        public static string GetRegistryPath()
        {
            if (!LogAndCheck("GetRegistryPath", "taltadex.cCommonFunctions", "", "")) return "";
            return @"Software\taltadex.nu\" + (string.IsNullOrEmpty(strProductRegistryName) ? ProductName : strProductRegistryName);
        }

        /// <summary>Maps cRegistration's status text or a RegStatus name to RegStatus; anything else is Program.</summary>
        public static RegStatus RegStatusStringtoObject(string strStatus)
        {
            RegStatus objStatus = RegStatus.Program;
            if (!LogAndCheck("RegStatusStringtoObject", "taltadex.cCommonFunctions", strStatus, "")) return objStatus;
            try
            {
                if (!string.IsNullOrEmpty(strStatus)) Enum.TryParse(strStatus.Trim(), true, out objStatus);
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return objStatus;
        }
        #endregion

        #region Files and paths
        /// <summary>Removes trailing back and forward slashes (used by the logger: no LogAndCheck here).</summary>
        public static string ClearEndSlash(string strPath)
        {
            return strPath == null ? "" : strPath.TrimEnd('\\', '/');
        }

        /// <summary>Per-user data folder of a product (%APPDATA%\taltadex.com\&lt;product&gt;), created when missing.</summary>
        public static string getAppFolderPath(string strProductFolder)
        {
            if (!LogAndCheck("getAppFolderPath", "taltadex.cCommonFunctions", strProductFolder, "")) return "";
            try
            {
                string strPath = Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "taltadex.com"), strProductFolder);
                Directory.CreateDirectory(strPath);
                return strPath;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }

        /// <summary>Path of a settings or call-back file in the product's data folder.</summary>
        public static string GetFilePath(string strProductFolder, string strFileName)
        {
            if (!LogAndCheck("GetFilePath", "taltadex.cCommonFunctions", strProductFolder, strFileName)) return "";
            return Path.Combine(getAppFolderPath(strProductFolder), strFileName);
        }

        /// <summary>Path of the older XML settings file: My Documents\taltadex.com\&lt;product&gt;\&lt;file&gt;.</summary>
        public static string GetPath(string strProductFolder, string strFileName)
        {
            if (!LogAndCheck("GetPath", "taltadex.cCommonFunctions", strProductFolder, strFileName)) return "";
            return Path.Combine(Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "taltadex.com"), strProductFolder), strFileName);
        }

        /// <summary>Loads the XML settings file (GetPath); when it is missing returns the template, saved there first when blnCreate.</summary>
        public static XmlDocument GetSettingsFile(bool blnCreate, XmlDocument objTemplate, string strProductFolder, string strFileName)
        {
            if (!LogAndCheck("GetSettingsFile", "taltadex.cCommonFunctions", strProductFolder, strFileName)) return objTemplate;
            try
            {
                string strPath = GetPath(strProductFolder, strFileName);
                if (File.Exists(strPath))
                {
                    XmlDocument objDoc = new XmlDocument();
                    objDoc.XmlResolver = null;
                    objDoc.Load(strPath);
                    return objDoc;
                }
                if (blnCreate)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(strPath));
                    objTemplate.Save(strPath);
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return objTemplate;
        }

        public static string GetTempFile()
        {
            if (!LogAndCheck("GetTempFile", "taltadex.cCommonFunctions", "", "")) return "";
            try
            {
                return Path.GetTempFileName();
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }

        /// <summary>Program Files (x86), else Program Files; on systems without one (Mono: "") the local application data folder.</summary>
        public static string getProgramFilesx86()
        {
            if (!LogAndCheck("getProgramFilesx86", "taltadex.cCommonFunctions", "", "")) return "";
            string strPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            if (strPath == "") strPath = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            return strPath == "" ? Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) : strPath;
        }

        /// <summary>Writes bytes to a file; an existing file is replaced only when blnOverwrite.</summary>
        public static void CreateFilefromByte(byte[] objContent, string strFilePath, bool blnOverwrite)
        {
            if (!LogAndCheck("CreateFilefromByte", "taltadex.cCommonFunctions", strFilePath, "")) return;
            try
            {
                if (File.Exists(strFilePath))
                {
                    if (!blnOverwrite) return;
                    File.Delete(strFilePath);
                }
                File.WriteAllBytes(strFilePath, objContent);
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>Saves an image into a folder, in the format its file extension names.</summary>
        public static void CreateImageFile(Bitmap objImage, string strFolder, string strFileName, bool blnOverwrite)
        {
            if (!LogAndCheck("CreateImageFile", "taltadex.cCommonFunctions", strFileName, "")) return;
            try
            {
                string strPath = ClearEndSlash(strFolder) + "\\" + strFileName;
                if (File.Exists(strPath))
                {
                    if (!blnOverwrite) return;
                    File.Delete(strPath);
                }
                string strExt = Path.GetExtension(strFileName).ToLower();
                objImage.Save(strPath, strExt == ".gif" ? ImageFormat.Gif : strExt == ".png" ? ImageFormat.Png : strExt == ".bmp" ? ImageFormat.Bmp : ImageFormat.Jpeg);
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        public static byte[] FileToByte(string strFilePath)
        {
            if (!LogAndCheck("FileToByte", "taltadex.cCommonFunctions", strFilePath, "")) return null;
            try
            {
                return File.ReadAllBytes(strFilePath);
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>Replaces the characters that file names may not hold with "_".</summary>
        public static string getSafeFileName(string strFileName)
        {
            if (!LogAndCheck("getSafeFileName", "taltadex.cCommonFunctions", strFileName, "")) return strFileName;
            return Regex.Replace(strFileName, "[\\\\/:*?\"<>|\\x00-\\x1f]", "_");
        }

        /// <summary>Saves a bitmap file as PNG beside it and returns the new path (the old file is deleted when blnDeleteSource).</summary>
        public static string ConvertBmpAsPNG(string strFilePath, bool blnDeleteSource)
        {
            if (!LogAndCheck("ConvertBmpAsPNG", "taltadex.cCommonFunctions", strFilePath, "")) return strFilePath;
            try
            {
                string strNewPath = Path.ChangeExtension(strFilePath, ".png");
                using (Image objImage = Image.FromFile(strFilePath))
                {
                    objImage.Save(strNewPath, ImageFormat.Png);
                }
                if (blnDeleteSource) File.Delete(strFilePath);
                return strNewPath;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return strFilePath;
            }
        }

        public static bool IsValidImage(string strFilePath)
        {
            if (!LogAndCheck("IsValidImage", "taltadex.cCommonFunctions", strFilePath, "")) return false;
            try
            {
                using (Image.FromFile(strFilePath)) { }
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>File version of a program file ("" when it has none).</summary>
        public static string GetFileVersion(string strFilePath)
        {
            if (!LogAndCheck("GetFileVersion", "taltadex.cCommonFunctions", strFilePath, "")) return "";
            try
            {
                return FileVersionInfo.GetVersionInfo(strFilePath.Replace('\\', Path.DirectorySeparatorChar)).FileVersion ?? "";
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }

        /// <summary>File version of the running program, as GetFileVersion reads it from its file.</summary>
        public static string GetCurrentVersion()
        {
            if (!LogAndCheck("GetCurrentVersion", "taltadex.cCommonFunctions", "", "")) return "";
            return GetFileVersion((System.Reflection.Assembly.GetEntryAssembly() ?? System.Reflection.Assembly.GetExecutingAssembly()).Location);
        }

        /// <summary>True when the current version (parts a.b.c.d) is later than the last one.</summary>
        public static bool CheckVersionUpgrade(string[] strCurrentVersion, string[] strLastVersion)
        {
            if (!LogAndCheck("CheckVersionUpgrade", "taltadex.cCommonFunctions", "", "")) return false;
            try
            {
                for (int i = 0; i < Math.Max(strCurrentVersion.Length, strLastVersion.Length); i++)
                {
                    int intCurrent = i < strCurrentVersion.Length ? ParseIntFromString(strCurrentVersion[i], 0) : 0;
                    int intLast = i < strLastVersion.Length ? ParseIntFromString(strLastVersion[i], 0) : 0;
                    if (intCurrent != intLast) return intCurrent > intLast;
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return false;
        }
        #endregion

        #region Processes
        /// <summary>
        /// Starts a program and waits for it when blnWait. Where the system is not Windows a .exe runs
        /// through mono.
        /// </summary>
        public static void ExecuteApplication(string strExePath, string strArguments, bool blnWait)
        {
            if (!LogAndCheck("ExecuteApplication", "taltadex.cCommonFunctions", strExePath, strArguments)) return;
            try
            {
                ProcessStartInfo objInfo = new ProcessStartInfo(strExePath, strArguments);
                if (Environment.OSVersion.Platform == PlatformID.Unix && strExePath.EndsWith(".exe", StringComparison.OrdinalIgnoreCase))
                {
                    objInfo = new ProcessStartInfo("mono", "\"" + strExePath.Replace('\\', '/') + "\" " + strArguments);
                    objInfo.UseShellExecute = false;
                }
                Process objProcess = Process.Start(objInfo);
                if (blnWait && objProcess != null) objProcess.WaitForExit();
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>Opens a web address in the default browser.</summary>
        public static void ExecuteURL(string strURL)
        {
            if (!LogAndCheck("ExecuteURL", "taltadex.cCommonFunctions", strURL, "")) return;
            try
            {
                Process.Start(strURL);
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        public static void KillProcess(string[] strProcessNames)
        {
            if (!LogAndCheck("KillProcess", "taltadex.cCommonFunctions", "", "")) return;
            try
            {
                foreach (string strName in strProcessNames)
                {
                    foreach (Process objProcess in Process.GetProcessesByName(strName)) objProcess.Kill();
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>Asks WMI whether a product of this name is installed.</summary>
        public static bool CheckIsProductInstalledUsingManagementObject(string strProductName)
        {
            if (!LogAndCheck("CheckIsProductInstalledUsingManagementObject", "taltadex.cCommonFunctions", strProductName, "")) return false;
            try
            {
                using (System.Management.ManagementObjectSearcher objSearcher = new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_Product WHERE Name = '" + strProductName.Replace("'", "''") + "'"))
                {
                    return objSearcher.Get().Count > 0;
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>Uninstalls a product through WMI; true when one was uninstalled.</summary>
        public static bool UninstallProgramusingProductName(string strProductName)
        {
            if (!LogAndCheck("UninstallProgramusingProductName", "taltadex.cCommonFunctions", strProductName, "")) return false;
            bool blnDone = false;
            try
            {
                using (System.Management.ManagementObjectSearcher objSearcher = new System.Management.ManagementObjectSearcher("SELECT * FROM Win32_Product WHERE Name = '" + strProductName.Replace("'", "''") + "'"))
                {
                    foreach (System.Management.ManagementObject objProduct in objSearcher.Get())
                    {
                        blnDone = Convert.ToInt32(objProduct.InvokeMethod("Uninstall", null)) == 0 || blnDone;
                    }
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return blnDone;
        }

        /// <summary>Uninstalls a product by its product code (msiexec /x) and waits for it.</summary>
        public static void UninstallUsingProductCode(string strProductCode, string strExeName)
        {
            if (!LogAndCheck("UninstallUsingProductCode", "taltadex.cCommonFunctions", strProductCode, strExeName)) return;
            ExecuteApplication("msiexec", "/x " + strProductCode + " /qn", true);
        }

        /// <summary>
        /// Called at add-in start; nothing in the code base names the 64-bit resource DLL it removed,
        /// so it removes nothing.
        /// </summary>
        public static void DeletedIntResource64dll()
        {
            if (!LogAndCheck("DeletedIntResource64dll", "taltadex.cCommonFunctions", "", "")) return;
        }
        #endregion

        #region Outlook
        /// <summary>
        /// Obtains Outlook into OutlookApp (and its version into ObjOutlookVersion) when it is not set yet; when that fails the message is
        /// shown and OutlookApp stays null (callers decide to shut down).
        /// </summary>
        public static void GetOutlook(string strMessage, string strCaption)
        {
            if (!LogAndCheck("GetOutlook", "taltadex.cCommonFunctions", "", "")) return;
            if (OutlookApp != null) return;
            try
            {
                OutlookApp = new OL.Application();
                new cOutlookCode().SetOutlookVersion();
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                OutlookApp = null;
                MessageBox.Show(strMessage, strCaption, MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>Bitness of the installed Outlook (Office "Bitness" value); without one, that of this process.</summary>
        public static bool Is64BitOutlookInstalled()
        {
            if (!LogAndCheck("Is64BitOutlookInstalled", "taltadex.cCommonFunctions", "", "")) return false;
            try
            {
                foreach (string strVersion in new string[] { "16.0", "15.0", "14.0" })
                {
                    object objBitness = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Office\" + strVersion + @"\Outlook", "Bitness", null);
                    if (objBitness != null) return Convert.ToString(objBitness) == "x64";
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return Environment.Is64BitProcess;
        }

        /// <summary>Child folder of this name, or null; created when missing if blnCreate.</summary>
        public static OL.MAPIFolder GetSubFolder(OL.MAPIFolder objParent, string strName, bool blnCreate = false)
        {
            if (!LogAndCheck("GetSubFolder", "taltadex.cCommonFunctions", strName, "")) return null;
            try
            {
                foreach (OL.MAPIFolder objFolder in objParent.Folders)
                {
                    if (string.Equals(objFolder.Name, strName, StringComparison.OrdinalIgnoreCase)) return objFolder;
                }
                if (blnCreate) return objParent.Folders.Add(strName);
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return null;
        }

        /// <summary>True when the folder is in another mailbox than the user's own (a shared or room mailbox; not a public folder).</summary>
        public static bool IsRoomMailBox(OL.MAPIFolder objFolder)
        {
            if (!LogAndCheck("IsRoomMailBox", "taltadex.cCommonFunctions", "", "")) return false;
            try
            {
                return objFolder.StoreID != OutlookApp.Session.GetDefaultFolder(OL.OlDefaultFolders.olFolderCalendar).StoreID
                    && objFolder.StoreID != OutlookApp.Session.GetDefaultFolder(OL.OlDefaultFolders.olPublicFoldersAllPublicFolders).StoreID;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>
        /// Network path saved for this Outlook folder in the CB settings (element strKey with OLEntryID
        /// and NetworkPath in CBGLOBALSETTINGS.xml of the CB data folder); "" when none.
        /// </summary>
        public static string GetNetworkPath(OL.MAPIFolder objFolder, string strKey)
        {
            if (!LogAndCheck("GetNetworkPath", "taltadex.cCommonFunctions", strKey, "")) return "";
            try
            {
                string strPath = Path.Combine(getAppFolderPath("CB"), "CBGLOBALSETTINGS.xml");
                if (!File.Exists(strPath)) return "";
                XmlDocument objDoc = new XmlDocument();
                objDoc.XmlResolver = null;
                objDoc.Load(strPath);
                foreach (XmlNode objNode in objDoc.GetElementsByTagName(strKey))
                {
                    if (objNode["OLEntryID"] != null && objNode["NetworkPath"] != null && objNode["OLEntryID"].InnerText == objFolder.EntryID) return objNode["NetworkPath"].InnerText;
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return "";
        }

        /// <summary>1 for a free time, 0 for any busy status.</summary>
        public static int ConvertOLBusyStatustoInt(OL.OlBusyStatus objStatus)
        {
            if (!LogAndCheck("ConvertOLBusyStatustoInt", "taltadex.cCommonFunctions", "", "")) return 0;
            return objStatus == OL.OlBusyStatus.olFree ? 1 : 0;
        }

        /// <summary>Hex text (such as a store ID) to the characters it encodes.</summary>
        public static string ConvertHexToString(string strHex)
        {
            if (!LogAndCheck("ConvertHexToString", "taltadex.cCommonFunctions", "", "")) return "";
            StringBuilder objText = new StringBuilder();
            try
            {
                for (int i = 0; i + 1 < strHex.Length; i += 2)
                {
                    objText.Append((char)Convert.ToByte(strHex.Substring(i, 2), 16));
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return objText.ToString();
        }

        public static void InitializeSecurityManager(ref SecurityManager objManager)
        {
            if (!LogAndCheck("InitializeSecurityManager", "taltadex.cCommonFunctions", "", "")) return;
            try
            {
                objManager = new SecurityManager();
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        public static void ReleaseSecurityObject(ref SecurityManager objManager)
        {
            if (!LogAndCheck("ReleaseSecurityObject", "taltadex.cCommonFunctions", "", "")) return;
            try
            {
                if (objManager != null) objManager.DisableOOMWarnings = false;
                objManager = null;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        #endregion

        #region Text, numbers and dates
        /// <summary>Doubles single quotes, for text put into SQL literals.</summary>
        public static string GetSafeDBInsertCommand(string strText)
        {
            if (!LogAndCheck("GetSafeDBInsertCommand", "taltadex.cCommonFunctions", "", "")) return "";
            return strText == null ? "" : strText.Replace("'", "''");
        }

        /// <summary>Access SQL date literal, e.g. #12/31/2024 23:59:00#.</summary>
        public static string GetAccessDateFormat(DateTime dtDate)
        {
            if (!LogAndCheck("GetAccessDateFormat", "taltadex.cCommonFunctions", "", "")) return "";
            return "#" + dtDate.ToString("MM/dd/yyyy HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "#";
        }

        /// <summary>SQL Server date literal, e.g. '2024-12-31 23:59:00'.</summary>
        public static string GetSQLDateFormat(DateTime dtDate)
        {
            if (!LogAndCheck("GetSQLDateFormat", "taltadex.cCommonFunctions", "", "")) return "";
            return "'" + dtDate.ToString("yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture) + "'";
        }

        /// <summary>The date for a data row; for an unset (minimum) date Outlook's "none" date, 1 January 4501, which Access and
        /// SQL Server keep (neither keeps the minimum date) and which a task read back gives Outlook as no date. Access keeps no
        /// date before the year 100, and Mono's JavaScriptSerializer writes any earlier date as 1 January 100: a date before
        /// 2 January 100 is unset, also when a time zone has moved it by some hours (ChangeToLocalTime).</summary>
        public static object GetValidDate(DateTime dtDate)
        {
            if (!LogAndCheck("GetValidDate", "taltadex.cCommonFunctions", "", "")) return dtDate;
            return dtDate < new DateTime(100, 1, 2) ? new DateTime(4501, 1, 1) : dtDate;
        }

        public static string TrimtoFirst255(string strText)
        {
            if (!LogAndCheck("TrimtoFirst255", "taltadex.cCommonFunctions", "", "")) return strText;
            return LimitCharactersToString(strText, 255);
        }

        public static string LimitCharactersToString(string strText, int intMaxLength)
        {
            if (!LogAndCheck("LimitCharactersToString", "taltadex.cCommonFunctions", "", "")) return strText;
            return strText != null && strText.Length > intMaxLength ? strText.Substring(0, intMaxLength) : strText;
        }

        /// <summary>
        /// Caption cut or padded with spaces to the given length, so ribbon boxes line up: after the
        /// text for labels (blnLabel), before it otherwise.
        /// </summary>
        public static string GetCaptionWithLongestLength(string strCaption, int intLength, bool blnLabel)
        {
            if (!LogAndCheck("GetCaptionWithLongestLength", "taltadex.cCommonFunctions", "", "")) return strCaption;
            string strText = LimitCharactersToString(strCaption ?? "", intLength);
            return blnLabel ? strText.PadRight(intLength) : strText.PadLeft(intLength);
        }

        public static string GetDecimalFormat()
        {
            if (!LogAndCheck("GetDecimalFormat", "taltadex.cCommonFunctions", "", "")) return ".";
            return System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
        }

        public static string TwoDigits(int intValue)
        {
            if (!LogAndCheck("TwoDigits", "taltadex.cCommonFunctions", "", "")) return "";
            return intValue.ToString("00");
        }

        public static int ParseIntFromString(string strValue, int intDefault)
        {
            if (!LogAndCheck("ParseIntFromString", "taltadex.cCommonFunctions", "", "")) return intDefault;
            int intValue;
            return int.TryParse(strValue, out intValue) ? intValue : intDefault;
        }

        public static DateTime ParseDateFromString(string strValue, DateTime dtDefault)
        {
            if (!LogAndCheck("ParseDateFromString", "taltadex.cCommonFunctions", "", "")) return dtDefault;
            DateTime dtValue;
            return DateTime.TryParse(strValue, out dtValue) ? dtValue : dtDefault;
        }

        /// <summary>
        /// A unique value for file names, content IDs and call-back IDs: six random digits (an integer).
        /// </summary>
        public static string GetNew6DigitRandom()
        {
            if (!LogAndCheck("GetNew6DigitRandom", "taltadex.cCommonFunctions", "", "")) return "";
            return objRandom.Next(100000, 1000000).ToString();
        }
        private static readonly Random objRandom = new Random();

        /// <summary>Removes the characters Access does not allow in column names (. ! ` [ ]).</summary>
        public static string RemoveWronCharInAccessColumnName(string strName)
        {
            if (!LogAndCheck("RemoveWronCharInAccessColumnName", "taltadex.cCommonFunctions", "", "")) return strName;
            return Regex.Replace(strName ?? "", @"[.!`\[\]]", "");
        }

        /// <summary>True when a database name holds anything but letters, digits and "_".</summary>
        public static bool IsSpecialCharacterExist(string strName)
        {
            if (!LogAndCheck("IsSpecialCharacterExist", "taltadex.cCommonFunctions", "", "")) return false;
            return Regex.IsMatch(strName ?? "", @"[^A-Za-z0-9_]");
        }

        /// <summary>Takes "&lt;user&gt;@TALTADEXSEPERATOR@" off the command into CurrentUser.</summary>
        public static void FindUserNamefromCommand(ref string strCommand)
        {
            if (!LogAndCheck("FindUserNamefromCommand", "taltadex.cCommonFunctions", "", "")) return;
            int intIndex = strCommand == null ? -1 : strCommand.IndexOf(SEPERATOR);
            if (intIndex < 0) return;
            CurrentUser = strCommand.Substring(0, intIndex);
            strCommand = strCommand.Substring(intIndex + SEPERATOR.Length);
        }

        /// <summary>Takes "&lt;int version&gt;@TALTADEXSEPERATOR@" off the command.</summary>
        public static OutlookVersion FindOutlookVersionfromCommand(ref string strCommand)
        {
            if (!LogAndCheck("FindOutlookVersionfromCommand", "taltadex.cCommonFunctions", "", "")) return OutlookVersion.Outlook2010;
            int intIndex = strCommand == null ? -1 : strCommand.IndexOf(SEPERATOR);
            if (intIndex < 0) return OutlookVersion.Outlook2010;
            int intVersion = ParseIntFromString(strCommand.Substring(0, intIndex), (int)OutlookVersion.Outlook2010);
            strCommand = strCommand.Substring(intIndex + SEPERATOR.Length);
            return (OutlookVersion)intVersion;
        }
        #endregion

        #region Connection strings
        /// <summary>OLE DB connection string of an Access file: ACE for 64-bit Office, Jet otherwise.</summary>
        public static string GetAccessConnectionString(string strDBPath)
        {
            if (!LogAndCheck("GetAccessConnectionString", "taltadex.cCommonFunctions", strDBPath, "")) return "";
            return (Is64Bit ? "Provider=Microsoft.ACE.OLEDB.12.0;" : "Provider=Microsoft.Jet.OLEDB.4.0;") + "Data Source=" + strDBPath + ";";
        }

        /// <summary>Sets the Access provider of a connection string to the one GetAccessConnectionString uses.</summary>
        public static string convertAccessConnectionbyBitness(string strConnection)
        {
            if (!LogAndCheck("convertAccessConnectionbyBitness", "taltadex.cCommonFunctions", "", "")) return strConnection;
            return Regex.Replace(strConnection, @"Microsoft\.(Jet\.OLEDB\.4\.0|ACE\.OLEDB\.1\d\.0)", Is64Bit ? "Microsoft.ACE.OLEDB.12.0" : "Microsoft.Jet.OLEDB.4.0", RegexOptions.IgnoreCase);
        }

        /// <summary>Data Source of an Access connection string (a plain file path is returned as it is).</summary>
        public static string GetAccessPathfromConnectionString(string strConnection)
        {
            if (!LogAndCheck("GetAccessPathfromConnectionString", "taltadex.cCommonFunctions", "", "")) return "";
            return strConnection.IndexOf("Data Source", StringComparison.OrdinalIgnoreCase) < 0 ? strConnection : GetConnectionValue(strConnection, "Data Source");
        }

        /// <summary>
        /// SQL Server OLE DB connection string: with the database for an existing one (blnWithDatabase),
        /// with master for one still to be created.
        /// </summary>
        public static string BuildSQLConnection(bool blnWithDatabase, string strServer, string strDatabase, string strUser, string strPassword, bool blnIntegratedSecurity)
        {
            if (!LogAndCheck("BuildSQLConnection", "taltadex.cCommonFunctions", strServer, "")) return "";
            return "Provider=SQLOLEDB;Data Source=" + strServer + ";Initial Catalog=" + (blnWithDatabase ? strDatabase : "master") + ";"
                + (blnIntegratedSecurity ? "Integrated Security=SSPI;" : "User ID=" + strUser + ";Password=" + strPassword + ";");
        }

        /// <summary>Splits a SQL Server connection string into password, user, server and database.</summary>
        public static void GetSQLConnectionString(string strConnection, bool blnUnused, out string strPassword, out string strUser, out string strServer, out string strDatabase)
        {
            strPassword = strUser = strServer = strDatabase = "";
            if (!LogAndCheck("GetSQLConnectionString", "taltadex.cCommonFunctions", "", "")) return;
            strPassword = GetConnectionValue(strConnection, "Password|Pwd");
            strUser = GetConnectionValue(strConnection, "User ID|UID");
            strServer = GetConnectionValue(strConnection, "Data Source|Server");
            strDatabase = GetConnectionValue(strConnection, "Initial Catalog|Database");
        }

        /// <summary>Points a master connection string at the given database.</summary>
        public static string ConvertMasterConnectionToDatabaseConnection(string strConnection, string strDatabase)
        {
            if (!LogAndCheck("ConvertMasterConnectionToDatabaseConnection", "taltadex.cCommonFunctions", strDatabase, "")) return strConnection;
            Regex objCatalog = new Regex(@"(Initial Catalog|Database)\s*=[^;]*", RegexOptions.IgnoreCase);
            return objCatalog.IsMatch(strConnection) ? objCatalog.Replace(strConnection, "Initial Catalog=" + strDatabase) : strConnection.TrimEnd(';') + ";Initial Catalog=" + strDatabase + ";";
        }

        /// <summary>Value of the first of the "|"-separated keys present in a connection string; "" when none is.</summary>
        private static string GetConnectionValue(string strConnection, string strKeys)
        {
            Match objMatch = Regex.Match(strConnection ?? "", @"(?:^|;)\s*(?:" + strKeys + @")\s*=\s*([^;]*)", RegexOptions.IgnoreCase);
            return objMatch.Success ? objMatch.Groups[1].Value.Trim() : "";
        }
        #endregion

        #region SharePoint
        public static enmSPAuthType convertIntToSPAuthType(int intType)
        {
            if (!LogAndCheck("convertIntToSPAuthType", "taltadex.cCommonFunctions", "", "")) return enmSPAuthType.Windows;
            return (enmSPAuthType)intType;
        }

        /// <summary>Site address of a SharePoint URL: trimmed, without a list or page (/Lists/…, /_layouts/…, /Forms/…, *.aspx) or end slash.</summary>
        public static string Process_URL(string strURL)
        {
            if (!LogAndCheck("Process_URL", "taltadex.cCommonFunctions", strURL, "")) return strURL;
            string strSite = Regex.Replace((strURL ?? "").Trim(), @"(/Lists/.*|/_layouts/.*|/Forms/.*|/[^/]*\.aspx.*)$", "", RegexOptions.IgnoreCase);
            return strSite.TrimEnd('/');
        }

        /// <summary>Scheme and host of a URL, e.g. https://company.sharepoint.com.</summary>
        public static string getRootSiteURL(string strURL)
        {
            if (!LogAndCheck("getRootSiteURL", "taltadex.cCommonFunctions", strURL, "")) return strURL;
            try
            {
                return new Uri(strURL).GetLeftPart(UriPartial.Authority);
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return strURL;
            }
        }

        /// <summary>Last path segment of a URL (without query), decoded.</summary>
        public static string FindFileNameFromURL(string strURL)
        {
            if (!LogAndCheck("FindFileNameFromURL", "taltadex.cCommonFunctions", strURL, "")) return "";
            string strPath = (strURL ?? "").Split('?')[0];
            return Uri.UnescapeDataString(strPath.Substring(strPath.LastIndexOf('/') + 1));
        }
        #endregion
    }
}
