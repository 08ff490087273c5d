/*
 * The list picker an add-in opens from a ribbon picker button when a list is too long for a drop-down:
 * the entries of a JSON array by their FieldName, the selected one marked; OK gives its name and Id.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace taltadex
{
    /// <summary>
    /// Callers show it modally and then read IsOkClicked. strDefaultValue and iDefaultId keep their
    /// defaults, an empty string and 0, unless OK closed the form with a row selected.
    /// </summary>
    public class frmOLMoreItems : Form
    {
        public bool IsOkClicked = false;
        public string strDefaultValue = "";
        public int iDefaultId = 0;
        private ListBox lstItems = new ListBox { Name = "lstItems", Dock = DockStyle.Fill };
        /// <summary>
        /// Parallel to lstItems.Items: the Id at index i belongs to the name at index i, which is
        /// how the closing handler maps the selected row to its Id.
        /// </summary>
        private List<int> lstIds = new List<int>();

        public frmOLMoreItems(string strJson, cFieldNameProperties objFieldName, string strSelected, string strCaption, string strCancel, string strOk, Icon objIcon, Image objImage)
        {
            // Setting DialogResult on each button makes a click close the modal form with that
            // result, so neither button needs a Click handler.
            Button btnOk = new Button { Name = "btnOK", Text = strOk, Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Button btnCancel = new Button { Text = strCancel, Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            Controls.Add(lstItems);
            Controls.Add(btnOk);
            Controls.Add(btnCancel);
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            StartPosition = FormStartPosition.CenterScreen;
            Text = strCaption;
            if (objIcon != null) Icon = objIcon;
            BackgroundImage = objImage;
            FormClosing += frmOLMoreItems_FormClosing;
            // The buttons and the closing handler are wired before this check, so a failed check
            // leaves an empty list that can still be closed.
            if (!cCommonFunctions.LogAndCheck("frmOLMoreItems", "taltadex.frmOLMoreItems", "", "")) return;
            try
            {
                // MaxJsonLength is raised so that long arrays are not refused by the serializer's
                // default limit. An entry without the configured keys throws, which ends the loop
                // with the rows added so far.
                foreach (Dictionary<string, object> objEntry in new JavaScriptSerializer { MaxJsonLength = Int32.MaxValue }.Deserialize<List<Dictionary<string, object>>>(strJson))
                {
                    lstIds.Add(Convert.ToInt32(objEntry[objFieldName.Id]));
                    lstItems.Items.Add(Convert.ToString(objEntry[objFieldName.FieldName]));
                }
                // IndexOf gives -1 when strSelected matches no name, which leaves no row selected.
                // With duplicate names, the first one is selected.
                lstItems.SelectedIndex = lstItems.Items.IndexOf(strSelected);
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>OK with an entry selected sets IsOkClicked, strDefaultValue (its name) and iDefaultId.</summary>
        private void frmOLMoreItems_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("frmOLMoreItems_FormClosing", "taltadex.frmOLMoreItems", "", "")) return;
            try
            {
                // Cancel, Esc or the title-bar close give a result other than OK, and OK with no
                // row selected also leaves IsOkClicked false.
                IsOkClicked = DialogResult == DialogResult.OK && lstItems.SelectedIndex >= 0;
                if (IsOkClicked)
                {
                    strDefaultValue = (string)lstItems.SelectedItem;
                    iDefaultId = lstIds[lstItems.SelectedIndex];
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
    }
}
