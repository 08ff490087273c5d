using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

using taltadex.Common;

namespace taltadex.Installer
{
	public class frmStartCopy : System.Windows.Forms.Form
	{
		private Icon formIcon;
		private Image ProgressImage;
		private Image ProductLogo;

		private cManageInstallation.CopyFilesCallBack ObjCallCopy;

		#region Constructor

		public frmStartCopy(Icon _formIcon, Image _ProgressImage, cManageInstallation.CopyFilesCallBack _ObjCallCopy, Image _ProductLogo)
		{
			this.formIcon			= _formIcon;
			this.ProgressImage		= _ProgressImage;
			this.ObjCallCopy		= _ObjCallCopy;
			this.ProductLogo		= _ProductLogo;
			InitializeComponent();
		}

		#endregion

		private void lblTaltadex_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if(!cCommonFunctions.LogAndCheck("lblTaltadex_LinkClicked", "taltadex.Installer.frmStartCopy", "", ""))return;
			try
			{
				cCommonFunctions.ExecuteURL("http://www.productvendor.example/");		
			}
			catch(Exception ex)
			{
				cErrorHandling ErrorObj = new cErrorHandling(new StackTrace(1, true), ex, false);
			}
		}

		private void cmdCancel_Click(object sender, System.EventArgs e)
		{
			if(!cCommonFunctions.LogAndCheck("cmdCancel_Click", "taltadex.Installer.frmStartCopy", "", ""))return;
			try
			{
				bool Quit = cCommonFunctions.PromptExitInstallation();
				if(Quit)
				{
					cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Exit;
					this.Hide();
				}
			}
			catch(Exception ex)
			{
				cErrorHandling ErrorObj = new cErrorHandling(new StackTrace(1, true), ex, false);
			}
		}

		private void cmdPrevious_Click(object sender, System.EventArgs e)
		{
			if(!cCommonFunctions.LogAndCheck("cmdPrevious_Click", "taltadex.Installer.frmStartCopy", "", ""))return;
			try
			{
				cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Previous;
				this.Hide();
			}
			catch(Exception ex)
			{
				cErrorHandling ErrorObj = new cErrorHandling(new StackTrace(1, true), ex, false);
			}
		}

		private void SetProgressBar(bool progressState)
		{
			if(!cCommonFunctions.LogAndCheck("SetProgressBar", "taltadex.Installer.frmStartCopy", "", ""))return;
			try
			{
				cmdCancel.Enabled		= !progressState;
				cmdPrevious.Enabled		= !progressState;
				cmdNext.Enabled			= !progressState;
				lblCopying.Visible		= progressState;

				Application.DoEvents();
			}
			catch(Exception ex)
			{
				cErrorHandling ErrorObj = new cErrorHandling(new StackTrace(1, true), ex, false);
				Environment.Exit(0);
			}
		}

		private void cmdNext_Click(object sender, System.EventArgs e)
		{
			if(!cCommonFunctions.LogAndCheck("cmdNext_Click", "taltadex.Installer.frmStartCopy", "", ""))return;
			try
			{
				cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Next;
				SetProgressBar(true);

				//EndCopy
				ObjCallCopy("", this);

				this.Hide();
			}
			catch(Exception ex)
			{
				cErrorHandling ErrorObj = new cErrorHandling(new StackTrace(1, true), ex, false);
				SetProgressBar(false);
			}
		}

		private void frmStartCopy_Load(object sender, System.EventArgs e)
		{
			if(!cCommonFunctions.LogAndCheck("frmStartCopy_Load", "taltadex.Installer.frmStartCopy", "", ""))return;
			try
			{
				this.Icon = this.formIcon;
				this.Text = this.Text + " (" + Application.ProductVersion + ")";
				picProductLogo.Image	= this.ProductLogo;

				SetProgressBar(false);
			}
			catch(Exception ex)
			{
				cErrorHandling ErrorObj = new cErrorHandling(new StackTrace(1, true), ex, false);
			}
		}

		#region Visual Studio Generated

		public System.Windows.Forms.Label lblCopying;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.LinkLabel lblTaltadex;
		public System.Windows.Forms.Button cmdCancel;
		public System.Windows.Forms.Button cmdPrevious;
		public System.Windows.Forms.Button cmdNext;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.PictureBox picProductLogo;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Form Dispose
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{components.Dispose();}
			base.Dispose(disposing);
		}
		#endregion
		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblCopying = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.lblTaltadex = new System.Windows.Forms.LinkLabel();
			this.cmdCancel = new System.Windows.Forms.Button();
			this.cmdPrevious = new System.Windows.Forms.Button();
			this.cmdNext = new System.Windows.Forms.Button();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.picProductLogo = new System.Windows.Forms.PictureBox();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.picProductLogo)).BeginInit();
			this.SuspendLayout();
			// 
			// lblCopying
			// 
			this.lblCopying.BackColor = System.Drawing.Color.Transparent;
			this.lblCopying.Location = new System.Drawing.Point(-3, 139);
			this.lblCopying.Name = "lblCopying";
			this.lblCopying.Size = new System.Drawing.Size(556, 13);
			this.lblCopying.TabIndex = 11;
			this.lblCopying.Text = "Please wait. Copying files to the folder";
			this.lblCopying.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.BackColor = System.Drawing.Color.Transparent;
			this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.label1.Location = new System.Drawing.Point(12, 11);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(281, 48);
			this.label1.TabIndex = 13;
			this.label1.Text = "Set-up has enough information to begin \r\ninstallation. Click the \'Next\' button to " +
				"\r\ncontinue.";
			// 
			// lblTaltadex
			// 
			this.lblTaltadex.AutoSize = true;
			this.lblTaltadex.BackColor = System.Drawing.Color.Transparent;
			this.lblTaltadex.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTaltadex.Location = new System.Drawing.Point(216, 159);
			this.lblTaltadex.Name = "lblTaltadex";
			this.lblTaltadex.Size = new System.Drawing.Size(121, 13);
			this.lblTaltadex.TabIndex = 12;
			this.lblTaltadex.TabStop = true;
			this.lblTaltadex.Text = "www.productvendor.example";
			this.lblTaltadex.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblTaltadex.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblTaltadex_LinkClicked);
			// 
			// cmdCancel
			// 
			this.cmdCancel.Location = new System.Drawing.Point(14, 153);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(89, 25);
			this.cmdCancel.TabIndex = 9;
			this.cmdCancel.Text = "Exit";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdPrevious
			// 
			this.cmdPrevious.Location = new System.Drawing.Point(355, 153);
			this.cmdPrevious.Name = "cmdPrevious";
			this.cmdPrevious.Size = new System.Drawing.Size(89, 25);
			this.cmdPrevious.TabIndex = 8;
			this.cmdPrevious.Text = "Previous";
			this.cmdPrevious.UseVisualStyleBackColor = true;
			this.cmdPrevious.Click += new System.EventHandler(this.cmdPrevious_Click);
			// 
			// cmdNext
			// 
			this.cmdNext.Location = new System.Drawing.Point(451, 153);
			this.cmdNext.Name = "cmdNext";
			this.cmdNext.Size = new System.Drawing.Size(89, 25);
			this.cmdNext.TabIndex = 10;
			this.cmdNext.Text = "Next";
			this.cmdNext.UseVisualStyleBackColor = true;
			this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
			// 
			// pictureBox2
			// 
			this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox2.BackgroundImage = global::taltadex.Properties.Resources.CompanyName;
			this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
			this.pictureBox2.Location = new System.Drawing.Point(345, 93);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(200, 40);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.pictureBox2.TabIndex = 22;
			this.pictureBox2.TabStop = false;
			// 
			// picProductLogo
			// 
			this.picProductLogo.BackColor = System.Drawing.Color.Transparent;
			this.picProductLogo.Location = new System.Drawing.Point(345, 12);
			this.picProductLogo.Name = "picProductLogo";
			this.picProductLogo.Size = new System.Drawing.Size(61, 55);
			this.picProductLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.picProductLogo.TabIndex = 23;
			this.picProductLogo.TabStop = false;
			// 
			// frmStartCopy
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
			this.Controls.Add(this.lblCopying);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.lblTaltadex);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdPrevious);
			this.Controls.Add(this.cmdNext);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmStartCopy";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Installation Wizard - Select installation folder";
			this.Load += new System.EventHandler(this.frmStartCopy_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picProductLogo)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
