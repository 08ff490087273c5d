/*
 * Shows one wizard page where the user picks a language from a combo box. The box is filled from
 * the caller's array, with the earlier choice pre-selected. The caller builds the form with an
 * icon, the language list, the earlier index and a logo, then shows it. After the form hides, the
 * caller reads the static cManageInstallation.GetSetFormAction to exit, go back or move on, and
 * reads intUserSelectedlanguage for the choice. Every handler first calls
 * cCommonFunctions.LogAndCheck and does nothing when it returns false. Any exception is passed to
 * cErrorHandling and not rethrown, so the page stays open.
 */
using taltadex.Core;
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace taltadex.Installer
{
    public partial class frmSelectLanguage : Form
    {
        #region
        // Populated from the calling class.
        System.Drawing.Icon formIcon;
        System.Drawing.Image ProductLogo;
        String[] strLanguages;
        /// <summary>
        /// This is the combo position to pre-select. It indexes the filtered combo items, not
        /// strLanguages itself, and must be -1 or below the item count.
        /// </summary>
        int intAllradySelectedLanguage;

        // Public readable selected language used by the calling class.
        public int intUserSelectedlanguage;
        #endregion

        /// <summary>
        /// Contructor used to populate the wizard with property values from the calling class.
        /// </summary>
        public frmSelectLanguage(System.Drawing.Icon _formIcon, string[] _strLanguages, int _intAllradySelectedLanguage, System.Drawing.Image _ProductLogo)
        {
            formIcon                    = _formIcon;
            strLanguages                = _strLanguages;
            intAllradySelectedLanguage  = _intAllradySelectedLanguage;
            ProductLogo                 = _ProductLogo;

            InitializeComponent();
        }
        #region Events
        private void frmSelectLanguage_Load(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("frmSelectLanguage_Load", this.GetType().FullName, "", "")) return;
            try
            {
                // Load fires only on the first show, so the version suffix is added and the list
                // filled once per form instance, even if the caller hides the form and shows it
                // again.
                SetForm();
                AddLanguages();
            }
            catch (Exception generatedExceptionName)
            {
                cErrorHandling obCommon = new cErrorHandling((new StackTrace(1, true)), generatedExceptionName, false);
            }
        }

        void AddLanguages()
        {
            if (!cCommonFunctions.LogAndCheck("AddLanguages", this.GetType().FullName, "", "")) return;
            try
            {
                // Add the available languages to the combo box and pre-select the language used at the last installation.
                if (strLanguages != null)
                {
                    foreach (String strLanguage in strLanguages)
                    {
                        // Null or empty entries are skipped, so later entries move up. For
                        // {"English", "", "German"} the combo holds two items, and German sits at
                        // index 1.
                        if (!String.IsNullOrEmpty(strLanguage))
                        {
                            cmbLanguages.Items.Add(strLanguage);
                        }
                    }
                }
                // An index outside the item range makes SelectedIndex throw
                // ArgumentOutOfRangeException, which the catch below reports. A value of -1 leaves
                // nothing selected. With a null array the list is empty, so any value but -1
                // throws.
                cmbLanguages.SelectedIndex = intAllradySelectedLanguage;
            }
            catch (Exception generatedExceptionName)
            {
                cErrorHandling obCommon = new cErrorHandling((new StackTrace(1, true)), generatedExceptionName, false);
            }
        }

        void SetForm()
        {
            if (!cCommonFunctions.LogAndCheck("SetForm", this.GetType().FullName, "", "")) return;
            try
            {
                Icon            = formIcon;
                picProductLogo.Image = ProductLogo;
                Text            += " (" + Application.ProductVersion + ")";
            }
            catch (Exception generatedExceptionName)
            {
                cErrorHandling obCommon = new cErrorHandling((new StackTrace(1, true)), generatedExceptionName, false);
            }
        }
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

        private void btnExit_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("btnExit_Click", this.GetType().FullName, "", "")) return;
            try
            {
                // Nothing changes unless the user confirms the exit. If the user refuses, the page
                // stays visible.
                bool CloseForm = cCommonFunctions.PromptExitInstallation();

                if (CloseForm)
                {
                    // The current index is stored before hiding, so the caller can still read the
                    // choice after an exit.
                    intUserSelectedlanguage = cmbLanguages.SelectedIndex;

                    cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Exit;
                    // Hide rather than Close keeps the instance and its public field available to
                    // the caller.
                    this.Hide();
                }
            }
            catch (Exception generatedExceptionName)
            {
                cErrorHandling obCommon = new cErrorHandling((new StackTrace(1, true)), generatedExceptionName, false);
            }
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("btnPrevious_Click", this.GetType().FullName, "", "")) return;
            try
            {
                // Going back leaves intUserSelectedlanguage as it was, so a selection changed on
                // this visit is not reported.
                cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Previous;
                Hide();
            }
            catch (Exception generatedExceptionName)
            {
                cErrorHandling obCommon = new cErrorHandling((new StackTrace(1, true)), generatedExceptionName, false);
            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("btnNext_Click", this.GetType().FullName, "", "")) return;
            try
            {
                // SelectedIndex is -1 when nothing is selected, and that value is passed on
                // unchanged.
                intUserSelectedlanguage = cmbLanguages.SelectedIndex;

                cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Next;
                Hide();
            }
            catch (Exception generatedExceptionName)
            {
                cErrorHandling obCommon = new cErrorHandling((new StackTrace(1, true)), generatedExceptionName, false);
            }
        }
        #endregion
    }
}
