/*
 * Hosts the HTML settings page in a WebBrowser and answers the page's requests for loading, saving
 * and editing the shared calendar settings. Startup runs as a chain of steps. The form first
 * checks whether Outlook's bitness matches this build and relaunches the other build if it does
 * not. A timer then shows the loader and a background worker loads the settings, after which the
 * page is navigated and the loader is hidden once the document has finished loading. The page
 * reaches this form through ObjectForScripting, which is why the class is COM-visible and its
 * entry points are public. Those entry points are LoadSettings, RenameCalendar, GetDecimalFormat,
 * ReplaceParameter and LngPhraseLCID, and all of them share the ObjCommonSettings object loaded at
 * startup.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using CBCommonCodes;
using taltadex;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;
using Application = System.Windows.Forms.Application;
using Microsoft.Win32;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Web.Script.Serialization;
using System.Diagnostics;

namespace CBAdminNETLoader.Forms
{
    [ComVisible(true), PermissionSet(SecurityAction.Demand, Name="FullTrust")]
	[PermissionSet(SecurityAction.LinkDemand, Name="FullTrust"), DockingAttribute(DockingBehavior.AutoDock), ClassInterfaceAttribute(ClassInterfaceType.AutoDispatch)]
    public partial class frmMain : Form
    {
        #region Variables
        /// <summary>
        /// Set in frmMain_Load with ExitOnOutlookClose on, and held in a field so it stays
        /// referenced for the life of the form.
        /// </summary>
        private cOutlookCloseEventHandler ObjOLClose;
        /// <summary>
        /// Created only when the loader is first shown, so hiding the loader before that does
        /// nothing.
        /// </summary>
        private cAddLoader objLoader = null;
        /// <summary>
        /// Tells which build this process is, as passed to the constructor; it picks the build to
        /// relaunch and the overview process name to kill.
        /// </summary>
        bool _Is64bitExe = false;
        bool IsDocCompleted = false;
        /// <summary>
        /// Passed by ref to cLoadCommonSettings.LoadSettings during startup, which may fill it in.
        /// </summary>
        cCBFolders objTempCBFolder = null;
        /// <summary>
        /// The settings loaded at startup, which every entry point of the page reads and changes.
        /// </summary>
        cSettings ObjCommonSettings = null;
        cLoadCommonSettings objLoadSettings = null;
        #endregion
        #region Constructor
        /// <summary>
        /// The caller passes the bitness of the running build so that frmMain_Load can compare it
        /// with Outlook's bitness.
        /// </summary>
        public frmMain(bool is64Bit)
        {
            _Is64bitExe = is64Bit;
            InitializeComponent();
        }
        #endregion

        #region Events
        /// <summary>
        /// Each handler below first calls cCommonFunctions.LogAndCheck and returns at once if it
        /// reports false; caught exceptions are handed to cErrorHandling with a stack trace that
        /// skips one frame and captures file and line details.
        /// </summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            ObjOLClose = new cOutlookCloseEventHandler();
            ObjOLClose.ExitOnOutlookClose = true;

            CBStatic.setLangObject();
            this.Text = "Calendar Browser " + CBStatic.objLang.LNGSETTING;

            cCommonFunctions.ApplicationVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            cCommonFunctions.ApplicationName = "Calendar Browser Settings";
            cCommonFunctions.ProductName = "Calendar Browser";
            cCommonFunctions.IsExe = true;
            // Application name, version and product name are set before this call and before the
            // bitness check, so logging and error reports already carry them.
            if (cCommonFunctions.LogAndCheck("frmMain_Load", "CBAdminNETLoader.Forms.frmMain", "", "") == false) return;
            try
            {
                cCommonFunctions.Is64Bit = cCommonFunctions.Is64BitOutlookInstalled();
                // The Outlook build must match this build for interop. For example, a 64-bit exe
                // on a machine with 32-bit Outlook starts CBAdminNET.exe from the startup folder
                // and exits, and a 32-bit exe facing 64-bit Outlook starts CBAdminNET64.exe.
                if (cCommonFunctions.Is64Bit != _Is64bitExe)
                {
                    string startupPath = CBStatic.GetStartupPath();
                    if (_Is64bitExe)
                        startupPath = startupPath + "\\CBAdminNET.exe";
                    else
                        startupPath = startupPath + "\\CBAdminNET64.exe";
                    cCommonFunctions.ExecuteApplication(startupPath, "", false);
                    // Exits the process straight away without waiting for the launched build, so
                    // only one settings window remains.
                    Environment.Exit(0);
                }
                this.BringToFront();
                // The heavy loading is deferred to the timer so that the form can be shown before
                // work starts.
                timStartUP.Enabled = true;
            }
            catch (Exception ex)
            {
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Fires once: the timer disables itself first, so loading is started a single time.
        /// </summary>
        private void timStartUP_Tick(object sender, EventArgs e)
        {
            timStartUP.Enabled = false;
            if (cCommonFunctions.LogAndCheck("timStartup_Tick", "CBAdminNETLoader.Forms.frmMain", "", "") == false) return;
            try
            {
                webSettings.Visible = false;
                Loader(true, CBStatic.objLang.LNGLOADINGPRODUCTSETTINGSPLEASEWAIT.Replace("[PRODUCT]", cCommonFunctions.ProductName).Replace(
                    "<BR>", Environment.NewLine));
                // Continues in objBGSettings_DoWork (StartupCode) on a worker thread, and then in
                // objBGSettings_RunWorkerCompleted.
                objBGSettings.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Loads the shared settings into ObjCommonSettings; the root folder comes back through
        /// rootItem and objTempCBFolder through ref.
        /// </summary>
        private void StartupCode()
        {
            if (cCommonFunctions.LogAndCheck("StartupCode", "CBAdminNETLoader.Forms.frmMain", "", "") == false) return;
            try
            {
                MAPIFolder rootItem = null;
                string strReloadSettingFile = CBStatic.GetStartupPath();
                
                objLoadSettings = new cLoadCommonSettings();
                bool getCalendarsOnly = false;
                // Of the flags passed to LoadSettings, getCalendarsOnly is false so the full
                // settings are loaded, not just the calendar list.
                ObjCommonSettings = objLoadSettings.LoadSettings(Application.StartupPath, ref rootItem,
                  ref objTempCBFolder, getCalendarsOnly, true, false, false, false);
                // Without settings or a live Outlook application there is nothing to edit, so the
                // application exits instead of showing the page.
                if (ObjCommonSettings == null || cCommonFunctions.OutlookApp == null)
                {
                    Application.Exit();
                    return;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Shows the loader with strMessage when ShowLoader is true, or hides it when false; the
        /// loader is attached to this form and created on first use.
        /// </summary>
        private void Loader(bool ShowLoader, string strMessage)
        {
            if (cCommonFunctions.LogAndCheck("Loader", "CBAdminNETLoader.Forms.frmMain", "", "") == false) return;
            try
            {
                if ((objLoader == null) & ShowLoader)
                {
                    objLoader = new cAddLoader(this, 12);
                }
                if (ShowLoader == true)
                {
                    objLoader.ShowLoader(strMessage, cCommonFunctions.ProductName);
                }
                // Both checks use the non-short-circuit & operator, which is harmless here because
                // neither operand has side effects; a hide before any show is skipped.
                if ((ShowLoader == false) & (objLoader != null))
                {
                    objLoader.HideLoader();
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Runs on the BackgroundWorker thread, and RunWorkerCompleted follows once it returns.
        /// </summary>
        private void objBGSettings_DoWork(object sender, DoWorkEventArgs e)
        {
            StartupCode();
        }

        /// <summary>
        /// ObjectForScripting is set before navigation, so script on CBSettings.html can call this
        /// form's public methods as soon as the page runs; script errors are hidden from the user.
        /// </summary>
        private void objBGSettings_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            webSettings.ScriptErrorsSuppressed = true;
            webSettings.ObjectForScripting = this;
            webSettings.Navigate(CBStatic.GetCBHTMLPath("CBSettings.html"));
        }

        /// <summary>
        /// Ends the startup chain by removing the loader and revealing the page that was hidden in
        /// timStartUP_Tick.
        /// </summary>
        private void webSettings_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (cCommonFunctions.LogAndCheck("webPages_DocumentCompleted", "CBAdminNETLoader.Forms.frmMain", "", "") == false) return;
            try
            {
                Loader(false,"");
                webSettings.Visible = true;
            }
            catch (Exception ex)
            {
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
		#endregion
		
        #region Public Functions
        /// <summary>
        /// Single entry point for the page: message picks the action and parameters carries its
        /// data, such as a calendar name or the settings JSON. Every path that is not handled and
        /// every exception returns an empty string, so the page sees "" both for "nothing" and for
        /// failure.
        /// </summary>
        public string LoadSettings(string message, string parameters)
        {
            if (cCommonFunctions.LogAndCheck("LoadSettings", "CBAdminNETLoader.Forms.frmMain", "", "") == false) return "";
            try
            {
                cOutlookCode objOLCode = new cOutlookCode();
                // Cancel ends the process immediately, so nothing from the page is saved.
                if (message == "Cancel")
                {
                    Environment.Exit(0);
                }
                // ChangeTitle only switches the window title between the settings caption and the
                // email-to-supplier caption; it then falls through the remaining checks and
                // returns "".
                if (message == "ChangeTitle")
                {
                    if (parameters == "Setting")
                    {
                        this.Text = "Calendar Browser " + CBStatic.objLang.LNGSETTING;
                    }
                    else
                        this.Text = "Calendar Browser " + CBStatic.objLang.LNGEMAILTOSUPPLIER;
                }
                JavaScriptSerializer json = new JavaScriptSerializer();
                // OK saves everything that the page sends as settings JSON and then ends the
                // process, so nothing after this block runs for OK.
                if (message == "OK")
                {
                    webSettings.Visible = false;
                    Loader(true, CBStatic.objLang.LNGSAVINGSETTINGSPLEASEWAIT);
                    // Any running overview process of the same bitness is killed before the save
                    // begins.
                    KillOverviewIfRunning();
                    
                    // Turns each backslash-backslash-slash sequence in the text into
                    // backslash-slash before deserializing. For example, the characters a\\/b
                    // become a\/b, which the JSON reader then reads as a/b.
                    parameters = parameters.Replace("\\\\/", "\\/");
                    // The root folder is fetched before ObjCommonSettings is replaced by the
                    // deserialized object, and it is put back afterwards because the JSON does not
                    // carry it.
                    MAPIFolder rootFolder = ObjCommonSettings.GetRootFolder();
                    ObjCommonSettings = json.Deserialize<cSettings>(parameters);
                    ObjCommonSettings.SetRootFolder(rootFolder);
                    foreach (KeyValuePair<string, cResourceDescription> resource in ObjCommonSettings.Calendars)
                    {
                        // DoEvents lets the loader repaint while each calendar's description,
                        // rates and seats are saved to the root folder.
                        Application.DoEvents();
                        cResourceDescription objCalendar = resource.Value;
                        objCalendar.SaveResourceDesc(resource.Value.ResourceDescHTML, objCalendar.HourlyRate.ToString(),
                            resource.Value.HourlyRateII.ToString(), resource.Value.Seats, false, ObjCommonSettings.GetRootFolder());
                    }
                    ObjCommonSettings.SaveSettings();
                    Loader(false, "");
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(rootFolder);
                    // The root folder obtained above is released before exit because this block
                    // owns that COM reference.
                    Environment.Exit(0);
                }
                string strJsonReturn = "";
                // Returns the current settings as JSON for the page to fill its controls.
                if (message == "LoadSetting")
                {
                    strJsonReturn = json.Serialize(ObjCommonSettings);
                    return strJsonReturn;
                }
                // frmAddResource is shown modally and is expected to leave its result in
                // CBStatic.objNewResource. JavaScriptSerializer writes a null object as the text
                // "null", so that case means no resource was added; it falls through the other
                // checks and returns "".
                if (message == "AddNewCalendar")
                {
                    frmAddResource objAddResourceForm = new frmAddResource(ObjCommonSettings);
                    objAddResourceForm.ShowDialog();
                    strJsonReturn = json.Serialize(CBStatic.objNewResource);
                    if (strJsonReturn != "null")
                    {
                        // The new resource is keyed by its ResourceName, and the static slot is
                        // cleared so that a later add does not see it again.
                        ObjCommonSettings.Calendars.Add(CBStatic.objNewResource.ResourceName, CBStatic.objNewResource);
                        CBStatic.objNewResource = null;
                        return strJsonReturn;
                    }
                }
                // parameters is the calendar name, used as the Calendars key. The calendar stays
                // in the in-memory Calendars collection; the next OK replaces the whole settings
                // object with what the page sends.
                if (message == "RemoveCalendar")
                {
                    cResourceDescription objCalendar;
                    MAPIFolder rootFolder = null;
                    _PostItem pItem = null;
                    _PostItem pCalender = null;
                    MAPIFolder olCalFolder = null;
                    rootFolder = ObjCommonSettings.GetRootFolder();
                    objCalendar = ObjCommonSettings.Calendars[parameters];
                    if (objCalendar.cbCalendarType == CBStatic.cbCalendarType.CALENDAR)
                    {
                        // A CALENDAR type is a subfolder of the root folder with the same name,
                        // and that subfolder is deleted in Outlook.
                        olCalFolder = cCommonFunctions.GetSubFolder(rootFolder, parameters, false);
                        if (olCalFolder != null)
                        {
                            olCalFolder.Delete();
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(olCalFolder);
                        }
                        olCalFolder = null;
                    }
                    else if (objCalendar.cbCalendarType == CBStatic.cbCalendarType.PUBLIC)
                    {
                        // A PUBLIC calendar is a path line in the settings item's Folders
                        // property. Only the line equal to it is removed, together with its line
                        // break, so no empty line is left behind. For example, removing B from A, B, C on three lines
                        // leaves A and C on two lines.
                        pItem = (_PostItem)ObjCommonSettings.GetSettingsItem();
                        if (pItem != null)
                        {
                            string strPublicPaths = objOLCode.GetOLLongProperty(pItem, "Folders");
                            strPublicPaths = string.Join(Environment.NewLine, strPublicPaths.Split(new string[] { Environment.NewLine }, StringSplitOptions.None).Where(p => p != parameters).ToArray());
                            objOLCode.SetOLLongProperty(pItem, "Folders", strPublicPaths);
                            pItem.Save();
                            pItem.Close(OlInspectorClose.olSave);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pItem);
                            pItem = null;
                            // PUBLIC and SHARE calendars are also handled in the Outlook
                            // navigation pane through RemoveFolderFromNevigationPane, using the
                            // folder's EntryID and the root folder's name as the group name.
                            RemoveFolderFromNevigationPane(objCalendar.GetOutlookFolder(false).EntryID,ObjCommonSettings.GetRootFolder().Name);
                        }
                    }
                    else if (objCalendar.cbCalendarType == CBStatic.cbCalendarType.SHARE)
                    {
                        RemoveFolderFromNevigationPane(objCalendar.GetOutlookFolder(false).EntryID, ObjCommonSettings.GetRootFolder().Name);
                    }
                    if (rootFolder != null)
                    {
                        // For every calendar type, the post item in the root folder that is looked
                        // up by the calendar name is deleted.
                        pCalender = (_PostItem)rootFolder.Items[parameters];
                        if (pCalender != null)
                        {
                            pCalender.Delete();
                        }
                    }
                    // Writes CBSettingReload.txt with the root folder's EntryID through
                    // CBStatic.WriteSettingCallBack, here and after a rename.
                    CBStatic.WriteSettingCallBack(rootFolder.EntryID,"CBSettingReload.txt");
                    if (pItem != null)
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pItem);
                    if (pCalender != null)
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pCalender);
                    if (olCalFolder != null)
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(olCalFolder);
                }
                // Opens the Redemption folder picker and returns the chosen folder's path. A
                // cancel or a Redemption error leaves olRdoCalendar null, so the request falls
                // through and returns "".
                if (message == "BrowseCalendar")
                {
                    cCBOutlookCode objCBOutlook = new cCBOutlookCode();
                    Redemption.RDOFolder2 olRdoCalendar = null;
                    try
                    {
                        cRedemption objRedemption = new cRedemption();
                        olRdoCalendar = objRedemption.PickRDOFolder(1, CBStatic.objLang.LNGNOTCALEDARFOLDER);
                    }
                    catch
                    {
                        //we do not show messages from Redemption picking calendar
                    }
                    if (olRdoCalendar != null)
                    {
                        string FolderPath = olRdoCalendar.FolderPath;
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(olRdoCalendar);
                        olRdoCalendar = null;
                        // The collection after the release gives the runtime a chance to free COM
                        // wrappers at once, so the picked folder is not held open.
                        GC.Collect();
                        return FolderPath;
                    }
                }
                // Switches project codes to database mode and asks for a connection at the network
                // path; the result status is set to OK whatever blnCancel holds afterwards.
                if (message == "Database")
                {
                    ObjCommonSettings.blnProjectCodesFromDB = true;
                    bool blnCancel = false;
                    ObjCommonSettings.getConnection(ObjCommonSettings.objCBFolderInfo.NetworkPath, true, out blnCancel, false);
                    CBStatic.SetResultStatus(CBStatic.ResultState.RESULTOK);
                }

                // The three image requests share the file pick, the extension and the upload
                // folder under NetworkPath\CBPages\UploadFiles, which is created if missing. Each
                // returns the file name relative to that folder, or "" when no file is picked.
                if (message == "DefineImage" | message == "TempEditorImage" | message == "CalEditorImage")
                {
                    string strImageFile = cCommonFunctions.ShowOpenFileDialog("", "", "Image Files(*.BMP;*.JPG;*.GIF;*.PNG)|*.BMP;*.JPG;*.GIF;*.PNG", 1, true);
                    if (strImageFile == "") return "";

                    string[] strArray = strImageFile.Split('.');
                    // The extension is the text after the last dot of the whole path, so
                    // C:\pics\logo.final.png gives png.
                    string strImageExt = strArray[strArray.Count() - 1];

                    if (Directory.Exists(Path.Combine(ObjCommonSettings.objCBFolderInfo.NetworkPath, "CBPages\\UploadFiles")) == false)
                        Directory.CreateDirectory(Path.Combine(ObjCommonSettings.objCBFolderInfo.NetworkPath, "CBPages\\UploadFiles"));
                    // The name is encoded first, so that a calendar name such as Room A/B becomes
                    // a usable file name.
                    parameters = ReplaceParameter(parameters);
                    if (message == "DefineImage")
                    {
                        // DefineImage stores exactly one image per name, overwriting any earlier
                        // file with the same name and extension.
                        File.Copy(strImageFile, Path.Combine(ObjCommonSettings.objCBFolderInfo.NetworkPath, "CBPages\\UploadFiles\\" + parameters + "." + strImageExt), true);
                        return parameters + "." + strImageExt;
                    }
                    int iNbrImages = 0;
                    if ((message == "TempEditorImage"))
                    {
                        // Editor images are numbered from 1 by CheckImg. For example, if
                        // Temp_1.png and Temp_2.png already exist, the new file is Temp_3.png.
                        iNbrImages = CheckImg("Temp", 1, strImageExt);
                        File.Copy(strImageFile, Path.Combine(ObjCommonSettings.objCBFolderInfo.NetworkPath, "CBPages\\UploadFiles\\" + "Temp" + "_" + iNbrImages + "." + strImageExt), true);
                        return "Temp" + "_" + iNbrImages + "." + strImageExt;
                    }
                    if ((message == "CalEditorImage"))
                    {
                        iNbrImages = CheckImg(parameters, 1, strImageExt);
                        File.Copy(strImageFile, Path.Combine(ObjCommonSettings.objCBFolderInfo.NetworkPath, "CBPages\\UploadFiles\\" + parameters + "_" + iNbrImages + "." + strImageExt), true);
                        string strReturn = parameters + "_" + iNbrImages + "." + strImageExt;
                        return strReturn;
                    }
                }

                // Shows the license dialog for the settings item and returns "1" only if
                // registration ends in the REGISTERED state; otherwise it falls through to "".
                if (message == "PerformRegistration")
                {
                    _PostItem settingsItem = ObjCommonSettings.GetSettingsItem();
                    if (settingsItem != null)
                    {
                        ObjCommonSettings.ShowLicense(settingsItem);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(settingsItem);
                        settingsItem = null;
                        GC.Collect();
                        if (ObjCommonSettings.RegistgrationStatus == cCommonFunctions.RegStatus.REGISTERED)
                        {
                            return "1";
                        }
                    }

                }
                // Every message not handled above, including the empty result of a dialog, ends
                // here.
                return "";
            }
            catch (Exception ex)
            {
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }

        

        /// <summary>
        /// Kills every process named CBOVERVIEWNET, or CBOVERVIEWNET64 for the 64-bit build, and
        /// ignores any failure such as access being denied.
        /// </summary>
        private void KillOverviewIfRunning()
        {
            try
            {
                string existingProcessName = "";
                if (_Is64bitExe)
                    existingProcessName = "CBOVERVIEWNET64";
                else
                    existingProcessName = "CBOVERVIEWNET";
                Process[] proc = Process.GetProcessesByName(existingProcessName);
                if (proc != null)
                {
                    foreach (Process procces in proc)
                    {
                        string strProcessName = procces.ProcessName.ToUpper();
                        // The upper-case comparison makes the match case-insensitive on top of the
                        // filter already applied by GetProcessesByName.
                        if (strProcessName == existingProcessName.ToUpper())
                            procces.Kill();
                    }
                }
            }
            catch
            {
                //close silently
            }
        }

        /// <summary>
        /// Renames a calendar everywhere it is recorded. If OldName is not a Calendars key, nothing
        /// changes except that the reload file is still written and the result is set to OK.
        /// </summary>
        public void RenameCalendar(string OldName, string NewName)
        {
            if (cCommonFunctions.LogAndCheck("RenameCalendar", "CBAdminNetLoader.Form.frmMain", "", "") == false) return;
            cResourceDescription objCalendar = null;
            MAPIFolder rootFolder = null;
            MAPIFolder olCalFolder = null;
            _PostItem pItem = null;
            try
            {
                try
                {
                    string strNewFolderName = "";
                    string strOldName = "";
                    rootFolder = ObjCommonSettings.GetRootFolder();
                    strNewFolderName = NewName;
                    strOldName = OldName;
                    if (ObjCommonSettings.Calendars.ContainsKey(strOldName) == false)
                    {
                        return;
                    }

                    objCalendar = ObjCommonSettings.Calendars[strOldName];
                    // The root folder's post item that is looked up by the old name gets the new
                    // subject; failures here, such as no matching item, are ignored so that the
                    // rename continues.
                    try
                    {
                        _PostItem pCalender = (_PostItem)rootFolder.Items[strOldName];
                        if (pCalender != null)
                        {
                            pCalender.Subject = strNewFolderName;
                            pCalender.Save();
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pCalender);
                        }
                    }
                    catch { }
                    
                    // For CALENDAR types the Outlook subfolder is renamed first, and the entry is
                    // re-keyed only if that subfolder was found.
                    if (objCalendar.cbCalendarType == CBStatic.cbCalendarType.CALENDAR)
                    {
                        olCalFolder = cCommonFunctions.GetSubFolder(rootFolder, strOldName, false);
                        if (olCalFolder != null)
                        {
                            olCalFolder.Name = strNewFolderName;
                            if (ObjCommonSettings.Calendars.ContainsKey(strOldName))
                            {
                                cResourceDescription objCalendarTemp = ObjCommonSettings.Calendars[strOldName];
                                objCalendarTemp.ResourceName = strNewFolderName;
                                // Re-keying adds the entry under the new name and then removes the
                                // old key, with ResourceName updated so that the key and the name
                                // agree.
                                ObjCommonSettings.Calendars.Add(strNewFolderName, objCalendarTemp);
                                ObjCommonSettings.Calendars.Remove(strOldName);
                            }
                        }
                    }
                    olCalFolder = null;
                    if (objCalendar.cbCalendarType == CBStatic.cbCalendarType.PUBLIC)
                    {
                        pItem = ((_PostItem)ObjCommonSettings.GetSettingsItem());
                        if (pItem != null)
                        {
                            cOutlookCode objOLCode = new cOutlookCode();
                            // The line of the Folders text equal to the old name is replaced
                            // with the new one, and Close with olSave writes the item back.
                            string strPublicPaths = string.Join(Environment.NewLine, objOLCode.GetOLLongProperty(pItem, "Folders").Split(new string[] { Environment.NewLine }, StringSplitOptions.None).Select(p => p == strOldName ? strNewFolderName : p).ToArray());
                            objOLCode.SetOLLongProperty(pItem, "Folders", strPublicPaths);
                            pItem.Close(OlInspectorClose.olSave);
                            pItem = null;

                            if (ObjCommonSettings.Calendars.ContainsKey(strOldName))
                            {
                                cResourceDescription objCalendarTemp = ObjCommonSettings.Calendars[strOldName];
                                objCalendarTemp.ResourceName = strNewFolderName;
                                ObjCommonSettings.Calendars.Add(strNewFolderName, objCalendarTemp);
                                ObjCommonSettings.Calendars.Remove(strOldName);
                            }
                        }

                    }
                    else if (objCalendar.cbCalendarType == CBStatic.cbCalendarType.SHARE)
                    {
                        //do nothing
                    }
                }
                catch { }
                finally
                {
                    // Runs even when a step above failed, since the inner catch swallows errors,
                    // so the reload file is always written and any COM objects still held are
                    // released.
                    CBStatic.WriteSettingCallBack(rootFolder.EntryID,"CBSettingReload.txt");
                    if (pItem != null)
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(pItem);
                    if (olCalFolder != null)
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(olCalFolder);
                }
                // The result status is set to OK after any rename attempt that reaches this point,
                // whether or not a step failed.
                CBStatic.SetResultStatus(CBStatic.ResultState.RESULTOK);
            }
            catch(Exception ex)
            {
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        /// <summary>
        /// Returns the first number from i upward for which ImgName_i.ImgExt does not yet exist in
        /// the upload folder. Each existing file adds one level of recursion; for example,
        /// Room_1.jpg existing and Room_2.jpg missing gives 2.
        /// </summary>
        private int CheckImg(string ImgName, int i, string ImgExt)
        {
            string sname = ImgName + "_" + i + "." + ImgExt;
            if (File.Exists(Path.Combine(ObjCommonSettings.objCBFolderInfo.NetworkPath, "CBPages\\UploadFiles\\" + sname)))
            {
                i = CheckImg(ImgName, i + 1, ImgExt);
            }
            return i;
        }
        
        /// <summary>
        /// The button is 1x1 and transparent and is set as the form's CancelButton, so pressing
        /// Escape ends the process.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            Environment.Exit(0);
        }


        /// <summary>
        /// In the calendar module, finds the navigation group whose name equals CBGroupName
        /// ignoring case, then adds the folder with the given EntryID from that group to the first
        /// navigation group. strRemovedFolderName is never assigned, so every path returns an empty
        /// string.
        /// </summary>
        private string RemoveFolderFromNevigationPane(string EntryID, string CBGroupName)
        {
            if (cCommonFunctions.LogAndCheck("getRemovedFolderNameFromNavigationGroup", "CBOHLoader.cCalendarProcessor", "", "") == false) return "";
            _NavigationPane colNavPanes = null;
            _CalendarModule olCalModule = null;
            _NavigationGroup CBNavGroup = null;
            _NavigationGroups olNavGroups = null;
            _NavigationGroup DestNavGroup = null;
            bool blnFound;
            string strRemovedFolderName = "";
            try
            {
                blnFound = false;
                // The explorer is released as soon as its navigation pane has been read; the other
                // COM objects are released in the finally block.
                _Explorer olExplorer = (_Explorer)cCommonFunctions.OutlookApp.ActiveExplorer();
                colNavPanes = (_NavigationPane)olExplorer.NavigationPane;
                if (olExplorer != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(olExplorer);
                if (colNavPanes == null)
                {
                    return "";
                }

                olCalModule = (_CalendarModule)colNavPanes.Modules.GetNavigationModule(OlNavigationModuleType.olModuleCalendar);
                olNavGroups = (_NavigationGroups)olCalModule.NavigationGroups;
                // Outlook collections are 1-based, so the loop runs from 1 to Count. CBNavGroup
                // keeps the last group checked, which is the match when the loop breaks early.
                for (int i = 1; i <= olCalModule.NavigationGroups.Count; i++)
                {
                    CBNavGroup = (_NavigationGroup)olCalModule.NavigationGroups[(object)i];
                    if (CBNavGroup.Name.ToLower() == CBGroupName.ToLower())
                    {
                        blnFound = true;
                        break;
                    }
                }
                if (!blnFound)
                {
                    return "";
                }

                if (CBNavGroup == null)
                {
                    return "";
                }
                //Move to top of Calendar
                try
                {
                    // The first group is the destination; if it cannot be read, the pane is left
                    // unchanged.
                    DestNavGroup = (_NavigationGroup)olCalModule.NavigationGroups[(object)1];
                }
                catch
                {
                    //do not show error message - just leave the navigation pane alone
                }
                if (DestNavGroup != null)
                {
                    // Only the first folder whose EntryID matches is added, and the loop stops
                    // there.
                    foreach (_NavigationFolder navFolder in CBNavGroup.NavigationFolders)
                    {
                        if (navFolder.Folder.EntryID == EntryID)
                        {
                            DestNavGroup.NavigationFolders.Add(navFolder.Folder);
                            break;
                        }
                    }
                    
                }
                
                return strRemovedFolderName;
            }
            catch (Exception ex)
            {
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
            finally
            {
                if (colNavPanes != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(colNavPanes);
                if (olCalModule != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(olCalModule);
                if (CBNavGroup != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(CBNavGroup);
                if (olNavGroups != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(olNavGroups);
            }
        }

        /// <summary>
        /// Returns the decimal format string from cCommonFunctions, or "" on failure; the method is
        /// public, so the page's script can call it.
        /// </summary>
        public string GetDecimalFormat()
        {
            if (cCommonFunctions.LogAndCheck("GetDecimalFormat", "CBOverviewNETLoader.Forms.frmMain", "", "") == false) return "";
            try
            {
                string strDecFormat = cCommonFunctions.GetDecimalFormat();
                return cCommonFunctions.GetDecimalFormat();
            }
            catch (Exception ex)
            {
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }

        public string ReplaceParameter(string Parameter)
        {
            Parameter = Parameter.Replace(@"\", @"(@KBSS@)").Replace(@"/", @"(@KFSS@)").Replace(@"*", @"(@KMPS@)")
                .Replace("\"", @"(@KDCS@)")
                .Replace(":", @"(@KCNS@)").Replace("<", @"(@KOAS@)").Replace(">", @"(@KCAS@)")
                .Replace(@"?", @"(@KQMS@)").Replace(@"|", @"(@KOOS@)");
            return Parameter;
        }

        /// <summary>
        /// Gives the page the LCID of the loaded language object, so its script can pick matching
        /// phrases and formats.
        /// </summary>
        public int LngPhraseLCID()
        {
            return CBStatic.objLang.objMultiLang.GetLCID();
        }
        #endregion
    }
}
