/*
 * Installs, upgrades or repairs a Calendar Browser deployment in a network folder that is linked
 * to an Outlook folder. subUpgradeRepair drives the flow. subUpgradeExistingCB asks the user for a
 * qualifying Outlook folder, works out its network path and records that link in the folder, the
 * registry, a text file, a VBScript and XML settings, then keeps the folder in oufRoot. subInstall
 * then writes the embedded binaries and page archive into that network folder and deletes listed
 * outdated libraries. The path is shared through cCommonVariables.strSelectedFolderpath, which the
 * registry writers look up only when it is empty. Most methods return early when LogAndCheck
 * fails, and many log an exception and end the process with Environment.Exit(0).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using CalendarBrowserLoader.Properties;
using taltadex;
using CBCommonCodes;
using System.Drawing;
using Ionic.Zip;

namespace CalendarBrowserLoader
{
    /// <summary>
    /// Carries state between calls in two fields. oufRoot holds the chosen Outlook folder, and
    /// OldFiles holds the names to delete, which subInitialize fills before RemoveOldFiles reads
    /// them.
    /// </summary>
    class clsMain
    {
        /// <summary>
        /// Set only at the very end of subUpgradeExistingCB, after every settings file has been
        /// written. It stays null when that method returns early at LogAndCheck, and
        /// subUpgradeRepair uses that null to skip the install.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.MAPIFolder oufRoot;

        /// <summary>
        /// Name of the text file that CreateRegistrySettingsFile writes into the network folder,
        /// holding one folder value per line.
        /// </summary>
        private static string RegSettingsTextFile = "RegistrySettings.txt";
        /// <summary>
        /// Name of the VBScript that CreateRegistryScriptingFile writes next to the text file.
        /// Running it repeats the registry writes that subWriteReg performs.
        /// </summary>
        private static string RegSettingsScriptFile = "RegistryScript.vbs";
        /// <summary>
        /// Kept in upper case because it is compared against WebViewURL after that URL has been
        /// upper-cased. A mixed-case value here would never match.
        /// </summary>
        private static string HOMEPAGEFILE = "CALENDARBROWSER7.HTM";
        /// <summary>
        /// Older home page name. Unlike HOMEPAGEFILE, it is upper-cased at each comparison, so its
        /// stored casing does not matter.
        /// </summary>
        private static string HOMEPAGEFILEV6 = "CalendarBrowser.htm";
        /// <summary>
        /// Message shown when the picked Outlook folder is not a mail or post folder.
        /// </summary>
        private static string LNGINVALIDCBFOLDER = "This is not a Calendar Browser folder!";
        /// <summary>
        /// Sized to exactly 27 slots so that subInitialize can fill indices 0 through 26. If
        /// subInitialize has not run, every slot is null. strAppFolder + null then yields just the
        /// folder path, File.Exists returns false for a directory, and so nothing is deleted.
        /// </summary>
        private string[] OldFiles = new string[27];
    

        /// <summary>
        /// Creates the registry scripting file.
        /// </summary>
        /// <param name="objRootFolder">The obj root folder.</param>
        public void CreateRegistryScriptingFile(Outlook.MAPIFolder objRootFolder)
        {
            //////%%catch error start %%//////
            if (!cCommonFunctions.LogAndCheck("CreateRegistryScriptingFile", "CalendarBrowserLoader.clsMain", "", ""))
                return;
            //////%%catch error end failed %%//////

            //######### Dimenssion Start ##########
            string strFolderPath, strTextFile;
            System.IO.StreamWriter SW;
            CCBHiddenFields objCCBHiddenFields = new CCBHiddenFields();
            cOutlookCode objOutlookCode = new cOutlookCode();
            //######### Dimenssion End ##########

            //----------- Error Handling start ----------
            try
            {
                // With no folder there are no IDs to write, so no script file is created and the
                // method returns silently.
                if (objRootFolder == null)
                {
                    return;
                }

                //+++++++++++ Get the Network Path (start) ++++++++++++
                if (cCommonVariables.strSelectedFolderpath == "")
                {
                    // Looked up from the folder only when no earlier step has set the path. A
                    // non-empty value left by subUpgradeExistingCB is reused as it is.
                    cCommonVariables.strSelectedFolderpath = objCCBHiddenFields.fncGetFilePath(objRootFolder);
                }
                //+++++++++++ Get the Network Path (end) ++++++++++++
               
                strFolderPath = cCommonFunctions.ClearEndSlash(cCommonVariables.strSelectedFolderpath);
                // ClearEndSlash is applied to the shared path before a single backslash and the
                // script name are appended, so the file lands directly in the network folder.
                strFolderPath = strFolderPath + @"\" + RegSettingsScriptFile;
                // The false argument overwrites any earlier script rather than appending to it.
                // Encoding.Unicode writes UTF-16 text starting with a byte-order mark.
                SW = new System.IO.StreamWriter(strFolderPath, false, System.Text.Encoding.Unicode);


                // The template comes back with <ENTRYID>, <STOREID>, <OUTLOOKPATH> and <NWPATH>
                // placeholders already inside quoted VBScript strings. If it fails it returns an
                // empty string, and an empty file is then written.
                strTextFile = getScriptingTemplate();
                // The entry and store IDs are inserted exactly as Outlook returns them.
                strTextFile = strTextFile.Replace("<ENTRYID>", objRootFolder.EntryID);
                strTextFile = strTextFile.Replace("<STOREID>", objRootFolder.StoreID);
                // VBScript escapes a quote inside a string literal by doubling it. A folder path
                // written as a"b is therefore inserted as a""b. The ?? turns a null path into an
                // empty string so that Replace cannot throw.
                strTextFile = strTextFile.Replace("<OUTLOOKPATH>", (objOutlookCode.GetFullOLFolderPath(objRootFolder) ?? "").Replace("\"", "\"\""));
                // The network path gets the same quote doubling and null guard as the Outlook path
                // above.
                strTextFile = strTextFile.Replace("<NWPATH>", (cCommonVariables.strSelectedFolderpath ?? "").Replace("\"", "\"\""));
                SW.Write(strTextFile);

                // Flush and Close must run before the script is used, or buffered text may be
                // missing from the file. Because SW is not in a using block, an exception thrown
                // before this point leaves it unclosed until the process exits.
                SW.Flush();
                SW.Close();
                SW = null;
            }
            catch (System.Exception errError)
            {
                /// Error Handling / LOGGING %%%%%%
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), errError, false);
                // Any failure while writing the script is logged and then ends the whole process
                // with exit code 0. The caller never sees an error.
                System.Environment.Exit(0);
            }
            //-----------Error Handling end -----------
        }

        /// <summary>
        /// Gets the scripting template.
        /// </summary>
        /// <returns></returns>
        public string getScriptingTemplate()
        {
            //////%%catch error start %%//////
            if (!cCommonFunctions.LogAndCheck("CreateRegistryScriptingFile", "CalendarBrowserLoader.clsMain", "", ""))
                return "";
            //////%%catch error end failed %%//////
            
            //----------- Error Handling start ----------
            try
            {
                // Builds the script line by line, with "\n" between statements. An asterisk stands
                // in for every double quote, so the C# literals need no escaping.
                string strScriptTemplate = "";

                // Option Explicit makes the script fail on any variable that is not declared.
                // objShell is the only one the script uses.
                strScriptTemplate = "Option Explicit";
                strScriptTemplate += "\nDim objShell";
                strScriptTemplate += "\nSet objShell = CreateObject(*WScript.Shell*)";
                // Each RegWrite stores one REG_SZ string under the current user's CalendarBrowser
                // key. The four value names are the same ones subWriteReg writes, so running the
                // script reproduces that method's registry state. The C# "\\" becomes a single
                // backslash in the script text.
                strScriptTemplate += "\nobjShell.RegWrite *HKCU\\Software\\taltadex.nu\\CalendarBrowser\\Folder EntryID*, *<ENTRYID>*, *REG_SZ*";
                strScriptTemplate += "\nobjShell.RegWrite *HKCU\\Software\\taltadex.nu\\CalendarBrowser\\Folder StoreID*, *<STOREID>*, *REG_SZ*";
                strScriptTemplate += "\nobjShell.RegWrite *HKCU\\Software\\taltadex.nu\\CalendarBrowser\\Folder Path*, *<OUTLOOKPATH>*, *REG_SZ*";
                strScriptTemplate += "\nobjShell.RegWrite *HKCU\\Software\\taltadex.nu\\CalendarBrowser\\NetworkPath*, *<NWPATH>*, *REG_SZ*";
                // The shell object is released and the script ends explicitly with WScript.Quit.
                strScriptTemplate += "\nSet objShell = Nothing";
                strScriptTemplate += "\nWScript.Quit";

                // Turns every asterisk into a double quote, for example *REG_SZ* becomes "REG_SZ".
                // Any literal asterisk added to the template later would be converted as well.
                strScriptTemplate = strScriptTemplate.Replace("*", '"'.ToString());
                return strScriptTemplate;
            }
            catch (System.Exception errError)
            {
                /// Error Handling / LOGGING %%%%%%
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), errError, false);
                // On failure an empty template is returned, so the caller writes an empty script
                // instead of stopping.
                return "";
            }
            //-----------Error Handling end -----------
        }
        
        /// <summary>
        /// Creates the setting XML file.
        /// </summary>
        /// <param name="objRootFolder">The obj root folder.</param>
        /// <param name="strNWPath">The STR NW path.</param>
        public void CreateSettingXMLFile(Outlook.MAPIFolder objRootFolder, string strNWPath)
        {
            //////%%catch error start %%//////
            if (!cCommonFunctions.LogAndCheck("CreateSettingXMLFile", "CalendarBrowserLoader.clsMain", "", ""))
                return;
            //////%%catch error end failed %%//////
            
            //----------- Error Handling start ----------
            try
            {

                // Copies the folder's identity into a cCBFolders record and saves it into the
                // network folder itself. strNWPath is used both as the save location and as the
                // stored NetworkPath.
                cXMLSettings objcXMLSettings = new cXMLSettings();
                cCBFolders objcCBFolders = new cCBFolders();
                
                objcCBFolders.NetworkPath = strNWPath;

                // There is no null check here. A null objRootFolder throws at this line, and the
                // catch below then logs it and exits.
                objcCBFolders.OlFolderEntryID = objRootFolder.EntryID;
                objcCBFolders.OLFolderStoreID = objRootFolder.StoreID;
                objcCBFolders.OLFolderName = objRootFolder.Name;
                // Unlike CreateAppDateXMLSettingFile, this record also carries the folder's
                // FolderPath.
                objcCBFolders.OLFolderPath = objRootFolder.FolderPath;                
                
                // Saving is delegated entirely to cXMLSettings. This method only builds the
                // record.
                objcXMLSettings.SaveSettinginNetworkFolder(strNWPath, objcCBFolders);                
            }
            catch (System.Exception errError)
            {
                /// Error Handling / LOGGING %%%%%%
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), errError, false);
                System.Environment.Exit(0);
            }
            //-----------Error Handling end -----------
        }
        
        /// <summary>
        /// Creates the registry settings file.
        /// </summary>
        /// <param name="objRootFolder">The obj root folder.</param>
        /// <param name="strNWPath">The STR NW path.</param>
        public void CreateRegistrySettingsFile(Outlook.MAPIFolder objRootFolder, string strNWPath)
        {
            //////%%catch error start %%//////
            if (!cCommonFunctions.LogAndCheck("CreateRegistrySettingsFile", "CalendarBrowserLoader.clsMain", "", ""))
                return;
            //////%%catch error end failed %%//////

            //######### Dimenssion Start ##########
            string strFolderPath;
            System.IO.StreamWriter SW;
            CCBHiddenFields objCCBHiddenFields = new CCBHiddenFields();
            cOutlookCode objOutlookCode = new cOutlookCode();
            //######### Dimenssion End ##########

            //----------- Error Handling start ----------
            try
            {
                // A null folder returns before anything is written, so neither the text file nor
                // the registry values are created.
                if (objRootFolder == null)
                {
                    return;
                }
                //+++++++++++ Get the Network Path (start) ++++++++++++
                if (cCommonVariables.strSelectedFolderpath == "")
                {
                    // Same fallback as CreateRegistryScriptingFile: the path is looked up from the
                    // folder only while the shared variable is still empty.
                    cCommonVariables.strSelectedFolderpath = objCCBHiddenFields.fncGetFilePath(objRootFolder);
                }
                //+++++++++++ Get the Network Path (end) ++++++++++++

                strFolderPath = cCommonFunctions.ClearEndSlash(cCommonVariables.strSelectedFolderpath) + @"\" + RegSettingsTextFile;                
                // Overwrites RegistrySettings.txt in UTF-16. Line one holds the EntryID, line two
                // the StoreID, line three the full Outlook folder path, and line four the network
                // path.
                SW = new System.IO.StreamWriter(strFolderPath, false, System.Text.Encoding.Unicode);
                SW.WriteLine(objRootFolder.EntryID);
                SW.WriteLine(objRootFolder.StoreID);
                // GetFullOLFolderPath supplies the display path, which is also the value the
                // script and subWriteReg store as "Folder Path".
                SW.WriteLine(objOutlookCode.GetFullOLFolderPath(objRootFolder));                
                // Trims the shared variable in place, so every later reader, including the calls
                // that follow in subUpgradeExistingCB, sees the path without a trailing slash. For
                // example, "\\srv\cb\" becomes "\\srv\cb".
                cCommonVariables.strSelectedFolderpath = cCommonFunctions.ClearEndSlash(cCommonVariables.strSelectedFolderpath);
                // Write rather than WriteLine, so the file ends without a newline after the
                // network path.
                SW.Write(cCommonVariables.strSelectedFolderpath);
                SW.Flush();
                SW.Close();

                // The registry is written only after the text file is closed, so the file exists
                // even when subWriteReg fails and exits. Calling ClearEndSlash again on the
                // already trimmed value leaves it unchanged.
                subWriteReg(objRootFolder, cCommonFunctions.ClearEndSlash(cCommonVariables.strSelectedFolderpath));
                SW = null;
            }
            catch (System.Exception errError)
            {
                /// Error Handling / LOGGING %%%%%%
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), errError, false);
                // A failure in either the file write or the registry write ends the process here.
                System.Environment.Exit(0);
            }
            //-----------Error Handling end -----------

        }       
       
        /// <summary>
        /// Subs the write reg.
        /// </summary>
        /// <param name="objRootFolder">The obj root folder.</param>
        /// <param name="strNetworkPath">The STR network path.</param>
        public void subWriteReg(Outlook.MAPIFolder objRootFolder, string strNetworkPath)
        {
            //////%%catch error start %%//////
            if (!cCommonFunctions.LogAndCheck("subWriteReg", "CalendarBrowserLoader.clsMain", "", ""))
                return;
            //////%%catch error end failed %%//////

            //----------- Error Handling start ----------

            try
            {
                cOutlookCode objOutlookCode = new cOutlookCode();                
                // Writes the four values named in the VBScript template through
                // CBStatic.SetValuesToReg. The key they go under is decided inside that helper.
                CBStatic.SetValuesToReg("Folder EntryID", objRootFolder.EntryID);
                CBStatic.SetValuesToReg("Folder StoreID", objRootFolder.StoreID);
                // The Outlook path comes from the same GetFullOLFolderPath call that the text file
                // uses, so both records agree.
                CBStatic.SetValuesToReg("Folder Path", objOutlookCode.GetFullOLFolderPath( objRootFolder));                
                // strNetworkPath is written exactly as the caller passes it.
                // CreateRegistrySettingsFile passes it without a trailing slash.
                CBStatic.SetValuesToReg("NetworkPath", strNetworkPath);                
                

            }
            catch (System.Exception errError)
            {
                /// Error Handling / LOGGING %%%%%%
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), errError, false);
                System.Environment.Exit(0);
            }
            //-----------Error Handling end -----------
        }
        
        /// <summary>
        /// Kills the CB process.
        /// </summary>
        private void KillCBProcess()
        {
            //////%%catch error start %%//////
            if (!cCommonFunctions.LogAndCheck("KillCBProcess", "CalendarBrowserLoader.frmMain", "", ""))
                return;
            //////%%catch error end failed %%//////

            //----------- Error Handling start ----------
            try
            {
                // One process name is handed to cCommonFunctions.KillProcess. The array form
                // allows more names to be added here.
                string[] strProcessList = new string[] { "CBMONITORING" };
                cCommonFunctions.KillProcess(strProcessList);
            }
            catch (System.Exception errError)
            {
                /// Error Handling / LOGGING %%%%%%
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), errError, false);
                System.Environment.Exit(0);
            }
            //-----------Error Handling end -----------

        }

        /// <summary>
        /// Subs the upgrade repair.
        /// </summary>
        public void subUpgradeRepair()
        {
            //////%%catch error start %%//////
            if (!cCommonFunctions.LogAndCheck("subUpgradeRepair", "CalendarBrowserLoader.clsMain", "", ""))
                return;
            //////%%catch error end failed %%//////


            cCBOutlookCode objOLCode = new cCBOutlookCode();
            //----------- Error Handling start ----------
            try
            {
                // Writes "InProgress" into the "Upgrading" value under the CalendarBrowser key
                // before any file work starts. Nothing in this method changes it back.
                cCommonFunctions.SetValuesToReg("Upgrading", "InProgress", "Software\\taltadex.nu\\CalendarBrowser");
                // Lets the user choose the folder, then writes all settings and sets oufRoot and
                // strSelectedFolderpath. It ends the process itself if the user gives up.
                subUpgradeExistingCB(objOLCode);
                // Runs before the null test below, so it receives oufRoot and the selected path
                // even when selection returned early.
                objOLCode.FixOutlookViewandPath(oufRoot, cCommonVariables.strSelectedFolderpath);
                // oufRoot is still null only when subUpgradeExistingCB returned at its LogAndCheck
                // gate. In that case no files are installed.
                if (oufRoot == null)
                {
                    return;
                }

                // Upgrade is true, so CreateApplicationFiles keeps the libraries it skips on
                // upgrade and moves legacy files aside. blnNew is false, so RemoveOldFiles runs
                // afterwards.
                if (!subInstall(cCommonVariables.strSelectedFolderpath, false, true))
                {
                    // The user is told and the method returns normally. The process is not ended
                    // here, unlike the catch block below.
                    string strMessagetoShow="Setup encountered a problem!\nPlease contact support@vendor.example for more help.\n\nNote : Setup will now exit";
                    cCommonFunctions.ShowMessageBox(strMessagetoShow, System.Windows.Forms.MessageBoxButtons.OK);
                    return;
                }

            }
            catch (System.Exception errError)
            {
                /// Error Handling / LOGGING %%%%%%
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), errError, false);
                System.Environment.Exit(0);
            }
            //-----------Error Handling end -----------
        }        

        /// <summary>
        /// Subs the install.
        /// </summary>
        /// <param name="folderPath">The folder path.</param>
        /// <param name="blnNew">if set to <c>true</c> [BLN new].</param>
        /// <returns></returns>
        public bool subInstall(string folderPath, bool blnNew, bool Upgrade)
        {
            //////%%catch error start %%//////
            if (!cCommonFunctions.LogAndCheck("subInstall", "CalendarBrowserLoader.clsMain", "", ""))
                return false;
            //////%%catch error end failed %%//////

            //----------- Error Handling start ----------
            try
            {
                // Must run first, because it fills OldFiles, which RemoveOldFiles reads at the end
                // of this method.
                subInitialize();

                // Guarantees a trailing backslash: "C:\CB" becomes "C:\CB\". An empty folderPath
                // makes Substring throw, and the catch below then returns false.
                if (folderPath.Substring(folderPath.Length - 1).Trim() != "\\")
                {
                    folderPath += "\\";
                }

                // The old home page is deleted before the new files are extracted. A new copy can
                // only come from the page archive.
                if (File.Exists(folderPath + "\\" + HOMEPAGEFILE))
                {
                    File.Delete(folderPath + "\\" + HOMEPAGEFILE);
                }
                

                // Any false result from CreateApplicationFiles, whatever its cause, shows this
                // write-permission message and stops the install before old files are removed.
                if (!CreateApplicationFiles(folderPath, Upgrade))
                {
                    string strMessagetoShow ="You don't have write permission over the selected folder, due to which files can't be extracted!";
                    cCommonFunctions.ShowMessageBox(strMessagetoShow, System.Windows.Forms.MessageBoxButtons.OK);
                    return false;
                }
                                              
                // Only an existing installation (blnNew false) has outdated libraries to clear.
                // RemoveOldFiles relies on the trailing backslash added above, because it joins
                // names to the folder path directly.
                if ((!blnNew))
                {
                    RemoveOldFiles(folderPath);
                }                
                return true;
            }
            catch (System.Exception errError)
            {
                /// Error Handling / LOGGING %%%%%%
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), errError, false);
                // Exceptions are logged but do not end the process. The false result lets the
                // caller show its own message.
                return false;
            }
            //-----------Error Handling end -----------
        }

        /// <summary>
        /// Creates the image files.
        /// </summary>
        /// <param name="strImagefolder">The STR imagefolder.</param>
        private void CreateImageFiles(string strImagefolder)
        {
            //////%%catch error start %%//////
            if (!cCommonFunctions.LogAndCheck("CreateImageFiles", "CalendarBrowserLoader.clsMain", "", ""))
                return;
            //////%%catch error end failed %%//////

            //----------- Error Handling start ----------
            try
            {
                // Each bitmap resource is written into strImagefolder under a fixed file name
                // through cCommonFunctions.CreateImageFile with the flag true. Only this first
                // image is copied into a new Bitmap; the rest pass the resource object directly.
                Bitmap temporaryBitmap = new Bitmap(Properties.Resources.bar_bg);
                cCommonFunctions.CreateImageFile(temporaryBitmap, strImagefolder, "bar_bg.gif", true);
                temporaryBitmap = null;

                temporaryBitmap = Properties.Resources.book;
                cCommonFunctions.CreateImageFile(temporaryBitmap, strImagefolder, "book.gif", true);
                temporaryBitmap = null;

                temporaryBitmap = Properties.Resources.button_bg;
                cCommonFunctions.CreateImageFile(temporaryBitmap, strImagefolder, "button_bg.gif", true);
                temporaryBitmap = null;

                temporaryBitmap = Properties.Resources.button_bg_orange;
                cCommonFunctions.CreateImageFile(temporaryBitmap, strImagefolder, "button_bg_orange.gif", true);
                temporaryBitmap = null;

                temporaryBitmap = Properties.Resources.help;
                cCommonFunctions.CreateImageFile(temporaryBitmap, strImagefolder, "help.gif", true);
                temporaryBitmap = null;

                temporaryBitmap = Properties.Resources.info;
                cCommonFunctions.CreateImageFile(temporaryBitmap, strImagefolder, "info.gif", true);
                temporaryBitmap = null;

                temporaryBitmap = Properties.Resources.manage;
                cCommonFunctions.CreateImageFile(temporaryBitmap, strImagefolder, "manage.gif", true);
                temporaryBitmap = null;

                temporaryBitmap = Properties.Resources.overview;
                cCommonFunctions.CreateImageFile(temporaryBitmap, strImagefolder, "overview.gif", true);
                temporaryBitmap = null;

                temporaryBitmap = Properties.Resources.shortcut;
                cCommonFunctions.CreateImageFile(temporaryBitmap, strImagefolder, "shortcut.gif", true);
                temporaryBitmap = null;

              
                // The last two images are written with a .png name, while the earlier ones use
                // .gif.
                temporaryBitmap = Properties.Resources.CalendarIcon;
                cCommonFunctions.CreateImageFile(temporaryBitmap, strImagefolder, "CalendarIcon.png", true);
                temporaryBitmap = null;

                temporaryBitmap = Properties.Resources.CB_728x90;
                cCommonFunctions.CreateImageFile(temporaryBitmap, strImagefolder, "CB_728x90.png", true);
                temporaryBitmap = null;

                if (temporaryBitmap != null)
                {
                    temporaryBitmap = null;
                }

            }
            catch //skip it
            {
            }
            //-----------Error Handling end -----------
        }
        
        /// <summary>
        /// Creates the application files.
        /// </summary>
        /// <param name="folderPath">The folder path.</param>
        /// <param name="Upgrade">if set to <c>true</c> [upgrade].</param>
        /// <returns></returns>
        private bool CreateApplicationFiles(string folderPath, bool Upgrade)
        {
            //////%%catch error start %%//////
            if (!cCommonFunctions.LogAndCheck("CreateApplicationFiles", "CalendarBrowserLoader.clsMain", "", ""))
                return false;
            //////%%catch error end failed %%//////

            //----------- Error Handling start ----------
            try
            {
                // Each resource is written the same way: the embedded bytes go to folderPath plus
                // a fixed name through CreateFilefromByte with the flag true. The order decides
                // which files already exist when an exception stops the sequence.
                byte[] bytResource;
                string strResource;
                // The monitoring executable and its symbols are written only on a fresh install.
                // An upgrade leaves the existing copies in place.
                if (!Upgrade)
                {
                    bytResource = Properties.Resources.CBMonitoring;
                    strResource = folderPath + @"\CBMonitoring.exe";
                    cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                    bytResource = null;

                    bytResource = Properties.Resources.CBMonitoring1;
                    strResource = folderPath + @"\CBMonitoring.pdb";
                    cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                    bytResource = null;
                }

                // On upgrade, legacy files are moved into OldFiles before any new file is written.
                // An exception from MoveCBOH lands in the catch below and makes this method return
                // false.
                if (Upgrade)
                {//move all old cboh files to an OLD FOLDERS
                    MoveCBOH(folderPath);

                }               

                // From here on, files are written in both modes unless a block is guarded by
                // !Upgrade. Each executable is followed by its .pdb resource, the one whose name
                // ends in 1.
                bytResource = Properties.Resources.CBAdminNET;
                strResource = folderPath + @"\CBAdminNET.exe";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.Resources.CBAdminNET1;
                strResource = folderPath + @"\CBAdminNET.pdb";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.Resources.CBAdminNET64;
                strResource = folderPath + @"\CBAdminNET64.exe";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.Resources.CBAdminNET641;
                strResource = folderPath + @"\CBAdminNET64.pdb";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.Resources.CBAdminNETLoader;
                strResource = folderPath + @"\CBAdminNETLoader.dll";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.Resources.CBAdminNETLoader1;
                strResource = folderPath + @"\CBAdminNETLoader.pdb";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.Resources.CBArchive;
                strResource = folderPath + @"\CBArchive.exe";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.Resources.CBArchive1;
                strResource = folderPath + @"\CBArchive.pdb";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.Resources.CBArchive64;
                strResource = folderPath + @"\CBArchive64.exe";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.Resources.CBArchive641;
                strResource = folderPath + @"\CBArchive64.pdb";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.Resources.CBArchiveLoader;
                strResource = folderPath + @"\CBArchiveLoader.dll";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.Resources.CBArchiveLoader1;
                strResource = folderPath + @"\CBArchiveLoader.pdb";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.Resources.CBCreateExampleData;
                strResource = folderPath + @"\CBCreateExampleData.exe";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.Resources.CBCreateExampleData1;
                strResource = folderPath + @"\CBCreateExampleData.pdb";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                // The SQL and read-me texts are stored as strings and turned into bytes with
                // ASCII. Any character outside the 7-bit range is written as '?'.
                bytResource = System.Text.Encoding.ASCII.GetBytes(Properties.CBHelperResources.CBDB);
                strResource = folderPath + @"\CBDB.sql";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.Resources.CBOverviewNET;
                strResource = folderPath + @"\CBOverviewNET.exe";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.Resources.CBOverviewNET1;
                strResource = folderPath + @"\CBOverviewNET.pdb";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.Resources.CBOverviewNET64;
                strResource = folderPath + @"\CBOverviewNET64.exe";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.Resources.CBOverviewNET641;
                strResource = folderPath + @"\CBOverviewNET64.pdb";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.Resources.CBOverviewNETLoader;
                strResource = folderPath + @"\CBOverviewNETLoader.dll";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.Resources.CBOverviewNETLoader1;
                strResource = folderPath + @"\CBOverviewNETLoader.pdb";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = System.Text.Encoding.ASCII.GetBytes(Properties.CBHelperResources.CBProjectSQL);
                strResource = folderPath + @"\CBProjectSQL.sql";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.CBHelperResources.WYSIWYGEditor;
                strResource = folderPath + @"\WYSIWYGEditor.dll";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = System.Text.Encoding.ASCII.GetBytes(Properties.CBHelperResources.ReadMe);
                strResource = folderPath + @"\ReadMe.txt";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                // The shared code libraries and their symbols are written only on a fresh install,
                // like the monitoring files.
                if (!Upgrade)
                {
                    bytResource = Properties.Resources.CBCommonCodes;
                    strResource = folderPath + @"\CBCommonCodes.dll";
                    cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                    bytResource = null;

                    bytResource = Properties.Resources.CBCommonCodes1;
                    strResource = folderPath + @"\CBCommonCodes.pdb";
                    cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                    bytResource = null;
                }

                // The client setup package is refreshed on every run, both install and upgrade.
                bytResource = Properties.Resources.CBClientSetup;
                strResource = folderPath + @"\CBClientSetup.msi";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;              

                // The taltadex library and its symbols are also written only on a fresh install.
                if (!Upgrade)
                {
                    bytResource = Properties.Resources.taltadex;
                    strResource = folderPath + @"\taltadex.dll";
                    cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                    bytResource = null;

                    bytResource = Properties.Resources.taltadex1;
                    strResource = folderPath + @"\taltadex.pdb";
                    cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                    bytResource = null;
                }

                // The helper libraries from CBHelperResources are written in both modes. Most come
                // as 32-bit and 64-bit pairs, such as secman and secman64.
                bytResource = Properties.CBHelperResources.Microsoft_SharePoint_Client;
                strResource = folderPath + @"\Microsoft.SharePoint.Client.dll";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.CBHelperResources.Microsoft_SharePoint_Client_Runtime;
                strResource = folderPath + @"\Microsoft.SharePoint.Client.Runtime.dll";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);

                bytResource = Properties.CBHelperResources.System_Web_Extensions;
                strResource = folderPath + @"\System.Web.Extensions.dll";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.CBHelperResources.SafeTaltadex;
                strResource = folderPath + @"\SafeTaltadex.dll";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.CBHelperResources.Safetaltadex64;
                strResource = folderPath + @"\Safetaltadex64.dll";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.CBHelperResources.secman;
                strResource = folderPath + @"\secman.dll";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.CBHelperResources.secman64;
                strResource = folderPath + @"\secman64.dll";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.CBHelperResources.SecurityManager_2005;
                strResource = folderPath + @"\SecurityManager.2005.dll";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.CBHelperResources.Interop_SHDocVw;
                strResource = folderPath + @"\Interop.SHDocVw.dll";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                bytResource = Properties.CBHelperResources.System_Net_Http;
                strResource = folderPath + @"\System.Net.Http.dll";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                // The page archive is written to disk first because ZipFile.Read opens it by path.
                // strResource still names the archive when it is read and then deleted below.
                bytResource = Properties.Resources.CBPages;
                strResource = folderPath + @"\CBPages.zip";
                cCommonFunctions.CreateFilefromByte(bytResource, strResource, true);
                bytResource = null;

                // ExtractAll expands the archive relative to folderPath. OverwriteSilently
                // replaces existing files of the same name without prompting, which is how the
                // home page and images are refreshed.
                using (ZipFile zip = ZipFile.Read(strResource))
                {
                    zip.ExtractAll(folderPath, ExtractExistingFileAction.OverwriteSilently);                   
                }
                // The archive is removed once it has been extracted, so only its contents stay in
                // the folder.
                if (System.IO.File.Exists(strResource))
                    System.IO.File.Delete(strResource);
                
              
            
                // true is returned only after every write and the extraction have succeeded.
                return true;

            }
            catch //skip it
            {
                // Any exception returns false without logging. Files already written before the
                // failure are left in place.
                return false;
            }
            //-----------Error Handling end -----------
        }

        /// <summary>
        /// Removes the old files.
        /// </summary>
        /// <param name="strAppFolder">The STR app folder.</param>
        public void RemoveOldFiles(string strAppFolder)
        {
            //////%%catch error start %%//////
            if (!cCommonFunctions.LogAndCheck("RemoveOldFiles", "CalendarBrowserLoader.clsMain", "", ""))
                return;
            //////%%catch error end failed %%//////

            //----------- Error Handling start ----------
            try
            {
                string strTemp;
                
                //#$#$#$# Delete the following Files #$#$#$#            
                for (int intIndex = OldFiles.GetLowerBound(0); intIndex <= OldFiles.GetUpperBound(0); intIndex++)
                {
                    // Plain concatenation, so strAppFolder must end with a separator. "C:\CB\"
                    // plus a name gives a file inside the folder, whereas "C:\CB" plus a name
                    // gives a wrong path.
                    strTemp = strAppFolder + OldFiles[intIndex];
                    if (File.Exists(strTemp))
                    {
                        // Names that are not present are skipped. The first deletion that throws,
                        // for example on a locked file, ends the process through the catch below.
                        File.Delete(strTemp);
                    }                  
                }
            }
            catch (System.Exception errError)
            {
                /// Error Handling / LOGGING %%%%%%
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), errError, false);
                System.Environment.Exit(0);
            }
            //-----------Error Handling end -----------
        }

        /// <summary>
        /// Subs the initialize.
        /// </summary>
        public void subInitialize()
        {
            //////%%catch error start %%//////
            if (!cCommonFunctions.LogAndCheck("subInitialize", "CalendarBrowserLoader.clsMain", "", ""))
                return;
            //////%%catch error end failed %%//////

            //----------- Error Handling start ----------
            try
            {
                // Indices 0 to 13 and 14 to 26 list the same set of libraries for two version
                // series. Adding a name requires enlarging the array at its declaration, because
                // writing past index 26 throws and the catch then ends the process.
                OldFiles[0] = "DevExpress.Data.v8.3.dll";
                OldFiles[1] = "DevExpress.Utils.v8.3.dll";
                OldFiles[2] = "DevExpress.XtraBars.v8.3.dll";
                OldFiles[3] = "DevExpress.XtraEditors.v8.3.dll";
                OldFiles[4] = "DevExpress.XtraGrid.v8.3.dll";
                OldFiles[5] = "DevExpress.XtraLayout.v8.3.dll";
                OldFiles[6] = "DevExpress.XtraNavBar.v8.3.dll";
                OldFiles[7] = "DevExpress.XtraPrinting.v8.3.dll";
                OldFiles[8] = "DevExpress.XtraReports.v8.3.dll";
                OldFiles[9] = "DevExpress.XtraScheduler.v8.3.Core.dll";
                OldFiles[10] = "DevExpress.XtraScheduler.v8.3.dll";
                OldFiles[11] = "DevExpress.XtraScheduler.v8.3.Printing.dll";
                OldFiles[12] = "DevExpress.XtraTreeList.v8.3.dll";
                OldFiles[13] = "DevExpress.XtraVerticalGrid.v8.3.dll";
                OldFiles[14] = "DevExpress.Data.v9.2.dll";
                OldFiles[15] = "DevExpress.Utils.v9.2.dll";
                OldFiles[16] = "DevExpress.XtraBars.v9.2.dll";
                OldFiles[17] = "DevExpress.XtraEditors.v9.2.dll";
                OldFiles[18] = "DevExpress.XtraGrid.v9.2.dll";
                OldFiles[19] = "DevExpress.XtraLayout.v9.2.dll";
                OldFiles[20] = "DevExpress.XtraNavBar.v9.2.dll";
                OldFiles[21] = "DevExpress.XtraPrinting.v9.2.dll";
                OldFiles[22] = "DevExpress.XtraReports.v9.2.dll";
                OldFiles[23] = "DevExpress.XtraScheduler.v9.2.Core.dll";
                OldFiles[24] = "DevExpress.XtraScheduler.v9.2.dll";
                OldFiles[25] = "DevExpress.XtraTreeList.v9.2.dll";
                OldFiles[26] = "DevExpress.XtraVerticalGrid.v9.2.dll";
            }
            catch (System.Exception errError)
            {
                /// Error Handling / LOGGING %%%%%%
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), errError, false);
                System.Environment.Exit(0);
            }
            //-----------Error Handling end -----------

        }
        
        /// <summary>
        /// Finds the net work pathfrom client XML.
        /// </summary>
        /// <param name="dicCBFolders">The dic CB folders.</param>
        /// <param name="objCurrFolder">The obj curr folder.</param>
        /// <returns></returns>
        private string FindNetWorkPathfromClientXML(Dictionary<string, cCBFolders> dicCBFolders, Outlook.MAPIFolder objCurrFolder)
        {
            //////%%catch error start %%//////
            if (!cCommonFunctions.LogAndCheck("FindNetWorkPathfromClientXML", "CalendarBrowserLoader.clsMain", "", ""))
                return "";
            //////%%catch error end failed %%//////

            //----------- Error Handling start ----------
            string strTempFolderpath = "";
            // Returns a path only when every link holds: the dictionary and folder are present,
            // the folder's EntryID is a key, and CBStatic.IsCBNetwokFolder accepts the stored
            // NetworkPath. Otherwise it returns "".
            try
            {
                
                if (dicCBFolders != null)
                {
                    if (objCurrFolder != null)
                    {
                        // The dictionary is keyed by Outlook EntryID, so a folder that was moved
                        // keeps its match while it keeps its EntryID.
                        if (dicCBFolders.ContainsKey(objCurrFolder.EntryID))
                        {
                            cCBFolders objSettings = dicCBFolders[objCurrFolder.EntryID];
                            if (CBStatic.IsCBNetwokFolder(objSettings.NetworkPath))
                            {
                                strTempFolderpath = objSettings.NetworkPath;
                            }
                        }
                    }
                }
            }
            catch 
            {
                // Any failure, for example reading EntryID from a folder that is no longer
                // available, yields "". Callers treat "" as not a Calendar Browser folder.
                strTempFolderpath = "";                
            }

            return strTempFolderpath;
            //-----------Error Handling end -----------
        }
        
        /// <summary>
        /// Subs the upgrade existing CB.
        /// </summary>
        /// <param name="objOLCode">The obj OL code.</param>
        public void subUpgradeExistingCB(cCBOutlookCode objOLCode)
        {
            //////%%catch error start %%//////
            if (!cCommonFunctions.LogAndCheck("subUpgradeExistingCB", "CalendarBrowserLoader.clsMain", "", ""))
                return;
            //////%%catch error end failed %%//////

            //######### Dimenssion Start ##########
            CCBHiddenFields objCCBHiddenFields = new CCBHiddenFields();
            //######### Dimenssion End ##########
            cXMLSettings objxml=new cXMLSettings();
            // Both dictionaries are filled by ReadXMLSettings through ref. Only dicCBFolders is
            // used below, as the second source for recognising a folder.
            Dictionary<string, CBCommonCodes.cCBFolders> dicCBFolders = new Dictionary<string, CBCommonCodes.cCBFolders>();
            Dictionary<string, CBCommonCodes.cCBFolders> dicNetworkfolders = new Dictionary<string, CBCommonCodes.cCBFolders>();
            // This call is outside the try block, so an exception here goes up to
            // subUpgradeRepair, which logs it and exits.
            objxml.ReadXMLSettings(ref dicCBFolders,ref dicNetworkfolders);
            //////%%catch error start %%//////
            try
            {
                string strTempPath = "";
                string strMsg = "";
                Outlook.MAPIFolder objTempFolder = null;
                
                try
                {
                    // Starts from the folder open in the active Outlook window. If there is no
                    // explorer or the call fails, objTempFolder stays null and the picker opens
                    // instead.
                    objTempFolder = cCommonFunctions.OutlookApp.ActiveExplorer().CurrentFolder;
                }
                catch 
                {
                    
                }
                // Repeats until some folder is obtained. Cancelling the picker asks for
                // confirmation: Yes ends the process, No opens the picker again.
                while (true)
                {
                    if (objTempFolder == null)
                    {
                         objTempFolder = objOLCode.PickOutlookFolder(null);
                    }

                    if (objTempFolder != null)
                    {
                        break;
                    }
                    else
                    {
                        strMsg = "Are you sure you want to exit the upgrade/repair option?";
                        if (cCommonFunctions.ShowMessageBox(strMsg, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                        {
                            System.Environment.Exit(0);
                            break;
                        }
                    }
                }

            // Target of the goto jumps below. Each jump re-reads the URL of the current folder and
            // tests it again from the start.
            IsValidFolder:
                if (objTempFolder != null)
                {
                    // WebViewURL is the folder's home page address. Upper-casing it lets the
                    // Contains tests below match HOMEPAGEFILE whatever its casing, and a null URL
                    // is turned into "".
                    strTempPath = objTempFolder.WebViewURL;
                }

                if (string.IsNullOrEmpty(strTempPath))
                {
                    strTempPath = "";
                }
                else
                {
                    strTempPath = strTempPath.ToUpper();
                }

                {
                    // The loop runs while none of four tests recognises the folder: the URL
                    // contains either home page name, the XML settings hold a valid path for it,
                    // or its hidden field holds one. A folder whose URL ends in
                    // CALENDARBROWSER7.HTM skips the loop entirely.
                    while (!(strTempPath.Contains(HOMEPAGEFILE) || strTempPath.Contains(HOMEPAGEFILEV6.ToUpper()) || !String.IsNullOrEmpty(FindNetWorkPathfromClientXML( dicCBFolders, objTempFolder))) && string.IsNullOrEmpty(objCCBHiddenFields.GetNWPathFromHiddenField(objTempFolder)))
                    {
                        // Every pass asks for a new folder. The one checked before is discarded.
                        objTempFolder = objOLCode.PickOutlookFolder(null);
                        if (objTempFolder == null)
                        {
                            // A cancelled picker is confirmed like the one above. No jumps back to
                            // the label and keeps looking.
                            strMsg = "Are you sure you want to exit the upgrade/repair option?";
                            if (cCommonFunctions.ShowMessageBox(strMsg, System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                            {
                                System.Environment.Exit(0);
                            }
                            else
                            {
                                goto IsValidFolder;
                            }
                        }
                        else
                        {
                            // Only mail and post folders are accepted. Any other folder type shows
                            // the invalid-folder message, and the loop opens the picker again.
                            if (objTempFolder.DefaultItemType == Outlook.OlItemType.olMailItem ||
                                    objTempFolder.DefaultItemType == Outlook.OlItemType.olPostItem)
                            {
                                if (objTempFolder != null)
                                {                                    

                                    // The default Inbox is rejected by comparing EntryIDs. The
                                    // goto then re-tests the same folder at the label, and unless
                                    // it qualifies there, the picker opens again.
                                    if (objTempFolder.EntryID == cCommonFunctions.OutlookApp.GetNamespace("MAPI").GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox).EntryID)
                                    {
                                        strMsg ="Inbox folder cannot be selected for this operation!" + "\nPlease select a different folder.";
                                        cCommonFunctions.ShowMessageBox(strMsg, System.Windows.Forms.MessageBoxButtons.OK);
                                        goto IsValidFolder;
                                    }
                                    // The parent of the default Inbox, the root of the default
                                    // store, is rejected the same way.
                                    if (objTempFolder.EntryID == cCommonFunctions.OutlookApp.GetNamespace("MAPI").GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox).Parent.EntryID)
                                    {
                                        strMsg = "Root folder cannot be selected for this operation!" + "\nPlease select a subfolder folder.";
                                        cCommonFunctions.ShowMessageBox(strMsg, System.Windows.Forms.MessageBoxButtons.OK);
                                        goto IsValidFolder;
                                    }

                                    // The URL is recomputed for the new folder. Without this, the
                                    // break test would still see the previous folder's URL.
                                    if (string.IsNullOrEmpty(objTempFolder.WebViewURL))
                                        strTempPath = "";
                                        else                                         
                                        strTempPath = objTempFolder.WebViewURL.ToUpper();
                                    // Uses the same four tests as the loop condition. When one
                                    // matches, the loop ends with this folder selected. When none
                                    // matches, the picker simply opens again with no message.
                                    if (strTempPath.Contains(HOMEPAGEFILE) || strTempPath.Contains(HOMEPAGEFILEV6.ToUpper()) || !string.IsNullOrEmpty(FindNetWorkPathfromClientXML(dicCBFolders, objTempFolder))||!string.IsNullOrEmpty(objCCBHiddenFields.GetNWPathFromHiddenField(objTempFolder)))
                                            break;
                                }
                                else
                                {
                                    cCommonFunctions.ShowMessageBox(LNGINVALIDCBFOLDER, System.Windows.Forms.MessageBoxButtons.OK);
                                }
                            }
                            else
                            {
                                // The stale URL is cleared so that it cannot count toward the next
                                // test.
                                strTempPath = "";
                                cCommonFunctions.ShowMessageBox(LNGINVALIDCBFOLDER, System.Windows.Forms.MessageBoxButtons.OK);
                            }

                        }
                    }
                }


                if (!string.IsNullOrEmpty(objTempFolder.WebViewURL) && objTempFolder.WebViewURL.ToLower().Contains(@"calendarbrowser"))
                {
                    cCommonVariables.strSelectedFolderpath = fncGetFolderPathFromHomepage(objTempFolder.WebViewURL);
                    // The URL must be read above before it is cleared here. The folder then stops
                    // showing the home page.
                    objTempFolder.WebViewURL = "";
                    objTempFolder.WebViewOn = false;
                }
                else if(!string.IsNullOrEmpty( FindNetWorkPathfromClientXML(dicCBFolders, objTempFolder)))
                {
                    cCommonVariables.strSelectedFolderpath = FindNetWorkPathfromClientXML(dicCBFolders, objTempFolder);
                }
                else
                {
                    cCommonVariables.strSelectedFolderpath = objCCBHiddenFields.GetNWPathFromHiddenField(objTempFolder);
                }

                // Stores the chosen path with the folder through
                // CBStatic.AddCBNwPathinHiddenField, the same hidden field the checks above can
                // read on a later run.
                CBStatic.AddCBNwPathinHiddenField(objTempFolder, cCommonVariables.strSelectedFolderpath);            
                
                    // Order matters. CreateRegistrySettingsFile trims the trailing slash from
                    // strSelectedFolderpath, and every following call reads the shared variable
                    // after that. This includes the XML files, because arguments are evaluated
                    // only when each call is made.
                    CreateRegistrySettingsFile(objTempFolder, cCommonVariables.strSelectedFolderpath);
                    CreateRegistryScriptingFile(objTempFolder);
                    CreateSettingXMLFile(objTempFolder, cCommonVariables.strSelectedFolderpath);
                    CreateAppDateXMLSettingFile(objTempFolder, cCommonVariables.strSelectedFolderpath);
                    // Hands "Reload" and the CBSETTINGSXML.txt file name to
                    // CBStatic.WriteSettingCallBack once all settings have been written.
                    CBStatic.WriteSettingCallBack("Reload", "CBSETTINGSXML.txt");
                    
                    // Folders holds only the direct subfolders, so web view is turned off one
                    // level down. Deeper folders keep their settings.
                    foreach (Outlook.MAPIFolder objSubFolder in objTempFolder.Folders)
                    {
                        objSubFolder.WebViewOn = false;
                        objSubFolder.WebViewURL = "";
                    }
               
                // Publishing the folder last means subUpgradeRepair sees a non-null oufRoot only
                // after every settings step has completed.
                oufRoot = objTempFolder;


            }

            //-----------Error Handling end -----------
            catch (System.Exception errError)
            {
                /// Error Handling / LOGGING %%%%%%
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), errError, false);
                System.Environment.Exit(0);
            }
        }

        /// <summary>
        /// Creates the app date XML setting file.
        /// </summary>
        /// <param name="oufTemp">The ouf temp.</param>
        /// <param name="NetworkPath">The network path.</param>
        public void CreateAppDateXMLSettingFile(Outlook.MAPIFolder oufTemp, string NetworkPath)
        {
            //////%%catch error start %%//////
            if (!cCommonFunctions.LogAndCheck("CreateAppDateXMLSettingFile", "CalendarBrowserLoader.clsMain", "", ""))
                return;
            //////%%catch error end failed %%//////

            //----------- Error Handling start ----------
            try
            {
                string strFolderPath;
                // Unlike CreateSettingXMLFile, this targets the application folder from
                // CBStatic.GetAppFolder, not the network folder.
                strFolderPath = CBStatic.GetAppFolder();
                strFolderPath = cCommonFunctions.ClearEndSlash(strFolderPath);
                // The global settings are created only when CBGLOBALSETTINGS.xml is absent. An
                // existing file is left unchanged, even if it describes a different folder.
                if (!System.IO.File.Exists(strFolderPath + @"\CBGLOBALSETTINGS.xml"))
                {
                    cXMLSettings objcXMLSettings = new cXMLSettings();
                    cCBFolders objcCBFolders = new cCBFolders();
                    Dictionary<string, CBCommonCodes.cCBFolders> dicSettings = new Dictionary<string, CBCommonCodes.cCBFolders>();

                    objcCBFolders.NetworkPath = NetworkPath;
                    objcCBFolders.OLFolderName = oufTemp.Name;
                    objcCBFolders.OlFolderEntryID = oufTemp.EntryID;
                    objcCBFolders.OLFolderStoreID = oufTemp.StoreID;

                    // The dictionary holds a single entry keyed by EntryID, the same key
                    // FindNetWorkPathfromClientXML looks up. This record sets no FolderPath.
                    dicSettings.Add(oufTemp.EntryID, objcCBFolders);
                    objcXMLSettings.SaveXMLSettings(dicSettings);
                }

            }
            catch (System.Exception errError)
            {
                /// Error Handling / LOGGING %%%%%%
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), errError, false);
                System.Environment.Exit(0);
            }
            //-----------Error Handling end -----------
        }

        /// <summary>
        /// Fncs the get folder path from homepage.
        /// </summary>
        /// <param name="strHomepagePath">The STR homepage path.</param>
        /// <returns></returns>
        public string fncGetFolderPathFromHomepage(string strHomepagePath)
        {
            //////%%catch error start %%//////
            if (!cCommonFunctions.LogAndCheck("fncGetFolderPathFromHomepage", "CalendarBrowserLoader.clsMain", "", ""))
                return "";
            //////%%catch error end failed %%//////

            //----------- Error Handling start ----------
            string strRESULT = "";
            try
            {
                strRESULT = strHomepagePath;
                strRESULT = strRESULT.Replace("file://", "");
                strRESULT = strRESULT.Replace("file:", "");
                
                // Removes the file name found by fncGetFileName, leaving the folder with its
                // trailing separator. For example, "C:\CB\CalendarBrowser.htm" becomes "C:\CB\".
                // When no separator is found, the empty name makes Replace throw, and the catch
                // below exits.
                strRESULT = strRESULT.Replace(fncGetFileName(strRESULT), "");
            }
            catch (System.Exception errError)
            {
                /// Error Handling / LOGGING %%%%%%
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), errError, false);
                System.Environment.Exit(0);
            }

            return strRESULT;
            //-----------Error Handling end -----------
        }

        /// <summary>
        /// Fncs the get file name.
        /// </summary>
        /// <param name="strLocation">The STR location.</param>
        /// <returns></returns>
        public string fncGetFileName(string strLocation)
        {

            //////%%catch error start %%//////
            if (!cCommonFunctions.LogAndCheck("fncGetFileName", "CalendarBrowserLoader.clsMain", "", ""))
                return "";
            //////%%catch error end failed %%//////

            //----------- Error Handling start ----------
            string strRESULT = "";
            try
            {
                {
                    // Scans from the last character down to index 1 for either slash and returns
                    // the text after it. "C:\CB\a.htm" gives "a.htm", while "a.htm" gives "". A
                    // null input throws, and the catch below ends the process.
                    for (int i = strLocation.Length - 1; i >= 1; i--)
                    {
                        if (strLocation.Substring(i, 1) == @"\" || strLocation.Substring(i, 1) == "/")
                        {
                            strRESULT = strLocation.Substring(i + 1);
                            break;
                        }
                    }
                }
            }
            catch (System.Exception errError)
            {
                /// Error Handling / LOGGING %%%%%%
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), errError, false);
                System.Environment.Exit(0);
            }

            return strRESULT;
            //-----------Error Handling end -----------
        }

        /// <summary>
        /// Creats the log.
        /// </summary>
        /// <param name="FunctionName">Name of the function.</param>
        /// <param name="className">Name of the class.</param>
        /// <param name="ErrorDescWithVersion">The error desc with version.</param>
        /// <param name="Comments">The comments.</param>
        /// <param name="folderPath">The folder path.</param>
        public void CreatLog(string FunctionName, string className, string ErrorDescWithVersion, string Comments, string folderPath)
        {
            try
            {
                //----- LOG FILE NAME ----- %%%%%%
                string strLogName = "My Installer Log";
                if (string.IsNullOrEmpty(strLogName))
                {
                    strLogName = "taltadexLog";
                }
                string strOSVersion = Environment.OSVersion.VersionString;

                //------------ Start logging information -----------------
                string strLogFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                
                // The log sits under folderPath, in a fixed subfolder and then a folder named
                // after the log. Both folders are created as needed, and the file is named like
                // its folder with .txt added.
                strLogFolder = folderPath+ @"\taltadex.com";
                if (!Directory.Exists( strLogFolder) )
                {
                    Directory.CreateDirectory( strLogFolder);
                }

                strLogFolder = strLogFolder + @"\" + strLogName;
                if (!Directory.Exists( strLogFolder))
                {
                    Directory.CreateDirectory( strLogFolder);
                }

                string strLogFileName = strLogFolder + @"\" + strLogName + ".txt";
                
                // true opens the file for appending, so each call adds one line: timestamp, class,
                // function, description and comments, separated by " -  ".
                StreamWriter objLogger = new StreamWriter(strLogFileName, true);
                objLogger.Write(System.DateTime.Now.ToString() + " -  " + className + " -  " + FunctionName + " -  " + ErrorDescWithVersion + " -  " + Comments + Environment.NewLine);
                
                objLogger.Flush();
                objLogger.Close();
                objLogger = null;

            }
            catch
            {

            }
            //------------ End logging information ------------------
        }

        /// <summary>
        /// Has no LogAndCheck gate and no try block, so any exception goes straight to
        /// CreateApplicationFiles, which returns false. File.Move and Directory.Move throw when the
        /// destination already exists, so an item of the same name already in OldFiles stops the
        /// method at that point.
        /// </summary>
        public void MoveCBOH(string folderPath)
        {
            //1. Check if directory or file exists.  
            if (!Directory.Exists(folderPath + @"\OldFiles"))
            {
                // The destination folder has to exist before anything can be moved into it.
                System.IO.Directory.CreateDirectory(folderPath + @"\OldFiles");
            }

            if (Directory.Exists(folderPath + @"\Old Files"))
            {
                // The whole folder named "Old Files" is moved inside OldFiles as a subfolder,
                // keeping its contents.
                Directory.Move(folderPath + @"\Old Files", folderPath + @"\OldFiles\Old Files");
            }
            if (Directory.Exists(folderPath + @"\images"))
            {
                // The images folder is moved aside as a whole. New images come from the page
                // archive, which is extracted after this method returns.
                Directory.Move(folderPath + @"\images", folderPath + @"\OldFiles\images");
            }
            if (File.Exists(folderPath + @"\ProjectJson.txt"))
            {
                File.Move(folderPath + @"\ProjectJson.txt", folderPath + @"\OldFiles\ProjectJson.txt");
            }
            if (File.Exists(folderPath + @"\CBOHAdapterLib.dll"))
            {
                File.Move(folderPath + @"\CBOHAdapterLib.dll", folderPath + @"\OldFiles\CBOHAdapterLib.dll");
            }
            if (File.Exists(folderPath + @"\HTMLEditor.dll"))
            {
                File.Move(folderPath + @"\HTMLEditor.dll", folderPath + @"\OldFiles\HTMLEditor.dll");
            }
            if (File.Exists(folderPath + @"\MultiLang.dll"))
            {
                File.Move(folderPath + @"\MultiLang.dll", folderPath + @"\OldFiles\MultiLang.dll");
            }
            if (File.Exists(folderPath + @"\CBOHAdapterLib.dll"))
            {
                File.Move(folderPath + @"\CBOHAdapterLib.dll", folderPath + @"\OldFiles\CBOHAdapterLib.dll");
            }

            // Library files of one version series are moved one by one by exact name. Names that
            // are not present are skipped.
            if (File.Exists(folderPath + @"\DevExpress.Data.v9.3.dll"))
            {
                File.Move(folderPath + @"\DevExpress.Data.v9.3.dll", folderPath + @"\OldFiles\DevExpress.Data.v9.3.dll");
            }
            if (File.Exists(folderPath + @"\DevExpress.Utils.v9.3.dll"))
            {
                File.Move(folderPath + @"\DevExpress.Utils.v9.3.dll", folderPath + @"\OldFiles\DevExpress.Utils.v9.3.dll");
            }
            if (File.Exists(folderPath + @"\DevExpress.XtraBars.v9.3.dll"))
            {
                File.Move(folderPath + @"\DevExpress.XtraBars.v9.3.dll", folderPath + @"\OldFiles\DevExpress.XtraBars.v9.3.dll");
            }
            if (File.Exists(folderPath + @"\DevExpress.XtraEditors.v9.3.dll"))
            {
                File.Move(folderPath + @"\DevExpress.XtraEditors.v9.3.dll", folderPath + @"\OldFiles\DevExpress.XtraEditors.v9.3.dll");
            }
            if (File.Exists(folderPath + @"\DevExpress.XtraGrid.v9.3.dll"))
            {
                File.Move(folderPath + @"\DevExpress.XtraGrid.v9.3.dll", folderPath + @"\OldFiles\DevExpress.XtraGrid.v9.3.dll");
            }
            if (File.Exists(folderPath + @"\DevExpress.XtraLayout.v9.3.dll"))
            {
                File.Move(folderPath + @"\DevExpress.XtraLayout.v9.3.dll", folderPath + @"\OldFiles\DevExpress.XtraLayout.v9.3.dll");
            }
            if (File.Exists(folderPath + @"\DevExpress.XtraNavBar.v9.3.dll"))
            {
                File.Move(folderPath + @"\DevExpress.XtraNavBar.v9.3.dll", folderPath + @"\OldFiles\DevExpress.XtraNavBar.v9.3.dll");
            }
            if (File.Exists(folderPath + @"\DevExpress.XtraPrinting.v9.3.dll"))
            {
                File.Move(folderPath + @"\DevExpress.XtraPrinting.v9.3.dll", folderPath + @"\OldFiles\DevExpress.XtraPrinting.v9.3.dll");
            }
            if (File.Exists(folderPath + @"\DevExpress.XtraReports.v9.3.dll"))
            {
                File.Move(folderPath + @"\DevExpress.XtraReports.v9.3.dll", folderPath + @"\OldFiles\DevExpress.XtraReports.v9.3.dll");
            }
            if (File.Exists(folderPath + @"\DevExpress.XtraScheduler.v9.3.Core.dll"))
            {
                File.Move(folderPath + @"\DevExpress.XtraScheduler.v9.3.Core.dll", folderPath + @"\OldFiles\DevExpress.XtraScheduler.v9.3.Core.dll");
            }
            if (File.Exists(folderPath + @"\DevExpress.XtraScheduler.v9.3.dll"))
            {
                File.Move(folderPath + @"\DevExpress.XtraScheduler.v9.3.dll", folderPath + @"\OldFiles\DevExpress.XtraScheduler.v9.3.dll");
            }
            if (File.Exists(folderPath + @"\DevExpress.XtraTreeList.v9.3.dll"))
            {
                File.Move(folderPath + @"\DevExpress.XtraTreeList.v9.3.dll", folderPath + @"\OldFiles\DevExpress.XtraTreeList.v9.3.dll");
            }
            if (File.Exists(folderPath + @"\DevExpress.XtraVerticalGrid.v9.3.dll"))
            {
                File.Move(folderPath + @"\DevExpress.XtraVerticalGrid.v9.3.dll", folderPath + @"\OldFiles\DevExpress.XtraVerticalGrid.v9.3.dll");
            }

            // The older executables, loaders and their symbols are moved last. Each is checked
            // separately, so a partial set moves without error.
            if (File.Exists(folderPath + @"\CBOH.exe"))
            {
                File.Move(folderPath + @"\CBOH.exe", folderPath + @"\OldFiles\CBOH.exe");
            }
            if (File.Exists(folderPath + @"\CBOH.pdb"))
            {
                File.Move(folderPath + @"\CBOH.pdb", folderPath + @"\OldFiles\CBOH.pdb");
            }
            if (File.Exists(folderPath + @"\CBOH64.exe"))
            {
                File.Move(folderPath + @"\CBOH64.exe", folderPath + @"\OldFiles\CBOH64.exe");
            }
            if (File.Exists(folderPath + @"\CBOH64.pdb"))
            {
                File.Move(folderPath + @"\CBOH64.pdb", folderPath + @"\OldFiles\CBOH64.pdb");
            }
            if (File.Exists(folderPath + @"\CBOHLoader.dll"))
            {
                File.Move(folderPath + @"\CBOHLoader.dll", folderPath + @"\OldFiles\CBOHLoader.dll");
            }
            if (File.Exists(folderPath + @"\CBOHLoader.pdb"))
            {
                File.Move(folderPath + @"\CBOHLoader.pdb", folderPath + @"\OldFiles\CBOHLoader.pdb");
            }
            if (File.Exists(folderPath + @"\DescriptionForm.exe"))
            {
                File.Move(folderPath + @"\DescriptionForm.exe", folderPath + @"\OldFiles\DescriptionForm.exe");
            }
            if (File.Exists(folderPath + @"\DescriptionForm.pdb"))
            {
                File.Move(folderPath + @"\DescriptionForm.pdb", folderPath + @"\OldFiles\DescriptionForm.pdb");
            }
            if (File.Exists(folderPath + @"\BookingInfoNet.exe"))
            {
                File.Move(folderPath + @"\BookingInfoNet.exe", folderPath + @"\OldFiles\BookingInfoNet.exe");
            }
            if (File.Exists(folderPath + @"\BookingInfoNet.pdb"))
            {
                File.Move(folderPath + @"\BookingInfoNet.pdb", folderPath + @"\OldFiles\BookingInfoNet.pdb");
            }

        }

    }
}
