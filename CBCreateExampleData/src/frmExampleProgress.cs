/*
 * Loads the shared settings through Outlook on a background worker, then shows an embedded page
 * whose script calls back into this form. A timer starts that worker after the form loads, and the
 * process ends if no settings load or calendars already exist. The page then passes JSON settings
 * and bookings to GenerateExampleData, and a second worker writes each calendar and its
 * appointments into Outlook. Meanwhile a 50 ms timer pushes the progress fields into the page.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Reflection;
using System.Security.Permissions;
using taltadex;
using System.Web.Script.Serialization;
using System.Runtime.InteropServices;
using CBCommonCodes;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace CBCreateExampleData
{
    [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
    [ComVisible(true)]
    public partial class frmExampleProgress : Form
    {
        /// <summary>
        /// Created on load with ExitOnOutlookClose set, and kept in a field so it stays referenced
        /// while the form lives.
        /// </summary>
        private cOutlookCloseEventHandler ObjOLClose;
        private Outlook.MAPIFolder ObjTempRoot; 
        /// <summary>
        /// The settings loaded by StartupCode, replaced by the page's JSON in GenerateExampleData.
        /// </summary>
        private cSettings objCommonSettings;
        /// <summary>
        /// Created lazily by Loader the first time it is shown and reused afterwards.
        /// </summary>
        private cAddLoader objLoader;

        /// <summary>
        /// Makes the DocumentCompleted work run only once, since the browser can raise that event
        /// more than once for one page.
        /// </summary>
        private bool IsDocCompleted = false;

        /// <summary>
        /// Progress state written by the bgOk worker and read every 50 ms by timProgress_Tick on
        /// the UI thread; the 1000 and 1 defaults only show until the SetProgress methods replace
        /// them.
        /// </summary>
        private long Progress1Max = 1000;
        private long Progress1Value = 1;
        private long Progress2Max = 1000;
        private long Progress2Value = 1;
        private string Progress1Text = "";
        private string Progress2Text = "";
        /// <summary>
        /// Cleared when GenerateExampleData starts, so btnClose stops ending the process once
        /// example data are being written.
        /// </summary>
        private bool CancelEnable = true;

        public frmExampleProgress()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the shared application values before the first LogAndCheck call, then only enables
        /// timStartup, so the slow Outlook work starts after the form is shown rather than inside
        /// Load.
        /// </summary>
        private void frmExampleProgress_Load(object sender, EventArgs e)
        {
            webBrowserExample.Visible = false;
            ObjOLClose = new cOutlookCloseEventHandler();
            ObjOLClose.ExitOnOutlookClose = true;

            cCommonFunctions.ApplicationVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
            cCommonFunctions.ApplicationName = "Calendar Browser Example Data";
            cCommonFunctions.ProductName = "Calendar Browser";
            cCommonFunctions.Is64Bit = cCommonFunctions.Is64BitOutlookInstalled();
            cCommonFunctions.IsExe = true;

            if (!cCommonFunctions.LogAndCheck("frmExampleProgress_Load", "CBCreateExampleData.frmExampleProgress", "", "")) { return; }
            try
            {
                this.BringToFront();
                timStartup.Enabled = true;
            }
            catch (Exception ex)
            {
                cErrorHandling eh = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Runs on the bgExampleData worker thread. If either the settings or the Outlook
        /// application is missing, the process ends at once. It also ends after a message when any
        /// calendar already exists, so example data are only added to an empty setup.
        /// </summary>
        private void StartupCode()
        {
            if (!cCommonFunctions.LogAndCheck("StartupCode", "CBCreateExampleData.Forms.frmExampleProgress", "", "")) { return; }
            try
            {
                string strMessage = "";

                string strCBExamplePath = Application.StartupPath;

                ObjTempRoot = null;
                cCBFolders ObCBFolders = null;

                cLoadCommonSettings ObjLoadCommonSettings = new cLoadCommonSettings();

                objCommonSettings = ObjLoadCommonSettings.LoadSettings(strCBExamplePath, ref ObjTempRoot, ref ObCBFolders, false, false, false, true, true);

                if ((objCommonSettings == null) || (cCommonFunctions.OutlookApp == null))
                {
                    Application.Exit();
                    Environment.Exit(0);
                }

                if (objCommonSettings.Calendars.Count > 0)
                {
                    strMessage = "Calendar Browser detected that calendars are already present. Example data cannot be installed in existing calendars.";
                    cCommonFunctions.ShowMessageBox(strMessage, MessageBoxButtons.OK);
                    Environment.Exit(0);
                }
            }
            catch (Exception ex)
            {
                cErrorHandling eh = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Shows the wait overlay when ShowLoader is true, creating it on first use; when false it
        /// hides it, and does nothing if it was never created.
        /// </summary>
        private void Loader(bool ShowLoader)
        {
            if (!cCommonFunctions.LogAndCheck("Loader", "CBCreateExampleData.Forms.frmExampleProgress", "", "")) { return; }
            try
            {

                if ((objLoader == null) && ShowLoader)
                {
                    objLoader = new cAddLoader(this, 12);
                }

                if (ShowLoader)
                {
                    objLoader.ShowLoader(CBStatic.objLang.LNGPLEASEWAIT, cCommonFunctions.ProductName);
                }

                if (!ShowLoader & (objLoader != null))
                {
                    objLoader.HideLoader();
                }
            }
            catch (Exception ex)
            {
                cErrorHandling eh = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        private void bgExampleData_DoWork(object sender, DoWorkEventArgs e)
        {
            StartupCode();
        }

        /// <summary>
        /// Back on the UI thread, hides the loader and points the browser at the example-data page.
        /// ObjectForScripting is set before Navigate so the page script can call the public
        /// GenerateExampleData and btnClose; the class is ComVisible for this.
        /// </summary>
        private void bgExampleData_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            Loader(false);
            //Please note that the webBrowserExample will be exposed to Script event binding later on

            webBrowserExample.Visible = true;

            webBrowserExample.ObjectForScripting = this;
            webBrowserExample.Navigate(CBStatic.GetCBHTMLPath("CBExampleData.html"));
        }

        /// <summary>
        /// Disabled first so it fires only once. The language object is set before Loader, which
        /// reads its please-wait text.
        /// </summary>
        private void timStartup_Tick(object sender, EventArgs e)
        {
            timStartup.Enabled = false;
            if (!cCommonFunctions.LogAndCheck("timStartup_Tick", "CBCreateExampleData.Forms.frmExampleProgress", "", "")) { return; }
            try
            {
                CBStatic.setLangObject();
                Loader(true);
                bgExampleData.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                cErrorHandling eh = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Called from the page script with two JSON strings: the settings, and a second settings
        /// object whose Calendars hold the rooms and bookings. The root folder is read before the
        /// shared settings object is replaced and set back afterwards, so the folder loaded from
        /// Outlook carries over. Example: an escaped pair \\/ in a payload becomes \/, which the
        /// serializer reads as a plain slash.
        /// </summary>
        public void GenerateExampleData(string SettingParameter, string BookingParameter)
        {
            if (!cCommonFunctions.LogAndCheck("GenerateExampleData", "CBCreateExampleData.Forms.frmExampleProgress", "", "")) { return; }
            CancelEnable = false;
            /*What HTML passes here is aJSON-notation. 
             * The JSON-notation needs to be converted to an object. In this case cSettings.
             * s cAppItemProperties all sub-objects of cSetttings are converted.
             * The pasted-over objects overwrites objCommonSettings. */
            JavaScriptSerializer js = new JavaScriptSerializer();
            // Raised to the maximum so large booking payloads stay within the serializer's length
            // limit.
            js.MaxJsonLength = Int32.MaxValue;

            SettingParameter = SettingParameter.Replace("\\\\/", "\\/");
            Outlook.MAPIFolder ObjTempFolder = objCommonSettings.GetRootFolder();
            objCommonSettings = js.Deserialize<cSettings>(SettingParameter);

            BookingParameter = BookingParameter.Replace("\\\\/", "\\/");
            cSettings Calendar = js.Deserialize<cSettings>(BookingParameter);
            objCommonSettings.Calendars = Calendar.Calendars;
            objCommonSettings.SetRootFolder(ObjTempFolder);

            // The progress timer starts before the worker, so the page sees updates from the first
            // calendar on.
            timProgress.Enabled = true;
            bgOk.RunWorkerAsync();
        }

        /// <summary>
        /// Creates one appointment in the given calendar folder from a booking. Returns false when
        /// LogAndCheck fails; any exception while creating or saving shows a message and ends the
        /// process.
        /// </summary>
        private bool AddAppointmentItem(Outlook.MAPIFolder oufFolder, cAppItemProperties cBooking)
        {
            bool AddAppointmentItem = true;
            if (!cCommonFunctions.LogAndCheck("AddAppointmentItem", "CBCreateExampleData.Forms.frmExampleProgress", "", "")) { return false; }

            try
            {
                Outlook._AppointmentItem oAppt;
                cOutlookCode ObjRead = new cOutlookCode();

                oAppt = (Outlook._AppointmentItem)oufFolder.Items.Add("IPM.Appointment");
                ObjRead.SetOLLongProperty(oAppt, "strOrders", cBooking.Booking);
                // The booking start is converted to local time, and the same local value also goes
                // into OriginalStartDate.
                oAppt.Start = cBooking.Start.ToLocalTime();
                oAppt.Duration = Convert.ToInt32(cBooking.Duration);
                oAppt.Categories = cBooking.Project;
                oAppt.Subject = cBooking.Subject;
                ObjRead.setOutlookItemUserPrperty(oAppt, "SafeOrganizer", cBooking.BookedBy, Outlook.OlUserPropertyType.olText);
                ObjRead.setOutlookItemUserPrperty(oAppt, "OriginalStartDate", cBooking.Start.ToLocalTime(), Outlook.OlUserPropertyType.olDateTime);
                ObjRead.setOutlookItemUserPrperty(oAppt, "OriginalDuration", cBooking.Duration, Outlook.OlUserPropertyType.olNumber);
            
                // The OCID is derived from BookedBy by CreateOCID and stored as a text user
                // property.
                string strOCID = CBStatic.CreateOCID(cBooking.BookedBy);
                ObjRead.setOutlookItemUserPrperty(oAppt, "OCID", strOCID, Outlook.OlUserPropertyType.olText);

                if (oAppt != null)
                {
                    // Reminders are turned off so the sample bookings raise no alerts.
                    oAppt.ReminderSet = false;
                    oAppt.Save();

                    oAppt.Close(Outlook.OlInspectorClose.olSave);

                    // Releases the COM wrapper fully by looping until its reference count reaches
                    // zero, so Outlook objects do not pile up across many appointments.
                    while (Marshal.ReleaseComObject(oAppt) > 0) { }
                }
            }

            catch
            {
                CBStatic.RunCBLoadGroup("");
                CBStatic.ShowMessageBox("Calendar Browser cannot create more example data." + Environment.NewLine + " Either the appointments limit in Outlook is reached or you have lost the connection to the network." + Environment.NewLine + "You should restart MS Outlook now.", MessageBoxButtons.OK);
                Environment.Exit(0);
                AddAppointmentItem = false;
            }

            // A collection is forced after every item to free leftover COM wrappers during long
            // runs.
            GC.Collect();

            return AddAppointmentItem;
        }

        /// <summary>
        /// Public so the page script can call it; it ends the process only while CancelEnable is
        /// still true, that is, before GenerateExampleData has started.
        /// </summary>
        public void btnClose()
        {
            if (CancelEnable)
            {
                Environment.Exit(0);
            }
        }

        /// <summary>
        /// Runs on the bgOk worker thread. For each calendar it saves the resource description with
        /// a value from getNoSeat, opens the calendar's subfolder and adds its appointments, then
        /// saves the settings once. Example: three calendars set Progress1Max to 3, and
        /// Progress1Value counts 1, 2, 3; a calendar with 40 bookings resets the second bar to 40
        /// and 0 first.
        /// </summary>
        private void bgOk_DoWork(object sender, DoWorkEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("bgOk_DoWork", "CBCreateExampleData.Forms.frmExampleProgress", "", "")) { return; }
            Outlook.MAPIFolder oufFolder = null;

            Progress2Text = "Please Wait...Initializing....";

            SetProgress1Perameres(objCommonSettings.Calendars.Count, 0, "");
            foreach(KeyValuePair<string,cResourceDescription>Pair in objCommonSettings.Calendars)
            {
                Progress1Value++;
                cResourceDescription Val = Pair.Value;
                Val.SaveResourceDesc(Pair.Value.ResourceDescHTML, Pair.Value.HourlyRate.ToString(), Pair.Value.HourlyRateII.ToString(), getNoSeat(Pair.Value.ResourceName), false, objCommonSettings.GetRootFolder());
                cOutlookBooking ObjOutlookBooking = new cOutlookBooking(objCommonSettings);
                oufFolder = ObjOutlookBooking.GetSubFolder(Pair.Value.ResourceName);
                SetProgress2Perameres(Pair.Value.Appointments.Count, 0, "Please wait.... Working with " + Pair.Value.ResourceName);

                foreach (cAppItemProperties AppItemProperties in Pair.Value.Appointments)
                {
                    Progress2Value++;
                    AddAppointmentItem(oufFolder, AppItemProperties);
                }
            }

            //Save the setting and calendars.... No porticular order...
            objCommonSettings.SaveSettings();
            CBStatic.RunCBLoadGroup("");

            // The success message is shown only if no error state was recorded during the run.
            if (cCommonFunctions.ErrorStateProperty != cCommonFunctions.ErrorState.Error)
            {
                cCommonFunctions.ShowMessageBox("Examples created without problems!", MessageBoxButtons.OK);
            }
        }

        private void SetProgress1Perameres(long PMax, long PVal, string PText)
        {
            Progress1Max = PMax;
            Progress1Value = PVal;
            Progress1Text = PText;
        }

        private void SetProgress2Perameres(long PMax, long PVal, string PText)
        {
            Progress2Max = PMax;
            Progress2Value = PVal;
            Progress2Text = PText;
        }

        private void timProgress_Tick(object sender, EventArgs e)
        {
            // Passes max, value and text to the page's JavaScript functions
            // startCalendarProgressbar and startAppointmentProgressbar.
            if (webBrowserExample.Document == null) return;
            webBrowserExample.Document.InvokeScript("startCalendarProgressbar", new Object[] { Progress1Max, Progress1Value, Progress1Text });
            webBrowserExample.Document.InvokeScript("startAppointmentProgressbar", new Object[] {Progress2Max, Progress2Value, Progress2Text });
        }

        /// <summary>
        /// Closing the form ends Application.Run in Main, and with it the program.
        /// </summary>
        private void bgOk_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("bgOk_RunWorkerCompleted", "CBCreateExampleData.Forms.frmExampleProgress", "", "")) { return; }
            try
            {
                if (e.Error != null)
                {
                    cErrorHandling ehWorker = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), e.Error, false);
                }
                Close();
            }
            catch (Exception ex)
            {
                cErrorHandling eh = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }

            Close();
        }

        /// <summary>
        /// The 1x1 transparent button is the form's CancelButton, so pressing Escape lands here.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            btnClose();
        }

        /// <summary>
        /// Returns a fixed number for the known sample resource names, compared after ToLower. Any
        /// other name gets rnd.Next(20, 100) + 5, which lies between 25 and 104; for example, a
        /// draw of 37 gives 42.
        /// </summary>
        private int getNoSeat(string strResourceName)
        {
            if (!cCommonFunctions.LogAndCheck("getNoSeat", "CBCreateExampleData.cCBExampleData", "", "")) { return 0; }
            int intReturn;

            Random rnd = new Random();

            #region Switch-switch

            switch (strResourceName.ToLower())
            {
                case "basement":
                    intReturn = 50;
                    break;
                case "cafeteria level 2":
                    intReturn = 40;
                    break;
                case "cafeteria level 4":
                    intReturn = 60;
                    break;
                case "conf room a":
                    intReturn = 300;
                    break;
                case "conf room b":
                    intReturn = 20;
                    break;
                case "gymnasium":
                    intReturn = 200;
                    break;
                case "helpdesk":
                    intReturn = 3;
                    break;
                case "pantry":
                    intReturn = 20;
                    break;
                case "projection room":
                    intReturn = 100;
                    break;
                case "reception area":
                    intReturn = 12;
                    break;
                case "terrace":
                    intReturn = 10;
                    break;
                default:
                    intReturn = Convert.ToInt32(rnd.Next(20, 100) + 5);
                    break;
            }

            #endregion

            return intReturn;
        }

        /// <summary>
        /// On the first completion only, starts the binding timer at 100 ms, hides the loader and
        /// shows the browser.
        /// </summary>
        private void webBrowserExample_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("webBrowserExample_DocumentCompleted", "CBCreateExampleData.Forms.frmExampleProgress", "", "")) { return; }
            try
            {
                if (!IsDocCompleted)
                {
                    timHTMLBinding.Interval = 100;
                    timHTMLBinding.Enabled = true;
                    IsDocCompleted = true;
                    Loader(false);
                    webBrowserExample.Visible = true;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling eh = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Only switches itself off, so it runs once per enable.
        /// </summary>
        private void timHTMLBinding_Tick(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("timHTMLBinding_Tick", "CBCreateExampleData.Forms.frmExampleProgress", "", "")) { return; }
            try
            {
                timHTMLBinding.Enabled = false;
            }
            catch (Exception ex)
            {
                cErrorHandling eh = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

    }
}
