/*
 * Declares a one-method version interface and an Outlook property page derived from
 * ADXOlPropertyPage, whose constructor sets the page's name and size and hooks its Load and KeyUp
 * events to handlers with empty bodies.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using taltadex;
using AddinExpress.MSO;



namespace CBClientTool
{
    public interface _Version
    {
        string GetVersion();

    }

    [ProgId("CBClientTool.PropertyPage1")]
    [Guid("4AB7567E-DB5E-4209-AFBE-13F758CC0EE8")]
    public class PropertyPage1 : ADXOlPropertyPage
    {
        private System.ComponentModel.Container components = null;

        public PropertyPage1()
        {
            InitializeComponent();

        }

        private void InitializeComponent()
        {
            // 
            // PropertyPage1
            // 
            this.SuspendLayout();
            this.Name = "PropertyPage1";
            this.Size = new System.Drawing.Size(413, 358);
            this.Load += new System.EventHandler(this.PropertyPage1_Load);
            this.KeyUp += new System.Windows.Forms.KeyEventHandler(this.PropertyPage1_KeyUp);
            this.ResumeLayout(false);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // Base disposal runs whether or not disposing is true, after any owned components are
            // released.
            base.Dispose(disposing);
        }

        private void PropertyPage1_Load(object sender, System.EventArgs e)
        {

        }

        private void PropertyPage1_KeyUp(object sender, KeyEventArgs e)
        {


        }

    }
}
