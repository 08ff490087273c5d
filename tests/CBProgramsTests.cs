// Tests of the CB programs run as their users run them, on a CB group set up as the installer leaves it (an Outlook
// root folder in the Outlook stand-in, CBGLOBALSETTINGS.xml and the network folder's CBFOLDERSETTINGS.xml):
// 005 CBCreateExampleData (its form driven with the page's call; refuses once calendars exist), 006 CBLoadGroups
// (navigation-pane group) and 007 CBMonitoring (client tool version, client tool check, stale upgrade marker).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using CBCommonCodes;
using CBCreateExampleData;
using Microsoft.Win32;
using taltadex;
using Xunit;
using OL = Microsoft.Office.Interop.Outlook;

public class CBProgramsTests
{
    static readonly string strDir = Path.Combine(Path.GetTempPath(), "cbprograms-" + Guid.NewGuid().ToString("N"));
    static readonly string strBin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(CBProgramsTests).Assembly.Location), "..", "..", "bin"));

    // What the page CBExampleData.html passes to GenerateExampleData: JSON.stringify of the settings and of the
    // calendars with their bookings (dates written as \\/Date(ms)\\/).
    const string strSettings = "{\"Supply\":{\"coffee\":{\"ItemDescription\":\"Coffee\",\"Rate\":\"2.50\",\"Email\":\"\"},\"projector\":{\"ItemDescription\":\"Projector\",\"Rate\":\"25.00\",\"Email\":\"\"}},"
        + "\"Projects\":{\"Dic\":{\"sales\":{\"ProjectName\":\"Sales\",\"ProjectColor\":255}}},\"SupplyEmailTemplate\":\"\"}";
    static readonly DateTime dteStart = DateTime.Today.AddDays(1).AddHours(9);
    static readonly string strBookings = "{\"Calendars\":{\"Conf Room A\":{\"ResourceName\":\"Conf Room A\",\"HourlyRate\":50,\"HourlyRateII\":\"0\",\"ResourceDescHTML\":\"<p>Large room</p>\",\"Appointments\":["
        + "{\"Start\":\"\\\\/Date(" + (long)(dteStart.ToUniversalTime() - new DateTime(1970, 1, 1)).TotalMilliseconds + ")\\\\/\",\"Duration\":\"90\",\"Subject\":\"Board meeting\",\"Project\":\"Sales\",\"BookedBy\":\"Anna Berg\",\"Booking\":\"Coffee\\t4\\r\\nProjector\\t1\"}]},"
        + "\"Terrace\":{\"ResourceName\":\"Terrace\",\"HourlyRate\":20,\"HourlyRateII\":\"0\",\"ResourceDescHTML\":\"<p>Roof</p>\",\"Appointments\":[]}}}";

    static CBProgramsTests()
    {
        cCommonFunctions.ProductName = "Calendar Browser";
        CBStatic.setLangObject();
    }

    public CBProgramsTests()
    {
        // this class's own Outlook store: CB groups of other tests are not in it, so the programs see only these
        Environment.SetEnvironmentVariable("OUTLOOK_STANDIN_STORE", Path.Combine(strDir, "outlook"));
    }

    /// <summary>A CB group as the installer sets it up: an Outlook folder under All Public Folders, its view and hidden
    /// network path, CBGLOBALSETTINGS.xml naming it and CBFOLDERSETTINGS.xml in a new network folder (returned).</summary>
    static string NewCBGroup(out OL.MAPIFolder objRoot)
    {
        string strNW = Path.Combine(strDir, Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(strNW);
        cCommonFunctions.GetOutlook("", "");
        OL.MAPIFolder objPublic = cCommonFunctions.OutlookApp.GetNamespace("MAPI").GetDefaultFolder(OL.OlDefaultFolders.olPublicFoldersAllPublicFolders);
        objRoot = objPublic.Folders.Add("CB " + Guid.NewGuid().ToString("N"), OL.OlDefaultFolders.olFolderInbox);
        new cCBOutlookCode().FixOutlookViewandPath(objRoot, strNW);
        new cXMLSettings().SaveXMLSettings(new Dictionary<string, cCBFolders> { { objRoot.EntryID, new cCBFolders { OLFolderName = objRoot.Name,
            NetworkPath = strNW, OLFolderPath = objRoot.FolderPath, OlFolderEntryID = objRoot.EntryID, OLFolderStoreID = objRoot.StoreID } } });
        return strNW;
    }

    static cSettings Load(string strNW)
    {
        OL.MAPIFolder objRoot = null;
        cCBFolders objFolder = null;
        return new cLoadCommonSettings().LoadSettings(strNW, ref objRoot, ref objFolder, false, false, false, true);
    }

    static void Pump(Func<bool> blnDone)
    {
        for (DateTime dteEnd = DateTime.Now.AddMinutes(2); !blnDone() && DateTime.Now < dteEnd; Thread.Sleep(20)) Application.DoEvents();
        Assert.True(blnDone());
    }

    /// <summary>005 as Main starts it; once it has loaded the settings and navigated to its page, the page's call.
    /// Its message boxes are answered; it ends by closing its form. (Its folder here is the test runner's, which holds
    /// no CBFOLDERSETTINGS.xml: it takes the group from CBGLOBALSETTINGS.xml.)</summary>
    static void RunExampleData()
    {
        cCommonFunctions.ErrorStateProperty = 0;  // as in a new process: no error yet
        // as in the program's own thread: its background work (bgExampleData) reports back on the form's thread. Mono's
        // WindowsFormsSynchronizationContext posts through one control for the whole process, made on the thread of the
        // first test that made a form; tests of other classes may run on other threads, where no one pumps its messages,
        // so the control is made anew on this thread
        Control objInvoke = new Control();
        objInvoke.CreateControl();
        typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, objInvoke);
        SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
        frmExampleProgress frm = new frmExampleProgress();
        frm.Show();
        WebBrowser web = (WebBrowser)frm.Controls["webBrowserExample"];
        Pump(() => web.ObjectForScripting == frm);
        frm.GenerateExampleData(strSettings, strBookings);
        Pump(() =>
        {
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList()) f.BeginInvoke(new Action(f.Close));
            return frm.IsDisposed;
        });
        // the program has ended: Outlook quitting later must not end the test run
        ((cOutlookCloseEventHandler)typeof(frmExampleProgress).GetField("ObjOLClose", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(frm)).ExitOnOutlookClose = false;
    }

    static Process Start(string strExe, string strArguments)
    {
        ProcessStartInfo objInfo = new ProcessStartInfo("mono", "\"" + strExe + "\" " + strArguments) { UseShellExecute = false };
        objInfo.EnvironmentVariables["MONO_IOMAP"] = "all";
        objInfo.EnvironmentVariables["MONO_PATH"] = strBin;  // a program copied into the network folder finds its libraries
        return Process.Start(objInfo);
    }

    static int Run(string strExe, string strArguments)
    {
        Process objProcess = Start(strExe, strArguments);
        bool blnEnded = objProcess.WaitForExit(60000);
        if (!blnEnded) objProcess.Kill();
        Assert.True(blnEnded);
        return objProcess.ExitCode;
    }

    [Fact]
    public void ExampleData_PageCallCreatesCalendarsAndBookings()
    {
        string strNW = NewCBGroup(out OL.MAPIFolder objRoot);
        RunExampleData();
        Assert.NotEqual(cCommonFunctions.ErrorState.Error, cCommonFunctions.ErrorStateProperty);  // "Examples created without problems!"

        cSettings objSettings = Load(strNW);
        Assert.Equal(new[] { "Conf Room A", "Terrace" }, objSettings.Calendars.Keys.OrderBy(k => k).ToArray());
        Assert.Equal(300, objSettings.Calendars["Conf Room A"].Seats);
        Assert.Equal("2.50", objSettings.Supply["coffee"].Rate);
        OL.MAPIFolder objFolder = objSettings.Calendars["Conf Room A"].GetOutlookFolder(false);
        Assert.Equal(objRoot.FolderPath + "\\Conf Room A", objFolder.FolderPath);
        Assert.Equal(0, objSettings.Calendars["Terrace"].GetOutlookFolder(false).Items.Count);
        Assert.Equal(1, objFolder.Items.Count);
        OL._AppointmentItem objApp = (OL._AppointmentItem)objFolder.Items.GetFirst();
        Assert.Equal(new object[] { "Board meeting", dteStart, 90, "Sales", false }, new object[] { objApp.Subject, objApp.Start, objApp.Duration, objApp.Categories, objApp.ReminderSet });
        Assert.Equal("Anna Berg", (string)new cOutlookCode().getOutlookItemUserPropety(objApp, "SafeOrganizer", "", OL.OlUserPropertyType.olText));
        cOutlookBooking objBooking = new cOutlookBooking(objSettings);
        objBooking.GetAppData(objApp);
        Assert.Equal(35m, objBooking.Orders.OrderSum);
    }

    [Fact]
    public void ExampleData_RefusesOnceCalendarsExist()
    {
        string strNW = NewCBGroup(out OL.MAPIFolder objRoot);
        RunExampleData();
        // the installer puts the program into the network folder, where it reads the settings
        File.Copy(Path.Combine(strBin, "CBCreateExampleData.exe"), Path.Combine(strNW, "CBCreateExampleData.exe"));
        // it tells that calendars are present (a message box titled "Calendar Browser"), then ends
        Process objProcess;
        int intAnswered = 0, intTries = 0;
        bool blnEnded;
        do
        {
            objProcess = Start(Path.Combine(strNW, "CBCreateExampleData.exe"), "");
            for (DateTime dteEnd = DateTime.Now.AddMinutes(1); !objProcess.WaitForExit(500) && DateTime.Now < dteEnd; ) intAnswered += CloseWindows("Calendar Browser");
            blnEnded = objProcess.HasExited;
            if (!blnEnded) objProcess.Kill();
        }
        // late in a long run, Mono's WinForms now and then ends a program by a native crash (SIGSEGV) before its
        // first window: such a start is tried once more
        while (blnEnded && intAnswered == 0 && objProcess.ExitCode > 128 && ++intTries < 2);
        Assert.True(blnEnded);
        Assert.NotEqual(0, intAnswered);
        Assert.Equal(0, objProcess.ExitCode);
        Assert.Equal(1, Load(strNW).Calendars["Conf Room A"].GetOutlookFolder(false).Items.Count);
    }

    [Fact]
    public void LoadGroups_ShowsTheCalendarsInANavigationGroup()
    {
        NewCBGroup(out OL.MAPIFolder objRoot);
        RunExampleData();
        Assert.Equal(0, Run(Path.Combine(strBin, "CBLoadGroups.exe"), ""));

        OL._CalendarModule objModule = (OL._CalendarModule)cCommonFunctions.OutlookApp.ActiveExplorer().NavigationPane.Modules.GetNavigationModule(OL.OlNavigationModuleType.olModuleCalendar);
        Assert.Equal(new[] { "Conf Room A", "Terrace" },
            objModule.NavigationGroups[objRoot.Name].NavigationFolders.Cast<OL.NavigationFolder>().Select(f => f.Folder.Name).OrderBy(s => s).ToArray());
    }

    /// <summary>The add-in's Version class (CBClientTool.dll beside the program) gives the number; without the
    /// client tool no file is written.</summary>
    [Fact]
    public void Monitoring_WritesClientToolVersion()
    {
        string strDll = Path.Combine(strBin, "CBClientTool.dll"), strFile = Path.Combine(strBin, "ClientToolVersion.txt");
        File.Delete(strFile);
        Assert.Equal(0, Run(Path.Combine(strBin, "CBMonitoring.exe"), "CheckClienttoolVersion"));
        if (File.Exists(strDll))
        {
            dynamic objVersion = Activator.CreateInstance(Assembly.LoadFrom(strDll).GetType("CBClientTool.Version"));
            Assert.Equal(long.Parse(objVersion.GetVersion()).ToString(), File.ReadAllText(strFile));
            File.Delete(strFile);
        }
        else Assert.False(File.Exists(strFile));
    }

    /// <summary>Without an argument it runs the version check (itself, with the argument) and takes up its file.</summary>
    [Fact]
    public void Monitoring_ChecksClientTool()
    {
        string strFile = Path.Combine(strBin, "ClientToolVersion.txt");
        File.WriteAllText(strFile, "900056");
        Assert.Equal(0, Run(Path.Combine(strBin, "CBMonitoring.exe"), ""));
        Assert.False(File.Exists(strFile));
    }

    [Fact]
    public void Monitoring_ClearsStaleUpgradeMarker()
    {
        string strFile = Path.Combine(strBin, "ClientToolVersion.txt");
        File.Delete(strFile);
        using (RegistryKey objKey = Registry.CurrentUser.CreateSubKey("Software\\taltadex.nu\\CalendarBrowser")) objKey.SetValue("Upgrading", "InProgress");
        Assert.Equal(0, Run(Path.Combine(strBin, "CBMonitoring.exe"), "CheckClienttoolVersion"));
        Assert.False(File.Exists(strFile));
        using (RegistryKey objKey = Registry.CurrentUser.OpenSubKey("Software\\taltadex.nu\\CalendarBrowser")) Assert.Null(objKey.GetValue("Upgrading"));
    }

    // A program started as a process shows its messages in windows of the test's X display: a window named
    // strTitle is asked to close (WM_DELETE_WINDOW, as a window manager's close button does).
    [DllImport("libX11.so.6")] static extern IntPtr XOpenDisplay(IntPtr ptrName);
    [DllImport("libX11.so.6")] static extern IntPtr XDefaultRootWindow(IntPtr ptrDisplay);
    [DllImport("libX11.so.6")] static extern int XQueryTree(IntPtr ptrDisplay, IntPtr ptrWindow, out IntPtr ptrRoot, out IntPtr ptrParent, out IntPtr ptrChildren, out int intCount);
    [DllImport("libX11.so.6")] static extern int XFetchName(IntPtr ptrDisplay, IntPtr ptrWindow, out string strName);
    [DllImport("libX11.so.6")] static extern IntPtr XInternAtom(IntPtr ptrDisplay, string strName, bool blnOnlyIfExists);
    [DllImport("libX11.so.6")] static extern int XSendEvent(IntPtr ptrDisplay, IntPtr ptrWindow, bool blnPropagate, IntPtr ptrMask, long[] lngEvent);
    [DllImport("libX11.so.6")] static extern int XCloseDisplay(IntPtr ptrDisplay);
    [DllImport("libc")] static extern IntPtr memcpy(long[] lngTo, IntPtr ptrFrom, IntPtr intBytes);  // Marshal here is the stand-in

    static int CloseWindows(string strTitle)
    {
        int intClosed = 0;
        IntPtr ptrDisplay = XOpenDisplay(IntPtr.Zero), ptrRoot, ptrParent, ptrChildren;
        XQueryTree(ptrDisplay, XDefaultRootWindow(ptrDisplay), out ptrRoot, out ptrParent, out ptrChildren, out int intCount);
        long[] lngWindows = new long[intCount];
        memcpy(lngWindows, ptrChildren, (IntPtr)(intCount * 8));
        foreach (long lngWindow in lngWindows)
        {
            IntPtr ptrWindow = (IntPtr)lngWindow;
            if (XFetchName(ptrDisplay, ptrWindow, out string strName) != 0 && strName == strTitle)
            {
                // XClientMessageEvent: type ClientMessage (33), serial, send_event, display, window, WM_PROTOCOLS, format 32, data
                long[] lngEvent = new long[24];
                lngEvent[0] = 33; lngEvent[2] = 1; lngEvent[3] = (long)ptrDisplay; lngEvent[4] = (long)ptrWindow;
                lngEvent[5] = (long)XInternAtom(ptrDisplay, "WM_PROTOCOLS", false); lngEvent[6] = 32;
                lngEvent[7] = (long)XInternAtom(ptrDisplay, "WM_DELETE_WINDOW", false);
                intClosed += XSendEvent(ptrDisplay, ptrWindow, false, IntPtr.Zero, lngEvent);
            }
        }
        XCloseDisplay(ptrDisplay);
        return intClosed;
    }
}
