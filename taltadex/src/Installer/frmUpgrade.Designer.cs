using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using System.IO.Compression;
using taltadex.Common;

namespace taltadex.Installer
{
	public class frmUpgrade : System.Windows.Forms.Form
	{
		private Icon formIcon;
		private Image ProductLogo;
		public string strAction				= "";
		
		private cManageInstallation.InstallerCallBack ObjCallUpgrade;

		#region Constructor

		public frmUpgrade(Icon _formIcon, cManageInstallation.InstallerCallBack _ObjCallUpgrade, Image _ProductLogo)
		{
			this.formIcon		= _formIcon;
			this.ObjCallUpgrade	= _ObjCallUpgrade;
			this.ProductLogo	= _ProductLogo;
			InitializeComponent();
		}

		#endregion

		private void lblTaltadex_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			if(!cCommonFunctions.LogAndCheck("lblTaltadex_LinkClicked", "taltadex.Installer.frmUpgrade", "", ""))return;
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
			if(!cCommonFunctions.LogAndCheck("cmdCancel_Click", "taltadex.Installer.frmUpgrade", "", ""))return;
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
			if(!cCommonFunctions.LogAndCheck("cmdPrevious_Click", "taltadex.Installer.frmUpgrade", "", ""))return;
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

		private void cmdNext_Click(object sender, System.EventArgs e)
		{
			if(!cCommonFunctions.LogAndCheck("cmdNext_Click", "taltadex.Installer.frmUpgrade", "", ""))return;
			try
			{
				cmdCancel.Enabled		= false;
				cmdPrevious.Enabled		= false;
				cmdNext.Enabled			= false;
				cManageInstallation.GetSetFormAction = cManageInstallation.FormAction.Next;

				//Upgrade
				this.ObjCallUpgrade ("");

				this.Hide();
			}
			catch(Exception ex)
			{
				cmdCancel.Enabled		= true;
				cmdPrevious.Enabled		= true;
				cmdNext.Enabled			= true;
				cErrorHandling ErrorObj = new cErrorHandling(new StackTrace(1, true), ex, false);
			}
		}

		private void frmUpgrade_Load(object sender, System.EventArgs e)
		{
			this.cmdCancel.Enabled		= true;
			this.cmdPrevious.Enabled	= true;
			this.cmdNext.Enabled		= true;
			if(!cCommonFunctions.LogAndCheck("frmUpgrade_Load", "taltadex.Installer.frmUpgrade", "", ""))return;
			try
			{
				this.Icon = this.formIcon;
				this.picProductLogo.Image		= this.ProductLogo;
				this.Text = this.Text + " (" + Application.ProductVersion + ")";
					
				this.lblSelectExisting.Text				= this.lblSelectExisting.Text.Replace("[Product]", cCommonFunctions.ProductName);
				this.lblExistingUpgrade.Text			= this.lblExistingUpgrade.Text.Replace("[Product]", cCommonFunctions.ProductName);
			}
			catch(Exception ex)
			{
				cErrorHandling ErrorObj = new cErrorHandling(new StackTrace(1, true), ex, false);
			}
		}

		#region Visual Studio Generated

		private System.Windows.Forms.Label lblExistingUpgrade;
		private System.Windows.Forms.Label lblSelectExisting;
		private System.Windows.Forms.LinkLabel lblTaltadex;
		private System.Windows.Forms.Button cmdCancel;
		private System.Windows.Forms.Button cmdPrevious;
		private System.Windows.Forms.Button cmdNext;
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
			this.lblExistingUpgrade = new System.Windows.Forms.Label();
			this.lblSelectExisting = new System.Windows.Forms.Label();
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
			// lblExistingUpgrade
			// 
			this.lblExistingUpgrade.AutoSize = true;
			this.lblExistingUpgrade.BackColor = System.Drawing.Color.Transparent;
			this.lblExistingUpgrade.Location = new System.Drawing.Point(11, 50);
			this.lblExistingUpgrade.Name = "lblExistingUpgrade";
			this.lblExistingUpgrade.Size = new System.Drawing.Size(285, 52);
			this.lblExistingUpgrade.TabIndex = 8;
			this.lblExistingUpgrade.Text = "To upgrade or repair, select an existing Outlook folder with \r\n[Product] already i" +
				"nstalled. Make sure that no application\r\nof the existing [Product] is running, " +
				"else the upgrade/repair \r\nmay fail.";
			// 
			// lblSelectExisting
			// 
			this.lblSelectExisting.AutoSize = true;
			this.lblSelectExisting.BackColor = System.Drawing.Color.Transparent;
			this.lblSelectExisting.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblSelectExisting.Location = new System.Drawing.Point(11, 11);
			this.lblSelectExisting.Name = "lblSelectExisting";
			this.lblSelectExisting.Size = new System.Drawing.Size(197, 32);
			this.lblSelectExisting.TabIndex = 9;
			this.lblSelectExisting.Text = "Select an existing [Product]\r\ninstallation\r\n";
			// 
			// lblTaltadex
			// 
			this.lblTaltadex.AutoSize = true;
			this.lblTaltadex.BackColor = System.Drawing.Color.Transparent;
			this.lblTaltadex.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblTaltadex.Location = new System.Drawing.Point(216, 159);
			this.lblTaltadex.Name = "lblTaltadex";
			this.lblTaltadex.Size = new System.Drawing.Size(121, 13);
			this.lblTaltadex.TabIndex = 13;
			this.lblTaltadex.TabStop = true;
			this.lblTaltadex.Text = "www.productvendor.example";
			this.lblTaltadex.TextAlign = System.Drawing.ContentAlignment.TopCenter;
			this.lblTaltadex.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblTaltadex_LinkClicked);
			// 
			// cmdCancel
			// 
			this.cmdCancel.AutoSize = true;
			this.cmdCancel.Location = new System.Drawing.Point(15, 153);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(89, 25);
			this.cmdCancel.TabIndex = 10;
			this.cmdCancel.Text = "Exit";
			this.cmdCancel.UseVisualStyleBackColor = true;
			this.cmdCancel.Click += new System.EventHandler(this.cmdCancel_Click);
			// 
			// cmdPrevious
			// 
			this.cmdPrevious.AutoSize = true;
			this.cmdPrevious.Location = new System.Drawing.Point(356, 153);
			this.cmdPrevious.Name = "cmdPrevious";
			this.cmdPrevious.Size = new System.Drawing.Size(89, 25);
			this.cmdPrevious.TabIndex = 11;
			this.cmdPrevious.Text = "Previous";
			this.cmdPrevious.UseVisualStyleBackColor = true;
			this.cmdPrevious.Click += new System.EventHandler(this.cmdPrevious_Click);
			// 
			// cmdNext
			// 
			this.cmdNext.AutoSize = true;
			this.cmdNext.Location = new System.Drawing.Point(452, 153);
			this.cmdNext.Name = "cmdNext";
			this.cmdNext.Size = new System.Drawing.Size(89, 25);
			this.cmdNext.TabIndex = 12;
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
			// frmUpgrade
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
			this.Controls.Add(this.lblExistingUpgrade);
			this.Controls.Add(this.lblSelectExisting);
			this.Controls.Add(this.lblTaltadex);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdPrevious);
			this.Controls.Add(this.cmdNext);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "frmUpgrade";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Installation Wizard - Upgrade/Repair";
			this.Load += new System.EventHandler(this.frmUpgrade_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.picProductLogo)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
		#endregion
	}
}
