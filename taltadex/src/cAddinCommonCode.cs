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
        /// Below 100 entries the drop-down is shown and, when strJson holds the list, filled with one item per entry
        /// (Caption = the FieldName value, Tag = the Id value); the item whose Tag is intDefaultId is selected. From 100
        /// entries on the drop-down is hidden and the label and the button show instead, the button with strDefault
        /// ("..." after it) and intDefaultId as Tag.
        /// </summary>
        public void SetMoreItems(int intCount, string strJson, string strDefault, int intDefaultId, ref ADXRibbonButton btnMore, ref ADXRibbonDropDown ddItems,
            cFieldNameProperties objFieldName, ref ADXRibbonLabel lblCaption, bool blnOption)
        {
            if (!cCommonFunctions.LogAndCheck("SetMoreItems", "taltadex.cAddinCommonCode", "", "")) return;
            try
            {
                bool blnMore = intCount >= 100;
                ddItems.Visible = !blnMore;
                btnMore.Visible = blnMore;
                lblCaption.Visible = blnMore;
                if (blnMore)
                {
                    btnMore.Caption = strDefault + "...";
                    btnMore.Tag = intDefaultId;
                    return;
                }
                if (!string.IsNullOrEmpty(strJson))
                {
                    ddItems.Items.Clear();
                    foreach (Dictionary<string, object> objEntry in new JavaScriptSerializer { MaxJsonLength = Int32.MaxValue }.Deserialize<List<Dictionary<string, object>>>(strJson))
                    {
                        int intId = Convert.ToInt32(objEntry[objFieldName.Id]);
                        ddItems.Items.Add(new ADXRibbonItem { Id = ddItems.Id + "_" + intId, Caption = Convert.ToString(objEntry[objFieldName.FieldName]), Tag = intId });
                    }
                }
                ddItems.SelectedItemIndex = ddItems.Items.FindIndex(i => Convert.ToInt32(i.Tag) == intDefaultId);
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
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
