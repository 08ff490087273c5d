/*
 * Folder page of the installation wizard. The path given to the constructor is shown in the text
 * box; the user may type another one or pick it with Browse. Next refuses an empty path or one with
 * characters no folder name may hold, and otherwise leaves the path in strSelectedPath for the
 * caller. Next, Previous and Exit write their choice to the static
 * cManageInstallation.GetSetFormAction and hide the form; Exit asks for confirmation first.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace taltadex.Installer
{
    /// <summary>
    /// Lets The User Choose The Installation Folder.
    /// </summary>
    public class frmSelectFolder : System.Windows.Forms.Form
    {
        /// <summary>
        /// Link label whose LinkClicked event is wired to lblTaltadex_LinkClicked in
        /// InitializeComponent.
        /// </summary>
        private System.Windows.Forms.LinkLabel lblTaltadex;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdPrevious;
        private System.Windows.Forms.Button cmdNext;
        private System.Windows.Forms.Button cmdBrowse;
        private System.Windows.Forms.TextBox txtFolderPath;
        /// <summary>
        /// Heading label whose text is also the description passed to the folder dialog in
        /// cmdBrowse_Click, so changing the heading changes the dialog prompt too.
        /// </summary>
        private System.Windows.Forms.Label lblSelectFolder;
        /// <summary>
        /// The designer text holds a [Product] placeholder that frmSelectFolder_Load replaces with
        /// cCommonFunctions.ProductName.
        /// </summary>
        private System.Windows.Forms.Label lblDescription;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox picProductLogo;
        /// <summary>
        /// The icon and the logo are kept from the constructor and only applied to the form in
        /// frmSelectFolder_Load.
        /// </summary>
        private Icon formIcon;
        private Image ProductLogo;

        /// <summary>
        /// Folder chosen by the user; set when Next is clicked with a valid path.
        /// </summary>
        public string strSelectedPath = "";

        /// <summary>
        /// Constructor Of The Class
        /// </summary>
        /// <param name="_formIcon">Icon</param>
        /// <param name="_strDefaultPath">Folder shown first</param>
        /// <param name="_ProductLogo">Image</param>
        public frmSelectFolder(Icon _formIcon, string _strDefaultPath, Image _ProductLogo)
        {
            // The images are stored before InitializeComponent and applied later in the Load
            // handler rather than here.
            formIcon = _formIcon;
            ProductLogo = _ProductLogo;
            InitializeComponent();
            // Must follow InitializeComponent, because txtFolderPath is created there and is null
            // before it.
            txtFolderPath.Text = _strDefaultPath;
        }

        /// <summary>
        /// Loads The Form And Sets The Corresponding Values
        /// </summary>
        private void frmSelectFolder_Load(object sender, System.EventArgs e)
        {
            // When LogAndCheck returns false the handler returns before touching any control;
            // every handler in this form starts with the same guard under its own name.
            if (!cCommonFunctions.LogAndCheck("frmSelectFolder_Load", "taltadex.Installer.frmSelectFolder", "", "")) return;
            try
            {
                Icon = formIcon;
                // Appends the version in parentheses to the title set in InitializeComponent, so
                // the bar reads "Installation Wizard - Select installation folder (" followed by
                // the version and ")".
                this.Text = this.Text + " (" + Application.ProductVersion + ")";
                lblDescription.Text = lblDescription.Text.Replace("[Product]", cCommonFunctions.ProductName);
                picProductLogo.Image = ProductLogo;
            }
            catch (Exception ex)
            {
                // The exception is handed to cErrorHandling with a stack trace that skips this
                // frame and keeps file information, then swallowed, so the form stays open with
                // whatever was set before the failure.
                cErrorHandling objeErro = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Lets The User Pick The Folder In A Folder Dialog.
        /// </summary>
        private void cmdBrowse_Click(object sender, System.EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("cmdBrowse_Click", "taltadex.Installer.frmSelectFolder", "", "")) return;
            try
            {
                // The trimmed box text is passed as the folder the dialog starts in, with
                // MyComputer as its root.
                string strPath = cCommonFunctions.SelectFolder(lblSelectFolder.Text, Environment.SpecialFolder.MyComputer, txtFolderPath.Text.Trim(), true);
                // A null or empty result leaves the typed path untouched.
                if (!string.IsNullOrEmpty(strPath))
                {
                    txtFolderPath.Text = strPath;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objeErro = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Opens The Web Site.
        /// </summary>
        private void lblTaltadex_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("lblTaltadex_LinkClicked", "taltadex.Installer.frmSelectFolder", "", "")) return;
            try
            {
                cCommonFunctions.ExecuteURL("http://www.vendor.example/");
            }
            catch (Exception ex)
            {
                cErrorHandling objeErro = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Prompts For User Confirmation, Sets The Exit Action And Hides The Form.
        /// </summary>
        private void cmdCancel_Click(object sender, System.EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("cmdCancel_Click", "taltadex.Installer.frmSelectFolder", "", "")) return;
            try
            {
                // When the user declines, nothing is written and the form stays visible.
                if (cCommonFunctions.PromptExitInstallation())
                {
                    cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Exit;
                    // Hide rather than Close leaves the instance undisposed, so its fields stay
                    // readable to whoever showed it.
                    this.Hide();
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objeErro = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Sets The Previous Action And Hides The Form.
        /// </summary>
        private void cmdPrevious_Click(object sender, System.EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("cmdPrevious_Click", "taltadex.Installer.frmSelectFolder", "", "")) return;
            try
            {
                cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Previous;
                this.Hide();
            }
            catch (Exception ex)
            {
                cErrorHandling objeErro = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Refuses An Invalid Path; Otherwise Keeps The Path, Sets The Next Action And Hides The Form.
        /// </summary>
        private void cmdNext_Click(object sender, System.EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("cmdNext_Click", "taltadex.Installer.frmSelectFolder", "", "")) return;
            try
            {
                // Trimming means "   " becomes "" and is refused, and " C:\Apps " is kept as
                // "C:\Apps".
                string strPath = txtFolderPath.Text.Trim();
                // A path fails if it is empty, if it holds any of < > " | ? *, or if it holds any
                // character Path.GetInvalidPathChars reports; ':' and '\' are not checked, so
                // "C:\Apps\Tool" passes while "C:\Apps\To?l" is refused.
                if (strPath == "" || strPath.IndexOfAny("<>\"|?*".ToCharArray()) >= 0 || strPath.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                {
                    cCommonFunctions.ShowMessageBox("Please enter a valid folder path.", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                    // On refusal the action is left unchanged and the form stays open so the user
                    // can correct the text.
                    return;
                }
                // strSelectedPath is written only here, after validation, so it holds either "" or
                // a path that passed the check.
                strSelectedPath = strPath;
                // The shared static action is set before the form is hidden.
                cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Next;
                this.Hide();
            }
            catch (Exception ex)
            {
                cErrorHandling objeErro = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components stays null unless something assigns it, so the check avoids a null
            // dereference; base.Dispose then releases the form and its controls.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Builds the controls; AcceptButton makes Enter trigger cmdNext, and ControlBox false
        /// removes the title-bar close box, leaving Exit, Previous and Next as the on-screen ways
        /// to leave the page.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTaltadex = new System.Windows.Forms.LinkLabel();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdPrevious = new System.Windows.Forms.Button();
            this.cmdNext = new System.Windows.Forms.Button();
            this.cmdBrowse = new System.Windows.Forms.Button();
            this.txtFolderPath = new System.Windows.Forms.TextBox();
            this.lblSelectFolder = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.picProductLogo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProductLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // lblTaltadex
            // 
            this.lblTaltadex.AutoSize = true;
            this.lblTaltadex.BackColor = System.Drawing.Color.Transparent;
            this.lblTaltadex.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTaltadex.Location = new System.Drawing.Point(193, 157);
            this.lblTaltadex.Name = "lblTaltadex";
            this.lblTaltadex.Size = new System.Drawing.Size(121, 13);
            this.lblTaltadex.TabIndex = 7;
            this.lblTaltadex.TabStop = true;
            this.lblTaltadex.Text = "www.vendor.example";
            this.lblTaltadex.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblTaltadex_LinkClicked);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(14, 151);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 6;
            this.cmdCancel.Text = "Exit";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdPrevious
            // 
            this.cmdPrevious.Location = new System.Drawing.Point(355, 151);
            this.cmdPrevious.Name = "cmdPrevious";
            this.cmdPrevious.Size = new System.Drawing.Size(89, 25);
            this.cmdPrevious.TabIndex = 5;
            this.cmdPrevious.Text = "Previous";
            this.cmdPrevious.UseVisualStyleBackColor = true;
            this.cmdPrevious.Click += new System.EventHandler(this.cmdPrevious_Click);
            // 
            // cmdNext
            // 
            this.cmdNext.Location = new System.Drawing.Point(451, 151);
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.Size = new System.Drawing.Size(89, 25);
            this.cmdNext.TabIndex = 4;
            this.cmdNext.Text = "Next";
            this.cmdNext.UseVisualStyleBackColor = true;
            this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
            // 
            // cmdBrowse
            // 
            this.cmdBrowse.Location = new System.Drawing.Point(238, 103);
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Size = new System.Drawing.Size(89, 23);
            this.cmdBrowse.TabIndex = 3;
            this.cmdBrowse.Text = "Browse...";
            this.cmdBrowse.UseVisualStyleBackColor = true;
            this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
            // 
            // txtFolderPath
            // 
            this.txtFolderPath.Location = new System.Drawing.Point(12, 78);
            this.txtFolderPath.Name = "txtFolderPath";
            this.txtFolderPath.Size = new System.Drawing.Size(315, 20);
            this.txtFolderPath.TabIndex = 2;
            // 
            // lblSelectFolder
            // 
            this.lblSelectFolder.AutoSize = true;
            this.lblSelectFolder.BackColor = System.Drawing.Color.Transparent;
            this.lblSelectFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSelectFolder.Location = new System.Drawing.Point(12, 11);
            this.lblSelectFolder.Name = "lblSelectFolder";
            this.lblSelectFolder.Size = new System.Drawing.Size(199, 16);
            this.lblSelectFolder.TabIndex = 0;
            this.lblSelectFolder.Text = "Select the installation folder";
            // 
            // lblDescription
            // 
            this.lblDescription.BackColor = System.Drawing.Color.Transparent;
            this.lblDescription.Location = new System.Drawing.Point(12, 35);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(315, 40);
            this.lblDescription.TabIndex = 1;
            this.lblDescription.Text = "[Product] will be installed in this folder. To use another folder, type its path or click \'Browse\'.";
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.BackgroundImage = global::taltadex.Properties.Resources.CompanyName;
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox2.Location = new System.Drawing.Point(340, 105);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(200, 40);
            this.pictureBox2.TabIndex = 22;
            this.pictureBox2.TabStop = false;
            // 
            // picProductLogo
            // 
            this.picProductLogo.BackColor = System.Drawing.Color.Transparent;
            this.picProductLogo.Location = new System.Drawing.Point(340, 12);
            this.picProductLogo.Name = "picProductLogo";
            this.picProductLogo.Size = new System.Drawing.Size(61, 55);
            this.picProductLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picProductLogo.TabIndex = 23;
            this.picProductLogo.TabStop = false;
            // 
            // frmSelectFolder
            // 
            this.AcceptButton = this.cmdNext;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackgroundImage = global::taltadex.Properties.Resources._1024X768;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(552, 188);
            this.ControlBox = false;
            this.Controls.Add(this.picProductLogo);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.cmdBrowse);
            this.Controls.Add(this.txtFolderPath);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblSelectFolder);
            this.Controls.Add(this.lblTaltadex);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdPrevious);
            this.Controls.Add(this.cmdNext);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelectFolder";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Installation Wizard - Select installation folder";
            this.Load += new System.EventHandler(this.frmSelectFolder_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProductLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
