// Tests of the Kanban library (012 SyvaNia) through the calls its programs (013, 014, 015) make:
// a new Access store, its lists and tasks, the extra field, the upgrade of an older store and
// the SharePoint store of the stand-in site.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using SyvaNia;
using taltadex;
using Xunit;

public class SyvaNiaTests
{
    /// <summary>
    /// Every store the tests make goes under this one folder in the temp path. The GUID in "N"
    /// format (32 hex digits, no dashes) gives each run of the test assembly its own folder.
    /// </summary>
    static readonly string strDir = Path.Combine(Path.GetTempPath(), "syvania-" + Guid.NewGuid().ToString("N"));

    /// <summary>
    /// Runs once, before the first test of the class touches RENTERAStatic. It creates the folder,
    /// points the three environment variables at subfolders of it, and calls setLangObject a single
    /// time for all tests.
    /// </summary>
    static SyvaNiaTests()
    {
        Directory.CreateDirectory(strDir);
        Environment.SetEnvironmentVariable("SHAREPOINT_STANDIN_DIR", Path.Combine(strDir, "sp"));
        Environment.SetEnvironmentVariable("SQLSERVER_STANDIN_DIR", Path.Combine(strDir, "sql"));
        Environment.SetEnvironmentVariable("OUTLOOK_STANDIN_STORE", Path.Combine(strDir, "outlook"));
        RENTERAStatic.setLangObject();
    }

    /// <summary>Connects the programs' data layer (RENTERAStatic.CreateConnection) to a store.</summary>
    static void Connect(cConnectionInfo.DBConnectionType objType, string strPath)
    {
        // The settings objects are replaced on every call, so nothing from a previous test's store
        // carries over. ObjDataLayer is cleared before CreateConnection, so the layer the tests
        // read afterwards is the one made for this store. The test stops unless CreateConnection
        // reports true.
        RENTERAStatic.objCommonSettings = new cCommonSettings();
        RENTERAStatic.objCommonSettings.objConnectionInfo = new cConnectionInfo { ConnectionType = objType, StrConnectionDBPath = strPath };
        RENTERAStatic.objOtherSettings = new cOtherSettings();
        RENTERAStatic.ObjDataLayer = null;
        Assert.True(RENTERAStatic.CreateConnection(true));
    }

    /// <summary>A new Access store as 014 makes it (frmMain.CreateAccessDatabase), connected.</summary>
    static string NewAccessStore()
    {
        // Each Access store is a separate .mdb file with a random name, so no two tests ever write
        // to the same file.
        string strFile = Path.Combine(strDir, Guid.NewGuid().ToString("N") + ".mdb");
        // The current cCommonFunctions.Is64Bit value is passed to the creator. Other tests in the
        // assembly change that static and set it back to false when they end.
        Assert.True(new cCreateRENTERAAccessDatabase(cCommonFunctions.Is64Bit).CreateDatabase(strFile));
        // Connect and the data layer take the connection string rather than the file path. It is
        // returned so that a test can open a cDataBaseCommands on the same store and query its
        // tables directly.
        string strConn = cCommonFunctions.GetAccessConnectionString(strFile);
        Connect(cConnectionInfo.DBConnectionType.Access, strConn);
        return strConn;
    }

    /// <summary>
    /// Every field the tests compare gets a fixed value, and the same values are expected back
    /// after a round trip through Access, SharePoint and Outlook. Sequence 2.5 checks that a
    /// fraction survives, and DueDate carries a 17:00 time so that a store dropping the time part
    /// fails. TaskId is left at its default.
    /// </summary>
    static cTaskProperties NewTask(string strName, int intProject, int intPhase, int intResponsible)
    {
        return new cTaskProperties { Task_Name = strName, Task_Body = "Body of " + strName, ProjectID = intProject, PhaseId = intPhase, ResponsibleID = intResponsible,
            StartDate = new DateTime(2024, 3, 1, 8, 0, 0), DueDate = new DateTime(2024, 3, 15, 17, 0, 0), DateCompleted = new DateTime(2024, 3, 10),
            TaskStatus = 3, Priority = 2, CompletedInpercent = 40, TotalworkInHrs = 10, ActualworkInHrs = 4, Createdby = "tester", Sequence = 2.5 };
    }

    /// <summary>
    /// Adds a project, phase, responsible and task to a new Access store. It reads them back both
    /// through the static dictionaries and through GetLatestTasks, then turns the extra field on
    /// and off again.
    /// </summary>
    [Fact]
    public void AccessStore_ListsTasksAndExtraField()
    {
        string strConn = NewAccessStore();
        cDataLayer objData = RENTERAStatic.ObjDataLayer;
        // ProjectCompletedDate is set here so that its value can be checked after the dictionaries
        // are reloaded.
        cProjectProperties objProject = objData.AddEditProject(new cProjectProperties { ProjectName = "Website", ProjectDescription = "New site",
            ProjectStartDate = new DateTime(2024, 1, 1), ProjectCompletedDate = new DateTime(2024, 6, 30), ColorCode = "255,0,0" });
        cPhaseProperties objPhase = objData.AddEditPhase(new cPhaseProperties { PhaseCaption = "Doing", PhaseDesc = "Work in progress", PhaseOrder = 1 });
        cResponsibleProperties objResp = objData.AddEditResponsible(new cResponsibleProperties { ResponsibleName = "Anna", ResponsibleEmail = "anna@example.com", ColorCode = "0,0,255" });
        // A key above zero shows that each AddEdit call returned the saved row with its new ID.
        // The task created next references all three of these IDs.
        Assert.True(objProject.ProjectId > 0 && objPhase.PhaseID > 0 && objResp.ResponsibleId > 0);
        cTaskProperties objTask = objData.AddEditTask(NewTask("Write texts", objProject.ProjectId, objPhase.PhaseID, objResp.ResponsibleId));
        Assert.True(objTask.TaskId > 0);

        // read back as 014 (settings) and 015 (first sync) do
        RENTERAStatic.GetSettingsDicFromDB();
        // GetSettingsDicFromDB has filled objDicProject, objDicPhases and objDicResponsibles, each
        // keyed by the row's ID.
        Assert.Equal("Website", RENTERAStatic.objDicProject[objProject.ProjectId].ProjectName);
        Assert.Equal(new DateTime(2024, 6, 30), RENTERAStatic.objDicProject[objProject.ProjectId].ProjectCompletedDate);
        Assert.Equal("Work in progress", RENTERAStatic.objDicPhases[objPhase.PhaseID].PhaseDesc);
        Assert.Equal("anna@example.com", RENTERAStatic.objDicResponsibles[objResp.ResponsibleId].ResponsibleEmail);
        // Zeros, DateTime.MinValue and true are used as a full read throughout the tests. The
        // result is a dictionary keyed by task ID.
        cTaskProperties objRead = objData.GetLatestTasks(0, 0, 0, DateTime.MinValue, true)[objTask.TaskId];
        // Assert.Equal on object arrays compares element by element with object equality, so the
        // types count as well as the values. The ints must come back boxed as int and Sequence as
        // double, and the due date must keep its time.
        Assert.Equal(new object[] { "Write texts", "Body of Write texts", objProject.ProjectId, objPhase.PhaseID, objResp.ResponsibleId, 3, 2, 40, 10, 4, 2.5, new DateTime(2024, 3, 15, 17, 0, 0) },
            new object[] { objRead.Task_Name, objRead.Task_Body, objRead.ProjectID, objRead.PhaseId, objRead.ResponsibleID, objRead.TaskStatus, objRead.Priority,
                objRead.CompletedInpercent, objRead.TotalworkInHrs, objRead.ActualworkInHrs, objRead.Sequence, objRead.DueDate });

        // the extra field on (014 settings / 015 sync: SetupExtraField), a value, a task using it
        Assert.True(RENTERAStatic.SetupExtraField("", "Customer"));
        // A value of the extra field gets its own ID, which a task then stores in ExtraValueID.
        cExtraValue objValue = objData.AddEditExtraValue(new cExtraValue { Name = "ACME" });
        Assert.True(objValue.ID > 0);
        // objRead already carries the task's ID, so passing it back to AddEditTask updates that
        // row and adds no second task. The next read, keyed by the same ID, shows the new
        // ExtraValueID.
        objRead.ExtraValueID = objValue.ID;
        objData.AddEditTask(objRead);
        Assert.Equal(objValue.ID, objData.GetLatestTasks(0, 0, 0, DateTime.MinValue, true)[objTask.TaskId].ExtraValueID);
        Assert.Equal("ACME", objData.GetLatestExtraField(DateTime.MinValue, true)[objValue.ID].Name);

        // and off again: the table and the task column go
        Assert.True(RENTERAStatic.SetupExtraField("Customer", ""));
        // A separate command object queries the raw tables. GetDataTable returns null when a query
        // fails, as the error-log test in TaltadexTests shows. So null here means the Extravalue
        // column and tblExtraField no longer exist.
        cDataBaseCommands objDB = new cDataBaseCommands(strConn);
        Assert.Null(objDB.GetDataTable("select Extravalue from tblTasks"));
        Assert.Null(objDB.GetDataTable("select * from tblExtraField"));
        // The task itself must survive the column being dropped.
        Assert.Equal("Write texts", objData.GetLatestTasks(0, 0, 0, DateTime.MinValue, true)[objTask.TaskId].Task_Name);
    }

    /// <summary>An Access store of the older layout: no tblTasks (tasks in tblProjectTasks), no tblSettings (tblRegistration), projects with EndDate, no flags.</summary>
    static string OldAccessStore()
    {
        // Like NewAccessStore, this uses a random file name under strDir. cCreateAccessDataBase
        // only makes the empty file; the older tables are then built by the SQL below.
        string strFile = Path.Combine(strDir, Guid.NewGuid().ToString("N") + ".mdb");
        new cCreateAccessDataBase().CreateAccessDataBase(strFile);
        string strConn = cCommonFunctions.GetAccessConnectionString(strFile);
        cDataBaseCommands objDB = new cDataBaseCommands(strConn);
        // The statements use Access SQL: AUTOINCREMENT keys, MEMO and YESNO types, and
        // #month/day/year# date literals. The task row points at the second phase (PhaseID 2) and
        // at the first project and responsible (1). The registration row stands where tblSettings
        // would be in the newer layout.
        foreach (string strSQL in new[] {
            "CREATE TABLE tblResponsible(ResponsibleID AUTOINCREMENT PRIMARY KEY, Name TEXT(255), Email TEXT(255))",
            "CREATE TABLE tblPhases(PhaseID AUTOINCREMENT PRIMARY KEY, PhaseCaption TEXT(255), PhaseDesc MEMO)",
            "CREATE TABLE tblProjects(ProjectID AUTOINCREMENT PRIMARY KEY, ProjectName TEXT(255), ProjectDesc MEMO, StartDate DATETIME, EndDate DATETIME)",
            "CREATE TABLE tblProjectTasks(ID AUTOINCREMENT PRIMARY KEY, PSubject TEXT(255), Assignto INTEGER, TaskColor INTEGER, StartDate DATETIME, DueDate DATETIME, ModifiedDate DATETIME, TaskStatus INTEGER, Priority INTEGER, CompletedInpesrcent INTEGER, DateCompleted DATETIME, TotalworkInHrs INTEGER, ActualworkInHrs INTEGER, Completed INTEGER, TaskDescription MEMO, IsDeleted YESNO, Createdby TEXT(255), PhaseID INTEGER, ProjectID INTEGER)",
            "CREATE TABLE tblRegistration(RegistrationID TEXT(255), RegistrationInfo TEXT(255))",
            "INSERT INTO tblResponsible(Name, Email) VALUES('Bo', 'bo@example.com')",
            "INSERT INTO tblPhases(PhaseCaption, PhaseDesc) VALUES('Todo', '')",
            "INSERT INTO tblPhases(PhaseCaption, PhaseDesc) VALUES('Done', '')",
            "INSERT INTO tblProjects(ProjectName, ProjectDesc, StartDate, EndDate) VALUES('Move', '', #01/02/2015 00:00:00#, #12/31/2015 00:00:00#)",
            "INSERT INTO tblProjectTasks(PSubject, Assignto, TaskColor, StartDate, DueDate, ModifiedDate, TaskStatus, Priority, CompletedInpesrcent, DateCompleted, TotalworkInHrs, ActualworkInHrs, Completed, TaskDescription, IsDeleted, Createdby, PhaseID, ProjectID) VALUES('Pack boxes', 1, 0, #03/01/2015 00:00:00#, #03/05/2015 00:00:00#, #03/01/2015 00:00:00#, 1, 1, 50, #03/04/2015 00:00:00#, 8, 4, 0, 'All rooms', False, 'Bo', 2, 1)",
            "INSERT INTO tblRegistration(RegistrationID, RegistrationInfo) VALUES('Idtt', '2015-01-01')" })
        {
            // ExecuteCommand returns 0 on success, so the first statement that fails stops the
            // test before the upgrade runs.
            Assert.Equal(0, objDB.ExecuteCommand(strSQL));
        }
        return strConn;
    }

    /// <summary>
    /// Builds an Access store in the older layout and runs the upgrade on it. It checks that
    /// projects, phases, settings and tasks are carried into the newer layout and that the upgraded
    /// store still takes new tasks.
    /// </summary>
    [Fact]
    public void AccessStore_OlderLayoutIsUpgraded()
    {
        // The connection is made to the old layout before any upgrade, as the program does before
        // it runs its upgrade check.
        Connect(cConnectionInfo.DBConnectionType.Access, OldAccessStore());
        // as 014 runs it (frmMain, upgrade)
        Assert.True(new cUpgrade(RENTERAStatic.objCommonSettings.objConnectionInfo, false, RENTERAStatic.ObjDataLayer).CheckUpdate());
        // The dictionaries are read only after CheckUpdate, so they show the upgraded tables.
        RENTERAStatic.GetSettingsDicFromDB();
        // Single() fails if the upgrade lost the project or copied it twice.
        cProjectProperties objProject = RENTERAStatic.objDicProject.Values.Single();
        // The old EndDate has to reappear as ProjectCompletedDate. IsDeleted and Hide are columns
        // the old table never had, and they are expected to come out false.
        Assert.Equal(new object[] { "Move", new DateTime(2015, 12, 31), false, false }, new object[] { objProject.ProjectName, objProject.ProjectCompletedDate, objProject.IsDeleted, objProject.Hide });
        // The old phases had no order, and the test expects them numbered 1 and 2 in the order the
        // rows were inserted.
        Assert.Equal(new[] { "Todo:1", "Done:2" }, RENTERAStatic.objDicPhases.Values.Select(p => p.PhaseCaption + ":" + p.PhaseOrder));
        // The tblRegistration row must reach objDicRegistration under the same key and value.
        Assert.Equal("2015-01-01", RENTERAStatic.objCommonSettings.objDicRegistration["Idtt"]);
        // Old task columns map to new properties: PSubject to Task_Name, TaskDescription to
        // Task_Body, CompletedInpesrcent to CompletedInpercent, and Assignto to ResponsibleID.
        // PhaseId 2 and ProjectID 1 are the values inserted above.
        cTaskProperties objTask = RENTERAStatic.ObjDataLayer.GetLatestTasks(0, 0, 0, DateTime.MinValue, true).Values.Single();
        Assert.Equal(new object[] { "Pack boxes", "All rooms", 50, 2, 1, 1, "Bo" },
            new object[] { objTask.Task_Name, objTask.Task_Body, objTask.CompletedInpercent, objTask.PhaseId, objTask.ProjectID, objTask.ResponsibleID, objTask.Createdby });
        // the upgraded store takes new tasks; a second check finds nothing to do
        Assert.True(RENTERAStatic.ObjDataLayer.AddEditTask(NewTask("Unpack", objProject.ProjectId, objTask.PhaseId, 1)).TaskId > objTask.TaskId);
        // Running CheckUpdate again on a store that is already upgraded must still return true.
        Assert.True(new cUpgrade(RENTERAStatic.objCommonSettings.objConnectionInfo, false, RENTERAStatic.ObjDataLayer).CheckUpdate());
    }

    /// <summary>
    /// Builds the same older layout on SQL Server, runs the upgrade, and checks that the copied
    /// task is editable in the new table.
    /// </summary>
    [Fact]
    public void SqlServerStore_OlderLayoutIsUpgraded()
    {
        // the SQL Server upgrade creates tblTasks from its own script and copies the old tasks into it
        string strServer = "Provider=SQLOLEDB;Data Source=kanban" + Guid.NewGuid().ToString("N").Substring(0, 8) + ";User ID=sa;Password=x;";
        // The random Data Source name keeps runs apart. The database is created over the server
        // connection, whose string has no Initial Catalog yet.
        Assert.Equal(0, new cDataBaseCommands(strServer).ExecuteCommand("CREATE DATABASE [Kanban]"));
        // Appending Initial Catalog points every later command at the new database.
        string strConn = strServer + "Initial Catalog=Kanban";
        cDataBaseCommands objDB = new cDataBaseCommands(strConn);
        // These are the T-SQL forms of the older tables. Strings carry the N prefix, the bit
        // column gets 'False', and dates are quoted ISO text. Only one phase exists here, so the
        // task's PhaseID is 1.
        foreach (string strSQL in new[] {
            "CREATE TABLE [dbo].[tblResponsible]([ResponsibleID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [Name] [nvarchar](255), [Email] [nvarchar](255))",
            "CREATE TABLE [dbo].[tblPhases]([PhaseID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [PhaseCaption] [nvarchar](255), [PhaseDesc] [ntext])",
            "CREATE TABLE [dbo].[tblProjects]([ProjectID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [ProjectName] [nvarchar](255), [ProjectDesc] [ntext], [StartDate] [datetime], [EndDate] [datetime])",
            "CREATE TABLE [dbo].[tblProjectTasks]([ID] [int] IDENTITY(1,1) NOT NULL PRIMARY KEY, [PSubject] [nvarchar](255), [Assignto] [int], [TaskColor] [int], [StartDate] [datetime], [DueDate] [datetime], [ModifiedDate] [datetime], [TaskStatus] [int], [Priority] [int], [CompletedInpesrcent] [int], [DateCompleted] [datetime], [TotalworkInHrs] [int], [ActualworkInHrs] [int], [Completed] [int], [TaskDescription] [ntext], [IsDeleted] [bit], [Createdby] [nvarchar](255), [PhaseID] [int], [ProjectID] [int])",
            "CREATE TABLE [dbo].[tblRegistration]([RegistrationID] [nvarchar](255), [RegistrationInfo] [nvarchar](255))",
            "INSERT INTO tblResponsible(Name, Email) VALUES(N'Bo', N'bo@example.com')",
            "INSERT INTO tblPhases(PhaseCaption, PhaseDesc) VALUES(N'Todo', N'')",
            "INSERT INTO tblProjects(ProjectName, ProjectDesc, StartDate, EndDate) VALUES(N'Move', N'', '2015-01-02 00:00:00', '2015-12-31 00:00:00')",
            "INSERT INTO tblProjectTasks(PSubject, Assignto, TaskColor, StartDate, DueDate, ModifiedDate, TaskStatus, Priority, CompletedInpesrcent, DateCompleted, TotalworkInHrs, ActualworkInHrs, Completed, TaskDescription, IsDeleted, Createdby, PhaseID, ProjectID) VALUES(N'Pack boxes', 1, 0, '2015-03-01 00:00:00', '2015-03-05 00:00:00', '2015-03-01 00:00:00', 1, 1, 50, '2015-03-04 00:00:00', 8, 4, 0, N'All rooms', 'False', N'Bo', 1, 1)",
            "INSERT INTO tblRegistration(RegistrationID, RegistrationInfo) VALUES(N'Idtt', N'2015-01-01')" })
        {
            Assert.Equal(0, objDB.ExecuteCommand(strSQL));
        }
        // The connection is made only after the old tables and rows exist, so the upgrade sees
        // them.
        Connect(cConnectionInfo.DBConnectionType.SQLServer, strConn);
        Assert.True(new cUpgrade(RENTERAStatic.objCommonSettings.objConnectionInfo, false, RENTERAStatic.ObjDataLayer).CheckUpdate());
        RENTERAStatic.GetSettingsDicFromDB();
        // As in the Access test, the old EndDate must surface as ProjectCompletedDate.
        Assert.Equal(new DateTime(2015, 12, 31), RENTERAStatic.objDicProject.Values.Single().ProjectCompletedDate);
        Assert.Equal("2015-01-01", RENTERAStatic.objCommonSettings.objDicRegistration["Idtt"]);
        cTaskProperties objTask = RENTERAStatic.ObjDataLayer.GetLatestTasks(0, 0, 0, DateTime.MinValue, true).Values.Single();
        // Each of these must be 1 because the task row inserted above uses 1 for phase, project
        // and responsible.
        Assert.Equal(new object[] { "Pack boxes", "All rooms", 50, 1, 1, 1 },
            new object[] { objTask.Task_Name, objTask.Task_Body, objTask.CompletedInpercent, objTask.PhaseId, objTask.ProjectID, objTask.ResponsibleID });
        // The old tblProjectTasks had no Sequence column. Saving 3 and reading it back shows that
        // the upgraded task table has one and that the copied row can be updated.
        objTask.Sequence = 3;
        RENTERAStatic.ObjDataLayer.AddEditTask(objTask);
        Assert.Equal(3, RENTERAStatic.ObjDataLayer.GetLatestTasks(0, 0, 0, DateTime.MinValue, true)[objTask.TaskId].Sequence);
    }

    /// <summary>A new site of the stand-in SharePoint server (the server makes the site's store when it starts).</summary>
    internal static string NewSharePointSite()
    {
        // Binding to port 0 makes the system pick a free loopback port. The listener is stopped at
        // once so that the server process can bind that same port.
        TcpListener objFree = new TcpListener(IPAddress.Loopback, 0);
        objFree.Start();
        int intPort = ((IPEndPoint)objFree.LocalEndpoint).Port;
        objFree.Stop();
        // A random site path, so each call gets a site of its own.
        string strSite = "/sites/k" + Guid.NewGuid().ToString("N").Substring(0, 8);
        // The server executable is found two folders above the test assembly, in bin.
        string strExe = Path.Combine(Path.GetDirectoryName(typeof(SyvaNiaTests).Assembly.Location), "..", "..", "bin", "SharePointServer.exe");
        // The server runs under mono with the port and site path as arguments. Standard output is
        // redirected so that its first line can be read below.
        Process objServer = Process.Start(new ProcessStartInfo("mono", "\"" + strExe + "\" " + intPort + " " + strSite) { UseShellExecute = false, RedirectStandardOutput = true });
        try
        {
            // ReadLine blocks until the server has written its first line. The prefix check
            // confirms that the process started and announced the site.
            Assert.StartsWith("SharePoint stand-in site:", objServer.StandardOutput.ReadLine());
        }
        finally
        {
            // Runs whether or not the check passed, and kills the process only if it is still
            // running.
            if (!objServer.HasExited) objServer.Kill();
        }
        // The URL is built from the same port and site path the server was given.
        return "http://127.0.0.1:" + intPort + strSite;
    }

    /// <summary>
    /// Creates the lists on a new SharePoint site and round-trips a task. It then checks that
    /// incremental reads return only the edits, additions and deletions made since the previous
    /// read, and that the extra field's list comes and goes.
    /// </summary>
    [Fact]
    public void SharePointStore_ListsTasksAndChangesSinceToken()
    {
        Connect(cConnectionInfo.DBConnectionType.SharePoint, NewSharePointSite());
        cDataLayer objData = RENTERAStatic.ObjDataLayer;
        // 014's first set-up of a SharePoint store: the five lists, a new installation; again: they exist
        bool IsNew;
        // The first call reports IsNew true because the lists had to be made. The second call
        // finds them and reports false. Both calls must succeed.
        Assert.True(objData.CreateSPList(true, out IsNew));
        Assert.True(IsNew);
        Assert.True(objData.CreateSPList(true, out IsNew));
        Assert.False(IsNew);

        // Adding the same key twice must succeed both times, and the second value replaces the
        // first.
        Assert.True(objData.AddKey("Idtt", "2024-01-01"));
        Assert.True(objData.AddKey("Idtt", "2024-02-02"));
        Assert.Equal("2024-02-02", objData.GetSettingsDic()["Idtt"]);
        // Only some project fields are set here; ColorCode is the one checked back after the
        // dictionaries are reloaded.
        int intProject = objData.AddEditProject(new cProjectProperties { ProjectName = "Website", ProjectStartDate = new DateTime(2024, 1, 1), ColorCode = "1,2,3" }).ProjectId;
        int intPhase = objData.AddEditPhase(new cPhaseProperties { PhaseCaption = "Doing", PhaseOrder = 1 }).PhaseID;
        int intResp = objData.AddEditResponsible(new cResponsibleProperties { ResponsibleName = "Anna", ResponsibleEmail = "anna@example.com" }).ResponsibleId;
        cTaskProperties objTask = objData.AddEditTask(NewTask("Write texts", intProject, intPhase, intResp));
        Assert.True(objTask.TaskId > 0);

        // 015's first sync reads everything and keeps the lists' change tokens
        RENTERAStatic.GetSettingsDicFromDB();
        // The project's ColorCode must survive the round trip through the SharePoint list.
        Assert.Equal("1,2,3", RENTERAStatic.objDicProject[intProject].ColorCode);
        Assert.Equal("anna@example.com", RENTERAStatic.objDicResponsibles[intResp].ResponsibleEmail);
        // The expected values match the Access test, so both stores must return the same types,
        // including double for Sequence and the time of DueDate.
        cTaskProperties objRead = objData.GetLatestTasks(0, 0, 0, DateTime.MinValue, true)[objTask.TaskId];
        Assert.Equal(new object[] { "Write texts", "Body of Write texts", intProject, intPhase, intResp, 3, 2, 40, 10, 4, 2.5, new DateTime(2024, 3, 15, 17, 0, 0) },
            new object[] { objRead.Task_Name, objRead.Task_Body, objRead.ProjectID, objRead.PhaseId, objRead.ResponsibleID, objRead.TaskStatus, objRead.Priority,
                objRead.CompletedInpercent, objRead.TotalworkInHrs, objRead.ActualworkInHrs, objRead.Sequence, objRead.DueDate });

        // later syncs get only what changed since the token: an edit, an addition and a deletion
        cTaskProperties objOther = objData.AddEditTask(NewTask("Old task", intProject, intPhase, intResp));
        // A full read returns both tasks, and it also moves the change token forward.
        Assert.Equal(2, objData.GetLatestTasks(0, 0, 0, DateTime.MinValue, true).Count);
        // An incremental read (false) right after a full read finds nothing, because the token
        // already covers every change so far.
        Assert.Empty(objData.GetLatestTasks(0, 0, 0, DateTime.MinValue, false));
        objRead.Task_Name = "Write all texts";
        objData.AddEditTask(objRead);
        cTaskProperties objNew = objData.AddEditTask(NewTask("Check links", intProject, intPhase, intResp));
        Assert.True(objData.DeleteTask(objOther));
        // One incremental read must return all three changes. The deleted task comes back with
        // IsDeleted true and an empty name, which is how the sync learns of a deletion.
        Dictionary<int, cTaskProperties> objChanged = objData.GetLatestTasks(0, 0, 0, DateTime.MinValue, false);
        // Ordering by ID gives the order of creation: the first task, then the one deleted, then
        // the new one.
        Assert.Equal(new[] { objTask.TaskId + ":Write all texts:False", objOther.TaskId + "::True", objNew.TaskId + ":Check links:False" },
            objChanged.Values.OrderBy(t => t.TaskId).Select(t => t.TaskId + ":" + t.Task_Name + ":" + t.IsDeleted));
        // A second incremental read with no changes in between returns nothing, which shows that
        // the previous read consumed the token.
        Assert.Empty(objData.GetLatestTasks(0, 0, 0, DateTime.MinValue, false));

        // the extra field: its list and the tasks' lookup come and go
        Assert.True(RENTERAStatic.SetupExtraField("", "Customer"));
        // A value added to the extra field's list, then stored on a task through ExtraValueID.
        cExtraValue objValue = objData.AddEditExtraValue(new cExtraValue { Name = "ACME" });
        objNew.ExtraValueID = objValue.ID;
        objData.AddEditTask(objNew);
        Assert.Equal(objValue.ID, objData.GetLatestTasks(0, 0, 0, DateTime.MinValue, true)[objNew.TaskId].ExtraValueID);
        // The report read turns the stored lookup into the value's text in ExtraField.
        Assert.Equal("ACME", objData.GetReportSharePointTask()[objNew.TaskId].ExtraField);
        Assert.True(RENTERAStatic.SetupExtraField("Customer", ""));
        // After the field is turned off, the list named after it must no longer exist.
        Assert.False(objData.CheckOldSPListExist("RENTERA Customer"));
        // Two tasks remain: the one deleted earlier is left out of the full read, and the tasks
        // survive the lookup's removal.
        Assert.Equal(2, objData.GetLatestTasks(0, 0, 0, DateTime.MinValue, true).Count);
    }

    /// <summary>
    /// Checks that connection data, the static dictionaries and the OtherSettings JSON survive a
    /// save and load, and that the password stays out of the saved text. It also checks three
    /// language captions.
    /// </summary>
    [Fact]
    public void Settings_SavedAndLoadedWithTheirLists()
    {
        // what 014 saves for the add-in and 015 (L2) and what they load (L1)
        RENTERAStatic.objCommonSettings = new cCommonSettings();
        // The connection type is SQLServer here; the load below is expected to give MSSqlServer.
        RENTERAStatic.objCommonSettings.objConnectionInfo = new cConnectionInfo { ConnectionType = cConnectionInfo.DBConnectionType.SQLServer, StrConnectionDBPath = "Provider=SQLOLEDB;Data Source=srv", DBUserName = "sa", DBPassword = "secret" };
        // The OtherSettings entry holds JSON text, which is where ExtraField and TaskSize are read
        // back from after loading.
        RENTERAStatic.objCommonSettings.objDicRegistration = new Dictionary<string, string> { { "OtherSettings", "{\"ExtraField\":\"Customer\",\"TaskSize\":1}" }, { "Idtt", "2024-01-01" } };
        RENTERAStatic.objDicProject = new Dictionary<int, cProjectProperties> { { 7, new cProjectProperties { ProjectId = 7, ProjectName = "Website" } } };
        // This phase is flagged PhasetoDelete, and its ID, 3, is what PhaseToDeleteTo is expected
        // to hold after loading.
        RENTERAStatic.objDicPhases = new Dictionary<int, cPhaseProperties> { { 3, new cPhaseProperties { PhaseID = 3, PhaseCaption = "Doing", PhasetoDelete = true } } };
        RENTERAStatic.objDicResponsibles = new Dictionary<int, cResponsibleProperties> { { 4, new cResponsibleProperties { ResponsibleId = 4, ResponsibleName = "Anna" } } };
        RENTERAStatic.objDicExtravalues = new Dictionary<int, cExtraValue> { { 9, new cExtraValue { ID = 9, Name = "ACME" } } };
        // The static dictionaries are copied into objCommonSettings so that the save below
        // includes them.
        RENTERAStatic.SetDictionariesInCommonSettings();
        string strJson = RENTERAStatic.objCommonSettings.SaveJSonSettings();
        // The saved JSON must not hold the password as plain text.
        Assert.DoesNotContain("secret", strJson);
        // Saving must leave the password in the in-memory settings unchanged.
        Assert.Equal("secret", RENTERAStatic.objCommonSettings.objConnectionInfo.DBPassword);

        // GetSettingsObject loads the settings back and refills the static dictionaries and
        // objOtherSettings, as the checks below require.
        RENTERAStatic.GetSettingsObject();
        cConnectionInfo objInfo = RENTERAStatic.objCommonSettings.objConnectionInfo;
        // The user and the password come back as they were set. The type is expected as
        // MSSqlServer even though SQLServer was set before saving.
        Assert.Equal(new object[] { cConnectionInfo.DBConnectionType.MSSqlServer, "sa", "secret" }, new object[] { objInfo.ConnectionType, objInfo.DBUserName, objInfo.DBPassword });
        // PhaseToDeleteTo is compared as the string "3", the ID of the flagged phase. ExtraField
        // and TaskSize come from the OtherSettings JSON.
        Assert.Equal(new object[] { "Website", "Doing", "Anna", "ACME", "Customer", 1, "3" }, new object[] { RENTERAStatic.objDicProject[7].ProjectName,
            RENTERAStatic.objDicPhases[3].PhaseCaption, RENTERAStatic.objDicResponsibles[4].ResponsibleName, RENTERAStatic.objDicExtravalues[9].Name,
            RENTERAStatic.objOtherSettings.ExtraField, RENTERAStatic.objOtherSettings.TaskSize, RENTERAStatic.objOtherSettings.PhaseToDeleteTo });

        // the language strings (L3), also those read under a key with a trailing space
        Assert.Equal(new[] { "Not Started", "In Progress", "Waiting on someone else" }, new[] { RENTERAStatic.objLang.LNGNOTSTARTED, RENTERAStatic.objLang.LNGINPROGRESS, RENTERAStatic.objLang.LNGWAITINGONSOMEONEELSE });
    }

    /// <summary>
    /// Checks the last-sync time kept in the registry, that incremental reads return only newer
    /// rows and flagged deletions, and that a report database can be created.
    /// </summary>
    [Fact]
    public void AccessStore_IncrementalSyncSeesChangesAndSoftDeletes()
    {
        string strConn = NewAccessStore();
        cDataLayer objData = RENTERAStatic.ObjDataLayer;
        // This project is made before the sync time is saved, so the incremental read below must
        // leave it out.
        cProjectProperties objOld = objData.AddEditProject(new cProjectProperties { ProjectName = "Old", ProjectStartDate = DateTime.Today, ProjectCompletedDate = DateTime.Today });
        cPhaseProperties objPhase = objData.AddEditPhase(new cPhaseProperties { PhaseCaption = "Unused", PhaseOrder = 1 });
        // 015 keeps the time of its last sync in the registry (L12)
        RENTERAStatic.RemoveUpdateTime();
        // Both values are filled by GetLastSyncTime; IsFirst is true when no time is stored.
        DateTime dtLast;
        bool IsFirst;
        RENTERAStatic.GetLastSyncTime(out dtLast, out IsFirst);
        Assert.True(IsFirst);
        // Waiting 1.1 s leaves at least a second between the rows made above and the sync time
        // saved next.
        System.Threading.Thread.Sleep(1100);
        RENTERAStatic.SetLastSyncTimeinReg();
        // dtLast now holds the time just saved, and IsFirst is false.
        RENTERAStatic.GetLastSyncTime(out dtLast, out IsFirst);
        Assert.False(IsFirst);

        // This project is made after dtLast, so it is the only one newer than the saved sync time.
        cProjectProperties objNew = objData.AddEditProject(new cProjectProperties { ProjectName = "New", ProjectStartDate = DateTime.Today, ProjectCompletedDate = DateTime.Today });
        // The keys must be exactly the new project's ID; the older project is left out.
        Assert.Equal(new[] { objNew.ProjectId }, objData.GetLatestProjects(dtLast, IsFirst).Keys);
        // a deleted row stays, flagged, so that the next incremental read hands the deletion on; a full read leaves it out
        Assert.True(objData.DeletePhase(objPhase));
        // An incremental read since dtLast must return the deleted phase, still present and
        // flagged IsDeleted.
        Assert.True(objData.GetLatestPhases(dtLast, false)[objPhase.PhaseID].IsDeleted);
        // The only phase is deleted, so a full read returns none.
        Assert.Empty(objData.GetLatestPhases(DateTime.Now, true));
        // Both projects are in a full read whatever their age, so the date passed does not filter
        // them.
        Assert.Equal(2, objData.GetLatestProjects(DateTime.Now, true).Count);

        // the report database of 014's statistics (L8)
        string strReport = new cCreateRENTERAAccessDatabase(cCommonFunctions.Is64Bit).CreateDatabaseReport(strDir);
        // The report database must have tblSPData with these columns. A null result would mean the
        // query failed.
        Assert.NotNull(new cDataBaseCommands(strReport).GetDataTable("select Subject, PhaseCaption, ProjectName from tblSPData"));
    }

    /// <summary>
    /// Writes two tasks to a new Outlook task folder and reads them back. Only the task that
    /// carries an ID counts as a Kanban task, and it must be findable by that ID and gone after
    /// deletion.
    /// </summary>
    [Fact]
    public void OutlookKanbanFolder_TasksWrittenAndReadBack()
    {
        // tasks of the Kanban folder in Outlook (L13), read through a MAPI table
        RENTERAStatic.objOtherSettings = new cOtherSettings();
        // A new subfolder of the default Tasks folder, with a random name, so tasks from other
        // runs never show up in it.
        Microsoft.Office.Interop.Outlook.MAPIFolder objFolder = new Microsoft.Office.Interop.Outlook.Application().GetNamespace("MAPI")
            .GetDefaultFolder(Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderTasks).Folders.Add("RENTERA " + Guid.NewGuid().ToString("N"));
        cKanBanOutlook objKanban = new cKanBanOutlook();
        cTaskProperties objTask = NewTask("Write texts", 5, 6, 7);
        // Setting TaskId marks this task as one of the Kanban tasks; the second task keeps the
        // default ID.
        objTask.TaskId = 42;
        objKanban.AddNewTaskinOutlook(objFolder, objTask);
        objKanban.AddNewTaskinOutlook(objFolder, NewTask("Not a Kanban task yet", 5, 6, 7));
        // Single() requires that the task without an ID is left out of the folder read.
        cTaskProperties objRead = objKanban.getTasksfromKanBanFolder(objFolder).Values.Single();
        // Every compared value must survive being written to and read from an Outlook item,
        // including the ID, the fractional Sequence and the time of DueDate.
        Assert.Equal(new object[] { 42, "Write texts", "Body of Write texts", 5, 6, 7, 3, 40, 10, 4, 2.5, new DateTime(2024, 3, 15, 17, 0, 0) },
            new object[] { objRead.TaskId, objRead.Task_Name, objRead.Task_Body, objRead.ProjectID, objRead.PhaseId, objRead.ResponsibleID, objRead.TaskStatus,
                objRead.CompletedInpercent, objRead.TotalworkInHrs, objRead.ActualworkInHrs, objRead.Sequence, objRead.DueDate });
        // The item is found by the task ID stored with it.
        Assert.Equal("Write texts", objKanban.GetTaskItemFromID(42, objFolder).Subject);
        objKanban.DeleteTask(42, objFolder);
        // Once deleted, the lookup by ID returns null.
        Assert.Null(objKanban.GetTaskItemFromID(42, objFolder));
    }

    /// <summary>
    /// Makes the lists, rolls the phase and project lists back to an older shape, and checks that
    /// the upgrade renames the list, numbers the phases and restores Completed Date.
    /// </summary>
    [Fact]
    public void SharePointStore_OlderListsAreUpgraded()
    {
        string strUrl = NewSharePointSite();
        Connect(cConnectionInfo.DBConnectionType.SharePoint, strUrl);
        bool IsNew;
        // The lists must exist before they can be altered into the older shape.
        Assert.True(RENTERAStatic.ObjDataLayer.CreateSPList(true, out IsNew));
        // The phases are added without PhaseOrder; the upgrade is expected to number them.
        RENTERAStatic.ObjDataLayer.AddEditPhase(new cPhaseProperties { PhaseCaption = "Todo" });
        RENTERAStatic.ObjDataLayer.AddEditPhase(new cPhaseProperties { PhaseCaption = "Done" });
        // back to an older layout: the phase list under its old name, without Sequence; the projects' Completed Date still End Date
        Microsoft.SharePoint.Client.ClientContext objContext = new Microsoft.SharePoint.Client.ClientContext(strUrl);
        // The helper works on its own client context for the same site URL, apart from the data
        // layer.
        cSharePointHelper objHelper = new cSharePointHelper(objContext);
        Microsoft.SharePoint.Client.List objPhases = objHelper.GetList("RENTERA Phases");
        // The Sequence field is removed and the list gets its older title back.
        objHelper.DeleteField(objHelper.GetListFields(objPhases), "Sequence");
        objPhases.Title = "Kanban Task Manager Phase";
        Microsoft.SharePoint.Client.List objProjects = objHelper.GetList("RENTERA Projects");
        // Completed Date is replaced by an End Date field, as in projects of the older layout.
        objHelper.DeleteField(objHelper.GetListFields(objProjects), "Completed Date");
        objHelper.AddDateTimeField(objProjects, false, false, "End Date", "End Date", true, cSharePointHelper.DateTimeFormats.DateTime, true, Microsoft.SharePoint.Client.AddFieldOptions.DefaultValue);
        // The client object model batches the changes above, and nothing reaches the site until
        // ExecuteQuery.
        objContext.ExecuteQuery();

        Assert.True(new cUpgrade(RENTERAStatic.objCommonSettings.objConnectionInfo, false, RENTERAStatic.ObjDataLayer).CheckUpdate());
        // After the upgrade the list under its old title must no longer exist.
        Assert.False(RENTERAStatic.ObjDataLayer.CheckOldSPListExist("Kanban Task Manager Phase"));
        // The two phases are expected numbered 1 and 2, in the order they were added.
        Assert.Equal(new[] { "Todo:1", "Done:2" }, RENTERAStatic.ObjDataLayer.GetLatestPhases(DateTime.Now, true).Values.Select(p => p.PhaseCaption + ":" + p.PhaseOrder));
        DateTime dtEnd = new DateTime(2024, 5, 31);
        int intProject = RENTERAStatic.ObjDataLayer.AddEditProject(new cProjectProperties { ProjectName = "Website", ProjectCompletedDate = dtEnd }).ProjectId;
        // A completed date saved after the upgrade must be read back unchanged, which shows that
        // Completed Date exists again.
        Assert.Equal(dtEnd, RENTERAStatic.ObjDataLayer.GetLatestProjects(DateTime.Now, true)[intProject].ProjectCompletedDate);
    }
}
