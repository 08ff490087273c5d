/*
 * Loads translated interface phrases from a tab-separated language text and applies them to
 * Windows Forms captions. The constructor stores the text. subReadPhrases then picks a column
 * number from a registry test flag, the given LCID, or GetLCID mapped through
 * GetlocalLanguagefromLCID. It fills the Phrases dictionary keyed by column 0, which
 * LanguageTranslator and SetFormCaptions then read. A registry value of 100 switches loading to
 * subReadTestPhrases, which keeps the longest text of each line instead. Most methods pass
 * exceptions to cErrorHandling and return a fallback such as column 4 or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;
using System.Windows.Forms;

namespace taltadex
{
    /// <summary>
    /// A class that contains routines that might be useful to translate the add-in
    /// </summary>
    public class clsMultiLang
    {
        //https://msdn.microsoft.com/en-us/library/windows/desktop/dd318123(v=VS.85).aspx

        const long LOCALE_ILANGUAGE = 0x00000001;
        const long LOCALE_IDEFAULTLANGUAGE = 0x00000009;
        /// <summary>
        /// Raw language text: one phrase per line, with the key in column 0 and one tab-separated
        /// column per language. Both readers use it as given to the constructor.
        /// </summary>
        private string strResource = null;
        /// <summary>
        /// Phrase key to cPhrase, filled by subReadPhrases or subReadTestPhrases. Both use Add, so
        /// reading twice into the same instance throws on the first repeated key, and the catch
        /// leaves the dictionary as it was.
        /// </summary>
        private Dictionary<string, cPhrase> _objPhrases = new Dictionary<string, cPhrase>();
        /// <summary>
        /// Only stores the text; nothing is parsed until subReadPhrases or subReadTestPhrases is
        /// called.
        /// </summary>
        public clsMultiLang(string _strLanguageFileText)
        {
            strResource = _strLanguageFileText;
        }
        /// <summary>
        /// A dictionary with all the phrases for a specific langauge.
        /// </summary>
        public Dictionary<string, cPhrase> Phrases
        {
            get {
                return _objPhrases;
            }
            // Replacing the dictionary discards every phrase read so far; LanguageTranslator and
            // the caption methods read whatever instance is set here.
            set {
                _objPhrases = value;
            }
        }

        /// <summary>
        /// Reads all phrases for the language.
        /// </summary>
        /// <param name="LCID">The LCID to use</param>
        public void subReadPhrases(int LCID)
        {
            // When the LogAndCheck gate returns false, no phrases are read and Phrases keeps its
            // current content.
            if (!cCommonFunctions.LogAndCheck("subReadPhrases", "taltadex.MultiLang.clsMultiLang"))
                return;
            try
            {
                int intLanguageOnlyTest = 0;

                intLanguageOnlyTest = ReadRegLanguageSettings();

                // The registry flag decides only whether test mode applies: any value other than
                // 100 is overwritten by the LCID-derived column. No LCID mapping returns 100, so
                // test mode comes only from the registry.
                if (intLanguageOnlyTest != 100)
                {
                    // An LCID of 0 means the language is resolved automatically via GetLCID, for
                    // example an Office UILanguage of 1031 gives column 7.
                    if (LCID == 0)
                    {
                        intLanguageOnlyTest = fncGetlocalLanguage();
                    }
                    else
                    {
                        intLanguageOnlyTest = GetlocalLanguagefromLCID(LCID);
                    }
                }

                //if 100 then all languages --> Sample Phrases
                if (intLanguageOnlyTest == 100)
                {
                    subReadTestPhrases(false);
                    return;
                }
                string[] varLines;
                string strText = strResource;
                // A leading "?" is removed together with the character after it, because
                // Substring(2) drops two characters. An empty resource makes Substring(0, 1)
                // throw, and the outer catch then ends the read with no phrases added.
                if (strText.Substring(0, 1) == "?")
                {
                    strText = strText.Substring(2);
                }
                // Splitting on each character of Environment.NewLine, rather than the whole
                // sequence, turns a CR LF pair into two entries with an empty one between them,
                // which the empty check below skips.
                varLines = strText.Split(Environment.NewLine.ToCharArray());
                foreach (string varLine in varLines)
                {
                    if (varLine != "")
                    {
                        string[] varCols = varLine.Split("\t".ToCharArray());
                        string varPhrase = "";
                        try
                        {
                            // The language number is used directly as a column index, so language
                            // 7 reads varCols[7]. A line with too few columns throws here, and the
                            // empty catch leaves varPhrase empty so the fallback below applies.
                            varPhrase = varCols[intLanguageOnlyTest];
                        }
                        catch
                        {
                        }
                        cPhrase objPhrase = new cPhrase();
                        if (string.IsNullOrEmpty(varPhrase))
                        {
                            // Column 4 is the number GetlocalLanguagefromLCID gives English, so
                            // missing or empty translations fall back to it. A line with fewer
                            // than five columns throws here; the outer catch then stops the loop,
                            // keeping phrases already added.
                            varPhrase = Convert.ToString(varCols[4]);
                        }
                        objPhrase.LangConstant = Convert.ToString(varCols[0]);
                        objPhrase.LangPhrase = varPhrase;
                        // A repeated key in column 0 makes Add throw, which ends the whole read at
                        // that line through the outer catch.
                        Phrases.Add(objPhrase.LangConstant, objPhrase);
                    }
                }
                return;
            }
            catch (Exception excError)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
            }
        }

        /// <summary>
        /// Initializes the languages.
        /// </summary>
        public void subInitializeLanguages()
        {
            if (!cCommonFunctions.LogAndCheck("subInitializeLanguages", "taltadex.MultiLang.clsMultiLang"))
                return;
            try
            {
                // Index 0 is the empty string and indexes 1 to 15 hold names in the order that
                // GetLanguageFromString's lookup table expects. Slot 16 of the 17-element array is
                // never assigned and stays null.
                Languages[0] = "";
                Languages[1] = "Danish";
                Languages[2] = "Dutch";
                Languages[3] = "English";
                Languages[4] = "Estonian";
                Languages[5] = "Finnish";
                Languages[6] = "French";
                Languages[7] = "German";
                Languages[8] = "Greek";
                Languages[9] = "Italian";
                Languages[10] = "Norwegian";
                Languages[11] = "Portuguese";
                Languages[12] = "Spanish";
                Languages[13] = "Swedish";
                Languages[14] = "Turkish";
                Languages[15] = "Russian";
            }
            catch (Exception excError)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
            }
        }


        /// <summary>
        /// Maps a Windows LCID to the column number used by subReadPhrases. For example, 3082
        /// (es-ES) gives 13, and 1033 (en-US) reaches the default and gives 4. No case returns 0,
        /// 1, 12 or 100.
        /// </summary>
        private int GetlocalLanguagefromLCID(int LCID)
        {
            if (!cCommonFunctions.LogAndCheck("GetlocalLanguagefromLCID", "taltadex.MultiLang.clsMultiLang"))
                return 4;

            //returns: 2 = Danish, 3 = Dutch, 4 = English, 5 = Finnish, 6 = French, 7 = German, 8 = Greek, 9 = Italian, 10 = Norwegian, 11 = Portuguese, 13 = Spanish, 14 = Swedish, 15 = Turkish, 16 = Russian, 17 = Estonian, 18 = Hungarian
            //See http://msdn.microsoft.com/en-us/library/ms776456%28VS.85%29.aspx for more information on country codes
            try
            {
                int intResult;
                // Language selection via LCID
                switch (LCID)
                {
                    case 1030: // da-DK (MSO_DANISH)
                        intResult = 2;
                        break;
                    case 1043: // nl-NL (MSO_DUTCH)
                    case 2067: // nl-BE (MSO_DUTCH)
                        intResult = 3;
                        break;
                    case 1035: // FI (MSO_FINNISH)
                        intResult = 5;
                        break;
                    case 1036: // fr-FR (MSO_FRENCH)
                    case 2060: // fr-BE (MSO_FRENCH)
                    case 3084: // fr-CA (MSO_FRENCH)
                    case 4108: // fr-CH (MSO_FRENCH)
                    case 5132: // fr-LU (MSO_FRENCH)
                        intResult = 6;
                        break;
                    case 1031: // de-DE (MSO_GERMAN)
                    case 2055: // de-CH (MSO_GERMAN)
                    case 3079: // de-AT (MSO_GERMAN)
                    case 4103: // de-LU (MSO_GERMAN)
                    case 5127: // de-LI (MSO_GERMAN)
                        intResult = 7;
                        break;
                    case 1032: // EL (MSO_GREEK)
                        intResult = 8;
                        break;
                    case 1040: // it-IT (MSO_ITALIAN)
                    case 2064: // it-CH (MSO_ITALIAN)
                        intResult = 9;
                        break;
                    case 1044: // nb-NO (MSO_NORWEGIAN)
                        intResult = 10;
                        break;
                    case 2070: // pt-PT (MSO_PORTUGUESE)
                        intResult = 11;
                        break;
                    case 1053: // sv-SE (MSO_SWEDISH)
                        intResult = 14;
                        break;
                    case 1061: // et-EE (MSO_ESTONIAN)
                        intResult = 17;
                        break;
                    case 1038: // hu-HU (MSO_HUNGARIAN)
                        intResult = 18;
                        break;
                    case 1034: // es-ES_tradnl (MSO_SPANISH)
                    case 2058: // es-MX (MSO_SPANISH)
                    case 3082: // es-ES (MSO_SPANISH)
                    case 4106: // es-GT (MSO_SPANISH)
                    case 5130: // es-CR (MSO_SPANISH)
                    case 6154: // es-PA (MSO_SPANISH)
                    case 7178: // es-DO (MSO_SPANISH)
                    case 8202: // es-VE (MSO_SPANISH)
                    case 9226: // es-CO (MSO_SPANISH)
                    case 10250: // es-PE (MSO_SPANISH)
                    case 11274: // es-AR (MSO_SPANISH)
                    case 12298: // es-EC (MSO_SPANISH)
                    case 13322: // es-CL (MSO_SPANISH)
                    case 14346: // es-UY (MSO_SPANISH)
                    case 15370: // es-PY (MSO_SPANISH)
                    case 16394: // es-BO (MSO_SPANISH)
                    case 17418: // es-SV (MSO_SPANISH)
                    case 18442: // es-HN (MSO_SPANISH)
                    case 19466: // es-NI (MSO_SPANISH)
                    case 20490: // es-PR (MSO_SPANISH)
                        intResult = 13;
                        break;
                    case 1055: // tr-TR (MSO_TURKISH)
                        intResult = 15;
                        break;
                    case 1049: // ru-RU (MSO_RUSSIAN)
                        intResult = 16;
                        break;
                    // Any LCID not listed, including every English locale, selects column 4.
                    default: // Otherwise --> English
                        intResult = 4;
                        break;
                }

                return intResult;
            }
            catch (Exception excError)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
                return 4;
            }
        }

        /// <summary>
        /// Returns the LanguageOnly4Test value from HKEY_CURRENT_USER\Software\Taltadex.nu, or 0
        /// when the key is absent, the value is not numeric, or any registry call throws. The empty
        /// catch means a failure here never stops phrase loading.
        /// </summary>
        private int ReadRegLanguageSettings()
        {
            int intLanguageOnlyTest = 0;
            try
            {
                RegistryKey rk = Registry.CurrentUser;
                RegistryKey rk2 = null;

                rk2 = rk.OpenSubKey("Software\\Taltadex.nu");

                cValidationClient objValid = new cValidationClient();

                if (rk2 != null)
                {
                    // The default "0" passed to GetValue keeps a missing value numeric, so a
                    // missing LanguageOnly4Test yields 0.
                    if (objValid.IsNumeric(rk2.GetValue("LanguageOnly4Test", "0")))
                    {
                        intLanguageOnlyTest = Convert.ToInt32(rk2.GetValue("LanguageOnly4Test", "0"));
                    }
                    else
                    {
                        intLanguageOnlyTest = 0;
                    }
                    rk2.Close();
                }
                rk.Close();
            }
            catch
            {
            }
            return intLanguageOnlyTest;
        }

        /// <summary>
        /// Gets the local language.
        /// </summary>
        /// <returns>The local language</returns>
        public int fncGetlocalLanguage()
        {
            // Combines GetLCID and GetlocalLanguagefromLCID. Both the gate and the catch fall back
            // to 4, the English column.
            if (!cCommonFunctions.LogAndCheck("fncGetlocalLanguage", "taltadex.MultiLang.clsMultiLang")) return 4;
            try
            {
                int fncGetlocalLanguage;
                return fncGetlocalLanguage = GetlocalLanguagefromLCID(GetLCID());
            }
            catch
            {
                return 4;
            }
        }


        /// <summary>
        /// Gets the LCID.
        /// Either it is read from the registry or the UI language is read and applied.
        /// </summary>
        public int GetLCID()
        {
            // 1033 is returned if anything below throws, because intLCID is only replaced after a
            // lookup or conversion succeeds.
            int intLCID = 1033;
            try
            {
                cValidationClient objValidation = new cValidationClient();
                // The Office UI language from the registry takes precedence. A non-numeric value
                // is cleared so that the installed Windows UI culture is used instead; for
                // example, "abc" leads to InstalledUICulture.LCID.
                string strLCID = fncReadOLLangFromReg();
                if (!string.IsNullOrEmpty(strLCID))
                {
                    if (!objValidation.IsNumeric(strLCID))
                    {
                        strLCID = "";
                    }
                }
                if (string.IsNullOrEmpty(strLCID))
                {
                    intLCID = System.Globalization.CultureInfo.InstalledUICulture.LCID;
                }
                else
                {
                    intLCID = Convert.ToInt32(strLCID);
                }
                return intLCID;
            }
            catch
            {
                return intLCID;
            }
        }

        /// <summary>
        /// Reads Local ID from registry
        /// </summary>
        public string GetLandID()
        {
            // Returns the LangID value under HKEY_CURRENT_USER\Software\Taltadex.nu, or an empty
            // string when the key is missing or the gate fails.
            if (!cCommonFunctions.LogAndCheck("GetLandID", "taltadex.MultiLang.clsMultiLang")) return "";
            try
            {
                string LangID = "";
                RegistryKey registryKey = Registry.LocalMachine.OpenSubKey("Software\\Taltadex.nu", false);
                if (registryKey != null) registryKey.Close();
                // Read Registry
                registryKey = Registry.CurrentUser.OpenSubKey("Software\\Taltadex.nu", true);
                if (registryKey != null)
                {
                    registryKey.Close();
                    registryKey = Registry.CurrentUser.OpenSubKey("Software\\Taltadex.nu", true);
                    // Convert.ToString on a missing value returns an empty string, so an absent
                    // LangID gives "" rather than null.
                    LangID = Convert.ToString(registryKey.GetValue("LangID"));
                    registryKey.Close();
                }
                return LangID;
            }
            catch (Exception excError)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
                return "";
            }
        }

        /// <summary>
        /// Used to create all the phrases in empty language file resp. the keys in .arb file
        /// We use the longest phrase in the source to create an empty language file
        /// </summary>
        /// <param name="blnUnicode"></param>
        public void subReadTestPhrases(bool blnUnicode)
        {
            // Builds Phrases from the longest text on each line instead of a single language
            // column. This gives a test set whose captions have the maximum length found in any
            // language.
            if (!cCommonFunctions.LogAndCheck("subReadTestPhrases", "taltadex.MultiLang.clsMultiLang")) return;
            try
            {
                string myphrases = null;
                if (!blnUnicode)
                {
                    myphrases = strResource;
                }
                else
                {
                    myphrases = strResource;
                }
                // As in subReadPhrases, a leading "?" and the character after it are removed from
                // the whole text before splitting.
                if (myphrases.Substring(0, 1) == "?")
                {
                    myphrases = myphrases.Substring(2);
                }
                string[] varLines = myphrases.Split(Environment.NewLine.ToCharArray());
                for (int i = 0; i <= varLines.Length - 1; i += 1)
                {
                    cPhrase objPhrase = new cPhrase();
                    string varLine = varLines[i];
                    if (varLine != "")
                    {
                        string[] varCols = varLine.Split("\t".ToCharArray());
                        // For a line "K\tab\tcdef\tgh", the longest text after the key is "cdef".
                        string varPhrase = GetLongestPhrase(varCols);
                        objPhrase = new cPhrase();
                        if (string.IsNullOrEmpty(varPhrase))
                        {
                            // GetLongestPhrase returns an empty string only when every column
                            // after the key is empty. Column 4 is then used, and a line with fewer
                            // than five columns throws into the outer catch, which stops the loop.
                            varPhrase = Convert.ToString(varCols[4]);
                        }

                        objPhrase.LangConstant = varCols[0];
                        if (!string.IsNullOrEmpty(objPhrase.LangConstant))
                        {
                            // The key itself is also stripped of a leading "?" plus the next
                            // character, so a prefixed key is stored without those two characters.
                            if (objPhrase.LangConstant.Substring(0, 1) == "?")
                            {
                                objPhrase.LangConstant = objPhrase.LangConstant.Substring(2);
                            }
                        }
                        // Apostrophes are removed from test phrases only; subReadPhrases stores
                        // its phrases unchanged.
                        objPhrase.LangPhrase = fncValidateString(varPhrase);
                        Phrases.Add(objPhrase.LangConstant, objPhrase);
                    }
                }
                return;
            }
            catch (Exception excError)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
            }
        }

        /// <summary>
        /// Compares every column except index 0 and keeps the first one that is strictly longer
        /// than the current best. With ties, the earlier column wins: ["K","ab","cd"] gives "ab". A
        /// null array or null column throws, and the catch returns an empty string.
        /// </summary>
        public string GetLongestPhrase(string[] varCols)
        {
            if (!cCommonFunctions.LogAndCheck("GetLongestPhrase", "taltadex.MultiLang.clsMultiLang")) return "";
            try
            {
                int i;
                string strWork;
                string strResult = "";
                for (i = varCols.GetLowerBound(0); i <= varCols.Length - 1; i += 1)
                {
                    if (i > 0)
                    {
                        // 1. Element is description!
                        strWork = varCols[i];
                        if (strWork.Length > strResult.Length)
                        {
                            strResult = strWork;
                        }
                    }
                }
                return strResult;
            }
            catch (Exception excError)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
                return "";
            }
        }

        /// <summary>
        /// Removes every single quote, so "don't" becomes "dont". For null input, IndexOf throws
        /// and the catch returns strValidString, which still holds that null.
        /// </summary>
        public string fncValidateString(string strCube)
        {
            if (!cCommonFunctions.LogAndCheck("fncValidateString", "taltadex.MultiLang.clsMultiLang")) return "";
            string strValidString = "";
            try
            {
                strValidString = strCube;
                if (strValidString.IndexOf("'") != -1)
                {
                    strValidString = strValidString.Replace("'", "");
                }
                return strValidString;
            }
            catch (Exception excError)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
                return strValidString;
            }
        }


        /// <summary>
        /// Reads the registry and retrieves the user language of Office
        /// </summary>
        /// <param name="strOutlookversion">The version of Office</param>
        /// <returns>The language code</returns>
        public string fncgetReglang(string strOutlookversion)
        {
            // Reads the Office UI language for one version key. An empty result tells
            // fncReadOLLangFromReg to try the next older version.
            if (!cCommonFunctions.LogAndCheck("fncgetReglang", "taltadex.MultiLang.clsMultiLang"))
                return "";

            RegistryKey objRegKey = null;
            string strOLLang = "";

            try
            {
                objRegKey = Registry.CurrentUser.OpenSubKey("Software\\Microsoft\\Office\\" + strOutlookversion +
                    "\\Common\\LanguageResources", false);
                if (objRegKey != null)
                {
                    // A missing UILanguage value converts to an empty string. A value of "0" is
                    // replaced by InstallLanguage, which can itself be empty if that value is also
                    // missing.
                    strOLLang = Convert.ToString(objRegKey.GetValue("UILanguage"));
                    if (strOLLang == "0")
                    {
                        strOLLang = Convert.ToString(objRegKey.GetValue("InstallLanguage"));
                    }
                    objRegKey.Close();
                }
                else
                {
                    strOLLang = "";
                }
                return strOLLang;
            }
            catch (Exception excError)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
                return strOLLang;
            }
        }

        /// <summary>
        /// Reads the OUtlook Language Id from the registry.
        /// Registry path: HKEY_CURRENT_USER\Software\Microsoft\Office\[version]\Common\LanguageResources\UILanguage
        /// </summary>
        public string fncReadOLLangFromReg()
        {
            // Tries version keys from newest to oldest (16.0, 15.0, 14.0, 12.0, 11.0, 10.0, 9.0)
            // and stops at the first non-empty language. An empty result makes GetLCID use the
            // installed Windows UI culture.
            if (!cCommonFunctions.LogAndCheck("fncReadOLLangFromReg", "taltadex.MultiLang.clsMultiLang")) return "";
            try
            {
                string strWordVersion = "16.0";
                string strOLLang = fncgetReglang(strWordVersion);
                if (string.IsNullOrEmpty(strOLLang))
                {
                    strWordVersion = "15.0";
                    strOLLang = fncgetReglang(strWordVersion);
                }

                if (string.IsNullOrEmpty(strOLLang))
                {
                    strWordVersion = "14.0";
                    strOLLang = fncgetReglang(strWordVersion);
                }

                if (string.IsNullOrEmpty(strOLLang))
                {
                    strWordVersion = "12.0";
                    strOLLang = fncgetReglang(strWordVersion);
                }

                if (string.IsNullOrEmpty(strOLLang))
                {
                    strWordVersion = "11.0";
                    strOLLang = fncgetReglang(strWordVersion);
                }

                if (string.IsNullOrEmpty(strOLLang))
                {
                    strWordVersion = "10.0";
                    strOLLang = fncgetReglang(strWordVersion);
                }

                if (string.IsNullOrEmpty(strOLLang))
                {
                    strWordVersion = "9.0";
                    strOLLang = fncgetReglang(strWordVersion);
                }

                return strOLLang;
            }
            catch (Exception excError)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
                return "";
            }
        }
        /// <summary>
        /// Returns the language of the string provided 
        /// </summary>
        /// <param name="strID">The string ID</param>
        public string LanguageTranslator(string strID)
        {
            // Unknown keys return an empty string rather than the key. A null key makes
            // ContainsKey throw, and the catch also returns an empty string.
            if (!cCommonFunctions.LogAndCheck("LanguageTranslator", "taltadex.MultiLang.clsMultiLang")) return "";
            try
            {
                if (Phrases.ContainsKey(strID))
                    return Phrases[strID].LangPhrase;
                else
                    return "";
            }
            catch (Exception excError)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
                return "";
            }
        }

        

        /// <summary>
        /// Sets the caption of all buttons on the form.
        /// </summary>
        /// <param name="objFrm">The form</param>
        public void SetFormCaptions(dynamic objFrm)
        {
            // The form is typed dynamic, so Text and Controls are resolved at run time. Any object
            // exposing them is accepted, and a missing member throws into the catch.
            if (!cCommonFunctions.LogAndCheck("SetFormCaptions", "taltadex.MultiLang.clsMultiLang")) return;
            try
            {
                if (!string.IsNullOrEmpty(objFrm.Text.Trim()))
                {
                    // The trimmed current caption is the lookup key, so a caption only matches
                    // while it still holds the phrase key. The form title gets no placeholder
                    // replacement, unlike child controls.
                    if (Phrases.ContainsKey(objFrm.Text.Trim()) == true)
                    {
                        objFrm.Text = Phrases[objFrm.Text.Trim()].LangPhrase;
                    }
                }

                //goto controls inside the form like panels, usercontrols etc.
                foreach (Control ctrl in objFrm.Controls)
                {
                    // Each top-level control is handed to the recursive method, which handles its
                    // own exceptions, so one failing control does not stop the rest.
                    SetFormControlCaption(ctrl);
                }
            }
            catch (Exception excError)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
            }
        }

        /// <summary>
        /// Sets the form control caption.
        /// </summary>
        /// <param name="ctrl">The form control</param>
        private void SetFormControlCaption(Control ctrl)
        {
            // Translates a control's caption and then every descendant depth-first. Because each
            // call has its own catch, an error in one subtree leaves its siblings to be processed.
            if (!cCommonFunctions.LogAndCheck("SetFormControlCaption", "taltadex.MultiLang.clsMultiLang")) return;
            try
            {
                //set the captions of the form controls
                if (!string.IsNullOrEmpty(ctrl.Text.Trim()))
                {
                    if (Phrases.ContainsKey(ctrl.Text.Trim()))
                    {
                        // After lookup, [PRODUCT] and <APP> become
                        // cCommonFunctions.ApplicationName, and <br> or <BR> become line breaks.
                        // For example, "Open <APP>" becomes "Open " followed by the application
                        // name.
                        ctrl.Text = Phrases[ctrl.Text.Trim()].LangPhrase.Replace("[PRODUCT]", cCommonFunctions.ApplicationName).
                            Replace("<br>", Environment.NewLine).Replace("<BR>", Environment.NewLine).Replace("<APP>", cCommonFunctions.ApplicationName);
                    }
                }
                // Children are visited whether or not the parent's caption matched a key.
                if (ctrl.Controls.Count > 0)
                {
                    foreach (Control activeCtrl in ctrl.Controls)
                    {
                        SetFormControlCaption(activeCtrl);
                    }
                }
            }
            catch (Exception excError)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
            }
        }
        /// <summary>
        /// Gets the language from string.
        /// </summary>
        /// <param name="strLanguage">The string value of the language</param>
        /// <returns>A numeric value of the language</returns>
        public int GetLanguageFromString(string strLanguage)
        {
            // Fills Languages before searching and compares names case-insensitively. Matching
            // index i is mapped to its column number: "Estonian" at index 4 gives 17, and
            // "Spanish" at index 12 gives 13.
            try
            {
                int i = 0;
                int intReturnLanguageId = 0;
                subInitializeLanguages();
                foreach (string strValue in Languages)
                {
                    // If no name matches, the loop reaches the unassigned last slot, ToLower
                    // throws, and the catch returns the local language. A null strLanguage ends in
                    // that same fallback.
                    if (strValue.ToLower() == strLanguage.ToLower())
                    {
                        // the language's column, numbered as GetlocalLanguagefromLCID numbers them
                        intReturnLanguageId = new int[] { 0, 2, 3, 4, 17, 5, 6, 7, 8, 9, 10, 11, 13, 14, 15, 16 }[i];
                        break;
                    }
                    i++;
                }
                // An empty strLanguage matches index 0, which maps to 0, so it also falls through
                // to the local language here.
                if (intReturnLanguageId == 0)
                {
                    intReturnLanguageId = fncGetlocalLanguage();
                }
                return intReturnLanguageId;
            }
            catch
            {
                return fncGetlocalLanguage();
            }
        }

        /// <summary>
        /// Array containg the names of the languages
        /// </summary>
        public static string[] Languages = new string[17];
    }
}
