/*
 * Shows the closing screen after a new installation and can offer to load example data. The
 * constructor takes a flag that decides whether the example-data checkbox appears, and the Load
 * handler applies it together with the icon, the version in the title and the product name. When
 * the user clicks Finish, the checkbox state is copied into the public IsLoadExampleData field.
 * The exit action is then written to cManageInstallation.GetSetFormAction and the form is hidden,
 * so the caller can still read the field. Handlers run only when cCommonFunctions.LogAndCheck
 * allows, and any exception goes to cErrorHandling.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Windows.Forms;

namespace taltadex.Installer
{
	/// <summary>
	/// Summary description for frmFinish.
	/// </summary>
	public class frmFinish : System.Windows.Forms.Form
	{
        private System.Windows.Forms.LinkLabel lblTaltadex;
        private System.Windows.Forms.Button cmdExit;
        private System.Windows.Forms.CheckBox chkExampledata;
        private System.Windows.Forms.Label lblFinishSuccess;
        private System.Windows.Forms.Label lblOver;
        private System.Windows.Forms.PictureBox pictureBox2;
        private Icon formIcon;
        private Image ProductLogo;
        /// <summary>
        /// Applied only in the Load handler, where it sets the checkbox's visibility.
        /// </summary>
        private bool IsCheckBoxShow;
        public string strAction = "";
        /// <summary>
        /// Meaningful only after Finish is clicked, because it is assigned nowhere else.
        /// </summary>
        public bool IsLoadExampleData;
        private System.Windows.Forms.PictureBox picProductLogo;

        /// <summary>
        /// Cosntructor Of The Form
        /// </summary>
        /// <param name="_formIcon">Icon</param>
        /// <param name="_IsCheckBoxShow">bool</param>
        /// <param name="_ProductLogo">Image</param>
        public frmFinish(Icon _formIcon, bool _IsCheckBoxShow, Image _ProductLogo)
		{
			// The three fields are set after InitializeComponent, which is harmless because they
			// are first read in the Load handler.
			InitializeComponent();
            formIcon = _formIcon;
            IsCheckBoxShow = _IsCheckBoxShow;
            ProductLogo = _ProductLogo;
		}

        /// <summary>
        /// Clicking On The Web Site.Opens Up A New Window With The Corresponding Web Address.
        /// </summary>

        private void lblTaltadex_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("lblTaltadex_LinkClicked", "taltadex.Installer.frmFinish", "", ""))
                return;
            
            try
            {
                cCommonFunctions.ExecuteURL("http://www.vendor.example/");
            }
            catch (Exception ex)
            {
                // Any exception from opening the address ends here, and the form stays open.
                cErrorHandling objeErro = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }//End Of  lblTaltadex_LinkClicked 

        /// <summary>
        /// Close Button Clicked.Set The IsLoadExampleData Variable And Hide The Window.
        /// </summary>
        private void cmdExit_Click(object sender, System.EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("cmdExit_Click", "taltadex.Installer.frmFinish", "", ""))
                return;

            try
            {
                // A hidden checkbox keeps its designer default of unchecked, so when
                // IsCheckBoxShow is false this branch yields false.
                if (chkExampledata.Checked) //Set Whether Example Data Should Be loaded.
                {
                    IsLoadExampleData = true;
                }

                else
                {
                    IsLoadExampleData = false;
                }

                // The result is stored before the action is set and the form is hidden, so the
                // field is final by the time control returns to the caller.
                cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Exit;
                this.Hide(); //Hide The Form

            }
            catch (Exception ex)
            {
                cErrorHandling objeErro = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }//End Of cmdExit_Click

        /// <summary>
        /// Loads The Form.Sets The Icon And other Necessary Values
        /// </summary>
        private void frmFinish_Load(object sender, System.EventArgs e)
        {
            // If LogAndCheck returns false the handler ends at once, and the checkbox keeps its
            // designer visibility, which is visible.
            if (!cCommonFunctions.LogAndCheck("frmFinish_Load", "taltadex.Installer.frmFinish", "", ""))
                return;
            
            try
            {
                //Set The Icon
                Icon = formIcon;

               //Sets The Text For The Form
                this.Text = this.Text + " (" + Application.ProductVersion + ")";

                //Replaces The [Product] Placeholder In The Success Label With The Product Name.
                lblFinishSuccess.Text = lblFinishSuccess.Text.Replace("[Product]", cCommonFunctions.ProductName);

                // The logo picture box uses AutoSize, so it resizes to fit whatever image is
                // passed to the constructor.
                picProductLogo.Image = ProductLogo;

                // For example, frmFinish(icon, false, logo) hides the checkbox, so Finish always
                // reports no example data.
                if (IsCheckBoxShow)
                {
                    chkExampledata.Visible = true ;                    
                }
                else
                {
                    chkExampledata.Visible = false;
                }
            }

            catch (Exception ex)
            {
                cErrorHandling objeErro = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }//End Of frmFinish_Load

        /// <summary>
        /// Label Clicked To Check Or Uncheck The Example Styles Checkbox.
        /// </summary>
        private void lblLoadExData_Click(object sender, System.EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("lblLoadExData_Click", "taltadex.Installer.frmFinish", "", ""))
                return;
            
            try
            {
                //If Checked It Unchecks Else Checks.
                if (chkExampledata.Checked) chkExampledata.Checked = false;
                else chkExampledata.Checked = true;
            }
            catch (Exception ex)
            {
                cErrorHandling objeErro = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }//End Of lblLoadExData_Click

        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Builds the fixed layout. "[Product]" in lblFinishSuccess is replaced at Load, and
        /// chkExampledata starts unchecked and visible until the Load handler applies
        /// IsCheckBoxShow.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTaltadex = new System.Windows.Forms.LinkLabel();
            this.cmdExit = new System.Windows.Forms.Button();
            this.chkExampledata = new System.Windows.Forms.CheckBox();
            this.lblFinishSuccess = new System.Windows.Forms.Label();
            this.lblOver = new System.Windows.Forms.Label();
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
            this.lblTaltadex.Location = new System.Drawing.Point(216, 159);
            this.lblTaltadex.Name = "lblTaltadex";
            this.lblTaltadex.Size = new System.Drawing.Size(121, 13);
            this.lblTaltadex.TabIndex = 11;
            this.lblTaltadex.TabStop = true;
            this.lblTaltadex.Text = "www.vendor.example";
            this.lblTaltadex.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblTaltadex.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblTaltadex_LinkClicked);
            // 
            // cmdExit
            // 
            this.cmdExit.AutoSize = true;
            this.cmdExit.Location = new System.Drawing.Point(451, 153);
            this.cmdExit.Name = "cmdExit";
            this.cmdExit.Size = new System.Drawing.Size(89, 25);
            this.cmdExit.TabIndex = 8;
            this.cmdExit.Text = "Finish";
            this.cmdExit.UseVisualStyleBackColor = true;
            this.cmdExit.Click += new System.EventHandler(this.cmdExit_Click);
            // 
            // chkExampledata
            // 
            this.chkExampledata.AutoSize = true;
            this.chkExampledata.BackColor = System.Drawing.Color.Transparent;
            this.chkExampledata.Location = new System.Drawing.Point(12, 130);
            this.chkExampledata.Name = "chkExampledata";
            this.chkExampledata.Size = new System.Drawing.Size(147, 17);
            this.chkExampledata.TabIndex = 9;
            this.chkExampledata.Text = "Load some example data.";
            this.chkExampledata.UseVisualStyleBackColor = false;
            // 
            // lblFinishSuccess
            // 
            this.lblFinishSuccess.AutoSize = true;
            this.lblFinishSuccess.BackColor = System.Drawing.Color.Transparent;
            this.lblFinishSuccess.Location = new System.Drawing.Point(12, 39);
            this.lblFinishSuccess.Name = "lblFinishSuccess";
            this.lblFinishSuccess.Size = new System.Drawing.Size(201, 13);
            this.lblFinishSuccess.TabIndex = 7;
            this.lblFinishSuccess.Text = "[Product] has been successfully installed.";
            // 
            // lblOver
            // 
            this.lblOver.AutoSize = true;
            this.lblOver.BackColor = System.Drawing.Color.Transparent;
            this.lblOver.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOver.Location = new System.Drawing.Point(12, 11);
            this.lblOver.Name = "lblOver";
            this.lblOver.Size = new System.Drawing.Size(124, 16);
            this.lblOver.TabIndex = 6;
            this.lblOver.Text = "Installation Over!";
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.BackgroundImage = global::taltadex.Properties.Resources.CompanyName;
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox2.Location = new System.Drawing.Point(340, 107);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(200, 40);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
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
            // frmFinish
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
            this.Controls.Add(this.lblTaltadex);
            this.Controls.Add(this.cmdExit);
            this.Controls.Add(this.chkExampledata);
            this.Controls.Add(this.lblFinishSuccess);
            this.Controls.Add(this.lblOver);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmFinish";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Installation Wizard - Finished";
            this.Load += new System.EventHandler(this.frmFinish_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProductLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
	}
}
