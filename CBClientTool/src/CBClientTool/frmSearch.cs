/*
 * Dialog that lists the group's calendars with no booking in a chosen time span and hands the
 * picked calendar back to the caller. The search handler is wired to Shown as well as to the
 * Search button, so the list fills as soon as the dialog opens. OK resolves the selected name to
 * its folder through the same settings map, copies both picker values and closes. The caller then
 * reads IsOKPressed, CreateAppIN, dteStartTime and dteEndTime.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CBCommonCodes;
using taltadex;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace CBClientTool
{
    /// <summary>
    /// Search of the CB group: lists the calendars that have no booking in the chosen time. OK books in the
    /// selected one: IsOKPressed, CreateAppIN, dteStartTime and dteEndTime tell the caller.
    /// </summary>
    public class frmSearch : Form
    {
        private DateTimePicker dtpStart;
        private DateTimePicker dtpEnd;
        private Button btnSearch;
        private ListBox lstCalendars;
        private Button btnOK;
        private Button btnCancel;
        /// <summary>
        /// Search and OK both read its Calendars map from display name to resource description, so
        /// every listed name is a key of that map.
        /// </summary>
        private cSettings objSettings;

        /// <summary>
        /// True when OK was pressed with a calendar selected
        /// </summary>
        public bool IsOKPressed = false;
        /// <summary>
        /// The calendar to book in
        /// </summary>
        public Outlook.MAPIFolder CreateAppIN = null;
        /// <summary>
        /// Set only by OK, from the pickers at that moment, even if they were changed after the
        /// last search.
        /// </summary>
        public DateTime dteStartTime;
        public DateTime dteEndTime;

        public frmSearch(cSettings objSettings)
        {
            this.objSettings = objSettings;
            InitializeComponent();
            Text = CBStatic.objLang.LNGSEARCH;
            btnSearch.Text = CBStatic.objLang.LNGSEARCH;
            btnOK.Text = CBStatic.objLang.LNGOK;
            btnCancel.Text = CBStatic.objLang.LNGCANCEL;
            // Midnight today plus the current hour plus one gives the next whole hour: at 14:37
            // start is 15:00 and end 16:00; at 23:10 AddHours(24) gives 00:00 of the next day.
            DateTime dteNext = DateTime.Today.AddHours(DateTime.Now.Hour + 1);
            dtpStart.Value = dteNext;
            dtpEnd.Value = dteNext.AddHours(1);
        }

        /// <summary>
        /// Lists the group's calendars that are free from start to end
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("btnSearch_Click", "CBClientTool.frmSearch", "", "")) return;
            try
            {
                lstCalendars.Items.Clear();
                foreach (string strCalendar in objSettings.Calendars.Keys)
                {
                    Outlook.MAPIFolder objFolder = objSettings.Calendars[strCalendar].GetOutlookFolder(false);
                    // Calendars whose folder is null are skipped, and only an empty
                    // TimeBookingInfoSQL result for the picked span, with an empty EntryID, puts
                    // the name in the list.
                    if (objFolder != null && string.IsNullOrEmpty(new cCBRedemption().TimeBookingInfoSQL("", dtpStart.Value, dtpEnd.Value, objFolder)))
                        lstCalendars.Items.Add(strCalendar);
                }
                if (lstCalendars.Items.Count > 0) lstCalendars.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Books in the selected calendar
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("btnOK_Click", "CBClientTool.frmSearch", "", "")) return;
            try
            {
                // With nothing selected the dialog stays open and the public fields keep their
                // values.
                if (lstCalendars.SelectedItem == null) return;
                CreateAppIN = objSettings.Calendars[(string)lstCalendars.SelectedItem].GetOutlookFolder(false);
                dteStartTime = dtpStart.Value;
                dteEndTime = dtpEnd.Value;
                // The dialog closes even when the folder can't be loaded, so a false flag covers
                // both Cancel and a failed load.
                IsOKPressed = CreateAppIN != null;
                Close();
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        private void InitializeComponent()
        {
            this.dtpStart = new DateTimePicker { Name = "dtpStart", Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm", Location = new Point(12, 12), Width = 150 };
            this.dtpEnd = new DateTimePicker { Name = "dtpEnd", Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy-MM-dd HH:mm", Location = new Point(170, 12), Width = 150 };
            this.btnSearch = new Button { Name = "btnSearch", Location = new Point(328, 10), Width = 80 };
            this.lstCalendars = new ListBox { Name = "lstCalendars", Location = new Point(12, 44), Size = new Size(396, 160) };
            this.btnOK = new Button { Name = "btnOK", Location = new Point(246, 212), Width = 80 };
            this.btnCancel = new Button { Name = "btnCancel", Location = new Point(328, 212), Width = 80, DialogResult = DialogResult.Cancel };
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.Controls.AddRange(new Control[] { this.dtpStart, this.dtpEnd, this.btnSearch, this.lstCalendars, this.btnOK, this.btnCancel });
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(420, 246);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Shown += new EventHandler(this.btnSearch_Click);
        }
    }
}
