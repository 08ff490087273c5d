/*
 * Fills the task database with example projects, phases, responsibles and tasks that a local HTML
 * page supplies as JSON, then ends the process. Load enables a startup timer; its first tick loads
 * the settings, opens the database connection when registered, and navigates the embedded browser.
 * DocumentCompleted then arms a second timer that hooks the page's OK and Cancel buttons. OK reads
 * two hidden inputs, saves projects, phases and responsibles into shared dictionaries on
 * RENTERAStatic, gives each task a random project, phase, responsible and dates drawn from them,
 * and writes two callback files. OK, Cancel and closing the form all end the process, and most
 * methods return at once (with 0 or false where they return a value) when
 * cCommonFunctions.LogAndCheck reports false.
 */
using taltadex;
using SyvaNia;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace RENTERAExampleData
{
    public partial class FrmMain : Form
    {
        /// <summary>
        /// The page's OK and Cancel buttons as COM event sources; BindHtmlControls sets both and
        /// attaches the click handlers.
        /// </summary>
        private mshtml.HTMLButtonElementEvents_Event cmdHTMLOK;
        private mshtml.HTMLButtonElementEvents_Event cmdHTMLCancel;
        /// <summary>
        /// The page's DOM, set by BindHtmlControls; LoadSettingsfromJson reads the hidden inputs
        /// from it, so binding must happen before OK can run.
        /// </summary>
        private mshtml.HTMLDocument objHTMLDocument;
        private cOutlookCloseEventHandler ObjOLCLoseHandler;
        private cCommonSettings objCommonSettings;
        private cAddLoader objLoader;
        /// <summary>
        /// Command-line text joined by Program.Main; timStartup_Tick passes it by ref to
        /// FindUserNamefromCommand, so that call may rewrite it.
        /// </summary>
        private string Command;
        /// <summary>
        /// Makes the startup tick body run once: the startup timer stays enabled, and every later
        /// tick returns at once.
        /// </summary>
        bool IsStartupDone = false;

        /// <summary>
        /// Tasks deserialized in SaveSettings; SaveTasks updates and saves each one, and
        /// CreateCallBackAddEditcJson writes the array into the callback file.
        /// </summary>
        private cTaskProperties[] objtasks;
        /// <summary>
        /// One Random serves every picker, so IDs and dates drawn in a tight loop come from one
        /// sequence rather than from fresh instances that could share a time-based seed.
        /// </summary>
        private static readonly Random objSharedRand = new Random();

        bool IsRefreshSettingsCalled = false;
        bool IsOkButtonClicked = false;
        public FrmMain(string _Command)
        {
            // Kept for the first startup tick; the constructor does nothing beyond building the
            // controls.
            Command = _Command;
            InitializeComponent();
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("FrmMain_Load", "RENTERAExampleData.FrmMain", "", "")) return;

            try
            {
                if (RENTERAStatic.IsSingleUser == false)
                {
                    this.Text = "Kanban Task Manager Example data";
                }
                else
                {
                    this.Text = "Kanban Task Manager Single Example data";
                }

                // The heavy work waits for the first tick of the one-second startup timer, which
                // fires once the form's message loop is running instead of inside Load.
                timStartup.Enabled = true;
            }
            catch (Exception exCptn)
            {
                cErrorHandling Err = new cErrorHandling(new StackTrace(1, true), exCptn);
            }
        }

        /// <summary>
        /// Runs the whole creation for the OK click, reading both JSON strings from the bound page
        /// before anything is saved.
        /// </summary>
        private void LoadSettingsfromJson()
        {
            if (!cCommonFunctions.LogAndCheck("LoadSettingsfromJson", "RENTERAExampleData.FrmMain", "", "")) return;

            try
            {
                // The setting JSON deserializes into cCommonSettings, whose project, phase and
                // responsible arrays SaveSettings saves; the task JSON is handed on to
                // SaveSettings as a cTaskProperties array.
                mshtml.HTMLInputElement txtGetRENTERASetting = (mshtml.HTMLInputElement)objHTMLDocument.getElementById("txtGetRENTERASetting");
                mshtml.HTMLInputElement txtGetRENTERATask = (mshtml.HTMLInputElement)objHTMLDocument.getElementById("txtGetRENTERATask");

                string TaaskSettingJson = txtGetRENTERASetting.value;
                // Turns each double-escaped slash (backslash, backslash, slash) into the JSON
                // escape backslash-slash before deserializing.
                TaaskSettingJson = TaaskSettingJson.Replace("\\\\/", "\\/");
                Marshal.ReleaseComObject(txtGetRENTERASetting);
                // Each COM wrapper is released as soon as its value has been copied out.
                txtGetRENTERASetting = null;

                string TaskJson = txtGetRENTERATask.value;
                TaskJson = TaskJson.Replace("\\\\/", "\\/");
                Marshal.ReleaseComObject(txtGetRENTERATask);
                txtGetRENTERATask = null;

                var serializer = new JavaScriptSerializer();
                // An empty setting string leaves objCommonSettings null, so the block below is
                // skipped and OK then exits without any message.
                if (!string.IsNullOrEmpty(TaaskSettingJson))
                {
                    objCommonSettings = serializer.Deserialize<cCommonSettings>(TaaskSettingJson);
                }

                if (objCommonSettings != null)
                {
                    // Order matters: SaveSettings deserializes the tasks and fills the project,
                    // phase and responsible dictionaries that SaveTasks draws its random IDs from.
                    // SaveSettings rethrows on failure, which skips everything below and lands in
                    // the catch here.
                    SaveSettings(TaskJson);
                    RENTERAStatic.SetDictionariesInCommonSettings();
                    SetColorAssociation();
                    SaveTasks();

                    // The shared settings are saved before the settings callback file and the
                    // add/edit callback with the saved tasks are written.
                    RENTERAStatic.objCommonSettings.SaveJSonSettings();
                    RefreshCallBackSettingsJson();
                    CreateCallBackAddEditcJson();
                    // Hides the loader that SaveTasks created, which replaced the one from
                    // SaveSettings.
                    objLoader.HideLoader();
                    cCommonFunctions.ShowMessageBox("Example data created without problems!", MessageBoxButtons.OK);
                }
            }
            catch (Exception exCptn)
            {
                cErrorHandling Err = new cErrorHandling(new StackTrace(1, true), exCptn);
            }
        }

        /// <summary>
        /// Sets the color association in the registration settings to Project
        /// </summary>
        private void SetColorAssociation()
        {
            // Replaces the whole registration dictionary, so any other entries it held are dropped
            // and only ColorAssociation remains.
            RENTERAStatic.objCommonSettings.objDicRegistration = new System.Collections.Generic.Dictionary<string, string>();
            RENTERAStatic.objCommonSettings.objDicRegistration.Add("ColorAssociation", "Project");
        }

        
        /// <summary>
        /// Create a RENTERASettings.txt file in the RENTERA folder to tell any listeners that settings has been changed
        /// </summary>
        private void RefreshCallBackSettingsJson()
        {
            if (!cCommonFunctions.LogAndCheck("RefreshCallBackSettingsJson", "RENTERASettings.frmMain", "", "")) return;

            try
            {
                IsRefreshSettingsCalled = true;
                // File.CreateText below truncates an existing file at this path, so each call
                // leaves only the latest flags.
                string strFilepath = cCommonFunctions.GetFilePath("RENTERA", "RENTERASettings.txt");
                cSettingsCallBack objSettingsCallBack = new cSettingsCallBack();
                // The four flags are fixed: settings changed, upgrade done, connected to the
                // database, and no full task sync.
                objSettingsCallBack.IsSettingsChanged = true;
                objSettingsCallBack.IsUpgradeDone = true;
                objSettingsCallBack.SyncAllTasks = false;
                objSettingsCallBack.IsConnectedToDB = true;

                var serializer = new JavaScriptSerializer();
                string JsonData = serializer.Serialize(objSettingsCallBack);
                StreamWriter objFile = File.CreateText(strFilepath);
                objFile.Write(JsonData);
                objFile.Flush();
                objFile.Close();
            }
            catch (Exception exCptn)
            {
                cErrorHandling Err = new cErrorHandling(new StackTrace(1, true), exCptn);
            }
        }

        private void SaveSettings(string TaskJson)
        {
            if (!cCommonFunctions.LogAndCheck("SaveSettings", "RENTERAExampleData.FrmMain", "", "")) return;

            try
            {
                // The same loader object serves the stages below, each shown and then hidden.
                objLoader = new cAddLoader(this, 8);
                objLoader.ShowLoader("Creating examples projects", RENTERAConst.ToolbarName());
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // Tasks are only deserialized here; SaveTasks saves them after all three
                // dictionaries exist.
                objtasks = serializer.Deserialize<cTaskProperties[]>(TaskJson);
                
                //Projects 
                RENTERAStatic.objDicProject = new System.Collections.Generic.Dictionary<int, cProjectProperties>();
                // Each dictionary is rebuilt from empty and keyed by the ID on the object the data
                // layer returns.
                cColorCode objColorCode = new cColorCode();
                for (int i = 0; i <= objCommonSettings.objProjectProp.Length - 1; i++)
                {
                    cProjectProperties objProject = objCommonSettings.objProjectProp[i];
                    int intProjectId = objProject.ProjectId;
                    // The incoming ID is zeroed before AddEditProject, and the returned object's
                    // ID becomes the key; Dictionary.Add throws on a repeated key, which the catch
                    // logs and rethrows.
                    objProject.ProjectId = 0;
                    System.DateTime dtStart, dtEnd;
                    // Each project gets its own random span, e.g. starting 12 days from now and
                    // completed 7 days after that.
                    GetRandomDate(out dtStart, out dtEnd);
                    objProject.ProjectStartDate = dtStart;
                    objProject.ProjectCompletedDate = dtEnd;
                    Color objColor = objColorCode.GetColorFromRGB("");
                    // Stored as comma-separated R,G,B components, e.g. 12,200,45.
                    objProject.ColorCode = objColor.R + "," + objColor.G + "," + objColor.B;
                    objProject = RENTERAStatic.ObjDataLayer.AddEditProject(objProject);
                    RENTERAStatic.objDicProject.Add(objProject.ProjectId, objProject);
                }
                objLoader.HideLoader();

                RENTERAStatic.objDicPhases = new System.Collections.Generic.Dictionary<int, cPhaseProperties>();
                objLoader.ShowLoader("Creating examples phases", RENTERAConst.ToolbarName());
                for (int i = 0; i <= objCommonSettings.objPhaseProp.Length - 1; i++)
                {
                    cPhaseProperties objPhase = objCommonSettings.objPhaseProp[i];
                    int intPhaseId = objPhase.PhaseID;
                    objPhase.PhaseID = 0;
                    objPhase = RENTERAStatic.ObjDataLayer.AddEditPhase(objPhase);
                    RENTERAStatic.objDicPhases.Add(objPhase.PhaseID, objPhase);
                }
                objLoader.HideLoader();
                RENTERAStatic.objDicResponsibles = new System.Collections.Generic.Dictionary<int, cResponsibleProperties>();

                objColorCode = new cColorCode();
                // Multi-user mode saves every responsible from the settings; single-user mode
                // ignores them and saves one responsible for the current user, named Unknown when
                // no user name is known, so the dictionary then holds exactly one entry.
                if (RENTERAStatic.IsSingleUser == false)
                {
                    objLoader.ShowLoader("Creating examples responsibles", RENTERAConst.ToolbarName());

                    for (int i = 0; i <= objCommonSettings.objResponsibleProp.Length - 1; i++)
                    {
                        cResponsibleProperties objResp = objCommonSettings.objResponsibleProp[i];
                        int intRespId = objResp.ResponsibleId;
                        objResp.ResponsibleId = 0;
                        Color objColor = objColorCode.GetColorFromRGB("");
                        objResp.ColorCode = objColor.R + "," + objColor.G + "," + objColor.B;
                        objResp = RENTERAStatic.ObjDataLayer.AddEditResponsible(objResp);
                        RENTERAStatic.objDicResponsibles.Add(objResp.ResponsibleId, objResp);
                    }
                    objLoader.HideLoader();
                }
                else
                {
                    cResponsibleProperties objResp = new cResponsibleProperties();
                    objResp.ResponsibleId = 0;
                    objResp.ResponsibleEmail = "";
                    objResp.Hide = false;
                    string CurrentUser = cCommonFunctions.CurrentUser;
                    if (string.IsNullOrEmpty(CurrentUser) == false)
                        objResp.ResponsibleName = CurrentUser;
                    else
                        objResp.ResponsibleName = "Unknown";
                    Color objColor = objColorCode.GetColorFromRGB("");
                    objResp.ColorCode = objColor.R + "," + objColor.G + "," + objColor.B;
                    objResp = RENTERAStatic.ObjDataLayer.AddEditResponsible(objResp);
                    RENTERAStatic.objDicResponsibles.Add(objResp.ResponsibleId, objResp);
                }
            }
            catch (Exception exCptn)
            {
                cErrorHandling Err = new cErrorHandling(new StackTrace(1, true), exCptn);
                // Rethrown, unlike the other methods, so LoadSettingsfromJson stops before saving
                // tasks against partly built dictionaries.
                throw;
            }
        }   

        /// <summary>
        /// For each of the tasks a new task id is created, use a new ProjectID, Phase and Responsible
        /// and a start and due date is selected
        /// </summary>
        private void SaveTasks()
        {
            if (!cCommonFunctions.LogAndCheck("SaveTasks", "RENTERAExampleData.FrmMain", "", "")) return;

            try
            {
                objLoader = new cAddLoader(this, 8);
                objLoader.ShowLoader("Creating examples tasks", RENTERAConst.ToolbarName());
                // An exception on one task ends the loop; the catch logs it and the tasks after it
                // are not saved.
                for (int i = 0; i <= objtasks.Length - 1; i++)
                {
                    // DoEvents keeps the form and loader responsive while this loop runs on the UI
                    // thread.
                    System.Windows.Forms.Application.DoEvents();
                    cTaskProperties objTask = objtasks[i];
                    // The ID is zeroed before AddEditTask, as with projects; project, phase and
                    // responsible come from the dictionaries SaveSettings filled.
                    objTask.TaskId = 0;
                    objTask.ProjectID = GetRandomProjectID();
                    objTask.PhaseId = GetRandomPhaseID();
                    objTask.ResponsibleID = GetRandomResponsibleID();
                    System.DateTime dtStartDate, dtEndDate;
                    GetRandomDate(out dtStartDate, out dtEndDate);
                    objTask.StartDate = dtStartDate;
                    objTask.DueDate = dtEndDate;
                    objTask = RENTERAStatic.ObjDataLayer.AddEditTask(objTask);
                }
                objLoader.HideLoader();
            }
            catch (Exception exCptn)
            {
                cErrorHandling Err = new cErrorHandling(new StackTrace(1, true), exCptn);
            }
        }

        private int GetRandomProjectID()
        {
            if (!cCommonFunctions.LogAndCheck("GetRandomProjectID", "RENTERAExampleData.FrmMain", "", "")) return 0;

            int intProjectID = 0;
            try
            {
                // Reorders the shared dictionary by ID on each call so the first entry holds the
                // smallest ID.
                RENTERAStatic.objDicProject = RENTERAStatic.objDicProject.OrderBy(k => k.Value.ProjectId).ToDictionary(k => k.Key, k => k.Value);
                Random objRand = objSharedRand;
                if (RENTERAStatic.objDicProject.Count > 0)
                {
                    int intStart = RENTERAStatic.objDicProject.ElementAt(0).Value.ProjectId;
                    // The range starts at the smallest ID and spans as many consecutive values as
                    // there are entries; Next excludes its upper bound, hence the +1. With IDs 41,
                    // 42, 43: start 41, end 43, Next(41, 44) yields 41 to 43. An empty dictionary
                    // gives 0.
                    int intEnd = intStart + RENTERAStatic.objDicProject.Count - 1;
                    intProjectID = objRand.Next(intStart, intEnd + 1);
                }
                else
                {
                    intProjectID = 0;
                }
            }
            catch (Exception exCptn)
            {
                cErrorHandling Err = new cErrorHandling(new StackTrace(1, true), exCptn);
                intProjectID = 0;
            }
            return intProjectID;
        }

        private int GetRandomPhaseID()
        {
            if (!cCommonFunctions.LogAndCheck("GetRandomPhaseID", "RENTERAExampleData.FrmMain", "", "")) return 0;

            int intPhaseID = 0;
            try
            {
                // Same range rule as GetRandomProjectID, applied to the phases.
                RENTERAStatic.objDicPhases = RENTERAStatic.objDicPhases.OrderBy(k => k.Value.PhaseID).ToDictionary(k => k.Key, k => k.Value);
                Random objRand = objSharedRand;
                if (RENTERAStatic.objDicPhases.Count > 0)
                {
                    int intStart = RENTERAStatic.objDicPhases.ElementAt(0).Value.PhaseID;
                    int intEnd = intStart + RENTERAStatic.objDicPhases.Count - 1;
                    intPhaseID = objRand.Next(intStart, intEnd + 1);
                }
                else
                {
                    intPhaseID = 0;
                }
            }
            catch (Exception exCptn)
            {
                cErrorHandling Err = new cErrorHandling(new StackTrace(1, true), exCptn);
                intPhaseID = 0;
            }
            return intPhaseID;
        }

        private int GetRandomResponsibleID()
        {
            if (!cCommonFunctions.LogAndCheck("GetRandomResponsibleID", "RENTERAExampleData.FrmMain", "", "")) return 0;

            int intResponsibleID = 0;
            try
            {
                // Same range rule as GetRandomProjectID, applied to the responsibles.
                RENTERAStatic.objDicResponsibles = RENTERAStatic.objDicResponsibles.OrderBy(k => k.Value.ResponsibleId).ToDictionary(k => k.Key, k => k.Value);
                Random objRand = objSharedRand;
                if (RENTERAStatic.objDicResponsibles.Count > 0)
                {
                    int intStart = RENTERAStatic.objDicResponsibles.ElementAt(0).Value.ResponsibleId;
                    int intEnd = intStart + RENTERAStatic.objDicResponsibles.Count - 1;
                    intResponsibleID = objRand.Next(intStart, intEnd + 1);
                }
                else
                {
                    intResponsibleID = 0;
                }
            }
            catch (Exception exCptn)
            {
                cErrorHandling Err = new cErrorHandling(new StackTrace(1, true), exCptn);
                intResponsibleID = 0;
            }
            return intResponsibleID;
        }

        private void GetRandomDate(out DateTime dtStartDate, out DateTime dtEndDate)
        {
            Random objRand = objSharedRand;
            // Start is now plus 0 to 29 days and due is start plus 5 to 14 days, both upper bounds
            // being exclusive; draws of 12 and 7 give a start 12 days out and a due date 19 days
            // out. The time of day is carried over from Now.
            DateTime dtNow = System.DateTime.Now;
            dtStartDate = dtNow.AddDays(objRand.Next(0, 30));
            dtEndDate = dtStartDate.AddDays(objRand.Next(5, 15));
        }

        

        /// <summary>
        /// Returns bool because the mshtml onclick event expects a handler with that return type.
        /// </summary>
        private bool cmdHTMLOK_onclick()
        {
            if (!cCommonFunctions.LogAndCheck("cmdHTMLOK_onclick", "RENTERAExampleData.FrmMain", "", "")) return false;

            try
            {
                IsOkButtonClicked = true;
                // Hides the page while the data is created; LoadSettingsfromJson catches its own
                // errors, so the process exits after it whether or not creation succeeded.
                this.webRENTERAPage.Visible = false;
                LoadSettingsfromJson();
                ApplicatinEnd();
                return true;
            }
            catch (Exception exCptn)
            {
                cErrorHandling Err = new cErrorHandling(new StackTrace(1, true), exCptn);
                return false;
            }
        }

        private bool cmdHTMLCancel_onclick()
        {
            if (!cCommonFunctions.LogAndCheck("cmdHTMLCancel_onclick", "RENTERAExampleData.FrmMain", "", "")) return false;

            try
            {
                // Exits without reading the page or writing anything.
                ApplicatinEnd();
                return true;
            }
            catch (Exception exCptn)
            {
                cErrorHandling Err = new cErrorHandling(new StackTrace(1, true), exCptn);
                return false;
            }
        }

        /// <summary>
        /// Launches the settings program from the application base folder outside debug mode,
        /// passing the current user, the separator and DisplaySettings joined into one argument
        /// string.
        /// </summary>
        private void CallSettingsApp()
        {
            try
            {
                string strApplctnLoc = "";
                if (RENTERAStatic.IsDebugMode)
                {
                    strApplctnLoc = @"E:\VS Code\KTMOL\RENTERASettings\bin\Debug\RENTERASettings.exe";
                }
                else
                {
                    strApplctnLoc = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "RENTERASettings.exe";
                }

                string strSettingsCommand = cCommonFunctions.CurrentUser + "@TALTADEXSEPERATOR@";
                strSettingsCommand += "DisplaySettings";
                cCommonFunctions.ExecuteApplication(strApplctnLoc, strSettingsCommand, false);
            }
            catch (Exception exCptn)
            {
                cErrorHandling Err = new cErrorHandling(new StackTrace(1, true), exCptn);
            }
        }

        private void timStartup_Tick(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("timStartup_Tick", "RENTERAExampleData.FrmMain", "", "")) return;

            try
            {
                if (IsStartupDone == false)
                {
                    IsStartupDone = true;
                }
                else
                {
                    return;
                }

                // The browser stays hidden under the loader until BindHtmlControls shows it.
                webRENTERAPage.Visible = false;

                objLoader = new cAddLoader(this, 8);
                objLoader.ShowLoader("Loading example data settings, please wait ....", RENTERAConst.ToolbarName());
                cCommonFunctions.ProductName = RENTERAConst.ToolbarName();
                cCommonFunctions.ApplicationVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                cCommonFunctions.ApplicationName = "Kanban Task Manager Example Data";
                string[] objCmdArgs = Regex.Split(Command, "@TALTADEXSEPERATOR@");
                cCommonFunctions.FindUserNamefromCommand(ref Command);

                RENTERAStatic.GetSettingsObject();
                // Without a settings object the process exits.
                if (RENTERAStatic.objCommonSettings == null)
                {
                    Environment.Exit(0);
                }

                // Only registered or trial installs get the language object, the data layer and a
                // connection; a failed connection exits the process.
                if (RENTERAStatic.objCommonSettings.objRegStatus == cCommonFunctions.RegStatus.Registered ||
                    RENTERAStatic.objCommonSettings.objRegStatus == cCommonFunctions.RegStatus.RegisteredTrial)
                {
                    ObjOLCLoseHandler = new cOutlookCloseEventHandler();

                    RENTERAStatic.setLangObject();
                    cCommonFunctions.FindUserNamefromCommand(ref Command);

                    RENTERAStatic.ObjDataLayer = new cDataLayer(RENTERAStatic.objCommonSettings.objConnectionInfo);
                    if (RENTERAStatic.CreateConnection(false) == false)
                    {
                        Environment.Exit(0);
                    }
                }

                // Navigate loads asynchronously; DocumentCompleted follows and arms the binding
                // timer.
                webRENTERAPage.Navigate(RENTERAStatic.getRENTERAWebPagesPath(RENTERAStatic.enRENTERAPageName.ExampleData));

                // The page may not be loaded yet here, so DocumentCompleted hides the responsible
                // section again once it is.
                if (RENTERAStatic.IsSingleUser == true)
                {
                    HtmlElement objDiv = webRENTERAPage.Document.GetElementById("divResponsible");
                    if (objDiv != null)
                    {
                        objDiv.Style = "display: none";
                    }
                }
            }
            catch (Exception exCptn)
            {
                cErrorHandling Err = new cErrorHandling(new StackTrace(1, true), exCptn);
            }
        }

        private void timHTMLBinding_Tick(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("timHTMLBinding_Tick", "RENTERAExampleData.FrmMain", "", "")) return;

            try
            {
                // Disabled first so the bind runs once for each DocumentCompleted that enabled the
                // timer.
                timHTMLBinding.Enabled = false;
                BindHtmlControls();

            }
            catch (Exception exCptn)
            {
                cErrorHandling Err = new cErrorHandling(new StackTrace(1, true), exCptn);
            }
        }

        /// <summary>
        /// Binds the page's OK and Cancel buttons, hides the start-up loader and shows the page.
        /// Where no engine renders the page (the browser has no document), the page file is read
        /// into a document of its own, which holds the same elements.
        /// </summary>
        private void BindHtmlControls()
        {
            if (!cCommonFunctions.LogAndCheck("BindHtmlControls", "RENTERAExampleData.FrmMain", "", "")) return;

            try
            {
                if (webRENTERAPage.Document != null)
                {
                    objHTMLDocument = (mshtml.HTMLDocument)webRENTERAPage.Document.DomDocument;
                }
                else
                {
                    objHTMLDocument = new mshtml.HTMLDocument();
                    objHTMLDocument.write(File.ReadAllText(RENTERAStatic.getRENTERAWebPagesPath(RENTERAStatic.enRENTERAPageName.ExampleData)));
                    objHTMLDocument.close();
                }
                // Both buttons must exist with IDs cmdOK and cmdCancel; if either is missing,
                // attaching its handler throws, the error is logged, and the loader stays up with
                // the page hidden.
                cmdHTMLOK = (mshtml.HTMLButtonElementEvents_Event)objHTMLDocument.getElementById("cmdOK");
                cmdHTMLOK.onclick += cmdHTMLOK_onclick;
                cmdHTMLCancel = (mshtml.HTMLButtonElementEvents_Event)objHTMLDocument.getElementById("cmdCancel");
                cmdHTMLCancel.onclick += cmdHTMLCancel_onclick;
                objLoader.HideLoader();
                webRENTERAPage.Visible = true;
            }
            catch (Exception exCptn)
            {
                cErrorHandling Err = new cErrorHandling(new StackTrace(1, true), exCptn);
            }
        }

        /// <summary>
        /// Ends the program. OK, Cancel and the closing form all call it, so it exits at once
        /// instead of closing the form again.
        /// </summary>
        private void ApplicatinEnd()
        {
            if (!cCommonFunctions.LogAndCheck("ApplicatinEnd", "RENTERAExampleData.FrmMain", "", "")) return;

            try
            {
                Environment.Exit(0);
            }
            catch (Exception exCptn)
            {
                cErrorHandling Err = new cErrorHandling(new StackTrace(1, true), exCptn);
            }
        }

        private void webRENTERAPage_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("webPages_DocumentCompleted", "RENTERAExampleData.FrmMain", "", "")) return;

            try
            {
                // Binding waits 100 ms after the document completes instead of running inside this
                // handler; this overrides the 1000 ms interval set in the designer.
                timHTMLBinding.Interval = 100;
                timHTMLBinding.Enabled = true;

                if (RENTERAStatic.IsSingleUser == true)
                {
                    HtmlElement objDiv = webRENTERAPage.Document.GetElementById("divResponsible");
                    if (objDiv != null)
                    {
                        objDiv.Style = "display: none";
                    }
                }
            }
            catch (Exception exCptn)
            {
                cErrorHandling Err = new cErrorHandling(new StackTrace(1, true), exCptn);
            }
        }

        private void CreateCallBackAddEditcJson()
        {
            if (!cCommonFunctions.LogAndCheck("CreateCallBackAddEditcJson", "RENTERASynch.frmMain", "", "")) return;

            try
            {
                // The random six-digit value prefixes the file name and is also written into the
                // content as Uniqevalue, e.g. 123456RENTERAAddEditCallBack.txt, so separate runs
                // write separately named files.
                string strRandom = cCommonFunctions.GetNew6DigitRandom();
                string strFilepath = cCommonFunctions.GetFilePath("RENTERA", strRandom + "RENTERAAddEditCallBack.txt");

                try
                {
                    // A leftover file of that name is deleted and any failure doing so is ignored;
                    // CreateText would overwrite it anyway.
                    if (File.Exists(strFilepath))
                    {
                        File.Delete(strFilepath);
                    }
                }
                catch
                {
                }

                cSynchCallBack objAddEditCallBack = new cSynchCallBack();
                // Carries the tasks as SaveTasks left them.
                objAddEditCallBack.objTaskProp = objtasks;
                objAddEditCallBack.Uniqevalue = strRandom;

                var serializer = new JavaScriptSerializer();
                string JsonData = serializer.Serialize(objAddEditCallBack);
                StreamWriter objFile = File.CreateText(strFilepath);
                objFile.Write(JsonData);
                objFile.Flush();
                objFile.Close();
            }
            catch (Exception exCptn)
            {
                cErrorHandling Err = new cErrorHandling(new StackTrace(1, true), exCptn);
            }
        }

        private void FrmMain_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Closing the window ends the process through ApplicatinEnd.
            ApplicatinEnd();
        }
    }
}
