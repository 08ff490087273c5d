using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Web.Script.Serialization;
using System.Windows.Forms;
using taltadex;

namespace CBClientTool
{
    /// <summary>
    /// Picks one item of a long list (JSON array; cFieldNameProperties names the id and caption fields).
    /// After OK: IsOkClicked, strDefaultValue (caption) and iDefaultId.
    /// </summary>
    public class frmOLMoreItems : Form
    {
        private ListBox lstItems;
        private PictureBox picProduct;
        private Button btnOK;
        private Button btnCancel;
        private List<int> lstIds = new List<int>();

        public bool IsOkClicked = false;
        public string strDefaultValue = "";
        public int iDefaultId = 0;

        public frmOLMoreItems(string strJson, cFieldNameProperties objFieldProperties, string strSelected, string strCaption, string strCancel, string strOK, Icon objIcon, Image objImage)
        {
            InitializeComponent();
            Text = strCaption;
            btnOK.Text = strOK;
            btnCancel.Text = strCancel;
            Icon = objIcon;
            picProduct.Image = objImage;
            foreach (Dictionary<string, object> dicItem in new JavaScriptSerializer().Deserialize<List<Dictionary<string, object>>>(strJson))
            {
                lstIds.Add(Convert.ToInt32(dicItem[objFieldProperties.Id]));
                lstItems.Items.Add(Convert.ToString(dicItem[objFieldProperties.FieldName]));
            }
            lstItems.SelectedIndex = lstItems.Items.IndexOf(strSelected);
        }

        /// <summary>
        /// Keeps the selected item and closes
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("btnOK_Click", "CBClientTool.frmOLMoreItems", "", "")) return;
            try
            {
                if (lstItems.SelectedIndex < 0) return;
                strDefaultValue = (string)lstItems.SelectedItem;
                iDefaultId = lstIds[lstItems.SelectedIndex];
                IsOkClicked = true;
                Close();
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        private void InitializeComponent()
        {
            this.picProduct = new PictureBox { Name = "picProduct", Location = new Point(12, 12), Size = new Size(32, 32), SizeMode = PictureBoxSizeMode.Zoom };
            this.lstItems = new ListBox { Name = "lstItems", Location = new Point(52, 12), Size = new Size(260, 260) };
            this.btnOK = new Button { Name = "btnOK", Location = new Point(150, 280), Width = 80 };
            this.btnCancel = new Button { Name = "btnCancel", Location = new Point(232, 280), Width = 80, DialogResult = DialogResult.Cancel };
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.lstItems.DoubleClick += new EventHandler(this.btnOK_Click);
            this.Controls.AddRange(new Control[] { this.picProduct, this.lstItems, this.btnOK, this.btnCancel });
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(324, 314);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
        }
    }
}
