/*
 * A fixed-size, topmost yes/no dialog centred on screen: the constructor puts the product name in
 * the title bar and the message in the label, and Yes or Enter returns OK while No or Esc returns
 * Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SetupActions
{
    /// <summary>
    /// Asks the user a yes/no question during setup; Yes closes it with DialogResult.OK, No with DialogResult.Cancel.
    /// </summary>
    public class frmDialog : Form
    {
        private Label lblMessage;
        private Button cmdYes;
        private Button cmdNo;

        public frmDialog(string productName, string MessagetoDisplay)
        {
            InitializeComponent();
            this.Text = productName;
            lblMessage.Text = MessagetoDisplay;
        }

        private void InitializeComponent()
        {
            this.lblMessage = new Label();
            this.cmdYes = new Button();
            this.cmdNo = new Button();
            this.lblMessage.Location = new Point(12, 12);
            this.lblMessage.Size = new Size(360, 50);
            this.cmdYes.Location = new Point(216, 72);
            this.cmdYes.Text = "Yes";
            this.cmdYes.DialogResult = DialogResult.OK;
            this.cmdNo.Location = new Point(297, 72);
            this.cmdNo.Text = "No";
            this.cmdNo.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.cmdYes;
            this.CancelButton = this.cmdNo;
            this.ClientSize = new Size(384, 107);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.cmdYes);
            this.Controls.Add(this.cmdNo);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.TopMost = true;
        }
    }
}
