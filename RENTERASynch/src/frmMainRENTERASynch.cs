/*
 * Runs as a hidden one-shot helper that takes one command from the caller, does the work against
 * the database and answers with JSON callback files. On load it checks the stored settings, the
 * settings executable's version and the registration status, then opens a connection and hands off
 * to RunCommands. RunCommands reads a JSON request file named in the command and picks a sync or
 * an add/edit/delete job. A sync fills the Latest* fields from the data layer, and AfterSync
 * merges them into RENTERAStatic's shared dictionaries, saves settings and writes the sync
 * callback. The IsCallBackWritten flag lets the load handler write an empty sync callback on any
 * path that wrote none.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using SyvaNia;
using taltadex;
using System.Web.Script.Serialization;
using System.Reflection;

namespace RENTERASynch
{
    public partial class frmMain : Form
    {
        /// <summary>
        /// Raw joined command line, for example "SyncItems@TALTADEXSEPERATOR@C:\req.txt " with its
        /// trailing space. It is passed by ref to FindUserNamefromCommand, so RunCommands parses
        /// whatever that call leaves in it.
        /// </summary>
        private string Command = null;
        /// <summary>
        /// Settings read from the database during a sync; AfterSync compares them with the stored
        /// registration values and then sets this back to null.
        /// </summary>
        Dictionary<string, string> LatestRegistrationinfo = null;
        /// <summary>
        /// Tasks returned by the last GetLatestTasks call; CreateCallBackSyncJson sends their
        /// values, and when this is null the callback carries no tasks.
        /// </summary>
        Dictionary<Int32, cTaskProperties> LatestTasks=null;
        /// <summary>
        /// Only filled when an extra field is configured; it stays null otherwise, and AfterSync
        /// skips it.
        /// </summary>
        Dictionary<Int32, cExtraValue> LatestExtraField = null;
        Dictionary<Int32, cPhaseProperties> LatestPhases = null;
        Dictionary<Int32, cProjectProperties> LatestProjects = null;
        Dictionary<Int32, cResponsibleProperties> LatestResponsibles = null;
        /// <summary>
        /// Sync commands set ExitOnOutlookClose to true, while add/edit/delete sets it to false.
        /// </summary>
        cOutlookCloseEventHandler ObjOLCLoseHandler;
        // The add-in starts its next queued command only on a sync or add/edit callback, so every
        // run ends with one; the ends that wrote none write an empty sync callback.
        bool IsCallBackWritten = false;

        public frmMain(string commandLine)
        {
            Command = commandLine;
            InitializeComponent();
        }

        private void frmMain_Load(object sender, EventArgs e)
        {
            cCommonFunctions.ApplicationName = "Kanban Task Manager Synch";

            // When the check fails the rest of the load is skipped, so no callback is written and
            // Environment.Exit is not called here.
            if (cCommonFunctions.LogAndCheck("frmMain_Load", "RENTERASynch.frmMain", "", "") == false)
            {
                return;
            }
            try
            {                
                // The form is hidden before any work starts, because all output goes through
                // callback files.
                this.Hide();
                RENTERAStatic.InitializeGlobalVariblesAndObjects();
                cCommonFunctions.ApplicationVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                RENTERAStatic.GetSettingsObject();
                // Without settings nothing can run, so an empty sync callback is written to
                // release the caller before the process exits.
                if (RENTERAStatic.objCommonSettings == null)
                {
                    CreateCallBackSyncJson(false);
                    Environment.Exit(0);
                }
                else
                {
                    string settingsPath = "";
                    // In debug mode the settings executable is looked up at a fixed development
                    // path; otherwise it is looked up next to this program.
                    if (RENTERAStatic.IsDebugMode == true)
                    {
                        settingsPath = "E:\\VS Code\\KTMOL\\RENTERASettings\\bin\\Debug\\RENTERASettings.exe";
                    }
                    else
                    {
                        settingsPath = Application.StartupPath + "\\RENTERASettings.exe";
                    }
                    string Settingsversion = "";
                    bool IsStartup = false;
                    // An empty LastUpdatedVersion marks a first start, and in that case the
                    // version comparison is skipped.
                    if (!string.IsNullOrEmpty(RENTERAStatic.objCommonSettings.LastUpdatedVersion))
                    {
                        Settingsversion = RENTERAStatic.objCommonSettings.LastUpdatedVersion;
                    }
                    else
                    {
                        IsStartup = true;
                    }
                    if (Settingsversion != cCommonFunctions.GetFileVersion(settingsPath) && IsStartup == false)
                    {
                        cSynchCallBack objSettingsCallback = new cSynchCallBack();
                        LatestTasks = null;
                        CreateCallBackSyncJson(false);
                        Environment.Exit(0);
                    }
                }

                // Only the Registered and Trial statuses reach the database; any other status
                // falls through to the empty callback below.
                if (RENTERAStatic.objCommonSettings.objRegStatus == cCommonFunctions.RegStatus.Registered
                   || RENTERAStatic.objCommonSettings.objRegStatus == cCommonFunctions.RegStatus.Trial)
                {
                    ObjOLCLoseHandler = new cOutlookCloseEventHandler();
                    RENTERAStatic.setLangObject();
                    cCommonFunctions.FindUserNamefromCommand(ref Command);
                    RENTERAStatic.ObjDataLayer = new cDataLayer(RENTERAStatic.objCommonSettings.objConnectionInfo);
                    // If the connection fails, two files are written: a settings callback with
                    // IsConnectedToDB false, and an empty sync callback so the caller can move on.
                    if (RENTERAStatic.CreateConnection(true)== false)
                    {
                        cSettingsCallBack objSettingsCallback = new cSettingsCallBack();
                        objSettingsCallback.IsConnectedToDB = false;
                        CreateNoConnectionCallBackSettingsJson(objSettingsCallback);
                        CreateCallBackSyncJson(false);
                        Environment.Exit(0);
                    }
                    RunCommands();                    
                }
                // This catches every path that wrote no callback, such as a missing request file,
                // an unknown command or a failed sync.
                if (!IsCallBackWritten) CreateCallBackSyncJson(false);
                Environment.Exit(0);
            }
            catch (Exception ex)
            {
                // StackTrace(1, true) skips this frame and includes file and line information for
                // the error record.
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
                if (!IsCallBackWritten) CreateCallBackSyncJson(false);
                Environment.Exit(0);
            }
        }

        private void RunCommands()
        {
            if (cCommonFunctions.LogAndCheck("RunCommands", "RENTERASynch.frmMain", "", "") == false)
            {
                return;
            }
            try
            {
                // The parse needs exactly two parts. For "SyncItems@TALTADEXSEPERATOR@C:\req.txt
                // ", part 0 holds the command words and part 1 is the request file path, whose
                // trailing space is removed by TrimEnd.
                string[] args = Regex.Split(Command, "@TALTADEXSEPERATOR@");
                cSynchCallBack objSyncCallBacks = null;
                if (args.Length == 2)
                {
                    string SettingsFilePath = args[1].TrimEnd();
                    // If the request file is missing, the request stays null and the method
                    // returns; the load handler then writes an empty sync callback.
                    if (File.Exists(SettingsFilePath))
                    {
                        string jsonResult = File.ReadAllText(SettingsFilePath);
                        JavaScriptSerializer objJavascript = new JavaScriptSerializer();
                        objSyncCallBacks = objJavascript.Deserialize<cSynchCallBack>(jsonResult);
                        try
                        {
                            // The request file is deleted once it has been read, so it is used
                            // only once; a failed delete is ignored.
                            File.Delete(SettingsFilePath);
                        }
                        catch { }
                    }
                }
                else
                {
                    return;
                }
                if (objSyncCallBacks == null)
                {
                    return;
                }
                if (objSyncCallBacks.objTaskProp != null)
                {
                    foreach (cTaskProperties objTask in objSyncCallBacks.objTaskProp)
                    {
                        // All incoming task times are converted to local time before any command
                        // uses them.
                        RENTERAStatic.ChangeToLocalTime(objTask);
                    }
                }
                if (Command.Contains("SyncItems") || Command.Contains("SyncAllItems"))
                {
                    ObjOLCLoseHandler.ExitOnOutlookClose = true;
                    if (objSyncCallBacks.objTaskProp != null)
                    {
                        // The tasks the caller sent become the shared task dictionary keyed by
                        // TaskId. A duplicate TaskId makes ToDictionary throw, which the catch
                        // below absorbs, so no sync runs.
                        RENTERAStatic.objDicTasks = objSyncCallBacks.objTaskProp.ToDictionary(T => T.TaskId, T => T);
                    }
                    if (RENTERAStatic.objDicTasks == null)
                    {
                        RENTERAStatic.objDicTasks = new Dictionary<Int32, cTaskProperties>();
                    }
                }
                // "SyncAllItems" does not contain "SyncItems", so each sync branch runs only for
                // its own word.
                if (Command.Contains("SyncItems"))
                {
                    SyncTasks(false);
                }
                if (Command.Contains("SyncAllItems"))
                {
                    // RemoveUpdateTime is called before SyncTasks(true), so whatever it resets is
                    // already in effect when GetLastSyncTime is read.
                    RENTERAStatic.RemoveUpdateTime();
                    SyncTasks(true);
                }
                if (Command.Contains("AddEditDeleteItem"))
                {
                    ObjOLCLoseHandler.ExitOnOutlookClose = false;
                    AddEditDeleteTask(objSyncCallBacks);
                }                
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        private void AddEditDeleteTask(cSynchCallBack objSyncCall)
        {
            if (cCommonFunctions.LogAndCheck("AddEditDeleteTask", "RENTERASynch.frmMain", "", "") == false)
            {
                return;
            }
            try
            {
                // Only a request with exactly one task is processed; any other count writes
                // nothing here, and the load handler sends an empty sync callback instead.
                if (objSyncCall.objTaskProp.Length == 1)
                {
                    cTaskProperties objTask = objSyncCall.objTaskProp[0];
                    RENTERAStatic.ChangeToLocalTime(objTask);
                    if (objTask != null)
                    {
                        if (objTask.IsDeleted == true)
                        {
                            RENTERAStatic.ObjDataLayer.DeleteTask(objTask);
                        }
                        else
                        {
                            // The task returned by AddEditTask replaces the one that was sent, so
                            // the callback carries the data layer's version. A deleted task is
                            // echoed back as it was received.
                            objTask=RENTERAStatic.ObjDataLayer.AddEditTask(objTask);
                        }
                        // The callback returns the request's Uniqevalue and IsSingleEdit
                        // unchanged, next to the task.
                        CreateCallBackAddEditcJson(objTask, objSyncCall);
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Writes the fixed settings callback file. The caller sets IsConnectedToDB, and this
        /// method clears the three change flags. It does not set IsCallBackWritten, so a sync
        /// callback is still needed afterwards.
        /// </summary>
        private void CreateNoConnectionCallBackSettingsJson(cSettingsCallBack objSettingsCallback)
        {
            if (cCommonFunctions.LogAndCheck("CreateNoConnectionCallBackSettingsJson", "RENTERASynch.frmMain", "", "") == false)
            {
                return;
            }
            try
            {
                string PathSettings = cCommonFunctions.GetFilePath("RENTERA", "RENTERASettings.txt");
                objSettingsCallback.IsSettingsChanged = false;
                objSettingsCallback.IsStatusChanged = false;
                objSettingsCallback.IsUpgradeDone = false;
                JavaScriptSerializer objJavascript = new JavaScriptSerializer();
                string jsonResult = objJavascript.Serialize(objSettingsCallback);
                StreamWriter sWriter = File.CreateText(PathSettings);
                sWriter.Write(jsonResult);
                sWriter.Flush();
                sWriter.Close();
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        private void CreateCallBackAddEditcJson(cTaskProperties objTask, cSynchCallBack objSyncCall)
        {
            if (cCommonFunctions.LogAndCheck("CreateCallBackAddEditcJson", "RENTERASynch.frmMain", "","") == false)
            {
                return;
            }
            try
            {
                // A random six-digit prefix gives each add/edit callback its own file name; the
                // delete below only matters if that exact name already exists.
                string PathSettings = cCommonFunctions.GetFilePath("RENTERA", cCommonFunctions.GetNew6DigitRandom() + "RENTERAAddEditCallBack.txt");
                try
                {
                    if (File.Exists(PathSettings))
                    {
                        File.Delete(PathSettings);
                    }
                }
                catch { }
                cSynchCallBack objCallBack = new cSynchCallBack();
                objCallBack.objTaskProp = new cTaskProperties[1];
                objCallBack.objTaskProp[0] = objTask;
                objCallBack.Uniqevalue = objSyncCall.Uniqevalue;
                objCallBack.IsSingleEdit = objSyncCall.IsSingleEdit;
                JavaScriptSerializer objJavascript = new JavaScriptSerializer();
                string jsonResult = objJavascript.Serialize(objCallBack);
                StreamWriter sWriter = File.CreateText(PathSettings);
                sWriter.Write(jsonResult);
                sWriter.Flush();
                sWriter.Close();
                // The flag is set only after the write succeeds; if the write throws, it stays
                // false and the load handler writes an empty sync callback.
                IsCallBackWritten = true;
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Reads everything changed since the last sync time and passes it to AfterSync. If the
        /// data layer is missing, or any of the project, phase or responsible dictionaries is null,
        /// it returns early, and the load handler then writes the empty callback.
        /// </summary>
        private void SyncTasks(bool IsSyncAll)
        {
            if (cCommonFunctions.LogAndCheck("SyncTasks", "RENTERASynch.frmMain", "","") == false)
            {
                return;
            }
            try
            {
                if(RENTERAStatic.ObjDataLayer!=null)
                {
                    DateTime LastSyncTime;
                    Boolean IsLastSyncTimeIsDbServerTime;
                    RENTERAStatic.GetLastSyncTime(out LastSyncTime, out IsLastSyncTimeIsDbServerTime);
                    LatestTasks = null;
                    int ProjectId = 0;
                    int ResponsibleId = 0;
                    int PhaseId = 0;
                    // The extra field setting is captured before FillOtherSettingsInfo can refresh
                    // objOtherSettings from the database, so SetupExtraField receives both the old
                    // value and the new one.
                    string Extra = RENTERAStatic.objOtherSettings.ExtraField;
                    // This stays empty when the database settings have no "OtherSettings" key.
                    string LatestExtravalue = "";
                    LatestRegistrationinfo = RENTERAStatic.ObjDataLayer.GetSettingsDic();
                    if (LatestRegistrationinfo.ContainsKey("OtherSettings"))
                    {
                        RENTERAStatic.FillOtherSettingsInfo(LatestRegistrationinfo);
                        LatestExtravalue = RENTERAStatic.objOtherSettings.ExtraField;
                    }
                    if (RENTERAStatic.objDicProject == null || RENTERAStatic.objDicPhases == null || RENTERAStatic.objDicResponsibles == null)
                    {
                        return;
                    }
                    // Each of these three loops takes only the first key in enumeration order, or
                    // leaves 0 when the dictionary is empty. For example, project keys {7, 3} give
                    // ProjectId 7. These ids are what GetLatestTasks receives.
                    foreach (int id in RENTERAStatic.objDicProject.Keys)
                    {
                        int Id = (int)id;
                        ProjectId = Id;
                        break;
                    }
                    foreach (int id in RENTERAStatic.objDicPhases.Keys)
                    {
                        int Id = (int)id;
                        PhaseId = Id;
                        break;
                    }
                    foreach (int id in RENTERAStatic.objDicResponsibles.Keys)
                    {
                        int Id = (int)id;
                        ResponsibleId = Id;
                        break;
                    }
                    RENTERAStatic.SetupExtraField(Extra, LatestExtravalue);

                    LatestProjects = RENTERAStatic.ObjDataLayer.GetLatestProjects(LastSyncTime, IsLastSyncTimeIsDbServerTime);
                    LatestResponsibles = RENTERAStatic.ObjDataLayer.GetLatestResponsibles(LastSyncTime, IsLastSyncTimeIsDbServerTime);
                    LatestPhases = RENTERAStatic.ObjDataLayer.GetLatestPhases(LastSyncTime, IsLastSyncTimeIsDbServerTime);
                    LatestTasks = RENTERAStatic.ObjDataLayer.GetLatestTasks(ProjectId, ResponsibleId, PhaseId, LastSyncTime, IsLastSyncTimeIsDbServerTime);
                    // The extra values are fetched only when an extra field is still configured
                    // after the settings refresh.
                    if (!string.IsNullOrEmpty(RENTERAStatic.objOtherSettings.ExtraField))
                    {
                        LatestExtraField = RENTERAStatic.ObjDataLayer.GetLatestExtraField(LastSyncTime, IsLastSyncTimeIsDbServerTime);
                    }
                    AfterSync(IsSyncAll);
                }               
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Merges the fetched data into RENTERAStatic. A full sync replaces each dictionary whole;
        /// a partial sync applies the changes entry by entry. An empty or null result leaves a
        /// dictionary untouched.
        /// </summary>
        private void AfterSync(bool IsSyncAll)
        {
            bool IsSettingsChanged = false;
            bool IsRegistrationChanged = false;
            if (cCommonFunctions.LogAndCheck("AfterSync", "RENTERASynch.frmMain","","") == false)
            {
                return;
            }
            try
            {                
                if (LatestRegistrationinfo != null)
                {
                    // Registration counts as changed when any fetched key is new or has a
                    // different value. Keys that exist only in the stored copy do not count:
                    // stored {A:1, B:2} against fetched {A:1} is unchanged.
                    foreach (var R in LatestRegistrationinfo)
                    {
                        if (RENTERAStatic.objCommonSettings.objDicRegistration.ContainsKey(R.Key))
                        {
                            if (R.Value != RENTERAStatic.objCommonSettings.objDicRegistration[R.Key])
                            {
                                IsRegistrationChanged = true;
                                break;
                            }
                        }
                        else
                        {
                            IsRegistrationChanged = true;
                            break;
                        }                        
                    }
                }
                if(LatestPhases != null)
                {
                    if (LatestPhases.Count > 0)
                    {
                        if (IsSyncAll)
                        {
                            RENTERAStatic.objDicPhases = LatestPhases;
                        }
                        else
                        {
                            RefreshUpdatedPhase(LatestPhases);
                        }
                        IsSettingsChanged = true;
                    }
                }
                if (IsRegistrationChanged)
                {
                    RENTERAStatic.objCommonSettings.objDicRegistration = LatestRegistrationinfo;
                    IsSettingsChanged = true;
                }
                LatestRegistrationinfo = null;
                if(LatestProjects!=null)
                {
                    if (LatestProjects.Count > 0)
                    {
                        if (IsSyncAll)
                        {
                            RENTERAStatic.objDicProject = LatestProjects;
                        }
                        else
                        {
                            RefershUpdatedProject(LatestProjects);
                        }
                        IsSettingsChanged = true;
                    }
                }
                if (LatestResponsibles != null)
                {
                    if (LatestResponsibles.Count > 0)
                    {
                        if (IsSyncAll)
                        {
                            RENTERAStatic.objDicResponsibles = LatestResponsibles;
                        }
                        else
                        {
                            RefershUpdatedResponsible(LatestResponsibles);
                        }
                        IsSettingsChanged = true;                        
                    }
                }
                if(!string.IsNullOrEmpty(RENTERAStatic.objOtherSettings.ExtraField))
                {
                    if (LatestExtraField != null)
                    {
                        if (LatestExtraField.Count > 0)
                        {
                            if (IsSyncAll)
                            {
                                RENTERAStatic.objDicExtravalues = LatestExtraField;
                            }
                            else
                            {
                                RefershUpdatedExtraValue(LatestExtraField);
                            }
                            IsSettingsChanged = true;
                        }
                    }
                }
                // The default color association is rebuilt from the database on every sync,
                // whether or not anything changed.
                RENTERAStatic.SetDefaultColorAssociationbyDB();
                // A full sync always saves settings, even when no dictionary changed.
                if (IsSettingsChanged || IsSyncAll)
                {
                    RENTERAStatic.SetDictionariesInCommonSettings();
                    RENTERAStatic.objCommonSettings.SaveJSonSettings();
                }
                CreateCallBackSyncJson(IsSettingsChanged);
                // The last sync time is stored only after the callback, so an exception earlier in
                // this method leaves the old time in place and the next sync reads the same window
                // again.
                RENTERAStatic.SetLastSyncTimeinReg();
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        private void CreateCallBackSyncJson(bool IsSettingsChanged)
        {
            if (cCommonFunctions.LogAndCheck("CreateCallBackSyncJson", "RENTERASynch.frmMain","","") == false)
            {
                return;
            }
            try
            {
                // The sync callback uses one fixed file name, and any earlier copy is deleted
                // first; a failed delete is ignored, and CreateText then overwrites the file.
                string PathSettings = cCommonFunctions.GetFilePath("RENTERA", "RENTERASyncCallBack.txt");
                try
                {
                    if (File.Exists(PathSettings))
                    {
                        File.Delete(PathSettings);
                    }
                }
                catch { }
                cSynchCallBack objCallBack = new cSynchCallBack();
                objCallBack.IsSettingChanged = IsSettingsChanged;                
                if(LatestTasks != null)
                {
                    // When LatestTasks is null, objTaskProp is left unset, which gives an empty
                    // callback.
                    objCallBack.objTaskProp = LatestTasks.Values.ToArray();
                }        
                JavaScriptSerializer objJavascript = new JavaScriptSerializer();
                string jsonResult = objJavascript.Serialize(objCallBack);
                StreamWriter sWriter = File.CreateText(PathSettings);
                sWriter.Write(jsonResult);
                sWriter.Flush();
                sWriter.Close();
                IsCallBackWritten = true;
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
            }
        }

        /// <summary>
        /// Applies a partial phase update. Deleted entries are removed if present, and the rest are
        /// added or overwritten. For example, local {1:A, 2:B} with changes {2:deleted, 3:C}
        /// becomes {1:A, 3:C}.
        /// </summary>
        private void RefreshUpdatedPhase(Dictionary<Int32, cPhaseProperties> LatestPhases)
        {
            if (cCommonFunctions.LogAndCheck("RefreshUpdatedPhase", "RENTERASynch.frmMain","","") == false)
            {
                return;
            }
            try
            {
                Application.DoEvents();
                foreach (KeyValuePair<Int32, cPhaseProperties> objPair in LatestPhases)
                {
                    // Pending window messages are processed before each entry.
                    Application.DoEvents();
                    if (objPair.Value.IsDeleted)
                    {
                        if (RENTERAStatic.objDicPhases.ContainsKey(objPair.Key))
                        {
                            RENTERAStatic.objDicPhases.Remove(objPair.Key);
                        }
                    }
                    else
                    {
                        RENTERAStatic.objDicPhases[objPair.Key] = objPair.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
                
            }
        }

        /// <summary>
        /// Uses the same rule for projects: deleted entries are removed if present, and all others
        /// are added or overwritten through the indexer.
        /// </summary>
        private void RefershUpdatedProject(Dictionary<Int32, cProjectProperties> LatestProjects)
        {
            if (cCommonFunctions.LogAndCheck("RefershUpdatedProject", "RENTERASynch.frmMain","","") == false)
            {
                return;
            }
            try
            {
                Application.DoEvents();
                foreach (KeyValuePair<Int32, cProjectProperties> objPair in LatestProjects)
                {
                    Application.DoEvents();
                    if (objPair.Value.IsDeleted)
                    {
                        if (RENTERAStatic.objDicProject.ContainsKey(objPair.Key))
                        {
                            RENTERAStatic.objDicProject.Remove(objPair.Key);
                        }
                    }
                    else
                    {
                        RENTERAStatic.objDicProject[objPair.Key] = objPair.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);

            }
        }

        /// <summary>
        /// Uses the same rule for responsibles: deleted entries are removed if present, and all
        /// others are added or overwritten.
        /// </summary>
        private void RefershUpdatedResponsible(Dictionary<Int32, cResponsibleProperties> LatestResponsible)
        {
            if (cCommonFunctions.LogAndCheck("RefershUpdatedResponsible", "RENTERASynch.frmMain","","") == false)
            {
                return;
            }
            try
            {
                Application.DoEvents();
                foreach (KeyValuePair<Int32, cResponsibleProperties> objPair in LatestResponsible)
                {
                    Application.DoEvents();
                    if (objPair.Value.IsDeleted)
                    {
                        if (RENTERAStatic.objDicResponsibles.ContainsKey(objPair.Key))
                        {
                            RENTERAStatic.objDicResponsibles.Remove(objPair.Key);
                        }
                    }
                    else
                    {
                        RENTERAStatic.objDicResponsibles[objPair.Key] = objPair.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);

            }
        }

        /// <summary>
        /// Uses the same rule for extra values. It is only called when an extra field is configured
        /// and the fetched set is not empty.
        /// </summary>
        private void RefershUpdatedExtraValue(Dictionary<Int32, cExtraValue> LatestExtravalue)
        {
            if (cCommonFunctions.LogAndCheck("RefershUpdatedExtraValue", "RENTERASynch.frmMain","","") == false)
            {
                return;
            }
            try
            {
                Application.DoEvents();
                foreach (KeyValuePair<Int32, cExtraValue> objPair in LatestExtravalue)
                {
                    Application.DoEvents();
                    if (objPair.Value.IsDeleted)
                    {
                        if (RENTERAStatic.objDicExtravalues.ContainsKey(objPair.Key))
                        {
                            RENTERAStatic.objDicExtravalues.Remove(objPair.Key);
                        }
                    }
                    else
                    {
                        RENTERAStatic.objDicExtravalues[objPair.Key] = objPair.Value;
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);

            }
        }        
    }
}
