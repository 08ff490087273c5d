/*
 * Runs as a hidden helper process: it reads a command string, carries out the requested actions
 * and exits without ever showing its own form. frmMain_Load prepares the shared RENTERAStatic
 * state (language, stored settings, data layer) and hands off to RunCommand. RunCommand checks the
 * command for Upgrade, DisplaySettings and ExcelReport in that order and can run several of them
 * in one pass. Storage setup goes from ShowSharingOptionsOrSettingsDialog through
 * CallSharingOptionsDialog and CreateDatabase to the Access, SQL Server or SharePoint creator, and
 * a failed setup leaves the shared connection info null, which later steps test before going on.
 * Licence status from GetRegstrationStatus gates both upgrading and the settings form, and the
 * flags gathered along the way are written by RefreshCallBackSettingsJson as a JSON result file.
 */
using System;
using System.IO;
using taltadex;
using System.Diagnostics;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using SyvaNia;
using Microsoft.Win32;
using System.Web.Script.Serialization;

namespace RENTERASettings
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Command text given to the constructor. frmMain_Load passes it by ref to
        /// FindUserNamefromCommand and RunCommand trims it, so later tests see the changed string.
        /// The tests use Contains, so one string can ask for several actions.
        /// </summary>
        private string Command;
        /// <summary>
        /// Once true it stays true, because CallSettingsForm copies the settings form's flag only
        /// while this is still false. It decides whether the DisplaySettings part of the result
        /// file is written and whether settings are saved there.
        /// </summary>
        bool IsSettingsChanged = false;
        /// <summary>
        /// Set when the licence status or the stored Idtt value changed. It is reported as
        /// IsStatusChanged and makes the Upgrade part save settings and write the result file.
        /// </summary>
        bool IsStatusChanged = false;
        /// <summary>
        /// Starts true, so an Upgrade run that attempts no upgrade (status neither Registered nor
        /// Trial) still reports it as done. Only a failed connection or a false from UpgradeRENTERA
        /// clears it.
        /// </summary>
        bool IsUpgradeDone = true;
        /// <summary>
        /// Reported as IsConnectedToDB. Set when CreateConnection succeeds or when a store is set
        /// up through this form.
        /// </summary>
        bool IsSuccessfulConnection = false;
        /// <summary>
        /// Set by CreateAccessDatabase when the single-user database file already exists. That
        /// skips creating the file and, in CallSharingOptionsDialog, skips the example-data
        /// question. Nothing resets it during a run.
        /// </summary>
        bool IgnoreCreateDB = false;
        /// <summary>
        /// Set whenever a store is set up through this form, even when an existing database was
        /// chosen. Reported as SyncAllTasks.
        /// </summary>
        bool IsNewDatabase = false;

        /// <summary>
        /// Value of the Idtt registration key, passed to cRegistration, ShowLicense and
        /// frmSettings. It keeps the value from an earlier call unless a present Idtt key replaces
        /// it.
        /// </summary>
        string strUserDateTime;
        /// <summary>
        /// Status from the latest GetRegstrationStatus or ShowLicense call. It is compared with the
        /// stored objRegStatus to detect a change.
        /// </summary>
        cCommonFunctions.RegStatus objUpdatedStatus;
        /// <summary>
        /// At most one splash exists at a time: ShowHideSharingSplash creates it on show, then
        /// closes and clears it on hide.
        /// </summary>
        frmSettingsSplash objSplash;
        /// <summary>
        /// Held in a field for the life of the form and set up with ExitOnOutlookClose in
        /// frmMain_Load.
        /// </summary>
        cOutlookCloseEventHandler ObjOLCLoseHandler;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="CommandParameter"></param>
        public frmMain(string CommandParameter)
        {
            InitializeComponent();
            // Only stored here; all work starts from the Load event.
            Command = CommandParameter;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmMain_Load(object sender, EventArgs e)
        {
            // The form itself never appears; only the dialogs and splashes opened later are
            // visible.
            this.Hide();
            cCommonFunctions.strLicFilePath = cCommonFunctions.GetFilePath("RENTERA", "KanbanTaskManagerSettings.txt");
            RENTERAStatic.InitializeGlobalVariblesAndObjects();
            cCommonFunctions.ApplicationName = "Kanban Task Manager Settings";
            cCommonFunctions.ApplicationVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            cCommonFunctions.IsExe = true;
            // When LogAndCheck returns false, the handler returns before any settings or data
            // layer are loaded. Every method below opens with the same guard, and the methods that
            // return bool report false through it.
            if (!cCommonFunctions.LogAndCheck("frmMain_Load", "RENTERASettings.frmMain", "", "")) { return; }
            try
            {
                ObjOLCLoseHandler = new cOutlookCloseEventHandler();
                ObjOLCLoseHandler.ExitOnOutlookClose = true;
                RENTERAStatic.setLangObject();
                // Loads the stored settings into RENTERAStatic.objCommonSettings. Their connection
                // info can be null before any store has been set up, and the data layer below is
                // built from it.
                RENTERAStatic.GetSettingsObject();
                string[] strPathArray = Regex.Split(Command, "@TALTADEXSEPERATOR@");
                // Passed by ref, so Command may differ from the caller's text after this call, and
                // all later Contains tests use the changed value.
                cCommonFunctions.FindUserNamefromCommand(ref Command);
                // This data layer serves Upgrade and an existing working connection.
                // CreateDatabase replaces it when a new store is chosen.
                RENTERAStatic.ObjDataLayer = new cDataLayer(RENTERAStatic.objCommonSettings.objConnectionInfo);
                RunCommand();
                // Reached when RunCommand returns, because RunCommand catches its own exceptions.
                // It ends the process with code 0 whatever the outcome, so outcomes travel through
                // the result file.
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void RunCommand()
        {
            if (!cCommonFunctions.LogAndCheck("RunCommand", "RENTERASettings.frmMain", "", ""))
            {
                return;
            }
            try
            {
                // The three checks below are separate ifs, so a command holding several words runs
                // them in this order: Upgrade, then DisplaySettings, then ExcelReport.
                Command = Command.Trim();
                if (Command.Contains("Upgrade"))
                {
                    // Tests the stored connection. On failure, no licence check or upgrade is
                    // attempted and both flags report failure.
                    if (RENTERAStatic.CreateConnection(false))
                    {
                        IsSuccessfulConnection = true;
                        // Refreshes objUpdatedStatus; when it differs from the stored status, the
                        // call already copies it in and sets IsStatusChanged.
                        GetRegstrationStatus();
                        if (RENTERAStatic.objCommonSettings.objRegStatus != objUpdatedStatus)
                        {
                            IsStatusChanged = true;
                        }
                        // Upgrading happens only under a Registered or Trial status. Any other
                        // status leaves IsUpgradeDone at its starting true.
                        if (objUpdatedStatus == cCommonFunctions.RegStatus.Registered || objUpdatedStatus == cCommonFunctions.RegStatus.Trial)
                        {
                            IsUpgradeDone = UpgradeRENTERA();
                        }
                    }
                    else
                    {
                        IsSuccessfulConnection = false;
                        IsUpgradeDone = false;
                    }
                    // Runs once per branch. When the command holds both Upgrade and
                    // DisplaySettings, the second call rewrites the file and covers both parts,
                    // since both Contains tests pass inside it.
                    RefreshCallBackSettingsJson();
                }
                if (Command.Contains("DisplaySettings"))
                {
                    // The splash stays up while storage is checked. The methods further down hide
                    // it before each modal dialog.
                    ShowHideSharingSplash(true);
                    ShowSharingOptionsOrSettingsDialog();
                    // Copies the latest status into the stored settings and marks settings
                    // changed, so the result file is written even when the dialogs changed nothing
                    // else.
                    if (RENTERAStatic.objCommonSettings.objRegStatus != objUpdatedStatus)
                    {
                        RENTERAStatic.objCommonSettings.objRegStatus = objUpdatedStatus;
                        IsSettingsChanged = true;
                    }
                    ShowHideSharingSplash(false);
                    RefreshCallBackSettingsJson();
                }
                if (Command.Contains("ExcelReport"))
                {
                    // ShowStatistics reads the Outlook version from the command. It runs after the
                    // other branches have used the command.
                    ShowStatistics();
                }
            }
            catch (System.Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void ShowSharingOptionsOrSettingsDialog()
        {
            if (!cCommonFunctions.LogAndCheck("ShowSharingOptionsOrSettingsDialog", "RENTERASettings.frmMain", "", "")) return;
            // ShowSettings, passed on as CheckCount, records that storage was just set up. In that
            // case the settings form later opens only if the store holds no projects, phases or
            // responsibles.
            bool ShowSettings = false;
            try
            {
                // No stored connection means storage has not been set up, so the sharing options
                // come first.
                if (RENTERAStatic.objCommonSettings.objConnectionInfo == null)
                {
                    CallSharingOptionsDialog();
                    ShowSettings = true;
                }
                else
                {
                    // A stored connection that fails to open is treated like a missing one, and
                    // the user chooses storage again.
                    if (!RENTERAStatic.CreateConnection(false))
                    {
                        CallSharingOptionsDialog();
                        ShowSettings = true;
                    }
                    else
                    {
                        IsSuccessfulConnection = true;
                    }
                }
                // The connection info is still null if the dialog returned none or setup failed.
                // In that case no licence check or settings form follows.
                if (RENTERAStatic.objCommonSettings.objConnectionInfo != null)
                {
                    CheckRegAndShowSettings(ShowSettings);
                }
            }
            catch (System.Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void ShowHideSharingSplash(bool show)
        {
            // Showing twice, or hiding when no splash exists, does nothing, so callers can pair
            // show and hide freely.
            if (!cCommonFunctions.LogAndCheck("frmMain_Load", "RENTERASettings.ShowHideSharingSplash", "", "")) { return; }
            try
            {
                if (show)
                {
                    if (objSplash == null)
                    {
                        objSplash = new frmSettingsSplash();
                        // TopMost keeps the splash above other windows, which is why callers hide
                        // it before opening a modal dialog.
                        objSplash.TopMost = true;
                        objSplash.Show();
                    }
                }
                else
                {
                    if (objSplash != null)
                    {
                        objSplash.Close();
                        objSplash = null;
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="CheckCount"></param>
        private void CheckRegAndShowSettings(bool CheckCount)
        {
            if (!cCommonFunctions.LogAndCheck("CheckRegAndShowSettings", "RENTERASettings.frmMain", "", "")) { return; }
            try
            {
                ShowHideSharingSplash(true);
                GetRegstrationStatus();
                // Licensed path. With CheckCount true, the settings form opens only when all three
                // dictionaries exist and are empty; for example, if the project dictionary has 3
                // entries, or any dictionary is null, no form opens. With CheckCount false, the
                // form always opens.
                if (objUpdatedStatus == cCommonFunctions.RegStatus.Registered || objUpdatedStatus == cCommonFunctions.RegStatus.Trial)
                {
                    if (CheckCount)
                    {
                        if (RENTERAStatic.objDicProject != null && RENTERAStatic.objDicPhases != null && RENTERAStatic.objDicResponsibles != null)
                        {
                            if (RENTERAStatic.objDicProject.Count == 0 && RENTERAStatic.objDicPhases.Count == 0 && RENTERAStatic.objDicResponsibles.Count == 0)
                            {
                                CallSettingsForm();
                            }
                        }
                    }
                    else
                    {
                        CallSettingsForm();
                    }
                }
                else
                {
                    // The splash is hidden so it cannot cover the licence dialog. ShowLicense
                    // returns the status after the user acts, and only a Trial or Registered
                    // result opens settings.
                    ShowHideSharingSplash(false);
                    objUpdatedStatus = RENTERAStatic.ShowLicense(strUserDateTime, objUpdatedStatus);
                    if (objUpdatedStatus == cCommonFunctions.RegStatus.Trial || objUpdatedStatus == cCommonFunctions.RegStatus.Registered)
                    {
                        ShowHideSharingSplash(true);
                        CallSettingsForm();
                    }
                }
                // Closes any splash still open, for example when CheckCount kept the settings form
                // from opening.
                ShowHideSharingSplash(false);
            }
            catch (System.Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }

        }

        /// <summary>
        /// 
        /// </summary>
        private void CallSharingOptionsDialog()
        {
            if (!cCommonFunctions.LogAndCheck("CallSharingOptionsDialog", "RENTERASettings.frmMain", "", "")) { return; }
            try
            {
                // Changed only by CreateSPDatabase through CreateSPList. Access and SQL Server
                // setups, and a SharePoint list that already exists, leave it true, so example
                // data stays allowed.
                bool NewInstallation = true;
                bool InsertExampleData = false;
                string ConnectionInfo;
                // Single-user mode needs no dialog: an Access database in the folder returned by
                // GetRENTERAMyDocumentsFolder is set up directly.
                if (RENTERAStatic.IsSingleUser)
                {
                    RENTERAStatic.objCommonSettings.objConnectionInfo = new cConnectionInfo();
                    RENTERAStatic.objCommonSettings.objConnectionInfo.ConnectionType = cConnectionInfo.DBConnectionType.Access;
                    RENTERAStatic.objCommonSettings.objConnectionInfo.IsNewDataBase = true;
                    string strdbPath = Path.Combine(RENTERAStatic.GetRENTERAMyDocumentsFolder(), "Kanban Task Manager.mdb");
                    RENTERAStatic.objCommonSettings.objConnectionInfo.StrConnectionDBPath = strdbPath;
                    // CreateAccessDatabase turns StrConnectionDBPath into a connection string,
                    // sets IgnoreCreateDB if the file already exists, and nulls the shared
                    // connection info on failure, which is why the null checks below are needed.
                    CreateAccessDatabase(RENTERAStatic.objCommonSettings.objConnectionInfo);
                    if (RENTERAStatic.objCommonSettings != null)
                    {
                        if (RENTERAStatic.objCommonSettings.objConnectionInfo != null)
                        {
                            RENTERAStatic.SetDictionariesInCommonSettings();
                            IsSettingsChanged = true;
                            IsNewDatabase = true;
                            IsSuccessfulConnection = true;
                            ConnectionInfo = RENTERAStatic.objCommonSettings.SaveJSonSettings();
                        }
                    }
                    ShowHideSharingSplash(false);
                    // The question is asked only when the database file did not exist before this
                    // run.
                    if (!IgnoreCreateDB)
                    { 
                            if (cCommonFunctions.ShowMessageBox("Do you want to create example data?", MessageBoxButtons.YesNo) == DialogResult.Yes)
                            {
                                InsertExampleData = true;
                            }
                        
                    }
                }
                else
                {
                    // Multi-user path. The splash is hidden so it cannot cover the modal
                    // sharing-options dialog, which starts from the current connection info.
                    ShowHideSharingSplash(false);
                    frmSharingOption objComSharingOption = new frmSharingOption(RENTERASettings.Properties.Resources.RENTERA_OL_logo_200X50, RENTERASettings.Properties.Resources._256x256_KTMOL);
                    objComSharingOption.blnExempleData = true;
                    objComSharingOption.MessagetoEnterSQLServerName = RENTERAStatic.objLang.LNGENTERSERVERNAME;
                    objComSharingOption.MessagetoEnterDatabaseName = RENTERAStatic.objLang.LNGENTERDATABASENAME;
                    objComSharingOption.MessageToEnterUserName = RENTERAStatic.objLang.LNGENTERUSERNAME;
                    objComSharingOption.MessageTOEnteryPassword = RENTERAStatic.objLang.LNGENTERPASSWORD;
                    objComSharingOption.strAccessName = "KanbanTaskManager.mdb";
                    objComSharingOption.strLable1 = "With Kanban Task Manager a team can share information about projects and tasks. The ongoing projects can be seen in Outlook on all PCs, and when one team member creates a new task, changes a task or drags it to another project phase, the other members can see it in their PCs.";
                    objComSharingOption.strLable2 = "Please select how you wish to share your data. Kanban Task Manager supports all versions of Access and SQL Server and SharePoint 2010 and above, including Office 365. For SharePoint and SQL you need to have your own SharePoint site or SQL Server, in-house or hosted. If you select the Access database. Kanban Task Manager can create the database for you.";
                    objComSharingOption.AccessTextPara1 = "The data will be stored in an Access database in a shared network folder. You may either use an existing Access database or let Kanban Task Manager create a new one. In both cases the first user must give the path to the network folder. When subsequent users of Kanban Task Manager connect to the same network folder,Kanban Task Manager will load the settings from the database file.";
                    objComSharingOption.SQLTextPara1 = "The data will be stored in an SQL Server database. The first user may either configure an existing SQL Server database or use the .sql file provided with Kanban Task Manager. The application creates the database tables on the SQL server, and the settings are also saved to the local PC.  When subsequent users of Kanban Task Manager connect to the same SQL Server database Kanban Task Manager will load the settings and save the data to the local PCs.";
                    objComSharingOption.objCInfo = RENTERAStatic.objCommonSettings.objConnectionInfo;
                    // Modal. After it closes, objCInfo holds the user's choice, and null skips all
                    // setup below.
                    objComSharingOption.ShowDialog();
                    objComSharingOption.BringToFront();
                    if (objComSharingOption.objCInfo != null)
                    {
                        frmCommonSplash objfrmCommonSplash = new frmCommonSplash(RENTERAConst.ToolbarName(), RENTERAStatic.objLang.LNGCONNECTINGTODATABASE.Replace("[PRODUCT]", RENTERAConst.ToolbarName()));
                        objfrmCommonSplash.TopMost = true;
                        objfrmCommonSplash.Show();
                        objfrmCommonSplash.BringToFront();
                        // Builds a data layer for the chosen store and creates or verifies that
                        // store. It then either keeps the connection info or sets it to null.
                        CreateDatabase(objComSharingOption.objCInfo, ref NewInstallation);
                        RENTERAStatic.RemoveUpdateTime();
                        objfrmCommonSplash.Close();
                        // Only a setup that kept its connection info loads the dictionaries, saves
                        // settings and marks them changed.
                        if (RENTERAStatic.objCommonSettings != null)
                        {
                            if (RENTERAStatic.objCommonSettings.objConnectionInfo != null)
                            {
                                RENTERAStatic.SetDictionariesInCommonSettings();
                                ConnectionInfo = RENTERAStatic.objCommonSettings.SaveJSonSettings();
                                IsSettingsChanged = true;
                            }
                        }
                        // The dialog's example-data choice is honoured only for a new
                        // installation. Otherwise the user gets a message, which can happen only
                        // when CreateSPList reported an existing installation.
                        if (objComSharingOption.LoadExampleData)
                        {
                            if (!NewInstallation)
                            {
                                cCommonFunctions.ShowMessageBox("Settings already exists, cannot create example data.", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                            }
                            else
                            {
                                InsertExampleData = true;
                            }
                        }
                    }
                }
                // Example data is loaded by a separate program. This process exits right away, so
                // the settings form and the result file are not produced by this run. The licence
                // status is worked out and saved first: the program reads it from the settings file.
                if (InsertExampleData)
                {
                    GetRegstrationStatus();
                    RENTERAStatic.objCommonSettings.SaveJSonSettings();
                    string ExampleFilePath = "";
                    // Debug mode uses a fixed build path. Otherwise the executable is looked for
                    // in this application's base folder, with its name appended directly to that
                    // folder string.
                    if (RENTERAStatic.IsDebugMode) { ExampleFilePath = @"E:\VS Code\KTMOL\RENTERAExampleData\bin\Debug\RENTERAExampleData.exe"; }
                    else { ExampleFilePath = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "RENTERAExampleData.exe"; }
                    // The current user name followed by the same separator that frmMain_Load
                    // splits the command on.
                    string Param = cCommonFunctions.CurrentUser + "@TALTADEXSEPERATOR@";
                    cCommonFunctions.ExecuteApplication(ExampleFilePath, Param, false);
                    Environment.Exit(0);
                }
            }
            catch (System.Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="objConnectionInfo"></param>
        /// <param name="IsNewInstallation"></param>
        private void CreateDatabase(cConnectionInfo objConnectionInfo, ref bool IsNewInstallation)
        {
            bool blnStatus = false;
            if (!cCommonFunctions.LogAndCheck("CreateDatabase", "RENTERASettings.frmMain", "", "")) { return; }
            try
            {
                // Replaces the shared data layer with one bound to the chosen connection, so the
                // creator methods and all later reads use it.
                RENTERAStatic.ObjDataLayer = new cDataLayer(objConnectionInfo);
                // A connection type other than SP, Access or SQL leaves blnStatus false, so the
                // connection info is cleared below.
                if (objConnectionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SP)
                {
                    blnStatus = CreateSPDatabase(objConnectionInfo, ref IsNewInstallation);
                }
                else if (objConnectionInfo.ConnectionType == cConnectionInfo.DBConnectionType.Access)
                {
                    blnStatus = CreateAccessDatabase(objConnectionInfo);
                }
                else if (objConnectionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQL)
                {
                    blnStatus = CreateSQLDatabase(objConnectionInfo);
                }
                // A failed creator clears the shared connection info here, even when the creator
                // did not clear it itself.
                if (!blnStatus)
                {
                    RENTERAStatic.objCommonSettings.objConnectionInfo = null;
                }
                else
                {
                    RENTERAStatic.objCommonSettings.objConnectionInfo = objConnectionInfo;
                    // Only a connection that opens loads the settings dictionaries and sets the
                    // new-store flags. If it does not open, the connection info stays set but no
                    // flag is raised.
                    if (RENTERAStatic.CreateConnection(false))
                    {
                        RENTERAStatic.GetSettingsDicFromDB();
                        IsSettingsChanged = true;
                        IsNewDatabase = true;
                        IsSuccessfulConnection = true;
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="objConnectionInfo"></param>
        /// <param name="IsNewInstallation"></param>
        /// <returns></returns>
        private bool CreateSPDatabase(cConnectionInfo objConnectionInfo, ref bool IsNewInstallation)
        {
            bool blnStatus = false;
            if (!cCommonFunctions.LogAndCheck("CreateSPDatabase", "RENTERASettings.frmMain", "", "")) { return false; }
            try
            {
                bool IsOldTableExist = false;
                bool success = false;
                // A list named Kanban Task Manager Phase means the SharePoint lists already exist.
                // Creation is skipped, the setup counts as a success, and IsNewInstallation keeps
                // the caller's value.
                IsOldTableExist = RENTERAStatic.ObjDataLayer.CheckOldSPListExist("Kanban Task Manager Phase");
                if (!IsOldTableExist)
                {
                    // CreateSPList sets IsNewInstallation through its out parameter.
                    success = RENTERAStatic.ObjDataLayer.CreateSPList(true, out IsNewInstallation);
                }
                // Counts as a failure only when no old list exists and creation failed. The
                // permission message turns each <BR> marker into a line break.
                if (!success && !IsOldTableExist)
                {
                    cCommonFunctions.ShowMessageBox(RENTERAStatic.objLang.LNGYOUDONOTHAVEPERMISSIONTOCREATELIST.Replace("<BR>", System.Environment.NewLine), MessageBoxButtons.OK);
                    RENTERAStatic.objCommonSettings.objConnectionInfo = null;
                    blnStatus = false;
                }
                else
                {
                    blnStatus = true;
                    RENTERAStatic.objCommonSettings.objConnectionInfo = objConnectionInfo;
                }
            }
            catch (Exception ex)
            {
                // An exception leaves blnStatus false, so CreateDatabase clears the connection
                // info.
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return blnStatus;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="objConnectionInfo"></param>
        /// <returns></returns>
        private bool CreateAccessDatabase(cConnectionInfo objConnectionInfo)
        {
            bool blnStatus = false;
            if (!cCommonFunctions.LogAndCheck("CreateAccessDatabase", "RENTERASettings.frmMain", "", "")) { return false; }
            try
            {
                // The plain file path is kept because the next line overwrites StrConnectionDBPath
                // with a connection string built from it. The file check and the creation below
                // use this path.
                string FilePathofAccessDB = objConnectionInfo.StrConnectionDBPath;
                objConnectionInfo.StrConnectionDBPath = cCommonFunctions.GetAccessConnectionString(FilePathofAccessDB);
                // Binds the data layer to the updated connection info before the database is
                // created or verified.
                RENTERAStatic.ObjDataLayer._objConnetionInfo = objConnectionInfo;
                if (objConnectionInfo.IsNewDataBase)
                {
                    cCreateRENTERAAccessDatabase objDB = new cCreateRENTERAAccessDatabase(cCommonFunctions.Is64Bit);
                    try
                    {
                        // In single-user mode an existing file is reused instead of recreated, and
                        // IgnoreCreateDB records this for the example-data question. An error from
                        // the file check is ignored, and creation goes ahead unless the flag was
                        // already set.
                        if (RENTERAStatic.IsSingleUser && File.Exists(FilePathofAccessDB))
                        {
                            this.IgnoreCreateDB = true;
                        }
                    }
                    catch { }
                    if(!IgnoreCreateDB)
                    {
                        // Success depends only on what the creator returns.
                        if (objDB.CreateDatabase(FilePathofAccessDB))
                        {
                            blnStatus = true;
                        }
                    }
                    else { blnStatus = true; }
                    objDB = null;
                    GC.Collect();
                }
                else
                {
                    // An existing database must pass VerifyDataBase. Otherwise the user is told it
                    // is not a valid database and setup fails.
                    if (RENTERAStatic.ObjDataLayer.VerifyDataBase())
                    {
                        blnStatus = true;
                    }
                    else
                    {
                        cCommonFunctions.ShowMessageBox(RENTERAStatic.objLang.LNGNOTVALIDDBKANBAN.Replace("[PRODUCT]", RENTERAConst.ToolbarName()), MessageBoxButtons.OK);
                        blnStatus = false;
                    }
                }
                // Any failure clears the shared connection info.
                if (!blnStatus)
                {
                    RENTERAStatic.objCommonSettings.objConnectionInfo = null;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return blnStatus;
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="objConnectionInfo"></param>
        /// <returns></returns>
        private bool CreateSQLDatabase(cConnectionInfo objConnectionInfo)
        {
            bool blnStatus = false;
            if (!cCommonFunctions.LogAndCheck("CreateSQLDatabase", "RENTERASettings.frmMain", "", "")) { return false; }
            try
            {
                // Stored before anything runs. On failure this method leaves it set, and
                // CreateDatabase clears it when false comes back.
                RENTERAStatic.objCommonSettings.objConnectionInfo = objConnectionInfo;
                if (objConnectionInfo.IsNewDataBase)
                {
                    // A new database is built from the SQL script embedded as a resource.
                    string FinalSQL = Properties.Resources.KanbanTaskManager.ToString();
                    // Every KanbanSQL in the script is replaced; with DatabaseName Tasks, each
                    // KanbanSQL reads Tasks. An empty name leaves the script's own name in place.
                    if (!string.IsNullOrEmpty(objConnectionInfo.DatabaseName))
                    {
                        FinalSQL = FinalSQL.Replace("KanbanSQL", objConnectionInfo.DatabaseName);
                    }
                    // The script is cut at each line that holds only "GO" into separate commands.
                    // Each piece is run on its own.
                    string[] strCommands = Regex.Split(FinalSQL, @"^\s*GO\s*$", RegexOptions.Multiline);
                    // The GO match is case-sensitive, so a line reading go stays inside its piece.
                    // excuteSQLCommands reports a single result for the whole set.
                    bool success = RENTERAStatic.ObjDataLayer.excuteSQLCommands(strCommands);
                    if (success)
                    {
                        // On success, the master connection string is changed into one that
                        // targets the new database, and both the shared settings and the data
                        // layer receive it.
                        objConnectionInfo.StrConnectionDBPath = cCommonFunctions.ConvertMasterConnectionToDatabaseConnection(objConnectionInfo.StrConnectionDBPath, objConnectionInfo.DatabaseName);
                        RENTERAStatic.objCommonSettings.objConnectionInfo = objConnectionInfo;
                        RENTERAStatic.ObjDataLayer._objConnetionInfo = objConnectionInfo;
                        blnStatus = true;
                    }
                    else
                    {
                        cCommonFunctions.ShowMessageBox(RENTERAStatic.objLang.LNGSQLCREATEDBPERMISSION.Replace("<BR>", System.Environment.NewLine), MessageBoxButtons.OK);
                        // Only the data layer's connection info is cleared here; CreateDatabase
                        // clears the shared one.
                        RENTERAStatic.ObjDataLayer._objConnetionInfo = null;
                        blnStatus = false;
                    }
                }
                else
                {
                    // An existing SQL Server database must pass VerifyDataBase, as in the Access
                    // case.
                    if (RENTERAStatic.ObjDataLayer.VerifyDataBase())
                    {
                        blnStatus = true;
                    }
                    else
                    {
                        cCommonFunctions.ShowMessageBox(RENTERAStatic.objLang.LNGNOTVALIDDBKANBAN.Replace("[PRODUCT]", RENTERAConst.ToolbarName()), MessageBoxButtons.OK);
                        RENTERAStatic.ObjDataLayer._objConnetionInfo = null;
                        blnStatus = false;
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return blnStatus;
        }

        /// <summary>
        /// 
        /// </summary>
        private void CallSettingsForm()
        {
            if (!cCommonFunctions.LogAndCheck("CallSettingsForm", "RENTERASettings.frmMain", "", "")) { return; }
            try
            {
                // The form receives the shared settings object. The dictionaries are reloaded from
                // the database after it is handed over and before the form opens.
                frmSettings objfrmSettings = new frmSettings(strUserDateTime);
                objfrmSettings.RegStatus = RENTERAStatic.objCommonSettings.objRegStatus;
                objfrmSettings.objCommonSettings = RENTERAStatic.objCommonSettings;
                RENTERAStatic.GetSettingsDicFromDB();
                // Hidden just before the modal dialog so the TopMost splash cannot cover it.
                ShowHideSharingSplash(false);
                objfrmSettings.ShowDialog();
                objfrmSettings.BringToFront();
                // A change already recorded, such as a new store, is not overwritten when the form
                // reports false.
                if (!IsSettingsChanged)
                {
                    IsSettingsChanged = objfrmSettings.IsSettingsChanged;
                }
            }
            catch (System.Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void GetRegstrationStatus()
        {
            if (!cCommonFunctions.LogAndCheck("GetRegstrationStatus", "RENTERASettings.frmMain", "", "")) { return; }
            try
            {
                // The cached registration dictionary is tried first. A missing key leaves
                // strUserDateTime as it was.
                if (RENTERAStatic.objCommonSettings.objDicRegistration != null)
                {
                    if (RENTERAStatic.objCommonSettings.objDicRegistration.ContainsKey("Idtt"))
                    {
                        strUserDateTime = RENTERAStatic.objCommonSettings.objDicRegistration["Idtt"];
                    }
                }
                // If the value is still empty, the dictionary is reloaded from the database and
                // read again. A missing key or a null dictionary throws, and the catch turns that
                // into null.
                if (string.IsNullOrEmpty(strUserDateTime))
                {
                    if (RENTERAStatic.ObjDataLayer != null)
                    {
                        RENTERAStatic.objCommonSettings.objDicRegistration = RENTERAStatic.ObjDataLayer.GetSettingsDic();
                    }
                    try
                    {
                        strUserDateTime = RENTERAStatic.objCommonSettings.objDicRegistration["Idtt"];
                    }
                    catch
                    {
                        strUserDateTime = null;
                    }
                }
                // cRegistration works out a status message from the stored value, and
                // RegStatusStringtoObject maps that message to a RegStatus.
                cRegistration objReg = new cRegistration(RENTERAStatic.objLang.LNGONEYEAROLD);
                string RegMessage = objReg.GetRegStatus("", "", strUserDateTime, false);
                objUpdatedStatus = cCommonFunctions.RegStatusStringtoObject(RegMessage);
                bool ClientDateChanged = false;
                // When Clientdatetime differs from the stored value (for example, when no Idtt
                // value was found), it is written back under Idtt and the dictionary is reloaded.
                // This also counts as a status change.
                if (strUserDateTime != objReg.Clientdatetime)
                {
                    RENTERAStatic.ObjDataLayer.AddKey("Idtt", objReg.Clientdatetime);
                    RENTERAStatic.objCommonSettings.objDicRegistration = RENTERAStatic.ObjDataLayer.GetSettingsDic();
                    ClientDateChanged = true;
                }
                // Updates the stored status and IsStatusChanged, so callers that compare
                // objRegStatus with objUpdatedStatus afterwards usually find them equal.
                if (RENTERAStatic.objCommonSettings.objRegStatus != objUpdatedStatus || ClientDateChanged)
                {
                    IsStatusChanged = true;
                    RENTERAStatic.objCommonSettings.objRegStatus = objUpdatedStatus;
                }
            }
            catch (System.Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private bool UpgradeRENTERA()
        {
            if (!cCommonFunctions.LogAndCheck("UpgradeRENTERA", "RENTERASettings.frmMain", "", "")) { return false; }
            try
            {
                // Upgrade is only ever set to false, so the copy-back block further down runs
                // whenever CheckUpdate succeeds.
                bool Upgrade = false;
                // Both versions are split on dots, and CheckVersionUpgrade decides from the two
                // arrays whether an upgrade is due.
                String strVersion = cCommonFunctions.GetCurrentVersion();
                string[] currentVersion = strVersion.Split('.');
                bool blnIsUpgrade = false;
                // When no version has been recorded, an upgrade always counts as due.
                if (RENTERAStatic.objCommonSettings.LastUpdatedVersion == null)
                {
                    blnIsUpgrade = true;
                }
                else
                {
                    string[] strLastUpdatedVersion = RENTERAStatic.objCommonSettings.LastUpdatedVersion.Split('.');
                    blnIsUpgrade = cCommonFunctions.CheckVersionUpgrade(currentVersion, strLastUpdatedVersion);
                    if (blnIsUpgrade)
                    {
                        Upgrade = false;
                    }
                }
                // The method reports success when no upgrade is due, and also when the settings or
                // the connection info are missing.
                if (blnIsUpgrade)
                {
                    if (RENTERAStatic.objCommonSettings != null)
                    {
                        if (RENTERAStatic.objCommonSettings.objConnectionInfo != null)
                        {
                            frmCommonSplash objfrmCommonSplash = null;
                            objfrmCommonSplash = new frmCommonSplash(RENTERAConst.ToolbarName(), RENTERAStatic.objLang.LNGUPGRADEMESSAGE.Replace("[PRODUCT]", RENTERAConst.ToolbarName()));
                            Application.DoEvents();
                            objfrmCommonSplash.TopMost = true;
                            objfrmCommonSplash.Show();

                            // For SharePoint, the internal name and choice dictionaries are handed
                            // to cUpgrade and copied back after CheckUpdate, so any names it
                            // changes are stored.
                            cUpgrade objUpgrade = new cUpgrade(RENTERAStatic.objCommonSettings.objConnectionInfo, false, RENTERAStatic.ObjDataLayer);
                            if (RENTERAStatic.ObjDataLayer._objConnetionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SP)
                            {
                                objUpgrade.objDicInternalProjectName = RENTERAStatic.objCommonSettings.objDicInternalProjectName;
                                objUpgrade.objDicInternalPhaseName = RENTERAStatic.objCommonSettings.objDicInternalPhaseName;
                                objUpgrade.objDicInternalResponsibleName = RENTERAStatic.objCommonSettings.objDicInternalResponsibleName;
                                objUpgrade.objDicInternalTaskName = RENTERAStatic.objCommonSettings.objDicInternalTaskName;
                                objUpgrade.objDicInternalSettingsName = RENTERAStatic.objCommonSettings.objDicInternalRegistrationName;
                                objUpgrade.objDicPriorityChoices = RENTERAStatic.objCommonSettings.objDicPriorityChoices;
                                objUpgrade.objDicStatusChoices = RENTERAStatic.objCommonSettings.objDicStatusChoices;
                            }
                            // False from CheckUpdate closes the splash and shows an alert matching
                            // the connection type. The method then returns false, which makes
                            // RunCommand report IsUpgradeDone false.
                            if (!objUpgrade.CheckUpdate())
                            {
                                objfrmCommonSplash.Close();
                                cCommonFunctions.AlertForNotUpgrade(RENTERAConst.ToolbarName(), RENTERAStatic.objCommonSettings.objConnectionInfo.ConnectionType, RENTERAStatic.objLang.LNGDONOTHAVEPERMISSIONTOUPGRADE, RENTERAStatic.objLang.LNGSQLUPGRADEDBPERMISSION, RENTERAStatic.objLang.LNGSPUPGRADEDBPERMISSION);
                                return false;
                            }
                            if (!Upgrade)
                            {
                                if (RENTERAStatic.objCommonSettings.objConnectionInfo.ConnectionType == cConnectionInfo.DBConnectionType.SP)
                                {
                                    RENTERAStatic.objCommonSettings.objDicInternalProjectName = objUpgrade.objDicInternalProjectName;
                                    RENTERAStatic.objCommonSettings.objDicInternalPhaseName = objUpgrade.objDicInternalPhaseName;
                                    RENTERAStatic.objCommonSettings.objDicInternalResponsibleName = objUpgrade.objDicInternalResponsibleName;
                                    RENTERAStatic.objCommonSettings.objDicInternalTaskName = objUpgrade.objDicInternalTaskName;
                                    RENTERAStatic.objCommonSettings.objDicInternalRegistrationName = objUpgrade.objDicInternalSettingsName;
                                    RENTERAStatic.objCommonSettings.objDicPriorityChoices = objUpgrade.objDicPriorityChoices;
                                    RENTERAStatic.objCommonSettings.objDicStatusChoices = objUpgrade.objDicStatusChoices;
                                }
                            }
                            // Records the current version and saves it, so the next run compares
                            // against this version.
                            RENTERAStatic.objCommonSettings.LastUpdatedVersion = strVersion;
                            RENTERAStatic.objCommonSettings.SaveJSonSettings();
                            objfrmCommonSplash.Close();
                            return true;
                        }
                        else { return true; }
                    }
                    else{ return true; }
                }
                else { return true; }
            }
            catch (System.Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
               return false;
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void RefreshCallBackSettingsJson()
        {
            if (!cCommonFunctions.LogAndCheck("RefreshCallBackSettingsJson", "RENTERASettings.frmMain", "", "")) { return; }
            try
            {
                // The file is written only when one of the parts below asks for it; otherwise any
                // earlier file is left as it was.
                string strOutPath = cCommonFunctions.GetFilePath("RENTERA", "RENTERASettings.txt");
                cSettingsCallBack objSettingsCallBack = new cSettingsCallBack();
                // Defaults are settings unchanged and upgrade not done. SyncAllTasks follows
                // IsNewDatabase, and IsConnectedToDB follows IsSuccessfulConnection.
                objSettingsCallBack.IsSettingsChanged = false;
                objSettingsCallBack.IsStatusChanged = IsStatusChanged;
                objSettingsCallBack.IsUpgradeDone = false;
                objSettingsCallBack.SyncAllTasks = IsNewDatabase;
                objSettingsCallBack.IsConnectedToDB = IsSuccessfulConnection;
                bool SaveCallBackFile = false;
                // DisplaySettings reports upgrade done and settings changed, and saves settings,
                // only when something changed.
                if (Command.Contains("DisplaySettings"))
                {
                    if (IsSettingsChanged)
                    {
                        objSettingsCallBack.IsUpgradeDone = true;
                        RENTERAStatic.SetDictionariesInCommonSettings();
                        objSettingsCallBack.IsSettingsChanged = IsSettingsChanged;
                        RENTERAStatic.objCommonSettings.SaveJSonSettings();
                        SaveCallBackFile = true;
                    }
                }
                // Upgrade writes the file when the status changed or the upgrade did not finish. A
                // failed connection gives IsConnectedToDB false and IsUpgradeDone false; a
                // reachable store with an unchanged status and a finished upgrade writes nothing.
                if (Command.Contains("Upgrade"))
                {
                    objSettingsCallBack.IsUpgradeDone = IsUpgradeDone;
                    if (IsStatusChanged || !IsUpgradeDone)
                    {
                        RENTERAStatic.objCommonSettings.objRegStatus = objUpdatedStatus;
                        objSettingsCallBack.IsStatusChanged = IsStatusChanged;
                        RENTERAStatic.objCommonSettings.SaveJSonSettings();
                        SaveCallBackFile = true;
                    }
                }
                if (SaveCallBackFile)
                {
                    // JavaScriptSerializer turns the public members of cSettingsCallBack into
                    // JSON, and File.CreateText replaces any existing file.
                    JavaScriptSerializer js = new JavaScriptSerializer();
                    string strsettingjson = js.Serialize(objSettingsCallBack);
                    StreamWriter streamWriter = File.CreateText(strOutPath);
                    streamWriter.Write(strsettingjson);
                    streamWriter.Flush();
                    streamWriter.Close();
                }
            }
            catch (System.Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        private void ShowStatistics()
        {
            if (!cCommonFunctions.LogAndCheck("ShowStatistics", "RENTERASettings.frmMain", "", "")) { return; }
            try
            {
                // Skipped when there is no data layer.
                if (RENTERAStatic.ObjDataLayer != null)
                {
                    // Command is passed by ref and may change. This runs after the Upgrade and
                    // DisplaySettings branches have read it.
                    cCommonFunctions.OutlookVersion objVersion = cCommonFunctions.FindOutlookVersionfromCommand(ref Command);
                    frmStatistics objfrmStatistics = new frmStatistics(RENTERAStatic.objCommonSettings);
                    objfrmStatistics.ObjOutlookVersion = objVersion;
                    objfrmStatistics.TopMost = true;
                    objfrmStatistics.ShowDialog();
                    objfrmStatistics.BringToFront();
                }
            }
            catch (System.Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
    }
}
