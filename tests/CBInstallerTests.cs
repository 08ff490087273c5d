// Tests of the CB installer (001, CalendarBrowserInstaller.exe). Every path of the wizard ends the process with
// Environment.Exit, so the installer runs in a process of its own, as its users run it: a small driver program runs
// the installer's Main there, after the test's Answers (below, in the driver's process) has set up the answers to its
// windows (cAnswers); the test then looks at what the run left: files, settings, registry and the Outlook folder.
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml.Linq;
using CBCommonCodes;
using Microsoft.CSharp;
using Microsoft.Win32;
using taltadex;
using taltadex.Installer;
using Tests;
using Xunit;
using OL = Microsoft.Office.Interop.Outlook;

public class CBInstallerTests
{
    static readonly string strDir = Path.Combine(Path.GetTempPath(), "cbinstaller-" + Guid.NewGuid().ToString("N"));
    static readonly string strBin = Path.GetFullPath(Path.Combine(Path.GetDirectoryName(typeof(CBInstallerTests).Assembly.Location), "..", "..", "bin"));
    static readonly string strDriver = Path.Combine(strDir, "driver", "CBInstallerDriver.exe");

    /// <summary>The driver: args = the installer's exe, then (optional) this test assembly and the run's arguments
    /// for Answers. Without args it stands in for the other-bitness installer and says it was started.</summary>
    const string DriverSource = @"
using System; using System.Linq; using System.Reflection; using System.Windows.Forms;
static class Driver
{
    [STAThread] static void Main(string[] args)
    {
        if (args.Length == 0) { Console.WriteLine(""started "" + Application.ExecutablePath); return; }
        object objAnswers = args.Length > 1 ? Assembly.LoadFrom(args[1]).GetType(""CBInstallerTests"").GetMethod(""Answers"").Invoke(null, args.Skip(2).ToArray()) : null;
        Assembly.LoadFrom(args[0]).EntryPoint.Invoke(null, null);
        GC.KeepAlive(objAnswers);
    }
}";

    static CBInstallerTests()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(strDriver));
        CompilerResults objResults = new CSharpCodeProvider().CompileAssemblyFromSource(new CompilerParameters(
            new[] { "System.dll", "System.Core.dll", "System.Windows.Forms.dll" }, strDriver) { GenerateExecutable = true }, DriverSource);
        Assert.Empty(objResults.Errors);
    }

    public CBInstallerTests()
    {
        Environment.SetEnvironmentVariable("OUTLOOK_STANDIN_STORE", Path.Combine(strDir, "outlook"));
    }

    /// <summary>In the driver's process, before the installer starts: the answers to its windows. strRun "new" (or
    /// "new+example"): a new install into strFolder, first picking the Inbox (refused), then the Outlook folder
    /// strOLFolder; "upgrade": upgrade/repair, picking strOLFolder; "invalid": the folder page given strFolder (with a
    /// character no path may hold), then the relative path in strOLFolder, then Exit.</summary>
    public static IDisposable Answers(string strRun, string strFolder, string strOLFolder)
    {
        cAnswers objAnswers = new cAnswers()
            .On<frmWelcome>(f => cAnswers.Click(f, "cmdNext"))
            .On<taltadex.Installer.frmLicense>(f => { ((CheckBox)cAnswers.Find(f, "chkAccept")).Checked = true; cAnswers.Click(f, "cmdNext"); })
            .On<frmChooseInstallation>(f => { ((RadioButton)cAnswers.Find(f, strRun == "upgrade" ? "optUInstallation" : "optInstallation")).Checked = true; cAnswers.Click(f, "cmdNext"); });
        if (strRun == "upgrade")
            return objAnswers.On<frmUpgrade>(f => cAnswers.Click(f, "cmdNext"))
                .On<OL.PickFolderForm>(f => Pick(f, strOLFolder))
                .On<frmFinishUpgrade>(f => cAnswers.Click(f, "cmdExit"));
        objAnswers.On<frmSelectFolder>(f => { cAnswers.Find(f, "txtFolderPath").Text = strFolder; cAnswers.Click(f, "cmdNext"); });
        if (strRun == "invalid")
            return objAnswers.On("MessageBoxForm", f => { Console.WriteLine("message: " + f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f)); cAnswers.Click(f, "OK"); })
                .On<frmSelectFolder>(f => { cAnswers.Find(f, "txtFolderPath").Text = strOLFolder; cAnswers.Click(f, "cmdNext"); })
                .On<frmSelectFolder>(f => { Console.WriteLine("folder page again: " + cAnswers.Find(f, "txtFolderPath").Text); cAnswers.Click(f, "cmdCancel"); })
                .OnMessageBox("Yes");
        return objAnswers.On<frmStartCopy>(f => cAnswers.Click(f, "cmdNext"))
            .On<frmSettings>(f => cAnswers.Click(f, "cmdNext"))
            .On<OL.PickFolderForm>(f => Pick(f, cCommonFunctions.OutlookApp.GetNamespace("MAPI").GetDefaultFolder(OL.OlDefaultFolders.olFolderInbox).EntryID))
            .OnMessageBox("OK")
            .On<OL.PickFolderForm>(f => Pick(f, strOLFolder))
            .On<frmFinish>(f => { ((CheckBox)cAnswers.Find(f, "chkExampledata")).Checked = strRun == "new+example"; cAnswers.Click(f, "cmdExit"); });
    }

    /// <summary>Picks the folder of this EntryID in the Outlook stand-in's picker.</summary>
    static void Pick(OL.PickFolderForm f, string strEntryID)
    {
        Func<TreeNodeCollection, TreeNode> objFind = null;
        objFind = n => n.Cast<TreeNode>().Select(t => (string)t.Tag == strEntryID ? t : objFind(t.Nodes)).FirstOrDefault(t => t != null);
        f.Tree.SelectedNode = objFind(f.Tree.Nodes);
        cAnswers.Click(f, "OK");
    }

    /// <summary>Runs the installer (strInstaller, default the build of Outlook's bitness, which without a Bitness value is
    /// this process's) through the driver (in strDriverFile, default the driver); returns what it printed if blnOutput
    /// (a program the run starts and leaves running would hold the output open).</summary>
    static string Run(string strRun, string strFolder, string strOLFolder, bool blnOutput = false, string strDriverFile = null, string strInstaller = null)
    {
        strInstaller = Path.Combine(strBin, strInstaller ?? (Environment.Is64BitProcess ? "CalendarBrowserInstaller64.exe" : "CalendarBrowserInstaller.exe"));
        string[] strArgs = strRun == "" ? new[] { strInstaller } : new[] { strInstaller, typeof(CBInstallerTests).Assembly.Location, strRun, strFolder, strOLFolder };
        ProcessStartInfo objInfo = new ProcessStartInfo("mono", string.Join(" ", new[] { strDriverFile ?? strDriver }.Concat(strArgs).Select(s => "\"" + s + "\"")))
            { UseShellExecute = false, RedirectStandardOutput = blnOutput };
        objInfo.EnvironmentVariables["MONO_PATH"] = strBin;  // the programs it starts from the install folder find the stand-ins
        objInfo.EnvironmentVariables["MONO_IOMAP"] = "all";
        using (Process objProcess = Process.Start(objInfo))
        {
            Task<string> objOutput = blnOutput ? objProcess.StandardOutput.ReadToEndAsync() : Task.FromResult("");
            bool blnEnded = objProcess.WaitForExit(180000);
            if (!blnEnded) objProcess.Kill();
            Assert.True(blnEnded && objProcess.ExitCode == 0, "the installer did not end: " + objOutput.Result);
            return objOutput.Result;
        }
    }

    /// <summary>An Outlook mail folder under All Public Folders, as an administrator makes one for CB.</summary>
    static OL.MAPIFolder NewOutlookFolder()
    {
        cCommonFunctions.GetOutlook("", "");
        OL.MAPIFolder objPublic = cCommonFunctions.OutlookApp.GetNamespace("MAPI").GetDefaultFolder(OL.OlDefaultFolders.olPublicFoldersAllPublicFolders);
        return objPublic.Folders.Add("CB " + Guid.NewGuid().ToString("N"), OL.OlDefaultFolders.olFolderInbox);
    }

    /// <summary>The (empty) network folder an administrator made for CB.</summary>
    static string NewFolder()
    {
        return Directory.CreateDirectory(Path.Combine(strDir, Guid.NewGuid().ToString("N"), "CalendarBrowser")).FullName;
    }

    /// <summary>A new install into a new network folder.</summary>
    static string Install(OL.MAPIFolder objFolder, string strRun = "new")
    {
        string strFolder = NewFolder();
        Run(strRun, strFolder, objFolder.EntryID);
        return strFolder;
    }

    /// <summary>A value the installer left in HKCU\Software\taltadex.nu\CalendarBrowser, read from Mono's file of the
    /// key: Mono keeps a key in a process as that process first read it.</summary>
    static string Reg(string strName)
    {
        string strFile = Path.Combine(Environment.GetEnvironmentVariable("HOME"), ".mono", "registry", "CurrentUser", "software", "taltadex.nu", "calendarbrowser", "values.xml");
        return XDocument.Load(strFile).Root.Elements("value").Where(e => (string)e.Attribute("name") == strName).Select(e => e.Value).FirstOrDefault();
    }

    /// <summary>The programs, libraries, pages and scripts in the new folder; the folder's settings file, the
    /// registry values and their script; the Outlook folder's CB view and hidden network path.</summary>
    [Fact]
    public void NewInstall_LeavesProgramsSettingsRegistryAndOutlookFolder()
    {
        OL.MAPIFolder objFolder = NewOutlookFolder();
        string strFolder = Install(objFolder);

        foreach (string strFile in new[] { "CBMonitoring.exe", "CBAdminNET.exe", "CBAdminNET64.exe", "CBArchive.exe", "CBArchive64.exe", "CBCreateExampleData.exe",
            "CBOverviewNET.exe", "CBOverviewNET64.exe", "CBCommonCodes.dll", "taltadex.dll", "Microsoft.SharePoint.Client.dll", "Interop.SHDocVw.dll" })
            Assert.Equal(File.ReadAllBytes(Path.Combine(strBin, strFile)), File.ReadAllBytes(Path.Combine(strFolder, strFile)));
        Assert.Equal(File.ReadAllBytes(Path.Combine(strBin, "Redemption.dll")), File.ReadAllBytes(Path.Combine(strFolder, "SafeTaltadex.dll")));
        foreach (string strFile in new[] { "CBAdminNETLoader.dll", "CBArchiveLoader.dll", "CBOverviewNETLoader.dll", "WYSIWYGEditor.dll", "secman.dll", "CBClientSetup.msi", "ReadMe.txt" })
            Assert.True(File.Exists(Path.Combine(strFolder, strFile)), strFile);
        Assert.StartsWith("CREATE DATABASE [CBSQL]", File.ReadAllText(Path.Combine(strFolder, "CBDB.sql")));
        Assert.StartsWith("CREATE DATABASE [CBProjectSQL]", File.ReadAllText(Path.Combine(strFolder, "CBProjectSQL.sql")));
        Assert.Equal(Directory.GetFiles(Path.Combine(strBin, "CBPages", "Views")).Select(Path.GetFileName).OrderBy(s => s),
            Directory.GetFiles(Path.Combine(strFolder, "CBPages", "Views")).Select(Path.GetFileName).OrderBy(s => s));
        Assert.False(File.Exists(Path.Combine(strFolder, "CBPages.zip")));

        string strOLPath = new cOutlookCode().GetFullOLFolderPath(objFolder);
        Assert.Equal(new[] { objFolder.EntryID, objFolder.StoreID, strOLPath, strFolder },
            File.ReadAllText(Path.Combine(strFolder, "RegistrySettings.txt")).Split(new[] { Environment.NewLine }, StringSplitOptions.None));
        Assert.Contains("Folder EntryID\", \"" + objFolder.EntryID + "\", \"REG_SZ\"", File.ReadAllText(Path.Combine(strFolder, "RegistryScript.vbs")));
        Assert.Equal(new[] { objFolder.EntryID, objFolder.StoreID, strOLPath, strFolder }, new[] { "Folder EntryID", "Folder StoreID", "Folder Path", "NetworkPath" }.Select(Reg));

        cCBFolders objSettings = null;
        OL.MAPIFolder objRoot = null;
        Assert.True(new cXMLSettings().ReadXMLNWSettings(strFolder, ref objSettings, ref objRoot));
        Assert.Equal(new[] { objFolder.EntryID, strFolder }, new[] { objSettings.OlFolderEntryID, objSettings.NetworkPath });
        Assert.Contains(objFolder.Views.Cast<OL.View>(), v => v.Name == cCBOutlookCode.CBViewName);
        Assert.Equal(strFolder, new CCBHiddenFields().GetNWPathFromHiddenField(objFolder));
        Assert.Equal("", objFolder.WebViewURL);
    }

    /// <summary>The install's client tool check runs the monitoring program of the folder, which finds the client
    /// tool there (the current version) and leaves its version in ClientToolVersion.txt; the check takes the file up
    /// and, the client tool being current, starts no client tool setup (which it would try, and log as failed here,
    /// without one).</summary>
    [Fact]
    public void NewInstall_ClientToolCheck_FindsCurrentClientTool()
    {
        string strLog = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "taltadex.com", "Calendar Browser Installer", "Calendar Browser Installer.txt");
        int intLogged = File.Exists(strLog) ? File.ReadAllText(strLog).Length : 0;
        string strFolder = NewFolder();
        File.Copy(Path.Combine(strBin, "CBClientTool.dll"), Path.Combine(strFolder, "CBClientTool.dll"));
        Run("new", strFolder, NewOutlookFolder().EntryID);
        Assert.True(File.Exists(Path.Combine(strFolder, "CBMonitoring.exe")));
        Assert.False(File.Exists(Path.Combine(strFolder, "ClientToolVersion.txt")));
        Assert.DoesNotContain("cClientTool", File.Exists(strLog) ? File.ReadAllText(strLog).Substring(intLogged) : "");
    }

    /// <summary>Processes running this program (a run starts it and leaves it running).</summary>
    static int[] Running(string strExe)
    {
        return Directory.GetDirectories("/proc").Select(Path.GetFileName).Where(s => s.All(char.IsDigit)).Where(s =>
        {
            try { return File.ReadAllText("/proc/" + s + "/cmdline").Split('\0').Contains(strExe); }
            catch (IOException) { return false; }
        }).Select(int.Parse).ToArray();
    }

    /// <summary>With example data asked for on the last page, the installer starts the example data program of
    /// the new folder and ends.</summary>
    [Fact]
    public void NewInstall_WithExampleData_StartsExampleDataProgram()
    {
        string strFolder = Install(NewOutlookFolder(), "new+example");
        int[] intStarted = Running(Path.Combine(strFolder, "CBCreateExampleData.exe"));
        foreach (int intProcess in intStarted) Process.GetProcessById(intProcess).Kill();
        Assert.Single(intStarted);
    }

    /// <summary>Upgrading the install (picking its Outlook folder) moves the files of older versions aside, removes
    /// the old libraries and home page, writes the programs again and the settings files; the upgrade mark is gone.</summary>
    [Fact]
    public void Upgrade_MovesOldFilesAndWritesProgramsAndSettings()
    {
        OL.MAPIFolder objFolder = NewOutlookFolder();
        string strFolder = Install(objFolder);
        foreach (string strFile in new[] { "CBOH.exe", "DevExpress.Data.v8.3.dll", "CALENDARBROWSER7.HTM" })
            File.WriteAllText(Path.Combine(strFolder, strFile), "older version");
        File.Delete(Path.Combine(strFolder, "CBOverviewNET.exe"));
        File.Delete(Path.Combine(strFolder, "RegistrySettings.txt"));

        Run("upgrade", "", objFolder.EntryID);
        Assert.Equal("older version", File.ReadAllText(Path.Combine(strFolder, "OldFiles", "CBOH.exe")));
        Assert.All(new[] { "CBOH.exe", "DevExpress.Data.v8.3.dll", "CALENDARBROWSER7.HTM" }, f => Assert.False(File.Exists(Path.Combine(strFolder, f)), f));
        Assert.Equal(File.ReadAllBytes(Path.Combine(strBin, "CBOverviewNET.exe")), File.ReadAllBytes(Path.Combine(strFolder, "CBOverviewNET.exe")));
        Assert.StartsWith(objFolder.EntryID, File.ReadAllText(Path.Combine(strFolder, "RegistrySettings.txt")));
        Assert.Equal(strFolder, Reg("NetworkPath"));
        Assert.Null(Reg("Upgrading"));
    }

    /// <summary>With Outlook of the other bitness the installer (CalendarBrowserInstaller.exe the 32-bit build,
    /// CalendarBrowserInstaller64.exe the 64-bit one) starts its sibling (in the folder it runs from: here the driver's,
    /// where a copy of the driver stands in for the sibling and says it was started) and ends.</summary>
    [Theory]
    [InlineData("CalendarBrowserInstaller.exe", "x64", "CalendarBrowserInstaller64.exe")]
    [InlineData("CalendarBrowserInstaller64.exe", "x86", "CalendarBrowserInstaller.exe")]
    public void Start_OtherBitnessOutlook_HandsOverToSibling(string strInstaller, string strBitness, string strSibling)
    {
        string strRunFolder = Path.Combine(strDir, Guid.NewGuid().ToString("N"));
        strSibling = Path.Combine(strRunFolder, strSibling);
        Directory.CreateDirectory(strRunFolder);
        File.Copy(strDriver, strSibling);
        File.Copy(strDriver, Path.Combine(strRunFolder, "CBInstallerDriver.exe"));
        RegistryKey objKey = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Office\16.0\Outlook");
        objKey.SetValue("Bitness", strBitness);
        objKey.Flush();  // Mono writes the registry lazily; the installer reads it in its own process
        try
        {
            Assert.Equal("started " + strSibling, Run("", "", "", true, Path.Combine(strRunFolder, "CBInstallerDriver.exe"), strInstaller).Trim());
        }
        finally
        {
            objKey.DeleteValue("Bitness");
            objKey.Flush();
            objKey.Close();
        }
    }

    /// <summary>The folder page refuses a path with a character no path may hold; a relative path (not an existing
    /// folder, nor of the form X:\ or \\server\share) brings the page back with the proposed folder.</summary>
    [Fact]
    public void FolderPage_RefusesInvalidPaths()
    {
        string strOutput = Run("invalid", Path.Combine(strDir, "a|b"), "CalendarBrowser\\New", true);
        Assert.Contains("message: Please enter a valid folder path.", strOutput);
        Assert.Contains("folder page again: " + Path.GetDirectoryName(strDriver) + "\\CalendarBrowser", strOutput);
        Assert.False(Directory.Exists(Path.Combine(strDir, "a|b")));
        Assert.False(Directory.Exists("CalendarBrowser"));
    }
}
