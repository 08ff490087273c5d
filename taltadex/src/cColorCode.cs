/*
 * Keeps a shrinking palette of "r,g,b" strings and hands them out one at a time as Colors,
 * switching to random colors once the palette is used up. It also converts between Color and the
 * same "r,g,b" text. Calling RemoveExistingColorsFromDictionary with a grid column before picking
 * colors drops the ones already shown there, so new picks avoid them.
 */
using System;
using Microsoft.SharePoint.Client;
using System.Windows.Forms;
using System.Diagnostics;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace taltadex
{
    public class cColorCode
    {
        /// <summary>
        /// Each key and its value are the same "r,g,b" string, with no spaces.
        /// </summary>
        public Dictionary<string, string> objDicColorCode;
        Random random = new Random();
        public cColorCode()
        {
            SetColors();
        }

        // creating dictionary of color codes
        public void SetColors()
        {
            if (!cCommonFunctions.LogAndCheck("SetColors", "taltadex.cColorCode", "", "")) { return; }
            try
            {
                // A new dictionary is created here, so calling SetColors again restores all twelve
                // palette entries.
                objDicColorCode = new Dictionary<string, string>();
                SetDefaultRGBToDic("255,255,128"); // Yellow
                SetDefaultRGBToDic("0,128,255"); //Blue
                SetDefaultRGBToDic("192,192,192");//Grey
                SetDefaultRGBToDic("25,216,206"); // Sky color
                SetDefaultRGBToDic("128,128,255");
                SetDefaultRGBToDic("108,202,68"); // Green
                SetDefaultRGBToDic("128,128,64");
                SetDefaultRGBToDic("242,198,99"); // Orange
                SetDefaultRGBToDic("128,0,255");//Purple
                SetDefaultRGBToDic("255,128,128");
                SetDefaultRGBToDic("37,251,160");
                SetDefaultRGBToDic("9,28,195");

            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        
        // setting the RGB code to dictionary
        public void SetDefaultRGBToDic(string strColorCode)
        {
            if (!cCommonFunctions.LogAndCheck("SetDefaultRGBToDic", "taltadex.cColorCode", "", "")) { return; }
            try
            {
                // A repeated code makes Add throw, and the catch below swallows the error, so only
                // one copy is kept.
                objDicColorCode.Add(strColorCode, strColorCode);

            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex, false);

            }
        }

        // Getting the top color

        public string GetRGBofTopColors()
        {
            if (!cCommonFunctions.LogAndCheck("GetRGBofTopColors", "taltadex.cColorCode", "", "")) { return ""; }
            try
            {
                string strValue = "";
                if (objDicColorCode.Count > 0)
                {
                    // The method takes whichever entry the enumerator yields first and removes it,
                    // so each palette color is handed out once.
                    foreach (KeyValuePair<string, string> kvp in objDicColorCode)
                    {
                        strValue = kvp.Value;
                        objDicColorCode.Remove(kvp.Key);
                        // The break must follow the Remove, because moving to the next item after
                        // changing the dictionary would throw.
                        break;
                    }
                }
                // An empty string means the palette is used up, and GetColorFromRGB then falls
                // back to a random color.
                return strValue;

            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }

        // converting the RGB code to colour
        public Color GetColorFromRGB(string strValue)
        {
            // White is what the method returns when the check fails.
            Color colour = Color.White;
            if (!cCommonFunctions.LogAndCheck("GetColorFromRGB", "taltadex.cColorCode", "", ""))
            {
                return colour;
            }
            try
            {
                int red, green, blue;
                if (string.IsNullOrEmpty(strValue))
                {
                    // taking the next palette color, or a random one if none is left
                    string strColorCode = GetRGBofTopColors();
                    if (string.IsNullOrEmpty(strColorCode))
                    {
                        // Next(255) gives 0 to 254, so a random channel never reaches 255.
                        colour = Color.FromArgb(random.Next(255), random.Next(255), random.Next(255));
                    }
                    else
                    {
                        // This call always passes a non-empty string, so it goes to the parsing
                        // branch and recurses only one level.
                        colour = GetColorFromRGB(strColorCode);
                    }

                }
                else
                {
                    // For example, "242,198,99" splits into three parts and gives
                    // Color(242,198,99). Fewer than three parts, text that is not a number, or a
                    // value over 255 throws, and the catch below handles it.
                    string[] thecolor = strValue.Split(',');
                    red = Convert.ToInt16(thecolor[0]);
                    green = Convert.ToInt16(thecolor[1]);
                    blue = Convert.ToInt16(thecolor[2]);
                    colour = Color.FromArgb(red, green, blue);
                }
            }
            catch
            {
                // Any parse or range failure gives a random color instead of an error.
                colour = Color.FromArgb(random.Next(255), random.Next(255), random.Next(255));
            }
            return colour;
        }

        // Converting Colour to RGB code

        public string GetRGBFromColor(Color colour)
        {
            if (!cCommonFunctions.LogAndCheck("GetRGBFromColor", "taltadex.cColorCode", "", "")) { return ""; }
            try
            {
                string strColorCode="";
                int red = colour.R;
                int green = colour.G;
                int blue = colour.B;
                // Alpha is dropped, so Color(128,0,255) gives "128,0,255". This is the exact key
                // format of the palette, so lookups match.
                strColorCode = Convert.ToString(red) + "," + Convert.ToString(green) + "," + Convert.ToString(blue);
                return strColorCode;
            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }

        // removing the existing color from dictionatry
        public void RemoveExistingColorsFromDictionary(DataGridView objGrid, int ColumnIndex)
        {
            if (!cCommonFunctions.LogAndCheck("RemoveExistingColorsFromDictionary", "taltadex.cColorCode", "", "")) { return; }
            try
            {
                if (objDicColorCode.Count > 0)
                {
                    // Every row's cell in the given column is checked. A cell with no back color
                    // set gives "0,0,0", which is not in the palette.
                    foreach (DataGridViewRow dr in objGrid.Rows)
                    {
                        string strRGB = GetRGBFromColor(dr.Cells[ColumnIndex].Style.BackColor);
                        if (objDicColorCode.Any(p => p.Value == strRGB))
                        {
                            // Because each key equals its value, the matched RGB string can be
                            // removed directly as the key.
                            objDicColorCode.Remove(strRGB);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex, false);

            }
        }
    }
}
