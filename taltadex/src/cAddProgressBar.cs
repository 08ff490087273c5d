/*
 * Overlays a 150×10 progress bar on a form held as a dynamic object, optionally with a message
 * label beneath it, and later removes both. ShowProgress adds the controls to the form's Controls
 * collection on first use and reuses the same bar and label afterwards, updating maximum, value
 * and position on every call. HideProgress takes them off the form. Both methods return early when
 * cCommonFunctions.LogAndCheck returns false, and pass any exception to cErrorHandling instead of
 * rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;


namespace taltadex
{
    public class cAddProgressBar
    {
        /// <summary>
        /// Being dynamic, Controls, Width, Height and BackColor resolve at run time, so an object
        /// without them fails inside the try blocks.
        /// </summary>
        private dynamic objForm;
        ProgressBar objProBar = new ProgressBar();

        private Label lblMessage;
        private float FontSize;

        /// <summary>
        /// X and Y replace the centered position only when both are nonzero; X=10 with Y=0 still
        /// centers the bar.
        /// </summary>
        public int X = 0;
        public int Y = 0;

        public cAddProgressBar(Object _objForm, float _FontSize)
        {
            objForm = _objForm;
            FontSize = _FontSize;
        }

        /// <summary>
        /// Add ProgressBar to position inside Active Window
        /// </summary>
        /// <param name="strMessage">The "title" for the form</param>
        /// <param name="MaxValue">Maximum value for the task</param>
        /// <param name="CurrentValue">Current value in the task</param>
        public void ShowProgress(String strMessage, int MaxValue, int CurrentValue)
        {
            if (!cCommonFunctions.LogAndCheck("ShowProgress", "taltadex.cAddProgressBar", "", "")) return;
            try
            {


                if (!objForm.Controls.Contains(objProBar))
                {
                    objForm.Controls.Add(objProBar);
                }

                objProBar.Size = new System.Drawing.Size(150, 10);
                // Maximum is set before Value because a Value outside Minimum..Maximum throws;
                // that exception reaches the catch with the bar already on the form.
                objProBar.Maximum = MaxValue;
                objProBar.Value = CurrentValue;
                objProBar.Refresh();
                objProBar.BackColor = objForm.BackColor;
                if (X != 0 && Y != 0)
                {
                    objProBar.Location = new Point(X, Y);
                }
                else
                {
                    // For a 400×300 form this gives (125, 145), so the bar's midpoint sits at the
                    // form's center.
                    objProBar.Location = new Point(Convert.ToInt32(objForm.Width / 2) - 75, Convert.ToInt32(objForm.Height / 2) - 5);
                }
                //Find MiddleWidth, and subtract 75 to get possition to start progress bar.
                //Find MiddleHeight, and subtract 5 to get possition to start progress bar.

                if (!String.IsNullOrEmpty(strMessage))
                {
                    // The label is created once and kept, but a new Font is built on every call.
                    if (lblMessage == null) lblMessage = new Label();
                    if (!objForm.Controls.Contains(lblMessage)) objForm.Controls.Add(lblMessage);
                    lblMessage.Text = strMessage;
                    lblMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", FontSize, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, (byte)0);
                    lblMessage.BackColor = System.Drawing.Color.Transparent;
                    lblMessage.AutoSize = true;

                    // The position always comes from the form's center, not from X and Y. With a
                    // 300-high form and the 10-high bar, the top lands at 165, 10 pixels below a
                    // centered bar.
                    Point ljPoint = new Point(Convert.ToInt32(objForm.Width / 2 - lblMessage.Width / 2), Convert.ToInt32(objForm.Height / 2 + (objProBar.Height / 2 + 10)));

                    lblMessage.Location = ljPoint;
                    lblMessage.BringToFront();
                }

                objProBar.Show();
                objProBar.BringToFront();
            }
            catch (Exception exp)
            {
                cErrorHandling cError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), exp, false);
                return;
            }
        }
        /// <summary>
        /// Remove ProgressBar from the Active Window
        /// </summary>
        public void HideProgress()
        {
            if (!cCommonFunctions.LogAndCheck("HideProgress", "taltadex.cAddProgressBar", "", "")) return;
            try
            {
                // Nothing is disposed here, so a later ShowProgress re-adds the same bar and label
                // instances.
                objForm.Controls.Remove(objProBar);
                if (lblMessage != null)
                {
                    objForm.Controls.Remove(lblMessage);
                }
            }
            catch (Exception exp)
            {
                cErrorHandling cError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), exp, false);
                return;
            }
        }

    }
}
