// Tests of the CB archive (002, CBArchive.exe). The program runs as its users start it: from the CB group's
// network folder, where 001 installs it beside the group's settings file, as a process of its own (a completed
// run ends it with Environment.Exit). Its page (CBArchive.html) never loads in Mono's WebBrowser, so a small
// program stands in for the page: it runs CBArchive.exe's Main in its process and makes the page's
// window.external calls on the form Main shows, answers the sharing dialog and the message boxes as a user
// would, and prints what it saw.
using System;
using System.CodeDom.Compiler;
using System.Data;
using System.Data.OleDb;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using CBCommonCodes;
using Microsoft.CSharp;
using Microsoft.Win32;
using taltadex;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;
using OL = Microsoft.Office.Interop.Outlook;

public class CBArchiveTests
{
    static readonly string strBin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(CBArchiveTests).Assembly.Location), "..", "..", "bin"));
    static readonly string strPage = Path.Combine(Path.GetTempPath(), "cbpage-" + Guid.NewGuid().ToString("N") + ".exe");

    /// <summary>The page: args = program, ArchiveOk's parameters ("" = look and cancel), calendars, and the
    /// sharing dialog's answer ("Access" or "SQL|server|database"). Without args it only says it was started.</summary>
    const string PageSource = @"
using System; using System.Collections.Generic; using System.Linq; using System.Reflection; using System.Windows.Forms;
static class Page
{
    static string[] A; static Form objProgram; static DateTime dteCancel = DateTime.MaxValue; static HashSet<Form> objDone = new HashSet<Form>();
    [STAThread] static void Main(string[] args)
    {
        if (args.Length == 0) { Console.WriteLine(""started "" + Application.ExecutablePath); return; }
        A = args;
        Timer t = new Timer { Interval = 200 };
        t.Tick += Tick;
        t.Start();
        Assembly.LoadFrom(args[0]).EntryPoint.Invoke(null, null);
    }
    static object Call(string m, params object[] a) { return objProgram.GetType().GetMethod(m).Invoke(objProgram, a); }
    static Control Find(Control c, string n) { foreach (Control x in c.Controls) { if (x.Name == n || x.Text == n) return x; Control y = Find(x, n); if (y != null) return y; } return null; }
    static void Tick(object s, EventArgs e)
    {
        if (DateTime.Now > dteCancel) { dteCancel = DateTime.MaxValue; Call(""LoadSettings"", ""Cancel""); }
        Form f;
        try { f = Application.OpenForms.Cast<Form>().LastOrDefault(x => x.Visible && !objDone.Contains(x)); }
        catch (InvalidOperationException) { return; } // a message box opened on the archive thread meanwhile
        if (f == null) return;
        Action a = null;
        if (f.GetType().Name == ""MessageBoxForm"")
        {
            Console.WriteLine(""message: "" + f.GetType().GetField(""msgbox_text"", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
            a = () => ((Button)Find(f, ""OK"")).PerformClick();
            dteCancel = DateTime.Now.AddSeconds(5);
        }
        else if (f.GetType().Name == ""frmSharingOption"")
        {
            string[] d = A[3].Split('|');
            Console.WriteLine(""sharing dialog: "" + A[3]);
            a = () =>
            {
                ((RadioButton)Find(f, d[0] == ""Access"" ? ""rbAccess"" : ""rbSQL"")).Checked = true;
                if (d.Length > 1) { Find(f, ""txtSQLSName"").Text = d[1]; Find(f, ""txtSQLdatebasename"").Text = d[2]; }
                ((Button)Find(f, ""btnOk"")).PerformClick();
            };
        }
        else if (f.GetType().Name == ""ExportToDB"")
        {
            objProgram = f;
            string strCalendars = (string)Call(""LoadSettings"", ""LoadSetting"");
            if (strCalendars == """") return;
            Console.WriteLine(""calendars: "" + strCalendars);
            Console.WriteLine(""parameters: "" + Call(""GetParameters""));
            a = () => { if (A[1] == """") Call(""LoadSettings"", ""Cancel""); else Call(""ArchiveOk"", A[1], A[2]); };
        }
        if (a == null) return;
        objDone.Add(f);
        f.BeginInvoke(a);
    }
}";

    static CBArchiveTests()
    {
        cCommonFunctions.ProductName = "Calendar Browser";
        CBStatic.setLangObject();
        Environment.SetEnvironmentVariable("SQLSERVER_STANDIN_DIR", Path.Combine(Path.GetTempPath(), "cbsql-" + Guid.NewGuid().ToString("N")));
        CompilerResults objResults = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters(
            new[] { "System.dll", "System.Core.dll", "System.Drawing.dll", "System.Windows.Forms.dll" }, strPage) { GenerateExecutable = true }, PageSource);
        Assert.Empty(objResults.Errors);
    }

    /// <summary>A CB group as 001 installs it: the root folder under All Public Folders with its view and network
    /// path, the network folder with CBFOLDERSETTINGS.xml, the program and CBDB.sql; the supply Coffee at 2.5 and
    /// the calendar "Room 1" at the hourly rates 100 and 20.</summary>
    static string NewGroup(out OL.MAPIFolder objCalendar)
    {
        string strNW = Path.Combine(Path.GetTempPath(), "cb-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(strNW);
        cCommonFunctions.GetOutlook("", "");
        OL.MAPIFolder objPublic = cCommonFunctions.OutlookApp.GetNamespace("MAPI").GetDefaultFolder(OL.OlDefaultFolders.olPublicFoldersAllPublicFolders);
        OL.MAPIFolder objRoot = objPublic.Folders.Add("CB " + Guid.NewGuid().ToString("N"), OL.OlDefaultFolders.olFolderInbox);
        new cCBOutlookCode().FixOutlookViewandPath(objRoot, strNW);
        new cXMLSettings().SaveSettinginNetworkFolder(strNW, new cCBFolders { OLFolderName = objRoot.Name, NetworkPath = strNW,
            OLFolderPath = objRoot.FolderPath, OlFolderEntryID = objRoot.EntryID, OLFolderStoreID = objRoot.StoreID });
        cSettings objSettings = Load(strNW);
        objSettings.Supply["coffee"] = new cSupplyItem { ItemDescription = "Coffee", Rate = "2.5", Email = "" };
        objSettings.SaveSettings();
        string strFile = cCommonFunctions.GetTempFile();
        Assert.True(CBStatic.CreateMailbox(strFile, CBStatic.cbCalendarType.PublicFolder, "Room 1"));
        new cCalendarProcessor(objSettings).CreateCalendar(strFile);
        objSettings = Load(strNW);
        Assert.True(objSettings.Calendars["Room 1"].SaveResourceDesc("", "100", "20", 10, false, objRoot));
        objCalendar = objSettings.Calendars["Room 1"].GetOutlookFolder(false);
        foreach (string strName in new[] { "CBArchive.exe", "CBArchive64.exe", "CBDB.sql" })
            File.Copy(Path.Combine(strBin, strName), Path.Combine(strNW, strName));
        File.Copy(strPage, Path.Combine(strNW, "CBArchivePage.exe"));
        return strNW;
    }

    static cSettings Load(string strNW)
    {
        OL.MAPIFolder objRoot = null;
        cCBFolders objFolder = null;
        return new cLoadCommonSettings().LoadSettings(strNW, ref objRoot, ref objFolder, false, false, false, false);
    }

    /// <summary>A booking of the project Alpha, with its ordered supplies (lines "item\tnumber").</summary>
    static void Book(OL.MAPIFolder objFolder, string strSubject, DateTime dteStart, int intMinutes, string strOrders)
    {
        OL._AppointmentItem objApp = (OL._AppointmentItem)objFolder.Items.Add(OL.OlItemType.olAppointmentItem);
        objApp.Subject = strSubject;
        objApp.Start = dteStart;
        objApp.Duration = intMinutes;
        objApp.Categories = "Alpha";
        new cOutlookCode().SetOLLongProperty(objApp, "strOrders", strOrders);
        objApp.Save();
    }

    /// <summary>The page's parameters: Excel reports, remove from Outlook, option 1 (from - to) and its dates.</summary>
    static string Window(bool blnExcel, bool blnRemove, DateTime dteFrom, DateTime dteTo)
    {
        return blnExcel + "|" + blnRemove + "|1|" + dteFrom.Year + "|" + dteFrom.Month + "|" + dteFrom.ToString("yyyy-MM-dd") + "|" + dteTo.ToString("yyyy-MM-dd") + "|0";
    }

    /// <summary>Starts CBArchive(64).exe in the network folder through the page (by default the build of Outlook's bitness,
    /// which without a Bitness value is this process's); returns what the page printed.</summary>
    static string Run(string strNW, string strParameters, string strDatabase = "", string strExe = null)
    {
        ProcessStartInfo objInfo = new ProcessStartInfo("mono", string.Join(" ", new[] { Path.Combine(strNW, "CBArchivePage.exe"),
            Path.Combine(strNW, strExe ?? (Environment.Is64BitProcess ? "CBArchive64.exe" : "CBArchive.exe")),
            strParameters, "Room 1", strDatabase }.Select(s => "\"" + s + "\""))) { UseShellExecute = false, RedirectStandardOutput = true };
        objInfo.EnvironmentVariables["MONO_PATH"] = strBin;
        objInfo.EnvironmentVariables["MONO_IOMAP"] = "all";
        using (Process objProcess = Process.Start(objInfo))
        {
            Task<string> objOutput = objProcess.StandardOutput.ReadToEndAsync();
            bool blnEnded = objProcess.WaitForExit(180000);
            if (!blnEnded) objProcess.Kill();
            Assert.True(blnEnded && objProcess.ExitCode == 0, "the program did not end: " + objOutput.Result);
            return objOutput.Result;
        }
    }

    static DataTable Query(string strConnection, string strSQL)
    {
        using (OleDbConnection objConn = new OleDbConnection(strConnection))
        {
            objConn.Open();
            DataTable objTable = new DataTable();
            new OleDbDataAdapter(strSQL, objConn).Fill(objTable);
            return objTable;
        }
    }

    static string[] Rows(DataTable objTable)
    {
        return objTable.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray.Select(Convert.ToString))).ToArray();
    }

    /// <summary>The texts of a column of the data sheet D1 of a report workbook, from row 1 down to the first empty cell.</summary>
    static string[] Column(string strFile, string strColumn)
    {
        Excel.Application objExcel = new Excel.Application();
        try
        {
            Excel.Worksheet objSheet = (Excel.Worksheet)objExcel.Workbooks.Open(strFile).Worksheets["D1"];
            return Enumerable.Range(1, 20).Select(i => Convert.ToString(objSheet.get_Range(strColumn + i).Text)).TakeWhile(s => s != "").ToArray();
        }
        finally
        {
            objExcel.Quit();
        }
    }

    static int Count(OL.MAPIFolder objFolder)
    {
        return objFolder.Items.Cast<object>().Count();
    }

    /// <summary>The first archive run asks for the database (Access in the network folder), writes the
    /// bookings of the window with their orders, deletes them from Outlook and writes both workbooks.</summary>
    [Fact]
    public void Archive_NewAccessDatabase_RemovesFromOutlook_WritesWorkbooks()
    {
        string strNW = NewGroup(out OL.MAPIFolder objCalendar);
        DateTime dteDay = DateTime.Today.AddDays(-20);
        Book(objCalendar, "Board meeting", dteDay.AddHours(9), 90, "Coffee\t4");
        Book(objCalendar, "Training", dteDay.AddDays(1).AddHours(13), 120, "");
        Book(objCalendar, "Later", dteDay.AddDays(5).AddHours(9), 60, "");

        string strOutput = Run(strNW, Window(true, true, dteDay, dteDay.AddDays(2)), "Access");
        Assert.Contains("sharing dialog: Access", strOutput);
        Assert.Contains("Appointments exported to the database:2", strOutput);

        string strConnection = cCommonFunctions.GetAccessConnectionString(Path.Combine(strNW, "CBAppointments.mdb"));
        Assert.Equal(new[] { "Room 1|Board meeting|2|Alpha|150|30|10", "Room 1|Training|2|Alpha|200|40|0" },
            Rows(Query(strConnection, "SELECT strLocation, strSubject, intHours, strProject, curRate, curRate2, curOrdersRate FROM tblAppointments ORDER BY dteStartDate")));
        Assert.Equal(new[] { "Board meeting|Coffee|4|2.5" },
            Rows(Query(strConnection, "SELECT strSubject, strOrderItem, numOrderedItems, tblOrders.curRate FROM tblOrders, tblAppointments WHERE tblOrders.intAppID = tblAppointments.intAppID")));
        Assert.Equal(1, Count(objCalendar));

        Assert.Equal(new[] { CBStatic.objLang.LNGSUBJECT, "Board meeting", "Training" }, Column(Path.Combine(strNW, "CBAppointmentsReports.xlsx"), "C"));
        Assert.Equal(new[] { CBStatic.objLang.LNGITEM, "Coffee" }, Column(Path.Combine(strNW, "CBCostsReports.xlsx"), "B"));
    }

    /// <summary>With SQL Server: the sharing dialog's new database is made by CBDB.sql and kept in
    /// DBConnection.txt; the bookings stay in Outlook. A second run of the window finds the database without asking
    /// and counts the bookings as already archived.</summary>
    [Fact]
    public void Archive_NewSqlServerDatabase_KeepsOutlook_SecondRunFindsDuplicates()
    {
        string strNW = NewGroup(out OL.MAPIFolder objCalendar);
        DateTime dteDay = DateTime.Today.AddDays(-30);
        Book(objCalendar, "Board meeting", dteDay.AddHours(9), 90, "Coffee\t4");
        Book(objCalendar, "Training", dteDay.AddHours(13), 60, "");
        string strServer = "sql" + Guid.NewGuid().ToString("N").Substring(0, 8);

        string strOutput = Run(strNW, Window(false, false, dteDay, dteDay), "SQL|" + strServer + "|CBArchive");
        Assert.Contains(CBStatic.objLang.LNGAPPOINTMENTSEXPORTEDTODB + "2", strOutput);
        string strConnection = File.ReadAllText(Path.Combine(strNW, "DBConnection.txt")).Trim();
        Assert.Equal(cCommonFunctions.BuildSQLConnection(true, strServer, "CBArchive", "", "", true), strConnection);
        string strAppointments = "SELECT strSubject, intHours, curRate, curOrdersRate FROM tblAppointments ORDER BY dteStartDate";
        Assert.Equal(new[] { "Board meeting|2|150|10", "Training|1|100|0" }, Rows(Query(strConnection, strAppointments)));
        Assert.Equal(new[] { "Coffee|4|2.5" }, Rows(Query(strConnection, "SELECT strOrderItem, numOrderedItems, curRate FROM tblOrders")));
        Assert.Equal(2, Count(objCalendar));

        strOutput = Run(strNW, Window(false, true, dteDay, dteDay));
        Assert.DoesNotContain("sharing dialog", strOutput);
        Assert.Contains(CBStatic.objLang.LNGDUPLICATEDBAPPPOINTMENTS + "2", strOutput);
        Assert.Equal(new[] { "Board meeting|2|150|10", "Training|1|100|0" }, Rows(Query(strConnection, strAppointments)));
        Assert.Equal(0, Count(objCalendar));
    }

    /// <summary>With a window without bookings: nothing is archived or removed, and the program stays open.</summary>
    [Fact]
    public void Archive_EmptyWindow_ArchivesNothing()
    {
        string strNW = NewGroup(out OL.MAPIFolder objCalendar);
        DateTime dteDay = DateTime.Today.AddDays(-40);
        Book(objCalendar, "Board meeting", dteDay.AddHours(9), 90, "Coffee\t4");

        string strOutput = Run(strNW, Window(true, true, dteDay.AddDays(1), dteDay.AddDays(3)), "Access");
        Assert.Contains("message: " + CBStatic.objLang.LNGNOAPPOINTMENT, strOutput);
        Assert.Empty(Rows(Query(cCommonFunctions.GetAccessConnectionString(Path.Combine(strNW, "CBAppointments.mdb")), "SELECT * FROM tblAppointments")));
        Assert.Equal(1, Count(objCalendar));
        Assert.False(File.Exists(Path.Combine(strNW, "CBAppointmentsReports.xlsx")));
    }

    /// <summary>The page gets the calendars and the options of the last completed run.</summary>
    [Fact]
    public void Page_GetsCalendarsAndOptionsOfLastRun()
    {
        string strNW = NewGroup(out OL.MAPIFolder objCalendar);
        DateTime dteDay = DateTime.Today.AddDays(-50);
        Book(objCalendar, "Board meeting", dteDay.AddHours(9), 90, "");
        Run(strNW, Window(false, false, dteDay, dteDay.AddDays(1)), "Access");

        string strOutput = Run(strNW, "");
        Assert.Contains("calendars: {\"Room 1\":{", strOutput);
        Assert.Contains("parameters: " + Window(false, false, dteDay, dteDay.AddDays(1)) + "\n", strOutput);
    }

    /// <summary>J8b: a later run refreshes the existing appointments workbook in place with every archived booking.</summary>
    [Fact]
    public void Reports_LaterRunRefreshesExistingWorkbook()
    {
        string strNW = NewGroup(out OL.MAPIFolder objCalendar);
        DateTime dteDay = DateTime.Today.AddDays(-60);
        Book(objCalendar, "Board meeting", dteDay.AddHours(9), 90, "");
        Book(objCalendar, "Training", dteDay.AddDays(7).AddHours(9), 60, "");
        Run(strNW, Window(true, false, dteDay, dteDay), "Access");
        Run(strNW, Window(true, false, dteDay.AddDays(7), dteDay.AddDays(7)));

        Assert.Equal(new[] { "CBAppointmentsReports.xlsx" }, Directory.GetFiles(strNW, "CBAppointmentsReports*").Select(Path.GetFileName).ToArray());
        Assert.Equal(new[] { CBStatic.objLang.LNGSUBJECT, "Board meeting", "Training" }, Column(Path.Combine(strNW, "CBAppointmentsReports.xlsx"), "C"));
    }

    /// <summary>With Outlook of the other bitness the program (CBArchive.exe the 32-bit build, CBArchive64.exe the
    /// 64-bit one) starts its sibling in its folder and ends. The page program stands in for the sibling (which would
    /// wait for its page) and says it was started.</summary>
    [Theory]
    [InlineData("CBArchive.exe", "x64", "CBArchive64.exe")]
    [InlineData("CBArchive64.exe", "x86", "CBArchive.exe")]
    public void Start_OtherBitnessOutlook_HandsOverToSibling(string strExe, string strBitness, string strSibling)
    {
        string strNW = NewGroup(out OL.MAPIFolder objCalendar);
        File.Copy(strPage, Path.Combine(strNW, strSibling), true);
        RegistryKey objKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Office\16.0\Outlook");
        objKey.SetValue("Bitness", strBitness);
        objKey.Flush(); // Mono writes the registry lazily; the program reads it in its own process
        try
        {
            string strOutput = Run(strNW, "", "", strExe);
            Assert.Contains("started " + Path.Combine(strNW, strSibling), strOutput);
            Assert.DoesNotContain("calendars:", strOutput);
        }
        finally
        {
            objKey.DeleteValue("Bitness");
            objKey.Flush();
            objKey.Close();
        }
    }
}
