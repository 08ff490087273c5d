// Tests of the Kanban programs RENTERASettings (014), RENTERAExampleData (013) and RENTERASynch (015), started with
// the command lines the add-in builds. They end their process (Environment.Exit), so they run as processes; where
// the user must answer modal dialogs, the test runs itself again in a child test run, which creates the program's
// form as its Main does and answers the dialogs found in Application.OpenForms.
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using Microsoft.Win32;
using SyvaNia;
using taltadex;
using Xunit;

public class RenteraProgramsTests
{
    /// <summary>
    /// The programs split their command line on this separator. The first part is the user; the
    /// later parts are the command and, for RENTERASynch, the temp file.
    /// </summary>
    const string SEP = "@TALTADEXSEPERATOR@";
    /// <summary>
    /// A child run gets RENTERA_TEST_DIR, so the parent and its child work in the same folder.
    /// Otherwise each process gets a new GUID-named folder under the temp path.
    /// </summary>
    static readonly string strDir = Environment.GetEnvironmentVariable("RENTERA_TEST_DIR") ?? Path.Combine(Path.GetTempPath(), "rentera-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// The program executables sit in the bin folder two levels above the test assembly.
    /// </summary>
    static readonly string strBin = Path.Combine(Path.GetDirectoryName(typeof(RenteraProgramsTests).Assembly.Location), "..", "..", "bin");
    /// <summary>Set in a child test run: the file that gets the names of the forms the child saw.</summary>
    static readonly string strChildLog = Environment.GetEnvironmentVariable("RENTERA_TEST_CHILD");
    static readonly JavaScriptSerializer objJson = new JavaScriptSerializer();

    /// <summary>
    /// Runs once for each process, including each child test run: it creates the working folder and
    /// sets the language object.
    /// </summary>
    static RenteraProgramsTests()
    {
        Directory.CreateDirectory(strDir);
        RENTERAStatic.setLangObject();
    }

    static string AppFile(string strName) { return cCommonFunctions.GetFilePath("RENTERA", strName); }

    /// <summary>
    /// Lists the app folder's files that match a pattern. For example,
    /// "*RENTERAAddEditCallBack.txt" also finds files that carry a unique value in front of that
    /// name.
    /// </summary>
    static string[] CallBacks(string strPattern) { return Directory.GetFiles(cCommonFunctions.getAppFolderPath("RENTERA"), strPattern); }

    /// <summary>
    /// Returns the first column of each row of the query's result.
    /// </summary>
    static object[] Column(string strConn, string strSQL) { return new cDataBaseCommands(strConn).GetDataTable(strSQL).Rows.Cast<DataRow>().Select(r => r[0]).ToArray(); }

    /// <summary>A new Access store as 014 makes it (or the lists of a SharePoint site) and the settings file the programs
    /// read (trial licence); unless empty, with a project, a phase, a responsible and two open tasks. Earlier callback files
    /// are removed.</summary>
    static string NewAccessStore(bool blnEmpty, string strSite = null)
    {
        string strFile = Path.Combine(strDir, Guid.NewGuid().ToString("N") + ".mdb");
        // When a SharePoint site is given, the || skips creating the Access file and the store is
        // the site's lists.
        Assert.True(strSite != null || new cCreateRENTERAAccessDatabase(false).CreateDatabase(strFile));
        string strConn = strSite ?? cCommonFunctions.GetAccessConnectionString(strFile);
        RENTERAStatic.objCommonSettings = new cCommonSettings { objRegStatus = cCommonFunctions.RegStatus.Trial, objConnectionInfo = new cConnectionInfo {
            ConnectionType = strSite == null ? cConnectionInfo.DBConnectionType.Access : cConnectionInfo.DBConnectionType.SharePoint, StrConnectionDBPath = strConn } };
        RENTERAStatic.objOtherSettings = new cOtherSettings();
        // Clearing the data layer makes CreateConnection build a new one for this store, not reuse
        // the previous test's.
        RENTERAStatic.ObjDataLayer = null;
        Assert.True(RENTERAStatic.CreateConnection(true));
        bool IsNew;
        // Only a SharePoint store needs its lists created; for Access the || skips the call.
        Assert.True(strSite == null || RENTERAStatic.ObjDataLayer.CreateSPList(true, out IsNew));
        if (!blnEmpty)
        {
            cDataLayer objData = RENTERAStatic.ObjDataLayer;
            int intProject = objData.AddEditProject(new cProjectProperties { ProjectName = "Website", ProjectStartDate = DateTime.Today, ProjectCompletedDate = DateTime.Today.AddDays(30), ColorCode = "255,0,0" }).ProjectId;
            int intPhase = objData.AddEditPhase(new cPhaseProperties { PhaseCaption = "Doing", PhaseOrder = 1 }).PhaseID;
            int intResp = objData.AddEditResponsible(new cResponsibleProperties { ResponsibleName = "Anna", ResponsibleEmail = "anna@example.com", ColorCode = "0,0,255" }).ResponsibleId;
            foreach (string strTask in new[] { "Write texts", "Check links" })
            {
                // TotalworkInHrs = 90 is what the Excel report later shows as 1.5.
                objData.AddEditTask(new cTaskProperties { Task_Name = strTask, ProjectID = intProject, PhaseId = intPhase, ResponsibleID = intResp, StartDate = DateTime.Today,
                    DueDate = DateTime.Today.AddDays(5), TaskStatus = 1, Priority = 1, TotalworkInHrs = 90, Createdby = "tester" });
            }
        }
        // The dictionaries are read back from the store into the settings and saved as JSON, so
        // the separately started programs read this same store.
        RENTERAStatic.GetSettingsDicFromDB();
        RENTERAStatic.SetDictionariesInCommonSettings();
        RENTERAStatic.objCommonSettings.SaveJSonSettings();
        // Earlier callback files are removed, so tests that take Single() of a callback see only
        // their own. The settings file itself is kept.
        foreach (string strFile2 in CallBacks("*.txt").Where(s => !s.EndsWith("KanbanTaskManagerSettings.txt"))) File.Delete(strFile2);
        return strConn;
    }

    /// <summary>Starts a program with a command line as the add-in does and waits for its end.</summary>
    static void Run(string strExe, string strCommand, string strTimeZone = null)
    {
        ProcessStartInfo objInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(strBin, strExe) + "\" " + strCommand) { UseShellExecute = false };
        // MONO_IOMAP=all makes Mono match file paths without regard to case or separator. TZ, when
        // given, sets the program's time zone.
        objInfo.EnvironmentVariables["MONO_IOMAP"] = "all";
        if (strTimeZone != null) objInfo.EnvironmentVariables["TZ"] = strTimeZone;
        using (Process objProcess = Process.Start(objInfo))
        {
            // After two minutes the program is killed. The assertion then fails, and its message
            // names the program and the command line.
            if (!objProcess.WaitForExit(120000)) objProcess.Kill();
            Assert.True(objProcess.HasExited && objProcess.ExitCode == 0, strExe + " " + strCommand);
        }
    }

    /// <summary>RENTERASynch with a command and the temp file of a cSynchCallBack, as the add-in's CallSyncApp starts it.</summary>
    static void Synch(string strCommand, cSynchCallBack objCall, string strTimeZone = null)
    {
        string strTemp = cCommonFunctions.GetTempFile();
        // The callback object goes to a temp file as JSON; its path is the last part of the
        // command line.
        File.WriteAllText(strTemp, objJson.Serialize(objCall));
        Run("RENTERASynch.exe", "tester" + SEP + strCommand + SEP + strTemp, strTimeZone);
    }

    /// <summary>Runs this test again in a child test run (see Drive); returns the forms the child saw.</summary>
    static string[] InChild(string strTest, string strRegistry = null)
    {
        string strLog = Path.Combine(strDir, Guid.NewGuid().ToString("N") + ".forms");
        // The log starts empty, so a child that sees no form returns an empty array.
        File.WriteAllText(strLog, "");
        // Starts the current test runner again on this assembly with -method, so only the one
        // named test runs in the child. -noshadow keeps the assembly at its real location.
        ProcessStartInfo objInfo = new ProcessStartInfo("mono", "\"" + Environment.GetCommandLineArgs()[0] + "\" \"" + typeof(RenteraProgramsTests).Assembly.Location
            + "\" -noshadow -method RenteraProgramsTests." + strTest) { UseShellExecute = false };
        // This variable marks the process as a child; each driven test checks strChildLog to
        // choose its branch.
        objInfo.EnvironmentVariables["RENTERA_TEST_CHILD"] = strLog;
        objInfo.EnvironmentVariables["RENTERA_TEST_DIR"] = strDir;
        // MONO_REGISTRY_PATH gives the child its own registry folder.
        if (strRegistry != null) objInfo.EnvironmentVariables["MONO_REGISTRY_PATH"] = strRegistry;
        using (Process objProcess = Process.Start(objInfo))
        {
            // The parent waits three minutes, longer than Drive's 170-second join. The child's
            // exit code is not checked; forms and files are what the parent judges.
            if (!objProcess.WaitForExit(180000)) objProcess.Kill();
        }
        return File.ReadAllLines(strLog);
    }

    /// <summary>In the child: runs the form on an STA thread as Main does; each form that shows is written to the log
    /// and handed to answer, until the program ends the process.</summary>
    static void Drive(Form objForm, Action<Form> answer)
    {
        // Windows Forms needs an STA thread with its own message loop. Application.Run blocks
        // until the program closes its main form or ends the process.
        Thread objThread = new Thread(() =>
        {
            HashSet<Form> objSeen = new HashSet<Form>();
            // A Windows Forms timer ticks on the thread that owns the forms, so answer always runs
            // there.
            System.Windows.Forms.Timer objTimer = new System.Windows.Forms.Timer { Interval = 300 };
            objTimer.Tick += (s, e) =>
            {
                // HashSet.Add returns false for a form already seen, so each form is logged and
                // answered once. ToList copies the forms first, because answering one can open or
                // close others.
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Visible && objSeen.Add(f)).ToList())
                {
                    File.AppendAllText(strChildLog, f.GetType().Name + Environment.NewLine);
                    answer(f);
                }
            };
            objTimer.Start();
            Application.Run(objForm);
        });
        objThread.SetApartmentState(ApartmentState.STA);
        objThread.Start();
        // The wait is capped below InChild's timeout, so the test method returns before the parent
        // gives up.
        objThread.Join(170000);
    }

    /// <summary>
    /// Searches nested controls as well; Single throws when there is no match or more than one.
    /// </summary>
    static T Find<T>(Form f, string strName) where T : Control { return (T)f.Controls.Find(strName, true).Single(); }

    /// <summary>Clicks a button of a form; without a name the first one (a message box's OK or Yes).</summary>
    static void Click(Form f, string strName = null)
    {
        (strName == null ? f.Controls.OfType<Button>().First() : Find<Button>(f, strName)).PerformClick();
    }

    /// <summary>
    /// Reads a non-public instance field by reflection.
    /// </summary>
    static object Private(object o, string strField) { return o.GetType().GetField(strField, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(o); }

    /// <summary>The grid of a settings tab, after the user has selected the tab.</summary>
    static DataGridView Grid(Form f, string strTab)
    {
        // The tab is selected first, as the user would do, before its grid is used.
        TabPage objTab = Find<TabPage>(f, strTab);
        ((TabControl)objTab.Parent).SelectedTab = objTab;
        return objTab.Controls.OfType<DataGridView>().Single();
    }

    /// <summary>014 DisplaySettings with no store: the sharing dialog, filled by fill, creates the store; the
    /// settings form of the new store adds the project "Website" and the phase "Doing". Null in the child.</summary>
    static cCommonSettings DisplaySettingsOnNewStore(string strTest, Action<Form> fill)
    {
        if (strChildLog != null)
        {
            // frmMain is given the same command line the add-in passes for DisplaySettings.
            Drive(new RENTERASettings.frmMain("tester" + SEP + "DisplaySettings "), f =>
            {
                if (f is frmSharingOption)
                {
                    fill(f);
                    Click(f, "btnOk");
                }
                else if (f.Name == "frmSettings")
                {
                    // Row 0, column 1 of each grid is where the first entry's name goes.
                    Grid(f, "tabProjects").Rows[0].Cells[1].Value = "Website";
                    Grid(f, "tabPhases").Rows[0].Cells[1].Value = "Doing";
                    Click(f, "btnOK");
                }
                else Click(f);
            });
            return null;
        }
        // Without either file there is no store, so the program must ask through the sharing
        // dialog. This also removes an older settings callback.
        File.Delete(AppFile("KanbanTaskManagerSettings.txt"));
        File.Delete(AppFile("RENTERASettings.txt"));
        // Only form names starting with "frmS" are compared, in the order they appeared: first the
        // sharing dialog, then the settings form.
        Assert.Equal(new[] { "frmSharingOption", "frmSettings" }, InChild(strTest).Where(s => s.StartsWith("frmS")));
        cSettingsCallBack objCall = objJson.Deserialize<cSettingsCallBack>(File.ReadAllText(AppFile("RENTERASettings.txt")));
        Assert.True(objCall.IsSettingsChanged && objCall.SyncAllTasks && objCall.IsConnectedToDB);
        // The settings file is read again to get the connection of the newly created store.
        RENTERAStatic.GetSettingsObject();
        Assert.Equal(cCommonFunctions.RegStatus.Trial, RENTERAStatic.objCommonSettings.objRegStatus);
        string strConn = RENTERAStatic.objCommonSettings.objConnectionInfo.StrConnectionDBPath;
        Assert.Equal(new object[] { "Website" }, Column(strConn, "select ProjectName from tblProjects"));
        Assert.Equal(new object[] { "Doing" }, Column(strConn, "select PhaseCaption from tblPhases"));
        return RENTERAStatic.objCommonSettings;
    }

    [Fact]
    public void DisplaySettings_NewAccessStore()
    {
        string strFolder = Path.Combine(strDir, "access");
        Directory.CreateDirectory(strFolder);
        cCommonSettings objSettings = DisplaySettingsOnNewStore(nameof(DisplaySettings_NewAccessStore), f =>
        {
            Find<RadioButton>(f, "rbAccess").Checked = true;
            Find<TextBox>(f, "txtAccesssPath").Text = strFolder;
        });
        // Null means this is the child run, whose work ended in Drive.
        if (objSettings == null) return;
        Assert.Equal(cConnectionInfo.DBConnectionType.Access, objSettings.objConnectionInfo.ConnectionType);
        // Slashes are normalised on both sides because the stored path may use either separator.
        Assert.Contains(Path.Combine(strFolder, "KanbanTaskManager.mdb").Replace('/', '\\'), objSettings.objConnectionInfo.StrConnectionDBPath.Replace('/', '\\'));
    }

    [Fact]
    public void DisplaySettings_NewSqlServerStore()
    {
        // Substring(8) drops the "rentera-" prefix of the folder name. For example,
        // "rentera-ab12…" gives "KanbanGOab12…", so each run gets its own database name.
        string strDatabase = "KanbanGO" + Path.GetFileName(strDir).Substring(8);   // GO inside a word doesn't cut the script
        cCommonSettings objSettings = DisplaySettingsOnNewStore(nameof(DisplaySettings_NewSqlServerStore), f =>
        {
            Find<RadioButton>(f, "rbSQL").Checked = true;
            Find<TextBox>(f, "txtSQLSName").Text = "kanbansrv";
            Find<TextBox>(f, "txtSQLdatebasename").Text = strDatabase;
        });
        if (objSettings == null) return;
        Assert.Equal(cConnectionInfo.DBConnectionType.SQLServer, objSettings.objConnectionInfo.ConnectionType);
        Assert.Contains("Initial Catalog=" + strDatabase, objSettings.objConnectionInfo.StrConnectionDBPath);
        // The new database has its tables, and tblTasks is empty.
        Assert.Empty(Column(objSettings.objConnectionInfo.StrConnectionDBPath, "select * from tblTasks"));
    }

    [Fact]
    public void DisplaySettings_ProjectAndPhaseEdited()
    {
        if (strChildLog != null)
        {
            Drive(new RENTERASettings.frmMain("tester" + SEP + "DisplaySettings "), f =>
            {
                // Only the settings form is answered; other forms are left alone.
                if (f.Name != "frmSettings") return;
                Grid(f, "tabProjects").Rows[0].Cells[1].Value = "New website";
                Grid(f, "tabPhases").Rows[0].Cells[1].Value = "Working";
                Click(f, "btnOK");
            });
            return;
        }
        string strConn = NewAccessStore(false);
        // The store has one project and one phase, and the child renames them in row 0.
        Assert.Equal(new[] { "frmSettings" }, InChild(nameof(DisplaySettings_ProjectAndPhaseEdited)).Where(s => s.StartsWith("frm")));
        Assert.Equal(new object[] { "New website" }, Column(strConn, "select ProjectName from tblProjects"));
        Assert.Equal(new object[] { "Working" }, Column(strConn, "select PhaseCaption from tblPhases"));
        Assert.True(objJson.Deserialize<cSettingsCallBack>(File.ReadAllText(AppFile("RENTERASettings.txt"))).IsSettingsChanged);
        RENTERAStatic.GetSettingsObject();
        // The rename also reaches the saved settings, not only the database.
        Assert.Equal("New website", RENTERAStatic.objCommonSettings.objProjectProp.Single().ProjectName);
    }

    /// <summary>A phase added below the others gets the next order number, also when the user has cleared the number
    /// of another phase.</summary>
    [Fact]
    public void DisplaySettings_NewPhaseAfterClearedOrder()
    {
        if (strChildLog != null)
        {
            Drive(new RENTERASettings.frmMain("tester" + SEP + "DisplaySettings "), f =>
            {
                if (f.Name != "frmSettings") return;
                DataGridView objGrid = Grid(f, "tabPhases");
                // This clears the order number of the first phase, as the summary describes.
                objGrid.CurrentCell = objGrid.Rows[0].Cells[5];
                ((clsAddGridToForm)Private(f, "objPhasesGridClass")).Delete();   // the grid menu's Delete
                // Row 2 is the new row below the two phases, and the name is typed into it through
                // the editing control.
                objGrid.CurrentCell = objGrid.Rows[2].Cells[1];
                objGrid.BeginEdit(false);
                objGrid.EditingControl.Text = "Review";
                objGrid.EndEdit();
                Click(f, "btnOK");
            });
            return;
        }
        string strConn = NewAccessStore(false);
        // A second phase with order 2. With orders {cleared, 2}, the expected 3 shows the new
        // number follows the highest order, not the count of phases.
        RENTERAStatic.ObjDataLayer.AddEditPhase(new cPhaseProperties { PhaseCaption = "Done", PhaseOrder = 2 });
        RENTERAStatic.GetSettingsDicFromDB();
        RENTERAStatic.SetDictionariesInCommonSettings();
        RENTERAStatic.objCommonSettings.SaveJSonSettings();
        InChild(nameof(DisplaySettings_NewPhaseAfterClearedOrder));
        // Convert.ToInt32 makes the comparison independent of the numeric type the store returns.
        Assert.Equal(new object[] { 3 }, Column(strConn, "select Sequence from tblPhases where PhaseCaption = 'Review'").Select(o => (object)Convert.ToInt32(o)).ToArray());
    }

    [Fact]
    public void DisplaySettings_ExpiredLicence_NoSettingsForm()
    {
        if (strChildLog != null)
        {
            // this child's own registry: a trial that began 40 days ago
            cCryptographer objCrypt = new cCryptographer();
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\MSREG").SetValue(objCrypt.Encrypt("Kanban Task Manager"), objCrypt.Encrypt(DateTime.Now.AddDays(-40).ToString("s")));
            // The licence form is cancelled and any other form gets its first button. The settings
            // form must never appear.
            Drive(new RENTERASettings.frmMain("tester" + SEP + "DisplaySettings "), f => Click(f, f.Name == "frmLicense" ? "btnCancel" : null));
            return;
        }
        NewAccessStore(false);
        // The child gets its own registry folder, so the expired trial does not touch the parent's
        // registry.
        string[] arrForms = InChild(nameof(DisplaySettings_ExpiredLicence_NoSettingsForm), Path.Combine(strDir, "registry-expired"));
        Assert.Contains("frmLicense", arrForms);
        Assert.DoesNotContain("frmSettings", arrForms);
    }

    [Fact]
    public void DisplaySettings_NewStoreWithExampleData_StatusSavedBefore013()
    {
        string strFolder = Path.Combine(strDir, "example");
        if (strChildLog != null)
        {
            Drive(new RENTERASettings.frmMain("tester" + SEP + "DisplaySettings "), f =>
            {
                // Only the sharing dialog is answered, with example data turned on.
                if (!(f is frmSharingOption)) return;
                Find<RadioButton>(f, "rbAccess").Checked = true;
                Find<TextBox>(f, "txtAccesssPath").Text = strFolder;
                Find<CheckBox>(f, "chkExample").Checked = true;
                Click(f, "btnOk");
            });
            return;
        }
        Directory.CreateDirectory(strFolder);
        // Removing the settings file makes the program show the sharing dialog.
        File.Delete(AppFile("KanbanTaskManagerSettings.txt"));
        // 014 starts 013 and ends (in the child, 013 is looked for beside the test host's base folder, not found)
        Assert.Contains("frmSharingOption", InChild(nameof(DisplaySettings_NewStoreWithExampleData_StatusSavedBefore013)));
        // what 013 reads at its start: the new store, and the licence status that lets it build its data layer
        RENTERAStatic.GetSettingsObject();
        Assert.Equal(cCommonFunctions.RegStatus.Trial, RENTERAStatic.objCommonSettings.objRegStatus);
        Assert.Contains("KanbanTaskManager.mdb", RENTERAStatic.objCommonSettings.objConnectionInfo.StrConnectionDBPath);
    }

    /// <summary>013 as 014 starts it after a new store: the page's OK (or Cancel) button clicked once the browser
    /// has completed the page. Null in the child.</summary>
    static string ExampleData(string strTest, string strButton)
    {
        if (strChildLog != null)
        {
            // The same command shape the settings program uses to start 013, with no command after
            // the separator.
            Drive(new RENTERAExampleData.FrmMain("tester" + SEP + " "), f =>
            {
                // Any form other than the main one, such as a message box, gets its first button.
                if (f.Name != "FrmMain")
                {
                    Click(f);
                    return;
                }
                // The timer works in two stages. First it completes the page once startup is done;
                // on a later tick it clicks the button once the form has bound it.
                bool blnCompleted = false;
                System.Windows.Forms.Timer objPage = new System.Windows.Forms.Timer { Interval = 300 };
                objPage.Tick += (s, e) =>
                {
                    // Nothing happens until the form's private IsStartupDone field is true.
                    if (!(bool)Private(f, "IsStartupDone")) return;
                    if (!blnCompleted)
                    {
                        // the browser's part: it completes the page it navigated to (none is loaded under Mono)
                        blnCompleted = true;
                        // OnDocumentCompleted is protected, so it is invoked through reflection
                        // with a null URL.
                        typeof(WebBrowser).GetMethod("OnDocumentCompleted", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                            .Invoke(Find<WebBrowser>(f, "webRENTERAPage"), new object[] { new WebBrowserDocumentCompletedEventArgs(null) });
                    }
                    else if (Private(f, strButton) != null)
                    {
                        // the user's part: a click on the page's button once the form has bound it
                        objPage.Stop();
                        ((dynamic)Private(f, strButton)).click();
                    }
                };
                objPage.Start();
            });
            return null;
        }
        // The store starts empty, so everything counted afterwards was written by 013.
        string strConn = NewAccessStore(true);
        Assert.Contains("FrmMain", InChild(strTest));
        return strConn;
    }

    [Fact]
    public void ExampleData_FillsStore()
    {
        string strConn = ExampleData(nameof(ExampleData_FillsStore), "cmdHTMLOK");
        if (strConn == null) return;
        // 013 fills 3 projects, 4 phases in a fixed order, 3 responsibles and 6 tasks.
        Assert.Equal(3, Column(strConn, "select ProjectName from tblProjects").Length);
        Assert.Equal(new object[] { "To do", "In progress", "Review", "Done" }, Column(strConn, "select PhaseCaption from tblPhases order by PhaseID"));
        Assert.Equal(3, Column(strConn, "select Name from tblResponsible").Length);
        // The subqueries count only tasks whose project and responsible both exist in the store.
        Assert.Equal(6, Column(strConn, "select Subject from tblTasks where ProjectID in (select ProjectID from tblProjects) and Assignto in (select ResponsibleID from tblResponsible)").Length);
        RENTERAStatic.GetSettingsObject();
        Assert.Equal(3, RENTERAStatic.objCommonSettings.objProjectProp.Length);
        Assert.True(objJson.Deserialize<cSettingsCallBack>(File.ReadAllText(AppFile("RENTERASettings.txt"))).IsSettingsChanged);
        string strCallBack = CallBacks("*RENTERAAddEditCallBack.txt").Single();
        cSynchCallBack objCall = objJson.Deserialize<cSynchCallBack>(File.ReadAllText(strCallBack));
        // The callback file's name is its Uniqevalue followed by the fixed suffix.
        Assert.Equal(Path.GetFileName(strCallBack), objCall.Uniqevalue + "RENTERAAddEditCallBack.txt");
        // All six tasks come back with the IDs the store gave them.
        Assert.Equal(6, objCall.objTaskProp.Count(t => t.TaskId > 0));
    }

    [Fact]
    public void ExampleData_CancelWritesNothing()
    {
        string strConn = ExampleData(nameof(ExampleData_CancelWritesNothing), "cmdHTMLCancel");
        if (strConn == null) return;
        Assert.Empty(Column(strConn, "select ProjectName from tblProjects"));
        // With Cancel, neither callback files nor a settings callback exist.
        Assert.Empty(CallBacks("*CallBack.txt").Concat(CallBacks("RENTERASettings.txt")));
    }

    [Fact]
    public void Synch_SyncAllItems_CallBackHoldsTheTasks()
    {
        NewAccessStore(false);
        // An empty callback object is enough for this command; the tasks come from the store.
        Synch("SyncAllItems", new cSynchCallBack());
        cSynchCallBack objCall = objJson.Deserialize<cSynchCallBack>(File.ReadAllText(AppFile("RENTERASyncCallBack.txt")));
        Assert.Equal(new[] { "Check links", "Write texts" }, objCall.objTaskProp.Select(t => t.Task_Name).OrderBy(s => s));
        // Both tasks belong to the single project and phase that NewAccessStore made.
        Assert.All(objCall.objTaskProp, t => Assert.Equal(new[] { RENTERAStatic.objDicProject.Keys.Single(), RENTERAStatic.objDicPhases.Keys.Single() }, new[] { t.ProjectID, t.PhaseId }));
        RENTERAStatic.GetSettingsObject();
        Assert.Equal("Website", RENTERAStatic.objCommonSettings.objProjectProp.Single().ProjectName);
    }

    /// <summary>An open task (no completion date) added, edited and deleted by 015 running east of UTC: the unset date
    /// reaches the store as Outlook's none date.</summary>
    [Fact]
    public void Synch_AddEditDeleteItem()
    {
        string strConn = NewAccessStore(false);
        cTaskProperties objTask = new cTaskProperties
        {
            Task_Name = "Order paper", ProjectID = RENTERAStatic.objDicProject.Keys.Single(), PhaseId = RENTERAStatic.objDicPhases.Keys.Single(),
            ResponsibleID = RENTERAStatic.objDicResponsibles.Keys.Single(), StartDate = DateTime.Today, DueDate = DateTime.Today.AddDays(2), Createdby = "tester"
        };
        // The same task goes through add, edit and delete. Each step sends the task returned by
        // the previous step, so the edit and the delete carry the TaskId the add assigned.
        foreach (string strStep in new[] { "add", "edit", "delete" })
        {
            if (strStep == "edit") objTask.Task_Name = "Order more paper";
            objTask.IsDeleted = strStep == "delete";
            // The Europe/Berlin time zone runs the program east of UTC, where an unset date could
            // shift on conversion.
            Synch("AddEditDeleteItem", new cSynchCallBack { objTaskProp = new[] { objTask }, Uniqevalue = "7", IsSingleEdit = true }, "Europe/Berlin");
            string strCallBack = CallBacks("*RENTERAAddEditCallBack.txt").Single();
            cSynchCallBack objCall = objJson.Deserialize<cSynchCallBack>(File.ReadAllText(strCallBack));
            // Deleting the callback lets the next step's Single find only its own file.
            File.Delete(strCallBack);
            Assert.Equal("7", objCall.Uniqevalue);
            objTask = objCall.objTaskProp.Single();
            Assert.True(objTask.TaskId > 0);
            // The row is still there after the delete, with IsDeleted set. DateCompleted holds the
            // none date in every step.
            Assert.Equal(new object[] { objTask.Task_Name, strStep == "delete", new DateTime(4501, 1, 1) }, new cDataBaseCommands(strConn).GetDataTable("select Subject, IsDeleted, DateCompleted from tblTasks where ID = " + objTask.TaskId).Rows[0].ItemArray);
        }
        Assert.Equal("Order more paper", objTask.Task_Name);
    }

    [Fact]
    public void Synch_LicenceExpired_CallBackStillWritten()
    {
        NewAccessStore(false);
        // The expired status is saved, so the separately started program reads it.
        RENTERAStatic.objCommonSettings.objRegStatus = cCommonFunctions.RegStatus.Expired;
        RENTERAStatic.objCommonSettings.SaveJSonSettings();
        Synch("SyncItems", new cSynchCallBack());
        // The callback file is still written, but it carries no tasks.
        Assert.Null(objJson.Deserialize<cSynchCallBack>(File.ReadAllText(AppFile("RENTERASyncCallBack.txt"))).objTaskProp);
    }

    static string[] Cells(string strReport, string strSheet)
    {
        using (ClosedXML.Excel.XLWorkbook objBook = new ClosedXML.Excel.XLWorkbook(strReport))
        {
            // With a null sheet name this returns the sheet names; otherwise it returns the text
            // of every used cell on that sheet.
            return strSheet == null ? objBook.Worksheets.Select(w => w.Name).ToArray() : objBook.Worksheet(strSheet).CellsUsed().Select(c => c.GetString()).ToArray();
        }
    }

    /// <summary>014 ExcelReport as the add-in's Statistics button starts it; returns the workbook's path.</summary>
    static string ExcelReport()
    {
        Run("RENTERASettings.exe", "tester" + SEP + "16" + SEP + "ExcelReport");
        return Path.Combine(RENTERAStatic.GetRENTERAMyDocumentsFolder(), "KanbanTaskManagerReports.xlsx");
    }

    [Fact]
    public void ExcelReport_WorkbookHoldsTheTasks()
    {
        NewAccessStore(false);
        // Earlier workbooks are removed, so the counts below see only this test's files.
        foreach (string strFile in Directory.GetFiles(RENTERAStatic.GetRENTERAMyDocumentsFolder(), "*.xlsx")) File.Delete(strFile);
        // hours: minutes / 60
        Assert.Subset(new HashSet<string>(Cells(ExcelReport(), "D1")), new HashSet<string> { "Write texts", "Check links", "Website", "Doing", "Anna", "1.5" });
        // a later report refreshes the same workbook
        RENTERAStatic.ObjDataLayer.AddEditTask(new cTaskProperties { Task_Name = "Order paper", ProjectID = RENTERAStatic.objDicProject.Keys.Single(), PhaseId = RENTERAStatic.objDicPhases.Keys.Single(),
            ResponsibleID = RENTERAStatic.objDicResponsibles.Keys.Single(), StartDate = DateTime.Today, DueDate = DateTime.Today, DateCompleted = DateTime.Today, Createdby = "tester" });
        // The second report writes into the same workbook, and the new task appears on D1.
        Assert.Contains("Order paper", Cells(ExcelReport(), "D1"));
        Assert.Single(Directory.GetFiles(RENTERAStatic.GetRENTERAMyDocumentsFolder(), "*.xlsx"));
    }

    [Fact]
    public void ExcelReport_SharePointStore()
    {
        // The store is a new SharePoint site's lists, not an Access file.
        NewAccessStore(false, SyvaNiaTests.NewSharePointSite());
        foreach (string strFile in Directory.GetFiles(RENTERAStatic.GetRENTERAMyDocumentsFolder(), "*.xlsx")) File.Delete(strFile);
        Assert.Subset(new HashSet<string>(Cells(ExcelReport(), "D1")), new HashSet<string> { "Write texts", "Check links", "Website", "Doing", "Anna", "1.5" });
    }

    [Fact]
    public void ExcelReport_ExtraFieldAdded_EarlierWorkbookKeptAside()
    {
        NewAccessStore(false);
        foreach (string strFile in Directory.GetFiles(RENTERAStatic.GetRENTERAMyDocumentsFolder(), "*.xlsx")) File.Delete(strFile);
        // Before the extra field exists, the workbook has no T8 sheet.
        Assert.DoesNotContain("T8", Cells(ExcelReport(), null));
        // The extra field is set up in the store and recorded in the OtherSettings JSON of the
        // registration dictionary. Then the settings are saved so the program sees it.
        Assert.True(RENTERAStatic.SetupExtraField("", "Customer"));
        RENTERAStatic.objCommonSettings.objDicRegistration["OtherSettings"] = "{\"ExtraField\":\"Customer\"}";
        RENTERAStatic.objCommonSettings.SaveJSonSettings();
        Assert.Contains("T8", Cells(ExcelReport(), null));
        // The earlier workbook is kept aside under a name with " - " added, and there is exactly
        // one such file.
        Assert.Single(Directory.GetFiles(RENTERAStatic.GetRENTERAMyDocumentsFolder(), "KanbanTaskManagerReports - *.xlsx"));
    }

    [Fact]
    public void Upgrade_OlderAccessStore()
    {
        // the older layout SyvaNiaTests upgrades in-process; without its client date, whose licence check would ask the licence server
        string strConn = (string)typeof(SyvaNiaTests).GetMethod("OldAccessStore", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
        Assert.Equal(0, new cDataBaseCommands(strConn).ExecuteCommand("DELETE FROM tblRegistration"));
        // The saved settings point at the old store with a trial status and an empty registration
        // dictionary.
        new cCommonSettings { objRegStatus = cCommonFunctions.RegStatus.Trial, objDicRegistration = new Dictionary<string, string>(),
            objConnectionInfo = new cConnectionInfo { ConnectionType = cConnectionInfo.DBConnectionType.Access, StrConnectionDBPath = strConn } }.SaveJSonSettings();
        Run("RENTERASettings.exe", "tester" + SEP + "Upgrade");
        Assert.Equal(new object[] { "Pack boxes" }, Column(strConn, "select Subject from tblTasks"));
        // After the upgrade the store has a tblSettings table, and the task it held is kept.
        Assert.NotNull(new cDataBaseCommands(strConn).GetDataTable("select * from tblSettings"));
        RENTERAStatic.GetSettingsObject();
        // The upgrade records the version it ran as.
        Assert.False(string.IsNullOrEmpty(RENTERAStatic.objCommonSettings.LastUpdatedVersion));
        // RENTERASynch syncs only while the recorded version is that of RENTERASettings.exe
        File.Delete(AppFile("RENTERASyncCallBack.txt"));
        Synch("SyncAllItems", new cSynchCallBack());
        Assert.Equal("Pack boxes", objJson.Deserialize<cSynchCallBack>(File.ReadAllText(AppFile("RENTERASyncCallBack.txt"))).objTaskProp.Single().Task_Name);
    }
}
