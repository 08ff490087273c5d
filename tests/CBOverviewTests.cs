// Tests of the CB overview (008, CBOverviewNET.exe): its form loads the group's settings from the network folder
// and serves CBOverview.html; the tests call the form's script-callable methods as the page does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using CBCommonCodes;
using CBOverviewNETLoader.Forms;
using taltadex;
using Xunit;
using OL = Microsoft.Office.Interop.Outlook;

public class CBOverviewTests
{
    public class Booking { public string Subject { get; set; } public DateTime Start { get; set; } public DateTime EndDate { get; set; } public string EntryID { get; set; } }
    public class Calendar { public string EntryId { get; set; } public string StoreID { get; set; } public List<Booking> Appointments { get; set; } }

    static readonly DateTime dteFrom = DateTime.Today.AddDays(10), dteTo = DateTime.Today.AddDays(16).AddHours(23).AddMinutes(59);

    /// <summary>A CB group as 001 sets it up (CBCommonTests), with calendars Room 1 (singles) and Room 2 (a daily
    /// series from two days before the range to three days after it, one occurrence deleted and one moved).</summary>
    static string NewGroup()
    {
        string strNW = Path.Combine(Path.GetTempPath(), "cbo-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(strNW);
        cCommonFunctions.ProductName = "Calendar Browser";
        CBStatic.setLangObject();
        cCommonFunctions.GetOutlook("", "");
        OL.MAPIFolder objRoot = cCommonFunctions.OutlookApp.GetNamespace("MAPI").GetDefaultFolder(OL.OlDefaultFolders.olPublicFoldersAllPublicFolders)
            .Folders.Add("CB " + Guid.NewGuid().ToString("N"), OL.OlDefaultFolders.olFolderInbox);
        new cCBOutlookCode().FixOutlookViewandPath(objRoot, strNW);
        new cXMLSettings().SaveSettinginNetworkFolder(strNW, new cCBFolders { OLFolderName = objRoot.Name, NetworkPath = strNW,
            OLFolderPath = objRoot.FolderPath, OlFolderEntryID = objRoot.EntryID, OLFolderStoreID = objRoot.StoreID });
        OL.MAPIFolder objNull = null;
        cCBFolders objFolder = null;
        cSettings objSettings = new cLoadCommonSettings().LoadSettings(strNW, ref objNull, ref objFolder, false, false, false, false);
        foreach (string strName in new[] { "Room 1", "Room 2" })
        {
            string strFile = cCommonFunctions.GetTempFile();
            CBStatic.CreateMailbox(strFile, CBStatic.cbCalendarType.PublicFolder, strName);
            new cCalendarProcessor(objSettings).CreateCalendar(strFile);
        }
        OL.MAPIFolder objRoom1 = objRoot.Folders["Room 1"], objRoom2 = objRoot.Folders["Room 2"];
        Book(objRoom1, "Before", dteFrom.AddHours(-2), 60);
        Book(objRoom1, "At start", dteFrom, 30);
        Book(objRoom1, "Inside", dteFrom.AddDays(1).AddHours(10), 60);
        Book(objRoom1, "Ends at end", dteTo.AddMinutes(-30), 30);
        Book(objRoom1, "Past end", dteTo.AddMinutes(-30), 60);
        Book(objRoom1, "After", dteTo.AddHours(9), 60);
        OL._AppointmentItem objSeries = Book(objRoom2, "Daily", dteFrom.AddDays(-2).AddHours(8), 60);
        OL.RecurrencePattern objPattern = objSeries.GetRecurrencePattern();
        objPattern.RecurrenceType = OL.OlRecurrenceType.olRecursDaily;
        objPattern.Occurrences = 12;
        objSeries.Save();
        objSeries.GetRecurrencePattern().GetOccurrence(dteFrom.AddDays(3).AddHours(8)).Delete();
        OL._AppointmentItem objMoved = objSeries.GetRecurrencePattern().GetOccurrence(dteFrom.AddDays(4).AddHours(8));
        objMoved.Start = dteFrom.AddDays(4).AddHours(14);
        objMoved.Save();
        return strNW;
    }

    static OL._AppointmentItem Book(OL.MAPIFolder objFolder, string strSubject, DateTime dteStart, int intMinutes)
    {
        OL._AppointmentItem objApp = (OL._AppointmentItem)objFolder.Items.Add(OL.OlItemType.olAppointmentItem);
        objApp.Subject = strSubject;
        objApp.Start = dteStart;
        objApp.Duration = intMinutes;
        objApp.Save();
        return objApp;
    }

    /// <summary>The program's form for the group's network folder, shown (it loads the settings), and the page's
    /// overview request for the test range.</summary>
    static Dictionary<string, Calendar> Overview(frmMain frm)
    {
        frm.Show();
        Application.DoEvents();
        string strJson = frm.GetAppointments("{\"StartDate\":\"" + dteFrom.ToString("s") + "\",\"EndDate\":\"" + dteTo.ToString("s") + "\",\"HostName\":\"\"}");
        Dictionary<string, Calendar> objCalendars = new JavaScriptSerializer().Deserialize<Dictionary<string, Calendar>>(strJson);
        foreach (Booking b in objCalendars.Values.SelectMany(c => c.Appointments)) { b.Start = b.Start.ToLocalTime(); b.EndDate = b.EndDate.ToLocalTime(); }
        return objCalendars;
    }

    /// <summary>Singles that lie in the range (its edges included) and the series' occurrences in it, moved one at its new
    /// time, deleted one left out; nothing that starts before or ends after the range.</summary>
    [Fact]
    public void Overview_ReturnsBookingsOfTheRange()
    {
        using (frmMain frm = new frmMain(NewGroup()))
        {
            Dictionary<string, Calendar> objCalendars = Overview(frm);
            Assert.Equal(new[] { "Room 1", "Room 2" }, objCalendars.Keys.OrderBy(k => k).ToArray());
            Assert.Equal(new[] { "At start", "Inside", "Ends at end" }, objCalendars["Room 1"].Appointments.Select(b => b.Subject).ToArray());
            Assert.Equal(new[] { 0, 1, 2, 4, 5, 6 }.Select(d => dteFrom.AddDays(d).AddHours(d == 4 ? 14 : 8)).ToArray(),
                objCalendars["Room 2"].Appointments.Select(b => b.Start).ToArray());
            Assert.All(objCalendars["Room 2"].Appointments, b => Assert.Equal(new[] { "Daily", "60" }, new[] { b.Subject, ((int)(b.EndDate - b.Start).TotalMinutes).ToString() }));
        }
    }

    /// <summary>A create request at a slot of a calendar opens a new appointment in that calendar at that time.</summary>
    [Fact]
    public void CreateAppointment_OpensNewAppointmentAtSlot()
    {
        using (frmMain frm = new frmMain(NewGroup()))
        {
            Calendar objRoom = Overview(frm)["Room 1"];
            DateTime dteSlot = dteFrom.AddDays(2).AddHours(13.5);
            frm.CreateAppointment(objRoom.EntryId + " " + objRoom.StoreID + " " + dteSlot.ToString("yyyy-MM-dd HH:mm"));
            OL._AppointmentItem objNew = cCommonFunctions.OutlookApp.ActiveInspector().CurrentItem;
            Assert.Equal(dteSlot, objNew.Start);
            Assert.Equal(objRoom.EntryId, ((OL.MAPIFolder)objNew.Parent).EntryID);
            Assert.Equal("", objNew.BillingInformation);
        }
    }

    /// <summary>An open request opens the booking whose EntryID it names.</summary>
    [Fact]
    public void OpenAppointment_OpensTheBooking()
    {
        using (frmMain frm = new frmMain(NewGroup()))
        {
            Booking objBooking = Overview(frm)["Room 1"].Appointments.Single(b => b.Subject == "Inside");
            frm.OpenAppointment(objBooking.EntryID);
            OL._AppointmentItem objOpen = cCommonFunctions.OutlookApp.ActiveInspector().CurrentItem;
            Assert.Equal(new[] { objBooking.EntryID, "Inside" }, new[] { objOpen.EntryID, objOpen.Subject });
        }
    }
}
