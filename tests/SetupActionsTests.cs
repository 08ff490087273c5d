// Tests of the installer's custom actions (016), run as Windows Installer runs them: a Session with CustomActionData.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Resources;
using Microsoft.Deployment.WindowsInstaller;
using Microsoft.Win32;
using taltadex;
using WixCustomAction;
using Xunit;

namespace Tests
{
    public class SetupActionsTests
    {
        /// <summary>
        /// Root of the per-product settings folders under the roaming application data folder; the
        /// settings tests each create and remove a uniquely named folder inside it.
        /// </summary>
        private static readonly string strAppData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "taltadex.com");
        private static readonly string strDocuments = Environment.GetFolderPath(Environment.SpecialFolder.Personal);

        /// <summary>
        /// Wraps the "key=value;key=value" string in CustomActionData and a Session, calls the
        /// action as the installer would, and fails the test unless it returns Success.
        /// </summary>
        private static void Run(Func<Session, ActionResult> objAction, string strData)
        {
            Assert.Equal(ActionResult.Success, objAction(new Session(new CustomActionData(strData))));
        }

        /// <summary>
        /// The nested Sub folder and its file make the folder non-empty, so a later
        /// Assert.False(Directory.Exists) only passes if the action deletes recursively.
        /// </summary>
        private static string NewFolder(string strParent, string strName)
        {
            string strPath = Path.Combine(strParent, strName);
            Directory.CreateDirectory(Path.Combine(strPath, "Sub"));
            File.WriteAllText(Path.Combine(strPath, "Sub", "note.txt"), "note");
            return strPath;
        }

        /// <summary>
        /// The value is stored in HKLM under the encrypted product name; decrypting it gives the
        /// date text, which Convert.ToDateTime parses.
        /// </summary>
        private static DateTime TrialStart(string strProduct)
        {
            // read as cRegistration reads the trial's first-run date
            cCryptographer objCrypto = new cCryptographer();
            return Convert.ToDateTime(objCrypto.Decrypt(cCommonFunctions.GetValuesFromRegLocalMachin(objCrypto.Encrypt(strProduct), @"SOFTWARE\Microsoft\MSREG")));
        }

        [Fact]
        public void CreateNewMSReg_StartsTrialThatReinstallKeeps()
        {
            string strProduct = TaltadexTests.NewName("Setup");
            Run(CustomActions.CreateNewMSReg, "ProductName=" + strProduct);
            // The start date must have been written within the last minute; a negative difference
            // (a future date) also fails.
            Assert.InRange((DateTime.Now - TrialStart(strProduct)).TotalMinutes, 0, 1);
            // The same run also records a start for the product name with "Upgrade" appended.
            Assert.InRange((DateTime.Now - TrialStart(strProduct + "Upgrade")).TotalMinutes, 0, 1);

            // Back-dates the trial by 20 days, in the sortable "s" format, before the second
            // install run.
            TaltadexTests.SetTrialStart(strProduct, new cCryptographer().Encrypt(DateTime.Now.AddDays(-20).ToString("s")));
            Run(CustomActions.CreateNewMSReg, "ProductName=" + strProduct);
            // Set first so the cRegistration built next works on this test's product.
            cCommonFunctions.ProductName = strProduct;
            cRegistration objRegistration = new cRegistration("");
            Assert.Equal("Trial", objRegistration.GetRegStatus("", "", "", false));
            // Ten days left after 20 elapsed shows the reinstall kept the back-dated start instead
            // of restarting the trial from today.
            Assert.Equal("10", objRegistration.RemainingDays);
        }

        [Fact]
        public void DeleteAppSettingFile_RemovesSettingsFolderAndRegistryKey()
        {
            string strName = TaltadexTests.NewName("App");
            string strFolder = NewFolder(strAppData, strName);
            File.WriteAllText(Path.Combine(strFolder, "Settings.xml"), "<settings/>");
            // A subkey with a value under the product key, so the check at the end needs the whole
            // tree removed.
            Registry.CurrentUser.CreateSubKey(@"SOFTWARE\taltadex.nu\" + strName + @"\Sub").SetValue("Lang", "sv");
            // an empty folder name leaves the other products' settings in taltadex.com alone
            Run(CustomActions.DeleteAppSettingFile, "FolderName=;FileName=Settings.xml;RegistryAppFolderName=" + strName + "Other");
            // The first run also names a different registry folder, so this test's registry key is
            // still there for the second run.
            Assert.True(File.Exists(Path.Combine(strFolder, "Settings.xml")));
            Run(CustomActions.DeleteAppSettingFile, "FolderName=" + strName + ";FileName=Settings.xml;RegistryAppFolderName=" + strName);
            Assert.False(Directory.Exists(strFolder));
            Assert.Null(Registry.CurrentUser.OpenSubKey(@"SOFTWARE\taltadex.nu\" + strName));
        }

        [Fact]
        public void DeleteMyDocumentsFolder_RemovesIt()
        {
            string strFolder = NewFolder(strDocuments, TaltadexTests.NewName("Docs"));
            // an empty folder name leaves the whole Documents folder alone
            Run(CustomActions.DeleteMyDocumentsFolder, "MyDocFolderName=");
            Assert.True(File.Exists(Path.Combine(strFolder, "Sub", "note.txt")));
            Run(CustomActions.DeleteMyDocumentsFolder, "MyDocFolderName=" + Path.GetFileName(strFolder));
            Assert.False(Directory.Exists(strFolder));
        }

        [Fact]
        public void BackupAndRestoreAppSettingFile_KeepCurrentSettings()
        {
            string strName = TaltadexTests.NewName("Upg");
            string strFolder = NewFolder(strAppData, strName), strSettings = Path.Combine(strFolder, "Settings.xml"), strBackup = Path.Combine(strFolder, "Backup_Settings.xml");
            // Shared by backup and restore; OldProductName is compared with the DisplayName of the
            // uninstall entries.
            string strData = "FolderName=" + strName + ";FileName=Settings.xml;OldProductName=Old CB " + strName;
            File.WriteAllText(strSettings, "old");
            // the old product not installed: the folder may not be its own, nothing is copied
            Run(CustomActions.BackupAppSettingFile, strData);
            Assert.False(File.Exists(strBackup));
            // installed, as Windows lists installed programs: its settings are kept aside
            using (RegistryKey objKey = Registry.LocalMachine.CreateSubKey(@"Software\Microsoft\Windows\CurrentVersion\Uninstall\" + strName)) objKey.SetValue("DisplayName", "Old CB " + strName);
            // Now that an uninstall entry carries the matching DisplayName, the backup is a copy
            // named Backup_Settings.xml next to the settings file.
            Run(CustomActions.BackupAppSettingFile, strData);
            Assert.Equal("old", File.ReadAllText(strBackup));

            // present settings stay as they are
            File.WriteAllText(strBackup, "backup");
            // With Settings.xml present, restore neither overwrites it nor removes the backup.
            Run(CustomActions.RestoreAppSettingFile, strData);
            Assert.Equal("old", File.ReadAllText(strSettings));
            Assert.True(File.Exists(strBackup));

            // settings removed by the upgrade come back from the backup, and the user is told
            File.Delete(strSettings);
            // Console output is captured to see the message shown to the user; the finally puts
            // the old writer back even when Run's assertion throws.
            TextWriter objOut = Console.Out;
            StringWriter objMessages = new StringWriter();
            Console.SetOut(objMessages);
            try { Run(CustomActions.RestoreAppSettingFile, strData); }
            finally { Console.SetOut(objOut); }
            Assert.Equal("backup", File.ReadAllText(strSettings));
            // A successful restore uses up the backup, so a later upgrade cannot bring these
            // settings back again.
            Assert.False(File.Exists(strBackup));
            Assert.Contains("Upgrade successfully completed!", objMessages.ToString());
        }

        /// <summary>strAnswer: the user's answer to "remove the database as well?", or "" when there is no database to ask about.</summary>
        [Theory]
        [InlineData("Yes", false, false)]
        [InlineData("No", true, true)]
        [InlineData("", false, false)]
        public void DeleteDataBaseFile_AsksBeforeRemoving(string strAnswer, bool blnDBKept, bool blnFolderKept)
        {
            // "Yes" removes database and folder, "No" keeps both, and "" (no database file at all)
            // removes the folder without any dialog.
            string strFolder = NewFolder(strDocuments, TaltadexTests.NewName("CBData")), strDB = Path.Combine(strFolder, "CB.mdb");
            // Without a database file there is nothing to ask about, so no dialog answer is
            // registered below.
            if (strAnswer != "") File.WriteAllText(strDB, "db");
            cAnswers objAnswers = new cAnswers();
            if (strAnswer != "")
                objAnswers.On<SetupActions.frmDialog>(f => { Assert.Equal("Calendar Browser", f.Text); cAnswers.Click(f, strAnswer); });
            // The registered answers apply only to the action run inside this block.
            using (objAnswers)
                Run(CustomActions.DeleteDataBaseFile, "DBFileName=CB.mdb;MyDocFolderName=" + Path.GetFileName(strFolder) + ";ProductName=Calendar Browser");
            Assert.Equal(blnDBKept, File.Exists(strDB));
            Assert.Equal(blnFolderKept, Directory.Exists(strFolder));
        }

        [Theory]
        [InlineData("11.0.9600.18000", "9.11.9600.18000", 11000)]
        [InlineData(null, "9.10.9200.16384", 9000)]
        [InlineData(null, "6.0.2900.5512", 8000)]     // older than IE7: IE8 mode
        public void AddAppforIEEmulation_SetsModeOfInstalledIE(string strUpdateVersion, string strVersion, int intMode)
        {
            using (RegistryKey objIE = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Internet Explorer"))
            {
                objIE.SetValue("Version", strVersion);
                // throwOnMissingValue false: the value may already be absent from an earlier case.
                if (strUpdateVersion == null) objIE.DeleteValue("svcUpdateVersion", false);
                else objIE.SetValue("svcUpdateVersion", strUpdateVersion);
            }
            // On a 64-bit system the value goes under Wow6432Node, the 32-bit view of HKLM.
            string strKey = Environment.Is64BitOperatingSystem ? @"SOFTWARE\Wow6432Node\Microsoft\Internet Explorer\MAIN\FeatureControl\FEATURE_BROWSER_EMULATION"
                : @"SOFTWARE\Microsoft\Internet Explorer\Main\FeatureControl\FEATURE_BROWSER_EMULATION";
            // Created beforehand so the key exists for the action and OpenSubKey below does not
            // return null.
            Registry.LocalMachine.CreateSubKey(strKey).Close();
            string strApp = TaltadexTests.NewName("App") + ".exe";
            // in a process of its own, as the installer runs a custom action: the action leaves its IE key open, and
            // Mono's registry keeps an open key's values as first read, so a second run in one process sees old ones
            using (Process objHost = Process.Start(new ProcessStartInfo("mono", "SetupHost.exe AddAppforIEEmulation \"Apps=" + strApp + ",RENTERASettings.exe\"")
                { UseShellExecute = false, RedirectStandardOutput = true, WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory }))
                Assert.Equal("AddAppforIEEmulation: Success", objHost.StandardOutput.ReadToEnd().Trim());
            using (RegistryKey objKey = Registry.LocalMachine.OpenSubKey(strKey))
            {
                // The mode must be stored as a DWORD, not as a string.
                Assert.Equal(RegistryValueKind.DWord, objKey.GetValueKind(strApp));
                // GetValue returns a boxed int, which compares equal to intMode.
                Assert.Equal(intMode, objKey.GetValue(strApp));
                // Every name in the comma-separated Apps list gets the same mode.
                Assert.Equal(intMode, objKey.GetValue("RENTERASettings.exe"));
            }
        }

        [Fact]
        public void WriteRegFile_PutsLibraryInPlace()
        {
            string strTarget = Path.Combine(TaltadexTests.strTemp, TaltadexTests.NewName("Program"));
            Directory.CreateDirectory(strTarget);
            Run(CustomActions.WriteRegFile, "RegFile=" + strTarget);
            // The expected bytes come straight from the "prems32" resource embedded in the
            // CustomActions assembly.
            byte[] objExpected = (byte[])new ResourceManager("SetupActions.Properties.Resources", typeof(CustomActions).Assembly).GetObject("prems32");
            Assert.Equal(objExpected, File.ReadAllBytes(Path.Combine(strTarget, "premsing32.dll")));
            // The library is written only to the target folder under the name premsing32.dll, with
            // no prems32.dll left in the application data folder.
            Assert.False(File.Exists(Path.Combine(strAppData, "prems32.dll")));
        }

        /// <summary>The installer goes on whatever an action meets: each one ends in Success, also without its CustomActionData.</summary>
        [Theory]
        [InlineData("CreateNewMSReg")]
        [InlineData("DeleteAppSettingFile")]
        [InlineData("CheckOutlookRunning")]
        [InlineData("DeleteMyDocumentsFolder")]
        [InlineData("BackupAppSettingFile")]
        [InlineData("RestoreAppSettingFile")]
        [InlineData("DeleteDataBaseFile")]
        [InlineData("AddAppforIEEmulation")]
        [InlineData("WriteRegFile")]
        public void EveryAction_SucceedsWithoutItsData(string strAction)
        {
            // Each action is looked up by name and invoked as a static method with an empty data
            // string; an exception thrown inside arrives as a TargetInvocationException and fails
            // the case.
            Run(s => (ActionResult)typeof(CustomActions).GetMethod(strAction).Invoke(null, new object[] { s }), "");
        }
    }
}
