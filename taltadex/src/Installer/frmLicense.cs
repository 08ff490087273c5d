/*
 * Licence agreement page of the installation wizard (not the registration dialog
 * taltadex.frmLicense). Next stays disabled until the user accepts the agreement. Next, Previous
 * and Exit write their choice to the static cManageInstallation.GetSetFormAction and hide the form;
 * Exit asks for confirmation first.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;

namespace taltadex.Installer
{
    /// <summary>
    /// Licence Agreement Page Of The Installation Wizard.
    /// </summary>
    public class frmLicense : System.Windows.Forms.Form
    {
        private System.Windows.Forms.LinkLabel lblTaltadex;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdPrevious;
        private System.Windows.Forms.Button cmdNext;
        private System.Windows.Forms.TextBox txtLicense;
        private System.Windows.Forms.CheckBox chkAccept;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox picProductLogo;
        /// <summary>
        /// These hold the constructor arguments until frmLicense_Load puts them on the form icon
        /// and the logo picture box. Nothing applies them during construction.
        /// </summary>
        private Icon formIcon;
        private Image ProductLogo;

        /// <summary>
        /// Constructor Of The Class
        /// </summary>
        /// <param name="_formIcon">Icon</param>
        /// <param name="_ProductLogo">Image</param>
        public frmLicense(Icon _formIcon, Image _ProductLogo)
        {
            // They are stored before InitializeComponent, but only the Load handler reads them, so
            // their order relative to it does not matter.
            formIcon = _formIcon;
            ProductLogo = _ProductLogo;
            InitializeComponent();
        }

        /// <summary>
        /// Loads The Form And Sets The Corresponding Values
        /// </summary>
        private void frmLicense_Load(object sender, System.EventArgs e)
        {
            // Each handler first calls LogAndCheck with its own name and the class name, and does
            // nothing when that returns false.
            if (!cCommonFunctions.LogAndCheck("frmLicense_Load", "taltadex.Installer.frmLicense", "", "")) return;
            try
            {
                Icon = formIcon;
                // Load runs only before the form is first shown. Because the buttons hide the form
                // instead of closing it, showing it again does not append the version a second
                // time.
                this.Text = this.Text + " (" + Application.ProductVersion + ")";
                // Replace swaps every "[Product]" in the designer text, and that text has several,
                // so every mention becomes the product name.
                txtLicense.Text = txtLicense.Text.Replace("[Product]", cCommonFunctions.ProductName);
                picProductLogo.Image = ProductLogo;
                // The designer leaves chkAccept unchecked and cmdNext enabled, so without this
                // line Next would work before the agreement is accepted.
                cmdNext.Enabled = chkAccept.Checked;
            }
            catch (Exception ex)
            {
                // The error goes to cErrorHandling with a stack trace that skips this handler's
                // own frame and includes file and line information. The form stays open, and the
                // object is not used afterwards.
                cErrorHandling objeErro = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Next Is Only Available While The Agreement Is Accepted.
        /// </summary>
        private void chkAccept_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("chkAccept_CheckedChanged", "taltadex.Installer.frmLicense", "", "")) return;
            try
            {
                // This runs on every change of chkAccept, so unticking it disables Next again.
                cmdNext.Enabled = chkAccept.Checked;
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
            if (!cCommonFunctions.LogAndCheck("lblTaltadex_LinkClicked", "taltadex.Installer.frmLicense", "", "")) return;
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
            if (!cCommonFunctions.LogAndCheck("cmdCancel_Click", "taltadex.Installer.frmLicense", "", "")) return;
            try
            {
                // If the user declines, GetSetFormAction keeps its earlier value and the form
                // stays visible.
                if (cCommonFunctions.PromptExitInstallation())
                {
                    // The action is set before Hide, so the value is already in place when the
                    // form disappears.
                    cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Exit;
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
            if (!cCommonFunctions.LogAndCheck("cmdPrevious_Click", "taltadex.Installer.frmLicense", "", "")) return;
            try
            {
                // Hide, not Close, leaves the form undisposed, so chkAccept and the other controls
                // keep their state if the same instance is shown again.
                cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Previous;
                this.Hide();
            }
            catch (Exception ex)
            {
                cErrorHandling objeErro = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Sets The Next Action And Hides The Form.
        /// </summary>
        private void cmdNext_Click(object sender, System.EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("cmdNext_Click", "taltadex.Installer.frmLicense", "", "")) return;
            try
            {
                cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Next;
                this.Hide();
            }
            catch (Exception ex)
            {
                cErrorHandling objeErro = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// No code here assigns components, so it stays null and only base.Dispose does any work.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// ControlBox is false, so the title bar has no close box. The Exit, Previous and Next
        /// buttons are the page's own way of setting GetSetFormAction.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTaltadex = new System.Windows.Forms.LinkLabel();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdPrevious = new System.Windows.Forms.Button();
            this.cmdNext = new System.Windows.Forms.Button();
            this.txtLicense = new System.Windows.Forms.TextBox();
            this.chkAccept = new System.Windows.Forms.CheckBox();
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
            this.lblTaltadex.TabIndex = 5;
            this.lblTaltadex.TabStop = true;
            this.lblTaltadex.Text = "www.vendor.example";
            this.lblTaltadex.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblTaltadex_LinkClicked);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(14, 151);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 4;
            this.cmdCancel.Text = "Exit";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // cmdPrevious
            // 
            this.cmdPrevious.Location = new System.Drawing.Point(355, 151);
            this.cmdPrevious.Name = "cmdPrevious";
            this.cmdPrevious.Size = new System.Drawing.Size(89, 25);
            this.cmdPrevious.TabIndex = 3;
            this.cmdPrevious.Text = "Previous";
            this.cmdPrevious.UseVisualStyleBackColor = true;
            this.cmdPrevious.Click += new System.EventHandler(this.cmdPrevious_Click);
            // 
            // cmdNext
            // 
            this.cmdNext.Location = new System.Drawing.Point(451, 151);
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.Size = new System.Drawing.Size(89, 25);
            this.cmdNext.TabIndex = 2;
            this.cmdNext.Text = "Next";
            this.cmdNext.UseVisualStyleBackColor = true;
            this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
            // 
            // txtLicense
            // 
            this.txtLicense.BackColor = System.Drawing.SystemColors.Window;
            this.txtLicense.Location = new System.Drawing.Point(12, 12);
            this.txtLicense.Multiline = true;
            this.txtLicense.Name = "txtLicense";
            this.txtLicense.ReadOnly = true;
            this.txtLicense.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtLicense.Size = new System.Drawing.Size(315, 105);
            this.txtLicense.TabIndex = 0;
            this.txtLicense.TabStop = false;
            this.txtLicense.Text = "LICENSE AGREEMENT\r\n\r\n[Product] is licensed, not sold. You may install and use [Product] in your organisation during the trial period, and after it with a valid registration key.\r\n\r\nYou may not rent, lease or pass on [Product] to others.\r\n\r\n[Product] is provided \"as is\", without warranty of any kind. The vendor is not liable for any damage arising from its use.";
            // 
            // chkAccept
            // 
            this.chkAccept.AutoSize = true;
            this.chkAccept.BackColor = System.Drawing.Color.Transparent;
            this.chkAccept.Location = new System.Drawing.Point(12, 124);
            this.chkAccept.Name = "chkAccept";
            this.chkAccept.Size = new System.Drawing.Size(240, 17);
            this.chkAccept.TabIndex = 1;
            this.chkAccept.Text = "I accept the terms of the license agreement";
            this.chkAccept.UseVisualStyleBackColor = false;
            this.chkAccept.CheckedChanged += new System.EventHandler(this.chkAccept_CheckedChanged);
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
            // frmLicense
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackgroundImage = global::taltadex.Properties.Resources._1024X768;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.ClientSize = new System.Drawing.Size(552, 188);
            this.ControlBox = false;
            this.Controls.Add(this.picProductLogo);
            this.Controls.Add(this.pictureBox2);
            this.Controls.Add(this.chkAccept);
            this.Controls.Add(this.txtLicense);
            this.Controls.Add(this.lblTaltadex);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdPrevious);
            this.Controls.Add(this.cmdNext);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLicense";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Installation Wizard - License Agreement";
            this.Load += new System.EventHandler(this.frmLicense_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProductLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
