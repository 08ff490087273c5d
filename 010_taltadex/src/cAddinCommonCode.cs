using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Web.Script.Serialization;
using System.Xml.Linq;
using AddinExpress.MSO;

namespace taltadex
{
    /// <summary>
    /// Code the Outlook add-ins share: bitness, ribbon XML and the project pickers of the inspector ribbon
    /// </summary>
    public class cAddinCommonCode
    {
        /// <summary>
        /// True when the add-in runs in a 64-bit Office
        /// </summary>
        public bool Is64Bit(ADXAddinModule objModule)
        {
            if (!cCommonFunctions.LogAndCheck("Is64Bit", "taltadex.cAddinCommonCode", "", "")) return false;
            return Environment.Is64BitProcess;
        }

        /// <summary>
        /// Gives the tab a fixed visible attribute in place of its getVisible callback
        /// </summary>
        public string ReplaceGetVisibleWithVisible(string strXml, ADXRibbonTab objTab, bool blnVisible)
        {
            if (!cCommonFunctions.LogAndCheck("ReplaceGetVisibleWithVisible", "taltadex.cAddinCommonCode", "", "")) return strXml;
            try
            {
                XDocument objXml = XDocument.Parse(strXml);
                foreach (XElement objTabXml in objXml.Descendants().Where(x => (string)x.Attribute("id") == objTab.Id))
                {
                    objTabXml.SetAttributeValue("getVisible", null);
                    objTabXml.SetAttributeValue("visible", blnVisible ? "true" : "false");
                }
                return objXml.ToString();
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return strXml;
        }

        /// <summary>
        /// Fewer than 100 items: the combo box lists them (from strJson when given) and shows strSelected;
        /// else the label and the button that opens the list, captioned with strSelected
        /// </summary>
        public void SetMoreItemsInComboBox(int intCount, string strJson, string strSelected, int intSelectedId, ref ADXRibbonButton objButton, ref ADXRibbonComboBox objCombo, cFieldNameProperties objFieldProperties, ref ADXRibbonLabel objLabel, bool blnOption)
        {
            if (!cCommonFunctions.LogAndCheck("SetMoreItemsInComboBox", "taltadex.cAddinCommonCode", "", "")) return;
            try
            {
                bool blnCombo = intCount < 100;
                objCombo.Visible = blnCombo;
                objButton.Visible = !blnCombo;
                objLabel.Visible = !blnCombo;
                if (blnCombo)
                {
                    if (!string.IsNullOrEmpty(strJson))
                    {
                        objCombo.Items.Clear();
                        foreach (Dictionary<string, object> dicItem in new JavaScriptSerializer().Deserialize<List<Dictionary<string, object>>>(strJson))
                            objCombo.Items.Add(new ADXRibbonItem { Id = Convert.ToString(dicItem[objFieldProperties.Id]), Caption = Convert.ToString(dicItem[objFieldProperties.FieldName]) });
                    }
                    objCombo.Text = strSelected;
                }
                else
                {
                    objButton.Caption = strSelected + "...";
                    objButton.Tag = intSelectedId;
                }
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
    }
}
