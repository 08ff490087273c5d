using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;

namespace taltadex
{
    public class cAddLoader
    {
        private dynamic objForm;
        private PictureBox objPicBox = new PictureBox();
        public System.Windows.Forms.Label lblMessage;
        public int X = 0;
        public int Y = 0;
        public bool LoaderDisplayed = false;
        private float FontSize;

        public cAddLoader(object _objForm, float _FontSize = 12)
        {
            this.objForm = _objForm;
            this.FontSize = _FontSize;
        }

        /// <summary>
        /// Displays an object on top of the other controls on the form
        /// if strMessage is empty = no label is displayed
        /// </summary>
        /// <param name="strMessage">
        /// The message to be shown below the wait indicator
        /// Leave string empty if no message is desired
        /// </param>
        /// <param name="_OwnerProject">
        /// The name of the calling project
        /// </param>
        public void ShowLoader(string strMessage, string _OwnerProject)
        {
            if (!cCommonFunctions.LogAndCheck(
                "ShowLoader",
                "taltadex.cAddLoader",
                "",
                "")) return;
            try
            {
                this.LoaderDisplayed = true;
                // add image and position on middle of page
                this.objForm.Controls.Add(this.objPicBox);
                this.objPicBox.Size = new System.Drawing.Size(70, 70);
                this.objPicBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
                this.objPicBox.Image = global::taltadex.Properties.Resources.GEARS_AN_blue;

                // Transparent BackColor
                this.objPicBox.BackColor = Color.Transparent;

                if (X != 0 && Y != 0)
                {
                    this.objPicBox.Location = new System.Drawing.Point(X, Y);
                }
                else
                {
                    this.objPicBox.Location = new System.Drawing.Point(
                        Convert.ToInt32(this.objForm.Width / 2) - 35,
                        Convert.ToInt32(this.objForm.Height / 2) - 35);
                }

                // add label
                if (!string.IsNullOrEmpty(strMessage))
                {
                    if (this.lblMessage == null) { this.lblMessage = new System.Windows.Forms.Label(); }
                    this.objForm.Controls.Add(this.lblMessage);
                    this.lblMessage.Text = strMessage;
                    this.lblMessage.Font = new System.Drawing.Font(
                        "Microsoft Sans Serif",
                        (float)FontSize,System.Drawing.FontStyle.Regular,
                        System.Drawing.GraphicsUnit.Point,
                        ((byte)(0)));
                    this.lblMessage.BackColor = Color.Transparent;
                    this.lblMessage.AutoSize = true;
                    this.lblMessage.Location = new System.Drawing.Point(
                        Convert.ToInt32(this.objForm.Width / 2) - (this.lblMessage.Width / 2),
                        (Convert.ToInt32(this.objForm.Height / 2) + objPicBox.Height / 2) + 10);
                    this.lblMessage.BringToFront();
                }
                // bring image in front of all other controls
                this.objPicBox.BringToFront();
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }



        /// <summary>
        /// Hide a previously shown object on top of the other controls on the form
        /// </summary>
        public void HideLoader()
        {
            if (!cCommonFunctions.LogAndCheck(
                "HideLoader",
                "taltadex.cAddLoader",
                "",
                "")) return;
            try
            {
                this.LoaderDisplayed = false;
                this.objForm.Controls.Remove(this.objPicBox);
                if (lblMessage != null) { this.objForm.Controls.Remove(this.lblMessage); }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Change the label under the wait indicator
        /// </summary>
        /// <param name="lblMsg">
        /// The message to be shown
        /// </param>
        public void ChangeLbl(string lblMsg)
        {
            if (this.lblMessage == null) { return; }
            this.lblMessage.Text = lblMsg;
            this.lblMessage.Location = new System.Drawing.Point(
            Convert.ToInt32(this.objForm.Width / 2) - (this.lblMessage.Width / 2),
            (Convert.ToInt32(this.objForm.Height / 2) + this.objPicBox.Height / 2) + 10);
        }

        /// <summary>
        /// Center the wait indicator and its label
        /// </summary>
        public void AlignCentrally()
        {
            if (this.lblMessage != null)
            {
                this.lblMessage.Location = new System.Drawing.Point(
                    Convert.ToInt32(this.objForm.Width / 2) - (this.lblMessage.Width / 2),
                    (Convert.ToInt32(this.objForm.Height / 2) + this.objPicBox.Height / 2) + 10);
            }

            this.objPicBox.Location = new System.Drawing.Point(
                    Convert.ToInt32(this.objForm.Width / 2) - 35,
                    Convert.ToInt32(this.objForm.Height / 2) - 35);
        }

    }
}
