/*
 * Hosts the overview page CBOverview.html in a WebBrowser for the CB group whose settings are in the
 * folder the program runs in. The page reaches this form through ObjectForScripting: GetAppointments
 * returns the bookings of the group's calendars for a date range (cMixedAppointmentExporter),
 * CreateAppointment and OpenAppointment hand the page's requests to cAppointmentCreator and
 * cAppointmentOpener.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using CBCommonCodes;
using taltadex;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;

namespace CBOverviewNETLoader.Forms
{
    [ComVisible(true), ClassInterface(ClassInterfaceType.AutoDispatch)]
    public partial class frmMain : Form
    {
        /// <summary>The folder holding the group's CBFOLDERSETTINGS.xml (the network folder).</summary>
        private string strStartupPath;
        private cSettings ObjCommonSettings;

        public frmMain(string StartupPath)
        {
            strStartupPath = StartupPath;
            InitializeComponent();
        }

        /// <summary>Loads the group's settings (no licence nag, no new-calendar prompt), then shows the page.</summary>
        private void frmMain_Load(object sender, EventArgs e)
        {
            CBStatic.setLangObject();
            this.Text = "Calendar Browser " + CBStatic.objLang.LNGOVERVIEWFORM;
            cCommonFunctions.ApplicationName = CBExeName.CBOverView;
            cCommonFunctions.ProductName = "Calendar Browser";
            cCommonFunctions.IsExe = true;
            if (cCommonFunctions.LogAndCheck("frmMain_Load", "CBOverviewNETLoader.Forms.frmMain", "", "") == false) return;
            try
            {
                MAPIFolder rootItem = null;
                cCBFolders objCBFolder = null;
                ObjCommonSettings = new cLoadCommonSettings().LoadSettings(strStartupPath, ref rootItem, ref objCBFolder, false, false, false, false);
                webOverview.ObjectForScripting = this;
                webOverview.Navigate(CBStatic.GetCBHTMLPath("CBOverview.html"));
            }
            catch (Exception ex)
            {
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Dates is the page's JSON of cDates (StartDate, EndDate as "yyyy-MM-ddTHH:mm:ss", HostName or "" for
        /// every host). Returns the JSON of the calendars by name, each with its Appointments in that range
        /// (recurring ones once per occurrence), or "" on failure.
        /// </summary>
        public string GetAppointments(string Dates)
        {
            if (cCommonFunctions.LogAndCheck("GetAppointments", "CBOverviewNETLoader.Forms.frmMain", "", "") == false) return "";
            try
            {
                JavaScriptSerializer json = new JavaScriptSerializer();
                cDates objDates = json.Deserialize<cDates>(Dates);
                cMixedAppointmentExporter objExporter = new cMixedAppointmentExporter(objDates.HostName);
                objExporter.StartDate = objDates.StartDate;
                objExporter.EndDate = objDates.EndDate;
                objExporter.Process(ObjCommonSettings);
                return json.Serialize(objExporter.Calendars);
            }
            catch (Exception ex)
            {
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }

        /// <summary>Opens a new appointment at a slot: Parameters is "&lt;calendar EntryId&gt; &lt;StoreID&gt; &lt;start&gt;".</summary>
        public void CreateAppointment(string Parameters)
        {
            if (cCommonFunctions.LogAndCheck("CreateAppointment", "CBOverviewNETLoader.Forms.frmMain", "", "") == false) return;
            try
            {
                new cAppointmentCreator().Process(Parameters);
            }
            catch (Exception ex)
            {
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>Opens a booking: Parameters is "&lt;EntryID&gt;" or "&lt;EntryID&gt; &lt;StoreID&gt;".</summary>
        public void OpenAppointment(string Parameters)
        {
            if (cCommonFunctions.LogAndCheck("OpenAppointment", "CBOverviewNETLoader.Forms.frmMain", "", "") == false) return;
            try
            {
                new cAppointmentOpener().Process(Parameters);
            }
            catch (Exception ex)
            {
                cErrorHandling objEr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
    }
}
