// Tests of the library jobs no program calls, made as the example (examples/LibraryExample) calls them:
// frmHTMLSearch, cRTFtoHTML, cExcelReport, the document-library upload, cDeleteMonitor, 004's calendar
// rename/remove from an XML file and 008's cParseRecurringApps.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using CBCommonCodes;
using ClosedXML.Excel;
using taltadex;
using Xunit;
using OL = Microsoft.Office.Interop.Outlook;
using SP = Microsoft.SharePoint.Client;

namespace Tests
{
    public class LibraryExampleTests
    {
        /// <summary>
        /// xUnit builds a new instance of the class for every test, so this runs before each test.
        /// It sets the product name and connects to Outlook before any test uses
        /// cCommonFunctions.OutlookApp.
        /// </summary>
        public LibraryExampleTests()
        {
            cCommonFunctions.ProductName = "Calendar Browser";
            cCommonFunctions.GetOutlook("", "");
        }

        /// <summary>
        /// Creates a uniquely named folder under the Inbox and fills it with saved mail items. The
        /// arguments come in pairs: an even index is a subject and the next one is its body, so the
        /// count must be even. For example ("A", "x", "B", "y") gives two mails, A and B.
        /// </summary>
        static OL.MAPIFolder NewFolder(params string[] strSubjectsAndBodies)
        {
            OL.MAPIFolder objFolder = cCommonFunctions.OutlookApp.Session.GetDefaultFolder(OL.OlDefaultFolders.olFolderInbox).Folders.Add(TaltadexTests.NewName("Folder"));
            for (int i = 0; i < strSubjectsAndBodies.Length; i += 2)
            {
                OL._MailItem objMail = (OL._MailItem)objFolder.Items.Add(OL.OlItemType.olMailItem);
                objMail.Subject = strSubjectsAndBodies[i];
                objMail.Body = strSubjectsAndBodies[i + 1];
                // Saving puts the item in the store, so it can be counted through Items and looked
                // up by its EntryID later.
                objMail.Save();
            }
            return objFolder;
        }

        [Fact]
        public void HTMLSearch_HitsOfCurrentFolderAsTableAndOpened()
        {
            string strLog = TaltadexTests.NewErrorLog();
            // Of the four mails, "report" is found in three. One has it in its subject, one has
            // "REPORT" in its body and one has "Reports" as its subject. The mail about lunch is
            // not a hit, so the match ignores case and also finds the word at the start of a
            // longer word.
            OL.MAPIFolder objFolder = NewFolder("Quarterly report", "Figures", "Lunch", "Pizza", "Minutes", "The REPORT is late", "Reports", "none");
            cCommonFunctions.OutlookApp.ActiveExplorer().CurrentFolder = objFolder;
            Dictionary<string, cSearchFiled> dicFields = new Dictionary<string, cSearchFiled> {   // a hidden field before the shown one
                { "Categories", new cSearchFiled { DisplayName = "Categories", ValueName = "Categories", IsHiddenField = true } },
                { "Subject", new cSearchFiled { DisplayName = "Subject", ValueName = "Subject" } } };
            // ShowDialog blocks until the form closes, so every user action has to be queued on
            // cAnswers before the call.
            frmHTMLSearch objForm = new frmHTMLSearch(dicFields, "Enter a text", "No item has [PARAMETER]", "Searching", "Search", "Search", SystemIcons.Application, null, "Body");
            // Types the text into txtSearch and presses btnSearch, as a user would.
            Action<Form, string> Search = (f, s) => { cAnswers.Find(f, "txtSearch").Text = s; cAnswers.Click(f, "btnSearch"); };
            // The answers run in order. The first search, "holiday*", matches none of the mails,
            // so the form shows a message box, which is closed with OK. Then the real search runs
            // and the form is closed, which lets ShowDialog return.
            using (new cAnswers().On<frmHTMLSearch>(f => Search(f, "holiday*"))
                .OnMessageBox("OK")
                .On<frmHTMLSearch>(f => { Search(f, "report"); f.Close(); }))
                objForm.ShowDialog();
            // The form writes its result page to OutlookSearch.htm in the temp folder; it is read
            // as UTF-16 (Encoding.Unicode).
            string strPage = File.ReadAllText(Path.Combine(Path.GetTempPath(), "OutlookSearch.htm"), Encoding.Unicode);
            // Each hit row carries its item's EntryID in an id attribute next to the
            // OpenItem(this) handler. The regex collects these IDs in page order.
            List<string> lstIDs = Regex.Matches(strPage, "OpenItem\\(this\\);' id = '([^']*)'").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
            // The IDs are turned back into Outlook items. The expected subjects show that the page
            // lists the hits in folder order.
            Assert.Equal(new[] { "Quarterly report", "Minutes", "Reports" }, lstIDs.Select(s => (string)cCommonFunctions.OutlookApp.Session.GetItemFromID(s).Subject));
            // In the subject cell, the matched word is wrapped in a main_selected label, and the
            // subject's own text is kept as it was.
            Assert.Contains("<td class='col-01'>Quarterly <label class='main_selected'>report</label>", strPage);
            // Opening by EntryID brings up an inspector for that item; here it is the second hit.
            objForm.OpenSearchedItem(lstIDs[1]);
            Assert.Equal("Minutes", cCommonFunctions.OutlookApp.ActiveInspector().CurrentItem.Subject);
            TaltadexTests.AssertNoErrorLogged(strLog);
        }

        [Fact]
        public void RTFtoHTML_BodyThroughWordAndRedemption_ImagesInline()
        {
            string strLog = TaltadexTests.NewErrorLog();
            // Outlook collections start at 1, so Items[1] is the folder's only mail.
            OL._MailItem objMail = (OL._MailItem)NewFolder("Offer", "Dear customer,\nthree rooms & more").Items[1];
            // The HTML made from the RTF body escapes & as &amp; and puts the line after the
            // newline into its own paragraph.
            Assert.Contains("<p>three rooms &amp; more</p>", new cRTFtoHTML().GetHTMLBodyfromRTFEmail(objMail));
            // The Base64 variant joins the lines with <br> instead of making paragraphs. The
            // subject is not part of the body HTML.
            string strHTML = new cRTFtoHTML().GetHTMLBodyWithBase64fromRTFEmail(objMail);
            Assert.Contains("Dear customer,<br>three rooms &amp; more", strHTML);
            Assert.DoesNotContain("Offer", strHTML);
            // A blank 8x8 PNG in the temp folder. Its path is put into two img tags that differ in
            // quoting and casing.
            string strImage = Path.Combine(TaltadexTests.strTemp, TaltadexTests.NewName("logo") + ".png");
            new Bitmap(8, 8).Save(strImage);
            objMail.HTMLBody = "<p><img src='" + strImage + "'> and <IMG SRC=\"" + strImage + "\"></p>";
            // With the flag set to true, the source image file is gone afterwards, as the
            // File.Exists assertion checks.
            Assert.True(new cRTFtoHTML().ChangeHTMLImageTOInlineImage(objMail, true));
            // The backreference \1 makes both tags point to the same content id. Together with the
            // attachment count of 1, this shows that the two references became a single
            // attachment.
            Assert.Matches("^<p><IMG [^>]*src=\"cid:(\\d{6}logo[0-9a-f]{8}\\.png)\" >  and <IMG [^>]*src=\"cid:\\1\" > </p>$", objMail.HTMLBody);
            Assert.Equal(1, objMail.Attachments.Count);
            Assert.False(File.Exists(strImage));
            TaltadexTests.AssertNoErrorLogged(strLog);
        }

        [Fact]
        public void ExcelReportOldDesign_DataSheetFromDatabaseThenRefreshed()
        {
            string strLog = TaltadexTests.NewErrorLog();
            string strFolder = Path.Combine(TaltadexTests.strTemp, TaltadexTests.NewName("report"));
            Directory.CreateDirectory(strFolder);
            string strDB = Path.Combine(strFolder, "Bookings.mdb");
            cCreateAccessDataBase objCreate = new cCreateAccessDataBase();
            // The database is built in order: the file, then table tblBookings, then its
            // auto-increment key ID, then a 255-character text column, Resource.
            objCreate.CreateAccessDataBase(strDB);
            objCreate.CreateTable("tblBookings");
            objCreate.CreatePrimaryAutoIncrementKey("ID", "ID", "IDPrimaryKey");
            objCreate.CreateColumn("Resource", "Resource", cCommonFunctions.MSAccessDatabaseType.dbText, 255, false);
            objCreate.DestroyDBObject();
            cConnectionInfo objInfo = new cConnectionInfo { ConnectionType = cConnectionInfo.DBConnectionType.AccessConnection, StrConnectionDBPath = cCommonFunctions.GetAccessConnectionString(strDB) };
            cDataBaseCommands objCmd = new cDataBaseCommands(objInfo.StrConnectionDBPath);
            // One row is inserted before the loop and each run adds one more. Run 1 therefore
            // reports two rooms and run 2 reports three.
            objCmd.ExecuteCommand("INSERT INTO tblBookings (Resource) VALUES ('Room 1')");
            for (int intRun = 1; intRun <= 2; intRun++)
            {
                objCmd.ExecuteCommand("INSERT INTO tblBookings (Resource) VALUES ('Room " + (intRun + 1) + "')");
                // Each run makes a new report object with the same folder and file name, so run 2
                // works on the workbook that run 1 saved.
                cExcelReport objReport = new cExcelReport("Home", "Bookings", strFolder, "Bookings.xlsx", objInfo, cCommonFunctions.OutlookVersion.Outlook2016);
                // The three arrays are parallel: each index gives a cell on the home sheet, the
                // target it links to and that link's caption.
                Assert.True(objReport.CreateWorkBook(new[] { "B4" }, new[] { "'T1'!A1" }, new[] { "Bookings per resource" }, "no Excel"));
                Assert.True(objReport.createExcelReport("Bookings", "A1", objInfo.StrConnectionDBPath, "select Resource, ID from tblBookings order by ID", null));
                // The pivot table is built only in the first run. The second run only refreshes
                // it, which checks that an existing pivot survives a reload of the data.
                if (intRun == 1)
                {
                    objReport.getPivotTable("Bookings", "Bookings per resource", "T1");
                    objReport.PivotTableRowField("Resource");
                    objReport.PivotTableDataField("ID");
                    objReport.DataFieldCountFunction();
                    objReport.SavePivotTable();
                }
                else
                    objReport.RefreshPivotTables();
                // The workbook must be written and Excel closed before ClosedXML opens the same
                // file.
                objReport.KillExcelObject(true);
                using (XLWorkbook objBook = new XLWorkbook(Path.Combine(strFolder, "Bookings.xlsx")))
                {
                    // Column A of sheet D1 holds the header and then the rooms ordered by ID. In
                    // run 1 only two rooms exist, so row 4 reads as an empty string.
                    Assert.Equal(new[] { "Resource", "Room 1", "Room 2", intRun == 2 ? "Room 3" : "" }, Enumerable.Range(1, 4).Select(r => objBook.Worksheet("D1").Cell(r, 1).GetString()));
                    Assert.Equal("Bookings", objBook.Worksheet("Home").Cell("B2").GetString());
                    Assert.Equal("Bookings per resource", objBook.Worksheet("T1").Cell(2, 1).GetString());
                }
            }
            TaltadexTests.AssertNoErrorLogged(strLog);
        }

        [Fact]
        public void DocumentLibraryUpload_FileInLibrary()
        {
            string strLog = TaltadexTests.NewErrorLog();
            // Binding to port 0 makes the OS pick a free port. The port is read, and the listener
            // is stopped so the server process can bind it.
            TcpListener objFree = new TcpListener(IPAddress.Loopback, 0);
            objFree.Start();
            int intPort = ((IPEndPoint)objFree.LocalEndpoint).Port;
            objFree.Stop();
            string strSite = "/sites/" + TaltadexTests.NewName("x");
            // The server program sits in the bin folder two levels above the test assembly. It is
            // started under mono with the port and the site path.
            string strExe = Path.Combine(Path.GetDirectoryName(typeof(LibraryExampleTests).Assembly.Location), "..", "..", "bin", "SharePointServer.exe");
            Process objServer = Process.Start(new ProcessStartInfo("mono", "\"" + strExe + "\" " + intPort + " " + strSite) { UseShellExecute = false, RedirectStandardOutput = true });
            try
            {
                // ReadLine blocks until the server has written its first line, so no request is
                // sent before the server is listening.
                Assert.StartsWith("SharePoint stand-in site:", objServer.StandardOutput.ReadLine());
                string strUrl = "http://127.0.0.1:" + intPort + strSite;
                SP.ClientContext objContext = new SP.ClientContext(strUrl);
                cSharePointHelper objHelper = new cSharePointHelper(objContext);
                bool blnExists = false;
                // Template 101 is SharePoint's document library template. blnExists is passed by
                // reference and comes back with whether the list already existed.
                SP.List objLibrary = objHelper.CreateSPlist("Offers", "Offers", 101, false, ref blnExists);
                // Loading and running the query fetches the library's Id from the server before it
                // is used.
                objContext.Load(objLibrary);
                objContext.ExecuteQuery();
                string strFile = Path.Combine(TaltadexTests.strTemp, TaltadexTests.NewName("offer") + ".txt");
                File.WriteAllText(strFile, "three rooms");
                cConnectionInfo objInfo = new cConnectionInfo { ConnectionType = cConnectionInfo.DBConnectionType.SPConnection, StrConnectionDBPath = strUrl, DBUserName = "u", DBPassword = "p" };
                Assert.True(objHelper.AddItemInDocumentLibrary(objLibrary.Id, Path.GetFileName(strFile), strFile, strUrl + "/Offers", objInfo, "no permission"));
                // The file is read back through its server-relative URL: site, then library, then
                // file name.
                using (StreamReader objReader = new StreamReader(SP.File.OpenBinaryDirect(objContext, strSite + "/Offers/" + Path.GetFileName(strFile)).Stream))
                    Assert.Equal("three rooms", objReader.ReadToEnd());
            }
            finally
            {
                // The finally block kills the server even when an assertion fails, so the process
                // does not keep running after the test.
                objServer.Kill();
            }
            TaltadexTests.AssertNoErrorLogged(strLog);
        }

        [Fact]
        public void DeleteMonitor_DeletionCancelledOrReported_DropInOwnFolder()
        {
            string strLog = TaltadexTests.NewErrorLog();
            OL.MAPIFolder objFolder = NewFolder("Draft", "", "Notes", "");
            cDeleteMonitor objMonitor = new cDeleteMonitor();
            objMonitor.AttachDeleteItemEvent((OL.Folder)objFolder);
            List<string> lstSeen = new List<string>();
            // Every deletion is recorded, but Cancel is set only for the first event. The first
            // Delete is therefore undone, leaving two items, and the second one goes through,
            // leaving one.
            objMonitor.ItemDeleted += (object Item, ref bool Cancel) => { lstSeen.Add("deleted " + ((dynamic)Item).Subject); Cancel = lstSeen.Count == 1; };
            // The drop event passes an EntryID string, which is looked up to get the subject.
            objMonitor.ItemDragDroped += s => lstSeen.Add("dropped " + cCommonFunctions.OutlookApp.Session.GetItemFromID(s).Subject);
            objFolder.Items[1].Delete();
            Assert.Equal(2, objFolder.Items.Count);
            objFolder.Items[1].Delete();
            Assert.Equal(1, objFolder.Items.Count);
            // Moving the remaining item into the folder it is already in is the drop that the
            // monitor reports.
            objFolder.Items[1].Move(objFolder);
            // The drop report can come later through the message loop, so messages are pumped for
            // up to five seconds or until three entries exist.
            for (DateTime dtEnd = DateTime.Now.AddSeconds(5); lstSeen.Count < 3 && DateTime.Now < dtEnd; ) Application.DoEvents();
            // After detaching, the last Delete raises no event, so the list stays at three entries
            // and the folder ends up empty.
            objMonitor.DetechDeleteItemEvent();
            objFolder.Items[1].Delete();
            // "Draft" is recorded twice because the cancelled first deletion left it as Items[1]
            // for the second Delete.
            Assert.Equal(new[] { "deleted Draft", "deleted Draft", "dropped Notes" }, lstSeen);
            Assert.Equal(0, objFolder.Items.Count);
            TaltadexTests.AssertNoErrorLogged(strLog);
        }

        /// <summary>
        /// Every call reads the settings again from the network folder, so each later step sees
        /// what the previous calendar operation wrote. The root folder and folder object passed by
        /// reference start as null.
        /// </summary>
        static cSettings LoadSettings(string strNW)
        {
            OL.MAPIFolder objRoot = null;
            cCBFolders objFolder = null;
            return new cLoadCommonSettings().LoadSettings(strNW, ref objRoot, ref objFolder, false, false, false, false);
        }

        [Fact]
        public void CalendarRenameAndRemove_FromXMLFile()
        {
            CBStatic.setLangObject();
            string strLog = TaltadexTests.NewErrorLog();
            string strNW = Path.Combine(TaltadexTests.strTemp, TaltadexTests.NewName("cb"));
            Directory.CreateDirectory(strNW);
            // The root is a new mail-type folder under All Public Folders; the calendars are
            // created below it.
            OL.MAPIFolder objRoot = cCommonFunctions.OutlookApp.Session.GetDefaultFolder(OL.OlDefaultFolders.olPublicFoldersAllPublicFolders).Folders.Add(TaltadexTests.NewName("CB"), OL.OlDefaultFolders.olFolderInbox);
            new cCBOutlookCode().FixOutlookViewandPath(objRoot, strNW);
            // The settings saved in the network folder point at the root by name, path, EntryID
            // and StoreID.
            new cXMLSettings().SaveSettinginNetworkFolder(strNW, new cCBFolders { OLFolderName = objRoot.Name, NetworkPath = strNW,
                OLFolderPath = objRoot.FolderPath, OlFolderEntryID = objRoot.EntryID, OLFolderStoreID = objRoot.StoreID });
            foreach (string strName in new[] { "Room 1", "Room 2" })
            {
                string strFile = cCommonFunctions.GetTempFile();
                // Each calendar is described in a temp file, which CreateCalendar then reads.
                CBStatic.CreateMailbox(strFile, CBStatic.cbCalendarType.PublicFolder, strName);
                // Fresh settings are loaded for each calendar, so creating the second one sees the
                // first.
                new cCalendarProcessor(LoadSettings(strNW)).CreateCalendar(strFile);
            }
            string strXML = cCommonFunctions.GetTempFile();
            // The rename request is an XML file written as UTF-16 that maps OldName to NewName.
            File.WriteAllText(strXML, "<Calendar><OldName>Room 1</OldName><NewName>Board room</NewName></Calendar>", Encoding.Unicode);
            new cCalendarProcessor(LoadSettings(strNW)).RenameCalendar(strXML);
            // The names are sorted because the test does not rely on their stored order. The
            // rename shows both in the settings and in the Outlook folder names.
            Assert.Equal(new[] { "Board room", "Room 2" }, LoadSettings(strNW).Calendars.Keys.OrderBy(s => s));
            Assert.Equal(new[] { "Board room", "Room 2" }, objRoot.Folders.Cast<OL.MAPIFolder>().Select(f => f.Name).OrderBy(s => s));
            File.WriteAllText(strXML, "<Calendar><Name>Room 2</Name></Calendar>", Encoding.Unicode);
            new cCalendarProcessor(LoadSettings(strNW)).RemoveCalendar(strXML);
            Assert.Equal(new[] { "Board room" }, LoadSettings(strNW).Calendars.Keys);
            Assert.Equal(new[] { "Board room" }, objRoot.Folders.Cast<OL.MAPIFolder>().Select(f => f.Name));
            // After the changes, CBSettingReload.txt in the app folder holds the root folder's
            // EntryID.
            Assert.Equal(objRoot.EntryID, File.ReadAllText(Path.Combine(CBStatic.GetAppFolder(), "CBSettingReload.txt")));
            TaltadexTests.AssertNoErrorLogged(strLog);
        }

        /// <summary>The occurrences in the period of the recurring bookings of the host asked for; a single booking and
        /// another host's series are left out.</summary>
        [Fact]
        public void RecurringApps_OccurrencesInPeriodOfHost()
        {
            CBStatic.setLangObject();
            string strLog = TaltadexTests.NewErrorLog();
            OL.MAPIFolder objCalendar = cCommonFunctions.OutlookApp.Session.GetDefaultFolder(OL.OlDefaultFolders.olFolderCalendar).Folders.Add(TaltadexTests.NewName("Room"), OL.OlDefaultFolders.olFolderCalendar);
            DateTime dtStart = new DateTime(2030, 3, 4);
            // Three bookings: a weekly series of five for the host asked for, a single booking for
            // the same host, and a weekly series for another host.
            foreach (string[] strBooking in new[] { new[] { "Team meeting", "alice", "5" }, new[] { "Visit", "alice", "" }, new[] { "Training", "bob", "5" } })
            {
                OL._AppointmentItem objApp = (OL._AppointmentItem)objCalendar.Items.Add(OL.OlItemType.olAppointmentItem);
                objApp.Subject = strBooking[0];
                objApp.Start = dtStart.AddHours(9);
                objApp.Duration = 60;
                // The host is stored in the text user property CBUPHOST, which is what the parser
                // compares with the host argument.
                objApp.UserProperties.Add("CBUPHOST", OL.OlUserPropertyType.olText).Value = strBooking[1];
                if (strBooking[2] != "")
                {
                    OL.RecurrencePattern objPattern = objApp.GetRecurrencePattern();
                    // A weekly series starting on the start date with five occurrences, so they
                    // fall on days 0, 7, 14, 21 and 28.
                    objPattern.RecurrenceType = OL.OlRecurrenceType.olRecursWeekly;
                    objPattern.Occurrences = int.Parse(strBooking[2]);
                }
                objApp.Save();
            }
            // The period covers 15 days. Of the five occurrences, those on days 0, 7 and 14 fall
            // inside it; days 21 and 28 are outside.
            List<cAppItemProperties> lstApps = new CBOverviewNETLoader.cParseRecurringApps().GetRecurringAppointments(objCalendar, dtStart, dtStart.AddDays(15), "alice", new cSettings { ExtraBookingInformation = true });
            Assert.Equal(new[] { dtStart, dtStart.AddDays(7), dtStart.AddDays(14) }.Select(d => d.AddHours(9)), lstApps.Select(a => a.Start));
            // The duration comes back as the string "60", and each occurrence is flagged as
            // recurring.
            Assert.All(lstApps, a => Assert.Equal(new object[] { "Team meeting", "alice", "60", true }, new object[] { a.Subject, a.Host, a.Duration, a.IsRecurring }));
            TaltadexTests.AssertNoErrorLogged(strLog);
        }
    }
}
