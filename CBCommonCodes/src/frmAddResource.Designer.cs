namespace CBCommonCodes
{
    partial class frmAddResource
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

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAddResource));
            this.optAddBYPath = new System.Windows.Forms.RadioButton();
            this.optMailbox = new System.Windows.Forms.RadioButton();
            this.optPublicFolder = new System.Windows.Forms.RadioButton();
            this.txtResourceName = new System.Windows.Forms.TextBox();
            this.btnBrowse = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.optAddBYPath.AutoSize = true;
            this.optAddBYPath.BackColor = System.Drawing.Color.Transparent;
            this.optAddBYPath.Location = new System.Drawing.Point(17, 59);
            this.optAddBYPath.Name = "optAddBYPath";
            this.optAddBYPath.Size = new System.Drawing.Size(203, 17);
            this.optAddBYPath.TabIndex = 23;
            this.optAddBYPath.Text = "LNGBROWSEEXISTINGCALENDAR";
            this.optAddBYPath.UseVisualStyleBackColor = false;
            this.optAddBYPath.CheckedChanged += new System.EventHandler(this.optAddBYPath_CheckedChanged);
            this.optMailbox.AutoSize = true;
            this.optMailbox.BackColor = System.Drawing.Color.Transparent;
            this.optMailbox.Location = new System.Drawing.Point(17, 36);
            this.optMailbox.Name = "optMailbox";
            this.optMailbox.Size = new System.Drawing.Size(134, 17);
            this.optMailbox.TabIndex = 22;
            this.optMailbox.Text = "LNGDIRECTMAILBOX";
            this.optMailbox.UseVisualStyleBackColor = false;
            this.optMailbox.CheckedChanged += new System.EventHandler(this.optMailbox_CheckedChanged);
            this.optPublicFolder.AutoSize = true;
            this.optPublicFolder.BackColor = System.Drawing.Color.Transparent;
            this.optPublicFolder.Checked = true;
            this.optPublicFolder.Location = new System.Drawing.Point(17, 13);
            this.optPublicFolder.Name = "optPublicFolder";
            this.optPublicFolder.Size = new System.Drawing.Size(128, 17);
            this.optPublicFolder.TabIndex = 21;
            this.optPublicFolder.TabStop = true;
            this.optPublicFolder.Text = "LNGPUBLICFOLDER";
            this.optPublicFolder.UseVisualStyleBackColor = false;
            this.optPublicFolder.CheckedChanged += new System.EventHandler(this.optPublicFolder_CheckedChanged);
            this.txtResourceName.Location = new System.Drawing.Point(17, 91);
            this.txtResourceName.Name = "txtResourceName";
            this.txtResourceName.Size = new System.Drawing.Size(358, 20);
            this.txtResourceName.TabIndex = 20;
            this.txtResourceName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtResourceName_KeyPress);
            this.btnBrowse.Location = new System.Drawing.Point(300, 89);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.TabIndex = 19;
            this.btnBrowse.Text = "LNGBROWSE";
            this.btnBrowse.UseVisualStyleBackColor = true;
            this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(462, 89);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 18;
            this.btnCancel.Text = "LNGCANCEL";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.btnOK.Location = new System.Drawing.Point(381, 89);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 17;
            this.btnOK.Text = "LNGOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::CBCommonCodes.Properties.Resources._1024X768;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(555, 125);
            this.Controls.Add(this.optAddBYPath);
            this.Controls.Add(this.optMailbox);
            this.Controls.Add(this.optPublicFolder);
            this.Controls.Add(this.txtResourceName);
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAddResource";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LNGADDCALENDAR";
            this.Load += new System.EventHandler(this.frmAddResource_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton optAddBYPath;
        private System.Windows.Forms.RadioButton optMailbox;
        private System.Windows.Forms.RadioButton optPublicFolder;
        private System.Windows.Forms.TextBox txtResourceName;
        private System.Windows.Forms.Button btnBrowse;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
    }
}
