/*
 * First page of the installation wizard: a welcome text beside the setup picture. The constructor
 * stores the pictures and the icon, and the Load handler applies them, adds the version to the
 * title and puts the product name into the texts. Next and Exit write their choice to the static
 * cManageInstallation.GetSetFormAction and hide the form; Exit asks for confirmation first.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;

namespace taltadex.Installer
{
    /// <summary>
    /// Welcome Page Of The Installation Wizard.
    /// </summary>
    public class frmWelcome : System.Windows.Forms.Form
    {
        private System.Windows.Forms.LinkLabel lblTaltadex;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdNext;
        private System.Windows.Forms.Label lblWelcome;
        private System.Windows.Forms.Label lblDescription;
        /// <summary>
        /// Shows the setup picture passed to the constructor, scaled with Zoom inside a 100 by 125
        /// box.
        /// </summary>
        private System.Windows.Forms.PictureBox picSetup;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox picProductLogo;
        /// <summary>
        /// The icon and both images are held from the constructor and applied in frmWelcome_Load.
        /// </summary>
        private Icon formIcon;
        private Image SetupImage;
        private Image ProductLogo;

        /// <summary>
        /// Constructor Of The Class
        /// </summary>
        /// <param name="_SetupImage">Image</param>
        /// <param name="_formIcon">Icon</param>
        /// <param name="_ProductLogo">Image</param>
        public frmWelcome(Image _SetupImage, Icon _formIcon, Image _ProductLogo)
        {
            SetupImage = _SetupImage;
            formIcon = _formIcon;
            ProductLogo = _ProductLogo;
            // Unlike the folder page, no control is set after InitializeComponent; everything
            // visible is applied in the Load handler.
            InitializeComponent();
        }

        /// <summary>
        /// Loads The Form And Sets The Corresponding Values
        /// </summary>
        private void frmWelcome_Load(object sender, System.EventArgs e)
        {
            // A false result from LogAndCheck makes the handler return before any control is
            // changed; every handler here starts with the same guard under its own name.
            if (!cCommonFunctions.LogAndCheck("frmWelcome_Load", "taltadex.Installer.frmWelcome", "", "")) return;
            try
            {
                Icon = formIcon;
                // Appends the version in parentheses to the title set in InitializeComponent.
                this.Text = this.Text + " (" + Application.ProductVersion + ")";
                // Both labels carry a [Product] placeholder, and Replace swaps every occurrence
                // for cCommonFunctions.ProductName.
                lblWelcome.Text = lblWelcome.Text.Replace("[Product]", cCommonFunctions.ProductName);
                lblDescription.Text = lblDescription.Text.Replace("[Product]", cCommonFunctions.ProductName);
                picSetup.Image = SetupImage;
                picProductLogo.Image = ProductLogo;
            }
            catch (Exception ex)
            {
                // The exception goes to cErrorHandling with a trace that skips this frame, and is
                // then swallowed, so the page still opens with whatever was set before the
                // failure.
                cErrorHandling objeErro = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Opens The Web Site.
        /// </summary>
        private void lblTaltadex_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("lblTaltadex_LinkClicked", "taltadex.Installer.frmWelcome", "", "")) return;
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
            if (!cCommonFunctions.LogAndCheck("cmdCancel_Click", "taltadex.Installer.frmWelcome", "", "")) return;
            try
            {
                // Declining the prompt leaves the action unchanged and the page visible.
                if (cCommonFunctions.PromptExitInstallation())
                {
                    cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Exit;
                    // Hide, not Close, leaves the instance undisposed.
                    this.Hide();
                }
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
            if (!cCommonFunctions.LogAndCheck("cmdNext_Click", "taltadex.Installer.frmWelcome", "", "")) return;
            try
            {
                // This page has no validation, so Next sets the action and hides the form unless
                // an exception occurs.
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
            if (disposing && components != null)
            {
                // Disposes the container only on an explicit Dispose and only if it was created;
                // base.Dispose then releases the form.
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Builds the controls; there is no AcceptButton, and ControlBox false removes the
        /// title-bar close box, leaving Exit and Next as the on-screen ways out.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTaltadex = new System.Windows.Forms.LinkLabel();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.cmdNext = new System.Windows.Forms.Button();
            this.lblWelcome = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.picSetup = new System.Windows.Forms.PictureBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.picProductLogo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.picSetup)).BeginInit();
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
            this.lblTaltadex.TabIndex = 4;
            this.lblTaltadex.TabStop = true;
            this.lblTaltadex.Text = "www.vendor.example";
            this.lblTaltadex.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblTaltadex_LinkClicked);
            // 
            // cmdCancel
            // 
            this.cmdCancel.Location = new System.Drawing.Point(14, 151);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 3;
            this.cmdCancel.Text = "Exit";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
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
            // lblWelcome
            // 
            this.lblWelcome.BackColor = System.Drawing.Color.Transparent;
            this.lblWelcome.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWelcome.Location = new System.Drawing.Point(120, 12);
            this.lblWelcome.Name = "lblWelcome";
            this.lblWelcome.Size = new System.Drawing.Size(210, 40);
            this.lblWelcome.TabIndex = 0;
            this.lblWelcome.Text = "Welcome to the [Product] installation wizard";
            // 
            // lblDescription
            // 
            this.lblDescription.BackColor = System.Drawing.Color.Transparent;
            this.lblDescription.Location = new System.Drawing.Point(120, 60);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(210, 75);
            this.lblDescription.TabIndex = 1;
            this.lblDescription.Text = "This wizard installs [Product] on your computer.\r\n\r\nClick \'Next\' to continue or \'Exit\' to leave the installation.";
            // 
            // picSetup
            // 
            this.picSetup.BackColor = System.Drawing.Color.Transparent;
            this.picSetup.Location = new System.Drawing.Point(12, 12);
            this.picSetup.Name = "picSetup";
            this.picSetup.Size = new System.Drawing.Size(100, 125);
            this.picSetup.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picSetup.TabIndex = 21;
            this.picSetup.TabStop = false;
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
            // frmWelcome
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
            this.Controls.Add(this.picSetup);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblWelcome);
            this.Controls.Add(this.lblTaltadex);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdNext);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWelcome";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Installation Wizard - Welcome";
            this.Load += new System.EventHandler(this.frmWelcome_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picSetup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProductLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
