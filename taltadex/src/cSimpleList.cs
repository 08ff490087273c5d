/*
 * Keeps a set of strings in a dictionary and moves them between a newline-joined string, a
 * database dictionary and list-style controls such as combo boxes. fromString and ToString convert
 * to and from text, FromDatabase and FromComboOrList fill the dictionary, RandomItem picks one
 * value, and AddToComboOrList writes the values back into a control. All of these work on the
 * shared DicList, whose values are the strings shown or returned. Most methods first call
 * cCommonFunctions.LogAndCheck and return early when it answers false, and the methods pass
 * exceptions they catch to cErrorHandling.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace taltadex
{
    public class cSimpleList
    {
        /// <summary>
        /// Keys serve the duplicate checks and values are the strings shown or returned; fromString
        /// lowercases keys, while FromComboOrList and FromDatabase store keys as given.
        /// </summary>
        public Dictionary<string, string> DicList { get; set; }

        public cSimpleList()
        {
            DicList = new Dictionary<string, string>();
        }

        public void fromString(string JoinedList)
        {
            if (!cCommonFunctions.LogAndCheck(System.Reflection.MethodBase.GetCurrentMethod().Name, "taltadex.cSimpleList", "", "")) return;
            // The old contents are discarded first, so a call replaces the list rather than
            // appending to it; a null or empty argument leaves it empty.
            DicList = new Dictionary<string, string>();
            try
            {
                if (!(string.IsNullOrEmpty(JoinedList)))
                {
                    // Each character of Environment.NewLine is its own separator, so where NewLine
                    // is CR LF each line break yields an empty piece, which the check below skips;
                    // "Red\r\nred\r\nBlue" splits into Red, empty, red, empty, Blue.
                    string[] ArrList = JoinedList.Split(Environment.NewLine.ToCharArray());
                    for (int iCounter = 0; iCounter <= ArrList.Length - 1; iCounter++)
                    {
                        if (!(string.IsNullOrEmpty(ArrList[iCounter])))
                        {
                            // Keys are lowercased, so entries differing only in case are dropped
                            // and the first casing wins; the example above ends with red mapped to
                            // Red and blue mapped to Blue.
                            if (!(DicList.ContainsKey(ArrList[iCounter].ToLower())))
                            {
                                DicList.Add(ArrList[iCounter].ToLower(), ArrList[iCounter]);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling cEH = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }

        }


        public override string ToString()
        {
            if (!cCommonFunctions.LogAndCheck(System.Reflection.MethodBase.GetCurrentMethod().Name, "taltadex.cSimpleList", "", "")) return "";
            string strJoinedList = "";
            try
            {
                if (DicList != null)
                {
                    // Values are joined in the dictionary's enumeration order, so text read by
                    // fromString comes back with one line per distinct entry.
                    foreach (string svar in DicList.Keys)
                    {
                        if (strJoinedList == "")
                        {
                            strJoinedList = DicList[svar];
                        }
                        else
                        {
                            strJoinedList = strJoinedList + Environment.NewLine + DicList[svar];
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling cEH = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return strJoinedList;
        }


        public string RandomItem()
        {
            if (!cCommonFunctions.LogAndCheck(System.Reflection.MethodBase.GetCurrentMethod().Name, "taltadex.cSimpleList", "", "")) return "";
            int intCounter;
            string strResult = "";
            try
            {
                Random rndNumber = new Random();
                // Next returns 0 to Count - 1; with an empty dictionary it returns 0, the loop
                // never runs and the result stays empty. With three entries and a draw of 2, the
                // third value enumerated is returned.
                intCounter = Convert.ToInt32(rndNumber.Next(0, DicList.Count));
                int x = 0;
                if (DicList != null)
                {
                    foreach (string s in DicList.Keys)
                    {
                        if (x == intCounter)
                        {
                            strResult = DicList[s];
                            break;
                        }
                        strResult = "";
                        x++;
                    }
                }
                else
                {
                    strResult = "";
                }
            }
            catch (Exception ex)
            {
                cErrorHandling cEH = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return strResult;
        }


        public void FromDatabase(Dictionary<string, string> DicFromDB)
        {
            try
            {
                // Stores the caller's dictionary itself, not a copy, so later changes through
                // either reference affect both; keys are not lowercased here.
                DicList = DicFromDB;
            }
            catch (Exception ex)
            {
                cErrorHandling cEH = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }


        public void FromComboOrList(dynamic objControl)
        {
            if (!cCommonFunctions.LogAndCheck(System.Reflection.MethodBase.GetCurrentMethod().Name, "taltadex.cSimpleList", "", "")) return;
            try
            {
                string strContent = "";
                if (objControl != null)
                {
                    for (int iCounter = 0; iCounter <= objControl.Items.Count - 1; iCounter++)
                    {
                        // Each item is converted to a string at run time, so a non-string item
                        // throws, and the catch ends the loop with the items added before it kept.
                        strContent = objControl.Items[iCounter];
                        // Items are appended to the current contents; the case-sensitive key and
                        // value checks skip items already present.
                        if (!DicList.ContainsValue(strContent) && !DicList.ContainsKey(strContent))
                        {
                            DicList.Add(strContent, strContent);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling cEH = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }

        }

        public void AddToComboOrList(dynamic cmbCombo, string strDefaultValue)
        {
            if (!cCommonFunctions.LogAndCheck(System.Reflection.MethodBase.GetCurrentMethod().Name, "taltadex.cSimpleList", "", "")) return;
            try
            {
                string strCurrentText;
                try
                {
                    // The text is saved before Items.Clear so it can be put back once the list is
                    // rebuilt; a control whose Text cannot be read falls back to empty.
                    strCurrentText = cmbCombo.Text;
                }
                catch
                {
                    strCurrentText = "";
                }
                cmbCombo.Items.Clear();
                foreach (string S in DicList.Values)
                {
                    cmbCombo.Items.Add(S);
                    // The default and the selection are reapplied after each added item, so the
                    // matching index is found once that item exists; a non-empty saved text
                    // overrides strDefaultValue. With no values nothing is added and the saved
                    // text is not reapplied.
                    if (!string.IsNullOrEmpty(strCurrentText))
                    {
                        strDefaultValue = strCurrentText;
                    }
                    if (!string.IsNullOrEmpty(strDefaultValue))
                    {
                        cmbCombo.Text = strDefaultValue;
                        if (!string.IsNullOrEmpty(strCurrentText))
                        {
                            cmbCombo.Text = strCurrentText;
                        }
                        for (int iCounter = 0; iCounter <= cmbCombo.Items.Count - 1; iCounter++)
                        {
                            if (cmbCombo.Items[iCounter] == strDefaultValue)
                            {
                                cmbCombo.SelectedIndex = iCounter;
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling cEH = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }

        }
    }
}
