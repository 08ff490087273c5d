/*
 * Resolves which calendar root folder and CB folder entry the program at the given startup path
 * should use, then builds the settings object for that root. LoadSettings first tries
 * ReadXMLNWSettings, which fills both ref arguments directly. If that fails, ReadXMLSettings
 * supplies a dictionary of entries, and a match is picked from it. Without a root folder the
 * process exits. Otherwise the current user is stored in cCommonFunctions.CurrentUser and a
 * cSettings is filled from the root's settings item. The caller's ref arguments end up holding the
 * chosen folder and root.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

using Microsoft.Office.Interop.Outlook;
using System.Runtime.InteropServices;
using taltadex;


namespace CBCommonCodes
{
    public class cLoadCommonSettings
    {
        public cSettings LoadSettings(string ApplicationStatupPath, ref Microsoft.Office.Interop.Outlook.MAPIFolder ObjTempRoot, ref cCBFolders objTempCBFolder,
                                      bool NagRegistration, bool PromptForNewCalendar, bool AddinModule, bool LoadCalendars, bool IsExampleData = false)
        {

            
            // A false result returns null before Outlook is touched; the event log name is derived
            // from the startup path.
            if (!cCommonFunctions.LogAndCheck("LoadSettings", "CBCommonCodes.cLoadCommonSettings", taltadex.cCommonFunctions.EventLogName(ApplicationStatupPath), cCommonFunctions.EventLogList)) return null;

            // Filled by ReadXMLSettings; only the first dictionary is consulted here.
            Dictionary<string, cCBFolders> objCBFolders = null;
            Dictionary<string, cCBFolders> objCBFolders2 = null;

            bool pathFound = false;
            _PostItem objSettingsItem = null;

            try
            {
                // Normalized once here, because the same form is compared against each entry's
                // NetworkPath below.
                ApplicationStatupPath = cCommonFunctions.ClearEndSlash(ApplicationStatupPath);

                string strText = CBStatic.objLang.LNGO2KNEEDED;
                string strCaption = "Calendar Browser  " + CBStatic.objLang.LNGSHUTDOWN.Replace("<APP>", "Calendar Browser");

                cCommonFunctions.GetOutlook(strText, strCaption);

                //get all settings from the xml file

                cXMLSettings objXMLSettings = new cXMLSettings();

                // A true result means the ref arguments already hold the folder and root, and the
                // dictionary search is skipped.
                if (!objXMLSettings.ReadXMLNWSettings(ApplicationStatupPath, ref objTempCBFolder, ref ObjTempRoot))
                {
                    if (objXMLSettings.ReadXMLSettings(ref objCBFolders, ref objCBFolders2))
                    {

                        //ok, it is not, then make sure we have some settings now
                        if (objCBFolders != null)
                        {
                            //make sure there are folders in the colection
                            if (objCBFolders.Count > 0)
                            {
                                //if there is only one folder, simply use it
                                if (objCBFolders.Count == 1)
                                {
                                    // With exactly one entry it is used whatever its NetworkPath,
                                    // so a single saved calendar always loads.
                                    foreach (string Key in objCBFolders.Keys)
                                    {
                                        objTempCBFolder = objCBFolders[Key];
                                        ObjTempRoot = objTempCBFolder.GetRootFOlder();


                                    }
                                }
                                else
                                {
                                    //if there are more than one folder, 
                                    foreach (string Key in objCBFolders.Keys)
                                    {
                                        objTempCBFolder = objCBFolders[Key];
                                        // Both sides go through ClearEndSlash and ToUpper, so
                                        // paths differing only in letter case still match.
                                        if (ApplicationStatupPath.ToUpper() == cCommonFunctions.ClearEndSlash(objTempCBFolder.NetworkPath).ToUpper())
                                        {
                                            pathFound = true;
                                            break;

                                        }

                                    }
                                    // With no match the entry is cleared, but ObjTempRoot keeps
                                    // whatever value the caller passed in by ref.
                                    if (!pathFound)
                                        objTempCBFolder = null;
                                    else
                                    {


                                        ObjTempRoot = objTempCBFolder.GetRootFOlder();
                                    }

                                }

                            }

                        }
                }
            }


                // Reached with a null root when neither XML source produced one, or when
                // ReadXMLSettings returned no usable entry.
                if (ObjTempRoot == null)
                {
                    Environment.Exit(0);
                    return null;

                }


                cOutlookCode objCode = new cOutlookCode();


                //this method will not work if you open the calendar browser from another computer that has outlook | get the current user from opened mailbox

                if (!IsExampleData)
                {
                    // In normal mode the user name comes from the open mailbox. Example data
                    // stores an empty name, which later booking readers replace with their own
                    // fallback.
                    cRedemption objRed = new cRedemption();
                    cCommonFunctions.CurrentUser = objRed.GetCurrectUserName();
                }
                else
                {
                    cCommonFunctions.CurrentUser = "";
                }

                cSettings objCommon = new cSettings();
                objCommon.strAppPath = ApplicationStatupPath;
                // Root and folder info are set before the settings item is fetched and read, since
                // both calls work from that root.
                objCommon.SetRootFolder(ObjTempRoot);
                objCommon.objCBFolderInfo = objTempCBFolder;
                objSettingsItem = objCommon.GetSettingsItem();
                objCommon.GetSettings(NagRegistration, PromptForNewCalendar, AddinModule);

                // The same settings item feeds GetCalendars, so it is fetched even when calendars
                // are not loaded.
                if (LoadCalendars)
                {
                    objCommon.GetCalendars(objSettingsItem, AddinModule);
                }

                // Released on every successful path. It is set to null right after, so the catch
                // cannot release it a second time.
                Marshal.ReleaseComObject(objSettingsItem);
                objSettingsItem = null;
                GC.Collect();

                return objCommon;
            }
            catch (System.Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex);
                if (objSettingsItem != null)
                    Marshal.ReleaseComObject(objSettingsItem);
                // Callers see null on any failure, the same result as a failed LogAndCheck.
                return null;
                
            }
        }
    }
}
