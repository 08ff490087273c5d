namespace taltadex.Installer
{
    partial class frmSettings
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSettings));
            this.lblRecomendedFolder = new System.Windows.Forms.Label();
            this.lblFolderType = new System.Windows.Forms.Label();
            this.lblConfigured = new System.Windows.Forms.Label();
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
            // lblRecomendedFolder
            // 
            this.lblRecomendedFolder.AutoSize = true;
            this.lblRecomendedFolder.BackColor = System.Drawing.Color.Transparent;
            this.lblRecomendedFolder.Location = new System.Drawing.Point(13, 80);
            this.lblRecomendedFolder.Name = "lblRecomendedFolder";
            this.lblRecomendedFolder.Size = new System.Drawing.Size(270, 52);
            this.lblRecomendedFolder.TabIndex = 12;
            this.lblRecomendedFolder.Text = resources.GetString("lblRecomendedFolder.Text");
            // 
            // lblFolderType
            // 
            this.lblFolderType.AutoSize = true;
            this.lblFolderType.BackColor = System.Drawing.Color.Transparent;
            this.lblFolderType.Location = new System.Drawing.Point(13, 40);
            this.lblFolderType.Name = "lblFolderType";
            this.lblFolderType.Size = new System.Drawing.Size(263, 26);
            this.lblFolderType.TabIndex = 11;
            this.lblFolderType.Text = "In the next step, you will be prompted to select/create \r\nan Outlook folder of the “[ItemType]” type.";
            // 
            // lblConfigured
            // 
            this.lblConfigured.AutoSize = true;
            this.lblConfigured.BackColor = System.Drawing.Color.Transparent;
            this.lblConfigured.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConfigured.Location = new System.Drawing.Point(12, 11);
            this.lblConfigured.Name = "lblConfigured";
            this.lblConfigured.Size = new System.Drawing.Size(224, 16);
            this.lblConfigured.TabIndex = 10;
            this.lblConfigured.Text = "Outlook needs to be configured";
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
            this.lblTaltadex.Text = "www.taltadex.example";
            this.lblTaltadex.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblTaltadex.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblTaltadex_LinkClicked);
            // 
            // cmdCancel
            // 
            this.cmdCancel.AutoSize = true;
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
            this.cmdPrevious.AutoSize = true;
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
            this.cmdNext.AutoSize = true;
            this.cmdNext.Location = new System.Drawing.Point(451, 153);
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.Size = new System.Drawing.Size(89, 25);
            this.cmdNext.TabIndex = 7;
            this.cmdNext.Text = "Next";
            this.cmdNext.UseVisualStyleBackColor = true;
            this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.BackgroundImage = global::taltadex.Properties.Resources.CompanyName;
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox2.Location = new System.Drawing.Point(340, 94);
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
            this.picProductLogo.Size = new System.Drawing.Size(200, 55);
            this.picProductLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picProductLogo.TabIndex = 23;
            this.picProductLogo.TabStop = false;
            // 
            // frmSettings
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
            this.Controls.Add(this.lblRecomendedFolder);
            this.Controls.Add(this.lblFolderType);
            this.Controls.Add(this.lblConfigured);
            this.Controls.Add(this.lblTaltadex);
            this.Controls.Add(this.cmdCancel);
            this.Controls.Add(this.cmdPrevious);
            this.Controls.Add(this.cmdNext);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSettings";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Installation Wizard - Configure Outlook";
            this.Load += new System.EventHandler(this.frmSettings_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProductLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label lblRecomendedFolder;
        private System.Windows.Forms.Label lblFolderType;
        private System.Windows.Forms.Label lblConfigured;
        private System.Windows.Forms.LinkLabel lblTaltadex;
        private System.Windows.Forms.Button cmdCancel;
        private System.Windows.Forms.Button cmdPrevious;
        private System.Windows.Forms.Button cmdNext;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox picProductLogo;
    }
}
