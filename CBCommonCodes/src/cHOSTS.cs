/*
 * Holds a set of hosts, each a name and an email, keyed by the lower-cased name. FromString
 * rebuilds the set from text with one tab-separated name and email per line, and ToString writes
 * the same layout back out. So saved text can be parsed again into the same entries. HostCaption
 * starts from a language-dependent value and can be replaced by callers.
 */
using System;
using System.Collections.Generic;

using System.Linq;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Win32;
using System.Net.Mail;
using System.Data;
using System.Web.Script.Serialization;


namespace CBCommonCodes
{
    public class cHOST
    {
        public string Name { get; set; }
        public string Email { get; set; }

        public cHOST()
        {
        }
    }

    public class cHOSTs
    {
        //string to host string
        // key as lower case name
        public Dictionary<string, cHOST> DicList;
        private string _HostCaption;
        public string HostCaption
        {
            get
            {
                return _HostCaption;
            }
            set
            {
                _HostCaption = value;
            }
        }

        public cHOSTs()
        {
            DicList = new Dictionary<string, cHOST>();
            _HostCaption = CBStatic.objLang.LNGHOST;
        }

        public void FromString(string strHosts)
        {
            // If this check fails, the method returns before the reset below, so the previous
            // entries stay.
            if (!taltadex.cCommonFunctions.LogAndCheck("FromString", "CBCommonCodes.cHOSTs", "", "")) return;
            DicList = new Dictionary<string, cHOST>();
            try
            {              

                if (!string.IsNullOrEmpty(strHosts))
                {
                    
                    // Splitting on each newline character turns a "\r\n" pair into an empty item
                    // between lines, which the empty-string test below skips.
                    string[] cRow = strHosts.Split(Environment.NewLine.ToCharArray());
                    for (int i = 0; i <= cRow.GetUpperBound(0); i++)
                    {

                        string[] strColValue2 = new string[2];
                        string strTmpDicLine = cRow[i];

                        if (strTmpDicLine != "")
                        {
                            strColValue2 = strTmpDicLine.Split("\t".ToCharArray());
                            cHOST objHost = new cHOST();
                            objHost.Name = strColValue2[0];
                            // A non-empty line with no tab throws here. The catch keeps the
                            // entries parsed so far but skips the sort. Columns after a second tab
                            // are ignored.
                            objHost.Email = strColValue2[1];

                            // Names that match ignoring case keep only the first one seen:
                            // "Bob\ta@x" then "bob\tb@x" leaves key "bob" with email a@x.
                            if (!DicList.ContainsKey(objHost.Name.ToLower()))
                            {
                                DicList.Add(objHost.Name.ToLower(), objHost);
                            }
                        }
                    }

                    // do reordering by name
                   
                    DicList =  DicList.OrderBy(k => k.Value.Name).ToDictionary(k => k.Key, k => k.Value);                    
                    

                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        public override string ToString()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("ToString", "CBCommonCodes.cHOSTs", "", "")) return "";
            cHOST objTmpHost;
            string strRet = "";
            try
            {
                foreach (string key in DicList.Keys)
                {
                    objTmpHost = DicList[key];                    
                    // Entries are written in the dictionary's enumeration order, one line each,
                    // ending with a newline.
                    strRet = strRet + objTmpHost.Name + "\t" + objTmpHost.Email + Environment.NewLine;
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
            }
            // If a failure occurs partway through the loop, the text built so far is still
            // returned.
            return strRet;
            
        }

    }
}
