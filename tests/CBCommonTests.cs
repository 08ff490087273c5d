// Tests of the CB library (004 CBCommonCodes) through the calls its programs make: the settings of a
// CB root folder in the Outlook stand-in (002/005/009 load them, 009 saves them), a calendar added
// with frmAddResource (009), the double-booking check (003), the licence state the add-in reads (003),
// project codes in an Access database (009), the booking data of an appointment (002/003/005), and the client tool
// check (001/007) removing the old client tool and reading the installed one.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CBCommonCodes;
using taltadex;
using Xunit;
using OL = Microsoft.Office.Interop.Outlook;

public class CBCommonTests
{
    static CBCommonTests()
    {
        cCommonFunctions.ProductName = "Calendar Browser";
        CBStatic.setLangObject();
    }

    /// <summary>A CB root folder as 001 sets it up: an Outlook folder under All Public Folders, its view
    /// and hidden network path, and CBFOLDERSETTINGS.xml in a new network folder (returned).</summary>
    static string NewCBFolder(out OL.MAPIFolder objRoot)
    {
        string strNW = Path.Combine(Path.GetTempPath(), "cb-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(strNW);
        cCommonFunctions.ProductName = "Calendar Browser";
        cCommonFunctions.GetOutlook("", "");
        OL.MAPIFolder objPublic = cCommonFunctions.OutlookApp.GetNamespace("MAPI").GetDefaultFolder(OL.OlDefaultFolders.olPublicFoldersAllPublicFolders);
        objRoot = objPublic.Folders.Add("CB " + Guid.NewGuid().ToString("N"), OL.OlDefaultFolders.olFolderInbox);
        new cCBOutlookCode().FixOutlookViewandPath(objRoot, strNW);
        new cXMLSettings().SaveSettinginNetworkFolder(strNW, new cCBFolders { OLFolderName = objRoot.Name, NetworkPath = strNW,
            OLFolderPath = objRoot.FolderPath, OlFolderEntryID = objRoot.EntryID, OLFolderStoreID = objRoot.StoreID });
        return strNW;
    }

    /// <summary>Loads the settings as 002 does (ExportToDB.cs: no nag, no prompt, not in the add-in).</summary>
    static cSettings Load(string strNW)
    {
        OL.MAPIFolder objRoot = null;
        cCBFolders objFolder = null;
        return new cLoadCommonSettings().LoadSettings(strNW, ref objRoot, ref objFolder, false, false, false, false);
    }

    /// <summary>Adds a public-folder calendar the way frmAddResource's OK does.</summary>
    static void AddCalendar(cSettings objSettings, string strName)
    {
        string strFile = cCommonFunctions.GetTempFile();
        Assert.True(CBStatic.CreateMailbox(strFile, CBStatic.cbCalendarType.PublicFolder, strName));
        new cCalendarProcessor(objSettings).CreateCalendar(strFile);
    }

    static OL._AppointmentItem Book(OL.MAPIFolder objFolder, DateTime dteStart, int intMinutes)
    {
        OL._AppointmentItem objApp = (OL._AppointmentItem)objFolder.Items.Add(OL.OlItemType.olAppointmentItem);
        objApp.Subject = "Meeting";
        objApp.Start = dteStart;
        objApp.Duration = intMinutes;
        objApp.Save();
        return objApp;
    }

    [Fact]
    public void SettingsLoadAndSave_AddCalendar_DoubleBooking()
    {
        string strNW = NewCBFolder(out OL.MAPIFolder objRoot);
        cSettings objSettings = Load(strNW);
        Assert.NotNull(objSettings);
        Assert.Equal(cCommonFunctions.RegStatus.Trial, objSettings.RegistgrationStatus);
        Assert.Empty(objSettings.Calendars);
        objSettings.ShortNoticeDays = 3;
        objSettings.NoDoubles = true;
        objSettings.Supply["coffee"] = new cSupplyItem { ItemDescription = "Coffee", Rate = "2.5", Email = "supplier@example.com" };
        objSettings.SaveSettings();

        // 009: frmAddResource, public folder option (the default), a name, OK
        using (frmAddResource frm = new frmAddResource(objSettings))
        {
            frm.Show();
            Application.DoEvents();
            Assert.Equal("OK", frm.Controls["btnOK"].Text);
            frm.Controls["txtResourceName"].Text = "Room 1";
            ((Button)frm.Controls["btnOK"]).PerformClick();
            Application.DoEvents();
        }

        objSettings = Load(strNW);
        Assert.Equal(3, objSettings.ShortNoticeDays);
        Assert.True(objSettings.NoDoubles);
        Assert.Equal(new[] { "Coffee", "2.5", "supplier@example.com" },
            new[] { objSettings.Supply.Values.Single().ItemDescription, objSettings.Supply.Values.Single().Rate, objSettings.Supply.Values.Single().Email });
        Assert.Equal(new[] { "Room 1" }, objSettings.Calendars.Keys.ToArray());
        // 009 removes and renames a CALENDAR calendar as the root's subfolder of that name
        Assert.Equal(CBStatic.cbCalendarType.CALENDAR, objSettings.Calendars["Room 1"].cbCalendarType);
        OL.MAPIFolder objFolder = objSettings.Calendars["Room 1"].GetOutlookFolder(false);
        Assert.Equal(objRoot.FolderPath + "\\Room 1", objFolder.FolderPath);

        // 003 on save: overlapping bookings are refused, one that starts when the other ends is not
        DateTime dteDay = DateTime.Today.AddDays(10);
        Book(objFolder, dteDay.AddHours(10), 60);
        OL._AppointmentItem objOverlap = Book(objFolder, dteDay.AddHours(10.5), 60);
        OL._AppointmentItem objAfter = Book(objFolder, dteDay.AddHours(11.5), 60);
        cCBOutlookCode objCode = new cCBOutlookCode();
        Assert.Equal(CBStatic.objLang.LNGDOUBLEBOOKING, objCode.FilledOut(objOverlap, objSettings, CBStatic.objLang.LNGDOUBLEBOOKING, CBStatic.objLang.LNGREQUIREPROJ, CBStatic.objLang.LNGRECURRINGPREVENTMESSAGE));
        Assert.Equal("", objCode.FilledOut(objAfter, objSettings, CBStatic.objLang.LNGDOUBLEBOOKING, CBStatic.objLang.LNGREQUIREPROJ, CBStatic.objLang.LNGRECURRINGPREVENTMESSAGE));
    }

    static readonly string strBin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "bin");

    /// <summary>The client tool check of 001 and 007 on a new network folder holding CBMonitoring.exe and the client tool
    /// setup, as the installer leaves it (the programs it starts there find their libraries through MONO_PATH); answer
    /// takes its windows. Returns the folder.</summary>
    static string CheckClientTools(Action<Tests.cAnswers> answer)
    {
        string strNW = Path.Combine(Path.GetTempPath(), "cb-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(strNW);
        File.Copy(Path.Combine(strBin, "CBMonitoring.exe"), Path.Combine(strNW, "CBMonitoring.exe"));
        File.WriteAllText(Path.Combine(strNW, "CBClientSetup.msi"), "");
        Environment.SetEnvironmentVariable("MONO_PATH", strBin);
        try
        {
            using (Tests.cAnswers objAnswers = new Tests.cAnswers())
            {
                answer(objAnswers);
                new cClientTool(strNW, "").CheckClientTools();
            }
        }
        finally { Environment.SetEnvironmentVariable("MONO_PATH", null); }
        return strNW;
    }

    /// <summary>The groups list the add-in and 006 read: a group whose network folder can't be reached now stays
    /// in the list when the list is written again, and is a group again once the folder is back.</summary>
    [Fact]
    public void GroupsList_KeepsGroupWhoseNetworkFolderIsAway()
    {
        System.Collections.Generic.Dictionary<string, cCBFolders> dicFolders = new System.Collections.Generic.Dictionary<string, cCBFolders>(), dicMissing = null;
        string strAway = null;
        foreach (int i in new[] { 0, 1 })
        {
            strAway = NewCBFolder(out OL.MAPIFolder objRoot);
            dicFolders[objRoot.EntryID] = new cCBFolders { OLFolderName = objRoot.Name, NetworkPath = strAway, OLFolderPath = objRoot.FolderPath, OlFolderEntryID = objRoot.EntryID, OLFolderStoreID = objRoot.StoreID };
        }
        string strAwayID = dicFolders.Keys.Last();
        new cXMLSettings().SaveXMLSettings(dicFolders);
        Directory.Move(strAway, strAway + "-away");
        new cXMLSettings().ReadXMLSettings(ref dicFolders, ref dicMissing);
        Assert.Contains(strAwayID, dicMissing.Keys);
        Directory.Move(strAway + "-away", strAway);
        new cXMLSettings().ReadXMLSettings(ref dicFolders, ref dicMissing);
        Assert.Contains(strAwayID, dicFolders.Keys);
    }

    /// <summary>Without the client tool: before its setup runs, the old client tool, found among the installed programs,
    /// is reported and uninstalled by the updater the check writes into the network folder.</summary>
    [Fact]
    public void ClientToolCheck_UninstallsOldClientTool()
    {
        string strOld = @"Software\Microsoft\Windows\CurrentVersion\Uninstall\{C005569F-756A-46E9-A762-8191B2C06CA2}";
        using (Microsoft.Win32.RegistryKey objKey = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(strOld)) objKey.SetValue("DisplayName", "Calendar Browser Client");
        string strNW = CheckClientTools(a => a.OnMessageBox("OK"));
        Assert.True(File.Exists(Path.Combine(strNW, "CBClientToolUpdater.exe")));
        Assert.Null(Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strOld));
    }

    /// <summary>With the client tool installed in the program files folder and none beside CBMonitoring.exe: the current
    /// version starts no setup (which would be logged as failed here); an older one (made here) brings the question
    /// whether to install the new version.</summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void ClientToolCheck_ReadsInstalledClientTool(bool blnOlder)
    {
        string strInstalled = Path.Combine(cCommonFunctions.getProgramFilesx86(), "taltadex.com", "Calendar Browser Client Tool", "CBClientTool.dll");
        Directory.CreateDirectory(Path.GetDirectoryName(strInstalled));
        if (blnOlder)
            Assert.Empty(new Microsoft.CSharp.CSharpCodeProvider().CompileAssemblyFromSource(new System.CodeDom.Compiler.CompilerParameters { OutputAssembly = strInstalled },
                "[assembly: System.Reflection.AssemblyVersion(\"9.0.0.55\")] namespace CBClientTool { public class Version { public string GetVersion() { return \"900055\"; } } }").Errors);
        else File.Copy(Path.Combine(strBin, "CBClientTool.dll"), strInstalled, true);
        string strLog = Tests.TaltadexTests.NewErrorLog();
        try { CheckClientTools(a => { if (blnOlder) a.OnMessageBox("No"); }); }
        finally { File.Delete(strInstalled); }
        Tests.TaltadexTests.AssertNoErrorLogged(strLog);
    }

    /// <summary>A missing phrase stops the language load and leaves every later text null.</summary>
    [Fact]
    public void LanguageTable_HasEveryPhrase()
    {
        CBStatic.setLangObject();
        Assert.Empty(typeof(cLangConstants).GetFields().Where(f => f.FieldType == typeof(string) && string.IsNullOrEmpty((string)f.GetValue(CBStatic.objLang))).Select(f => f.Name));
    }

    /// <summary>003 loads a CB group only when licensed or in trial; GetSettings gives it the calendars
    /// then, and none when the licence has expired.</summary>
    [Theory]
    [InlineData("Register", true, 1)]
    [InlineData("Expire", false, 0)]
    public void Licence_AddinGetsCalendarsOnlyWhenLicensed(string strStatus, bool blnLoadsGroup, int intCalendars)
    {
        string strNW = NewCBFolder(out OL.MAPIFolder objRoot);
        cSettings objSettings = Load(strNW);
        AddCalendar(objSettings, "Room 1");
        OL._PostItem objItem = objSettings.GetSettingsItem();
        new cOutlookCode().setOutlookItemUserPrperty(objItem, "RegistrationStatus", strStatus, OL.OlUserPropertyType.olText);
        objItem.Save();

        // as 003 AddinModule.Groups.cs
        objSettings = new cSettings();
        objSettings.SetRootFolder(objRoot);
        objSettings.objCBFolderInfo = new cCBFolders { NetworkPath = strNW };
        objSettings.GetSettings(false, false, true);
        Assert.Equal(blnLoadsGroup, objSettings.RegistgrationStatus == cCommonFunctions.RegStatus.rsRegistered || objSettings.RegistgrationStatus == cCommonFunctions.RegStatus.rsOwner);
        Assert.Equal(intCalendars, objSettings.Calendars.Count);
    }

    /// <summary>Project codes kept in the Access database of the network folder (009 "Database"):
    /// saved there, read back, and a code removed from the list is removed from the database.</summary>
    [Fact]
    public void ProjectCodes_InAccessDatabase()
    {
        string strNW = NewCBFolder(out OL.MAPIFolder objRoot);
        cSettings objSettings = Load(strNW);
        Assert.True(new cCBCreateDatabase(strNW + "\\CBProject.mdb").CreaeteAccessDatabae());
        objSettings.blnProjectCodesFromDB = true;
        objSettings.Projects.Dic["alpha"] = new cProject { ProjectName = "Alpha", ProjectColor = 255 };
        objSettings.Projects.Dic["beta"] = new cProject { ProjectName = "Beta", ProjectColor = 65280 };
        objSettings.SaveSettings();
        Assert.True(File.Exists(Path.Combine(strNW, "ProjectJson.txt")));

        objSettings = Load(strNW);
        Assert.True(objSettings.blnProjectCodesFromDB);
        Assert.Equal(new[] { "Alpha:255", "Beta:65280" }, objSettings.Projects.Dic.Values.Select(p => p.ProjectName + ":" + p.ProjectColor).ToArray());

        objSettings.Projects.Dic.Remove(objSettings.Projects.Dic.Keys.First(k => objSettings.Projects.Dic[k].ProjectName == "Alpha"));
        objSettings.SaveSettings();
        Assert.Equal(new[] { "Beta" }, Load(strNW).Projects.Dic.Values.Select(p => p.ProjectName).ToArray());
    }

    /// <summary>The booking data of an appointment (archive, supplier e-mail, supplies form): the ordered
    /// supplies priced from the settings' supply list.</summary>
    [Fact]
    public void BookingData_OrdersPricedFromSupplyList()
    {
        string strNW = NewCBFolder(out OL.MAPIFolder objRoot);
        cSettings objSettings = Load(strNW);
        objSettings.Supply["coffee"] = new cSupplyItem { ItemDescription = "Coffee", Rate = "2.5", Email = "" };
        objSettings.SaveSettings();
        AddCalendar(objSettings, "Room 1");
        objSettings = Load(strNW);
        OL._AppointmentItem objApp = Book(objSettings.Calendars["Room 1"].GetOutlookFolder(false), DateTime.Today.AddDays(5).AddHours(9), 90);
        cOutlookCode objCode = new cOutlookCode();
        objCode.setOutlookItemUserPrperty(objApp, "CostCenter", "CC-7", OL.OlUserPropertyType.olText);
        objCode.SetOLLongProperty(objApp, "strOrders", "Coffee\t4");
        objApp.Save();

        cOutlookBooking objBooking = new cOutlookBooking(objSettings);
        objBooking.GetAppData(objApp);
        Assert.Equal("CC-7", objBooking.CostCenter);
        Assert.Equal(1.5m, objBooking.Duration);
        Assert.Equal(10m, objBooking.Orders.OrderSum);
    }
}
