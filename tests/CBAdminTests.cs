// Tests of the CB settings window (009 CBAdminNET): the form that the program's Main creates, driven as
// CBSettings.html drives it through its script-callable methods, against a CB group in the Outlook stand-in
// set up with 004's own code as the installer leaves it. Dialogs the code shows are answered here.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using CBAdminNETLoader.Forms;
using CBCommonCodes;
using Microsoft.Win32;
using taltadex;
using Xunit;
using OL = Microsoft.Office.Interop.Outlook;

/// <summary>
/// xUnit builds a new instance for each test, so the constructor's x86 Bitness and Dispose's
/// removal of it bracket every test. Groups and calendars get GUID-based names so tests do not
/// reuse each other's folders.
/// </summary>
public class CBAdminTests : IDisposable
{
    /// <summary>
    /// CreateSubKey opens the key writable, creating it when absent; it stays open until Dispose.
    /// </summary>
    readonly RegistryKey objOutlookKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Office\16.0\Outlook");

    /// <summary>
    /// Runs once, before any test reads CBStatic.objLang texts or builds an expected title from the
    /// product name set here.
    /// </summary>
    static CBAdminTests()
    {
        cCommonFunctions.ProductName = "Calendar Browser";
        CBStatic.setLangObject();
    }

    /// <summary>Outlook of the bitness of the program run here: CBAdminNET.exe, the 32-bit build.</summary>
    public CBAdminTests() => Bitness("x86");

    public void Dispose()
    {
        // Removes the value so that a test which switched to x64 does not leave it behind. It is
        // always present, since the constructor set it.
        objOutlookKey.DeleteValue("Bitness");
        objOutlookKey.Close();
    }

    /// <summary>Outlook's bitness, for this process and (Mono writes the registry lazily) the programs it starts.</summary>
    void Bitness(string strBitness)
    {
        objOutlookKey.SetValue("Bitness", strBitness);
        // Flush writes the value out at once instead of when the key closes.
        objOutlookKey.Flush();
    }

    /// <summary>A CB group as the installer leaves it: the root folder under All Public Folders, the network
    /// folder with CBFOLDERSETTINGS.xml, the client's CBGLOBALSETTINGS.xml naming this group only, and the
    /// public-folder calendar "Room 1".</summary>
    static string NewGroup(out OL.MAPIFolder objRoot)
    {
        // The "N" format gives 32 hex digits with no separators, so each group gets its own folder
        // name.
        string strNW = Path.Combine(Path.GetTempPath(), "cbadmin-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(strNW);
        // This must come before the first use of cCommonFunctions.OutlookApp in the next
        // statement.
        cCommonFunctions.GetOutlook("", "");
        objRoot = cCommonFunctions.OutlookApp.GetNamespace("MAPI").GetDefaultFolder(OL.OlDefaultFolders.olPublicFoldersAllPublicFolders)
            .Folders.Add("CB " + Guid.NewGuid().ToString("N"), OL.OlDefaultFolders.olFolderInbox);
        new cCBOutlookCode().FixOutlookViewandPath(objRoot, strNW);
        cCBFolders objFolder = new cCBFolders { OLFolderName = objRoot.Name, NetworkPath = strNW, OLFolderPath = objRoot.FolderPath,
            OlFolderEntryID = objRoot.EntryID, OLFolderStoreID = objRoot.StoreID };
        // With throwOnMissing set to false, the value is removed if present and nothing happens
        // otherwise.
        Registry.CurrentUser.CreateSubKey(@"Software\taltadex.nu\CalendarBrowser").DeleteValue("Folder EntryID", false);
        // The client list holds one entry, keyed by the new root's EntryID.
        new cXMLSettings().SaveXMLSettings(new Dictionary<string, cCBFolders> { { objRoot.EntryID, objFolder } });
        // Every group starts with the one calendar Room 1, which several tests rename, remove or
        // expect as the only key.
        AddCalendar(strNW, CBStatic.cbCalendarType.CALENDAR, "Room 1");
        return strNW;
    }

    /// <summary>The path of a new calendar folder in the user's mailbox (an existing calendar to add).</summary>
    static string NewCalendarFolder() => cCommonFunctions.OutlookApp.GetNamespace("MAPI").GetDefaultFolder(OL.OlDefaultFolders.olFolderCalendar)
        .Folders.Add("Room " + Guid.NewGuid().ToString("N"), OL.OlDefaultFolders.olFolderCalendar).FolderPath;

    /// <summary>Adds a calendar as frmAddResource's OK does. Returns the calendar's key in the settings.</summary>
    static string AddCalendar(string strNW, CBStatic.cbCalendarType objType, string strName)
    {
        string strFile = cCommonFunctions.GetTempFile();
        CBStatic.CreateMailbox(strFile, objType, strName);
        // The settings are loaded once to hand to the processor, then loaded again from disk on
        // the next line so that the added calendar is seen.
        new cCalendarProcessor(Load(strNW)).CreateCalendar(strFile);
        // Takes the last key that equals strName or is not Room 1. Adding room22 to a group
        // holding Room 1 and room2 gives room22, and NewGroup's own Room 1 gives Room 1 as the
        // only match. A name stored under another key falls back to the newest other key, which
        // relies on new keys being listed last; no match throws.
        return Load(strNW).Calendars.Keys.Last(k => k == strName || k != "Room 1");
    }

    static cSettings Load(string strNW)
    {
        OL.MAPIFolder objRoot = null;
        cCBFolders objFolder = null;
        // The two ref arguments start null and are discarded after the call; only the returned
        // settings are used.
        return new cLoadCommonSettings().LoadSettings(strNW, ref objRoot, ref objFolder, false, false, false, false);
    }

    static bool Wait(Func<bool> blnDone)
    {
        // Polls up to 300 times, 100 ms apart, so it waits about 30 seconds before giving up with
        // false.
        for (int i = 0; i < 300; i++)
        {
            // An InvalidOperationException counts as not done yet, for example when Last() finds
            // no open form or OpenForms changes while another thread opens or closes a form.
            try { if (blnDone()) return true; } catch (InvalidOperationException) { }
            Thread.Sleep(100);
        }
        return false;
    }

    /// <summary>The form opened last, once it is of the type named strType and shown.</summary>
    static Form WaitFor(string strType)
    {
        Form frm = null;
        // Only the newest open form is checked, and it must have a handle and be visible so that
        // BeginInvoke on it can run. frm is assigned inside the lambda, so the form seen on the
        // successful poll is the one returned.
        Assert.True(Wait(() => (frm = Application.OpenForms.Cast<Form>().Last()).GetType().Name == strType && frm.IsHandleCreated && frm.Visible), strType);
        return frm;
    }

    /// <summary>
    /// Depth-first: each control comes before its own children.
    /// </summary>
    static IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => new[] { x }.Concat(All(x)));

    /// <summary>
    /// Ampersands are dropped so that a mnemonic label such as "&amp;OK" matches "OK"; First throws
    /// when no button matches.
    /// </summary>
    static void Click(Form frm, string strText) => ((Button)All(frm).First(c => c is Button && c.Text.Replace("&", "") == strText)).PerformClick();

    /// <summary>Runs the program's Main on its own thread and waits until the form has loaded the settings.</summary>
    static frmMain Start()
    {
        // Invoke(null, null) passes no arguments, so this fits a Main without parameters. The
        // thread runs in the background so it cannot keep the test run alive.
        Thread th = new Thread(() => typeof(frmMain).Assembly.EntryPoint.Invoke(null, null)) { IsBackground = true };
        // This must be set before Start, because Windows Forms dialogs need a single-threaded
        // apartment.
        th.SetApartmentState(ApartmentState.STA);
        th.Start();
        frmMain frm = (frmMain)WaitFor("frmMain");
        // Waits until LoadSetting stops answering "null", which is taken here as the sign that the
        // form has its settings. Each poll is a full Send on the form's thread.
        Assert.True(Wait(() => Send(frm, "LoadSetting", "") != "null"));
        return frm;
    }

    static void Close(Form frm)
    {
        // Close must run on the form's own thread. The wait result is ignored, so a form that does
        // not close only costs the 30-second wait.
        frm.BeginInvoke(new Action(frm.Close));
        Wait(() => !Application.OpenForms.Cast<Form>().Contains(frm));
    }

    /// <summary>A page message; each dialog it shows is answered in turn (by its type name) on the dialog's thread.</summary>
    static string Send(frmMain frm, string strMessage, string strParameter, params Tuple<string, Action<Form>>[] objAnswers)
    {
        // BeginInvoke queues the call on the form's thread and returns at once, which leaves this
        // thread free to answer the modal dialogs the call opens. EndInvoke below blocks until the
        // call returns and rethrows anything it threw.
        IAsyncResult r = frm.BeginInvoke(new Func<string>(() => frm.LoadSettings(strMessage, strParameter)));
        foreach (Tuple<string, Action<Form>> a in objAnswers)
        {
            Form dlg = WaitFor(a.Item1);
            // A dialog opened by the call runs its message loop on the form's thread, so the
            // answer runs there. Answers are taken in order, each one after WaitFor sees the next
            // dialog of its type.
            dlg.BeginInvoke(new Action(() => a.Item2(dlg)));
        }
        return (string)frm.EndInvoke(r);
    }

    static Tuple<string, Action<Form>> Answer(string strType, Action<Form> a) => Tuple.Create(strType, a);

    /// <summary>
    /// JavaScriptSerializer gives objects as dictionaries and whole numbers as int, so a boxed 3
    /// compares equal to 3.
    /// </summary>
    static Dictionary<string, object> Json(string strJson) => new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(strJson);

    [Fact]
    public void LoadSetting_GivesThePageTheGroupsSettings()
    {
        string strNW = NewGroup(out OL.MAPIFolder objRoot);
        cSettings objSettings = Load(strNW);
        // Saved before Start so that the form reads the value from disk, not from this object.
        objSettings.ShortNoticeDays = 3;
        objSettings.SaveSettings();
        frmMain frm = Start();
        try
        {
            Dictionary<string, object> dicSettings = Json(Send(frm, "LoadSetting", ""));
            Assert.Equal(3, dicSettings["ShortNoticeDays"]);
            // NewGroup's calendar is the only one, so the key list is exactly Room 1.
            Assert.Equal(new[] { "Room 1" }, ((Dictionary<string, object>)dicSettings["Calendars"]).Keys.ToArray());
        }
        finally { Close(frm); }
    }

    /// <summary>Saving ends the program (Environment.Exit), so it runs as a process from the network folder, as
    /// installed: a small driver there starts the program's Main and sends the page message when the settings are loaded.</summary>
    const string DRIVER = @"using System; using System.IO; using System.Reflection; using System.Windows.Forms;
static class Driver { [STAThread] static void Main(string[] a) {
    Timer t = new Timer { Interval = 300 };
    t.Tick += (s, e) => { foreach (Form f in Application.OpenForms) { MethodInfo m = f.GetType().GetMethod(""LoadSettings"");
        if (m == null || (string)m.Invoke(f, new object[] { ""LoadSetting"", """" }) == ""null"") return;
        t.Stop(); Console.Write(m.Invoke(f, new object[] { a[1], File.ReadAllText(a[2]) })); f.Close(); return; } };
    t.Start();
    Assembly.LoadFrom(a[0]).EntryPoint.Invoke(null, null); } }";

    static string RunInNetworkFolder(string strNW, string strMessage, string strParameter)
    {
        // Compiled into strNW so that the child process's entry assembly lies in the network
        // folder; the program's own assembly is loaded from where it already is.
        CompilerResults objResult = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters(
            new[] { "System.dll", "System.Windows.Forms.dll" }, Path.Combine(strNW, "CBAdminDriver.exe")) { GenerateExecutable = true }, DRIVER);
        Assert.Empty(objResult.Errors);
        // The parameter travels in a file so that JSON with quotes needs no command-line escaping.
        // The message itself goes unquoted and must be a single word.
        File.WriteAllText(Path.Combine(strNW, "parameter.txt"), strParameter);
        string strExe = typeof(frmMain).Assembly.Location;
        ProcessStartInfo objStart = new ProcessStartInfo("mono", "\"" + Path.Combine(strNW, "CBAdminDriver.exe") + "\" \"" + strExe + "\" " + strMessage + " \""
            + Path.Combine(strNW, "parameter.txt") + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
        // Adds the program's folder to the child runtime's assembly search path.
        objStart.EnvironmentVariables["MONO_PATH"] = Path.GetDirectoryName(strExe);
        using (Process p = Process.Start(objStart))
        {
            // Reading all output before WaitForExit keeps a full output pipe from blocking the
            // child. The wait allows 60 seconds, and exit code 0 is then required.
            string strOut = p.StandardOutput.ReadToEnd();
            Assert.True(p.WaitForExit(60000));
            Assert.Equal(0, p.ExitCode);
            return strOut;
        }
    }

    [Fact]
    public void OK_SavesCalendarRateSeatsAndSettings()
    {
        string strNW = NewGroup(out OL.MAPIFolder objRoot);
        frmMain frm = Start();
        string strJson;
        try { strJson = Send(frm, "LoadSetting", ""); }
        finally { Close(frm); }
        // the page edits the settings and sends them back
        Dictionary<string, object> dicSettings = Json(strJson);
        // Rates are sent as strings and Seats as a number, and the assertion after the save
        // expects them back with these same types.
        Dictionary<string, object> dicRoom = (Dictionary<string, object>)((Dictionary<string, object>)dicSettings["Calendars"])["Room 1"];
        dicRoom["HourlyRate"] = "25.5";
        dicRoom["HourlyRateII"] = "12";
        dicRoom["Seats"] = 8;
        dicRoom["ResourceDescHTML"] = "<p>Projector</p>";
        dicSettings["ShortNoticeDays"] = 5;
        // dates as the page sends them: JSON.stringify gives "/Date(n)/", which the page writes as "\\/Date(n)\\/"
        string strPage = new JavaScriptSerializer().Serialize(dicSettings).Replace("\\/Date(", "\\\\/Date(").Replace(")\\/", ")\\\\/");
        // the program finds its group from the folder it runs from (CBFOLDERSETTINGS.xml), not from the client's list
        File.Delete(Path.Combine(CBStatic.GetAppFolder(), cXMLSettings.CBGlobalSETTINGSXML));
        // Empty output with exit code 0 is what a completed OK gives here.
        Assert.Equal("", RunInNetworkFolder(strNW, "OK", strPage));

        // Reloaded from the network folder, so this checks what the separate process wrote.
        cSettings objSettings = Load(strNW);
        cResourceDescription objRoom = objSettings.Calendars["Room 1"];
        Assert.Equal(new object[] { "25.5", "12", 8, "<p>Projector</p>", 5 },
            new object[] { objRoom.HourlyRate, objRoom.HourlyRateII, objRoom.Seats, objRoom.ResourceDescHTML, objSettings.ShortNoticeDays });
    }

    /// <summary>With a 64-bit Outlook, CBAdminNET.exe (the 32-bit build) starts CBAdminNET64.exe of its folder (here a
    /// program saying it was started) and ends.</summary>
    [Fact]
    public void Start_OtherBitnessOutlook_HandsOverToSibling()
    {
        string strNW = Path.Combine(Path.GetTempPath(), "cbadmin-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(strNW);
        // A small program under the name CBAdminNET64.exe that prints its own location, so the
        // output shows which file was started.
        CompilerResults objResult = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters { GenerateExecutable = true,
            OutputAssembly = Path.Combine(strNW, "CBAdminNET64.exe") }, "class P { static void Main() { System.Console.Write(\"started \" + System.Reflection.Assembly.GetEntryAssembly().Location); } }");
        Assert.Empty(objResult.Errors);
        // Switched only after compiling, just before the program starts; Dispose removes it after
        // the test.
        Bitness("x64");
        // No group is set up here. The expected path lies in strNW, the driver's folder, so the
        // sibling is found there and not in the folder of frmMain's assembly.
        Assert.Equal("started " + Path.Combine(strNW, "CBAdminNET64.exe"), RunInNetworkFolder(strNW, "LoadSetting", ""));
    }

    /// <summary>
    /// Searches all nested controls; indexing with [0] throws when no control has that name.
    /// </summary>
    static Control Find(Form frm, string strName) => frm.Controls.Find(strName, true)[0];

    /// <summary>
    /// Reads the message box's private msgbox_text field through reflection, so this depends on
    /// that private field name.
    /// </summary>
    static string MessageText(Form frm) => (string)frm.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(frm);

    [Theory]
    [InlineData("optPublicFolder", "Room 2", CBStatic.cbCalendarType.CALENDAR)]
    [InlineData("optMailbox", "room2", CBStatic.cbCalendarType.PUBLIC)]
    [InlineData("optAddBYPath", null, CBStatic.cbCalendarType.SHARE)]
    public void AddNewCalendar_EmptyNameRefused_ThenAdded(string strOption, string strName, CBStatic.cbCalendarType objType)
    {
        string strNW = NewGroup(out OL.MAPIFolder objRoot);
        // The by-path row needs an existing calendar, given as the path of a new mailbox folder.
        strName = strName ?? NewCalendarFolder();
        frmMain frm = Start();
        string strMessage = null;
        try
        {
            // Three dialogs come in order: a name of one space is refused with a message, then the
            // add dialog appears again and gets the real name.
            string strJson = Send(frm, "AddNewCalendar", "",
                Answer("frmAddResource", f => { ((RadioButton)Find(f, strOption)).Checked = true; Find(f, "txtResourceName").Text = " "; Click(f, "OK"); }),
                Answer("MessageBoxForm", f => { strMessage = MessageText(f); Click(f, "OK"); }),
                Answer("frmAddResource", f => { Find(f, "txtResourceName").Text = strName; Click(f, "OK"); }));
            Assert.Equal(CBStatic.objLang.LNGCALENDERNAMECANNOTBEEMPTY, strMessage);
            // The page gets the new key as ResourceName. It must then appear both in the form's
            // LoadSetting answer and in the settings read from disk, with the type the row
            // expects.
            string strKey = (string)Json(strJson)["ResourceName"];
            Assert.Contains(strKey, (Dictionary<string, object>)Json(Send(frm, "LoadSetting", ""))["Calendars"]);
            Assert.Equal(objType, Load(strNW).Calendars[strKey].cbCalendarType);
        }
        finally { Close(frm); }
    }

    [Theory]
    [InlineData(CBStatic.cbCalendarType.CALENDAR)]
    [InlineData(CBStatic.cbCalendarType.PUBLIC)]
    [InlineData(CBStatic.cbCalendarType.SHARE)]
    public void RemoveCalendar_GoneFromTheGroup(CBStatic.cbCalendarType objType)
    {
        string strNW = NewGroup(out OL.MAPIFolder objRoot);
        // The CALENDAR row removes the group's own Room 1. PUBLIC adds and removes room2, and
        // SHARE does the same with a calendar given by a mailbox folder path.
        string strName = objType == CBStatic.cbCalendarType.CALENDAR ? "Room 1" : AddCalendar(strNW, objType, objType == CBStatic.cbCalendarType.SHARE ? NewCalendarFolder() : "room2");
        // a calendar whose name starts with the removed one's stays
        if (objType == CBStatic.cbCalendarType.PUBLIC) AddCalendar(strNW, objType, "room22");
        // Deleted first so that the later read proves the removal wrote it, holding the root
        // folder's EntryID.
        File.Delete(Path.Combine(CBStatic.GetAppFolder(), "CBSettingReload.txt"));
        frmMain frm = Start();
        try { Assert.Equal("", Send(frm, "RemoveCalendar", strName)); }
        finally { Close(frm); }
        Assert.DoesNotContain(strName, Load(strNW).Calendars.Keys);
        // Room 1 stays, except in the row where it was the calendar removed.
        Assert.Equal(objType != CBStatic.cbCalendarType.CALENDAR, Load(strNW).Calendars.ContainsKey("Room 1"));
        if (objType == CBStatic.cbCalendarType.PUBLIC) Assert.Equal(new[] { "Room 1", "room22" }, Load(strNW).Calendars.Keys.OrderBy(k => k));
        Assert.Equal(objRoot.EntryID, File.ReadAllText(Path.Combine(CBStatic.GetAppFolder(), "CBSettingReload.txt")));
    }

    [Theory]
    [InlineData(CBStatic.cbCalendarType.CALENDAR)]
    [InlineData(CBStatic.cbCalendarType.PUBLIC)]
    public void RenameCalendar_NewNameInTheGroup(CBStatic.cbCalendarType objType)
    {
        string strNW = NewGroup(out OL.MAPIFolder objRoot);
        string strName = objType == CBStatic.cbCalendarType.CALENDAR ? "Room 1" : AddCalendar(strNW, objType, "room2");
        // a calendar whose name starts with the renamed one's keeps its name
        if (objType == CBStatic.cbCalendarType.PUBLIC) AddCalendar(strNW, objType, "room22");
        frmMain frm = Start();
        try
        {
            // Invoke blocks until the rename has run on the form's thread. RenameCalendar is
            // called directly, not through a page message.
            frm.Invoke(new Action(() => frm.RenameCalendar(strName, "room9")));
            Assert.Contains("room9", (Dictionary<string, object>)Json(Send(frm, "LoadSetting", ""))["Calendars"]);
        }
        finally { Close(frm); }
        cSettings objSettings = Load(strNW);
        Assert.DoesNotContain(strName, objSettings.Calendars.Keys);
        Assert.Equal(objType, objSettings.Calendars["room9"].cbCalendarType);
        if (objType == CBStatic.cbCalendarType.PUBLIC) Assert.Equal(new[] { "Room 1", "room22", "room9" }, objSettings.Calendars.Keys.OrderBy(k => k));
    }

    [Fact]
    public void BrowseCalendar_GivesThePickedCalendarsPath()
    {
        string strNW = NewGroup(out OL.MAPIFolder objRoot);
        // The Outlook folder behind Room 1, whose EntryID the picker answer uses and whose
        // FolderPath the assertion expects.
        OL.MAPIFolder objRoom = Load(strNW).Calendars["Room 1"].GetOutlookFolder(false);
        frmMain frm = Start();
        try
        {
            Assert.Equal(objRoom.FolderPath, Send(frm, "BrowseCalendar", "", Answer("PickFolderForm", f =>
            {
                TreeView objTree = (TreeView)All(f).First(c => c is TreeView);
                // The picker's tree nodes carry folder EntryIDs in Tag, and Nodes flattens the
                // tree so that a nested node can be selected.
                objTree.SelectedNode = Nodes(objTree.Nodes).First(n => (string)n.Tag == objRoom.EntryID);
                Click(f, "OK");
            })));
        }
        finally { Close(frm); }
    }

    static IEnumerable<TreeNode> Nodes(TreeNodeCollection c) => c.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));

    [Fact]
    public void Database_ProjectCodesMoveToAnAccessDatabase()
    {
        string strNW = NewGroup(out OL.MAPIFolder objRoot);
        frmMain frm = Start();
        try
        {
            // The sharing dialog is answered with the Access option. Afterwards the group holds
            // CBProject.mdb, and its settings read project codes from the database.
            Assert.Equal("", Send(frm, "Database", "", Answer("frmSharingOption", f => { ((RadioButton)Find(f, "rbAccess")).Checked = true; Click(f, "OK"); })));
        }
        finally { Close(frm); }
        Assert.True(File.Exists(Path.Combine(strNW, "CBProject.mdb")));
        Assert.True(Load(strNW).blnProjectCodesFromDB);
    }

    [Fact]
    public void Images_CopiedIntoUploadFiles()
    {
        string strNW = NewGroup(out OL.MAPIFolder objRoot);
        string strImage = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
        // Only the names of the copies are checked afterwards, not their content.
        File.WriteAllBytes(strImage, new byte[] { 137, 80, 78, 71 });
        // The file dialog is answered by typing the path into its empty combo box and pressing
        // Open; the same answer serves all four messages.
        Tuple<string, Action<Form>> objPick = Answer("DialogForm", f => { All(f).OfType<ComboBox>().First(c => c.Text == "").Text = strImage; Click(f, "Open"); });
        frmMain frm = Start();
        try
        {
            // The slash in "Room A/B" becomes (@KFSS@), the same marker ReplaceParameter uses, and
            // the name takes the picked file's .png extension.
            Assert.Equal("Room A(@KFSS@)B.png", Send(frm, "DefineImage", "Room A/B", objPick));
            // Repeated images for one calendar are numbered, _1 then _2, so the second copy does
            // not replace the first.
            Assert.Equal("Room 1_1.png", Send(frm, "CalEditorImage", "Room 1", objPick));
            Assert.Equal("Room 1_2.png", Send(frm, "CalEditorImage", "Room 1", objPick));
            Assert.Equal("Temp_1.png", Send(frm, "TempEditorImage", "", objPick));
        }
        finally { Close(frm); }
        // Exactly these four files are in UploadFiles. Ordinal order puts "Room 1" before "Room A"
        // because '1' sorts before 'A'.
        Assert.Equal(new[] { "Room 1_1.png", "Room 1_2.png", "Room A(@KFSS@)B.png", "Temp_1.png" },
            Directory.GetFiles(Path.Combine(strNW, "CBPages", "UploadFiles")).Select(Path.GetFileName).OrderBy(n => n, StringComparer.Ordinal).ToArray());
    }

    /// <summary>No licence server: the attempt ends in the code's "not able to connect" message and the group stays in trial.</summary>
    [Fact]
    public void PerformRegistration_RefusedWithoutTheLicenceServer()
    {
        string strNW = NewGroup(out OL.MAPIFolder objRoot);
        frmMain frm = Start();
        string strMessage = null;
        try
        {
            // The licence dialog is filled in and Register clicked, then the resulting message box
            // is read and closed; the page message itself returns an empty string.
            Assert.Equal("", Send(frm, "PerformRegistration", "",
                Answer("frmLicense", f => { Find(f, "txtemail").Text = "admin@example.com"; Find(f, "txtkey").Text = "CB-1111-2222-3333-4444-5555"; ((Button)Find(f, "btnRegister")).PerformClick(); }),
                Answer("MessageBoxForm", f => { strMessage = MessageText(f); Click(f, "OK"); })));
        }
        finally { Close(frm); }
        Assert.Contains("not able to connect", strMessage);
        // The failed attempt leaves the group's saved status at Trial.
        Assert.Equal(cCommonFunctions.RegStatus.Trial, Load(strNW).RegistgrationStatus);
    }

    [Fact]
    public void ChangeTitle_AndHelpers()
    {
        NewGroup(out OL.MAPIFolder objRoot);
        frmMain frm = Start();
        try
        {
            // The title is the product name from the static constructor, a space, and the language
            // text for the current page.
            Assert.Equal("Calendar Browser " + CBStatic.objLang.LNGSETTING, frm.Text);
            Send(frm, "ChangeTitle", "Supplier");
            Assert.Equal("Calendar Browser " + CBStatic.objLang.LNGEMAILTOSUPPLIER, frm.Text);
            Send(frm, "ChangeTitle", "Setting");
            Assert.Equal("Calendar Browser " + CBStatic.objLang.LNGSETTING, frm.Text);
            // For example, "." under en-US and "," under de-DE.
            Assert.Equal(System.Globalization.CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator, frm.GetDecimalFormat());
            // Each reserved character becomes a marker: backslash gives (@KBSS@), slash (@KFSS@),
            // colon (@KCNS@) and question mark (@KQMS@). The C# literal here is a\b/c:d? with one
            // backslash.
            Assert.Equal("a(@KBSS@)b(@KFSS@)c(@KCNS@)d(@KQMS@)", frm.ReplaceParameter("a\\b/c:d?"));
        }
        finally { Close(frm); }
    }
}
