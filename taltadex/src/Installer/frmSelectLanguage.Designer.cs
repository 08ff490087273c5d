namespace taltadex.Installer
{
    partial class frmSelectLanguage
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
            this.btnPrevious = new System.Windows.Forms.Button();
            this.lblSelectLanguage = new System.Windows.Forms.Label();
            this.btnNext = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.lblTaltadex = new System.Windows.Forms.LinkLabel();
            this.lblAvailableLanguage = new System.Windows.Forms.Label();
            this.cmbLanguages = new System.Windows.Forms.ComboBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.picProductLogo = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProductLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // btnPrevious
            // 
            this.btnPrevious.AutoSize = true;
            this.btnPrevious.Location = new System.Drawing.Point(357, 157);
            this.btnPrevious.Name = "btnPrevious";
            this.btnPrevious.Size = new System.Drawing.Size(89, 25);
            this.btnPrevious.TabIndex = 25;
            this.btnPrevious.Text = "Previous";
            this.btnPrevious.UseVisualStyleBackColor = true;
            this.btnPrevious.Click += new System.EventHandler(this.btnPrevious_Click);
            // 
            // lblSelectLanguage
            // 
            this.lblSelectLanguage.AutoSize = true;
            this.lblSelectLanguage.BackColor = System.Drawing.Color.Transparent;
            this.lblSelectLanguage.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSelectLanguage.Location = new System.Drawing.Point(11, 6);
            this.lblSelectLanguage.Name = "lblSelectLanguage";
            this.lblSelectLanguage.Size = new System.Drawing.Size(305, 32);
            this.lblSelectLanguage.TabIndex = 23;
            this.lblSelectLanguage.Text = "Select a language to be used for the views \r\nand the form";
            // 
            // btnNext
            // 
            this.btnNext.AutoSize = true;
            this.btnNext.Location = new System.Drawing.Point(453, 157);
            this.btnNext.Name = "btnNext";
            this.btnNext.Size = new System.Drawing.Size(89, 25);
            this.btnNext.TabIndex = 22;
            this.btnNext.Text = "Next";
            this.btnNext.UseVisualStyleBackColor = true;
            this.btnNext.Click += new System.EventHandler(this.btnNext_Click);
            // 
            // btnExit
            // 
            this.btnExit.AutoSize = true;
            this.btnExit.Location = new System.Drawing.Point(15, 157);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(89, 25);
            this.btnExit.TabIndex = 21;
            this.btnExit.Text = "Exit";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // lblTaltadex
            // 
            this.lblTaltadex.AutoSize = true;
            this.lblTaltadex.BackColor = System.Drawing.Color.Transparent;
            this.lblTaltadex.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTaltadex.Location = new System.Drawing.Point(216, 163);
            this.lblTaltadex.Name = "lblTaltadex";
            this.lblTaltadex.Size = new System.Drawing.Size(121, 13);
            this.lblTaltadex.TabIndex = 20;
            this.lblTaltadex.TabStop = true;
            this.lblTaltadex.Text = "www.taltadex.example";
            this.lblTaltadex.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.lblTaltadex.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblTaltadex_LinkClicked);
            // 
            // lblAvailableLanguage
            // 
            this.lblAvailableLanguage.AutoSize = true;
            this.lblAvailableLanguage.BackColor = System.Drawing.Color.Transparent;
            this.lblAvailableLanguage.Location = new System.Drawing.Point(11, 48);
            this.lblAvailableLanguage.Name = "lblAvailableLanguage";
            this.lblAvailableLanguage.Size = new System.Drawing.Size(102, 13);
            this.lblAvailableLanguage.TabIndex = 26;
            this.lblAvailableLanguage.Text = "Available languages";
            // 
            // cmbLanguages
            // 
            this.cmbLanguages.FormattingEnabled = true;
            this.cmbLanguages.Location = new System.Drawing.Point(14, 64);
            this.cmbLanguages.Name = "cmbLanguages";
            this.cmbLanguages.Size = new System.Drawing.Size(240, 21);
            this.cmbLanguages.TabIndex = 27;
            // 
            // pictureBox2
            // 
            this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox2.BackgroundImage = global::taltadex.Properties.Resources.CompanyName;
            this.pictureBox2.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.pictureBox2.Location = new System.Drawing.Point(342, 111);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(200, 40);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox2.TabIndex = 28;
            this.pictureBox2.TabStop = false;
            // 
            // picProductLogo
            // 
            this.picProductLogo.BackColor = System.Drawing.Color.Transparent;
            this.picProductLogo.Location = new System.Drawing.Point(342, 6);
            this.picProductLogo.Name = "picProductLogo";
            this.picProductLogo.Size = new System.Drawing.Size(61, 55);
            this.picProductLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.picProductLogo.TabIndex = 29;
            this.picProductLogo.TabStop = false;
            // 
            // frmSelectLanguage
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
            this.Controls.Add(this.cmbLanguages);
            this.Controls.Add(this.lblAvailableLanguage);
            this.Controls.Add(this.btnPrevious);
            this.Controls.Add(this.lblSelectLanguage);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.lblTaltadex);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "frmSelectLanguage";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Installation Wizard - Select a language";
            this.Load += new System.EventHandler(this.frmSelectLanguage_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picProductLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Button btnPrevious;
        private System.Windows.Forms.Label lblSelectLanguage;
        private System.Windows.Forms.Button btnNext;
        private System.Windows.Forms.Button btnExit;
        private System.Windows.Forms.LinkLabel lblTaltadex;
        private System.Windows.Forms.Label lblAvailableLanguage;
        private System.Windows.Forms.ComboBox cmbLanguages;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox picProductLogo;
    }
}
