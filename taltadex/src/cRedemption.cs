/*
 * Wraps the Redemption COM library for the Outlook add-in. The constructor points the static
 * RedemptionLoader at two DLL files in the add-in's folder, and the later calls to
 * RedemptionLoader.new_RDOSession and new_MAPITable rely on those paths. GetRDOSession creates an
 * RDOSession, unlocks it with the SAFETYCODE key and connects it through a chain of fallbacks.
 * getCurrentUserDetaiils reads the current user from that session. The remaining methods build a
 * MAPITable over an Outlook folder's Items and run SQL against it to fetch EntryIDs or a raw
 * recordset.
 */
using MAPIFolder = Microsoft.Office.Interop.Outlook.MAPIFolder;
using Microsoft.Office.Interop.Outlook;
using Redemption;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace taltadex
{

    public partial class cRedemption
    {
        /// <summary>
        /// Every session from GetRDOSession gets this value as its AuthKey, once before connecting
        /// and again before it is returned.
        /// </summary>
        private const string SAFETYCODE = "SwedishSafetyCode";

        public cRedemption()
        {
            try
            {
                // ApplicationBase is the default folder for the DLLs; it is replaced below only
                // when the path contains "microsoft office" past its first character.
                String cAppcodebase = System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase;
                // Not sure why, but the initial setup did not work on Macs - cAppcodebase was set to Outlooks *.app instead.
                if (cAppcodebase.ToLower().IndexOf("microsoft office") > 0)
                {
                    //This ApplicationBase is referring to Outlook.app and not Redmp.DLL. Therefore, let's find the file from here.
                    var exePath = Assembly.GetExecutingAssembly().CodeBase;
                    var uri = new UriBuilder(exePath);
                    // Unescaping turns %20 and similar codes in the CodeBase URI back into real
                    // characters, so a folder such as "Add Ins" resolves to a usable file path.
                    var path = Uri.UnescapeDataString(uri.Path);
                    cAppcodebase = System.IO.Path.GetDirectoryName(path);
                }

                // Both bitness variants are set so the loader can pick the one that matches the
                // running process. Any exception here is swallowed, so a bad path only shows up
                // when a session or table is first created.
                RedemptionLoader.DllLocation64Bit = Path.Combine(cAppcodebase, "SafeTaltadex64.dll");
                RedemptionLoader.DllLocation32Bit = Path.Combine(cAppcodebase, "SafeTaltadex.dll");
            }
            catch
            {
                // Not much to do. An error here has previously meant that Kalmström could not be started at all, no matter if Redmp32.dll was in place or not.
            }
        }

        ~cRedemption()
        {
        }

        /// <summary>
        /// Returns null only when LogAndCheck refuses. Otherwise it returns the session even if
        /// every connection attempt failed, so callers may get a session that is not logged on.
        /// With firstMapi the order is: share Outlook's MAPIOBJECT, then log on to the current
        /// profile, then open the PST behind the folder on screen. Without firstMapi the first two
        /// steps swap.
        /// </summary>
        public RDOSession GetRDOSession(bool firstMapi = true)
        {
            if (!cCommonFunctions.LogAndCheck("GetRDOSession", "taltadex.OutlookCode.cRedemption", "", "")) { return null; }
            RDOSession objSession = RedemptionLoader.new_RDOSession();
            objSession.AuthKey = SAFETYCODE;

            try
            {
                if (firstMapi)
                {
                    // Assigning MAPIOBJECT reuses Outlook's already logged-on MAPI session instead
                    // of starting a separate logon.
                    objSession.MAPIOBJECT = cCommonFunctions.OutlookApp.Session.MAPIOBJECT;
                }
                else
                {
                    objSession.Logon(cCommonFunctions.OutlookApp.Session.CurrentProfileName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                }
            }
            catch
            {
                try
                {
                    if (firstMapi)
                    {
                        objSession.Logon(cCommonFunctions.OutlookApp.Session.CurrentProfileName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    }
                    else
                    {
                        objSession.MAPIOBJECT = cCommonFunctions.OutlookApp.Session.MAPIOBJECT;
                    }
                }
                catch
                {
                    try
                    {
                        // If no explorer window is open, ActiveExplorer() returns null and the
                        // call throws. The empty catch then ends the chain and leaves the session
                        // unconnected.
                        MAPIFolder objOLFolder = cCommonFunctions.OutlookApp.ActiveExplorer().CurrentFolder;
                        if (objOLFolder != null)
                        {
                            string sPSTFilePath = objOLFolder.Store.FilePath;
                            objSession.LogonPstStore(sPSTFilePath, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                        }
                    }
                    catch
                    {
                    }
                }
            }

            if (objSession != null)
            {
                objSession.AuthKey = SAFETYCODE;
            }
            return objSession;
        }

        /// <summary>
        /// Both outputs start as "". A null session, meaning LogAndCheck refused, returns them
        /// empty with no fallback. If the Redemption path throws, the fallback reads Outlook's
        /// CurrentUser.Address instead of the SMTP address, so the email value's format can differ
        /// between the two paths.
        /// </summary>
        public void getCurrentUserDetaiils(out String UserName, out String EmailAddress)
        {
            UserName = "";
            EmailAddress = "";
            try
            {
                RDOSession objSessionCurrentMsg = GetRDOSession(true);
                if (objSessionCurrentMsg != null)
                {
                    UserName = objSessionCurrentMsg.CurrentUser.Name;
                    EmailAddress = objSessionCurrentMsg.CurrentUser.SMTPAddress;
                    Marshal.ReleaseComObject(objSessionCurrentMsg);
                }
                else
                {
                    return;
                }
            }
            catch
            {
                try
                {
                    UserName = cCommonFunctions.OutlookApp.Session.CurrentUser.Name;
                    EmailAddress = cCommonFunctions.OutlookApp.Session.CurrentUser.Address;
                }
                catch
                {
                    UserName = "";
                    EmailAddress = "";
                }
            }
        }

        /// <summary>
        /// Collects the EntryID of every item in objOLFolder whose named property equals
        /// PropertyValue. An empty list comes back when LogAndCheck refuses, when PropertyValue is
        /// null or empty, or after an error, which is logged.
        /// </summary>
        public List<String> getEntryIDListbyItemUserPropertyNValue(String propertyName, String PropertyValue, MAPIFolder objOLFolder, String ReinstallMessage)
        {
            //function to return sMessKey (EntryID) via redemption
            List<String> lsEntryIDListbyItemUserProperty = new List<string>();
            if (!cCommonFunctions.LogAndCheck("getEntryIDbyItemUserPropertyNValue", "taltadex.OutlookCode.cRedemption", "", "")) { return lsEntryIDListbyItemUserProperty; }

            try
            {
                if (!String.IsNullOrEmpty(PropertyValue))
                {
                    //MAPITable
                    MAPITable objMTClickEntryID = RedemptionLoader.new_MAPITable();

                    // Binding the table to the folder's Items makes "from Folder" in the SQL refer
                    // to the items of this folder.
                    objMTClickEntryID.Item = objOLFolder.Items;

                    // For example, propertyName "Ref" and value "O'Neil" give: Select EntryID from
                    // Folder where "Ref" = 'O''Neil'. Doubling the apostrophe keeps the literal
                    // intact, and the double quotes allow property names with spaces.
                    string sExecString = "Select EntryID from Folder where \"" + propertyName + "\" = '" + PropertyValue.Replace("'", "''") + "'";
                    dynamic recordSetClickEntry = objMTClickEntryID.ExecSQL(sExecString);

                    if (recordSetClickEntry != null)
                    {
                        // Walks the recordset row by row until EOF, skipping rows whose EntryID is
                        // null; MoveNext must run on every pass or the loop never ends.
                        while (recordSetClickEntry.EOF == false)
                        {
                            if (recordSetClickEntry.Fields("EntryID").Value != null)
                            {
                                lsEntryIDListbyItemUserProperty.Add(recordSetClickEntry.Fields("EntryID").Value);
                            }
                            recordSetClickEntry.MoveNext();
                        }
                    }

                    if (objMTClickEntryID != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objMTClickEntryID);
                    }
                }
                return lsEntryIDListbyItemUserProperty;

            }
            catch (System.Exception error)
            {
                // StackTrace(1, true) skips this method's own frame and includes file and line
                // details for the logged error.
                cErrorHandling cError = new cErrorHandling(new StackTrace(1, true), error, false);
                return lsEntryIDListbyItemUserProperty;
            }
        }

        /// <summary>
        /// Single-result form of the list method. When RecordCount is above zero it returns the
        /// first row's EntryID, which fields(0) gives because it is the only selected column. It
        /// returns "" when nothing matches, PropertyValue is empty, LogAndCheck refuses or an error
        /// occurs.
        /// </summary>
        public String getEntryIDbyItemUserPropertyNValue(String propertyName, String PropertyValue, MAPIFolder objOLFolder, String ReinstallMessage)
        {
            //function to return sMessKey (EntryID) via redemption
            if (!cCommonFunctions.LogAndCheck("getEntryIDbyItemUserPropertyNValue", "taltadex.OutlookCode.cRedemption", "", "")) { return ""; }

            try
            {

                String sEntryIDOfFound = "";
                if (!String.IsNullOrEmpty(PropertyValue))
                {
                    //MAPITable
                    MAPITable objMTClickEntryID = RedemptionLoader.new_MAPITable();

                    objMTClickEntryID.Item = objOLFolder.Items;

                    string sExecString = "Select EntryID from Folder where \"" + propertyName + "\" = '" + PropertyValue.Replace("'", "''") + "'";
                    dynamic recordSetClickEntry = objMTClickEntryID.ExecSQL(sExecString);

                    if (recordSetClickEntry.RecordCount > 0)
                    {
                        sEntryIDOfFound = recordSetClickEntry.fields(0).Value;
                    }

                    if (objMTClickEntryID != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objMTClickEntryID);
                    }
                }
                return sEntryIDOfFound;

            }
            catch (System.Exception error)
            {
                cErrorHandling cError = new cErrorHandling(new StackTrace(1, true), error, false);
                return "";
            }
        }


        /// <summary>
        /// Runs caller-supplied SQL against the folder's Items and returns the recordset as an
        /// Object. The result is null for empty SQL or after an error, and the string "" when
        /// LogAndCheck refuses, so callers must handle all three.
        /// </summary>
        public Object GetRecordSetfromOLFolder(MAPIFolder objOLFolder, String SQL)
        {
            if (!cCommonFunctions.LogAndCheck("getEntryIDbyItemUserPropertyNValue", "taltadex.OutlookCode.cRedemption", "", "")) { return ""; }

            try
            {
                Object recordSetClickEntry = null;
                if (!String.IsNullOrEmpty(SQL))
                {
                    //MAPITable
                    MAPITable objMTClickEntryID = RedemptionLoader.new_MAPITable();
                    objMTClickEntryID.Item = objOLFolder.Items;

                    recordSetClickEntry = objMTClickEntryID.ExecSQL(SQL);

                    if (objMTClickEntryID != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objMTClickEntryID);
                    }
                }
                return recordSetClickEntry;
            }
            catch (System.Exception error)
            {
                cErrorHandling cError = new cErrorHandling(new StackTrace(1, true), error, false);
                return null;
            }
        }
    }
}
