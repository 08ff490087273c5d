// Tests of the Kanban add-in (011 KanbanTaskManager) in-process, driven as the host example (stubs/AddinHost) drives it:
// connection, start-up, explorer and folder events, clicks on its controls, inspector and item events, with the
// Outlook stand-in and an Access store made by 012's own code. The companion programs are not started here (they are
// not beside the tests): their part is played by writing their callback files as 015 and 014 write them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using AddinExpress.MSO;
using Extensibility;
using KanbanTaskManager;
using SyvaNia;
using taltadex;
using Xunit;
using OL = Microsoft.Office.Interop.Outlook;

/// <summary>
/// Builds a fresh Access store, an Outlook task folder and a saved settings file for each test,
/// then drives an AddinModule through the same event order a host uses, pumping the WinForms
/// message loop so the add-in's timers fire. Commands the add-in queues in SyncEXEQueue are checked
/// by splitting them on SEP and deserializing the JSON file named in their third field. Answers are
/// given by writing callback files into the RENTERA app folder, which the add-in handles on a timer
/// tick and then deletes. Private members are read by name through reflection. RENTERAStatic
/// globals and the callback folder are shared across tests, so every test calls Start, which resets
/// them, and Stop in finally, which disposes the add-in's timers.
/// </summary>
public class KanbanAddinTests
{
    /// <summary>
    /// Separates the fields of each queued command string: user, command name, then the path of the
    /// JSON file that Sent reads (index 2).
    /// </summary>
    const string SEP = "@TALTADEXSEPERATOR@";
    /// <summary>
    /// Static, so it is set once for the whole run; each Start puts a new uniquely named .mdb file
    /// in it.
    /// </summary>
    static readonly string strDir = Path.Combine(Path.GetTempPath(), "kanban-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// One Outlook application shared by all tests; each test adds its own GUID-named folder, so
    /// tests do not see each other's items.
    /// </summary>
    static readonly OL.Application objApp = new OL.Application();
    /// <summary>
    /// xUnit creates a new instance for each test method, so these fields are set by that test's
    /// Start and read only within that test.
    /// </summary>
    AddinModule module;
    OL.MAPIFolder objKanban;
    OL._Explorer objExplorer;
    int intProject, intTodo, intDoing, intResponsible;

    /// <summary>
    /// An Access store with a project, two phases, a responsible and a task, an Outlook Kanban folder (holding an older
    /// copy of the task, as the last sync left it) and the settings file naming both, made with 012's code as the
    /// settings program makes them; then the add-in started as Outlook starts it.
    /// </summary>
    void Start(cCommonFunctions.RegStatus objStatus, bool blnWithFolder = true)
    {
        Directory.CreateDirectory(strDir);
        // Sets the language object whose strings are compared later, such as LNGSYNCALLTASKS in
        // the start-up test.
        RENTERAStatic.setLangObject();
        string strFile = Path.Combine(strDir, Guid.NewGuid().ToString("N") + ".mdb");
        // A new file name on every call, so each test starts from an empty store made by the
        // database-creation code.
        Assert.True(new cCreateRENTERAAccessDatabase(cCommonFunctions.Is64Bit).CreateDatabase(strFile));
        RENTERAStatic.objCommonSettings = new cCommonSettings();
        RENTERAStatic.objCommonSettings.objConnectionInfo = new cConnectionInfo { ConnectionType = cConnectionInfo.DBConnectionType.Access, StrConnectionDBPath = cCommonFunctions.GetAccessConnectionString(strFile) };
        RENTERAStatic.objOtherSettings = new cOtherSettings();
        // Cleared before CreateConnection, so that the data layer read back below is the one made
        // for this store and not one left by an earlier test.
        RENTERAStatic.ObjDataLayer = null;
        Assert.True(RENTERAStatic.CreateConnection(true));
        cDataLayer objData = RENTERAStatic.ObjDataLayer;
        intProject = objData.AddEditProject(new cProjectProperties { ProjectName = "Website", ProjectStartDate = new DateTime(2024, 1, 1), ColorCode = "255,0,0" }).ProjectId;
        intTodo = objData.AddEditPhase(new cPhaseProperties { PhaseCaption = "Todo", PhaseOrder = 1 }).PhaseID;
        intDoing = objData.AddEditPhase(new cPhaseProperties { PhaseCaption = "Doing", PhaseOrder = 2 }).PhaseID;
        intResponsible = objData.AddEditResponsible(new cResponsibleProperties { ResponsibleName = "Anna", ColorCode = "0,0,255" }).ResponsibleId;
        // Stored as "Write texts". Its returned properties are reused below to seed the Outlook
        // folder.
        cTaskProperties objTask = objData.AddEditTask(NewTask("Write texts", intTodo));
        RENTERAStatic.GetSettingsDicFromDB();
        // A GUID in the folder name keeps each test's Kanban folder separate in the shared Outlook
        // session.
        objKanban = objApp.GetNamespace("MAPI").GetDefaultFolder(OL.OlDefaultFolders.olFolderTasks).Folders.Add("RENTERA " + Guid.NewGuid().ToString("N"), OL.OlDefaultFolders.olFolderTasks);
        // Renamed only in memory after storing, so the Outlook folder holds "Write texts (old)"
        // while the store keeps "Write texts". The tests use "(old)" to tell whether a board or
        // dictionary came from Outlook or from a sync answer.
        objTask.Task_Name = "Write texts (old)";
        new cKanBanOutlook().AddNewTaskinOutlook(objKanban, objTask);
        cCommonSettings objSettings = RENTERAStatic.objCommonSettings;
        objSettings.objRegStatus = objStatus;
        // With false the settings name no folder, which the folder-creation test relies on to get
        // null from GetKanBanFolder.
        if (blnWithFolder)
        {
            objSettings.strfolderEntryId = objKanban.EntryID;
            objSettings.strfolderStoreId = objKanban.StoreID;
            objSettings.strfolderPath = objKanban.FolderPath;
        }
        RENTERAStatic.SetDictionariesInCommonSettings();
        // Writes the settings file that the add-in loads at connection, including the folder IDs
        // and the registration status.
        objSettings.SaveJSonSettings();
        // Deletes callback and settings-callback files left by earlier tests, so the add-in's
        // first callback tick cannot handle stale answers.
        foreach (string strOld in Directory.GetFiles(cCommonFunctions.getAppFolderPath("RENTERA"), "*CallBack.txt").Concat(Directory.GetFiles(cCommonFunctions.getAppFolderPath("RENTERA"), "RENTERASettings.txt")))
            File.Delete(strOld);

        // as OutlookAddinHost: connect, start-up complete, first explorer activation, then the start-up timer runs
        Application.DoEvents();   // Mono starts the add-in's timers only on a thread that has a message queue
        module = new AddinModule();
        objExplorer = objApp.ActiveExplorer();
        // The explorer starts in the Inbox, so a test enters the Kanban folder only through
        // SwitchTo.
        objExplorer.CurrentFolder = objApp.GetNamespace("MAPI").GetDefaultFolder(OL.OlDefaultFolders.olFolderInbox);
        // An empty array for the ref parameters of the connection calls.
        Array custom = new object[0];
        module.OnConnection(objApp, ext_ConnectMode.ext_cm_Startup, module, ref custom);
        module.OnStartupComplete(ref custom);
        module.RaiseExplorerActivate(objExplorer);
        // Waits until the start-up work has enabled the callback timer. Before that, callback
        // files written by a test would not be picked up.
        Assert.True(PumpUntil(() => Field<System.Windows.Forms.Timer>("timCallBack").Enabled));
    }

    cTaskProperties NewTask(string strName, int intPhase)
    {
        // All tasks share the project and responsible from Start and begin with Sequence 1. Only
        // the name and the phase vary.
        return new cTaskProperties { Task_Name = strName, Task_Body = "Body", ProjectID = intProject, PhaseId = intPhase, ResponsibleID = intResponsible,
            StartDate = new DateTime(2024, 3, 1), DueDate = new DateTime(2024, 3, 15), DateCompleted = new DateTime(4501, 1, 1), Createdby = "tester", Sequence = 1 };
    }

    /// <summary>Stops the add-in's timers (the host's process would end here).</summary>
    void Stop()
    {
        // module is null when Start failed before creating it. Disposing the container stops the
        // timers so they cannot tick into the next test.
        if (module != null) module.GetContainer().Dispose();
    }

    /// <summary>Runs the message loop (the add-in's timers) until blnDone, at most 10 s; false when it never came.</summary>
    static bool PumpUntil(Func<bool> blnDone)
    {
        // A 10 s deadline. With a 10 ms sleep per pass, that is up to about a thousand checks.
        DateTime dteEnd = DateTime.Now.AddSeconds(10);
        while (!blnDone())
        {
            if (DateTime.Now > dteEnd) return false;
            // DoEvents dispatches pending messages on this thread, which is where WinForms timer
            // ticks are delivered.
            Application.DoEvents();
            Thread.Sleep(10);
        }
        return true;
    }

    static string CallBackFile(string strName)
    {
        // Callback files live in the RENTERA app folder, the same folder Start clears.
        return cCommonFunctions.GetFilePath("RENTERA", strName);
    }

    T Field<T>(string strName)
    {
        // If a field is renamed, GetField returns null and this throws; if its type changes, the
        // cast throws. Either way the test fails here and not in an assertion.
        return (T)typeof(AddinModule).GetField(strName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(module);
    }

    /// <summary>
    /// Read fresh on every use, so assertions see the queue as it is at that moment.
    /// </summary>
    Queue<string> SyncQueue { get { return Field<Queue<string>>("SyncEXEQueue"); } }

    /// <summary>As the host's --folder: before-switch, the switch, then the forms manager shows the folder's forms.</summary>
    void SwitchTo(OL.MAPIFolder objFolder)
    {
        // Same order as the host: the before-switch with the target, then CurrentFolder is
        // changed, then FolderSwitch, so the switch handler finds the new folder already current.
        Assert.False(module.RaiseExplorerBeforeFolderSwitch(objExplorer, objFolder));
        objExplorer.CurrentFolder = objFolder;
        module.RaiseExplorerFolderSwitch(objExplorer, objFolder);
    }

    /// <summary>The board the forms manager shows for the Kanban folder, loaded as its page loads it.</summary>
    frmHtml Board(out string strBoard)
    {
        // Gets the form that the forms collection item holds for this explorer. PageLoaded returns
        // the board data as a JSON string, which the tests search for fragments.
        frmHtml frmBoard = (frmHtml)Field<AddinExpress.OL.ADXOlFormsCollectionItem>("adxOlFormsCollectionItem1").GetForm(objExplorer);
        strBoard = frmBoard.PageLoaded();
        return frmBoard;
    }

    /// <summary>What 015 writes after a sync: the store's tasks (RENTERASyncCallBack.txt). The add-in handles it on its
    /// next callback tick and deletes it.</summary>
    void WriteSyncCallBack()
    {
        // Sends back every task the data layer returns for these arguments, as the sync program
        // answers a sync.
        cSynchCallBack objCallBack = new cSynchCallBack { objTaskProp = RENTERAStatic.ObjDataLayer.GetLatestTasks(0, 0, 0, DateTime.MinValue, true).Values.ToArray() };
        File.WriteAllText(CallBackFile("RENTERASyncCallBack.txt"), new JavaScriptSerializer().Serialize(objCallBack));
        // The add-in deletes the file once it has handled it, so its disappearance marks that the
        // board and dictionaries are updated.
        Assert.True(PumpUntil(() => !File.Exists(CallBackFile("RENTERASyncCallBack.txt"))));
    }

    /// <summary>A registered user in the Kanban folder, the syncs of the start and of the first refresh answered (the sync
    /// program runs one command at a time).</summary>
    void StartSynced()
    {
        Start(cCommonFunctions.RegStatus.Registered);
        SwitchTo(objKanban);
        // Two SyncItems commands: one from start-up and one from the first refresh tick. Each
        // answer written below completes one of them.
        Assert.True(PumpUntil(() => SyncQueue.Count == 2));
        WriteSyncCallBack();
        WriteSyncCallBack();
    }

    /// <summary>What the add-in hands the sync program with a command (its JSON temp file).</summary>
    static cSynchCallBack Sent(string strCommand)
    {
        // Index 2 is the JSON file path. A command with fewer fields throws
        // IndexOutOfRangeException.
        return new JavaScriptSerializer().Deserialize<cSynchCallBack>(File.ReadAllText(strCommand.Split(new[] { SEP }, StringSplitOptions.None)[2]));
    }

    /// <summary>015's answer to a single edit (<6 digits>RENTERAAddEditCallBack.txt), handled and deleted by the add-in.</summary>
    void WriteAddEditCallBack(cSynchCallBack objCallBack)
    {
        // The random six-digit prefix gives each answer its own file name while keeping the suffix
        // the add-in looks for.
        string strCallBack = CallBackFile(cCommonFunctions.GetNew6DigitRandom() + "RENTERAAddEditCallBack.txt");
        File.WriteAllText(strCallBack, new JavaScriptSerializer().Serialize(objCallBack));
        Assert.True(PumpUntil(() => !File.Exists(strCallBack)));
    }

    [Fact]
    public void StartUp_LoadsSettingsFolderAndTasksAndStartsLatestSync()
    {
        try
        {
            Start(cCommonFunctions.RegStatus.Registered);
            Assert.Equal(objKanban.EntryID, module.GetKanBanFolder().EntryID);
            Assert.True(Field<bool>("IsConnectedtoDB"));
            // No sync has been answered yet, so the task dictionary holds the Outlook copy "(old)"
            // and not the stored name.
            Assert.Equal("Write texts (old)", RENTERAStatic.objDicTasks.Values.Single().Task_Name);
            Assert.Equal(RENTERAStatic.objLang.LNGSYNCALLTASKS, Field<ADXCommandBarButton>("cmdbarbtnKanbanSyncTasks").Caption);
            // Single fails unless start-up queued exactly one command. Its JSON carries no tasks
            // (objTaskProp is null).
            string strCommand = SyncQueue.Single();
            Assert.StartsWith(cCommonFunctions.CurrentUser + SEP + "SyncItems" + SEP, strCommand);
            Assert.Null(Sent(strCommand).objTaskProp);
            // quitting Outlook drops the add-in's globals
            module.RaiseQuit();
            Assert.Null(RENTERAStatic.objDicTasks);
            Assert.Null(RENTERAStatic.objCommonSettings);
        }
        finally { Stop(); }
    }

    [Fact]
    public void KanbanFolder_ShowsBoardWithItsTasks_AndArmsTheRefresh()
    {
        try
        {
            // Trial status still shows the board.
            Start(cCommonFunctions.RegStatus.Trial);
            SwitchTo(objKanban);
            string strBoard;
            Board(out strBoard);
            Assert.True(module.IsInKanbanFolder && module.isHTMLPageLoaded && module.CallHTMLFormFunction != null);
            Assert.Contains("\"PhaseCaption\":\"Todo\"", strBoard);
            Assert.Contains("\"PhaseCaption\":\"Doing\"", strBoard);
            Assert.Contains("\"Task_Name\":\"Write texts (old)\"", strBoard);
            // the first refresh tick (1 s) asks for the latest tasks, then every 5 minutes
            Assert.True(PumpUntil(() => Field<System.Windows.Forms.Timer>("RefereshTimer").Interval == 300000));
            Assert.Equal(2, SyncQueue.Count(c => c.Contains(SEP + "SyncItems" + SEP)));
            // leaving the folder closes the board
            SwitchTo(objApp.GetNamespace("MAPI").GetDefaultFolder(OL.OlDefaultFolders.olFolderInbox));
            Assert.False(module.isHTMLPageLoaded);
            Assert.Null(module.CallHTMLFormFunction);
        }
        finally { Stop(); }
    }

    [Fact]
    public void Shortcut_GoesToTheKanbanFolder()
    {
        try
        {
            Start(cCommonFunctions.RegStatus.Registered);
            ADXCommandBarButton btnShortcut = Field<ADXCommandBarButton>("cmdbarBtnShourtCuttoKanban");
            Assert.True(btnShortcut.Visible);
            // Act raises the button's click as the host would; the add-in navigates the explorer.
            btnShortcut.Act(objExplorer, null);
            Assert.Equal(objKanban.EntryID, objExplorer.CurrentFolder.EntryID);
        }
        finally { Stop(); }
    }

    [Fact]
    public void SyncAll_IsQueuedAndItsCallBackUpdatesBoardAndKanbanFolder()
    {
        try
        {
            Start(cCommonFunctions.RegStatus.Registered);
            SwitchTo(objKanban);
            string strBoard;
            frmHtml frmBoard = Board(out strBoard);
            ADXCommandBarButton btnSync = Field<ADXCommandBarButton>("cmdbarbtnKanbanSyncTasks");
            Assert.True(btnSync.Visible && btnSync.Enabled);
            // Added only to the store, not to Outlook or the dictionary, so it can reach the board
            // and the folder only through the sync answer.
            RENTERAStatic.ObjDataLayer.AddEditTask(NewTask("Check links", intDoing));
            btnSync.Act(objExplorer, null);
            // the start-up sync still runs: the full sync waits behind it; the buttons wait for the result
            Assert.Equal(2, SyncQueue.Count);
            Assert.StartsWith(cCommonFunctions.CurrentUser + SEP + "SyncAllItems" + SEP, SyncQueue.Last());
            Assert.False(btnSync.Enabled);

            string strSyncAll = SyncQueue.Last();
            // The first answer completes the head command: the add-in writes its settings file,
            // re-enables the button, and rebuilds the dictionary, board and Outlook folder from
            // the store. SyncAllItems then becomes the head.
            WriteSyncCallBack();
            Assert.True(File.Exists(CallBackFile("KanbanTaskManagerSettings.txt")));
            Assert.Equal(strSyncAll, SyncQueue.Peek());
            Assert.True(btnSync.Enabled);
            Assert.Equal(new[] { "Check links", "Write texts" }, RENTERAStatic.objDicTasks.Values.Select(t => t.Task_Name).OrderBy(n => n));
            strBoard = frmBoard.PageLoaded();
            Assert.Contains("\"Task_Name\":\"Check links\"", strBoard);
            // The Outlook copy's "(old)" name is gone, replaced by the stored "Write texts".
            Assert.DoesNotContain("(old)", strBoard);
            List<string> lstOutlook = new List<string>();
            foreach (OL._TaskItem objItem in objKanban.Items) lstOutlook.Add(objItem.Subject);
            Assert.Equal(new[] { "Check links", "Write texts" }, lstOutlook.OrderBy(n => n));

            // The second answer completes SyncAllItems, which is removed from the queue.
            WriteSyncCallBack();
            Assert.DoesNotContain(strSyncAll, SyncQueue);
        }
        finally { Stop(); }
    }

    [Fact]
    public void NewTask_SavedWithProjectAndPhase_GoesToTheStoreAndComesBack()
    {
        OL._Inspector objInspector = null;
        try
        {
            StartSynced();
            // StartSynced answered both queued syncs, so any command below comes from this test's
            // actions.
            Assert.Empty(SyncQueue);
            // Opens an inspector on a new task item whose parent is the Kanban folder.
            Field<ADXRibbonButton>("btnNewRENTERATask").Act(objExplorer, null);
            objInspector = objApp.ActiveInspector();
            OL._TaskItem objTask = (OL._TaskItem)objInspector.CurrentItem;
            Assert.Equal(objKanban.EntryID, ((OL.MAPIFolder)objTask.Parent).EntryID);
            // Raised with the folder name, so the add-in shows its project, phase and responsible
            // controls in this inspector.
            module.RaiseNewInspector(objInspector, objKanban.Name);
            ADXRibbonDropDown ddProject = Field<ADXRibbonDropDown>("rbddInsRENTERAProject");
            ADXRibbonDropDown ddPhase = Field<ADXRibbonDropDown>("rbddInsRENTERAPhase");
            Assert.True(ddProject.Visible && ddPhase.Visible);
            Assert.Equal(new[] { "Todo", "Doing" }, ddPhase.Items.Select(i => i.Caption));
            ddProject.Act(objInspector, "Website");
            ddPhase.Act(objInspector, "Doing");
            Field<ADXRibbonDropDown>("rbddInsRENTERAResponsible").Act(objInspector, "Anna");
            objTask.Subject = "Order images";

            // as the host's --save: Write, Save, AfterWrite
            Assert.False(ADXOutlookItemEvents.Raise(objTask, (c, e) => c.ProcessWrite(e)));
            objTask.Save();
            // Save makes the add-in queue an AddEditDeleteItem command with the item's data.
            string strCommand = SyncQueue.Last();
            Assert.StartsWith(cCommonFunctions.CurrentUser + SEP + "AddEditDeleteItem" + SEP, strCommand);
            cSynchCallBack objSync = Sent(strCommand);
            cTaskProperties objSent = objSync.objTaskProp.Single();
            // A new item is sent with TaskId 0, the IDs chosen in the three drop-downs, and
            // IsSingleEdit set.
            Assert.Equal(new object[] { 0, "Order images", intProject, intDoing, intResponsible, true }, new object[] { objSent.TaskId, objSent.Task_Name, objSent.ProjectID, objSent.PhaseId, objSent.ResponsibleID, objSync.IsSingleEdit });
            // Until the store assigns an ID, the item gets a negative temporary key, also written
            // to its KanbanTaskID user property to match the answer.
            Assert.True(int.Parse(objSync.Uniqevalue) < 0);
            Assert.Equal(objSync.Uniqevalue, objTask.UserProperties.Find(RENTERAConst.KanbanTaskID).Value);

            // 015: stores the task and answers
            cTaskProperties objStored = RENTERAStatic.ObjDataLayer.AddEditTask(objSent);
            // The answer carries the temporary key as Uniqevalue, so the add-in can find the item
            // and the dictionary entry to replace.
            WriteAddEditCallBack(new cSynchCallBack { objTaskProp = new[] { objStored }, Uniqevalue = objSync.Uniqevalue, IsSingleEdit = true });
            Assert.Empty(SyncQueue);
            Assert.Equal(intDoing, RENTERAStatic.objDicTasks[objStored.TaskId].PhaseId);
            // The entry under the negative key is replaced by one under the stored TaskId, and the
            // Outlook item's property now holds the real ID.
            Assert.False(RENTERAStatic.objDicTasks.ContainsKey(int.Parse(objSync.Uniqevalue)));
            Assert.Equal(objStored.TaskId.ToString(), ((OL._TaskItem)objApp.GetNamespace("MAPI").GetItemFromID(objTask.EntryID)).UserProperties.Find(RENTERAConst.KanbanTaskID).Value);
            Assert.Equal("Order images", RENTERAStatic.ObjDataLayer.GetLatestTasks(0, 0, 0, DateTime.MinValue, true)[objStored.TaskId].Task_Name);
        }
        finally
        {
            if (objInspector != null) objInspector.Close(OL.OlInspectorClose.olDiscard);
            Stop();
        }
    }

    [Fact]
    public void Board_TaskDroppedInAnotherColumn_GoesToTheStoreAndComesBack()
    {
        try
        {
            StartSynced();
            string strBoard;
            frmHtml frmBoard = Board(out strBoard);
            int intTask = RENTERAStatic.objDicTasks.Keys.Single();
            // the page's drop: the task to the column "Doing", after a task of sequence 2
            frmBoard.MoveTask(intTask, intDoing, 3);
            string strCommand = SyncQueue.Single();
            Assert.StartsWith(cCommonFunctions.CurrentUser + SEP + "AddEditDeleteItem" + SEP, strCommand);
            cSynchCallBack objSync = Sent(strCommand);
            cTaskProperties objSent = objSync.objTaskProp.Single();
            // An existing task keeps its ID, and Uniqevalue is that ID as text, not a negative
            // temporary key.
            Assert.Equal(new object[] { intTask, "Write texts", intDoing, 3.0, intTask.ToString() }, new object[] { objSent.TaskId, objSent.Task_Name, objSent.PhaseId, objSent.Sequence, objSync.Uniqevalue });

            // 015: stores the task and answers
            cTaskProperties objStored = RENTERAStatic.ObjDataLayer.AddEditTask(objSent);
            WriteAddEditCallBack(new cSynchCallBack { objTaskProp = new[] { objStored }, Uniqevalue = objSync.Uniqevalue, IsSingleEdit = true });
            cTaskProperties objInStore = RENTERAStatic.ObjDataLayer.GetLatestTasks(0, 0, 0, DateTime.MinValue, true)[intTask];
            Assert.Equal(new object[] { intDoing, 3.0 }, new object[] { objInStore.PhaseId, objInStore.Sequence });
            // The folder still holds a single item, updated in place; its KanbanPhaseID property
            // follows the move.
            OL._TaskItem objItem = (OL._TaskItem)objKanban.Items.Cast<object>().Single();
            Assert.Equal(intDoing.ToString(), objItem.UserProperties.Find(RENTERAConst.KanbanPhaseID).Value.ToString());
            Assert.Contains("\"Sequence\":3", frmBoard.PageLoaded());
        }
        finally { Stop(); }
    }

    /// <summary>The page's drop, its script run in a JavaScript engine with a plain document (Mono's WebBrowser has no
    /// engine): a card dropped on a card of the same sequence lands before it, and each card moved is saved.</summary>
    [Fact]
    public void BoardPage_CardDroppedOnACardOfTheSameSequence_LandsBeforeIt()
    {
        try
        {
            StartSynced();
            foreach (string strName in new[] { "Buy nails", "Paint walls" }) RENTERAStatic.ObjDataLayer.AddEditTask(NewTask(strName, intTodo));
            WriteSyncCallBack();
            // The page is read from the source tree, two levels above the test output directory.
            string strPage = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "KanbanTaskManager", "RENTERAPages", "Views", "KanbanTaskManager.html"));
            // The board form is exposed as window.external, so the page script calls the add-in's
            // methods directly.
            Jint.Engine objPage = new Jint.Engine().SetValue("external", Board(out string strBoard));
            objPage.Execute(@"function node() { return { style: {}, children: [], appendChild: function (n) { this.children.push(n); return n; }, insertCell: function () { return this.appendChild(node()); } }; }
                var row = node(), window = { external: external };
                Object.defineProperty(row, 'innerHTML', { set: function () { row.children = []; } });
                var document = { getElementById: function (id) { return id == 'phases' ? row : node(); }, createElement: node, createTextNode: function (s) { return { text: s }; } };
                function column() { return row.children.filter(function (c) { return c.children[0].children[0].text == 'Todo'; })[0]; }
                function names() { return column().children.slice(1).map(function (c) { return c.children[0].text; }).join(); }");
            // Runs the text between the tags; 8 is the length of "<script>".
            objPage.Execute(strPage.Substring(strPage.IndexOf("<script>") + 8, strPage.IndexOf("</script>") - strPage.IndexOf("<script>") - 8));
            // With equal sequences, the cards keep the order in which load placed them.
            Assert.Equal("Write texts,Buy nails,Paint walls", objPage.Evaluate("load(); names()").ToString());
            // cards[0] is the header, so cards[2] is "Buy nails" and cards[3] is "Paint walls".
            // Paint walls is dropped on Buy nails.
            objPage.Execute(@"var cards = column().children; column().ondrop({ preventDefault: function () {}, target: cards[2], dataTransfer: { getData: function () { return String(cards[3].taskId); } } });");
            Assert.Equal("Write texts,Paint walls,Buy nails", objPage.Evaluate("names()").ToString());
            // Two saves are queued: Paint walls takes sequence 2 and Buy nails is pushed to 3.
            // Write texts is not resent.
            Assert.Equal(new[] { "Paint walls 2", "Buy nails 3" }, SyncQueue.Select(c => Sent(c).objTaskProp.Single()).Select(t => t.Task_Name + " " + t.Sequence));
        }
        finally { Stop(); }
    }

    [Fact]
    public void StoredTask_DeletedInItsInspector_LeavesTheStoreAndTheBoard()
    {
        try
        {
            StartSynced();
            // After StartSynced the folder holds the single synced task, whose KanbanTaskID
            // property carries its store ID.
            OL._TaskItem objTask = (OL._TaskItem)objKanban.Items.GetFirst();
            int intTask = int.Parse(objTask.UserProperties.Find(RENTERAConst.KanbanTaskID).Value);
            objTask.Display();
            OL._Inspector objInspector = objApp.ActiveInspector();
            module.RaiseNewInspector(objInspector, objKanban.Name);

            // as the host's --delete: BeforeDelete, Delete, InspectorClose
            Assert.False(ADXOutlookItemEvents.Raise(objTask, (c, e) => c.ProcessBeforeDelete(objTask, e)));
            objTask.Delete();
            module.RaiseInspectorClose(objInspector, objKanban.Name);
            objInspector.Close(OL.OlInspectorClose.olDiscard);
            cSynchCallBack objSync = Sent(SyncQueue.Single());
            // The delete command carries the task ID, IsDeleted set, and the ID as text in
            // Uniqevalue.
            Assert.Equal(new object[] { intTask, true, intTask.ToString() }, new object[] { objSync.objTaskProp.Single().TaskId, objSync.objTaskProp.Single().IsDeleted, objSync.Uniqevalue });

            // 015: deletes it in the store and answers
            RENTERAStatic.ObjDataLayer.DeleteTask(objSync.objTaskProp.Single());
            // The sent object is echoed back as the answer, as if the store deleted the task
            // unchanged.
            WriteAddEditCallBack(objSync);
            Assert.Empty(SyncQueue);
            Assert.Empty(RENTERAStatic.objDicTasks);
            string strBoard;
            Board(out strBoard);
            Assert.DoesNotContain("Write texts", strBoard);
        }
        finally { Stop(); }
    }

    [Fact]
    public void LongProjectList_IsPickedThroughTheListForm()
    {
        OL._Inspector objInspector = null;
        try
        {
            Start(cCommonFunctions.RegStatus.Registered);
            // One hundred projects with IDs 1000 to 1099 are added to the dictionary only. With
            // this many, the inspector offers a list button instead of the project drop-down.
            for (int i = 0; i < 100; i++) RENTERAStatic.objDicProject[1000 + i] = new cProjectProperties { ProjectId = 1000 + i, ProjectName = "Project " + i };
            SwitchTo(objKanban);
            ((OL._TaskItem)objKanban.Items.Add(OL.OlItemType.olTaskItem)).Display();
            objInspector = objApp.ActiveInspector();
            module.RaiseNewInspector(objInspector, objKanban.Name);
            ADXRibbonButton btnProject = Field<ADXRibbonButton>("btnRENTERAProjectins");
            Assert.False(Field<ADXRibbonDropDown>("rbddInsRENTERAProject").Visible);
            Assert.True(btnProject.Visible);

            // the user picks "Project 7" in the list and clicks OK
            System.Windows.Forms.Timer timAnswer = new System.Windows.Forms.Timer { Interval = 300 };
            timAnswer.Tick += (s, e) =>
            {
                frmOLMoreItems frm = Application.OpenForms.OfType<frmOLMoreItems>().FirstOrDefault();
                if (frm == null) return;
                timAnswer.Stop();
                ListBox lstItems = frm.Controls.OfType<ListBox>().Single();
                lstItems.SelectedItem = "Project 7";
                frm.DialogResult = DialogResult.OK;
            };
            timAnswer.Start();
            btnProject.Act(objInspector, null);
            // The selected project's ID (1000 + 7) goes to the button's Tag, and its name followed
            // by "..." becomes the caption.
            Assert.Equal(1007, btnProject.Tag);
            Assert.Equal("Project 7...", btnProject.Caption);
            cTaskProperties objTaskProp = new cTaskProperties();
            // Reads the chosen project from the button, since the drop-down is hidden.
            module.UpdateTaskPropertyfromDD(objTaskProp);
            Assert.Equal(1007, objTaskProp.ProjectID);
        }
        finally
        {
            if (objInspector != null) objInspector.Close(OL.OlInspectorClose.olDiscard);
            Stop();
        }
    }

    [Fact]
    public void ExpiredLicence_HidesStatisticsAndSync()
    {
        try
        {
            // Expired status keeps the settings button but hides statistics and sync.
            Start(cCommonFunctions.RegStatus.Expired);
            Assert.True(Field<ADXCommandBarButton>("cmdbarbtnKanbanSettings").Visible);
            Assert.False(Field<ADXCommandBarButton>("cmdbarBtnKanbanStatistics").Visible);
            Assert.False(Field<ADXCommandBarButton>("cmdbarbtnKanbanSyncTasks").Visible);
        }
        finally { Stop(); }
    }

    [Fact]
    public void SettingsCallBack_NotConnected_HidesStatisticsAndSync()
    {
        try
        {
            Start(cCommonFunctions.RegStatus.Registered);
            Assert.True(Field<ADXCommandBarButton>("cmdbarBtnKanbanStatistics").Visible);
            // as 014/015 report a store they cannot reach (RENTERASettings.txt)
            File.WriteAllText(CallBackFile("RENTERASettings.txt"), new JavaScriptSerializer().Serialize(new cSettingsCallBack { IsConnectedToDB = false }));
            Assert.True(PumpUntil(() => !File.Exists(CallBackFile("RENTERASettings.txt"))));
            Assert.False(Field<bool>("IsConnectedtoDB"));
            Assert.False(Field<ADXCommandBarButton>("cmdbarBtnKanbanStatistics").Visible);
            Assert.False(Field<ADXCommandBarButton>("cmdbarbtnKanbanSyncTasks").Visible);
        }
        finally { Stop(); }
    }

    [Fact]
    public void Settings_WithoutKanbanFolder_MakesTheFolderAndKeepsItInTheSettings()
    {
        try
        {
            Start(cCommonFunctions.RegStatus.Registered, false);
            // With no folder IDs in the settings, GetKanBanFolder returns null.
            Assert.Null(module.GetKanBanFolder());
            OL.MAPIFolder objParent = objApp.GetNamespace("MAPI").GetDefaultFolder(OL.OlDefaultFolders.olFolderTasks).Folders.Add("Team " + Guid.NewGuid().ToString("N"), OL.OlDefaultFolders.olFolderTasks);
            // the user picks the folder to hold the Kanban folder in Outlook's Select Folder dialog
            System.Windows.Forms.Timer timAnswer = new System.Windows.Forms.Timer { Interval = 300 };
            timAnswer.Tick += (s, e) =>
            {
                OL.PickFolderForm frm = Application.OpenForms.OfType<OL.PickFolderForm>().FirstOrDefault();
                if (frm == null) return;
                timAnswer.Stop();
                frm.Tree.SelectedNode = Nodes(frm.Tree.Nodes).First(n => (string)n.Tag == objParent.EntryID);
                frm.DialogResult = DialogResult.OK;
            };
            timAnswer.Start();
            Field<ADXCommandBarButton>("cmdbarbtnKanbanSettings").Act(objExplorer, null);
            OL.MAPIFolder objFolder = module.GetKanBanFolder();
            // The add-in creates a subfolder named RENTERA under the chosen parent.
            Assert.Equal(objParent.FolderPath + "\\RENTERA", objFolder.FolderPath);
            // Rereads the settings file to show that the new folder's ID was saved, not only kept
            // in memory.
            RENTERAStatic.GetSettingsObject();
            Assert.Equal(objFolder.EntryID, RENTERAStatic.objCommonSettings.strfolderEntryId);
        }
        finally { Stop(); }
    }

    static IEnumerable<TreeNode> Nodes(TreeNodeCollection objNodes)
    {
        // Depth-first, pre-order walk: each node is yielded before its children, at any depth.
        foreach (TreeNode objNode in objNodes)
        {
            yield return objNode;
            foreach (TreeNode objChild in Nodes(objNode.Nodes)) yield return objChild;
        }
    }
}
