/*
 * Runs the wizard step where the user picks a new installation or a repair/upgrade of an existing
 * one. The constructor stores the icon and logo, and the Load handler applies them, adds the
 * version to the title and puts the product name into the option texts. Each navigation button
 * writes its choice to the static cManageInstallation.GetSetFormAction and then hides the form
 * rather than closing it. Because the instance survives, the caller can still read
 * IsNewIntallation after the form is hidden. Every handler first asks cCommonFunctions.LogAndCheck
 * whether it may proceed, and hands any exception to cErrorHandling instead of letting it escape.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace taltadex.Installer
{
    /// <summary>
    /// Lets The User Choose Between A New Installation And A Repair/Upgrade Of An Existing One.
    /// </summary>
    public class frmChooseInstallation : System.Windows.Forms.Form
    {
        private System.Windows.Forms.LinkLabel lblTaltadex;
        private System.Windows.Forms.Button cmdCancel;
        /// <summary>
        /// Sits in groupBox1 with optInstallation, so the two act as one radio group and checking
        /// one clears the other.
        /// </summary>
        private System.Windows.Forms.RadioButton optUInstallation;
        private System.Windows.Forms.Button cmdPrevious;
        private System.Windows.Forms.RadioButton optInstallation;
        private System.Windows.Forms.Button cmdNext;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox picProductLogo;
        /// <summary>
        /// Kept until the Load handler assigns it to the form's Icon, because the constructor does
        /// not apply it.
        /// </summary>
        private Icon formIcon;
        
        /// <summary>
        /// Determines Whether The Installation Is New Or A Repair/Upgrade Of An Existing One
        /// </summary>
        public bool IsNewIntallation;
        
        /// <summary>
        /// This Contains The ProductLogo Passed To The Constructor
        /// </summary>
        private Image ProductLogo;              

        /// <summary>
        /// Constructor Of The Class
        /// </summary>
        /// <param name="_formIcon">Icon</param>
        /// <param name="_ProductLogo">Image</param>
        public frmChooseInstallation(Icon _formIcon, Image _ProductLogo)
        {                                                      
            // These values are only stored here and are read in the Load handler, so they just
            // have to be set before the form is first shown; their position relative to
            // InitializeComponent does not matter.
            formIcon = _formIcon;
            ProductLogo = _ProductLogo;
            InitializeComponent();
        }
              
        /// <summary>
        /// Loads The Form And Sets The Corresponding Values
        /// </summary>        
        private void frmChooseInstallation_Load(object sender, System.EventArgs e)
        {
                // If LogAndCheck returns false the handler ends at once, and the title,
                // placeholders and logo keep their designer values.
                if (!cCommonFunctions.LogAndCheck("frmChooseInstallation_Load", "taltadex.Installer.frmChooseInstallation", "", ""))
                    return;

              // Load fires once, before the form is first shown, and hiding does not fire it
              // again, so the version suffix below is not added twice when the form is shown
              // again.
              try
              {              

                   //Sets The Form Icon
                   Icon = formIcon;

                   //Sets The Title Of The Form
                   this.Text = this.Text + " (" + Application.ProductVersion + ")";

                   //Replaces The [Product] Placeholder In The Option Texts With The Product Name.
                   optInstallation.Text = optInstallation.Text.Replace("[Product]", cCommonFunctions.ProductName);
                   // For example, with ProductName "X", "Repair/Upgrade existing [Product]
                   // installation" becomes "Repair/Upgrade existing X installation".
                   optUInstallation.Text = optUInstallation.Text.Replace("[Product]", cCommonFunctions.ProductName);

                   //Sets The Images Of The Product
                   picProductLogo.Image = ProductLogo;

              }

              catch (Exception ex)
              {
                  // StackTrace(1, true) skips this handler's own frame and captures file and line
                  // information. The exception ends here, so the remaining setup steps are skipped
                  // and the form still shows.
                  cErrorHandling objeErro = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
              }
        }//End Of frmChooseInstallation_Load

        /// <summary>
        /// Clicking On The Web SIte.Opens Up A New Window With The Corresponding Web Address.
        /// </summary>
        private void lblTaltadex_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("lblTaltadex_LinkClicked", "taltadex.Installer.frmChooseInstallation", "", ""))
                return;
            
            try
            {
                // Any exception from opening the address is caught below, so a failed launch does
                // not change the wizard's state.
                cCommonFunctions.ExecuteURL("http://www.vendor.example/");
            }
            catch (Exception ex)
            {
                cErrorHandling objeErro = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }//End Of lblTaltadex_LinkClicked

        /// <summary>
        /// cmdCancel Button Click. Called When User Clicks Cancel. Prompts For User Confirmation And Hides The Form.
        /// </summary>
        private void cmdCancel_Click(object sender, System.EventArgs e)
        {
              if (!cCommonFunctions.LogAndCheck("cmdCancel_Click", "taltadex.Installer.frmChooseInstallation", "", ""))
                  return;

              try
              {
                         //Prompts If User Actually Wants To Cancel The Installation
                         bool IsConfirm = cCommonFunctions.PromptExitInstallation();

                         //If The User Answers Yes.The Application Closes.
                         if (IsConfirm)
                         {
                             // The action is set only after the user confirms. If the user
                             // declines, nothing changes and the form stays visible.
                             cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Exit;                             
                             this.Hide();

                         }
              }
              catch (Exception ex)
              {
                  cErrorHandling objeErro = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
              }
        }//end of cmdCancel_Click

        /// <summary>
        /// cmdPrevious Button Click.Sets The Previous Action And Hides Current Form.
        /// </summary>
        private void cmdPrevious_Click(object sender, System.EventArgs e)
        {
              if (!cCommonFunctions.LogAndCheck("cmdPrevious_Click", "taltadex.Installer.frmChooseInstallation", "", ""))
                  return;

              try
              {
                  // Previous does not touch IsNewIntallation, so whatever value it held from an
                  // earlier Next is kept.
                  cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Previous;
                  this.Hide();                  
              }

              catch (Exception ex)
              {
                  cErrorHandling objeErro = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
              }
        }//End Of cmdPrevious_Click
       
        /// <summary>
        /// Checks The Option Buttons And Sets The Variables Accordingly.Sets The Next Action And Hides Current Form.
        /// </summary>
        private void cmdNext_Click(object sender, System.EventArgs e)
        {
                if (!cCommonFunctions.LogAndCheck("cmdNext_Click", "taltadex.Installer.frmChooseInstallation", "", ""))
                    return;

              try
              {
                  //Sets The Corresponding Values.
                  if (optInstallation.Checked)
                  {
                      // optInstallation starts checked in the designer, and the radio group keeps
                      // exactly one option checked, so one of these two branches always runs.
                      IsNewIntallation = true;                                          
                  }
                  else if (optUInstallation.Checked)
                  {
                      IsNewIntallation = false;
                  }

                  // The action is set before Hide so that it is already in place when hiding the
                  // form hands control back.
                  cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Next;
                  this.Hide();
              }
              catch (Exception ex)
              {
                  cErrorHandling objeErro = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
              }
        }//End Of cmdNext_Click

                      
        /// <summary>
        /// Releases the designer container when the form is disposed explicitly, then lets the base
        /// Form release its controls and handle.
        /// </summary>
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
        /// Builds the fixed layout. The form has no control box and cannot be maximized or
        /// minimized, which leaves its own buttons to drive navigation. The "[Product]" texts set
        /// here are replaced in the Load handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTaltadex = new System.Windows.Forms.LinkLabel();
            this.cmdCancel = new System.Windows.Forms.Button();
            this.optUInstallation = new System.Windows.Forms.RadioButton();
            this.cmdPrevious = new System.Windows.Forms.Button();
            this.optInstallation = new System.Windows.Forms.RadioButton();
            this.cmdNext = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.picProductLogo = new System.Windows.Forms.PictureBox();
            this.groupBox1.SuspendLayout();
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
            this.lblTaltadex.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblTaltadex.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblTaltadex_LinkClicked);
            // 
            // cmdCancel
            // 
            this.cmdCancel.AutoSize = true;
            this.cmdCancel.Location = new System.Drawing.Point(14, 151);
            this.cmdCancel.Name = "cmdCancel";
            this.cmdCancel.Size = new System.Drawing.Size(89, 25);
            this.cmdCancel.TabIndex = 6;
            this.cmdCancel.Text = "Exit";
            this.cmdCancel.UseVisualStyleBackColor = true;
            this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
            // 
            // optUInstallation
            // 
            this.optUInstallation.AutoSize = true;
            this.optUInstallation.BackColor = System.Drawing.Color.Transparent;
            this.optUInstallation.Location = new System.Drawing.Point(6, 52);
            this.optUInstallation.Name = "optUInstallation";
            this.optUInstallation.Size = new System.Drawing.Size(238, 17);
            this.optUInstallation.TabIndex = 3;
            this.optUInstallation.Text = "Repair/Upgrade existing [Product] installation";
            this.optUInstallation.UseVisualStyleBackColor = false;
            // 
            // cmdPrevious
            // 
            this.cmdPrevious.AutoSize = true;
            this.cmdPrevious.Location = new System.Drawing.Point(355, 151);
            this.cmdPrevious.Name = "cmdPrevious";
            this.cmdPrevious.Size = new System.Drawing.Size(89, 25);
            this.cmdPrevious.TabIndex = 5;
            this.cmdPrevious.Text = "Previous";
            this.cmdPrevious.UseVisualStyleBackColor = true;
            this.cmdPrevious.Click += new System.EventHandler(this.cmdPrevious_Click);
            // 
            // optInstallation
            // 
            this.optInstallation.AutoSize = true;
            this.optInstallation.BackColor = System.Drawing.Color.Transparent;
            this.optInstallation.Checked = true;
            this.optInstallation.Location = new System.Drawing.Point(6, 29);
            this.optInstallation.Name = "optInstallation";
            this.optInstallation.Size = new System.Drawing.Size(93, 17);
            this.optInstallation.TabIndex = 2;
            this.optInstallation.TabStop = true;
            this.optInstallation.Text = "New [Product]";
            this.optInstallation.UseVisualStyleBackColor = false;
            // 
            // cmdNext
            // 
            this.cmdNext.AutoSize = true;
            this.cmdNext.Location = new System.Drawing.Point(451, 151);
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.Size = new System.Drawing.Size(89, 25);
            this.cmdNext.TabIndex = 4;
            this.cmdNext.Text = "Next";
            this.cmdNext.UseVisualStyleBackColor = true;
            this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.AutoSize = true;
            this.groupBox1.BackColor = System.Drawing.Color.Transparent;
            this.groupBox1.Controls.Add(this.optUInstallation);
            this.groupBox1.Controls.Add(this.optInstallation);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(315, 89);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Select an installation type";
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.BackgroundImage = global::taltadex.Properties.Resources.CompanyName;
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox2.Location = new System.Drawing.Point(340, 105);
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
            // frmChooseInstallation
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
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdPrevious);
            this.Controls.Add(this.cmdNext);
            this.Controls.Add(this.groupBox1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmChooseInstallation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Installation Wizard - Installation Type";
            this.Load += new System.EventHandler(this.frmChooseInstallation_Load);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProductLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
