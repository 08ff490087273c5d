namespace taltadex
{
    partial class frmLicense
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
            this.pbLogo = new System.Windows.Forms.PictureBox();
            this.txtemail = new System.Windows.Forms.TextBox();
            this.txtkey = new System.Windows.Forms.TextBox();
            this.panBottom = new System.Windows.Forms.Panel();
            this.btnRegister = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pbBottomLogo = new System.Windows.Forms.PictureBox();
            this.lblWebLink = new System.Windows.Forms.LinkLabel();
            this.lblMail = new System.Windows.Forms.Label();
            this.lblSerialKey = new System.Windows.Forms.Label();
            this.lblKeyFormat = new System.Windows.Forms.Label();
            this.lblDescription = new System.Windows.Forms.Label();
            this.pbProgressImage = new System.Windows.Forms.PictureBox();
            this.pnlUnsubscribe = new System.Windows.Forms.Panel();
            this.lblUnsubscribed = new System.Windows.Forms.Label();
            this.lblPleaseWait = new System.Windows.Forms.Label();
            this.lblRemainigDays = new System.Windows.Forms.Label();
            this.lblThankYou = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).BeginInit();
            this.panBottom.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbBottomLogo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbProgressImage)).BeginInit();
            this.pnlUnsubscribe.SuspendLayout();
            this.SuspendLayout();
            // 
            // pbLogo
            // 
            this.pbLogo.BackColor = System.Drawing.Color.Transparent;
            this.pbLogo.Location = new System.Drawing.Point(22, 18);
            this.pbLogo.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pbLogo.Name = "pbLogo";
            this.pbLogo.Size = new System.Drawing.Size(182, 222);
            this.pbLogo.TabIndex = 0;
            this.pbLogo.TabStop = false;
            this.pbLogo.Visible = false;
            // 
            // txtemail
            // 
            this.txtemail.Location = new System.Drawing.Point(237, 240);
            this.txtemail.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtemail.Name = "txtemail";
            this.txtemail.Size = new System.Drawing.Size(604, 26);
            this.txtemail.TabIndex = 1;
            this.txtemail.Visible = false;
            // 
            // txtkey
            // 
            this.txtkey.Location = new System.Drawing.Point(237, 314);
            this.txtkey.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtkey.Name = "txtkey";
            this.txtkey.Size = new System.Drawing.Size(604, 26);
            this.txtkey.TabIndex = 2;
            this.txtkey.Visible = false;
            // 
            // panBottom
            // 
            this.panBottom.BackgroundImage = global::taltadex.Properties.Resources.Bottom;
            this.panBottom.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.panBottom.Controls.Add(this.btnRegister);
            this.panBottom.Controls.Add(this.btnCancel);
            this.panBottom.Controls.Add(this.pbBottomLogo);
            this.panBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panBottom.Location = new System.Drawing.Point(0, 480);
            this.panBottom.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.panBottom.Name = "panBottom";
            this.panBottom.Size = new System.Drawing.Size(920, 112);
            this.panBottom.TabIndex = 3;
            // 
            // btnRegister
            // 
            this.btnRegister.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnRegister.Location = new System.Drawing.Point(528, 38);
            this.btnRegister.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new System.Drawing.Size(176, 38);
            this.btnRegister.TabIndex = 3;
            this.btnRegister.Text = "LNGREGISTRATION";
            this.btnRegister.UseVisualStyleBackColor = true;
            this.btnRegister.Visible = false;
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Location = new System.Drawing.Point(717, 38);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(176, 38);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "LNGCANCEL";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // pbBottomLogo
            // 
            this.pbBottomLogo.BackColor = System.Drawing.Color.Transparent;
            this.pbBottomLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.pbBottomLogo.Location = new System.Drawing.Point(24, 22);
            this.pbBottomLogo.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pbBottomLogo.Name = "pbBottomLogo";
            this.pbBottomLogo.Size = new System.Drawing.Size(300, 77);
            this.pbBottomLogo.TabIndex = 4;
            this.pbBottomLogo.TabStop = false;
            // 
            // lblWebLink
            // 
            this.lblWebLink.AutoSize = true;
            this.lblWebLink.BackColor = System.Drawing.Color.Transparent;
            this.lblWebLink.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWebLink.Location = new System.Drawing.Point(735, 452);
            this.lblWebLink.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblWebLink.Name = "lblWebLink";
            this.lblWebLink.Size = new System.Drawing.Size(163, 20);
            this.lblWebLink.TabIndex = 12;
            this.lblWebLink.TabStop = true;
            this.lblWebLink.Text = "www.taltadex.example";
            this.lblWebLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lblWebLink_LinkClicked);
            // 
            // lblMail
            // 
            this.lblMail.AutoSize = true;
            this.lblMail.BackColor = System.Drawing.Color.Transparent;
            this.lblMail.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMail.Location = new System.Drawing.Point(232, 212);
            this.lblMail.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblMail.Name = "lblMail";
            this.lblMail.Size = new System.Drawing.Size(94, 20);
            this.lblMail.TabIndex = 4;
            this.lblMail.Text = "LNGEMAIL";
            this.lblMail.Visible = false;
            // 
            // lblSerialKey
            // 
            this.lblSerialKey.AutoSize = true;
            this.lblSerialKey.BackColor = System.Drawing.Color.Transparent;
            this.lblSerialKey.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSerialKey.Location = new System.Drawing.Point(232, 286);
            this.lblSerialKey.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblSerialKey.Name = "lblSerialKey";
            this.lblSerialKey.Size = new System.Drawing.Size(135, 20);
            this.lblSerialKey.TabIndex = 5;
            this.lblSerialKey.Text = "LNGSERIALKEY";
            this.lblSerialKey.Visible = false;
            // 
            // lblKeyFormat
            // 
            this.lblKeyFormat.AutoSize = true;
            this.lblKeyFormat.BackColor = System.Drawing.Color.Transparent;
            this.lblKeyFormat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblKeyFormat.Location = new System.Drawing.Point(236, 351);
            this.lblKeyFormat.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblKeyFormat.Name = "lblKeyFormat";
            this.lblKeyFormat.Size = new System.Drawing.Size(373, 20);
            this.lblKeyFormat.TabIndex = 6;
            this.lblKeyFormat.Text = "(Format:XXXX-XXXX-XXXX-XXXX-XXXX-XXXX)";
            this.lblKeyFormat.Visible = false;
            // 
            // lblDescription
            // 
            this.lblDescription.AutoSize = true;
            this.lblDescription.BackColor = System.Drawing.Color.Transparent;
            this.lblDescription.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblDescription.Location = new System.Drawing.Point(232, 51);
            this.lblDescription.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.Size = new System.Drawing.Size(314, 20);
            this.lblDescription.TabIndex = 7;
            this.lblDescription.Text = "LNGENTEREMAILIDOFORGANIZATION";
            this.lblDescription.Visible = false;
            // 
            // pbProgressImage
            // 
            this.pbProgressImage.Image = global::taltadex.Properties.Resources.gears_anv4;
            this.pbProgressImage.Location = new System.Drawing.Point(402, 412);
            this.pbProgressImage.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pbProgressImage.Name = "pbProgressImage";
            this.pbProgressImage.Size = new System.Drawing.Size(75, 60);
            this.pbProgressImage.TabIndex = 8;
            this.pbProgressImage.TabStop = false;
            this.pbProgressImage.Visible = false;
            // 
            // pnlUnsubscribe
            // 
            this.pnlUnsubscribe.BackColor = System.Drawing.Color.Transparent;
            this.pnlUnsubscribe.Controls.Add(this.lblUnsubscribed);
            this.pnlUnsubscribe.Location = new System.Drawing.Point(234, 20);
            this.pnlUnsubscribe.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.pnlUnsubscribe.Name = "pnlUnsubscribe";
            this.pnlUnsubscribe.Size = new System.Drawing.Size(662, 188);
            this.pnlUnsubscribe.TabIndex = 9;
            this.pnlUnsubscribe.Visible = false;
            // 
            // lblUnsubscribed
            // 
            this.lblUnsubscribed.AutoSize = true;
            this.lblUnsubscribed.BackColor = System.Drawing.Color.Transparent;
            this.lblUnsubscribed.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblUnsubscribed.Location = new System.Drawing.Point(6, 22);
            this.lblUnsubscribed.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblUnsubscribed.Name = "lblUnsubscribed";
            this.lblUnsubscribed.Size = new System.Drawing.Size(178, 20);
            this.lblUnsubscribed.TabIndex = 10;
            this.lblUnsubscribed.Text = "LNGUNSUBSCRIBED";
            // 
            // lblPleaseWait
            // 
            this.lblPleaseWait.AutoSize = true;
            this.lblPleaseWait.BackColor = System.Drawing.Color.Transparent;
            this.lblPleaseWait.Location = new System.Drawing.Point(236, 386);
            this.lblPleaseWait.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblPleaseWait.Name = "lblPleaseWait";
            this.lblPleaseWait.Size = new System.Drawing.Size(266, 20);
            this.lblPleaseWait.TabIndex = 10;
            this.lblPleaseWait.Text = "LNGREGISTRATIONPLEASEWAIT";
            // 
            // lblRemainigDays
            // 
            this.lblRemainigDays.AutoSize = true;
            this.lblRemainigDays.BackColor = System.Drawing.Color.Transparent;
            this.lblRemainigDays.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblRemainigDays.Location = new System.Drawing.Point(236, 148);
            this.lblRemainigDays.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblRemainigDays.Name = "lblRemainigDays";
            this.lblRemainigDays.Size = new System.Drawing.Size(224, 40);
            this.lblRemainigDays.TabIndex = 11;
            this.lblRemainigDays.Text = "LNGFUNCTIONMOREDAYS\r\n\r\n";
            this.lblRemainigDays.Visible = false;
            // 
            // lblThankYou
            // 
            this.lblThankYou.AutoSize = true;
            this.lblThankYou.BackColor = System.Drawing.Color.Transparent;
            this.lblThankYou.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblThankYou.Location = new System.Drawing.Point(20, 35);
            this.lblThankYou.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblThankYou.Name = "lblThankYou";
            this.lblThankYou.Size = new System.Drawing.Size(600, 40);
            this.lblThankYou.TabIndex = 13;
            this.lblThankYou.Text = "You don't have to register [PRODUCT], as it has already been registered by the\r\n[PRODUCT] administrator.";
            this.lblThankYou.Visible = false;
            // 
            // frmLicense
            // 
            this.AcceptButton = this.btnRegister;
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(920, 592);
            this.Controls.Add(this.lblThankYou);
            this.Controls.Add(this.lblWebLink);
            this.Controls.Add(this.lblRemainigDays);
            this.Controls.Add(this.lblPleaseWait);
            this.Controls.Add(this.pnlUnsubscribe);
            this.Controls.Add(this.pbProgressImage);
            this.Controls.Add(this.lblDescription);
            this.Controls.Add(this.lblKeyFormat);
            this.Controls.Add(this.lblSerialKey);
            this.Controls.Add(this.lblMail);
            this.Controls.Add(this.panBottom);
            this.Controls.Add(this.txtkey);
            this.Controls.Add(this.txtemail);
            this.Controls.Add(this.pbLogo);
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmLicense";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "LNGREGISTRATION";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmLicense_FormClosed);
            this.Load += new System.EventHandler(this.frmLicense_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pbLogo)).EndInit();
            this.panBottom.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbBottomLogo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pbProgressImage)).EndInit();
            this.pnlUnsubscribe.ResumeLayout(false);
            this.pnlUnsubscribe.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.PictureBox pbLogo;
        private System.Windows.Forms.TextBox txtemail;
        private System.Windows.Forms.TextBox txtkey;
        private System.Windows.Forms.Panel panBottom;
        private System.Windows.Forms.PictureBox pbBottomLogo;
        private System.Windows.Forms.PictureBox pbProgressImage;
        private System.Windows.Forms.Panel pnlUnsubscribe;
        private System.Windows.Forms.LinkLabel lblWebLink;
        public System.Windows.Forms.Label lblDescription;
        public System.Windows.Forms.Button btnRegister;
        public System.Windows.Forms.Button btnCancel;
        public System.Windows.Forms.Label lblMail;
        public System.Windows.Forms.Label lblSerialKey;
        public System.Windows.Forms.Label lblKeyFormat;
        public System.Windows.Forms.Label lblUnsubscribed;
        public System.Windows.Forms.Label lblPleaseWait;
        public System.Windows.Forms.Label lblRemainigDays;
        public System.Windows.Forms.Label lblThankYou;
    }
}
