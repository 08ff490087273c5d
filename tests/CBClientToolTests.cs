// Tests of the CB client add-in (003 CBClientTool) as Outlook joins it: the Add-in Express host example
// (stubs/AddinHost) runs in this process on the add-in with the steps Outlook and the user take (start-up,
// folder switches, ribbon clicks, opening, saving and closing items); the dialogs the add-in shows are
// answered here; the CB group is set up beforehand the way the installer does it, with 004's own code.
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using CBClientTool;
using CBCommonCodes;
using taltadex;
using Xunit;
using OL = Microsoft.Office.Interop.Outlook;

public class CBClientToolTests
{
    static readonly MethodInfo HostMain = Assembly.Load("OutlookAddinHost").GetType("Program").GetMethod("Main", BindingFlags.NonPublic | BindingFlags.Static);
    static readonly DateTime Slot = DateTime.Today.AddHours(DateTime.Now.Hour + 1);
    /// <summary>Dialog answers and timed user actions of the running host, in order.</summary>
    static readonly List<Func<Form, bool>> Pending = new List<Func<Form, bool>>();
    static DateTime HostStart;
    static StringWriter HostOut;

    static CBClientToolTests()
    {
        // a store of its own: the start-up of every host run reads the store, which the other classes fill
        Environment.SetEnvironmentVariable("OUTLOOK_STANDIN_STORE", Path.Combine(Path.GetTempPath(), "cbclienttool-" + Guid.NewGuid().ToString("N")));
        cCommonFunctions.ProductName = "Calendar Browser";
        cCommonFunctions.GetOutlook("", "");
    }

    /// <summary>A CB group as the installer sets it up (004's code, as CBCommonTests): root folder under All Public
    /// Folders with its view and hidden network path, the network folder, the Settings item, public-folder
    /// calendars, and the group in CBGLOBALSETTINGS.xml, where the add-in looks for the user's groups.</summary>
    static cSettings NewGroup(out OL.MAPIFolder objRoot, Action<cSettings> settings = null, params string[] rooms)
    {
        CBStatic.setLangObject();   // the add-in drops it at shut-down
        string strNW = Path.Combine(Path.GetTempPath(), "cbnw-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(strNW);
        foreach (string strFile in new[] { "CBCommonCodes.dll", "CBArchive.exe" })   // the CB programs there, as CBStatic.IsCBNetwokFolder checks
            if (File.Exists(strFile)) File.Copy(strFile, Path.Combine(strNW, strFile)); else File.WriteAllText(Path.Combine(strNW, strFile), "");
        OL.MAPIFolder objPublic = cCommonFunctions.OutlookApp.GetNamespace("MAPI").GetDefaultFolder(OL.OlDefaultFolders.olPublicFoldersAllPublicFolders);
        objRoot = objPublic.Folders.Add("CB " + Guid.NewGuid().ToString("N").Substring(0, 8), OL.OlDefaultFolders.olFolderInbox);
        new cCBOutlookCode().FixOutlookViewandPath(objRoot, strNW);
        cCBFolders objFolder = new cCBFolders { OLFolderName = objRoot.Name, NetworkPath = strNW, OLFolderPath = objRoot.FolderPath, OlFolderEntryID = objRoot.EntryID, OLFolderStoreID = objRoot.StoreID };
        new cXMLSettings().SaveSettinginNetworkFolder(strNW, objFolder);
        cSettings objSettings = Load(strNW);
        objSettings.NoDoubles = true;
        objSettings.ProjectMandatory = true;
        objSettings.ChangeLog = true;
        objSettings.NewItemTemplate = "Agenda:";
        objSettings.Projects.Dic["alpha"] = new cProject { ProjectName = "Alpha", ID = 1 };
        objSettings.Projects.Dic["beta"] = new cProject { ProjectName = "Beta", ID = 2 };
        if (settings != null) settings(objSettings);
        objSettings.SaveSettings();
        foreach (string strRoom in rooms.Length == 0 ? new[] { "Room 1", "Room 2" } : rooms)
        {
            string strFile = cCommonFunctions.GetTempFile();
            CBStatic.CreateMailbox(strFile, CBStatic.cbCalendarType.PublicFolder, strRoom);
            new cCalendarProcessor(objSettings).CreateCalendar(strFile);
        }
        File.Delete(Path.Combine(CBStatic.GetAppFolder(), "CBSettingReload.txt"));
        new cXMLSettings().SaveXMLSettings(new Dictionary<string, cCBFolders> { { objRoot.EntryID, objFolder } });
        return Load(strNW);
    }

    static cSettings Load(string strNW)
    {
        OL.MAPIFolder objRoot = null;
        cCBFolders objFolder = null;
        return new cLoadCommonSettings().LoadSettings(strNW, ref objRoot, ref objFolder, false, false, false, false);
    }

    static OL.MAPIFolder Calendar(cSettings objSettings, string strRoom) { return objSettings.Calendars[strRoom].GetOutlookFolder(false); }

    /// <summary>A booking saved straight into the calendar (made elsewhere, without the add-in).</summary>
    static OL._AppointmentItem Book(OL.MAPIFolder objFolder, DateTime dteStart, int intMinutes, string strProject = "Alpha")
    {
        OL._AppointmentItem objApp = (OL._AppointmentItem)objFolder.Items.Add(OL.OlItemType.olAppointmentItem);
        objApp.Subject = "Meeting";
        objApp.Start = dteStart;
        objApp.Duration = intMinutes;
        objApp.Categories = strProject;
        objApp.Save();
        return objApp;
    }

    static OL._AppointmentItem Item(string strEntryID) { return (OL._AppointmentItem)cCommonFunctions.OutlookApp.Session.GetItemFromID(strEntryID); }

    static dynamic Prop(OL._AppointmentItem objItem, string strName)
    {
        return new cOutlookCode().getOutlookItemUserPropety(objItem, strName, null, OL.OlUserPropertyType.olText);
    }

    /// <summary>Runs the host example on the add-in: start-up (the add-in loads its groups 5 s after the first
    /// explorer activation), then the steps; returns what the host printed.</summary>
    static string Host(params string[] steps)
    {
        StringWriter objOut = HostOut = new StringWriter();
        TextWriter objOldOut = Console.Out, objOldError = Console.Error;
        Timer objTimer = new Timer { Interval = 100 };
        string strError = null;
        objTimer.Tick += (s, e) =>
        {
            if ((DateTime.Now - HostStart).TotalSeconds > 90)   // a dialog nobody answers: close it, fail the test
                foreach (Form objForm in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    strError = strError ?? "unanswered dialog " + objForm.GetType().Name + " " + objForm.Text;
                    objForm.DialogResult = DialogResult.Cancel;
                }
            foreach (Form objForm in Application.OpenForms.Cast<Form>().Where(f => f.Visible).Concat(new Form[] { null }).ToList())
            {
                if (Pending.Count == 0) break;
                Func<Form, bool> objNext = Pending[0];
                try { if (objNext(objForm)) Pending.Remove(objNext); }
                catch (Exception ex) { strError = strError ?? ex.ToString(); Pending.Remove(objNext); }
            }
        };
        Console.SetOut(objOut);
        Console.SetError(objOut);
        HostMain.DeclaringType.GetField("lastError", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);   // as in a new host process
        HostStart = DateTime.Now;
        Messages.Clear();
        Application.DoEvents();   // Mono starts a timer only on a thread that has a message queue (a pump or a control makes it)
        objTimer.Start();
        try
        {
            HostMain.Invoke(null, new object[] { new[] { typeof(AddinModule).Assembly.Location, "--wait", "6000" }.Concat(steps).ToArray() });
        }
        finally
        {
            objTimer.Dispose();
            Console.SetOut(objOldOut);
            Console.SetError(objOldError);
            foreach (Timer objAddinTimer in AddinExpress.MSO.ADXAddinModule.CurrentInstance.GetContainer().Components.OfType<Timer>()) objAddinTimer.Enabled = false;
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
        int intLeft = Pending.Count;
        Pending.Clear();
        Assert.Null(strError);
        Assert.True(intLeft == 0, intLeft + " step(s) left undone; the host printed:\n" + objOut);
        return objOut.ToString();
    }

    /// <summary>Answers the next dialog of type T.</summary>
    static void Answer<T>(Action<T> answer, Func<T, bool> when = null) where T : Form
    {
        Pending.Add(f => { if (!(f is T) || when != null && !when((T)f)) return false; answer((T)f); return true; });
    }

    /// <summary>Texts of the message boxes answered in the last host run.</summary>
    static readonly List<string> Messages = new List<string>();

    /// <summary>Answers the next message box with the button (its text goes to Messages).</summary>
    static void AnswerMessage(DialogResult result)
    {
        Pending.Add(f =>
        {
            if (f == null || f.GetType().Name != "MessageBoxForm") return false;
            Messages.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
            f.DialogResult = result;
            return true;
        });
    }

    /// <summary>An action (of the user or of another program) ms after the host printed the line.</summary>
    static void After(string strHostLine, int ms, Action action)
    {
        DateTime dteSeen = DateTime.MaxValue;
        Pending.Add(f =>
        {
            if (dteSeen == DateTime.MaxValue && HostOut.ToString().Contains("host: " + strHostLine)) dteSeen = DateTime.Now;
            if ((DateTime.Now - dteSeen).TotalMilliseconds < ms) return false;
            Timer objOnce = new Timer { Interval = 1 };   // its own timer: a dialog it shows is answered by the host's
            objOnce.Tick += (s, e) => { objOnce.Dispose(); action(); };
            objOnce.Start();
            return true;
        });
    }

    static T Control<T>(Form objForm, string strName) where T : Control { return (T)objForm.Controls.Find(strName, true).Single(); }

    static string Folder(OL.MAPIFolder objFolder) { return objFolder.FolderPath; }

    /// <summary>At start-up the add-in loads the user's CB group (a trial group), offers its Search and starts the
    /// group's monitoring program (here one of the version the build gives CBMonitoring.exe) from its network folder.</summary>
    [Fact]
    public void Startup_LoadsGroupAndOffersSearch()
    {
        cSettings objSettings = NewGroup(out OL.MAPIFolder objRoot);
        string strExe = NetworkProgram(objSettings, "CBMonitoring.exe", System.Diagnostics.FileVersionInfo.GetVersionInfo(
            Path.Combine(Path.GetDirectoryName(typeof(CBClientToolTests).Assembly.Location), "..", "..", "bin", "CBMonitoring.exe")).ProductVersion);
        Answer<frmSearch>(f => f.Close());
        string strOut = Host("--click", "adxRbnBtnSearch");
        Assert.Contains("host: click adxRbnBtnSearch", strOut);
        Assert.DoesNotContain("error", strOut);
        Assert.Equal(1, Started(strExe));
    }

    /// <summary>Licence in force: an expired group is not loaded, so nothing of it is offered.</summary>
    [Fact]
    public void Startup_ExpiredGroupNotLoaded()
    {
        cSettings objSettings = NewGroup(out OL.MAPIFolder objRoot);
        OL._PostItem objItem = objSettings.GetSettingsItem();
        new cOutlookCode().setOutlookItemUserPrperty(objItem, "RegistrationStatus", "Expired", OL.OlUserPropertyType.olText);
        objItem.Save();
        string strOut = Host("--folder", Folder(Calendar(objSettings, "Room 1")), "--click", "adxRbnBtnDiscription");
        Assert.Contains("adxRbnBtnDiscription: not offered", strOut);
    }

    /// <summary>Add CB group: the folder picked in Outlook's Select Folder dialog becomes one of the user's groups.</summary>
    [Fact]
    public void AddGroup_PickedFolderRegistered()
    {
        NewGroup(out OL.MAPIFolder objRoot);
        string strXml = Path.Combine(CBStatic.GetAppFolder(), "CBGLOBALSETTINGS.xml");
        File.Delete(strXml);
        Answer<OL.PickFolderForm>(f =>
        {
            f.Tree.SelectedNode = Nodes(f.Tree.Nodes).Single(n => (string)n.Tag == objRoot.EntryID);
            f.DialogResult = DialogResult.OK;
        });
        AnswerMessage(DialogResult.OK);
        string strFinished = CBStatic.objLang.LNGCBADDFINISHED.Replace("[PRODUCT]", "Calendar Browser");
        Host("--click", "adxRbnBtnAddCbGrp");
        Assert.Equal(new[] { strFinished }, Messages);
        Assert.Contains(objRoot.EntryID, File.ReadAllText(strXml));
    }

    static IEnumerable<TreeNode> Nodes(TreeNodeCollection nodes)
    {
        return nodes.Cast<TreeNode>().SelectMany(n => new[] { n }.Concat(Nodes(n.Nodes)));
    }

    /// <summary>The CB buttons follow the current folder: Description in a CB calendar, not in the Inbox.</summary>
    [Fact]
    public void FolderSwitch_FollowsCurrentFolder()
    {
        cSettings objSettings = NewGroup(out OL.MAPIFolder objRoot);
        Answer<frmDescription>(f => f.Close());
        string strOut = Host("--folder", Folder(Calendar(objSettings, "Room 1")), "--wait", "800", "--click", "adxRbnBtnDiscription",
            "--folder", Folder(cCommonFunctions.OutlookApp.Session.GetDefaultFolder(OL.OlDefaultFolders.olFolderInbox)), "--wait", "800", "--click", "adxRbnBtnDiscription");
        Assert.Contains("host: click adxRbnBtnDiscription", strOut);
        Assert.Contains("adxRbnBtnDiscription: not offered", strOut);
    }

    /// <summary>A settings change saved by another CB program (009 saves and leaves CBSettingReload.txt) is
    /// reloaded: Manage, switched off, is no longer offered.</summary>
    [Fact]
    public void SettingsCallback_ReloadsGroup()
    {
        cSettings objSettings = NewGroup(out OL.MAPIFolder objRoot);
        string strExe = NetworkProgram(objSettings, Environment.Is64BitProcess ? "CBAdminNET64.exe" : "CBAdminNET.exe");
        After("click adxRbnBtnManage", 200, () =>
        {
            cSettings objOther = Load(objSettings.objCBFolderInfo.NetworkPath);
            objOther.ShowManage = false;
            objOther.SaveSettings();
        });
        string strOut = Host("--folder", Folder(Calendar(objSettings, "Room 1")), "--wait", "800", "--click", "adxRbnBtnManage", "--wait", "2000", "--click", "adxRbnBtnManage");
        Assert.False(File.Exists(Path.Combine(CBStatic.GetAppFolder(), "CBSettingReload.txt")));
        Assert.Contains("adxRbnBtnManage: not offered", strOut);
        Assert.Equal(1, Started(strExe));
    }

    /// <summary>Search lists the calendars free at the chosen time; OK opens a new booking in the one
    /// chosen, with the group's template as its body.</summary>
    [Fact]
    public void Search_BooksFreeCalendar()
    {
        cSettings objSettings = NewGroup(out OL.MAPIFolder objRoot);
        Book(Calendar(objSettings, "Room 1"), Slot, 60);
        string[] strFree = null;
        Answer<frmSearch>(f =>
        {
            Control<DateTimePicker>(f, "dtpStart").Value = Slot;
            Control<DateTimePicker>(f, "dtpEnd").Value = Slot.AddHours(1);
            Control<Button>(f, "btnSearch").PerformClick();
            strFree = Control<ListBox>(f, "lstCalendars").Items.Cast<string>().ToArray();
            Control<Button>(f, "btnOK").PerformClick();
        });
        Host("--folder", Folder(Calendar(objSettings, "Room 1")), "--wait", "800", "--click", "adxRbnBtnSearch", "--click", "cmbCBProjects=Alpha", "--save");
        Assert.Equal(new[] { "Room 2" }, strFree);
        OL._AppointmentItem objNew = Calendar(objSettings, "Room 2").Items.Cast<OL._AppointmentItem>().Single();
        Assert.Equal(new object[] { Slot, Slot.AddHours(1), "Agenda:", "Alpha" }, new object[] { objNew.Start, objNew.End, objNew.Body, objNew.Categories });
    }

    /// <summary>Manage and Overview start the group's programs from its network folder.</summary>
    [Theory]
    [InlineData("adxRbnBtnManage", "CBAdminNET")]
    [InlineData("adxRbnBtnOverview", "CBOverviewNET")]
    public void ManageOverview_StartNetworkPrograms(string strButton, string strProgram)
    {
        cSettings objSettings = NewGroup(out OL.MAPIFolder objRoot);
        string strExe = NetworkProgram(objSettings, strProgram + (Environment.Is64BitProcess ? "64" : "") + ".exe");   // 64-bit name in a 64-bit Outlook
        Host("--folder", Folder(Calendar(objSettings, "Room 1")), "--wait", "800", "--click", strButton);
        Assert.Equal(1, Started(strExe));
    }

    /// <summary>A program of the network folder (of this version) that counts its starts.</summary>
    static string NetworkProgram(cSettings objSettings, string strFile, string strVersion = "0.0.0.0")
    {
        string strExe = Path.Combine(objSettings.objCBFolderInfo.NetworkPath, strFile);
        CompilerResults objResult = new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters { GenerateExecutable = true, OutputAssembly = strExe },
            "[assembly: System.Reflection.AssemblyVersion(\"" + strVersion + "\")] class P { static void Main() { System.IO.File.AppendAllText(System.Reflection.Assembly.GetEntryAssembly().Location + \".started\", \"1\"); } }");
        Assert.Empty(objResult.Errors);
        return strExe;
    }

    static int Started(string strExe)
    {
        System.Threading.Thread.Sleep(3000);
        return File.Exists(strExe + ".started") ? File.ReadAllText(strExe + ".started").Length : 0;
    }

    /// <summary>Description shows the current calendar's description.</summary>
    [Fact]
    public void Description_ShowsCalendarDescription()
    {
        cSettings objSettings = NewGroup(out OL.MAPIFolder objRoot);
        OL._PostItem objDesc = objRoot.Items.Cast<object>().OfType<OL._PostItem>().Single(p => p.Subject == "Room 2");
        new cOutlookCode().SetOLLongProperty(objDesc, "strHTMLDesc", "<p>Projector, 12 seats</p>");
        objDesc.Save();
        string strName = null, strDescription = null;
        Answer<frmDescription>(f => { strName = f.strName; strDescription = f.strDescription; f.Close(); });
        Host("--folder", Folder(Calendar(objSettings, "Room 2")), "--wait", "800", "--click", "adxRbnBtnDiscription");
        Assert.Equal("Room 2", strName);
        Assert.Equal("<p>Projector, 12 seats</p>", strDescription);
    }

    /// <summary>A group whose network folder is missing is pointed at the folder the user browses to.</summary>
    [Fact]
    public void MissingNetworkFolder_PointedAtNewFolder()
    {
        cSettings objSettings = NewGroup(out OL.MAPIFolder objRoot);
        string strNW = objSettings.objCBFolderInfo.NetworkPath, strXml = Path.Combine(CBStatic.GetAppFolder(), "CBGLOBALSETTINGS.xml");
        File.WriteAllText(strXml, File.ReadAllText(strXml).Replace(strNW, strNW + "-moved"));
        Answer<frmBrowse>(f => { Control<TextBox>(f, "txtFolder").Text = strNW; Control<Button>(f, "btnOK").PerformClick(); });
        AnswerMessage(DialogResult.OK);
        Host("--folder", Folder(cCommonFunctions.OutlookApp.Session.GetDefaultFolder(OL.OlDefaultFolders.olFolderInbox)), "--wait", "800",
            "--click", "btnBrowseNetworkExpRibbon_" + objRoot.EntryID);
        Assert.Single(Messages);
        Assert.Contains("<NetworkPath>" + strNW + "</NetworkPath>", File.ReadAllText(strXml));
    }

    /// <summary>Supplies booked on the open appointment (frmBookingInfo's calls, as its page makes
    /// them); saving it mails the supplier once.</summary>
    [Fact]
    public void Supplies_BookedAndSupplierMailed()
    {
        cSettings objSettings = NewGroup(out OL.MAPIFolder objRoot, s =>
        {
            s.KCAutoEmail = true;
            s.SupplyEmailSubject = "Supplies for [SUBJECT] in [RESOURCE]";
            s.SupplyEmailTemplate = "[SUPPLIES]";
            s.Supply["coffee"] = new cSupplyItem { ItemDescription = "Coffee", Rate = "2.5", Email = "supplier@example.com" };
        });
        OL._AppointmentItem objApp = Book(Calendar(objSettings, "Room 1"), Slot, 60);
        string strPage = null;
        Answer<frmBookingInfo>(f =>
        {
            strPage = f.LoadSettings("LoadSetting") + f.GetParameters();
            f.SaveSupply("CC-7", "Vegan", "U-shape", "Coffee\t4\r\n");
        });
        Host("--folder", Folder(Calendar(objSettings, "Room 1")), "--wait", "800", "--inspect", objApp.EntryID, "--click", "adxRbnBtnInspSupply", "--save");
        Assert.Contains("\"ItemDescription\":\"Coffee\"", strPage);
        objApp = Item(objApp.EntryID);
        Assert.Equal("CC-7", (string)Prop(objApp, "CostCenter"));
        Assert.Equal("Coffee\t4\r\n", new cOutlookCode().GetOLLongProperty(objApp, "strOrders"));
        Assert.True((bool)new cOutlookCode().getOutlookItemUserPropety(objApp, "IsSuppyEmailSent", false, OL.OlUserPropertyType.olYesNo));
        OL._MailItem objMail = cCommonFunctions.OutlookApp.Session.GetDefaultFolder(OL.OlDefaultFolders.olFolderSentMail).Items.Cast<object>().OfType<OL._MailItem>()
            .Single(m => m.Subject == "Supplies for Meeting in Room 1");
        Assert.Equal("supplier@example.com", objMail.To);
        Assert.Contains("Coffee", objMail.HTMLBody);
    }

    /// <summary>With 100 projects or more: the project button opens the list; the one picked becomes the project.</summary>
    [Fact]
    public void Project_PickedFromLongList()
    {
        cSettings objSettings = NewGroup(out OL.MAPIFolder objRoot, s =>
        {
            for (int i = 1; i <= 120; i++) s.Projects.Dic["project " + i] = new cProject { ProjectName = "Project " + i, ID = 100 + i };
        });
        OL._AppointmentItem objApp = Book(Calendar(objSettings, "Room 1"), Slot, 60);
        Answer<frmOLMoreItems>(f =>
        {
            ListBox objList = Control<ListBox>(f, "lstItems");
            objList.SelectedIndex = objList.Items.IndexOf("Project 42");
            Control<Button>(f, "btnOK").PerformClick();
        });
        Host("--folder", Folder(Calendar(objSettings, "Room 1")), "--wait", "800", "--inspect", objApp.EntryID, "--click", "ibtnProject", "--save");
        Assert.Equal("Project 42", Item(objApp.EntryID).Categories);
    }

    /// <summary>A booking made without the add-in, opened, given another project in the ribbon and
    /// saved: stamped (organizer, original time, booking id) and its change written to the calendar's change log.</summary>
    [Fact]
    public void Save_StampsBookingAndWritesChangeLog()
    {
        cSettings objSettings = NewGroup(out OL.MAPIFolder objRoot);
        OL._AppointmentItem objApp = Book(Calendar(objSettings, "Room 1"), Slot, 90);
        string strOut = Host("--folder", Folder(Calendar(objSettings, "Room 1")), "--wait", "800", "--inspect", objApp.EntryID, "--click", "cmbCBProjects=Beta", "--save");
        Assert.DoesNotContain("save cancelled", strOut);
        objApp = Item(objApp.EntryID);
        Assert.Equal("Beta", objApp.Categories);
        Assert.Equal(new object[] { cCommonFunctions.CurrentUser, Slot, 90 }, new object[] { (string)Prop(objApp, "SafeOrganizer"), (DateTime)Prop(objApp, "OriginalStartDate"), Convert.ToInt32(Prop(objApp, "OriginalDuration")) });
        Assert.NotEmpty((string)Prop(objApp, "OCID"));
        string strLog = File.ReadAllText(Directory.GetFiles(Path.Combine(objSettings.objCBFolderInfo.NetworkPath, "Change log"), "Room 1_*.log").Single());
        Assert.Contains("Changed properties: Project;", strLog);
    }

    /// <summary>Export to PDF of the open booking writes the PDF where the user saves it, with the booking's
    /// times and its resource line (the user property ResourceName, its label put in by Word).</summary>
    [Fact]
    public void ExportToPdf_WritesFile()
    {
        cSettings objSettings = NewGroup(out OL.MAPIFolder objRoot);
        string strResource = CBStatic.objLang.LNGRESOURCENAME;
        OL._AppointmentItem objApp = Book(Calendar(objSettings, "Room 1"), Slot, 60);
        string strPdf = Path.Combine(Path.GetTempPath(), "booking-" + Guid.NewGuid().ToString("N") + ".pdf");
        Answer<Form>(f =>
        {
            f.Controls.OfType<ComboBox>().Single(c => c.Text == "Meeting.pdf").Text = strPdf;
            f.Controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
        }, f => f.Text == "Save As");
        Answer<taltadex.Forms.frmMessageBox>(f => Control<Button>(f, "btnNo").PerformClick());   // open the PDF now?
        Host("--folder", Folder(Calendar(objSettings, "Room 1")), "--wait", "800", "--inspect", objApp.EntryID, "--click", "adxRibbonBtnPDF");
        string strText = File.ReadAllText(strPdf, System.Text.Encoding.GetEncoding(1252));
        Assert.StartsWith("%PDF", strText);
        Assert.Contains("(Start: " + Slot + ") Tj T*\n(End: " + Slot.AddHours(1) + ")", strText);
        Assert.Contains("(" + strResource + ": Room 1)", strText);
    }

    /// <summary>A double booking is refused on save (Retry keeps it open, unsaved); on close Cancel discards it.</summary>
    [Fact]
    public void Save_DoubleBookingRefused()
    {
        cSettings objSettings = NewGroup(out OL.MAPIFolder objRoot);
        Book(Calendar(objSettings, "Room 1"), Slot, 60);
        OL._AppointmentItem objApp = Book(Calendar(objSettings, "Room 1"), Slot.AddMinutes(30), 60);
        AnswerMessage(DialogResult.Retry);
        AnswerMessage(DialogResult.Cancel);
        string strDouble = CBStatic.objLang.LNGDOUBLEBOOKING;
        string strOut = Host("--folder", Folder(Calendar(objSettings, "Room 1")), "--wait", "800", "--inspect", objApp.EntryID, "--save", "--close");
        Assert.Contains("host: save cancelled", strOut);
        Assert.Equal(new[] { strDouble, strDouble }, Messages);
        Assert.Null(Prop(Item(objApp.EntryID), "OCID"));
    }

    /// <summary>A booking that starts when another ends is no double booking.</summary>
    [Fact]
    public void Save_AdjacentBookingAccepted()
    {
        cSettings objSettings = NewGroup(out OL.MAPIFolder objRoot);
        Book(Calendar(objSettings, "Room 1"), Slot, 60);
        OL._AppointmentItem objApp = Book(Calendar(objSettings, "Room 1"), Slot.AddHours(1), 60);
        string strOut = Host("--folder", Folder(Calendar(objSettings, "Room 1")), "--wait", "800", "--inspect", objApp.EntryID, "--save");
        Assert.DoesNotContain("save cancelled", strOut);
        Assert.Empty(Messages);
        Assert.NotNull(Prop(Item(objApp.EntryID), "OCID"));
    }

    /// <summary>With the project required, a booking without a project of the list is refused on save.</summary>
    [Theory]
    [InlineData("")]
    [InlineData("Gamma")]
    public void Save_ProjectRequired(string strProject)
    {
        cSettings objSettings = NewGroup(out OL.MAPIFolder objRoot);
        OL._AppointmentItem objApp = Book(Calendar(objSettings, "Room 1"), Slot, 60, strProject);
        AnswerMessage(DialogResult.Retry);
        AnswerMessage(DialogResult.Cancel);
        string strRequired = CBStatic.objLang.LNGREQUIREPROJ.Replace("[PROJECT]", objSettings.ProjectCaption);
        string strOut = Host("--folder", Folder(Calendar(objSettings, "Room 1")), "--wait", "800", "--inspect", objApp.EntryID, "--save");
        Assert.Contains("host: save cancelled", strOut);
        Assert.Equal(strRequired, Messages[0]);
    }

    /// <summary>Where recurring bookings are not allowed, a recurring one is refused on save.</summary>
    [Fact]
    public void Save_RecurringRefused()
    {
        cSettings objSettings = NewGroup(out OL.MAPIFolder objRoot, s => s.NoRecurring = true);
        OL._AppointmentItem objApp = Book(Calendar(objSettings, "Room 1"), Slot, 60);
        OL.RecurrencePattern objPattern = objApp.GetRecurrencePattern();
        objPattern.RecurrenceType = OL.OlRecurrenceType.olRecursWeekly;
        objPattern.Occurrences = 3;
        objApp.Save();
        AnswerMessage(DialogResult.Retry);
        AnswerMessage(DialogResult.Cancel);
        string strRecurring = CBStatic.objLang.LNGRECURRINGPREVENTMESSAGE;
        string strOut = Host("--folder", Folder(Calendar(objSettings, "Room 1")), "--wait", "800", "--inspect", objApp.EntryID, "--save");
        Assert.Contains("host: save cancelled", strOut);
        Assert.Equal(strRecurring, Messages[0]);
    }

    /// <summary>An item added to the CB calendar without an inspector (pasted, dragged, another program) is
    /// checked too: a double booking, when the user cancels, is deleted.</summary>
    [Fact]
    public void ItemAdded_DoubleBookingDeleted()
    {
        cSettings objSettings = NewGroup(out OL.MAPIFolder objRoot);
        OL.MAPIFolder objRoom = Calendar(objSettings, "Room 1");
        Book(objRoom, Slot, 60);
        After("ExplorerFolderSwitch", 1000, () => Book(objRoom, Slot.AddMinutes(15), 30));
        AnswerMessage(DialogResult.Cancel);
        string strDouble = CBStatic.objLang.LNGDOUBLEBOOKING;
        Host("--folder", Folder(objRoom), "--wait", "2500");
        Assert.Equal(new[] { strDouble }, Messages);
        Assert.Equal(new[] { Slot }, Calendar(objSettings, "Room 1").Items.Cast<OL._AppointmentItem>().Select(a => a.Start).ToArray());
    }

    /// <summary>A CB booking moved without an inspector onto another booking goes back to its time.</summary>
    [Fact]
    public void ItemChanged_DoubleBookingMovedBack()
    {
        cSettings objSettings = NewGroup(out OL.MAPIFolder objRoot);
        OL.MAPIFolder objRoom = Calendar(objSettings, "Room 1");
        Book(objRoom, Slot, 60);
        OL._AppointmentItem objApp = Book(objRoom, Slot.AddHours(2), 60);
        cOutlookCode objCode = new cOutlookCode();   // as the add-in stamped it when it was booked
        objCode.setOutlookItemUserPrperty(objApp, "OriginalStartDate", objApp.Start, OL.OlUserPropertyType.olDateTime);
        objCode.setOutlookItemUserPrperty(objApp, "OriginalDuration", objApp.Duration, OL.OlUserPropertyType.olNumber);
        objApp.Save();
        After("ExplorerFolderSwitch", 1000, () => { OL._AppointmentItem objMoved = Item(objApp.EntryID); objMoved.Start = Slot.AddMinutes(30); objMoved.Save(); });
        Host("--folder", Folder(objRoom), "--wait", "2500");
        Assert.Equal(Slot.AddHours(2), Item(objApp.EntryID).Start);
    }

    /// <summary>The host and participants pane of a CB booking: what is entered there is saved with it, and
    /// the user becomes one of the group's hosts.</summary>
    [Fact]
    public void HostPane_SavesHostAndParticipants()
    {
        cSettings objSettings = NewGroup(out OL.MAPIFolder objRoot, s => s.ExtraBookingInformation = true);
        OL._AppointmentItem objApp = Book(Calendar(objSettings, "Room 1"), Slot, 60);
        Answer<CBFormHost>(f =>
        {
            foreach (string strName in new[] { "Ann Smith", "ANN SMITH", "Bob Jones" })   // one name twice, in other letters
            {
                Control<TextBox>(f, "txtName").Text = strName;
                Control<TextBox>(f, "txtCompany").Text = "ACME";
                Control<Button>(f, "btnAdd").PerformClick();
            }
            Control<TextBox>(f, "txtNumberParticipants").Text = "12";
        });
        Host("--folder", Folder(Calendar(objSettings, "Room 1")), "--wait", "800", "--inspect", objApp.EntryID, "--wait", "800", "--save");
        objApp = Item(objApp.EntryID);
        Assert.Equal(cCommonFunctions.CurrentUser, (string)Prop(objApp, "CBUPHOST"));
        Assert.Equal(12, Convert.ToInt32(Prop(objApp, "CBUPNumberOfParticipants")));
        string strParticipants = new cOutlookCode().GetOLLongProperty(objApp, "CBUPPARTICIPENTS");
        Assert.Contains("ann smith", strParticipants.ToLower());
        Assert.Contains("Bob Jones", strParticipants);
        CBStatic.setLangObject();
        Assert.Contains(cCommonFunctions.CurrentUser.ToLower(), Load(objSettings.objCBFolderInfo.NetworkPath).Hosts.DicList.Keys);
    }

    /// <summary>The group's settings changed by another user (their Settings item saved) are read again.</summary>
    [Fact]
    public void GroupSettingsChangedElsewhere_ReadAgain()
    {
        cSettings objSettings = NewGroup(out OL.MAPIFolder objRoot);
        After("ExplorerFolderSwitch", 1000, () =>
        {
            OL._PostItem objItem = objSettings.GetSettingsItem();
            cOutlookCode objCode = new cOutlookCode();
            objCode.setOutlookItemUserPrperty(objItem, "blnManage", false, OL.OlUserPropertyType.olYesNo);
            objCode.setOutlookItemUserPrperty(objItem, "SettingsModifiedby", "another user", OL.OlUserPropertyType.olText);
            objItem.Save();
        });
        string strOut = Host("--folder", Folder(Calendar(objSettings, "Room 1")), "--wait", "1500", "--folder", Folder(Calendar(objSettings, "Room 2")), "--wait", "800", "--click", "adxRbnBtnManage");
        Assert.Contains("adxRbnBtnManage: not offered", strOut);
    }

    /// <summary>CBMonitoring reads the client tool's version from CBClientTool.dll (its COM class Version; Mono has
    /// no CreateComInstanceFrom, so the class is created from the file as a managed one).</summary>
    [Fact]
    public void Version_ReadAsCBMonitoringDoes()
    {
        dynamic objVersion = Activator.CreateInstanceFrom(typeof(AddinModule).Assembly.Location, "CBClientTool.Version").Unwrap();
        Assert.Equal(900056, Convert.ToInt64(objVersion.GetVersion()));
    }
}
