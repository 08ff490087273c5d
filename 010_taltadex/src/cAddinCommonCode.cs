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
    }
}
