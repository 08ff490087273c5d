/*
 * Drives the registration dialog. On load it builds a cRegistration object, asks it for the
 * current licence state, and then shows or hides controls for one of four layouts: unsubscribed,
 * expired, already registered, or trial with a day count. The Register button checks the e-mail
 * and key format locally before passing both to cRegistration.GetRegStatus. The result is reported
 * to the caller through the public fields IsOK, IsCancel, objRegStatus and strClientDateTime.
 * objRegister must exist before setFormProperties runs, because CheckRemainingDays reads and
 * writes it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Text.RegularExpressions;
using System.Diagnostics;
using System.Linq;

namespace taltadex
{
    public partial class frmLicense : Form
    {
        #region "Private variables"
            private Icon FormIcon = null;
            private Image backgroundImage = null;
            private Image LogoImage = null;
            private Image LogoBottomImage = null;
            private String strBothFields = null;
            private String strValidEmail = null;
            /// <summary>
            /// Required first dash-separated segment of any serial key the user types;
            /// btnRegister_Click compares it exactly, case included.
            /// </summary>
            private String strCheckKey = null;
            private String strInvalidKey = null;
            private String OneYearOld;
            /// <summary>
            /// Passed to every GetRegStatus call and replaced with objRegister.Clientdatetime after
            /// a registration attempt, so the caller can read back the refreshed value.
            /// </summary>
            public String strClientDateTime = null;
            /// <summary>
            /// Replaced after the state check in setFormProperties and again after a registration
            /// attempt, so it always mirrors the last objRegister.status mapped through
            /// RegStatusStringtoObject.
            /// </summary>
            public cCommonFunctions.RegStatus objRegStatus;
            private String msgNoInternetConnection = null;
            public cRegistration objRegister;
            /// <summary>
            /// Set only when registration ends in Register or NewRegister; this, not IsCancel, is
            /// what marks a successful registration.
            /// </summary>
            public bool IsOK = false;
            public bool IsCancel = false;
            private String strKeyFormat = null;
            private String strThankYou = null;
            private bool UseFileDateForTrial = false;
            /// <summary>
            /// Copied into objRegister during Load, so it must be set before the form is shown to
            /// have any effect.
            /// </summary>
            public string strProductForRegistration = "";
            private Icon icon1;
            private Bitmap bitmap;
            private Icon icon2;
            private Icon icon3;
            private string p1;
            private string p2;
            private string p3;
            private string p4;
            private string ClientDateTime;
            private cCommonFunctions.RegStatus regStatus;
            private string p5;
            private string p6;
            private string CBKeyFormat;
            private string p7;
        public string strProductRegName { get; set; }
        #endregion
        #region "Constants"
        #endregion
        #region "Constructors"
            /// <summary>
            /// Custom constructor
            /// </summary>
            public frmLicense(Icon formicon, Image backimage, Image logo, Image bottomLogo, string strEnterBothFields, string strValidEmailId, string strCheckkey, string strInvalid,
                            string strDateTime ,cCommonFunctions.RegStatus Status, String _msgNoInternetConnection,
            String oneYearOld, String _strKeyFormat, String _strThankYou, bool _UseFileDateForTrial)
            {
                 // Only stores the images and localized message strings; nothing is shown until
                 // Load, so InitializeComponent running last is harmless.
                 LogoImage = logo;
                 LogoBottomImage = bottomLogo;
                 backgroundImage = backimage;
                 strBothFields = strEnterBothFields;
                 strValidEmail = strValidEmailId;
                 strCheckKey = strCheckkey;
                 strInvalidKey = strInvalid;
                 strClientDateTime = strDateTime;
                 FormIcon = formicon;
                 objRegStatus = Status;
                 msgNoInternetConnection = _msgNoInternetConnection;
                 OneYearOld = oneYearOld;
                 strKeyFormat = _strKeyFormat;
                 strThankYou = _strThankYou;
                 UseFileDateForTrial = _UseFileDateForTrial;
                InitializeComponent();
            }
            public frmLicense(Icon icon1, Bitmap bitmap, Icon icon2, Icon icon3, string p1, string p2, string p3, string p4, string ClientDateTime, cCommonFunctions.RegStatus regStatus, string p5, string p6, string CBKeyFormat, string p7)
                : this(icon1, bitmap, icon2.ToBitmap(), icon3.ToBitmap(), p1, p2, p3, p4, ClientDateTime, regStatus, p5, p6, CBKeyFormat, p7, false)
            {
                this.icon1 = icon1;
                this.bitmap = bitmap;
                this.icon2 = icon2;
                this.icon3 = icon3;
                this.p1 = p1;
                this.p2 = p2;
                this.p3 = p3;
                this.p4 = p4;
                this.ClientDateTime = ClientDateTime;
                this.regStatus = regStatus;
                this.p5 = p5;
                this.p6 = p6;
                this.CBKeyFormat = CBKeyFormat;
                this.p7 = p7;
            }
        #endregion
            #region "Form Load"
        /// <summary>
        /// form load event
        /// </summary>
        private void frmLicense_Load(object sender, EventArgs e)
        {
            #region "Error handling"
            // Every handler here starts with this gate: when LogAndCheck returns false the method
            // does nothing at all.
            if (!cCommonFunctions.LogAndCheck("frmLicense_Load", "taltadex.Registration.frmLicense", "", ""))
                return;
            #endregion

            try
            {
                // Keeps the dialog in front while the loader overlay is up; TopMost is cleared
                // again both on success and in the catch block.
                TopMost = true;
                cAddLoader Loader = new cAddLoader(this, 12f);
                Loader.ShowLoader("", cCommonFunctions.ProductName);
                // Must come before setFormProperties, whose call to CheckRemainingDays
                // dereferences objRegister.
                objRegister = new cRegistration(OneYearOld);
                objRegister.strProductForRegistration = this.strProductForRegistration;
                // The shared registry name is overridden only when a name was supplied; otherwise
                // the global value is left as it is.
                if (!string.IsNullOrEmpty(this.strProductRegName))
                {
                    cCommonFunctions.strProductRegistryName = this.strProductRegName;
                }
                setFormProperties();
                Loader.HideLoader();
                TopMost = false;
                txtemail.Focus();
            }
            catch (Exception exp)
            {
                // Exceptions are handed to cErrorHandling and not rethrown, so the dialog stays
                // open in whatever state it reached.
                cErrorHandling ErrH = new cErrorHandling(new StackTrace(1, true), exp, false);
                    TopMost = false;
            }
        }

        #endregion
        #region "Functions"

            #region "Set form properties"
            /// <summary>
            /// set form all properties
            /// </summary>
            private void setFormProperties()
            {
                #region "Error handling"
                if (!cCommonFunctions.LogAndCheck("setFormProperties", "taltadex.Registration.frmLicense", "", ""))
                    return;
                #endregion
                try
                {
                    BackgroundImage = backgroundImage;
                    pbLogo.BackgroundImage = LogoImage;
                    pbLogo.BackgroundImageLayout = ImageLayout.Center;
                    pbBottomLogo.BackgroundImage = LogoBottomImage;
                    FormBorderStyle = FormBorderStyle.FixedSingle;
                    Icon = FormIcon;
                    lblKeyFormat.Text = strKeyFormat;
                    lblPleaseWait.Visible = false;
                    pnlUnsubscribe.Visible = false;
                    txtemail.Focus();
                    string CheckRemainingDaysStatus = "";
                    // Returns either a day count such as "12", one of the keywords "UnSubscribe",
                    // "Expire" or "Register", or "" when the check failed or the status was not
                    // recognised.
                    CheckRemainingDaysStatus = CheckRemainingDays();
                    // objRegister.status has just been refreshed by CheckRemainingDays, so the
                    // public status matches the layout chosen below.
                    objRegStatus = cCommonFunctions.RegStatusStringtoObject(objRegister.status);
                    // Unsubscribed layout: the entry fields and the Register button are hidden,
                    // and the message panel is shown. In its text, " Common Codes" is removed and
                    // <BR> markers become real line breaks.
                    if (CheckRemainingDaysStatus == "UnSubscribe")
                    {
                        pbLogo.Visible = true;
                        lblSerialKey.Visible = false;
                        txtemail.Visible = false;
                        lblSerialKey.Visible = false;
                        txtkey.Visible = false;
                        lblKeyFormat.Visible = false;
                        lblUnsubscribed.Text = lblUnsubscribed.Text.Replace(" Common Codes", "").Replace("<BR>", Environment.NewLine);
                        pnlUnsubscribe.Visible = true;
                        btnRegister.Visible = false;
                        lblRemainigDays.Visible = false;
                        lblMail.Visible = false;
                        pnlUnsubscribe.Visible = true;
                    }
                    else if (CheckRemainingDaysStatus == "Expire")
                    {
                        pbLogo.Visible = true;
                        lblSerialKey.Visible = true;
                        txtemail.Visible = true;
                        lblSerialKey.Visible = true;
                        txtkey.Visible = true;
                        lblKeyFormat.Visible = true;
                        pnlUnsubscribe.Visible = true;
                        btnRegister.Visible = true;
                        lblRemainigDays.Visible = true;
                        lblMail.Visible = true;
                        lblDescription.Visible = true;
                        pnlUnsubscribe.Visible = false;
                        lblRemainigDays.Text = lblRemainigDays.Text.Replace("[DAYS]", "0");
                    }
                    else if (CheckRemainingDaysStatus == "Register")
                    {
                        pbLogo.Visible = false;
                        lblThankYou.Visible = true;
                        lblThankYou.Text = lblThankYou.Text.Replace("[PRODUCT]", cCommonFunctions.ProductName);
                        lblRemainigDays.Visible = false;
                        lblUnsubscribed.Visible = false;
                        lblMail.Visible = false;
                        txtemail.Visible = false;
                        btnRegister.Visible = false;
                        lblKeyFormat.Visible = false;
                        lblSerialKey.Visible = false;
                        txtkey.Visible = false;
                        pnlUnsubscribe.Visible = false;
                        lblDescription.Visible = false;

                    }
                    else
                    {
                        pbLogo.Visible = true;
                        lblSerialKey.Visible = true;
                        txtemail.Visible = true;
                        lblSerialKey.Visible = true;
                        txtkey.Visible = true;
                        lblKeyFormat.Visible = true;
                        btnRegister.Visible = true;
                        lblRemainigDays.Visible = true;
                        lblMail.Visible = true;
                        lblDescription.Visible = true;
                        // Replace works on the label's current text, so the placeholder is filled
                        // once; a second pass finds nothing to replace.
                        lblRemainigDays.Text = lblRemainigDays.Text.Replace("[DAYS]", CheckRemainingDaysStatus);
                        pnlUnsubscribe.Visible = false;
                    }
                    // The description is hidden in the registered layout, so it is filled in only
                    // for the other layouts.
                    if (CheckRemainingDaysStatus != "Register")
                    {
                        lblDescription.Text = lblDescription.Text.Replace("[PRODUCT]", cCommonFunctions.ProductName).Replace("<BR>",Environment.NewLine);
                    }
                }
                catch (Exception ex)
                {
                    cErrorHandling ErrH = new cErrorHandling(new StackTrace(1, true), ex, false);
                }
            }
            #endregion

            #region "Button Register event"
        /// <summary>
        /// Button Register click event
        /// </summary>
        private void btnRegister_Click(object sender, EventArgs e)
        {
            #region "Error handling"
            if (!cCommonFunctions.LogAndCheck("btnRegister_Click", "taltadex.Registration.frmLicense", "", ""))
                return;
            #endregion

            try
            {
                     // The progress image and "please wait" label appear first, and every early
                     // return below hides them again before showing its message.
                     pbProgressImage.Visible = true;
                     lblPleaseWait.Visible = true;

                    // Both fields are required after trimming, so input made only of spaces counts
                    // as empty.
                    if (txtemail.Text.Trim() == "" || txtkey.Text.Trim() == "")
                    {
                        pbProgressImage.Visible = false;
                        lblPleaseWait.Visible = false;
                        cCommonFunctions.ShowMessageBox(strBothFields, MessageBoxButtons.OK);
                        return;
                    }
                    Regex reg = new Regex(@"^[a-zA-Z][\w\.-]*[a-zA-Z0-9]@[a-zA-Z0-9][\w\.-]*[a-zA-Z0-9]\.[a-zA-Z][a-zA-Z\.]*[a-zA-Z]$");
                    if (txtemail.Text.Length > 0)
                    {
                        if (!reg.IsMatch(txtemail.Text.Trim()))
                        {
                            pbProgressImage.Visible = false;
                            lblPleaseWait.Visible = false;
                            cCommonFunctions.ShowMessageBox(strValidEmail, MessageBoxButtons.OK, MessageBoxIcon.Stop);
                            return;
                        }
                    }
                    try
                    {
                        String txtKeyvalue = txtkey.Text.Trim();
                        if (txtKeyvalue != "")
                        {
                            // Split always returns at least one element, so arr[0] exists. For
                            // example, "P-1-2-3-4-5" gives six parts with "P" as the first;
                            // "P-1-2-3" gives only four parts and is rejected below.
                            String[] arr = txtKeyvalue.Split('-');
                            if (arr[0] != strCheckKey)
                            {
                                pbProgressImage.Visible = false;
                                lblPleaseWait.Visible = false;
                                cCommonFunctions.ShowMessageBox(strInvalidKey, MessageBoxButtons.OK);
                                return;
                            }
                            // A key with the right prefix is still rejected unless it has exactly
                            // six segments, that is, five dashes.
                            if (arr.Count() != 6)
                            {
                                pbProgressImage.Visible = false;
                                lblPleaseWait.Visible = false;
                                cCommonFunctions.ShowMessageBox(strInvalidKey, MessageBoxButtons.OK);
                                return;
                            }
                        }
                    }
                    catch
                    {
                        // Any exception during the format checks is reported as an invalid key
                        // rather than as an error.
                        pbProgressImage.Visible = false;
                        lblPleaseWait.Visible = false;
                        cCommonFunctions.ShowMessageBox(strInvalidKey, MessageBoxButtons.OK);
                        return;
                    }
                    // The final true argument marks a registration attempt. CheckRemainingDays
                    // passes false with empty key and e-mail when it only reads the current state.
                    String strStatus = objRegister.GetRegStatus(txtkey.Text.Trim(), txtemail.Text.Trim(), strClientDateTime, true);
                    strClientDateTime = objRegister.Clientdatetime;
                    try
                    {
                        // When the key is rejected, the flag is reset so that a later attempt
                        // starts clean, and the method returns without closing, leaving the user
                        // free to retry.
                        if (objRegister.IsInvalidKey)
                        {
                            pbProgressImage.Visible = false;
                            lblPleaseWait.Visible = false;
                            cCommonFunctions.ShowMessageBox(strInvalidKey, MessageBoxButtons.OK);
                            objRegister.IsInvalidKey = false;
                            return;
                        }
                    }
                    catch
                    {}
                    objRegStatus = cCommonFunctions.RegStatusStringtoObject(objRegister.status);
                    if (!objRegister.IsInvalidKey)
                    {
                        // The thank-you message appears only for Register; NewRegister closes the
                        // dialog silently.
                        if (objRegStatus == cCommonFunctions.RegStatus.Register)
                        {
                            cCommonFunctions.ShowMessageBox(strThankYou, MessageBoxButtons.OK);
                        }
                    }
                    if (objRegStatus == cCommonFunctions.RegStatus.NewRegister || objRegStatus == cCommonFunctions.RegStatus.Register)
                        IsOK = true;
                    // Close raises FormClosed, whose handler also sets IsCancel. After a
                    // successful registration both flags are therefore true, and callers must
                    // check IsOK to tell success from cancellation.
                    Close();

            }
            catch (Exception ex)
            {
                cErrorHandling ErrH = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        #endregion
            #region "Check remaining days"
        /// <summary>
        /// Check the remaining trial days
        /// </summary>
        private string CheckRemainingDays()
        {
            #region "Error Handling"
            if (!cCommonFunctions.LogAndCheck("CheckRemainingDays", "taltadex.Registration.frmLicense", "", ""))
                return "";
            #endregion
            string Status = "";
            try
            {
                try
                {
                    // OpeningLicense is true only around this read-only status call. Any exception
                    // from it is swallowed, leaving status as whatever objRegister already held.
                    objRegister.Clientdatetime = strClientDateTime;
                    objRegister.OpeningLicense = true;
                    objRegister.GetRegStatus("", "", strClientDateTime, false);
                    objRegister.OpeningLicense = false;
                }
                catch
                {}
                if (objRegister.status == "Trial")
                {
                    // Negative day counts are clamped, so a remaining-days value of "-5" is shown
                    // as "0".
                    Status = objRegister.RemainingDays;
                    if (Status.Contains("-"))
                    {
                        Status = "0";
                    }
                }
                else if (objRegister.status == "UnSubscribe")
                {
                    Status = "UnSubscribe";
                }
                else if (objRegister.status == "Expire")
                {
                    Status = "Expire";
                }
                else if (objRegister.status == "Register")
                {
                    Status = "Register";
                }
            }
            catch (Exception exp)
            {
                cErrorHandling errH = new cErrorHandling(new StackTrace(1, true), exp, false);
            }
            // Any status not matched above returns "", which setFormProperties handles with the
            // trial layout.
            return Status;

        }
        #endregion
            #region "Web site Link clicked"
        /// <summary>
        /// Web site link clicked event
        /// </summary>
        private void lblWebLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            #region "Erorr handling"
            if (!cCommonFunctions.LogAndCheck("lblWebLink_LinkClicked", "taltadex.Registration.frmLicense", "", ""))
                return;
            #endregion
            try
            {
                // Opens the product web site through the shared helper; failures are logged by
                // cErrorHandling only.
                cCommonFunctions.ExecuteURL("http://www.taltadex.example/");
            }
            catch (Exception exp)
            {
                cErrorHandling ErrH = new cErrorHandling(new StackTrace(1, true), exp, false);
            }
        }
        #endregion
            #region "Cancel button click event"
        /// <summary>
        /// Cancel button click event
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            #region "Error handling"
            if (!cCommonFunctions.LogAndCheck("btnCancel_Click", "taltadex.Registration.frmLicense", "", ""))
                return;
            #endregion
            try
            {
                // The Cancel button also carries DialogResult.Cancel and is the form's
                // CancelButton, so Escape and the button both close a modal dialog. The flag is
                // set here as well.
                SetIsCancal();
            }
            catch (Exception ex)
            {
                cErrorHandling ErrH = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        #endregion
            #region "SetIsCancelTrue"
        /// <summary>
        /// Set cancel
        /// </summary>
        private void SetIsCancal()
        {
            #region "Error handling"
            if (!cCommonFunctions.LogAndCheck("SetIsCancal", "taltadex.Registration.frmLicense", "", ""))
                return;
            #endregion
            try
            {
                // The flag is set before Close, so it is already true when FormClosed runs.
                IsCancel = true;

                Close();
            }
            catch (Exception ex)
            {
                cErrorHandling ErrH = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
            #endregion
            #region "Form closed event"
        /// <summary>
        /// Form close event
        /// </summary>
        private void frmLicense_FormClosed(object sender, FormClosedEventArgs e)
        {
            #region "Error handling"
            if (!cCommonFunctions.LogAndCheck("frmLicense_FormClosed", "taltadex.Registration.frmLicense", "", ""))
                return;
            #endregion
            try
            {
                // Runs on every close, including the title-bar close button and a successful
                // registration, so IsCancel is always true once the dialog has closed.
                SetIsCancal();
            }
            catch(Exception ex){
                cErrorHandling ErrH = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        #endregion
        #endregion
   }
}
