// Example caller of the library jobs that no program of the repository calls:
//   MONO_IOMAP=all xvfb-run -a mono bin/LibraryExample.exe [search|rtf|excel|upload|delete|calendar|recurring]
// Each job makes its own input in the stand-ins (Outlook store, Word, Excel, Access, SharePoint) and prints
// what the library computed from it; without an argument all jobs run in turn.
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
using OL = Microsoft.Office.Interop.Outlook;
using SP = Microsoft.SharePoint.Client;

namespace LibraryExample
{
    static class cProgram
    {
        /// <summary>
        /// Eight hex digits of a new GUID, fixed for the whole run and appended to every folder,
        /// file, calendar and site name the jobs create, so a second run does not meet the names of
        /// the first; NewFolder("Lunch") gives a folder called "Lunch" plus a space and these
        /// digits.
        /// </summary>
        static readonly string strUnique = Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// The Search job shows a Windows Forms dialog with ShowDialog, and Windows Forms expects
        /// the main thread to be in the single-threaded apartment this attribute selects.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // Every method here starts with this LogAndCheck call, giving its own name and class,
            // and returns at once (null where it has a result) when the call gives false.
            if (!cCommonFunctions.LogAndCheck("Main", "LibraryExample.cProgram", "", "")) return;
            // Each job has its own try block and catch, so an exception inside a job is handed to
            // cErrorHandling there; this catch covers the setup, the job lookup and the final
            // message.
            try
            {
                // These names are set before GetOutlook and before any job runs, so every later
                // call sees them.
                cCommonFunctions.ProductName = "Calendar Browser";
                cCommonFunctions.ApplicationName = "LibraryExample";
                // Called once, before the loop, because every job works through
                // cCommonFunctions.OutlookApp.
                cCommonFunctions.GetOutlook("", "");
                // Maps each command-line word to its job. A word that is not a key makes the
                // indexer in the loop throw KeyNotFoundException, which ends the loop in the outer
                // catch, so the words after it are not run.
                Dictionary<string, Action> dicJobs = new Dictionary<string, Action> { { "search", Search }, { "rtf", RTFtoHTML },
                    { "excel", ExcelReport }, { "upload", Upload }, { "delete", DeleteMonitor }, { "calendar", Calendar }, { "recurring", Recurring } };
                // With no arguments all keys of the table run; with arguments only those run, in
                // the given order and as often as given, so "rtf rtf search" runs RTFtoHTML twice
                // and then Search.
                foreach (string strJob in args.Length > 0 ? args : dicJobs.Keys.ToArray())
                {
                    Console.WriteLine("== " + strJob);
                    dicJobs[strJob]();
                }
                // Reads the error state that cCommonFunctions keeps for the run and prints either
                // the log path, built here under the user's Personal folder, or that nothing was
                // logged.
                Console.WriteLine(cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error ? "errors were logged in "
                    + Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "taltadex.com", "LibraryExample", "LibraryExample.txt") : "no error logged");
            }
            catch (Exception ex) { new cErrorHandling(new StackTrace(1, true), ex, false); }
        }

        /// <summary>A folder of the mailbox with new items of these subjects and bodies.</summary>
        static OL.MAPIFolder NewFolder(string strName, params string[] strSubjectsAndBodies)
        {
            if (!cCommonFunctions.LogAndCheck("NewFolder", "LibraryExample.cProgram", "", "")) return null;
            try
            {
                // Creates a subfolder of the default Inbox. The run suffix keeps the name new,
                // since Folders.Add fails when the folder already has a subfolder of that name.
                OL.MAPIFolder objFolder = cCommonFunctions.OutlookApp.Session.GetDefaultFolder(OL.OlDefaultFolders.olFolderInbox).Folders.Add(strName + " " + strUnique);
                // The arguments are read in pairs, subject then body, so i steps by two: six
                // strings give three mails. With an odd count the last subject has no body, the
                // index i + 1 throws, and the catch makes the result null.
                for (int i = 0; i < strSubjectsAndBodies.Length; i += 2)
                {
                    OL._MailItem objMail = (OL._MailItem)objFolder.Items.Add(OL.OlItemType.olMailItem);
                    objMail.Subject = strSubjectsAndBodies[i];
                    objMail.Body = strSubjectsAndBodies[i + 1];
                    // Without Save the new item is not stored in the folder, and the jobs that
                    // read objFolder.Items would not see it.
                    objMail.Save();
                }
                return objFolder;
            }
            catch (Exception ex) { new cErrorHandling(new StackTrace(1, true), ex, false); }
            // Reached only after an exception. Callers use the result without a check, so a null
            // here becomes a NullReferenceException in the caller's own catch.
            return null;
        }

        /// <summary>frmHTMLSearch: the user searches the folder of the explorer; the page's row click opens a hit.</summary>
        static void Search()
        {
            if (!cCommonFunctions.LogAndCheck("Search", "LibraryExample.cProgram", "", "")) return;
            try
            {
                // The string "report" is in the subject "Quarterly report" and in the body "The
                // report is late", but not in the lunch mail.
                OL.MAPIFolder objFolder = NewFolder("Search", "Quarterly report", "Figures of Q1", "Lunch", "Pizza at noon", "Minutes", "The report is late");
                // The form searches the folder of the active explorer, so the new folder is made
                // current before the form is built.
                cCommonFunctions.OutlookApp.ActiveExplorer().CurrentFolder = objFolder;
                // A single searchable field: the Subject property, typed as a string.
                Dictionary<string, cSearchFiled> dicFields = new Dictionary<string, cSearchFiled> {
                    { "Subject", new cSearchFiled { DisplayName = "Subject", ValueName = "Subject", FieldDataType = cSearchFiled.SearchDataType.FHString } } };
                frmHTMLSearch objForm = new frmHTMLSearch(dicFields, "Enter a text", "No item has [PARAMETER]", "Searching", "Search", "Search", SystemIcons.Application, null, "Body");
                // Shown fires once the dialog is visible; the handler then does what a user would
                // do, so the job needs no one at the keyboard.
                objForm.Shown += (s, e) =>
                {
                    // what the user does: types a text and clicks Search
                    objForm.Controls["txtSearch"].Text = "report";
                    ((Button)objForm.Controls["btnSearch"]).PerformClick();
                    // Closing the form ends ShowDialog below, so the job goes on to read the page
                    // the search left behind.
                    objForm.Close();
                };
                objForm.ShowDialog();
                // The search writes its result page to this file in the temp folder, which is read
                // as UTF-16 (Encoding.Unicode).
                string strPage = File.ReadAllText(Path.Combine(Path.GetTempPath(), "OutlookSearch.htm"), Encoding.Unicode);
                // Takes the id attribute of each result row that has the OpenItem click handler.
                // These ids are passed to GetItemFromID below, so each one must be the entry id of
                // a hit.
                List<string> lstIDs = Regex.Matches(strPage, "<tr onclick='OpenItem\\(this\\);' id = '([^']*)'").Cast<Match>().Select(m => m.Groups[1].Value).ToList();
                foreach (string strID in lstIDs)
                    Console.WriteLine("hit: " + cCommonFunctions.OutlookApp.Session.GetItemFromID(strID).Subject);
                // Opens the first hit the way a click on its row would. If there is no hit,
                // lstIDs[0] throws ArgumentOutOfRangeException and the job ends in its catch.
                objForm.OpenSearchedItem(lstIDs[0]);
                Console.WriteLine("opened: " + cCommonFunctions.OutlookApp.ActiveInspector().CurrentItem.Subject);
            }
            catch (Exception ex) { new cErrorHandling(new StackTrace(1, true), ex, false); }
        }

        /// <summary>cRTFtoHTML: the body of a mail as HTML, through Word and through Redemption; local images made inline.</summary>
        static void RTFtoHTML()
        {
            if (!cCommonFunctions.LogAndCheck("RTFtoHTML", "LibraryExample.cProgram", "", "")) return;
            try
            {
                // Outlook collections count from 1, so Items[1] is the only mail of the new
                // folder.
                OL._MailItem objMail = (OL._MailItem)NewFolder("RTF", "Offer", "Dear customer,\nour offer: 3 rooms at 120 EUR.").Items[1];
                Console.WriteLine("Word: " + new cRTFtoHTML().GetHTMLBodyfromRTFEmail(objMail));
                Console.WriteLine("Redemption: " + new cRTFtoHTML().GetHTMLBodyWithBase64fromRTFEmail(objMail));
                // An 8-by-8 blank PNG in the temp folder, used as a local image that the HTML
                // refers to by its file path.
                string strImage = Path.Combine(Path.GetTempPath(), "logo" + strUnique + ".png");
                new Bitmap(8, 8).Save(strImage);
                string strHTML = "<p>Our logo: <img src='" + strImage + "'></p>";
                objMail.HTMLBody = strHTML;
                // The operands are evaluated left to right, so the method runs and rewrites
                // strHTML through ref before the final "+ strHTML" is read; the line prints the
                // returned keys and the changed HTML.
                Console.WriteLine("inline images: " + string.Join(", ", new cRTFtoHTML().ChangeHTMLTOOutlookHTML(ref strHTML).Keys) + " in " + strHTML);
                // Works on the mail itself, whose HTMLBody still holds the local path set above.
                new cRTFtoHTML().ChangeHTMLImageTOInlineImage(objMail, true);
                Console.WriteLine("mail with inline image: " + objMail.HTMLBody + " (attachments: " + objMail.Attachments.Count + ")");
            }
            catch (Exception ex) { new cErrorHandling(new StackTrace(1, true), ex, false); }
        }

        /// <summary>cExcelReport: bookings of an Access database into a workbook with a pivot table.</summary>
        static void ExcelReport()
        {
            if (!cCommonFunctions.LogAndCheck("ExcelReport", "LibraryExample.cProgram", "", "")) return;
            try
            {
                string strFolder = Path.Combine(Path.GetTempPath(), "LibraryExample " + strUnique);
                Directory.CreateDirectory(strFolder);
                string strDB = Path.Combine(strFolder, "Bookings.mdb");
                // The database is built in order: file, table, auto-increment key, then the two
                // columns. The creation object is released before cDataBaseCommands opens the same
                // file.
                cCreateAccessDataBase objCreate = new cCreateAccessDataBase();
                objCreate.CreateAccessDataBase(strDB);
                objCreate.CreateTable("tblBookings");
                objCreate.CreatePrimaryAutoIncrementKey("ID", "ID", "IDPrimaryKey");
                objCreate.CreateColumn("Resource", "Resource", cCommonFunctions.MSAccessDatabaseType.dbText, 255, false);
                objCreate.CreateColumn("Hours", "Hours", cCommonFunctions.MSAccessDatabaseType.dbLong, 0, false);
                objCreate.DestroyDBObject();
                cConnectionInfo objInfo = new cConnectionInfo { ConnectionType = cConnectionInfo.DBConnectionType.AccessConnection, StrConnectionDBPath = cCommonFunctions.GetAccessConnectionString(strDB) };
                cDataBaseCommands objCmd = new cDataBaseCommands(objInfo.StrConnectionDBPath);
                // Each string is spliced into the VALUES list as it stands. The rows give Room 1
                // two hours and four hours, 6 in all, and Room 2 three hours.
                foreach (string strRow in new[] { "'Room 1', 2", "'Room 2', 3", "'Room 1', 4" })
                    objCmd.ExecuteCommand("INSERT INTO tblBookings (Resource, Hours) VALUES (" + strRow + ")");

                cExcelReport objReport = new cExcelReport("Home", "Bookings", strFolder, "Bookings.xlsx", objInfo, cCommonFunctions.OutlookVersion.Outlook2016);
                objReport.CreateWorkBook(new[] { "B4" }, new[] { "'T1'!A1" }, new[] { "Hours per resource" }, "Excel is missing");
                // Puts the query result on the sheet "Bookings" from A1. The ORDER BY keeps the
                // rows in insert order.
                objReport.createExcelReport("Bookings", "A1", objInfo.StrConnectionDBPath, "select Resource, Hours from tblBookings order by ID", null);
                // The pivot table is built in steps: target sheet T1, then Resource as the row
                // field, Hours as the data field, a sum as the first data field's function, then a
                // save. For the rows above, the sums are Room 1 = 6 and Room 2 = 3.
                objReport.getPivotTable("Bookings", "Hours per resource", "T1");
                objReport.PivotTableRowField("Resource");
                objReport.PivotTableDataField("Hours");
                objReport.DataFieldSumFunctionForFirst();
                objReport.SavePivotTable();
                // Excel is closed before ClosedXML opens Bookings.xlsx below.
                objReport.KillExcelObject(true);
                using (XLWorkbook objBook = new XLWorkbook(Path.Combine(strFolder, "Bookings.xlsx")))
                {
                    Console.WriteLine("sheets: " + string.Join(", ", objBook.Worksheets.Select(w => w.Name)));
                    // Prints every used row of the two sheets, one line per row with the cell
                    // texts joined by " | ".
                    foreach (string strSheet in new[] { "D1", "T1" })
                        foreach (IXLRow objRow in objBook.Worksheet(strSheet).RowsUsed())
                            Console.WriteLine(strSheet + ": " + string.Join(" | ", objRow.CellsUsed().Select(c => c.GetString())));
                }
            }
            catch (Exception ex) { new cErrorHandling(new StackTrace(1, true), ex, false); }
        }

        /// <summary>cSharePointHelper.AddItemInDocumentLibrary (CopyWSProxyWrapper): a file into a document library of a
        /// site of the SharePoint stand-in, served on 127.0.0.1 while the upload runs.</summary>
        static void Upload()
        {
            if (!cCommonFunctions.LogAndCheck("Upload", "LibraryExample.cProgram", "", "")) return;
            try
            {
                // Port 0 lets the system choose a free loopback port. The listener is stopped
                // right away so that the server process can bind that port.
                TcpListener objFree = new TcpListener(IPAddress.Loopback, 0);
                objFree.Start();
                int intPort = ((IPEndPoint)objFree.LocalEndpoint).Port;
                objFree.Stop();
                string strExe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SharePointServer.exe");
                // Starts the server under mono with the port and the site path as arguments; its
                // standard output is redirected so the next line can read it.
                Process objServer = Process.Start(new ProcessStartInfo("mono", "\"" + strExe + "\" " + intPort + " /sites/example" + strUnique) { UseShellExecute = false, RedirectStandardOutput = true });
                try
                {
                    // ReadLine blocks until the server writes its first line, so no request is
                    // sent before that.
                    Console.WriteLine(objServer.StandardOutput.ReadLine());
                    string strSite = "http://127.0.0.1:" + intPort + "/sites/example" + strUnique;
                    SP.ClientContext objContext = new SP.ClientContext(strSite);
                    cSharePointHelper objHelper = new cSharePointHelper(objContext);
                    bool blnExists = false;
                    // Template 101 is the SharePoint document library. blnExists is passed by ref,
                    // so the helper can set it.
                    SP.List objLibrary = objHelper.CreateSPlist("Offers", "Offers of [PRODUCT]", 101, false, ref blnExists);
                    // Loading the list and running the query fills objLibrary.Id, which the upload
                    // below needs.
                    objContext.Load(objLibrary);
                    objContext.ExecuteQuery();
                    string strFile = Path.Combine(Path.GetTempPath(), "offer" + strUnique + ".txt");
                    File.WriteAllText(strFile, "3 rooms at 120 EUR");
                    cConnectionInfo objInfo = new cConnectionInfo { ConnectionType = cConnectionInfo.DBConnectionType.SPConnection, StrConnectionDBPath = strSite, DBUserName = "example", DBPassword = "example" };
                    bool blnDone = objHelper.AddItemInDocumentLibrary(objLibrary.Id, Path.GetFileName(strFile), strFile, strSite + "/Offers", objInfo, "No permission");
                    Console.WriteLine("uploaded: " + blnDone);
                    // Reads the uploaded file back by its server-relative URL, to show what the
                    // library now holds.
                    using (StreamReader objReader = new StreamReader(SP.File.OpenBinaryDirect(objContext, "/sites/example" + strUnique + "/Offers/" + Path.GetFileName(strFile)).Stream))
                        Console.WriteLine("in the library: " + objReader.ReadToEnd());
                }
                finally
                {
                    // The server is killed in finally, so it is stopped even when the upload
                    // throws.
                    objServer.Kill();
                }
            }
            catch (Exception ex) { new cErrorHandling(new StackTrace(1, true), ex, false); }
        }

        /// <summary>cDeleteMonitor: a folder watched for deleted items (the first deletion is cancelled) and for items
        /// dragged onto their own folder.</summary>
        static void DeleteMonitor()
        {
            if (!cCommonFunctions.LogAndCheck("DeleteMonitor", "LibraryExample.cProgram", "", "")) return;
            try
            {
                OL.MAPIFolder objFolder = NewFolder("Watched", "Draft", "to be deleted", "Notes", "dragged");
                cDeleteMonitor objMonitor = new cDeleteMonitor();
                objMonitor.AttachDeleteItemEvent((OL.Folder)objFolder);
                int intAsked = 0;
                // The handler sets Cancel on the first call only: intAsked++ == 0 gives true and
                // moves intAsked to 1, and every later call gives false.
                objMonitor.ItemDeleted += (object Item, ref bool Cancel) =>
                {
                    Console.WriteLine("deleting: " + ((dynamic)Item).Subject + (intAsked == 0 ? " (cancelled)" : ""));
                    Cancel = intAsked++ == 0;
                };
                objMonitor.ItemDragDroped += strEntryID => Console.WriteLine("dropped in its own folder: " + cCommonFunctions.OutlookApp.Session.GetItemFromID(strEntryID).Subject);
                // The first deletion, which the handler asks to cancel; the count printed next
                // shows whether the item stayed.
                objFolder.Items[1].Delete();
                Console.WriteLine("left after the cancelled deletion: " + objFolder.Items.Count);
                objFolder.Items[1].Delete();
                Console.WriteLine("left: " + objFolder.Items.Count);
                // a drag of the item onto its own folder; the monitor reports it after 500 ms (a WinForms timer)
                objFolder.Items[1].Move(objFolder);
                // Pumps Windows messages for one second, so the 500 ms timer of the monitor can
                // fire and report the move.
                for (DateTime dtEnd = DateTime.Now.AddSeconds(1); DateTime.Now < dtEnd; ) Application.DoEvents();
                // Detaches the monitor from the folder before the job ends.
                objMonitor.DetechDeleteItemEvent();
            }
            catch (Exception ex) { new cErrorHandling(new StackTrace(1, true), ex, false); }
        }

        /// <summary>cCalendarProcessor.RenameCalendar / RemoveCalendar: the XML files a caller writes, on the calendars of a
        /// new CB root folder.</summary>
        static void Calendar()
        {
            if (!cCommonFunctions.LogAndCheck("Calendar", "LibraryExample.cProgram", "", "")) return;
            try
            {
                CBStatic.setLangObject();
                string strNW = Path.Combine(Path.GetTempPath(), "LibraryExample CB " + strUnique);
                Directory.CreateDirectory(strNW);
                // The CB root is a new folder, with the run suffix, under All Public Folders.
                OL.MAPIFolder objRoot = cCommonFunctions.OutlookApp.Session.GetDefaultFolder(OL.OlDefaultFolders.olPublicFoldersAllPublicFolders).Folders.Add("CB " + strUnique, OL.OlDefaultFolders.olFolderInbox);
                new cCBOutlookCode().FixOutlookViewandPath(objRoot, strNW);
                // Saves the root's name, path, entry id and store id in the folder strNW, from
                // which LoadSettings reads them again.
                new cXMLSettings().SaveSettinginNetworkFolder(strNW, new cCBFolders { OLFolderName = objRoot.Name, NetworkPath = strNW,
                    OLFolderPath = objRoot.FolderPath, OlFolderEntryID = objRoot.EntryID, OLFolderStoreID = objRoot.StoreID });
                foreach (string strName in new[] { "Room 1", "Room 2" })
                {
                    // Each calendar gets its own temp XML file written by CreateMailbox, and a new
                    // processor then creates the calendar from that file.
                    string strFile = cCommonFunctions.GetTempFile();
                    CBStatic.CreateMailbox(strFile, CBStatic.cbCalendarType.PublicFolder, strName);
                    // The settings are read again from strNW for each processor instead of reusing
                    // one object.
                    new cCalendarProcessor(LoadSettings(strNW)).CreateCalendar(strFile);
                }
                Console.WriteLine("calendars: " + string.Join(", ", LoadSettings(strNW).Calendars.Keys));
                string strXML = cCommonFunctions.GetTempFile();
                // The rename request as an XML file, written as UTF-16, naming the old and the new
                // calendar name.
                File.WriteAllText(strXML, "<Calendar><OldName>Room 1</OldName><NewName>Board room</NewName></Calendar>", Encoding.Unicode);
                new cCalendarProcessor(LoadSettings(strNW)).RenameCalendar(strXML);
                Console.WriteLine("renamed: " + string.Join(", ", LoadSettings(strNW).Calendars.Keys) + "; folders: " + string.Join(", ", objRoot.Folders.Cast<OL.MAPIFolder>().Select(f => f.Name)));
                // The same temp file is overwritten with a removal request for the second
                // calendar.
                File.WriteAllText(strXML, "<Calendar><Name>Room 2</Name></Calendar>", Encoding.Unicode);
                new cCalendarProcessor(LoadSettings(strNW)).RemoveCalendar(strXML);
                Console.WriteLine("removed: " + string.Join(", ", LoadSettings(strNW).Calendars.Keys) + "; folders: " + string.Join(", ", objRoot.Folders.Cast<OL.MAPIFolder>().Select(f => f.Name)));
            }
            catch (Exception ex) { new cErrorHandling(new StackTrace(1, true), ex, false); }
        }

        /// <summary>cParseRecurringApps (008): the occurrences of the recurring bookings of a calendar in a period, with
        /// their host; a single booking is left out.</summary>
        static void Recurring()
        {
            if (!cCommonFunctions.LogAndCheck("Recurring", "LibraryExample.cProgram", "", "")) return;
            try
            {
                CBStatic.setLangObject();
                OL.MAPIFolder objCalendar = cCommonFunctions.OutlookApp.Session.GetDefaultFolder(OL.OlDefaultFolders.olFolderCalendar).Folders.Add("Room " + strUnique, OL.OlDefaultFolders.olFolderCalendar);
                // Tomorrow at midnight, the start of both the bookings and the period searched.
                DateTime dtStart = DateTime.Today.AddDays(1);
                foreach (string strSubject in new[] { "Team meeting", "Visit" })
                {
                    OL._AppointmentItem objApp = (OL._AppointmentItem)objCalendar.Items.Add(OL.OlItemType.olAppointmentItem);
                    objApp.Subject = strSubject;
                    objApp.Start = dtStart.AddHours(9);
                    objApp.Duration = 60;
                    // Both bookings get the text property CBUPHOST; it is printed as the host of
                    // each occurrence.
                    objApp.UserProperties.Add("CBUPHOST", OL.OlUserPropertyType.olText).Value = "alice";
                    if (strSubject == "Team meeting")
                    {
                        // Only the team meeting gets a pattern: weekly, 3 occurrences, so it falls
                        // on tomorrow, tomorrow + 7 and tomorrow + 14 days, all within the 30 days
                        // searched.
                        OL.RecurrencePattern objPattern = objApp.GetRecurrencePattern();
                        objPattern.RecurrenceType = OL.OlRecurrenceType.olRecursWeekly;
                        objPattern.Occurrences = 3;
                    }
                    objApp.Save();
                }
                // Searches from dtStart to dtStart + 30 days. Per the summary above, only the
                // three meeting occurrences come back and the single visit is left out.
                foreach (cAppItemProperties objApp in new CBOverviewNETLoader.cParseRecurringApps().GetRecurringAppointments(objCalendar, dtStart, dtStart.AddDays(30), "", new cSettings { ExtraBookingInformation = true }))
                    Console.WriteLine("occurrence: " + objApp.Start.ToString("yyyy-MM-dd HH:mm") + " " + objApp.Subject + ", " + objApp.Duration + " min, host " + objApp.Host);
            }
            catch (Exception ex) { new cErrorHandling(new StackTrace(1, true), ex, false); }
        }

        /// <summary>
        /// Reads the settings saved in strNW; the two ref variables start as null, and all four
        /// flags are false.
        /// </summary>
        static cSettings LoadSettings(string strNW)
        {
            if (!cCommonFunctions.LogAndCheck("LoadSettings", "LibraryExample.cProgram", "", "")) return null;
            try
            {
                OL.MAPIFolder objRoot = null;
                cCBFolders objFolder = null;
                return new cLoadCommonSettings().LoadSettings(strNW, ref objRoot, ref objFolder, false, false, false, false);
            }
            catch (Exception ex) { new cErrorHandling(new StackTrace(1, true), ex, false); }
            // Reached only after an exception. Callers read .Calendars on the result without a
            // check, so a failure ends their job in its catch.
            return null;
        }
    }
}
