/*
 * Runs the installer as a chain of modal wizard steps. The constructor first unpacks the embedded
 * helper libraries into a temp folder. The Load handler then hands over to the other-bitness
 * executable if needed and opens the first step. Each Show method opens one dialog and reads the
 * static GetSetFormAction value left when it closes, then calls the next or previous step or ends
 * the process. Steps go back and forth by nested calls, so the call stack grows with each move and
 * most paths end in Environment.Exit. The target folder lives in the static
 * cCommonVariables.strSelectedFolderpath and the chosen Outlook folder in oufTemp; earlier steps
 * set both and later steps read them.
 */
#region Namespaces

using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

#endregion

namespace CalendarBrowserLoader
{
    public partial class frmMain : System.Windows.Forms.Form
    {
        #region variables

        /// <summary>
        /// Startup folder handed to the constructor; AppFolderPath adds "CalendarBrowser" to it to
        /// propose a default install folder when none has been chosen yet.
        /// </summary>
        private string strStartUpPath;
        /// <summary>
        /// Bitness this executable was started for; frmMain_Load compares it with the detected
        /// Outlook bitness and hands over to the other executable when they differ.
        /// </summary>
        private bool _Is64bitOffice;
        /// <summary>
        /// Outlook folder picked in Settings; kept on the form so ShowFinishDialog can select it in
        /// Outlook, and so the finish and upgrade steps can release its COM reference.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.MAPIFolder oufTemp;

        #endregion
        #region Constructors
        /// <summary>
        /// Any exception here is swallowed, so a failed extraction or designer setup still yields a
        /// form; the wizard itself starts from the Load handler, not from here.
        /// </summary>
        public frmMain(string _strPathParameter, bool Is64bitOffice)
        {
            try
            {
                this.strStartUpPath = _strPathParameter;
                // Extraction runs before InitializeComponent, so the helper files are on disk
                // before any control is built and before Load starts the first step.
                this.WriteStartupDllToAppData();
                InitializeComponent();
                this._Is64bitOffice = Is64bitOffice;
            }
            catch 
            {
            }
        }
        #endregion
        #region Events

        private void frmMain_Load(object sender, EventArgs e)
        {
            // These static values on cCommonFunctions are set once, before any wizard step or
            // bitness check runs.
            taltadex.cCommonFunctions.ApplicationVersion =
                System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            taltadex.cCommonFunctions.ProductName = "Calendar Browser";
            taltadex.cCommonFunctions.ApplicationName = "Calendar Browser Installer";
            // Is64Bit first holds the detected Outlook bitness for the comparison below; once both
            // agree, it is overwritten with the launch flag.
            taltadex.cCommonFunctions.Is64Bit = taltadex.cCommonFunctions.Is64BitOutlookInstalled();
            // Example: a 64-bit build started while 32-bit Outlook is installed finds false here
            // against true, launches the 32-bit installer and ends this process.
            if (taltadex.cCommonFunctions.Is64Bit != this._Is64bitOffice)
            {
                // The sibling executable is looked up in the folder this process was loaded from,
                // after ClearEndSlash is applied to it.
                string strPathParameter = taltadex.cCommonFunctions.ClearEndSlash(AppDomain.CurrentDomain.SetupInformation.ApplicationBase);
                // Detected 32-bit Outlook selects CalendarBrowserInstaller.exe, and 64-bit selects
                // CalendarBrowserInstaller64.exe.
                if (taltadex.cCommonFunctions.Is64Bit == false) 
                {
                    strPathParameter += @"\CalendarBrowserInstaller.exe";
                }
                else 
                {
                    strPathParameter += @"\CalendarBrowserInstaller64.exe";
                }
                // The other installer is started with empty arguments, and this process exits at
                // once, so only the relaunched installer continues.
                taltadex.cCommonFunctions.ExecuteApplication(strPathParameter, "", false);
                Environment.Exit(0);
            }
            // Only reached when both values agree, so this stores the same value the comparison
            // already held.
            taltadex.cCommonFunctions.Is64Bit = this._Is64bitOffice;

            // The main form is hidden before the first step; its error text and Exit button belong
            // to this hidden form, and the wizard runs in separate dialogs.
            Hide();
            // Every step starts with LogAndCheck; a false result returns without showing that
            // step's dialog.
            if (!taltadex.cCommonFunctions.LogAndCheck("frmMain_Load", "CalendarBrowserLoader.frmMain", "", "")) return;
            try
            {
                ShowWelcomeDialog();
            }
            catch (Exception ex)
            {
                // Errors go to cErrorHandling with the caller's stack trace (skipping one frame,
                // with file info), and then the process ends; every step in this class closes the
                // same way.
                new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                Environment.Exit(0);
            }
        }
        #endregion

        #region cbinstaller starts with this
        /// <summary>
        /// First wizard step. Next chains into the license step and Exit ends the process; any
        /// other action returns to the caller with nothing further shown.
        /// </summary>
        private void ShowWelcomeDialog()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("ShowWelcomeDialog", "CalendarBrowserLoader.frmMain", "", "")) return;
            try
            {
                 // The welcome dialog gets the setup picture, the cb resource and the logo; the
                 // other steps pass the same cb resource and logo.
                 taltadex.Installer.frmWelcome objfrmCBWelcome = new taltadex.Installer.frmWelcome((Image)Properties.Resources.setup, Properties.Resources.cb, (Image)Properties.Resources.cblogo);
                 
                objfrmCBWelcome.ShowDialog();
                // GetSetFormAction is a static value left by the dialog that just closed; reading
                // it after ShowDialog returns is how every step learns which button was used.
                if (taltadex.Installer.cManageInstallation.GetSetFormAction == taltadex.Installer.cManageInstallation.FormAction.Next)
                {
                    // The next step runs as a nested call, and this dialog is hidden only after
                    // that whole chain of later steps has returned.
                    ShowLicenseDialog();
                    objfrmCBWelcome.Hide();
                }
                else if (taltadex.Installer.cManageInstallation.GetSetFormAction ==
                         taltadex.Installer.cManageInstallation.FormAction.Exit)
                {
                    objfrmCBWelcome.Hide();
                    this.Hide();
                    Environment.Exit(0);
                }
            }
            catch (Exception ex)
            {
                new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// License step. Next goes to the install-type choice, Exit ends the process and Previous
        /// goes back to the welcome step.
        /// </summary>
        private void ShowLicenseDialog()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("ShowLicenseDialog", "CalendarBrowserInstaller.frmMain", "", "")) return;
            try
            {
                taltadex.Installer.frmLicense objfrmLicense = new taltadex.Installer.frmLicense(Properties.Resources.cb, (Image)Properties.Resources.cblogo);
                objfrmLicense.ShowDialog();
                // The action is read again at each separate if. After a nested step returns, the
                // value shows whatever that step last set, not the button pressed on this dialog.
                if (taltadex.Installer.cManageInstallation.GetSetFormAction == taltadex.Installer.cManageInstallation.FormAction.Next)
                {
                    ShowChooseInstallation();
                    objfrmLicense.Hide();
                }
                if (taltadex.Installer.cManageInstallation.GetSetFormAction == taltadex.Installer.cManageInstallation.FormAction.Exit)
                {
                    objfrmLicense.Hide();
                    this.Hide();
                    Environment.Exit(0);
                }
                if (taltadex.Installer.cManageInstallation.GetSetFormAction == taltadex.Installer.cManageInstallation.FormAction.Previous)
                {
                    ShowWelcomeDialog();
                    objfrmLicense.Hide();
                }
            }
            catch (Exception ex)
            {
                new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Step that picks between a new install and an upgrade; Previous returns to the license
        /// step and Exit ends the process.
        /// </summary>
        private void ShowChooseInstallation()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("ShowChooseInstallation", "CalendarBrowserLoader.frmMain", "", "")) return;
            try
            {
                taltadex.Installer.frmChooseInstallation objfrmChooseInstallation = new taltadex.Installer.frmChooseInstallation(Properties.Resources.cb, (Image)Properties.Resources.cblogo);
                objfrmChooseInstallation.ShowDialog();
                if (taltadex.Installer.cManageInstallation.GetSetFormAction == taltadex.Installer.cManageInstallation.FormAction.Next)
                {
                    // IsNewIntallation decides the branch: a new install goes to folder selection
                    // with any earlier chosen folder preselected, otherwise the upgrade step runs.
                    if (objfrmChooseInstallation.IsNewIntallation == true)
                    {
                        // When strSelectedFolderpath is null or empty, ShowSelectFolderDialog
                        // falls back to the default built by AppFolderPath.
                        ShowSelectFolderDialog(cCommonVariables.strSelectedFolderpath);
                    }
                    else
                    {
                        ShowUpgradeDialog();
                    }
                    objfrmChooseInstallation.Hide();
                }
                if (taltadex.Installer.cManageInstallation.GetSetFormAction == taltadex.Installer.cManageInstallation.FormAction.Previous)
                {
                    ShowLicenseDialog();
                    objfrmChooseInstallation.Hide();
                }
                if (taltadex.Installer.cManageInstallation.GetSetFormAction == taltadex.Installer.cManageInstallation.FormAction.Exit)
                {
                    objfrmChooseInstallation.Hide();
                    this.Hide();
                    Environment.Exit(0);
                }
            }
            catch (Exception ex)
            {
                new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Copy step. The copy work itself runs through the callback handed to the dialog, and this
        /// method only routes to the next step from the action left afterwards.
        /// </summary>
        private void ShowStartCopyDialog()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("ShowStartCopyDialog", "CalendarBrowserLoader.frmMain", "", "")) return;
            try
            {
                taltadex.Installer.frmStartCopy objfrmCopy;
                // CallBackCopy is wrapped in the CopyFilesCallBack delegate that frmStartCopy
                // receives; through it the dialog reaches StartCopy with itself as the argument.
                taltadex.Installer.cManageInstallation.CopyFilesCallBack objCallBackCopy = new taltadex.Installer.cManageInstallation.CopyFilesCallBack(CallBackCopy);
                objfrmCopy = new taltadex.Installer.frmStartCopy(Properties.Resources.cb, (Image)Properties.Resources.loader8, objCallBackCopy, (Image)Properties.Resources.cblogo);
                objfrmCopy.ShowDialog();

                if (taltadex.Installer.cManageInstallation.GetSetFormAction == taltadex.Installer.cManageInstallation.FormAction.Next)
                {
                    // Next moves on to the Outlook settings only when a target folder has been
                    // recorded; with an empty path the method simply returns.
                    if (!string.IsNullOrEmpty(cCommonVariables.strSelectedFolderpath))
                    {
                        objfrmCopy.Hide();
                        ShowSettingsDialog(); 
                    }
                }
                // Previous reopens folder selection with the current folder preselected.
                if (taltadex.Installer.cManageInstallation.GetSetFormAction == taltadex.Installer.cManageInstallation.FormAction.Previous)
                {
                    ShowSelectFolderDialog(cCommonVariables.strSelectedFolderpath);
                    objfrmCopy.Hide();
                }
                if (taltadex.Installer.cManageInstallation.GetSetFormAction == taltadex.Installer.cManageInstallation.FormAction.Exit)
                {
                    objfrmCopy.Hide();
                    this.Hide();
                    Environment.Exit(0);
                }
            }
            catch (Exception ex)
            {
                new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Step that explains the Outlook folder choice, connects to Outlook and then runs Settings
        /// and the finish step.
        /// </summary>
        void ShowSettingsDialog()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("ShowSettingsDialog", "CalendarBrowserLoader.frmMain", "", "")) return;
            try
            {
                // The <BR> markers stay in this text and go to frmSettings as they are; other
                // messages in this class replace them with newlines before display.
                string strDesc = @"We recommend that you use a public folder or shared<BR>";
                strDesc += "mailbox for the Outlook installation, so that all users can<BR>";
                strDesc += "access the application. Appropriate permission<BR>";
                strDesc += "for this folder has to be set for all users.";
                // The second argument names the folder types that the picker in Settings accepts.
                taltadex.Installer.frmSettings objfrmSettings = new taltadex.Installer.frmSettings(Properties.Resources.cb, "Mail and Post Items", strDesc, (Image)Properties.Resources.cblogo);
                objfrmSettings.ShowDialog();
                if (taltadex.Installer.cManageInstallation.GetSetFormAction == taltadex.Installer.cManageInstallation.FormAction.Next)
                {
                    string strMessage = "You need Outlook 2007 or later to run this application.";
                    string strMessage2 = "<APP> will shut down now".Replace("<APP>", "Calendar Browser");
                    // GetOutlook receives the two messages to use if Outlook cannot be obtained;
                    // OutlookApp is checked afterwards to decide whether to go on.
                    taltadex.cCommonFunctions.GetOutlook(strMessage, strMessage2);
                    // Settings works through OutlookApp to pick and compare folders, so without an
                    // instance the installer hides and exits instead.
                    if (taltadex.cCommonFunctions.OutlookApp != null)
                    {
                        // Settings stores the chosen and configured folder in oufTemp, which
                        // ShowFinishDialog then uses.
                        Settings();
                        ShowFinishDialog();
                        objfrmSettings.Hide();
                    }
                    else 
                    {
                        objfrmSettings.Hide();
                        this.Hide();
                        Environment.Exit(0);
                    } 
                }
                if (taltadex.Installer.cManageInstallation.GetSetFormAction == taltadex.Installer.cManageInstallation.FormAction.Exit)
                {
                    objfrmSettings.Hide();
                    this.Hide();
                    Environment.Exit(0);
                }
            }
            catch (Exception ex)
            {
                new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Last step of a new install. Only the Exit action is handled; any other value returns to
        /// the caller without hiding the dialog or ending the process.
        /// </summary>
        private void ShowFinishDialog()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("ShowFinishDialog", "CalendarBrowserLoader.frmMain", "", "")) return;
            try
            {
                taltadex.Installer.frmFinish objfrmFinish = new taltadex.Installer.frmFinish(Properties.Resources.cb, true, (Image)Properties.Resources.cblogo);
                objfrmFinish.ShowDialog();
                if (taltadex.Installer.cManageInstallation.GetSetFormAction == taltadex.Installer.cManageInstallation.FormAction.Exit)
                {
                    // With example data requested, the generator is started from the install
                    // folder only if it exists there, and Outlook is left running.
                    if (objfrmFinish.IsLoadExampleData == true)
                    {
                        if (System.IO.File.Exists(cCommonVariables.strSelectedFolderpath + @"\CBCreateExampleData.exe"))
                        {
                            taltadex.cCommonFunctions.ExecuteApplication(cCommonVariables.strSelectedFolderpath +
                                                                          @"\CBCreateExampleData.exe", "", false);
                        }
                    }
                    else
                    {
                        // Without example data, Outlook's active explorer is switched to the
                        // installed folder before Outlook is quit.
                        if (this.oufTemp != null)
                        {
                            taltadex.cCommonFunctions.OutlookApp.ActiveExplorer().CurrentFolder = oufTemp;                            
                        }
                        if (taltadex.cCommonFunctions.OutlookApp != null)
                        {
                            taltadex.cCommonFunctions.OutlookApp.Quit();
                            // The wrapper's reference is released and the shared field cleared, so
                            // nothing later in the process reuses the released object.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(taltadex.cCommonFunctions.OutlookApp);
                            taltadex.cCommonFunctions.OutlookApp = null;
                        }
                    }
                    // oufTemp is released on both branches before the process ends.
                    if (oufTemp != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(oufTemp);
                        oufTemp = null;
                    }
                    objfrmFinish.Hide();
                    this.Hide();
                    Environment.Exit(0);
                }
            }
            catch (Exception ex)
            {
                new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                Environment.Exit(0);
            }

        }

        /// <summary>
        /// Folder selection step. It retries until a valid folder is given or the user leaves, and
        /// on success runs the copy step.
        /// </summary>
        private void ShowSelectFolderDialog(string SelectedPath)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("ShowSelectFolderDialog", "CalendarBrowserLoader.frmMain", "", "")) return;
            try
            {
                string strStaticPath = "";
                string strSelectedPath = "";
                // A folder from the caller wins; a null or empty one falls back to the
                // startup-based default, e.g. startup folder D:\Apps gives
                // D:\Apps\CalendarBrowser.
                if (!string.IsNullOrEmpty(SelectedPath))
                {
                    strStaticPath = taltadex.cCommonFunctions.ClearEndSlash(SelectedPath);
                }
                else
                {
                    strStaticPath = AppFolderPath();
                }
                // If no default can be built either, no dialog is shown and the method returns to
                // its caller.
                if (!string.IsNullOrEmpty(strStaticPath))
                {
                    taltadex.Installer.frmSelectFolder objfrmSelectFolder;

                    // A new dialog is created on each pass and always preloaded with
                    // strStaticPath, so a rejected entry is not shown again on retry.
                    while (true)
                    {
                        objfrmSelectFolder = new taltadex.Installer.frmSelectFolder(Properties.Resources.cb, strStaticPath, (Image)Properties.Resources.cblogo);
                        objfrmSelectFolder.ShowDialog();
                        if (taltadex.Installer.cManageInstallation.GetSetFormAction == taltadex.Installer.cManageInstallation.FormAction.Next)
                        {
                            // Next with an empty selection reopens the dialog without storing
                            // anything.
                            if (string.IsNullOrEmpty(objfrmSelectFolder.strSelectedPath))
                            {
                                continue;
                            }
                            // The entry is trimmed before ClearEndSlash and trimmed again before
                            // validation.
                            strSelectedPath = taltadex.cCommonFunctions.ClearEndSlash(objfrmSelectFolder.strSelectedPath.Trim());
                            // A folder that fails the checks reopens the dialog. A valid one is
                            // stored in the shared variable before the copy step, since
                            // CallBackCopy, StartCopy and the later steps read it from there.
                            if (IsSelectedPathCorrect(strSelectedPath.Trim()))
                            {
                                cCommonVariables.strSelectedFolderpath = strSelectedPath;
                                objfrmSelectFolder.Hide();
                                ShowStartCopyDialog();
                                break;
                            }
                            else
                            {
                                continue;
                            }
                        }
                        // Any action other than Next, such as Previous or Exit, leaves the loop
                        // here and is handled below.
                        break;
                    }  
                    // These checks also run after the copy chain returns, so an action value set
                    // by later steps can match here as well.
                    if (taltadex.Installer.cManageInstallation.GetSetFormAction == taltadex.Installer.cManageInstallation.FormAction.Previous)
                    {
                        ShowChooseInstallation();
                        objfrmSelectFolder.Hide();
                    }
                    if (taltadex.Installer.cManageInstallation.GetSetFormAction == taltadex.Installer.cManageInstallation.FormAction.Exit)
                    {
                        objfrmSelectFolder.Hide();
                        this.Hide();
                        Environment.Exit(0);
                    }
                }
            }
            catch (Exception ex)
            {
                new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Upgrade step. Next goes to the upgrade finish step, Previous back to the install-type
        /// choice, and Exit ends the process.
        /// </summary>
        private void ShowUpgradeDialog()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("ShowUpgradeDialog", "CalendarBrowserLoader.frmMain", "", "")) return;
            try
            {
                // RunUpgrade is handed to frmUpgrade as an InstallerCallBack, so the upgrade work
                // runs when that dialog invokes it, not in this method.
                taltadex.Installer.cManageInstallation.InstallerCallBack objCallBack =
                    new taltadex.Installer.cManageInstallation.InstallerCallBack(RunUpgrade);
                  taltadex.Installer.frmUpgrade objfrmUpgrade = new taltadex.Installer.frmUpgrade(Properties.Resources.cb, objCallBack, (Image)Properties.Resources.cblogo);
                 
                 objfrmUpgrade.ShowDialog();
                
                if (taltadex.Installer.cManageInstallation.GetSetFormAction == taltadex.Installer.cManageInstallation.FormAction.Next)
                {
                    ShowFinishUpgradeDialog();
                    objfrmUpgrade.Hide();
                }
                if (taltadex.Installer.cManageInstallation.GetSetFormAction == taltadex.Installer.cManageInstallation.FormAction.Previous)
                {
                    ShowChooseInstallation();
                    objfrmUpgrade.Hide();
                }
                if (taltadex.Installer.cManageInstallation.GetSetFormAction == taltadex.Installer.cManageInstallation.FormAction.Exit)
                {
                    objfrmUpgrade.Hide();
                    this.Hide();
                    Environment.Exit(0);
                }
            }
            catch (Exception ex)
            {
                new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// The process always exits at the end of this method, whether the dialog returned Exit or
        /// another action, or an exception was logged.
        /// </summary>
        private void ShowFinishUpgradeDialog()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("ShowFinishUpgradeDialog", "CalendarBrowserLoader.frmMain", "", "")) return;
            try
            {
                taltadex.Installer.frmFinishUpgrade objfrmFinish = new taltadex.Installer.frmFinishUpgrade(Properties.Resources.cb, (Image)Properties.Resources.cblogo);

                objfrmFinish.ShowDialog();
                if (taltadex.Installer.cManageInstallation.GetSetFormAction == taltadex.Installer.cManageInstallation.FormAction.Exit)
                {
                    objfrmFinish.Hide();
                }
                // In the upgrade path Settings is not called by this class, so oufTemp is released
                // here only if something earlier set it.
                if (oufTemp != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oufTemp);
                    oufTemp = null;
                }
            }
            catch (Exception ex)
            {
                new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
            this.Hide();
            Environment.Exit(0);
        }
        #endregion

        #region cbwriteathelper methods

        /// <summary>
        /// Builds the default install folder from strStartUpPath; returns an empty string when
        /// there is no startup folder or when LogAndCheck fails.
        /// </summary>
        private string AppFolderPath()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("AppFolderPath", "CalendarBrowserLoader.frmMain", "", "")) return ""; 
            string strStaticPath = "";
            try
            {
                strStaticPath = taltadex.cCommonFunctions.ClearEndSlash(strStartUpPath);
                if (!string.IsNullOrEmpty(strStaticPath))
                {
                    // A two-character tail is compared with a single backslash, so the two never
                    // match and the separator is added on every call; e.g. D:\Apps becomes
                    // D:\Apps\ and then D:\Apps\CalendarBrowser.
                    if (strStaticPath.Substring(strStaticPath.Length - 2) != @"\")
                    {
                        strStaticPath = strStaticPath.Trim() + @"\";
                    }
                    strStaticPath += "CalendarBrowser";
                    return strStaticPath;
                }
                else
                {
                    return "";
                }
            }
            catch (Exception ex)
            {
                new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                // On error the value built so far is returned, so the caller may get the startup
                // folder without the CalendarBrowser suffix.
                return strStaticPath;
            }
        }

        /// <summary>
        /// Accepts a folder that already exists, or one that matches IsValidFilePath and can be
        /// created. A 201-character path is rejected with a message before the disk is touched,
        /// while an existing C:\Data returns true without the pattern check.
        /// </summary>
        private bool IsSelectedPathCorrect(string selectedPath)
        {
            bool blIsCorrect = false;
            if (!taltadex.cCommonFunctions.LogAndCheck("IsSelectedPathCorrect", "CalendarBrowserLoader.frmMain", "", "")) return blIsCorrect; 
            try
            {
                if (selectedPath.Length > 200)
                {
                    string strError = "The folder path you have selected should not be greater than 200 letters!\nPlease select a folder path well within this limit.";
                    taltadex.cCommonFunctions.ShowMessageBox(strError, MessageBoxButtons.OK);
                    blIsCorrect = false;
                    return blIsCorrect;
                }

                // Existing folders skip the pattern check entirely, so only new folders must have
                // the absolute form IsValidFilePath expects.
                if (!System.IO.Directory.Exists(selectedPath))
                {
                    if (IsValidFilePath(selectedPath))
                    {
                        try
                        {
                            try
                            {
                                // The folder is created during validation, so it already exists
                                // when the copy step runs, and a missing write permission shows up
                                // here.
                                System.IO.Directory.CreateDirectory(selectedPath);
                            }
                            catch 
                            {
                                // On failure the message names the folder, with its <BR> turned
                                // into a newline, and then CBStatic.ApplicationEnd is called.
                                taltadex.cCommonFunctions.ShowMessageBox(
                                    "You do not have write permission at [FOLDERPATH].<BR>Please get write permission from your network admin and try again.".Replace
                                        ("[FOLDERPATH]", selectedPath).Replace("<BR>",Environment.NewLine), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                                CBCommonCodes.CBStatic.ApplicationEnd();                               
                            }
                            blIsCorrect = true;
                        }
                        catch
                        {
                            blIsCorrect = false;
                        }
                    }
                    else
                    {
                        blIsCorrect = false;
                    }
                }
                else
                {
                    blIsCorrect = true;
                }
            }
            catch (Exception ex)
            {
                new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                blIsCorrect = false;
            }
            return blIsCorrect;
        }

        /// <summary>
        /// Accepts paths that start with a drive letter and colon or with a backslash. After that
        /// comes either a single backslash or segments that each start with a backslash and a
        /// non-backslash character and contain none of / : * ? &lt; &gt; double quote or |. C:\,
        /// C:\Apps\CB and \\server\share match; Apps\CB, C: and C:\Apps\CB? do not.
        /// </summary>
        public bool IsValidFilePath(string path)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("IsValidFilePath", "CalendarBrowserLoader.frmMain", "", "")) return false; 
            try
            {
                bool blIsvalid = false;
                string strpattern = @"^(([a-zA-Z]\:)|(\\))(\\{1}|((\\{1})[^\\]([^/:*?<>""|]*))+)$";

                Regex regex_pattern = new Regex(strpattern,RegexOptions.Compiled | RegexOptions.IgnoreCase);
                try
                {
                    // A null path makes IsMatch throw, and the inner catch turns that into false.
                    blIsvalid = regex_pattern.IsMatch(path);
                }
                catch
                {
                    blIsvalid = false;
                }
                return blIsvalid;
            }
            catch (Exception ex)
            {
                new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                return false;
            }
        }
      
        #endregion

        #region CallBack
        /// <summary>
        /// Target of the CopyFilesCallBack handed to frmStartCopy; it runs the install only when a
        /// target folder has been recorded, and an error ends the process.
        /// </summary>
        private void CallBackCopy(string comments, taltadex.Installer.frmStartCopy objfrmCopy)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("CallBackCopy", "CalendarBrowserLoader.frmMain", "", "")) return; 
            try
            { 
                if (!string.IsNullOrEmpty(cCommonVariables.strSelectedFolderpath))
                {
                    StartCopy(objfrmCopy);
                }
            }
            catch (Exception ex)
            {
                new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Installs into the chosen folder, ends running product processes, forces a garbage
        /// collection, runs the client tool check and, unless aborted, returns to folder selection.
        /// </summary>
        private void StartCopy(taltadex.Installer.frmStartCopy objfrmCopy)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("StartCopy", "CalendarBrowserLoader.frmMain", "", "")) return; 
            try
            {
                    bool blInstallationAborted = false;
                    clsMain objMain = new clsMain();

                    if (!string.IsNullOrEmpty(cCommonVariables.strSelectedFolderpath))
                    {
                        // subInstall gets the target folder and the flags true and false; its
                        // return value is kept as the abort flag.
                        blInstallationAborted = objMain.subInstall(cCommonVariables.strSelectedFolderpath, true,false);
                        // Product processes are ended after the install and before the client tool
                        // check, and a full garbage collection is forced between the two.
                        KillCBProcess();
                        System.GC.Collect();
                        // After [PRODUCT] and <BR> are replaced, the text has three lines starting
                        // "There is a new version of the Calendar Browser Client Tool available!".
                        string strMessageRestart = "There is a new version of the [PRODUCT] Client Tool available!<BR>Do you want to upgrade?<BR>Note: Outlook needs to be restarted.";
                        strMessageRestart = strMessageRestart.Replace("[PRODUCT]", "Calendar Browser");
                        strMessageRestart = strMessageRestart.Replace("<BR>", Environment.NewLine);
                            // The label of the dialog that invoked the callback is written
                            // directly, so objfrmCopy must be that live dialog.
                            objfrmCopy.lblCopying.Text = "Please wait. Working with Calendar Browser Client Tool";
                        // cClientTool gets the install folder and the restart message; it is used
                        // once for CheckClientTools and then dropped.
                        CBCommonCodes.cClientTool objcClientTool = new CBCommonCodes.cClientTool(cCommonVariables.strSelectedFolderpath, strMessageRestart);
                        objcClientTool.CheckClientTools();
                        objcClientTool = null;

                        // Only a run that subInstall did not flag as aborted goes back to the
                        // folder step, with the chosen folder preselected.
                        if (blInstallationAborted == false)
                        {
                            ShowSelectFolderDialog(cCommonVariables.strSelectedFolderpath);
                        }                    
                    }
                    else 
                    {
                        return;
                    }        
            }
            catch (Exception ex)
            {
                new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                Environment.Exit(0);
            }
        }

        #endregion

        #region dlls

        /// <summary>
        /// Unpacks the helper libraries into a fixed folder under the user's temp path, creating it
        /// first; Path.GetTempPath ends in a separator, so the folder is &lt;temp&gt;\CBSetupTemp.
        /// </summary>
        private void WriteStartupDllToAppData()
        {
            try
            {
                string strAppDataTemp = System.IO.Path.GetTempPath() + "CBSetupTemp";
                if (!System.IO.Directory.Exists(strAppDataTemp))
                {
                    try
                    {
                        System.IO.Directory.CreateDirectory(strAppDataTemp);
                    }
                    catch 
                    {
                        // A temp folder that cannot be created is fatal: a message box names the
                        // folder and the process exits before any library is written.
                        MessageBox.Show("You do not have write permission at [FOLDERPATH].<BR>Please get write permission from your network admin and try again.".Replace
                                ("[FOLDERPATH]", strAppDataTemp).Replace("<BR>",Environment.NewLine), "Calendar Browser", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                        System.Environment.Exit(0);                              
                    }                    
                }
                CreateStartupDll(strAppDataTemp);
            }
            catch (Exception ex) 
            {
                
                // Other errors only show their message, and construction of the form goes on.
                MessageBox.Show(ex.Message);
            }
        }
        /// <summary>
        /// Writes each embedded helper into the folder, replacing existing copies: 32- and 64-bit
        /// variants alike, plus .pdb files. WriteFileToTemp swallows its own errors, so one failed
        /// file does not stop the rest. An exception while reading a resource ends the sequence
        /// silently.
        /// </summary>
        public void CreateStartupDll(string strFolderPath)
        {
            try
            {
                byte[] objFile;
                string strFilenameWithPath = "";

                objFile = CalendarBrowserLoader.Properties.Resources.taltadex;
                strFilenameWithPath = strFolderPath + @"\taltadex.dll";
                WriteFileToTemp(objFile, strFilenameWithPath, true);

                objFile = CalendarBrowserLoader.Properties.Resources.taltadex1;
                strFilenameWithPath = strFolderPath + @"\taltadex.pdb";
                WriteFileToTemp(objFile, strFilenameWithPath, true);

                strFilenameWithPath = strFolderPath + @"\SafeTaltadex.dll";
                objFile = CalendarBrowserLoader.Properties.CBHelperResources.SafeTaltadex;
                WriteFileToTemp(objFile, strFilenameWithPath, true);

                objFile = CalendarBrowserLoader.Properties.CBHelperResources.Safetaltadex64;
                strFilenameWithPath = strFolderPath + @"\Safetaltadex64.dll";
                WriteFileToTemp(objFile, strFilenameWithPath, true);

                objFile = CalendarBrowserLoader.Properties.Resources.CBCommonCodes;
                strFilenameWithPath = strFolderPath + @"\CBCommonCodes.dll";
                WriteFileToTemp(objFile, strFilenameWithPath, true);

                objFile = CalendarBrowserLoader.Properties.Resources.CBCommonCodes1;
                strFilenameWithPath = strFolderPath + @"\CBCommonCodes.pdb";
                WriteFileToTemp(objFile, strFilenameWithPath, true);

                objFile = CalendarBrowserLoader.Properties.CBHelperResources.SecurityManager_2005;
                strFilenameWithPath = strFolderPath + @"\SecurityManager.2005.dll";
                WriteFileToTemp(objFile, strFilenameWithPath, true);

                objFile = CalendarBrowserLoader.Properties.CBHelperResources.secman;
                strFilenameWithPath = strFolderPath + @"\secman.dll";
                WriteFileToTemp(objFile, strFilenameWithPath, true);

                objFile = CalendarBrowserLoader.Properties.CBHelperResources.secman64;
                strFilenameWithPath = strFolderPath + @"\secman64.dll";
                WriteFileToTemp(objFile, strFilenameWithPath, true);

                objFile = CalendarBrowserLoader.Properties.CBHelperResources.System_Web_Extensions;
                strFilenameWithPath = strFolderPath + @"\System.Web.Extensions.dll";
                WriteFileToTemp(objFile, strFilenameWithPath, true);

                objFile = CalendarBrowserLoader.Properties.CBHelperResources.Interop_SHDocVw;
                strFilenameWithPath = strFolderPath + @"\Interop.SHDocVw.dll";
                WriteFileToTemp(objFile, strFilenameWithPath, true);

                objFile = CalendarBrowserLoader.Properties.CBHelperResources.Ionic_Zip;
                strFilenameWithPath = strFolderPath + @"\Ionic.Zip.dll";
                WriteFileToTemp(objFile, strFilenameWithPath, true);

                objFile = CalendarBrowserLoader.Properties.CBHelperResources.Ionic_Zip1;
                strFilenameWithPath = strFolderPath + @"\Ionic.Zip.pdb";
                WriteFileToTemp(objFile, strFilenameWithPath, true);
            }
            catch (Exception ) { }
        }
        /// <summary>
        /// Writes the bytes to the path, deleting an existing file first when OverWrite is set;
        /// FileMode.Create would also truncate an existing file. Closing the BinaryWriter closes
        /// the FileStream too. All errors are ignored, so callers get no signal that a file was not
        /// written.
        /// </summary>
        private void WriteFileToTemp(byte[] objFile, string fileNameWithFolderPath, bool OverWrite)
        {
            try
            {
                if (OverWrite)
                {
                    if (System.IO.File.Exists(fileNameWithFolderPath))
                    {
                        System.IO.File.Delete(fileNameWithFolderPath);
                    }
                }
                System.IO.FileStream objFileStream = new System.IO.FileStream(fileNameWithFolderPath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
                System.IO.BinaryWriter objBinaryWriter = new System.IO.BinaryWriter(objFileStream);
                objBinaryWriter.Write(objFile);
                objBinaryWriter.Flush();
                objBinaryWriter.Close();
            }
            catch { }
        }
        #endregion
        #region RunUpgrageHelper=======================================================================================

        /// <summary>
        /// Asks for an Outlook folder until a suitable one is picked, then configures it and writes
        /// the settings files for the install folder. The folder stays in oufTemp for the finish
        /// step.
        /// </summary>
        public void Settings()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("Settings", "CalendarBrowserLoader.frmMain", "", "")) return; 

            try
            {
                clsMain objMain = new clsMain();
                CBCommonCodes.cCBOutlookCode objCBOutlookCode = new CBCommonCodes.cCBOutlookCode();

                bool blCancelledOnce = false;
                string strTest = "";
                while (true)
                {
                    // PickOutlookFolder is called with null and gives back the chosen folder, or
                    // null when the picker is cancelled.
                    oufTemp = objCBOutlookCode.PickOutlookFolder(null);
                    if (oufTemp == null)
                    {
                        // The first cancel shows the picker again without asking. From then on
                        // blCancelledOnce stays true, so every later cancel asks whether to exit,
                        // and No shows the picker again.
                        if (blCancelledOnce == false)
                        {
                            blCancelledOnce = true;
                            continue;
                        }
                        if (taltadex.cCommonFunctions.ShowMessageBox("Are you sure you want to exit?", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                        {
                            Environment.Exit(0);
                        }
                        else
                        {
                            continue;
                        }
                    }
                    // Only mail or post folders qualify; any other type shows a message and the
                    // loop asks again.
                    if (oufTemp.DefaultItemType == Microsoft.Office.Interop.Outlook.OlItemType.olMailItem || oufTemp.DefaultItemType == Microsoft.Office.Interop.Outlook.OlItemType.olPostItem)
                    {
                        if (oufTemp != null)
                        {
                            // The pick is compared by EntryID with the default Inbox and then with
                            // the Inbox's parent folder. Either match shows a message and the
                            // picker opens again; any other mail or post folder ends the loop.
                            if (oufTemp.EntryID == taltadex.cCommonFunctions.OutlookApp.GetNamespace("MAPI").GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox).EntryID)
                            {
                                strTest = "Installing to Inbox folder is not supported!\nPlease select a different folder.";
                                taltadex.cCommonFunctions.ShowMessageBox(strTest, MessageBoxButtons.OK);
                                continue;
                            }
                            else if (oufTemp.EntryID == taltadex.cCommonFunctions.OutlookApp.GetNamespace("MAPI").GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderInbox).Parent.EntryID)
                            {
                                strTest = "Installing to root folder is not supported!\nPlease select a subfolder folder.";
                                taltadex.cCommonFunctions.ShowMessageBox(strTest, MessageBoxButtons.OK);
                                continue;
                            }
                            else
                            {
                                break;
                            }
                        }
                        else
                        {
                            continue;
                        }

                    }
                    else
                    {
                        strTest = "You need to select an outlook folder of Mail/Post type!";
                        taltadex.cCommonFunctions.ShowMessageBox(strTest, MessageBoxButtons.OK);
                    }
                }
                // Any web view on the folder is cleared and switched off before
                // FixOutlookViewandPath sets it up for the install folder.
                oufTemp.WebViewURL = "";
                oufTemp.WebViewOn = false;
                objCBOutlookCode.FixOutlookViewandPath(oufTemp, cCommonVariables.strSelectedFolderpath);
                    if (oufTemp != null)
                    {
                        // The registry settings, registry scripting, settings XML and app data XML
                        // files are written in this order. After that comes a Reload entry for
                        // CBSETTINGSXML.txt, and Outlook's active explorer is switched to the
                        // folder.
                        objMain.CreateRegistrySettingsFile(oufTemp, cCommonVariables.strSelectedFolderpath);
                        objMain.CreateRegistryScriptingFile(oufTemp);
                        objMain.CreateSettingXMLFile(oufTemp, cCommonVariables.strSelectedFolderpath);
                        objMain.CreateAppDateXMLSettingFile(oufTemp, cCommonVariables.strSelectedFolderpath);
                        CBCommonCodes.CBStatic.WriteSettingCallBack("Reload","CBSETTINGSXML.txt");
                        taltadex.cCommonFunctions.OutlookApp.ActiveExplorer().CurrentFolder = oufTemp;
                    }
            }
            catch (Exception ex)
            {
                new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Ends the product's helper processes by name, 64-bit variants included; it is called
        /// before and around the steps that replace files in the install folder.
        /// </summary>
        private void KillCBProcess()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("KillCBProcess", "CalendarBrowserLoader.frmMain", "", "")) return; 
            try
            {
                // The array size must match the number of names filled in below, so adding a
                // process means raising 13 as well.
                string[] objArrayStr = new string[13];
                objArrayStr[0] = "BOOKINGINFONET";
                objArrayStr[1] = "CBBOOKINGINFO";
                objArrayStr[2] = "CBMONITORING";
                objArrayStr[3] = "CBOH";
                objArrayStr[4] = "CBOH64";
                objArrayStr[5] = "CBLOADGROUPS";
                objArrayStr[6] = "CBLOADGROUPS64";
                objArrayStr[7] = "CBARCHIVE";
                objArrayStr[8] = "CBARCHIVE64";
                objArrayStr[9] = "CBADMINNET";
                objArrayStr[10] = "CBADMINNET64";
                objArrayStr[11] = "CBOVERVIEWNET";
                objArrayStr[12] = "CBOVERVIEWNET64";
                taltadex.cCommonFunctions.KillProcess(objArrayStr);
            }
            catch (Exception ex)
            {
                new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Target of the InstallerCallBack handed to frmUpgrade. It connects to Outlook, ends
        /// product processes and runs subUpgradeRepair, then clears the upgrade registry marker,
        /// quits and releases Outlook, rewrites the core binaries from embedded resources and
        /// checks the client tools.
        /// </summary>
        private void RunUpgrade(string comments)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("RunUpgrade", "CalendarBrowserLoader.frmMain", "", "")) return;
            
            try
            {
                clsMain objMain = new clsMain();
                string strMessage = "You need Outlook 2000 or later to run this application.";
                string strMessage2 = "<APP> will shut down now".Replace("<APP>", "Calendar Browser");
                // Outlook is obtained before the repair so that the instance can be quit and fully
                // released further down.
                taltadex.cCommonFunctions.GetOutlook(strMessage, strMessage2);
                KillCBProcess();
                objMain.subUpgradeRepair();
                try
                {
                    // Removes the Upgrading value under the product's key in HKEY_CURRENT_USER.
                    // DeleteValue throws when the value is absent; that error, like any other
                    // here, is ignored and the upgrade goes on.
                    string s = "Software\\taltadex.nu\\CalendarBrowser";
                    using (Microsoft.Win32.RegistryKey objRegKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(s, true))
                    {
                        if (objRegKey != null)
                        {
                            objRegKey.DeleteValue("Upgrading");
                        }
                    }
                }
                catch
                {
                }

                // Processes are ended at several points: before the repair, after it, after
                // Outlook is released and again before the client tool check.
                KillCBProcess();
                objMain = null;
                if (oufTemp != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(oufTemp);
                }
                // ReleaseComObject returns the remaining reference count, and the loop repeats
                // until it reaches zero, so every reference on the Outlook wrapper is dropped
                // after Quit.
                if (taltadex.cCommonFunctions.OutlookApp != null)
                {
                    taltadex.cCommonFunctions.OutlookApp.Quit();
                    while (System.Runtime.InteropServices.Marshal.ReleaseComObject(taltadex.cCommonFunctions.OutlookApp) > 0) ;
                }
                System.GC.Collect();
                KillCBProcess();
                // Files go straight into the upgrade folder with overwrite enabled. The monitoring
                // tool, CBCommonCodes and taltadex binaries and their .pdb files are replaced by
                // the copies embedded in this installer.
                string UpgradePath = taltadex.cCommonFunctions.ClearEndSlash(cCommonVariables.strSelectedFolderpath);
                #region Move Files

                byte[] objFile = CalendarBrowserLoader.Properties.Resources.CBMonitoring;
                string strFileName = UpgradePath + @"\CBMonitoring.exe";
                taltadex.cCommonFunctions.CreateFilefromByte(objFile, strFileName, true);

                objFile = CalendarBrowserLoader.Properties.Resources.CBMonitoring1;
                strFileName = UpgradePath + @"\CBMonitoring.pdb";
                taltadex.cCommonFunctions.CreateFilefromByte(objFile, strFileName, true);
                
                objFile = CalendarBrowserLoader.Properties.Resources.CBCommonCodes;
                strFileName = UpgradePath + @"\CBCommonCodes.dll";
                taltadex.cCommonFunctions.CreateFilefromByte(objFile, strFileName, true);
                objFile = null;

                objFile = CalendarBrowserLoader.Properties.Resources.CBCommonCodes1;
                strFileName = UpgradePath + @"\CBCommonCodes.pdb";
                taltadex.cCommonFunctions.CreateFilefromByte(objFile, strFileName, true);
                objFile = null;

                objFile = CalendarBrowserLoader.Properties.Resources.taltadex;
                strFileName = UpgradePath + @"\taltadex.dll";
                taltadex.cCommonFunctions.CreateFilefromByte(objFile, strFileName, true);
                objFile = null;

                objFile = CalendarBrowserLoader.Properties.Resources.taltadex1;
                strFileName = UpgradePath + @"\taltadex.pdb";
                taltadex.cCommonFunctions.CreateFilefromByte(objFile, strFileName, true);
                objFile = null;

                #endregion

                string strMessageRestart = "There is a new version of the [PRODUCT] Client Tool available!<BR>Do you want to upgrade?<BR>Note: Outlook needs to be restarted.";
                strMessageRestart = strMessageRestart.Replace("[PRODUCT]", "Calendar Browser");
                strMessageRestart = strMessageRestart.Replace("<BR>", Environment.NewLine);

                // Same restart message as in StartCopy; product processes are ended once more
                // between creating the client tool object and running its check.
                CBCommonCodes.cClientTool objcClientTool = new CBCommonCodes.cClientTool(cCommonVariables.strSelectedFolderpath, strMessageRestart);
                KillCBProcess();
                objcClientTool.CheckClientTools();
                objcClientTool = null;
                System.GC.Collect();            
            }
            catch (Exception ex)
            {
                new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                Environment.Exit(0);
            }
        }
        /// <summary>
        /// Moves CBAdmin.exe, CBOverview.exe, CBBookingInfo.exe and CBClientSetup.exe from the
        /// folder into its "old files" subfolder, creating that subfolder if needed. A subfolder
        /// that cannot be created leads to a permission message and CBStatic.ApplicationEnd.
        /// </summary>
        private void Movev5FilesToSeparateFolder(string strFolerPath)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("Movev5FilesToSeparateFolder", "CalendarBrowserLoader.frmMain", "", "")) return; 
            try
            {
                string strV5files = strFolerPath + @"\old files";
                if (!System.IO.Directory.Exists(strV5files))
                {
                    try
                    {
                        System.IO.Directory.CreateDirectory(strV5files);
                    }
                    catch 
                    {
                       taltadex.cCommonFunctions.ShowMessageBox(
                                        "You do not have write permission at [FOLDERPATH].<BR>Please get write permission from your network admin and try again.".Replace
                                            ("[FOLDERPATH]", strV5files).Replace("<BR>",Environment.NewLine), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                       CBCommonCodes.CBStatic.ApplicationEnd();    
                    }                   
                }
                // Checked again because creation above may have failed; the moves run only when
                // the subfolder is really there.
                if (System.IO.Directory.Exists(strV5files))
                {
                    if (System.IO.File.Exists(strFolerPath + @"\CBAdmin.exe"))
                    {
                        // An existing copy in the subfolder is deleted first, because File.Move
                        // throws when the destination file already exists.
                        if (System.IO.File.Exists(strV5files + @"\CBAdmin.exe"))
                        {
                            System.IO.File.Delete(strV5files + @"\CBAdmin.exe");
                        }
                        System.IO.File.Move(strFolerPath + @"\CBAdmin.exe", strV5files + @"\CBAdmin.exe");
                    }
                    if (System.IO.File.Exists(strFolerPath + @"\CBOverview.exe"))
                    {
                        if (System.IO.File.Exists(strV5files + @"\CBOverview.exe"))
                        {
                            System.IO.File.Delete(strV5files + @"\CBOverview.exe");
                        }
                        System.IO.File.Move(strFolerPath + @"\CBOverview.exe", strV5files + @"\CBOverview.exe");
                    }
                    if (System.IO.File.Exists(strFolerPath + @"\CBBookingInfo.exe"))
                    {
                        if (System.IO.File.Exists(strV5files + @"\CBBookingInfo.exe"))
                        {
                            System.IO.File.Delete(strV5files + @"\CBBookingInfo.exe");
                        }
                        System.IO.File.Move(strFolerPath + @"\CBBookingInfo.exe", strV5files + @"\CBBookingInfo.exe");
                    }
                    if (System.IO.File.Exists(strFolerPath + @"\CBClientSetup.exe"))
                    {
                        if (System.IO.File.Exists(strV5files + @"\CBClientSetup.exe"))
                        {
                            System.IO.File.Delete(strV5files + @"\CBClientSetup.exe");
                        }
                        System.IO.File.Move(strFolerPath + @"\CBClientSetup.exe", strV5files + @"\CBClientSetup.exe");
                    }
                }
            }
            catch (Exception ex)
            {
                new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                Environment.Exit(0);
            }
        }
        #endregion

        /// <summary>
        /// Exit button of the hidden main form; it ends the process at once, without releasing
        /// Outlook or touching the temp folder.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            System.Environment.Exit(0);
        }

    }

}
