/*
 * Builds a fixed-size window that shows a calendar's name as the caption and its HTML description
 * in a docked browser, read from an XML file in the constructor.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using taltadex;

namespace CBCommonCodes
{
    /// <summary>
    /// Shows a calendar's description. cCBOutlookCode.ShowCalendarDescription writes the XML file
    /// (UTF-16: CalendarBrowser/Name, Calendar/Format, Calendar/Description); the name is the caption
    /// and the HTML description is shown in the browser.
    /// </summary>
    public class frmDescription : Form
    {
        public WebBrowser webDescription = new WebBrowser();
        /// <summary>
        /// Both fields stay empty if the guard fails or reading the file throws.
        /// </summary>
        public string strName = "";
        public string strDescription = "";

        public frmDescription(string strXMLFile)
        {
            // Layout and icon are set before the guard, so the form can still be shown when
            // LogAndCheck returns false.
            webDescription.Dock = DockStyle.Fill;
            Controls.Add(webDescription);
            ClientSize = new System.Drawing.Size(640, 480);
            StartPosition = FormStartPosition.CenterScreen;
            Icon = Properties.Resources.cb1;
            if (!cCommonFunctions.LogAndCheck("frmDescription", "CBCommonCodes.frmDescription", "", "")) return;
            try
            {
                XmlDocument objDoc = new XmlDocument();
                objDoc.LoadXml(File.ReadAllText(strXMLFile, Encoding.Unicode));
                cXMLHelper objXML = new cXMLHelper();
                // Only the name has the three CBConst tokens turned back into angle brackets and
                // ampersands. The description is passed to the browser unchanged.
                strName = objXML.getStringNodeValue("Name", objDoc).Replace(CBConst.strAngleOpen, "<").Replace(CBConst.strAngleClose, ">").Replace(CBConst.strAndpersent, "&");
                strDescription = objXML.getStringNodeValue("Description", objDoc);
                Text = strName;
                webDescription.DocumentText = strDescription;
            }
            catch (Exception ex)
            {
                // After an error the form still opens, with an empty caption and a blank browser.
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
    }
}
