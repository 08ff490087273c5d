/*
 * Shows the closing screen after a repair or upgrade. The constructor stores the icon and logo,
 * and the Load handler applies them, adds the version to the title and puts the product name into
 * the restart message. Close writes the exit action to the static
 * cManageInstallation.GetSetFormAction and hides the form. As on the other screens, each handler
 * first checks cCommonFunctions.LogAndCheck and passes exceptions to cErrorHandling.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;

namespace taltadex.Installer
{
    /// <summary>
    /// Summary description for frmFinishUpgrade.
    /// </summary>
    public class frmFinishUpgrade : System.Windows.Forms.Form
    {
        private System.Windows.Forms.Button cmdExit;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.LinkLabel lblTaltadex;
        private System.Windows.Forms.Label lblUpgradeNote;
        private System.Windows.Forms.Label lblRestartMessage;
        private System.Windows.Forms.Label lblUpgradeSuccess;
        private System.Windows.Forms.PictureBox pictureBox2;
        private Icon fromIcon;
        private Image ProductLogo;
        private System.Windows.Forms.PictureBox picProductLogo;

        /// <summary>
        /// Constructor Of The Form
        /// </summary>
        /// <param name="_fromIcon">Icon</param>
        /// <param name="_ProductLogo">Image</param>
        public frmFinishUpgrade(Icon _fromIcon, Image _ProductLogo)
        {
            // The icon is stored before InitializeComponent and the logo after it. Both are only
            // read in the Load handler, so either order works.
            fromIcon = _fromIcon;
            InitializeComponent();
            ProductLogo = _ProductLogo;
        }

        /// <summary>
        /// Website Clicked.Opens A New Windows With The Corresponding URL.
        /// </summary>

        private void lblTaltadex_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
                if (!cCommonFunctions.LogAndCheck("lblLoadExData_Click", "taltadex.Installer.frmFinishUpgrade", "", ""))
                    return;
            try
            {
                cCommonFunctions.ExecuteURL("http://www.vendor.example/");
            }
            catch (Exception ex)
            {
                cErrorHandling objeErro = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }//End Of lblTaltadex_LinkClicked

        /// <summary>
        /// Close Button Clicked.Hides The Window.
        /// </summary>
        private void cmdExit_Click(object sender, System.EventArgs e)
        {
                if (!cCommonFunctions.LogAndCheck("cmdExit_Click", "taltadex.Installer.frmFinishUpgrade", "", ""))
                    return;
            try
            {
                // This screen records no result of its own. Closing only sets the exit action and
                // hides the form, keeping the instance alive.
                cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Exit;
                this.Hide();
            }
            catch (Exception ex)
            {
                cErrorHandling objeErro = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }//End Of cmdExit_Click        

        /// <summary>
        /// Loads The Form.Sets The Icon. And other Necessary Values
        /// </summary>
        private void frmFinishUpgrade_Load(object sender, System.EventArgs e)
        {
            // If LogAndCheck returns false the handler ends at once, so the title, the message
            // placeholder and the logo keep their designer values.
            if (!cCommonFunctions.LogAndCheck("frmFinishUpgrade_Load", "taltadex.Installer.frmFinishUpgrade", "", ""))
                return;
            
            try
            {
                //Set The Icon
                Icon = fromIcon;

                //Sets The Text For The Form
                this.Text = this.Text + " (" + Application.ProductVersion + ")";

                //Replaces The [Product] Placeholder In The Message With The Product Name.
                lblRestartMessage.Text = lblRestartMessage.Text.Replace("[Product]", cCommonFunctions.ProductName);

                picProductLogo.Image = ProductLogo;

            }

            catch (Exception ex)
            {
                cErrorHandling objeErro = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }//End Of frmFinishUpgrade_Load        

	protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// Builds the fixed layout. The heading and message labels are placed on the left and the
        /// logo and company image on the right, and the "[Product]" text in lblRestartMessage is
        /// replaced in the Load handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.cmdExit = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.lblTaltadex = new System.Windows.Forms.LinkLabel();
            this.lblUpgradeNote = new System.Windows.Forms.Label();
            this.lblRestartMessage = new System.Windows.Forms.Label();
            this.lblUpgradeSuccess = new System.Windows.Forms.Label();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.picProductLogo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProductLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // cmdExit
            // 
            this.cmdExit.AutoSize = true;
            this.cmdExit.Location = new System.Drawing.Point(451, 152);
            this.cmdExit.Name = "cmdExit";
            this.cmdExit.Size = new System.Drawing.Size(89, 25);
            this.cmdExit.TabIndex = 9;
            this.cmdExit.Text = "Close";
            this.cmdExit.UseVisualStyleBackColor = true;
            this.cmdExit.Click += new System.EventHandler(this.cmdExit_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.Transparent;
            this.label5.Location = new System.Drawing.Point(403, 136);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(137, 13);
            this.label5.TabIndex = 12;
            this.label5.Text = "To finish setup, click \'Close\'";
            this.label5.Visible = false;
            // 
            // lblTaltadex
            // 
            this.lblTaltadex.AutoSize = true;
            this.lblTaltadex.BackColor = System.Drawing.Color.Transparent;
            this.lblTaltadex.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTaltadex.Location = new System.Drawing.Point(216, 158);
            this.lblTaltadex.Name = "lblTaltadex";
            this.lblTaltadex.Size = new System.Drawing.Size(121, 13);
            this.lblTaltadex.TabIndex = 11;
            this.lblTaltadex.TabStop = true;
            this.lblTaltadex.Text = "www.vendor.example";
            this.lblTaltadex.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblTaltadex.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblTaltadex_LinkClicked);
            // 
            // lblUpgradeNote
            // 
            this.lblUpgradeNote.AutoSize = true;
            this.lblUpgradeNote.BackColor = System.Drawing.Color.Transparent;
            this.lblUpgradeNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUpgradeNote.Location = new System.Drawing.Point(9, 73);
            this.lblUpgradeNote.Name = "lblUpgradeNote";
            this.lblUpgradeNote.Size = new System.Drawing.Size(315, 39);
            this.lblUpgradeNote.TabIndex = 10;
            this.lblUpgradeNote.Text = "Note: If you are upgrading from version 7 your current registration \r\nkey will not" +
                " work. Please contact sales@vendor.example to get \r\na new key. ";
            this.lblUpgradeNote.Visible = false;
            // 
            // lblRestartMessage
            // 
            this.lblRestartMessage.AutoSize = true;
            this.lblRestartMessage.BackColor = System.Drawing.Color.Transparent;
            this.lblRestartMessage.Location = new System.Drawing.Point(9, 33);
            this.lblRestartMessage.Name = "lblRestartMessage";
            this.lblRestartMessage.Size = new System.Drawing.Size(271, 26);
            this.lblRestartMessage.TabIndex = 7;
            this.lblRestartMessage.Text = "You have successfully completed the upgrade/repair of \r\n[Product]. To finish the" +
                " setup, click Close.";
            // 
            // lblUpgradeSuccess
            // 
            this.lblUpgradeSuccess.AutoSize = true;
            this.lblUpgradeSuccess.BackColor = System.Drawing.Color.Transparent;
            this.lblUpgradeSuccess.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUpgradeSuccess.Location = new System.Drawing.Point(9, 10);
            this.lblUpgradeSuccess.Name = "lblUpgradeSuccess";
            this.lblUpgradeSuccess.Size = new System.Drawing.Size(198, 16);
            this.lblUpgradeSuccess.TabIndex = 8;
            this.lblUpgradeSuccess.Text = "Upgrade/Repair successful";
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.BackgroundImage = global::taltadex.Properties.Resources.CompanyName;
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox2.Location = new System.Drawing.Point(340, 93);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(200, 40);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 22;
            this.pictureBox2.TabStop = false;
            // 
            // picProductLogo
            // 
            this.picProductLogo.BackColor = System.Drawing.Color.Transparent;
            this.picProductLogo.Location = new System.Drawing.Point(340, 10);
            this.picProductLogo.Name = "picProductLogo";
            this.picProductLogo.Size = new System.Drawing.Size(61, 55);
            this.picProductLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picProductLogo.TabIndex = 23;
            this.picProductLogo.TabStop = false;
            // 
            // frmFinishUpgrade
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
            this.Controls.Add(this.cmdExit);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.lblTaltadex);
            this.Controls.Add(this.lblUpgradeNote);
            this.Controls.Add(this.lblRestartMessage);
            this.Controls.Add(this.lblUpgradeSuccess);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFinishUpgrade";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Installation Wizard - Finish";
            this.Load += new System.EventHandler(this.frmFinishUpgrade_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProductLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
