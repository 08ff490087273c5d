using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace taltadex
{
    /// <summary>
    /// Small "please wait" window shown modeless while long work runs on the calling thread: the
    /// busy picture and a message, with the product name as title. The caller closes it.
    /// </summary>
    public class frmCommonSplash : Form
    {
        private PictureBox picLoader;
        private Label lblMessage;

        /// <summary>
        /// Custom constructor
        /// </summary>
        /// <param name="strProductName">Window title</param>
        /// <param name="strMessage">Text shown beside the busy picture</param>
        public frmCommonSplash(string strProductName, string strMessage)
        {
            InitializeComponent();
            Text = strProductName;
            lblMessage.Text = strMessage;
        }

        /// <summary>
        /// Paints the window at once when it is shown, because the caller keeps the thread busy.
        /// </summary>
        private void frmCommonSplash_VisibleChanged(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("frmCommonSplash_VisibleChanged", "taltadex.frmCommonSplash", "", "")) return;
            try
            {
                if (Visible)
                {
                    Refresh();
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        private void InitializeComponent()
        {
            this.picLoader = new PictureBox();
            this.lblMessage = new Label();
            ((System.ComponentModel.ISupportInitialize)(this.picLoader)).BeginInit();
            this.SuspendLayout();
            this.picLoader.Image = global::taltadex.Properties.Resources.GEARS_AN_blue;
            this.picLoader.Location = new Point(12, 15);
            this.picLoader.Name = "picLoader";
            this.picLoader.Size = new Size(50, 50);
            this.picLoader.SizeMode = PictureBoxSizeMode.Zoom;
            this.picLoader.TabStop = false;
            this.lblMessage.Location = new Point(72, 15);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(260, 50);
            this.lblMessage.TextAlign = ContentAlignment.MiddleLeft;
            this.BackColor = Color.White;
            this.ClientSize = new Size(344, 80);
            this.ControlBox = false;
            this.Controls.Add(this.picLoader);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Name = "frmCommonSplash";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.VisibleChanged += new EventHandler(this.frmCommonSplash_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.picLoader)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
