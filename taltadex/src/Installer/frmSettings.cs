/*
 * Shows a wizard page that says an Outlook folder of a given item type must be chosen next; the
 * page takes no input of its own. On Load it fills the label texts from the values given to the
 * constructor. The buttons only set the static cManageInstallation.GetSetFormAction and hide the
 * form, and the caller reads that value to move through the wizard. Handlers return early when
 * cCommonFunctions.LogAndCheck returns false, and exceptions go to cErrorHandling without being
 * rethrown.
 */
using taltadex.Core;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace taltadex.Installer
{
    public partial class frmSettings : Form
    {
        #region
        // Populated from the calling class.
        System.Drawing.Icon formIcon;
        System.Drawing.Image ProductLogo;
        /// <summary>
        /// This text replaces the "[ItemType]" token in the designer text of the folder-type label.
        /// </summary>
        string strItemType;
        /// <summary>
        /// In this recommendation text, "&lt;BR&gt;" marks a line break. The text replaces the
        /// label's resource text entirely.
        /// </summary>
        string strRecomendLable;
        #endregion

        /// <summary>
        /// Contructor used to populate the wizard with property values from the calling class.
        /// </summary>
        public frmSettings(
            System.Drawing.Icon _formIcon, 
            string _strItemType, 
            string _strRecomendLable,
            System.Drawing.Image _ProductLogo)
        {
            this.formIcon = _formIcon;
            this.strItemType = _strItemType;
            this.strRecomendLable = _strRecomendLable;
            this.ProductLogo = _ProductLogo;

            InitializeComponent();
        }
        #region Events
        private void lblTaltadex_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("lblTaltadex_LinkClicked", this.GetType().FullName, "", "")) return;
            try
            {
                cCommonFunctions.ExecuteURL(Uri.UriSchemeHttp + Uri.SchemeDelimiter + "www.taltadex.example" + "/");
            }
            catch (Exception generatedExceptionName)
            {
                cErrorHandling obCommon = new cErrorHandling((new StackTrace(1, true)), generatedExceptionName, false);
            }
        }

        private void cmdCancel_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("cmdCancel_Click", this.GetType().FullName, "", "")) return;
            try
            {
                // Exit takes effect only after the user confirms. Otherwise the page stays shown.
                bool CloseForm = cCommonFunctions.PromptExitInstallation();

                if (CloseForm)
                {
                    cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Exit;
                    // Hide rather than Close keeps the form instance alive for the caller.
                    this.Hide();
                }
            }
            catch (Exception generatedExceptionName)
            {
                cErrorHandling obCommon = new cErrorHandling((new StackTrace(1, true)), generatedExceptionName, false);
            }
        }

        private void cmdPrevious_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("cmdPrevious_Click", this.GetType().FullName, "", "")) return;
            try
            {
                cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Previous;
                Hide();
            }
            catch (Exception generatedExceptionName)
            {
                cErrorHandling obCommon = new cErrorHandling((new StackTrace(1, true)), generatedExceptionName, false);
            }
        }

        private void cmdNext_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("cmdNext_Click", this.GetType().FullName, "", "")) return;
            try
            {
                cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Next;
                Hide();
            }
            catch (Exception generatedExceptionName)
            {
                cErrorHandling obCommon = new cErrorHandling((new StackTrace(1, true)), generatedExceptionName, false);
            }
        }

        private void frmSettings_Load(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("frmSettings_Load", this.GetType().FullName, "", "")) return;
            try
            {
                // Set form properties.
                this.Icon                   = formIcon;
                this.picProductLogo.Image   = ProductLogo;
                // Load runs only on the first show, so the version is added once per instance.
                this.Text                   = this.Text + " (" + Application.ProductVersion + ")";

                // This relies on the designer text still containing "[ItemType]"; without the
                // token, the label is left unchanged. A null item type removes the token.
                this.lblFolderType.Text     = lblFolderType.Text.Replace(
                                                         "[ItemType]", 
                                                         this.strItemType);

                // For "Use folder A<BR>or folder B" the label shows two lines. A null value throws
                // here after the icon, logo, title and folder-type text are already set, so only
                // this label keeps its resource text.
                this.lblRecomendedFolder.Text = strRecomendLable.Replace("<BR>", Environment.NewLine);
            }
            catch (Exception generatedExceptionName)
            {
                cErrorHandling obCommon = new cErrorHandling((new StackTrace(1, true)), generatedExceptionName, false);
            }
        }
        #endregion
    }
}
