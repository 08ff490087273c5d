/*
 * Creates, removes and renames calendars in Outlook through Interop, each run driven by a UTF-16
 * XML file whose path is passed in. Each public method first passes the
 * cCommonFunctions.LogAndCheck gate, then reads the file and pulls values from it with cXMLHelper.
 * It branches on the calendar type (public folder, mailbox calendar, existing calendar), taken
 * from the XML when creating and from objCommonSettings.Calendars when removing or renaming.
 * Mailbox calendars are kept as a newline-separated name list in the settings item's "Folders"
 * long property, so each operation edits that list. Results go out through CBStatic: a result
 * status, objNewResource, and a settings-reload callback keyed by the root folder's EntryID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Office.Interop.Outlook;
using taltadex;
using System.Windows.Forms;
using System.Xml;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;


namespace CBCommonCodes
{
    public class cCalendarProcessor
    {
        /// <summary>
        /// Supplies the root folder, the settings post item and the Calendars dictionary of
        /// registered resources, keyed by calendar name; every method reads its state through this
        /// one object.
        /// </summary>
        cSettings objCommonSettings;

        public cCalendarProcessor(cSettings _objCommonSettings)
        {
            // The settings object is stored by reference, so changes other code makes to Calendars
            // are seen by later calls.
            objCommonSettings = _objCommonSettings;
        }

        #region create calendar
        /// <summary>
        /// Create a new calendar from a xml file
        /// </summary>
        /// <param name="strArg">Path to xml file</param>
        public void CreateCalendar(string strArg)
        {
            // When the gate returns false the method exits at once, without setting a result
            // status or showing a message.
            if (cCommonFunctions.LogAndCheck("CreateCalendar", "CBOHLoader.cCalendarProcessor", "", "") == false)
            {
                return;
            }
            try
            {
                string strSubject;
                string strArgFIle;
                MAPIFolder folder=null;
                XmlDocument doc = new XmlDocument();
                cCBOutlookCode progCode = new cCBOutlookCode();
                // Defaults to PublicFolder, so if anything throws before the type is read from the
                // XML, the finally block below shows the public-folder permission message.
                CBStatic.cbCalendarType cbCalendarType = CBStatic.cbCalendarType.PublicFolder;
                cOutlookFolder objOutlookFolder = new cOutlookFolder();
                cXMLHelper objxml = new cXMLHelper();
                MAPIFolder outlookcreatedFolder = null;
                _PostItem result = null;
                string strNewCalendarName;
                // Set once a specific message has explained the failure, so the finally block
                // neither shows a second permission message nor adds the folder to the navigation
                // pane.
                bool blnStop = false;
                strArgFIle = strArg;

                // Encoding.Unicode reads the file as UTF-16; a file in another encoding yields
                // text that LoadXml rejects, and that exception lands in the outer catch, which
                // sets no result status.
                strSubject = File.ReadAllText(strArgFIle, System.Text.Encoding.Unicode);

                cOutlookCode objOLCom = new cOutlookCode();
                doc.LoadXml(strSubject);
                
                // doc is always a new XmlDocument at this point, so this test passes; a malformed
                // file fails at LoadXml above instead.
                if (doc != null)
                {
                    try
                    {
                        folder = objCommonSettings.GetRootFolder();
                        // The integer node is cast straight to the enum; a value that matches none
                        // of the three handled types runs no branch and leaves
                        // outlookcreatedFolder null, so the finally block reports rsError with no
                        // type-specific message.
                        cbCalendarType = (CBStatic.cbCalendarType)objxml.getIntegerNodeValue("CalendarType", doc);
                        strSubject = objxml.getStringNodeValue("Name", doc);
                        // The Name value carries three placeholder tokens, which are turned into
                        // '<', '>' and '&' before the name is used as a dictionary key and folder
                        // name.
                        strNewCalendarName = strSubject.Replace("gJgYmNzZ", "<").Replace("NHmSpQ5c", ">").Replace("JLPejjky", "&");
                            // With an empty name nothing is created and blnStop stays false, so
                            // the finally block sees a null folder and shows the permission
                            // message for the chosen type.
                            if (strNewCalendarName != "")
                            {
                                // Names already registered in Calendars are refused in the else
                                // branch below, before Outlook is touched.
                                if (objCommonSettings.Calendars.ContainsKey(strNewCalendarName) == false)
                                {
                                    if (cbCalendarType == CBStatic.cbCalendarType.PublicFolder)
                                    {
                                        try
                                        {
                                            // Folders[name] throws when no subfolder of that name
                                            // exists; the empty catch turns that into null, which
                                            // here means the name is free.
                                            outlookcreatedFolder = objCommonSettings.GetRootFolder().Folders[strNewCalendarName];
                                        }
                                        catch { }

                                        if (outlookcreatedFolder != null)
                                        {
                                            blnStop = true;
                                            cCommonFunctions.ShowMessageBox(CBStatic.objLang.LNGCALENDAREXIST.Replace("[CALENDARNAME]", strNewCalendarName), MessageBoxButtons.OK);

                                        }
                                        else
                                        {
                                            // Adds a calendar-type subfolder under the root
                                            // folder; if Add throws, the inner catch logs it and
                                            // the finally block, seeing a null folder, shows the
                                            // public-folder permission message.
                                            outlookcreatedFolder = folder.Folders.Add(strNewCalendarName, Microsoft.Office.Interop.Outlook.OlDefaultFolders.olFolderCalendar);
                                            cRedemption objRedemption = new cRedemption();
                                            objRedemption.AddtoPublicFolderFavorite(outlookcreatedFolder);

                                            //add to calendar collection
                                            cResourceDescription objCBResource = new cResourceDescription(folder);
                                            objCBResource.ResourceName = strNewCalendarName;
                                            objCBResource.cbCalendarType = CBStatic.cbCalendarType.PublicFolder;
                                            objCBResource.SaveResourceDesc("", "0", "0", 0, false, folder);

                                            outlookcreatedFolder.WebViewURL = "";
                                            outlookcreatedFolder.WebViewOn = false;
                                            // Publishes the new resource through a static field so
                                            // code outside this class can pick it up after the
                                            // call.
                                            CBStatic.objNewResource = objCBResource;
 
                                        }
                                    }
                                    else if (cbCalendarType == CBStatic.cbCalendarType.MailBoxCalendar)
                                    {
                                        // If there is no settings item, nothing in this branch
                                        // runs and outlookcreatedFolder stays null, which leads to
                                        // the mailbox permission message in the finally block.
                                        result = objCommonSettings.GetSettingsItem();
                                        
                                        if (result != null)
                                        {
                                            cResourceDescription objCBResource = new cResourceDescription(objCommonSettings.GetRootFolder());
                                            objCBResource.ResourceName = strNewCalendarName;
                                            objCBResource.cbCalendarType = CBStatic.cbCalendarType.MailBoxCalendar;
                                            // Resolves the Outlook folder for the new resource; a
                                            // null result skips registration and leads to the
                                            // mailbox permission message.
                                            outlookcreatedFolder = objCBResource.GetOutlookFolder(false);
                                            if (outlookcreatedFolder != null)
                                            {
                                                // Compares by EntryID, so a folder already
                                                // registered under a different name is still caught.
                                                if (IsCalendarAlreadyExists( outlookcreatedFolder) == true)
                                                {
                                                    blnStop = true;
                                                    cCommonFunctions.ShowMessageBox(CBStatic.objLang.LNGCALENDAREXIST.Replace("[CALENDARNAME]", strNewCalendarName), MessageBoxButtons.OK);
                                                }
                                                else
                                                {
                                                    objCBResource.SaveResourceDesc("", "0", "0", 0, false, objCommonSettings.GetRootFolder());
                                                    // strArg is reused to hold the current "Folders"
                                                    // value; the file path is no longer needed.
                                                    strArg = objOLCom.GetOLLongProperty(result, "Folders");
                                                    string strFolderNames = "";
                                                    // Example: a current value of "Room A" and a new
                                                    // name "Room B" give "Room A", a newline, then "Room
                                                    // B"; an empty value gives just "Room B", with no
                                                    // leading blank line.
                                                    if (!string.IsNullOrEmpty(strArg))
                                                    {
                                                        strFolderNames = strArg + Environment.NewLine + strNewCalendarName;
                                                    }
                                                    else
                                                    {
                                                        strFolderNames = strNewCalendarName;
                                                    }

                                                    objOLCom.SetOLLongProperty(result, "Folders", strFolderNames);


                                                    // Saving the settings item is what keeps the updated
                                                    // "Folders" list.
                                                    result.Save();
                                                    CBStatic.objNewResource = objCBResource;
                                                }
                                            }

                                            // The settings item is released whether or not the
                                            // folder resolved; it is not used again in this
                                            // method.
                                            Marshal.ReleaseComObject(result);
                                        }

                                    }
                                    else if (cbCalendarType== CBStatic.cbCalendarType.ExistingCalendar)
                                    {
                                        // For an existing calendar the Name node is read as an
                                        // Outlook folder path rather than a new folder name.
                                        outlookcreatedFolder = objOLCom.getFolderFromOutlookPath(strNewCalendarName);
                                        if (outlookcreatedFolder != null)
                                        {
                                            if (IsCalendarAlreadyExists(outlookcreatedFolder) == true)
                                            {
                                                blnStop = true;
                                                cCommonFunctions.ShowMessageBox(CBStatic.objLang.LNGCALENDAREXIST.Replace("[CALENDARNAME]", outlookcreatedFolder.Name), MessageBoxButtons.OK);
                                            }
                                            else
                                            {
                                                // The folder's own display name becomes the
                                                // ResourceName below, so it is that name, not the
                                                // path, that is checked against Calendars.
                                                if (objCommonSettings.Calendars.ContainsKey(outlookcreatedFolder.Name))
                                                {
                                                    cCommonFunctions.ShowMessageBox(CBStatic.objLang.LNGCALENDARNAMEEXISTS.Replace("[CALENDARNAME]", outlookcreatedFolder.Name), MessageBoxButtons.OK);
                                                    blnStop = true;
                                                }
                                                else
                                                {
                                                    // Favorite and resource setup has its own try, so a
                                                    // failure here is logged but AddParentFolderInfo
                                                    // below still runs.
                                                    try
                                                    {
                                                        cRedemption objRedemption = new cRedemption();
                                                        objRedemption.AddtoPublicFolderFavorite(outlookcreatedFolder);

                                                        //add to calendar collection
                                                        cResourceDescription objCBResource = new cResourceDescription(folder);
                                                        objCBResource.ResourceName = outlookcreatedFolder.Name;
                                                        objCBResource.cbCalendarType = CBStatic.cbCalendarType.ExistingCalendar;
                                                        CBStatic.objNewResource = objCBResource;
                                                    }
                                                    catch (System.Exception ex)
                                                    {
                                                        cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
                                                    }
                                                    objOutlookFolder.AddParentFolderInfo(outlookcreatedFolder, objCommonSettings.GetRootFolder());
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    // A name clash also sets rsError at once; the finally block
                                    // then sets the same status again.
                                    cCommonFunctions.ShowMessageBox(CBStatic.objLang.LNGCALENDARNAMEEXISTS.Replace("[CALENDARNAME]", strNewCalendarName), MessageBoxButtons.OK);
                                    blnStop = true;
                                    CBStatic.SetResultStatus(CBStatic.ResultState.rsError);
                                }
                            }

                    }
                    catch (System.Exception ex)
                    {
                        cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
                    }
                    finally
                    {
                        // Runs after a normal finish and after a caught exception alike. When no
                        // message has been shown yet, a null folder means creation did not happen
                        // and is reported as a permission problem; otherwise the folder is added
                        // to the navigation group named after the root folder and the reload
                        // callback is written.
                        if (!blnStop)
                        {
                            if (outlookcreatedFolder == null)
                            {
                                if (cbCalendarType == CBStatic.cbCalendarType.PublicFolder)
                                {
                                    cCommonFunctions.ShowMessageBox(CBStatic.objLang.LNGPERMISSIONPUBLICFOLDER, MessageBoxButtons.OK);
                                }
                                if (cbCalendarType == CBStatic.cbCalendarType.MailBoxCalendar)
                                {
                                    cCommonFunctions.ShowMessageBox(CBStatic.objLang.LNGPERMISSIONMAILBOXCALENDAR, MessageBoxButtons.OK);
                                }
                                CBStatic.SetResultStatus(CBStatic.ResultState.rsError);
                            }
                            else
                            {
                                progCode.AddNewCalendarinNavigationGroup(outlookcreatedFolder, objCommonSettings.GetRootFolder().Name);
                                CBStatic.WriteSettingCallBack(folder.EntryID, "CBSettingReload.txt");
                            }
                        }
                        // The folder reference is released only after the navigation-group step
                        // above has used it.
                        if (outlookcreatedFolder != null)
                        {
                            Marshal.ReleaseComObject(outlookcreatedFolder);
                        }

                        // Sets the final status from both flags: blnStop true gives rsError, a
                        // created folder with blnStop false gives rsOk. The released reference is
                        // still non-null, so a created folder counts as success here.
                        CBStatic.SetResultStatus((blnStop || outlookcreatedFolder == null) ? CBStatic.ResultState.rsError : CBStatic.ResultState.rsOk);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Catches failures from reading or parsing the file; no result status is set on
                // this path.
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        private bool IsCalendarAlreadyExists(MAPIFolder NewCalendar)
        {
            // When the gate fails, the method reports that the calendar does not exist.
            if (cCommonFunctions.LogAndCheck("IsCalendarAlreadyExists", "CBOHLoader.cCalendarProcessor", "", "") == false)
            {
                return false;
            }
            bool blnRetValue=false;
            try
            {

                // Linear scan over every registered calendar; it stops at the first match.
                foreach (KeyValuePair<string, cResourceDescription> item in objCommonSettings.Calendars)
                {
                    // Entries whose folder cannot be resolved are skipped. GetOutlookFolder(true)
                    // is called a second time for the comparison, and the folders it returns are
                    // not released here.
                    if (item.Value.GetOutlookFolder(true) != null)
                    {
                            if (item.Value.GetOutlookFolder(true).EntryID==NewCalendar.EntryID)
                            {
                                blnRetValue= true;
                                break;
                            }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // An exception ends the scan, and the method returns whatever was found before it,
                // which is false unless a match had already set the flag.
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
          

            return blnRetValue;
        }

        #endregion

        #region remove calendar
        /// <summary>
        /// Renmove a calendar from a xml file
        /// </summary>
        /// <param name="strArg">Path to xml file</param>

        public void RemoveCalendar(string strArg)
        {
            // When the gate fails the method returns without touching Outlook or the result
            // status.
            if (cCommonFunctions.LogAndCheck("RemoveCalendar", "CBOHLoader.cCalendarProcessor", "", "") == false)
            {
                return;
            }
            try
            {
                string strSubject;
                string strArgFIle;
                string strCalendarName;
                strArgFIle = strArg;
                cResourceDescription objCBResource;
                MAPIFolder folderTemp = null;
                XmlDocument doc = new XmlDocument();
                cXMLHelper objxml = new cXMLHelper();
                _PostItem result = null;
                _PostItem resultSettings = null;
                MAPIFolder removedFolder = null;


                // The file is read as UTF-16, as in CreateCalendar; a read or parse failure goes
                // to the outer catch without a status.
                strSubject = File.ReadAllText(strArgFIle, System.Text.Encoding.Unicode);

                doc.LoadXml(strSubject);

                if (doc != null)
                {
                    try
                    {
                        //check parent folder
                        strCalendarName = objxml.getStringNodeValue("Name", doc);
                        folderTemp = objCommonSettings.GetRootFolder();
                        if (folderTemp != null)
                        {
                            // The root folder's item stored under the calendar's name is removed
                            // first, before the type-specific cleanup.
                            result = folderTemp.Items[strCalendarName];
                            if (result != null)
                            {
                                result.Delete();
                            }
                        }

                        // With an empty name the type-specific cleanup is skipped, and the method
                        // still ends with rsOk unless an earlier step threw.
                        if (strCalendarName != "")
                        {
                            // The dictionary indexer throws when the name is not registered; the
                            // catch below then sets rsError and returns.
                            objCBResource = objCommonSettings.Calendars[strCalendarName];
                            if (objCBResource.cbCalendarType == CBStatic.cbCalendarType.PublicFolder)
                            {
                                // For a public-folder calendar the subfolder of the same name
                                // under the root folder is deleted.
                                removedFolder = folderTemp.Folders[strCalendarName];
                                if (removedFolder != null)
                                {
                                    removedFolder.Delete();
                                }
                                // Cleared so the finally block does not release the deleted folder
                                // again.
                                removedFolder = null;
                            }
                            else if (objCBResource.cbCalendarType == CBStatic.cbCalendarType.MailBoxCalendar)
                            {
                                resultSettings = objCommonSettings.GetSettingsItem();
                                if (resultSettings != null)
                                {
                                    string OLFolders;
                                    cOutlookCode objOLCom = new cOutlookCode();
                                    OLFolders = objOLCom.GetOLLongProperty(resultSettings, "Folders");

                                    // Drops every line that exactly equals the name. Example:
                                    // "Room A", "Room B", "Room C" on separate lines with name
                                    // "Room B" become "Room A" and "Room C" on separate lines.
                                    OLFolders = string.Join(Environment.NewLine, OLFolders.Split(new[] { Environment.NewLine }, StringSplitOptions.None).Where(s => s != strCalendarName).ToArray());

                                    objOLCom.SetOLLongProperty(resultSettings, "Folders", OLFolders);
                                    resultSettings.Save();
                                    // The item is both saved and closed with olSave before it is
                                    // released.
                                    resultSettings.Close(OlInspectorClose.olSave);
                                    Marshal.ReleaseComObject(resultSettings);
                                    // Cleared so the finally block does not release the settings
                                    // item a second time.
                                    resultSettings = null;

                                    //Remove folder from the navigation page
                                    RemoveFolderFromNevigationPane(objCBResource.GetOutlookFolder(false).EntryID, objCommonSettings.GetRootFolder().Name);
                                }

                            }
                            else if (objCBResource.cbCalendarType == CBStatic.cbCalendarType.ExistingCalendar)
                            {
                                //Remove folder from the navigation page
                                RemoveFolderFromNevigationPane(objCBResource.GetOutlookFolder(false).EntryID, objCommonSettings.GetRootFolder().Name);
                            }
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // After a failure the status is rsError; the finally block still runs
                        // before the return, so the reload callback is written on this path too.
                        cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
                        CBStatic.SetResultStatus(CBStatic.ResultState.rsError);
                        return;
                    }
                    finally
                    {
                        // Writes the reload callback keyed by the root folder's EntryID, then
                        // releases each COM object that is still held.
                        if (folderTemp != null)
                        {
                            CBStatic.WriteSettingCallBack(folderTemp.EntryID, "CBSettingReload.txt");
                            Marshal.ReleaseComObject(folderTemp);
                        }
                        if (result != null)
                        {
                            Marshal.ReleaseComObject(result);
                        }
                        if (resultSettings != null)
                        {
                            Marshal.ReleaseComObject(resultSettings);
                        }
                        if (removedFolder != null)
                        {
                            Marshal.ReleaseComObject(removedFolder);
                        }
                    }

                }
                // Reached only when the inner try finished without an exception.
                CBStatic.SetResultStatus(CBStatic.ResultState.rsOk);
            }
            catch (System.Exception ex)
            {
                // Catches file and XML failures; no result status is set on this path.
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        #endregion

        #region Rename calendar
        /// <summary>
        /// Rename a calendar from a xml file
        /// </summary>
        /// <param name="strArg">Path to xml file</param>

        public void RenameCalendar(string strArg)
        {
            // When the gate fails the method returns without reading the file or setting a status.
            if (cCommonFunctions.LogAndCheck("RenameCalendar", "CBOHLoader.cCalendarProcessor", "", "") == false)
            {
                return;
            }
            string strSubject = "";
            string strArgFIle="";
            strArgFIle = strArg;
            cResourceDescription oCBResource;
            XmlDocument doc = new XmlDocument();
            cXMLHelper objxml = new cXMLHelper();
            MAPIFolder folder = null;
            MAPIFolder mapifolder = null;
            _PostItem result = null;

            try
            {

                // A read or parse failure goes to the outer catch, which logs it and sets no
                // status.
                strSubject = File.ReadAllText(strArgFIle, System.Text.Encoding.Unicode);
                doc.LoadXml(strSubject);

                if (doc != null)
                {
                    try
                    {
                        string strNewName = "";
                        string strOldName = "";

                        folder = objCommonSettings.GetRootFolder();
                        strNewName = objxml.getStringNodeValue("NewName", doc);
                        strOldName = objxml.getStringNodeValue("OldName", doc);

                        // The old name must be registered; otherwise the indexer throws and the
                        // catch below sets rsError.
                        oCBResource = objCommonSettings.Calendars[strOldName];

                        // The root folder's item under the old name gets the new subject. This has
                        // its own try, so a missing item does not stop the folder rename below.
                        try
                        {
                            PostItem itemCalendar = folder.Items[strOldName];
                            if (itemCalendar != null)
                            {
                                itemCalendar.Subject = strNewName;
                                itemCalendar.Save();
                                Marshal.ReleaseComObject(itemCalendar);
                            }
                        }
                        catch { }

                        if (oCBResource.cbCalendarType == CBStatic.cbCalendarType.PublicFolder)
                        {
                            mapifolder = folder.Folders[strOldName];

                            if (mapifolder != null)
                            {
                                // Renames the Outlook folder itself, then removes and re-adds it
                                // in the navigation pane; errors in the pane steps are swallowed
                                // so the rename stands.
                                mapifolder.Name = strNewName;
                                try
                                {
                                    //Remove folder from the navigation page
                                    RemoveFolderFromNevigationPane(mapifolder.EntryID, folder.Name);
                                    //create folder in navigation pane
                                    cCBOutlookCode objOutlookCBCode=new cCBOutlookCode();
                                    objOutlookCBCode.AddNewCalendarinNavigationGroup(mapifolder, folder.Name);
                                }
                                catch { }
                            }
                        }
                        // Cleared after the public-folder branch, so the finally block's release
                        // check finds null here.
                        mapifolder = null;
                        if (oCBResource.cbCalendarType == CBStatic.cbCalendarType.MailBoxCalendar)
                        {
                            result = objCommonSettings.GetSettingsItem();
                            if (result != null)
                            {
                                string FoldersProperty="";
                                cOutlookCode objOLCom = new cOutlookCode();
                                // Replaces exact matches of the old name in the list. Example:
                                // "Room A" and "Room B" on separate lines, renamed from "Room B"
                                // to "Room C", become "Room A" and "Room C" on separate lines.
                                FoldersProperty = string.Join(Environment.NewLine, objOLCom.GetOLLongProperty(result, "Folders").Split(new[] { Environment.NewLine }, StringSplitOptions.None).Select(s => s == strOldName ? strNewName : s).ToArray());
                                objOLCom.SetOLLongProperty(result, "Folders", FoldersProperty);
                                // Closing with olSave is what keeps the updated "Folders" property
                                // on the settings item.
                                result.Close(OlInspectorClose.olSave);
                                // Cleared so the finally block does not release the settings item.
                                result = null;
                            }
                        }
                        else if (oCBResource.cbCalendarType == CBStatic.cbCalendarType.ExistingCalendar)
                        {
                        }
                    }
                    catch (System.Exception ex)
                    {
                        // The status is rsError and the finally block still runs, so the reload
                        // callback is written before the return.
                        cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
                        CBStatic.SetResultStatus(CBStatic.ResultState.rsError);
                        return;
                    }
                    finally
                    {
                        // Written on both the success and the failure path, keyed by the root
                        // folder's EntryID.
                        CBStatic.WriteSettingCallBack(folder.EntryID, "CBSettingReload.txt");
                        if (folder != null)
                        {
                            Marshal.ReleaseComObject(folder);
                        }
                        if (mapifolder != null)
                        {
                            Marshal.ReleaseComObject(mapifolder);
                        }
                        if (result != null)
                        {
                            Marshal.ReleaseComObject(result);
                        }
                    }
                }
                // Reached only when the inner try finished without an exception.
                CBStatic.SetResultStatus(CBStatic.ResultState.rsOk);
            }
            catch (System.Exception ex)
            {
                // Catches file and XML failures; no result status is set on this path.
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Remove forder reference from navigation pane
        /// </summary>
        private string RemoveFolderFromNevigationPane(string EntryID, string CBGroupName)
        {
            // Every return path of this method yields an empty string, and the callers in this
            // class ignore the value. When the gate fails it returns at once.
            if (cCommonFunctions.LogAndCheck("getRemovedFolderNameFromNavigationGroup", "CBOHLoader.cCalendarProcessor", "", "") == false)
            {
                return "";
            }
            NavigationPane objNavigationPane = null;
            CalendarModule objCalendarMod = null;
            NavigationGroup objNavigationGroup = null;
            MAPIFolder objRemoveFolder = null;
            NavigationGroups objNavigationGroups = null;
            NavigationGroup objNavigationGroupFolders = null;
            bool blnTempBool;

            string strNavigationFolderToRemove = "";

            try
            {
                blnTempBool = false;

                // The active Explorer is needed only to get its NavigationPane, so it is released
                // straight after.
                Explorer objCurrentExplorer = cCommonFunctions.OutlookApp.ActiveExplorer();
                objNavigationPane = objCurrentExplorer.NavigationPane;

                Marshal.ReleaseComObject(objCurrentExplorer);

                if (objNavigationPane == null)
                {
                    return "";
                }

                // Asks the pane for its calendar module; the navigation groups searched below
                // belong to it.
                objCalendarMod = (CalendarModule)objNavigationPane.Modules.GetNavigationModule(OlNavigationModuleType.olModuleCalendar);

                objNavigationGroups = objCalendarMod.NavigationGroups;

                // Outlook collections are 1-based, so the loop runs from 1 up to and including
                // Count.
                for (int intIndex = 1; intIndex <= objCalendarMod.NavigationGroups.Count; intIndex++)
                {

                    objNavigationGroup = (NavigationGroup)objCalendarMod.NavigationGroups[intIndex];
                    // Case-insensitive match through ToLower: a group named "Calendars" matches a
                    // CBGroupName of "CALENDARS".
                    if (objNavigationGroup.Name.ToLower() == CBGroupName.ToLower())
                    {
                        blnTempBool = true;
                        break;
                    }
                }

                // With no match, objNavigationGroup still holds the last group examined; it is
                // released with the others before returning.
                if (blnTempBool == false)
                {
                    ReleaseComObjects(objNavigationPane, objCalendarMod, objNavigationGroup, objRemoveFolder, objNavigationGroups);
                    return "";
                }

                if (objNavigationGroup == null)
                {
                    return "";
                }

                // Index 1 is the first group in the calendar module, the target for the folder
                // found below.
                objNavigationGroupFolders= objCalendarMod.NavigationGroups[1];

                if (objNavigationGroupFolders != null)
                {
                    // Scans the matched group for a folder with the given EntryID; the match is
                    // passed to the first group's NavigationFolders.Add, and the scan stops at the
                    // first match.
                    foreach (NavigationFolder oNavigationFolder in objNavigationGroup.NavigationFolders)
                    {
                        if (oNavigationFolder.Folder.EntryID == EntryID)
                        {
                            objNavigationGroupFolders.NavigationFolders.Add(oNavigationFolder.Folder);
                            break;
                        }
                    }
                }

                //Release objects

                if (objNavigationPane != null)
                {
                    // Releases each object acquired above. objRemoveFolder is never assigned in
                    // this method, so its check always finds null.
                    Marshal.ReleaseComObject(objNavigationPane);
                }
                if (objCalendarMod != null)
                {
                    Marshal.ReleaseComObject(objCalendarMod);
                }

                if (objNavigationGroup != null)
                {
                    Marshal.ReleaseComObject(objNavigationGroup);
                }
                if (objRemoveFolder != null)
                {
                    Marshal.ReleaseComObject(objRemoveFolder);
                }
                if (objNavigationGroups != null)
                {
                    Marshal.ReleaseComObject(objNavigationGroups);
                }

                return strNavigationFolderToRemove;

            }
            catch (System.Exception ex)
            {
                // On any exception the error is logged, the objects acquired so far are released,
                // and an empty string is returned.
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), ex, false);
                ReleaseComObjects(objNavigationPane, objCalendarMod, objNavigationGroup, objRemoveFolder, objNavigationGroups);

                return "";
            }

        }

        private static void ReleaseComObjects(params object[] comObjects)
        {
            // Releases each non-null argument once; null arguments are skipped, so callers can
            // pass locals that were never assigned.
            foreach (object comObject in comObjects)
            {
                if (comObject != null)
                {
                    Marshal.ReleaseComObject(comObject);
                }
            }
        }

        #endregion
    }

}
