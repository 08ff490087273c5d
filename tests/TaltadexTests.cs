// Tests of taltadex (010): licence status, date and insert formats, error log, Access and SQL Server stores,
// Excel report, Word export, and its forms as the programs open them.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using ClosedXML.Excel;
using Microsoft.Win32;
using taltadex;
using cManageInstallation = taltadex.Installer.cManageInstallation;
using Xunit;
using OL = Microsoft.Office.Interop.Outlook;

namespace Tests
{
    /// <summary>
    /// Tests of taltadex's own code: licence status, formats, error log, Access and SQL Server
    /// commands, the Excel report and the Word and PDF export. Tests that need a store make their
    /// own files under strTemp.
    /// </summary>
    public class TaltadexTests
    {
        /// <summary>Files of the tests, in the home folder (a fresh one per run of .ci/run).</summary>
        internal static readonly string strTemp = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "taltadex-tests-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// Runs once before the first test of the class. It creates strTemp and points the two
        /// environment variables at subfolders of it.
        /// </summary>
        static TaltadexTests()
        {
            Directory.CreateDirectory(strTemp);
            Environment.SetEnvironmentVariable("SQLSERVER_STANDIN_DIR", Path.Combine(strTemp, "sql"));
            Environment.SetEnvironmentVariable("OUTLOOK_STANDIN_STORE", Path.Combine(strTemp, "outlook"));
        }

        /// <summary>Starts a log of its own for the test (errors are always logged), with no error recorded yet as in a
        /// new process, and returns its path.</summary>
        internal static string NewErrorLog()
        {
            // ErrorStateProperty is set back to its default, so that the state checked at the end
            // reflects only this test.
            cCommonFunctions.ErrorStateProperty = default(cCommonFunctions.ErrorState);
            // A random ApplicationName gives each test a log file of its own.
            cCommonFunctions.ApplicationName = NewName("Log");
            // Only the path is built; no file is created. AssertNoErrorLogged treats the file's
            // mere existence as an error being logged.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "taltadex.com", cCommonFunctions.ApplicationName, cCommonFunctions.ApplicationName + ".txt");
        }

        internal static void AssertNoErrorLogged(string strLog)
        {
            // On failure the message carries the log's text, so the logged error shows in the test
            // output.
            Assert.False(File.Exists(strLog), File.Exists(strLog) ? File.ReadAllText(strLog) : "");
        }

        internal static string NewName(string strPrefix)
        {
            // The prefix followed by the first 8 hex digits of a new GUID, so each call gives a
            // different name.
            return strPrefix + Guid.NewGuid().ToString("N").Substring(0, 8);
        }

        /// <summary>Writes the first-run date of a trial where the installer keeps it (HKLM MSREG, encrypted product name).</summary>
        internal static void SetTrialStart(string strProduct, string strValue)
        {
            // The registry view follows the system's bitness, so on a 64-bit system the value goes
            // to the 64-bit view. The value's name is the encrypted product name, and its data is
            // whatever the caller passes.
            using (RegistryKey objKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32)
                .CreateSubKey(@"SOFTWARE\Microsoft\MSREG"))
                objKey.SetValue(new cCryptographer().Encrypt(strProduct), strValue);
        }

        // ---- licence, formats, error log ----

        /// <summary>strStart: "none" (the first check writes the first-run date),
        /// "tampered" (a value that is no encrypted date), or the trial's age in days.</summary>
        [Theory]
        [InlineData("none", false, "Trial", "30")]
        [InlineData("10", false, "Trial", "20")]
        [InlineData("31", false, "Expire", "0")]
        [InlineData("tampered", false, "Expire", "0")]
        [InlineData("200", true, "Register", "")]    // offline: a year counts
        [InlineData("400", true, "Expire", "0")]
        public void Licence_StatusOfTrial(string strStart, bool blnOffline, string strStatus, string strDays)
        {
            // A random product name means that no first-run date exists for it until this test
            // writes one or the check writes one.
            string strProduct = NewName("Trial");
            cCommonFunctions.ProductName = strProduct;
            // Offline mode is set before the check and reset in finally, because it is a static
            // that other tests read.
            cCommonFunctions.IsOfflineMode = blnOffline;
            try
            {
                // "tampered" stores plain text where encrypted text is expected. A number stores
                // that many days back, in the sortable "s" format, encrypted. For example, "10"
                // gives 30 − 10 = 20 days left, and "31" is past the 30 days and expires with "0".
                if (strStart == "tampered")
                    SetTrialStart(strProduct, "not a date");
                else if (strStart != "none")
                    SetTrialStart(strProduct, new cCryptographer().Encrypt(DateTime.Now.AddDays(-int.Parse(strStart)).ToString("s")));
                // cRegistration is created after the registry value is in place, so the check
                // below sees it.
                cRegistration objRegistration = new cRegistration("");
                // The status string returned for the empty arguments must match the case: "Trial",
                // "Expire" or "Register".
                Assert.Equal(strStatus, objRegistration.GetRegStatus("", "", "", false));
                // RemainingDays is a string, and it is empty in the registered case.
                Assert.Equal(strDays, objRegistration.RemainingDays);
                // RegStatusStringtoObject has to turn each of the three status strings into the
                // matching enum value.
                Assert.Equal(strStatus == "Trial" ? cCommonFunctions.RegStatus.Trial : strStatus == "Expire" ? cCommonFunctions.RegStatus.Expired : cCommonFunctions.RegStatus.Registered,
                    cCommonFunctions.RegStatusStringtoObject(strStatus));
            }
            finally { cCommonFunctions.IsOfflineMode = false; }
        }

        [Theory]
        [InlineData("en-US")]
        [InlineData("de-DE")]
        public void DateAndInsertFormats_AreCultureFree(string strCulture)
        {
            // The thread's culture is changed for the test and put back in finally, so later tests
            // run under the culture they started with.
            CultureInfo objOld = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo(strCulture);
            try
            {
                DateTime dt = new DateTime(2024, 12, 31, 23, 59, 7);
                // The output is the same under en-US and de-DE. Access gets #month/day/year# with
                // a 24-hour clock and two-digit seconds, SQL gets a quoted year-first form, and
                // each single quote is doubled for SQL text.
                Assert.Equal("#12/31/2024 23:59:07#", cCommonFunctions.GetAccessDateFormat(dt));
                Assert.Equal("'2024-12-31 23:59:07'", cCommonFunctions.GetSQLDateFormat(dt));
                Assert.Equal("O''Neil''s", cCommonFunctions.GetSafeDBInsertCommand("O'Neil's"));
            }
            finally { Thread.CurrentThread.CurrentCulture = objOld; }
        }

        [Fact]
        public void ErrorLog_FailedQueryIsWritten()
        {
            // The log path is taken before any database work, so the first check sees no file.
            string strLog = NewErrorLog();
            string strDB = NewAccessDatabase(false);
            // Creating the database must log nothing; this rules out any text found later coming
            // from the creation.
            AssertNoErrorLogged(strLog);
            // A query on a missing table returns null instead of throwing.
            Assert.Null(new cDataBaseCommands(cCommonFunctions.GetAccessConnectionString(strDB)).GetDataTable("SELECT * FROM tblNowhere"));
            // The log file must now exist and name both the table and the exception type.
            string strText = File.ReadAllText(strLog);
            Assert.Contains("tblNowhere", strText);
            Assert.Contains("OleDbException", strText);
            // The failure also moves the static error state to Error.
            Assert.Equal(cCommonFunctions.ErrorState.Error, cCommonFunctions.ErrorStateProperty);
        }

        // ---- Access and SQL Server stores ----

        /// <summary>Creates an Access database as 012 does: projects (auto key), settings (text key), tasks (foreign key).</summary>
        private static string NewAccessDatabase(bool blnIs64Bit)
        {
            // Is64Bit chooses the creation path. The Theory below labels false as ADOX (Jet) and
            // true as DAO (ACE). It is a static, and the test that sets it true resets it at its
            // end.
            cCommonFunctions.Is64Bit = blnIs64Bit;
            string strPath = Path.Combine(strTemp, NewName("db") + ".mdb");
            cCreateAccessDataBase objDB = new cCreateAccessDataBase();
            objDB.CreateAccessDataBase(strPath);
            // Keys, columns and foreign keys are given only by name, so each call belongs to the
            // table created most recently. The order of these calls is what builds the schema.
            objDB.CreateTable("tblProjects");
            objDB.CreatePrimaryAutoIncrementKey("ProjectID", "ProjectID", "ProjectIDPrimaryKey");
            objDB.CreateColumn("ProjectName", "ProjectName", cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
            objDB.CreateColumn("StartDate", "StartDate", cCommonFunctions.MSAccessDatabaseType.dbDate, 0, false);
            objDB.CreateColumn("IsDeleted", "IsDeleted", cCommonFunctions.MSAccessDatabaseType.dbBoolean, 0, false);
            objDB.CreateTable("tblSettings");
            // tblSettings gets a text primary key, so inserting the same Key twice is refused, as
            // the test below relies on.
            objDB.CreatePrimaryKeyString("Key", "Key", "KeyPrimaryKey");
            objDB.CreateColumn("Value", "Value", cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
            objDB.CreateTable("tblTasks");
            objDB.CreatePrimaryAutoIncrementKey("ID", "ID", "IDPrimatyKeyTask");
            objDB.CreateColumn("Subject", "Subject", cCommonFunctions.MSAccessDatabaseType.dbText, 255, false);
            objDB.CreateColumn("ProjectID", "ProjectID", cCommonFunctions.MSAccessDatabaseType.dbLong, 0, false);
            objDB.CreateColumn("TaskDescription", "TaskDescription", cCommonFunctions.MSAccessDatabaseType.dbMemo, 0, true);
            objDB.CreateColumn("Sequence", "Sequence", cCommonFunctions.MSAccessDatabaseType.dbDouble, 0, false);
            // Links tblTasks.ProjectID to tblProjects.ProjectID, so a task needs an existing
            // project.
            objDB.CreateForeignKey("ForKeyProject", "tblTasks", "tblProjects", "ProjectID", "ProjectID");
            // Called once every table is defined, before the file is opened through OleDb.
            objDB.DestroyDBObject();
            return strPath;
        }

        [Theory]
        [InlineData(false)]   // ADOX (Jet)
        [InlineData(true)]    // DAO (ACE)
        public void AccessDatabase_CreateInsertReadAlter(bool blnIs64Bit)
        {
            string strLog = NewErrorLog();
            string strDB = NewAccessDatabase(blnIs64Bit);
            cDataBaseCommands objCmd = new cDataBaseCommands(cCommonFunctions.GetAccessConnectionString(strDB));
            // VerifyDataBase returns true when all the listed tables exist and false when one is
            // missing.
            Assert.True(objCmd.VerifyDataBase(new List<string> { "tblProjects", "tblSettings", "tblTasks" }));
            Assert.False(objCmd.VerifyDataBase(new List<string> { "tblMissing" }));

            DateTime dtStart = new DateTime(2024, 3, 5, 8, 30, 0);
            Assert.Equal(0, objCmd.ExecuteCommand("INSERT INTO tblProjects (ProjectName, StartDate, IsDeleted) VALUES ('"
                + cCommonFunctions.GetSafeDBInsertCommand("O'Neil's project") + "', " + cCommonFunctions.GetAccessDateFormat(dtStart) + ", False)"));
            // a new row through the adapter, and its auto number, as 012's cDBOperations adds one
            using (OleDbConnection objCon = new OleDbConnection(cCommonFunctions.GetAccessConnectionString(strDB)))
            {
                OleDbDataAdapter objAdapter;
                // No row has ProjectID 0, because the autonumber starts at 1. So the query returns
                // an empty table with the full schema, plus an adapter whose Update inserts the
                // rows added to it.
                DataTable dtNew = objCmd.GetAddUpdateDataTable("Select * from tblProjects where ProjectID = 0", out objAdapter, objCon);
                DataRow objRow = dtNew.NewRow();
                objRow["ProjectName"] = "Second";
                objRow["StartDate"] = dtStart.AddDays(-10);
                objRow["IsDeleted"] = true;
                dtNew.Rows.Add(objRow);
                objAdapter.Update(dtNew);
                // The INSERT above took ID 1, so the row added through the adapter gets 2.
                // GetNewAutoId reads it over the same open connection.
                Assert.Equal(2, objCmd.GetNewAutoId(objCon));
            }
            // Project 1 exists, so the foreign key allows this task.
            Assert.Equal(0, objCmd.ExecuteCommand("INSERT INTO tblTasks (Subject, ProjectID, Sequence) VALUES ('Task', 1, 1.5)"));

            // The first project started one day after the cut-off and passes. The second started
            // ten days earlier and is filtered out, and it has no task for the join either.
            DataTable dt = objCmd.GetDataTable("SELECT p.ProjectName, p.StartDate, p.IsDeleted, t.Subject FROM tblProjects p INNER JOIN tblTasks t ON p.ProjectID = t.ProjectID WHERE p.StartDate >= "
                + cCommonFunctions.GetAccessDateFormat(dtStart.AddDays(-1)));
            Assert.Single(dt.Rows);
            Assert.Equal("O'Neil's project", dt.Rows[0]["ProjectName"]);
            Assert.Equal(dtStart, dt.Rows[0]["StartDate"]);
            Assert.Equal(false, dt.Rows[0]["IsDeleted"]);

            // a duplicate key is refused with the code the callers treat as "exists already"
            Assert.Equal(0, objCmd.ExecuteCommand("INSERT INTO tblSettings ([Key], [Value]) VALUES ('Lang', 'en')"));
            // The second insert of the same key fails, and ExecuteCommand returns this negative
            // code instead of 0.
            Assert.Equal(-2147217873, objCmd.ExecuteCommand("INSERT INTO tblSettings ([Key], [Value]) VALUES ('Lang', 'sv')"));

            // Each type name is parsed into MSAccessDatabaseType, giving the columns ExtraText,
            // ExtraInteger, ExtraDateTime, ExtraBoolean and ExtraDouble.
            foreach (string strType in new[] { "Text", "Integer", "DateTime", "Boolean", "Double" })
                Assert.True(objCmd.AddNewFields("tblTasks", "Extra" + strType, (cCommonFunctions.MSAccessDatabaseType)Enum.Parse(typeof(cCommonFunctions.MSAccessDatabaseType), strType),
                    cConnectionInfo.DBConnectionType.AccessConnection));
            Assert.Equal(0, objCmd.ExecuteCommand("UPDATE tblTasks SET ExtraText = 'x', ExtraBoolean = True, ExtraDateTime = " + cCommonFunctions.GetAccessDateFormat(dtStart)));
            // One of the added columns is dropped again; the read below must no longer show it.
            Assert.True(objCmd.DeleteColumn("tblTasks", "ExtraInteger", cCommonFunctions.MSAccessDatabaseType.Integer, cConnectionInfo.DBConnectionType.AccessConnection));
            dt = objCmd.GetDataTable("SELECT * FROM tblTasks");
            Assert.Equal("x", dt.Rows[0]["ExtraText"]);
            Assert.Equal(true, dt.Rows[0]["ExtraBoolean"]);
            Assert.Equal(dtStart, dt.Rows[0]["ExtraDateTime"]);
            Assert.False(dt.Columns.Contains("ExtraInteger"));
            // The log is checked here, before the deliberate failure on the next line, which may
            // log an error.
            AssertNoErrorLogged(strLog);
            // Adding a field to a table that does not exist returns false.
            Assert.False(objCmd.AddNewFields("tblNowhere", "X", cCommonFunctions.MSAccessDatabaseType.Text, cConnectionInfo.DBConnectionType.AccessConnection));
            // Is64Bit is static, so it is put back to false for the tests that follow.
            cCommonFunctions.Is64Bit = false;
        }

        [Fact]
        public void SqlServerDatabase_CreateInsertReadAlter()
        {
            string strLog = NewErrorLog();
            string strServer = @"TESTHOST\SQLEXPRESS", strDatabase = NewName("Kanban");
            // With its first argument false, the connection is used to run the creation script.
            // With true, the one on the next line targets the database, which cannot be reached
            // before the script runs.
            cDataBaseCommands objMaster = new cDataBaseCommands(cCommonFunctions.BuildSQLConnection(false, strServer, strDatabase, "sa", "pw", false));
            string strConnection = cCommonFunctions.BuildSQLConnection(true, strServer, strDatabase, "sa", "pw", false);
            // The connection to the database fails at this point, because the database does not
            // exist yet.
            Assert.False(new cDataBaseCommands(strConnection).CheckConnection());
            // a script cut at GO, run on the master connection, as 014 creates its SQL store
            string strScript = "CREATE DATABASE [" + strDatabase + "]\r\nGO\r\nUSE [" + strDatabase + "]\r\nGO\r\n"
                + "CREATE TABLE [dbo].[tblTasks]([ID] [int] IDENTITY(1,1) NOT NULL, [Subject] [nvarchar](255) NULL, [DueDate] [datetime] NULL, [IsDeleted] [bit] NOT NULL,\r\n"
                + " CONSTRAINT [PK_tblTasks] PRIMARY KEY CLUSTERED ([ID] ASC))\r\nGO\r\n";
            // Splitting at "GO" gives the separate batches. The script creates the database,
            // switches to it, and creates the table.
            Assert.True(objMaster.excuteSQLCommands(Regex.Split(strScript, "GO")));

            cDataBaseCommands objCmd = new cDataBaseCommands(strConnection);
            Assert.True(objCmd.CheckConnection());
            DateTime dtDue = new DateTime(2025, 1, 2, 3, 4, 5);
            // N'…' keeps the text Unicode, the apostrophe is doubled, and the bit column gets
            // 'False'.
            Assert.Equal(0, objCmd.ExecuteCommand("INSERT INTO tblTasks (Subject, DueDate, IsDeleted) VALUES (N'" + cCommonFunctions.GetSafeDBInsertCommand("Don't forget")
                + "', " + cCommonFunctions.GetSQLDateFormat(dtDue) + ", 'False')"));
            DataTable dt = objCmd.GetDataTable("SELECT * FROM dbo.tblTasks WHERE DueDate <= " + cCommonFunctions.GetSQLDateFormat(dtDue));
            Assert.Single(dt.Rows);
            Assert.Equal("Don't forget", dt.Rows[0]["Subject"]);
            Assert.Equal(dtDue, dt.Rows[0]["DueDate"]);
            // IDENTITY(1,1) makes the first row's ID 1.
            Assert.Equal(1, Convert.ToInt32(dt.Rows[0]["ID"]));
            Assert.True(objCmd.HasPrimarykey("tblTasks"));

            Assert.True(objCmd.AddNewFields("tblTasks", "Hours", cCommonFunctions.MSAccessDatabaseType.Double, cConnectionInfo.DBConnectionType.SQLConnection));
            Assert.True(objCmd.AddNewFields("tblTasks", "Done", cCommonFunctions.MSAccessDatabaseType.Boolean, cConnectionInfo.DBConnectionType.SQLConnection));
            Assert.True(objCmd.DeleteColumn("tblTasks", "IsDeleted", cCommonFunctions.MSAccessDatabaseType.Boolean, cConnectionInfo.DBConnectionType.SQLConnection));
            dt = objCmd.GetDataTable("SELECT * FROM tblTasks");
            // The row that already existed reads false in the new Boolean column.
            Assert.Equal(false, dt.Rows[0]["Done"]);
            Assert.True(dt.Columns.Contains("Hours"));
            // IsDeleted is gone after DeleteColumn, while the new Hours column is present.
            Assert.False(dt.Columns.Contains("IsDeleted"));
            AssertNoErrorLogged(strLog);
        }

        // ---- Excel report and Word export ----

        [Fact]
        public void ExcelReport_DataSheetHoldsDatabaseRows()
        {
            // Three tasks of one project are written, and the report reads them through a join.
            string strLog = NewErrorLog();
            string strDB = NewAccessDatabase(false);
            cDataBaseCommands objCmd = new cDataBaseCommands(cCommonFunctions.GetAccessConnectionString(strDB));
            objCmd.ExecuteCommand("INSERT INTO tblProjects (ProjectName, StartDate, IsDeleted) VALUES ('Apollo', " + cCommonFunctions.GetAccessDateFormat(DateTime.Today) + ", False)");
            // These are tasks 1 to 3 and fill data rows 2 to 4 of the report.
            foreach (string strSubject in new[] { "Plan", "Build", "Test" })
                objCmd.ExecuteCommand("INSERT INTO tblTasks (Subject, ProjectID, Sequence) VALUES ('" + strSubject + "', 1, 1)");

            // as 014's frmStatistics makes its report: a new workbook the first time, the saved one refreshed after that
            string strFolder = Path.Combine(strTemp, NewName("report"));
            Directory.CreateDirectory(strFolder);
            // The report reads the store through an OLEDB connection of the same Access database.
            cConnectionInfo objInfo = new cConnectionInfo { ConnectionType = cConnectionInfo.DBConnectionType.OLEDB, StrConnectionDBPath = cCommonFunctions.GetAccessConnectionString(strDB) };
            // The aliases become the header cells of the data sheet that are checked below.
            string strQuery = " Select [tblTasks.ID] as [Task ID], [tblProjects.ProjectName] as [Project], [tblTasks.Subject] as [Subject], [tblProjects.StartDate] as [Start]"
                + " from tblTasks inner join tblProjects on tblTasks.ProjectID = tblProjects.ProjectID order by tblTasks.ID";
            // Run 1 builds the workbook and its pivot table and saves it. Run 2 only refreshes,
            // after a fourth task was added at the end of run 1.
            for (int intRun = 1; intRun <= 2; intRun++)
            {
                cExcelReportWithNewDesign objReport = new cExcelReportWithNewDesign("Home", "Reports", strFolder, "Reports.xlsx", objInfo, cCommonFunctions.OutlookVersion.Outlook2016, new Bitmap(50, 50));
                Assert.True(objReport.CreateWorkBook(new[] { "F4" }, new[] { "'T1'!A1" }, new[] { "Tasks per project" }, "no Excel"));
                // The range "D:D" gives column D, the Start column, a date format.
                Assert.True(objReport.createExcelReport("Table", "A1", objInfo.StrConnectionDBPath, strQuery, new List<cExcelDate> { new cExcelDate { ColumnRange = "D:D", FullDateFormat = false } }));
                // The pivot table, its fields, the chart and the sheet clean-up are set up only on
                // the first run. The second run relies on the saved workbook.
                if (intRun == 1)
                {
                    objReport.getPivotTable("Table", "Tasks per project", "T1");
                    objReport.PivotTableRowField("Project");
                    objReport.PivotTableRowField("Subject");
                    objReport.PivotTableDataField("Task ID");
                    objReport.DataFieldCaption("Count of tasks");
                    objReport.DataFieldCountFunction();
                    objReport.ShowDetail("Project");
                    objReport.PivotChart("T1", "G1");
                    objReport.RemoveUnwantedSheet(4);
                    objReport.SavePivotTable();
                }
                else
                    objReport.RefreshPivotTables();
                objReport.ReportVisibility(true);

                // The saved file is opened with ClosedXML, apart from the code under test, to
                // check what it actually wrote.
                using (XLWorkbook objBook = new XLWorkbook(Path.Combine(strFolder, "Reports.xlsx")))
                {
                    IXLWorksheet objData = objBook.Worksheet("D1");
                    Assert.Equal(new[] { "Task ID", "Project", "Subject", "Start" }, Enumerable.Range(1, 4).Select(c => objData.Cell(1, c).GetString()));
                    // Rows 2 to 5 are checked: in run 1 row 5 is empty, and in run 2 it holds the
                    // task added at the end of run 1.
                    Assert.Equal(intRun == 1 ? new[] { "Plan", "Build", "Test", "" } : new[] { "Plan", "Build", "Test", "Ship" }, Enumerable.Range(2, 4).Select(r => objData.Cell(r, 3).GetString()));
                    // Row 4 is the third task, and its project name comes through the join.
                    Assert.Equal("Apollo", objData.Cell(4, 2).GetString());
                    Assert.Equal(DateTime.Today, objData.Cell(2, 4).GetDateTime());
                    Assert.Equal("Reports", objBook.Worksheet("Home").Cell("E2").GetString());
                    Assert.Equal("Tasks per project", objBook.Worksheet("T1").Cell(2, 1).GetString());
                }
                // Inserted after the checks, so the second run has to pick it up by refreshing.
                objCmd.ExecuteCommand("INSERT INTO tblTasks (Subject, ProjectID, Sequence) VALUES ('Ship', 1, 1)");
            }
            AssertNoErrorLogged(strLog);
        }

        [Fact]
        public void WordExport_AppointmentToDocAndPdf()
        {
            // The log path is taken before the export starts, so any error logged during the
            // export shows up in the final check.
            string strLog = NewErrorLog();
            OL.Application objApp = new OL.Application();
            cCommonFunctions.OutlookApp = objApp;
            // A saved calendar item whose body holds the placeholder text that the dictionary
            // replaces.
            OL.AppointmentItem objItem = (OL.AppointmentItem)objApp.Session.GetDefaultFolder(OL.OlDefaultFolders.olFolderCalendar).Items.Add(OL.OlItemType.olAppointmentItem);
            objItem.Subject = "Board meeting";
            objItem.Body = "Room: ResourceName";
            objItem.Save();
            string strFolder = Path.Combine(strTemp, NewName("export")), strSaveAs = Path.Combine(strTemp, NewName("saved") + ".pdf");
            Directory.CreateDirectory(strFolder);
            Dictionary<string, string> dicReplace = new Dictionary<string, string> { { "ResourceName", "Conference room" } };

            cRedemption objRedemption = new cRedemption();
            // Written as a .doc in the folder, then read back as text to find the subject and the
            // replaced placeholder.
            objRedemption.ExporttoDoc(strFolder, "Board meeting.doc", objItem, dicReplace);
            string strDoc = File.ReadAllText(Path.Combine(strFolder, "Board meeting.doc"));
            Assert.Contains("Board meeting", strDoc);
            Assert.Contains("Room: Conference room", strDoc);

            // as 003 exports a booking: the user picks where the PDF goes and declines to open it, remembering that
            cCommonFunctions.ManualBrowse = true;
            cCommonFunctions.LoaderPhrase = "Please wait";
            // A random registry path, so the remembered answer starts out unset.
            cCommonFunctions.CBRegPath = @"Software\taltadex.nu\" + NewName("CB");
            taltadex.Forms.frmMessageBox objAsk = new taltadex.Forms.frmMessageBox("Remember", "Yes", "No", "Open the exported booking?", SystemIcons.Question);
            bool blnResult;
            // The steps run in this order: first the save dialog, where the path is typed and Save
            // clicked; then the question, where the remember box is ticked and No chosen.
            using (new cAnswers()
                .On("DialogForm", f => { Assert.Equal("Save As", f.Text); cAnswers.Find(f, "Board meeting.pdf").Text = strSaveAs; cAnswers.Click(f, "Save"); })
                .On<taltadex.Forms.frmMessageBox>(f => { ((CheckBox)cAnswers.Find(f, "chkRemember")).Checked = true; cAnswers.Click(f, "btnNo"); }))
                blnResult = objRedemption.ExporttoPDF(strFolder, "Board meeting.pdf", objItem, dicReplace, "no PDF add-in", objAsk);
            Assert.True(blnResult);
            // Code page 28591 maps each byte to one character, so the PDF's binary parts cannot
            // break the text search.
            string strPdf = Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(strSaveAs));
            Assert.StartsWith("%PDF", strPdf);
            Assert.Contains("Room: Conference room", strPdf);
            // The PDF was written only to the chosen path, and nothing was left in the export
            // folder.
            Assert.Empty(Directory.GetFiles(strFolder));
            // The remembered answer is "0", the value the message box test gives for No.
            Assert.Equal("0", cCommonFunctions.GetValuesFromReg("PDFRemember", cCommonFunctions.CBRegPath));
            // A splash shown during the export must be closed by the time it returns.
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f is frmCommonSplash);
            AssertNoErrorLogged(strLog);
            // ManualBrowse is a static, so it is reset for later tests.
            cCommonFunctions.ManualBrowse = false;
        }
    }

    /// <summary>
    /// Answers the windows that the code under test opens: each step waits for the newest visible form of its kind
    /// (polled on a UI timer, which also runs inside the code's modal loops) and acts on it. Dispose closes and
    /// disposes every form seen and rethrows a failed step; a step not reached within 40 s fails the test.
    /// </summary>
    internal sealed class cAnswers : IDisposable
    {
        /// <summary>
        /// The timer ticks every 50 ms, and each tick looks at the open forms.
        /// </summary>
        private readonly System.Windows.Forms.Timer objTimer = new System.Windows.Forms.Timer { Interval = 50 };
        /// <summary>
        /// Each entry pairs a test for the form's kind with the action to take on it. Only the head
        /// of the queue is tried, so the steps run strictly in the order they were added.
        /// </summary>
        private readonly Queue<KeyValuePair<Func<Form, bool>, Action<Form>>> objSteps = new Queue<KeyValuePair<Func<Form, bool>, Action<Form>>>();
        /// <summary>
        /// Every form seen while the steps ran, closed and disposed in Dispose.
        /// </summary>
        private readonly HashSet<Form> objSeen = new HashSet<Form>();
        /// <summary>
        /// The 40 s deadline is fixed when the object is created.
        /// </summary>
        private readonly DateTime dtEnd = DateTime.Now.AddSeconds(40);
        /// <summary>
        /// A private field of Form, read through reflection in Tick, that tells whether the form's
        /// Shown event has been raised.
        /// </summary>
        private static readonly FieldInfo objShown = typeof(Form).GetField("shown_raised", BindingFlags.NonPublic | BindingFlags.Instance);
        /// <summary>
        /// Only the first failure is kept; Dispose rethrows it.
        /// </summary>
        private Exception objError;

        public cAnswers()
        {
            objTimer.Tick += Tick;
            Application.DoEvents();   // Mono starts a timer only on a thread that has a message queue (a pump or a control makes it)
            objTimer.Start();
        }

        public cAnswers On<T>(Action<T> objAction) where T : Form
        {
            // The typed action is wrapped so that the queue holds only Form actions. The cast is
            // safe because the match has already checked the type.
            objSteps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f is T, f => objAction((T)f)));
            return this;
        }

        /// <summary>A step for a window of a class that is not public (Mono's message box and file dialog).</summary>
        public cAnswers On(string strClassName, Action<Form> objAction)
        {
            // Matches on the runtime class name alone, which lets a non-public class be named by
            // its string.
            objSteps.Enqueue(new KeyValuePair<Func<Form, bool>, Action<Form>>(f => f.GetType().Name == strClassName, objAction));
            return this;
        }

        /// <summary>Clicks the button with this caption in the next message box.</summary>
        public cAnswers OnMessageBox(string strButton)
        {
            return On("MessageBoxForm", f => Click(f, strButton));
        }

        public static Control Find(Control objParent, string strName)
        {
            // Searches depth first over the child controls, matching either Name or Text. It
            // returns the first match, or null if none is found. That is why "Save" finds a button
            // by its caption and "txtkey" finds a text box by its name.
            return objParent.Controls.Cast<Control>().Select(c => c.Name == strName || c.Text == strName ? c : Find(c, strName)).FirstOrDefault(c => c != null);
        }

        /// <summary>
        /// Fails if nothing matches the name or if the match is not a Button.
        /// </summary>
        public static void Click(Control objParent, string strName)
        {
            ((Button)Find(objParent, strName)).PerformClick();
        }

        private void Tick(object sender, EventArgs e)
        {
            // The list is a snapshot of the open forms for this tick.
            List<Form> lstOpen = Application.OpenForms.Cast<Form>().ToList();
            // Adds every form that is open now, so that Dispose also closes forms that appeared
            // only briefly.
            objSeen.UnionWith(lstOpen);
            // Once the deadline passes, the error is recorded once. The remaining steps are
            // dropped and every open form is closed, so any modal call returns and the test can
            // end.
            if (DateTime.Now > dtEnd && objError == null)
            {
                objError = new Exception("no window answered " + objSteps.Count + " step(s); open: " + string.Join(", ", lstOpen.Select(f => f.GetType().Name)));
                objSteps.Clear();
                lstOpen.ForEach(f => f.Close());
            }
            // The last visible form in OpenForms is taken as the one the step is aimed at.
            Form objForm = lstOpen.LastOrDefault(f => f.Visible);
            // A no-op by default, so that a message is still posted on ticks where no step
            // matches.
            Action<Form> objAction = f => { };
            // a window is answered once Mono has raised its Shown (after Load): a Load that pumps messages is not a shown window
            if (objSteps.Count > 0 && objForm != null && (bool)objShown.GetValue(objForm) && objSteps.Peek().Key(objForm))
                objAction = objSteps.Dequeue().Value;
            // When no form is visible, any form with a handle is used, so that BeginInvoke has a
            // target.
            objForm = objForm ?? lstOpen.FirstOrDefault(f => f.IsHandleCreated);
            // run after this tick, so a modal window that the step opens is answered by the next ticks; the message
            // also wakes Mono's modal loop, which looks whether its dialog was hidden only when a message arrives
            if (objForm != null)
                objForm.BeginInvoke((Action)(() =>
                {
                    // A failed step is recorded and its form closed, so that ShowDialog returns
                    // and Dispose can rethrow the error.
                    try { objAction(objForm); }
                    catch (Exception ex) { objError = objError ?? ex; objForm.Close(); }
                }));
        }

        public void Dispose()
        {
            objTimer.Stop();
            objTimer.Dispose();
            // Covers both the forms seen during the steps and any still open now.
            foreach (Form f in objSeen.Union(Application.OpenForms.Cast<Form>()).ToList())
            {
                f.Close();
                f.Dispose();
            }
            // A failed step is rethrown wrapped, with the original as its inner exception.
            if (objError != null) throw new Exception("window step failed", objError);
            // Every queued step must have run; one left in the queue means a window never
            // appeared.
            Assert.Empty(objSteps);
        }
    }

    /// <summary>
    /// Opens taltadex's forms modally and answers them through cAnswers, checking what each form
    /// changes in the static state or in its own fields.
    /// </summary>
    public class TaltadexFormTests
    {
        /// <summary>
        /// Every access makes a new bitmap, so no form shares an image with another.
        /// </summary>
        private static Bitmap objImage { get { return new Bitmap(20, 20); } }

        /// <summary>
        /// xUnit makes a new instance for each test, so ProductName is set again before each one.
        /// The labels checked below contain it.
        /// </summary>
        public TaltadexFormTests()
        {
            cCommonFunctions.ProductName = "Calendar Browser";
        }

        [Fact]
        public void InstallerWelcome_ExitAsksThenNextGoesOn()
        {
            // Previous is set first so that the final check shows cmdNext changed it to Next.
            cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Previous;
            taltadex.Installer.frmWelcome objForm = new taltadex.Installer.frmWelcome(objImage, SystemIcons.Application, objImage);
            // Cancel asks a question, and answering No leaves the form open with the action
            // unchanged. Next then closes it with Next.
            using (new cAnswers()
                .On<taltadex.Installer.frmWelcome>(f => { Assert.Contains("Calendar Browser", cAnswers.Find(f, "lblWelcome").Text); cAnswers.Click(f, "cmdCancel"); })
                .OnMessageBox("No")
                .On<taltadex.Installer.frmWelcome>(f => { Assert.Equal(cManageInstallation.FormAction.Previous, cManageInstallation.GetSetFormAction); cAnswers.Click(f, "cmdNext"); }))
                objForm.ShowDialog();
            Assert.Equal(cManageInstallation.FormAction.Next, cManageInstallation.GetSetFormAction);
        }

        [Fact]
        public void InstallerLicense_NextOnlyAfterAccepting()
        {
            // Exit is set first, so Next at the end can only come from the button.
            cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Exit;
            using (new cAnswers().On<taltadex.Installer.frmLicense>(f =>
            {
                // Next stays disabled until the accept box is ticked.
                Assert.False(cAnswers.Find(f, "cmdNext").Enabled);
                ((CheckBox)cAnswers.Find(f, "chkAccept")).Checked = true;
                Assert.True(cAnswers.Find(f, "cmdNext").Enabled);
                cAnswers.Click(f, "cmdNext");
            }))
                new taltadex.Installer.frmLicense(SystemIcons.Application, objImage).ShowDialog();
            Assert.Equal(cManageInstallation.FormAction.Next, cManageInstallation.GetSetFormAction);
        }

        [Fact]
        public void InstallerSelectFolder_RefusesInvalidPathKeepsValidOne()
        {
            cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Exit;
            taltadex.Installer.frmSelectFolder objForm = new taltadex.Installer.frmSelectFolder(SystemIcons.Application, @"C:\Program Files\CB", objImage);
            // A path containing '|' is refused with a message box and leaves strSelectedPath
            // empty. A path padded with spaces is then accepted and stored trimmed.
            using (new cAnswers()
                .On<taltadex.Installer.frmSelectFolder>(f => { Assert.Equal(@"C:\Program Files\CB", cAnswers.Find(f, "txtFolderPath").Text); cAnswers.Find(f, "txtFolderPath").Text = @"C:ad|path"; cAnswers.Click(f, "cmdNext"); })
                .OnMessageBox("OK")
                .On<taltadex.Installer.frmSelectFolder>(f => { Assert.Equal("", f.strSelectedPath); cAnswers.Find(f, "txtFolderPath").Text = @" D:\Apps\CB "; cAnswers.Click(f, "cmdNext"); }))
                objForm.ShowDialog();
            Assert.Equal(@"D:\Apps\CB", objForm.strSelectedPath);
            Assert.Equal(cManageInstallation.FormAction.Next, cManageInstallation.GetSetFormAction);
        }

        [Fact]
        public void InstallerCopyAndUpgrade_NextRunsTheProgramsCallback()
        {
            cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Exit;
            List<string> lstCalls = new List<string>();
            // The callback records the state at the moment it runs. "copy True False" means the
            // copying label is shown and Next is disabled while the copy runs.
            taltadex.Installer.frmStartCopy objCopy = new taltadex.Installer.frmStartCopy(SystemIcons.Application, objImage,
                (strComments, objForm) => lstCalls.Add("copy " + objForm.lblCopying.Visible + " " + objForm.cmdNext.Enabled), objImage);
            using (new cAnswers().On<taltadex.Installer.frmStartCopy>(f => { Assert.False(f.lblCopying.Visible); cAnswers.Click(f, "cmdNext"); }))
                objCopy.ShowDialog();
            Assert.Equal(cManageInstallation.FormAction.Next, cManageInstallation.GetSetFormAction);

            cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Exit;
            // The upgrade form's callback only records that it ran; the order of the calls is
            // checked at the end.
            taltadex.Installer.frmUpgrade objUpgrade = new taltadex.Installer.frmUpgrade(SystemIcons.Application, strComments => lstCalls.Add("upgrade"), objImage);
            using (new cAnswers().On<taltadex.Installer.frmUpgrade>(f => { Assert.Contains("Calendar Browser", cAnswers.Find(f, "lblSelectExisting").Text); cAnswers.Click(f, "cmdNext"); }))
                objUpgrade.ShowDialog();
            Assert.Equal(cManageInstallation.FormAction.Next, cManageInstallation.GetSetFormAction);
            Assert.Equal(new[] { "copy True False", "upgrade" }, lstCalls);
        }

        [Theory]
        [InlineData("btnYes", "1")]
        [InlineData("btnNo", "0")]
        public void MessageBox_KeepsAnswerAndRemember(string strButton, string strResult)
        {
            // as 003 asks whether to open an exported booking
            taltadex.Forms.frmMessageBox objBox = new taltadex.Forms.frmMessageBox("Remember my answer", "Yes", "No", "Open the exported booking?", SystemIcons.Question);
            // The remember box is ticked and then one of the two buttons is clicked, the one the
            // case names.
            using (new cAnswers().On<taltadex.Forms.frmMessageBox>(f => { ((CheckBox)cAnswers.Find(f, "chkRemember")).Checked = true; cAnswers.Click(f, strButton); }))
                objBox.ShowDialog();
            // BoxResult is "1" for Yes and "0" for No.
            Assert.Equal(strResult, objBox.BoxResult);
            Assert.True(objBox.CheckStatus);
        }

        [Fact]
        public void Splashes_ShowWhileWorkRuns()
        {
            // as 014 shows them around its work
            frmSettingsSplash objSettings = new frmSettingsSplash();
            // TopMost keeps the settings splash above the other form.
            objSettings.TopMost = true;
            objSettings.Show();
            frmCommonSplash objCommon = new frmCommonSplash("Kanban", "Connecting to the database");
            objCommon.Show();
            // DoEvents lets both forms process their show messages before Visible is checked.
            Application.DoEvents();
            Assert.True(objSettings.Visible && objCommon.Visible);
            Assert.Equal("Calendar Browser", objSettings.Text);
            Assert.Equal("Connecting to the database", cAnswers.Find(objCommon, "lblMessage").Text);
            // The loader picture must have an image.
            Assert.NotNull(((PictureBox)cAnswers.Find(objCommon, "picLoader")).Image);
            objSettings.Close();
            objCommon.Close();
            Assert.DoesNotContain(objSettings, Application.OpenForms.Cast<Form>());
        }

        [Fact]
        public void OutlookCrashedInfo_ShownAfterCrashUntilDontShow()
        {
            cOutlookCode objCode = new cOutlookCode();
            // Removes any earlier don't-show choice, so that this run starts with the dialog
            // allowed. The false argument means no error if the value is absent.
            Registry.CurrentUser.CreateSubKey(@"Software\taltadex.nu").DeleteValue("AllowOLAddinsDialogShow", false);
            // Records a proper close, so that the first check below finds nothing to report.
            objCode.SetOLClosedStatusToReg();
            // No steps are queued. If a dialog opened, it would go unanswered until the 40 s
            // deadline and fail the test.
            using (new cAnswers())
                objCode.ShowDialogIfOutlookCrashedLastRun();   // closed properly last time: no dialog
            // ShowDialogIfOutlookCrashedLastRun is called again without a close being recorded in
            // between. Per the comment on the call, the state is still "started", so this call is
            // treated as a crash and opens the dialog.
            using (new cAnswers().On<frmOLCrashedInfo>(f => { ((CheckBox)cAnswers.Find(f, "chkDontShow")).Checked = true; cAnswers.Click(f, "btnOK"); }))
                objCode.ShowDialogIfOutlookCrashedLastRun();   // still "started": the last run crashed
            // Ticking the box stores "DontShow", which stops the dialog on later runs.
            Assert.Equal("DontShow", cCommonFunctions.GetValuesFromReg("AllowOLAddinsDialogShow", @"Software\taltadex.nu"));
            using (new cAnswers())
                objCode.ShowDialogIfOutlookCrashedLastRun();
            // Writes the closed state again at the end.
            objCode.SetOLClosedStatusToReg();
        }

        /// <summary>The registration dialog, with 15 arguments as CB opens it and 14 as RENTERA does. A well-formed key is
        /// sent and refused (there is no licence server; the code waits for it 15 s), and the dialog closes; a malformed
        /// key is refused before any attempt, and the dialog stays until Cancel.</summary>
        [Theory]
        [InlineData(15, 0, "30 days left", "CB-1A-2B-3C-4D-5E", cCommonFunctions.RegStatus.Trial)]
        [InlineData(14, 45, "0 days left", "XYZ-1-2-3-4-5", cCommonFunctions.RegStatus.Expired)]
        public void RegistrationDialog_ShowsTrialAndRefusesKey(int intArguments, int intDaysAgo, string strDays, string strKey, cCommonFunctions.RegStatus objStatus)
        {
            // A new product name per case. With 0 days no first-run date is written, so the trial
            // starts at its full 30 days.
            cCommonFunctions.ProductName = TaltadexTests.NewName("Licence");
            // 45 days ago is past the 30 days, so the case expects Expired and "0 days left".
            if (intDaysAgo > 0)
                TaltadexTests.SetTrialStart(cCommonFunctions.ProductName, new cCryptographer().Encrypt(DateTime.Now.AddDays(-intDaysAgo).ToString("s")));
            // Chosen by intArguments: 15 arguments as one program opens the dialog, 14 as the
            // other does.
            frmLicense objForm = intArguments == 15
                ? new frmLicense(SystemIcons.Shield, objImage, objImage, objImage, "Enter both", "Invalid e-mail", "CB", "Invalid key", "", cCommonFunctions.RegStatus.Program, "No connection", "One year old", "(XXXX-XXXX)", "Thank you", true)
                : new frmLicense(SystemIcons.Shield, objImage, SystemIcons.Information, SystemIcons.Information, "Enter both", "Invalid e-mail", "RENTERA1", "Invalid key", "", cCommonFunctions.RegStatus.NotRegistered, "No connection", "One year old", "(XXXX-XXXX)", "Thank you");
            // The [DAYS] placeholder is expected to become the remaining day count once the form
            // has loaded.
            objForm.lblRemainigDays.Text = "[DAYS] days left";   // the callers' language captions
            // Both cases enter data, press Register, and dismiss the message box. Only the
            // 14-argument case adds the Cancel step below.
            cAnswers objAnswers = new cAnswers()
                .On<frmLicense>(f =>
                {
                    Assert.True(f.lblRemainigDays.Visible && f.btnRegister.Visible);
                    Assert.Equal(strDays, f.lblRemainigDays.Text);
                    cAnswers.Find(f, "txtemail").Text = "anna@firm.example";
                    cAnswers.Find(f, "txtkey").Text = strKey;
                    f.btnRegister.PerformClick();
                })
                .OnMessageBox("OK");
            // The malformed key is refused before anything is sent and the dialog stays open, so
            // it has to be closed with Cancel.
            if (intArguments == 14) objAnswers.On<frmLicense>(f => f.btnCancel.PerformClick());
            using (objAnswers)
                objForm.ShowDialog();
            // objRegStatus matches the trial state worked out above, Trial or Expired.
            Assert.Equal(objStatus, objForm.objRegStatus);
            // In both cases the dialog ends up cancelled and not confirmed.
            Assert.True(objForm.IsCancel);
            Assert.False(objForm.IsOK);
        }
    }
}
