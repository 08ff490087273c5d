/*
 * Lets the user add a resource calendar as a public folder, a mailbox calendar or an existing
 * folder picked by browsing. Load and the three option handlers rearrange the same controls. In
 * the first two modes the name box is wide and typed into. In path mode it is narrowed and locked,
 * and Browse fills it from a folder picker. OK turns the trimmed text and the checked option into
 * a CBStatic.CreateMailbox call and, on success, hands the result to cCalendarProcessor with the
 * settings given to the constructor. Every handler runs only when LogAndCheck returns true and
 * passes exceptions to cErrorHandling instead of throwing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using taltadex;
using System.Diagnostics;

namespace CBCommonCodes
{
    public partial class frmAddResource : Form
    {
        /// <summary>
        /// Settings from the caller, kept only to pass to cCalendarProcessor when OK creates the
        /// calendar.
        /// </summary>
        private cSettings _objCommonSettings;
        public frmAddResource(cSettings objCommonSettings)
        {
            InitializeComponent();
            _objCommonSettings = objCommonSettings;
        }

        /// <summary>
        /// Sets the typed-name layout that matches the public folder option, which the designer
        /// checks by default. Browse is hidden and the name box is 358 pixels wide, ending at x =
        /// 381, just left of OK at 387.
        /// </summary>
        private void frmAddResource_Load(object sender, EventArgs e)
        {
            if (taltadex.cCommonFunctions.LogAndCheck("frmAddResource_Load", "CBCommonCodes.frmAddResource"))
            {
                try
                {

                    btnBrowse.Visible = false;
                    btnOK.Location = new Point(387, 88);
                    btnCancel.Location = new Point(468, 88);
                    btnBrowse.Location = new Point(306, 88);
                    txtResourceName.Location = new Point(23, 90);
                    txtResourceName.Size = new System.Drawing.Size(358, 20);
                    txtResourceName.Enabled = true;
                    // The designer leaves key names such as LNGOK as control texts, so captions
                    // are applied here once the controls exist.
                    SetCaption();
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new StackTrace(true), ex);
                }
            }
        }



        private void SetCaption()
        {
            if (taltadex.cCommonFunctions.LogAndCheck("SetCaption", "CBCommonCodes.frmAddResource"))
            {
                try
                {
                    CBStatic.objLang.objMultiLang.SetFormCaptions(this);
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new StackTrace(true), ex);
                }
            }
        }

        /// <summary>
        /// Path mode shortens the name box to 277 pixels so it ends at x = 300, leaving room for
        /// Browse at 306. The box is disabled, so the path can only come from the folder picker.
        /// CheckedChanged fires both when this option becomes checked and when it becomes
        /// unchecked, and this handler does not read Checked.
        /// </summary>
        private void optAddBYPath_CheckedChanged(object sender, EventArgs e)
        {
            if (taltadex.cCommonFunctions.LogAndCheck("optAddBYPath_CheckedChanged", "CBCommonCodes.frmAddResource"))
            {
                try
                {

                    btnBrowse.Visible = true;
                    btnOK.Location = new Point(387, 88);
                    btnCancel.Location = new Point(468, 88);
                    btnBrowse.Location = new Point(306, 88);
                    txtResourceName.Location = new Point(23, 90);
                    txtResourceName.Size = new System.Drawing.Size(277, 20);
                    txtResourceName.Enabled = false;
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new StackTrace(true), ex);
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (taltadex.cCommonFunctions.LogAndCheck("btnCancel_Click", "CBCommonCodes.frmAddResource"))
            {
                Close();
            }
        }

        /// <summary>
        /// The chosen folder's FolderPath fills the name box. A null result empties the box, so a
        /// later OK shows the empty-name message instead of reusing an older path.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            if (taltadex.cCommonFunctions.LogAndCheck("btnBrowse_Click", "CBCommonCodes.frmAddResource"))
            {
                try
                {
                    taltadex.cRedemption extRed = new taltadex.cRedemption();
                    Redemption.RDOFolder objFld = extRed.PickRDOFolder(1, CBStatic.objLang.LNGNOTCALEDARFOLDER);
                    if (objFld != null)
                    {
                        txtResourceName.Text = objFld.FolderPath;
                    }
                    else
                    {
                        txtResourceName.Text = "";
                    }
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new StackTrace(true), ex);
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (taltadex.cCommonFunctions.LogAndCheck("btnOK_Click", "CBCommonCodes.frmAddResource"))
            {
                string CalendarName;
                taltadex.cOutlookCode objOlCode = new taltadex.cOutlookCode();
                try
                {

                    CalendarName = txtResourceName.Text.Trim();
                    // A name that is empty after trimming shows a message and returns before
                    // Close, so the form stays open for another try.
                    if (!string.IsNullOrEmpty(CalendarName))
                    {
                        // The type starts as PublicFolder and each checked option overwrites it in
                        // turn. With optMailbox checked, for example, the type ends as
                        // MailBoxCalendar.
                        CBStatic.cbCalendarType calType = new CBStatic.cbCalendarType();
                        calType = CBStatic.cbCalendarType.PublicFolder;
                        if (optPublicFolder.Checked)
                        {
                            calType = CBStatic.cbCalendarType.PublicFolder;
                        }
                        if (optMailbox.Checked)
                        {
                            calType = CBStatic.cbCalendarType.MailBoxCalendar;
                        }
                        if (optAddBYPath.Checked)
                        {
                            calType = CBStatic.cbCalendarType.ExistingCalendar;
                        }
                        // CreateMailbox gets a fresh temp file path with the type and name. Only
                        // when it returns true is the same path given to CreateCalendar, and that
                        // path is the only link between the two calls.
                        string strtempFile = taltadex.cCommonFunctions.GetTempFile();
                        if (CBStatic.CreateMailbox(strtempFile, calType, CalendarName))
                        {
                            cCalendarProcessor x = new cCalendarProcessor(_objCommonSettings);
                            x.CreateCalendar(strtempFile);
                        }
                    }
                    else
                    {
                        CBStatic.ShowMessageBox(CBStatic.objLang.LNGCALENDERNAMECANNOTBEEMPTY, MessageBoxButtons.OK);
                        return;
                    }
                    // Reached for any non-empty name, so the form closes even when CreateMailbox
                    // returns false. Only an exception keeps it open.
                    Close();
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new StackTrace(true), ex);
                }
            }
        }

        /// <summary>
        /// Restores the wide, editable name box and hides Browse, the same layout Load sets.
        /// </summary>
        private void optPublicFolder_CheckedChanged(object sender, EventArgs e)
        {
            if (taltadex.cCommonFunctions.LogAndCheck("optPublicFolder_CheckedChanged", "CBCommonCodes.frmAddResource"))
            {
                try
                {
                    btnBrowse.Visible = false;
                    btnOK.Location = new Point(387, 88);
                    btnCancel.Location = new Point(468, 88);
                    btnBrowse.Location = new Point(306, 88);
                    txtResourceName.Location = new Point(23, 90);
                    txtResourceName.Size = new System.Drawing.Size(358, 20);
                    txtResourceName.Enabled = true;
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new StackTrace(true), ex);
                }
            }
        }

        /// <summary>
        /// Mailbox mode uses the same typed-name layout as the public folder option.
        /// </summary>
        private void optMailbox_CheckedChanged(object sender, EventArgs e)
        {
            if (taltadex.cCommonFunctions.LogAndCheck("optMailbox_CheckedChanged", "CBCommonCodes.frmAddResource"))
            {
                try
                {
                    btnBrowse.Visible = false;
                    btnOK.Location = new Point(387, 88);
                    btnCancel.Location = new Point(468, 88);
                    btnBrowse.Location = new Point(306, 88);
                    txtResourceName.Location = new Point(23, 90);
                    txtResourceName.Size = new System.Drawing.Size(358, 20);
                    txtResourceName.Enabled = true;
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new StackTrace(true), ex);
                }
            }
        }

        private void txtResourceName_KeyPress(object sender, KeyPressEventArgs e)
        {
        }


    }
}
