using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace taltadex.Forms
{
    /// <summary>
    /// Yes/No question with a "remember my answer" check box. After ShowDialog, BoxResult holds "1"
    /// for Yes and "0" for No (or a closed window), and CheckStatus tells whether the answer is to
    /// be remembered.
    /// </summary>
    public class frmMessageBox : Form
    {
        private Label lblMessage;
        private CheckBox chkRemember;
        private Button btnYes;
        private Button btnNo;

        /// <summary>
        /// True when the "remember" check box was ticked.
        /// </summary>
        public bool CheckStatus = false;
        /// <summary>
        /// "1" = Yes, "0" = No.
        /// </summary>
        public string BoxResult = "0";

        /// <summary>
        /// Custom constructor
        /// </summary>
        /// <param name="strRemember">Caption of the remember check box</param>
        /// <param name="strYes">Caption of the Yes button</param>
        /// <param name="strNo">Caption of the No button</param>
        /// <param name="strMessage">Question</param>
        /// <param name="objIcon">Form icon</param>
        public frmMessageBox(string strRemember, string strYes, string strNo, string strMessage, Icon objIcon)
        {
            InitializeComponent();
            chkRemember.Text = strRemember;
            btnYes.Text = strYes;
            btnNo.Text = strNo;
            lblMessage.Text = strMessage;
            Icon = objIcon;
            Text = cCommonFunctions.ProductName;
        }

        /// <summary>
        /// Keeps the answer ("1" for Yes, "0" for No) and the check box state, then closes.
        /// </summary>
        private void btnAnswer_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("btnAnswer_Click", "taltadex.Forms.frmMessageBox", "", "")) return;
            try
            {
                BoxResult = sender == btnYes ? "1" : "0";
                CheckStatus = chkRemember.Checked;
                Close();
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.chkRemember = new CheckBox();
            this.btnYes = new Button();
            this.btnNo = new Button();
            this.SuspendLayout();
            this.lblMessage.Location = new Point(12, 12);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(330, 50);
            this.chkRemember.AutoSize = true;
            this.chkRemember.Location = new Point(12, 70);
            this.chkRemember.Name = "chkRemember";
            this.chkRemember.TabIndex = 2;
            this.btnYes.Location = new Point(186, 96);
            this.btnYes.Name = "btnYes";
            this.btnYes.Size = new Size(75, 23);
            this.btnYes.TabIndex = 0;
            this.btnYes.Click += new EventHandler(this.btnAnswer_Click);
            this.btnNo.Location = new Point(267, 96);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new Size(75, 23);
            this.btnNo.TabIndex = 1;
            this.btnNo.Click += new EventHandler(this.btnAnswer_Click);
            this.AcceptButton = this.btnYes;
            this.CancelButton = this.btnNo;
            this.ClientSize = new Size(354, 131);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.chkRemember);
            this.Controls.Add(this.btnYes);
            this.Controls.Add(this.btnNo);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmMessageBox";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
