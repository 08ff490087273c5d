/*
 * Decides whether an Outlook calendar folder belongs to one of the configured booking groups,
 * works out the name of the calendar currently shown, and sends supply emails for an appointment's
 * order rows. IsCBFolder walks the per-group settings dictionary. It matches the folder either
 * against shared direct-booking resources by store or entry ID, with the comparison chosen by
 * Outlook version, or by folder name through Redemption. Shared calendar names come from the
 * active explorer's caption first. Failing that, they come from the display name of the matching
 * folder in the calendar navigation group named after the group's root folder. SendSupplyEmails
 * takes the resource name from the active explorer's current folder, gathers matched order rows
 * into one email per supplier address, and marks the appointment once mail has gone out. Many COM
 * objects obtained along the way are released explicitly with Marshal.ReleaseComObject.
 */
using MAPIFolder = Microsoft.Office.Interop.Outlook.MAPIFolder;
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;
using System.Windows.Forms;
using taltadex;
using CBCommonCodes;
using static CBCommonCodes.CBStatic;
using System.Net.Mail;
using Redemption;

namespace CBClientTool
{
    /// <summary>
    /// Has no fields, so each method works only on its arguments and on shared state reached
    /// through cCommonFunctions.
    /// </summary>
    class cCB2010
    {
        /// <summary>
        /// Returns true when objFolder matches a calendar of any group in dicCBRootFolders. On
        /// success getobjPerCBSettings holds the group where the match was found. When no group
        /// matches, it is set to null.
        /// </summary>
        public bool IsCBFolder(Microsoft.Office.Interop.Outlook.MAPIFolder objFolder, bool blnCheckNavigationGroupFolders, bool blnDirectBookingFolder, ref cPerCBGroupSettings getobjPerCBSettings, Dictionary<string, cPerCBGroupSettings> dicCBRootFolders)
        {
            // When the logging check fails, the method reports no match and leaves
            // getobjPerCBSettings as the caller passed it.
            if (!cCommonFunctions.LogAndCheck("IsCBFolder", "CBClientTool.cCB2010", ""))
                return false;

            try
            {
                MAPIFolder outlookCalendar = null;
                MAPIFolder tempOutlookFolder = null;
                cSettings objCurrSettings = null;
                bool blnRetVal = false;
                taltadex.cRedemption objRedemption = new taltadex.cRedemption();

                // A null or empty group dictionary, or a null folder, gives false without
                // assigning getobjPerCBSettings.
                if (dicCBRootFolders == null)
                {
                    return false;
                }

                if (dicCBRootFolders.Count == 0)
                {
                    return false;
                }
                if(objFolder == null)
                {
                    return false;
                }

                foreach (string key in dicCBRootFolders.Keys)
                {
                    // The ref parameter is overwritten on every pass, so at a match it already
                    // holds the group being inspected and needs no extra assignment.
                    getobjPerCBSettings = dicCBRootFolders[key];
                    objCurrSettings = getobjPerCBSettings.objCurrCommonSettings;
                    if (getobjPerCBSettings.objRootFolder != null)
                    {
                        // Direct-booking folders are checked only against the group's
                        // SHARED_DIRECT_BOOKING resources. Other folders are looked up by their
                        // Redemption folder name instead.
                        if (blnDirectBookingFolder)
                        {
                            foreach (string key2 in objCurrSettings.Calendars.Keys)
                            {
                                cResourceDescription objCurrRes = objCurrSettings.Calendars[key2];
                                // A resource matches first by name, when its ResourceName equals
                                // the shared calendar name taken from the explorer caption or
                                // navigation group. It then matches by the IDs below.
                                if (objCurrRes.cbCalendarType == CBStatic.cbCalendarType.SHARED_DIRECT_BOOKING)
                                {
                                    //==================== this is a Shared_direct_boking folder
                                    if (objCurrRes.ResourceName == this.GetSharedCalendarName(getobjPerCBSettings, objFolder))
                                    {
                                        blnRetVal = true;
                                        // goto jumps out of both the resource loop and the group
                                        // loop at once, where a break would only leave the inner
                                        // loop.
                                        goto LOOPEND;
                                    }

                                    // A resource with no stored StoreID has its Outlook folder
                                    // opened so that its live IDs can be compared. Otherwise the
                                    // IDs kept in the resource description are used directly.
                                    if (string.IsNullOrEmpty(objCurrRes.StoreID))
                                    {
                                        outlookCalendar = objCurrRes.GetOutlookFolder(false);
                                        if (outlookCalendar != null)
                                        {
                                            // Outside Outlook 2010 the match is StoreID equality
                                            // or containment. For example, a calendar StoreID
                                            // "XYZ123" contains a folder StoreID "123". Under 2010
                                            // the test is EntryID equality or the same StoreID
                                            // containment.
                                            if (cCommonFunctions.ObjOutlookVersion != taltadex.cCommonFunctions.OutlookVersion.Outlook2010)
                                            {
                                                // 1 compare mailbox ssuffix
                                                if (outlookCalendar.StoreID == objFolder.StoreID || outlookCalendar.StoreID.Contains(objFolder.StoreID))
                                                {
                                                    blnRetVal = true;
                                                    goto LOOPEND;
                                                }
                                            }
                                            else
                                            {
                                                // 3 compare EntryID 
                                                if (outlookCalendar.EntryID == objFolder.EntryID || outlookCalendar.StoreID.Contains(objFolder.StoreID))
                                                {
                                                    blnRetVal = true;
                                                    goto LOOPEND;
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // 4 compare storeID
                                        if (cCommonFunctions.ObjOutlookVersion != taltadex.cCommonFunctions.OutlookVersion.Outlook2010)
                                        {
                                            // Same version split as above, but applied to the
                                            // StoreID and EntryId saved in the resource settings
                                            // rather than to an opened folder.
                                            if (objCurrRes.StoreID == objFolder.StoreID || objCurrRes.StoreID.Contains(objFolder.StoreID))
                                            {
                                                blnRetVal = true;
                                                goto LOOPEND;
                                            }
                                        }
                                        else
                                        {
                                            if (objCurrRes.EntryId == objFolder.EntryID || objCurrRes.StoreID.Contains(objFolder.StoreID))
                                            {
                                                blnRetVal = true;
                                                goto LOOPEND;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Here the folder's Redemption name is the key into the group's
                            // Calendars. A name with no entry moves on to the next group without
                            // opening any folder.
                            RDOFolder objRDOfolder = objRedemption.GetRDOFolder(objFolder);
                            if (objRDOfolder != null)
                            {
                                if (objCurrSettings.Calendars.ContainsKey(objRDOfolder.Name))
                                {
                                    cResourceDescription objCurrRes = objCurrSettings.Calendars[objRDOfolder.Name];
                                    // Releases the folders from the previous group's pass before
                                    // they are replaced, so only the current pair is held.
                                    if (outlookCalendar != null)
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(outlookCalendar);
                                    if (tempOutlookFolder != null)
                                    {
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(tempOutlookFolder);
                                        tempOutlookFolder = null;
                                    }
                                    outlookCalendar = objCurrRes.GetOutlookFolder(false);
                                    if (outlookCalendar != null)
                                    {
                                        // The copy returned by getFavoriteCopy supplies a second
                                        // EntryID. A match on either the resource folder or that
                                        // copy counts.
                                        tempOutlookFolder = objRedemption.getFavoriteCopy(outlookCalendar, true);
                                        if (outlookCalendar.EntryID == objFolder.EntryID || tempOutlookFolder.EntryID == objFolder.EntryID)
                                        {
                                            blnRetVal = true;
                                            System.Runtime.InteropServices.Marshal.ReleaseComObject(objRDOfolder);
                                            // The release happens before break because the release
                                            // below is skipped on this path. The break leaves the
                                            // group loop.
                                            break;
                                        }
                                    }
                                }
                                // Releases the Redemption folder on every non-matching path before
                                // the next group is tried.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objRDOfolder);

                            }
                        }
                    }
                }
            LOOPEND:
                if (!blnRetVal)
                {
                    // Clearing the ref parameter stops a caller from mistaking the last group
                    // visited for a match.
                    getobjPerCBSettings = null;
                }
                // The folders still held from the last pass are released here, whichever way the
                // loops ended.
                if (outlookCalendar != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(outlookCalendar);
                }
                if (tempOutlookFolder != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(tempOutlookFolder);
                }
                return blnRetVal;

            }
            catch (System.Exception e)
            {
                // Exceptions are logged through cErrorHandling and reported as no match.
                // getobjPerCBSettings may then still hold the group that was being inspected.
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), e, false);
                return false;
            }
        }

        /// <summary>
        /// Finds the calendar module's navigation group whose name equals GroupName, ignoring case.
        /// Inside it, finds the folder whose EntryID equals CurrentFolderEntryID and returns the
        /// trimmed text after the first hyphen of its display name. For example, "Bookings - Room
        /// A" gives "Room A". Returns "" when no group, folder or hyphen is found.
        /// </summary>
        private string getSharedFolderNameFromNevigationGroup(string GroupName, string CurrentFolderEntryID)
        {
            if (!cCommonFunctions.LogAndCheck("getSharedFolderNameFromNevigationGroup", "CBClientTool.cCB2010", ""))
                return "";
            NavigationPane navigationPane = null;
            CalendarModule objNavigationModule = null;
            NavigationGroup objNavigationGroup = null;
            NavigationFolder objNavigationFolder = null;
            MAPIFolder objCurrFolder = null;
            NavigationGroups objNavigationGroups = null;
            NavigationGroup objCurrNavigationGroup = null;

            bool blnFoundNavgroup;
            // find the navigationsgroup on central place
            string strTheFolderName = "";
            try
            {
                blnFoundNavgroup = false;
                string[] strArrSplit;
                Explorer mainExplorer = null;
                // A failing ActiveExplorer call is swallowed, leaving mainExplorer null.
                try
                {
                    mainExplorer = cCommonFunctions.OutlookApp.ActiveExplorer();
                    
                }
                catch
                {
                }
                navigationPane = mainExplorer.NavigationPane;

                if(mainExplorer  == null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(mainExplorer);
                }
                
                // Every early exit goes through CLEANUP, so held references are released and "" is
                // returned.
                if (navigationPane == null)
                    goto CLEANUP;

                try
                {
                    // The calendar module is fetched through the navigation pane. A failed lookup
                    // is swallowed and leads to CLEANUP.
                    objNavigationModule =
                        (CalendarModule)navigationPane.Modules.GetNavigationModule(
                            Microsoft.Office.Interop.Outlook.OlNavigationModuleType.olModuleCalendar);
                }
                catch
                {
                }

                if (objNavigationModule == null)
                    goto CLEANUP;

                objNavigationGroups = objNavigationModule.NavigationGroups;
                //get naviagtion group
                
                // ***************************************************
                // find the correct navigation group
                // ***************************************************
                for (int i = 1; i <= objNavigationModule.NavigationGroups.Count; i++)
                {
                    // Outlook collections are indexed from 1, hence the loop bounds. A failed
                    // fetch leaves objNavigationGroup at its previous value.
                    try
                    {
                        objNavigationGroup = objNavigationModule.NavigationGroups[i];
                    }
                    catch
                    {
                    }
                    if (objNavigationGroup != null)
                    {
                        // Both names are lower-cased so that "Bookings" and "BOOKINGS" match.
                        if (objNavigationGroup.Name.ToLower() == GroupName.ToLower())
                        {
                            blnFoundNavgroup = true;
                            break;
                        }
                    }
                }

                // Without a matching group there is nothing to search, so the result stays "".
                if (!blnFoundNavgroup)
                    goto CLEANUP;
                // ***************************************************
                // navigationsgroup found
                // ***************************************************

                if (objNavigationGroup != null)
                    objCurrNavigationGroup = objNavigationGroup;
                else
                    goto CLEANUP;

                // find the folder
                for (int i = 1; i <= objCurrNavigationGroup.NavigationFolders.Count; i++)
                {
                    try
                    {
                        // Both the navigation folder and its MAPI folder are fetched in the same
                        // try. If either fails, the previous values stay in place for the check
                        // below.
                        objNavigationFolder = objCurrNavigationGroup.NavigationFolders[i];
                        objCurrFolder = objNavigationFolder.Folder;
                    }
                    catch
                    {
                    }
                    if (objCurrFolder != null)
                    {
                        if (objCurrFolder.EntryID == CurrentFolderEntryID)
                        {
                            // Only the part between the first and second hyphen is kept. For
                            // example, "Team - Room B - Shared" gives " Room B ", which is trimmed
                            // to "Room B". A name with no hyphen leaves the result "".
                            strArrSplit = objNavigationFolder.DisplayName.Split("-".ToCharArray());
                            //Get the correct part
                            if (strArrSplit.Length > 1)
                            {
                                strTheFolderName = strArrSplit[1];
                                //check if need trim
                                strTheFolderName = strTheFolderName.Trim();
                            }
                            // The first folder with the matching EntryID ends the search, whether
                            // or not a name was extracted.
                            break;
                        }
                    }
                }
            // Releases each COM reference held in the locals, on both the found and not-found
            // paths.
            CLEANUP:
                if (mainExplorer != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(mainExplorer);
                }

                if (navigationPane != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(navigationPane);
                }
                if (objNavigationModule != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objNavigationModule);
                }
                if (objNavigationGroup != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objNavigationGroup);
                }
                if (objNavigationFolder != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objNavigationFolder);
                }
                if (objCurrFolder != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objCurrFolder);
                }
                if (objNavigationGroups != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objNavigationGroups);
                }
                if (objCurrNavigationGroup != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objCurrNavigationGroup);
                }

                

                return strTheFolderName;
            }
            catch (System.Exception e)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), e, false);
                return "";
            }
        }

        /// <summary>
        /// Room mailboxes get their name from the explorer caption or navigation group. Any other
        /// folder is reopened through the Redemption session by EntryID and StoreID, and the
        /// reopened folder's Name is returned.
        /// </summary>
        public string GetCurrentCalendarName(cPerCBGroupSettings objCBGroupSettings, MAPIFolder objCurrFolder)
        {
            string strRetVal = "";

            //Is this a shared calendar folder?
            bool blnObjectIsSharedCalendarFolder = cCommonFunctions.IsRoomMailBox(objCurrFolder);
            
            if (blnObjectIsSharedCalendarFolder)
            {
                // we retrieve the ResourceName by other method.
                strRetVal=GetSharedCalendarName(objCBGroupSettings, objCurrFolder);
                
            }
            else if (!blnObjectIsSharedCalendarFolder)
            {
                cRedemption objRedemption = new cRedemption();
                Redemption.RDOFolder objUserFolder = objRedemption.GetRDOFolder(objCurrFolder);
                Redemption.RDOSession objSession = objRedemption.GetRDOSession(false);
                // If either the Redemption folder or the session is unavailable, the result stays
                // "".
                if (objUserFolder != null && objSession != null)
                {

                    // The last argument is the flag value this call passes to GetFolderFromID, and
                    // the reopened folder's Name is the result.
                    Redemption.RDOFolder objFolder2 = ((Redemption.IRDOSession)objSession).GetFolderFromID(objUserFolder.EntryID, objUserFolder.StoreID, 512);
                    if (objFolder2 != null)
                    {
                        strRetVal = objFolder2.Name;
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objFolder2);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objUserFolder);
                    
                }
                
            }
            return strRetVal;

        }

        /// <summary>
        /// Here the caller chooses the path. Without direct booking the folder's own Name is used;
        /// with it, the shared calendar name is looked up.
        /// </summary>
        public string GetCurrentCalendarName(cPerCBGroupSettings objCBGroupSettings, MAPIFolder objCurrFolder, bool blnDirectBooking)
        {
            string strRetval = "";
            if (blnDirectBooking == false)
            {
                strRetval = objCurrFolder.Name;
            }
            else
            {
                strRetval = GetSharedCalendarName(objCBGroupSettings, objCurrFolder);
            }
            return strRetval;
        }
        /// <summary>
        /// Cuts the caption at its last hyphen twice and trims, keeping the text before the
        /// second-to-last hyphen. For example, "Room A - user - Outlook" becomes "Room A - user ",
        /// then "Room A ", then "Room A".
        /// </summary>
        private string GetDirectBookingCalendarNameByExplorerCaption(string Name)
        {
            if (!cCommonFunctions.LogAndCheck("GetDirectBookingCalendarNameByExplorerCaption", "CBClientTool.cCB2010", ""))
                return "";
            try
            {
                
                // With fewer than two hyphens LastIndexOf gives -1 and Substring throws. The catch
                // turns that, and a null caption, into "".
                Name = Name.Substring(0, Name.LastIndexOf('-'));
                Name = Name.Substring(0, Name.LastIndexOf('-'));

                
 
                return Name.Trim();

            }
            catch
            {
                return "";
            }
        }
       
       
        /// <summary>
        /// Tries the active explorer's caption first. An empty result falls back to the navigation
        /// group named after the group's root folder. Any exception, such as a missing root folder,
        /// yields "".
        /// </summary>
        private string GetSharedCalendarName(cPerCBGroupSettings objCBGroupSettings, MAPIFolder objCurrFolder)
        {
            if (!cCommonFunctions.LogAndCheck("GetSharedCalendarName", "CBClientTool.cCB2010", ""))
                return "";

            try
            {
                string strRetval = cCommonFunctions.OutlookApp.ActiveExplorer().Caption;
                
                strRetval = GetDirectBookingCalendarNameByExplorerCaption(strRetval);

                if (string.IsNullOrEmpty(strRetval))
                {
                    strRetval = this.getSharedFolderNameFromNevigationGroup(objCBGroupSettings.objRootFolder.Name, objCurrFolder.EntryID);
                }
                return strRetval;
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Returns the ResourceName of the first SHARED_DIRECT_BOOKING resource whose Outlook
        /// folder matches objCurrFolder. When several match, dictionary enumeration order decides
        /// which one wins. The result is "" when none match.
        /// </summary>
        private string getSharedResourceNamebySelectedFolder(Microsoft.Office.Interop.Outlook.MAPIFolder objCurrFolder, cPerCBGroupSettings objCBGroupSettings)
        {
            if (!cCommonFunctions.LogAndCheck("getSharedResourceNamebySelectedFolder", "CBClientTool.cCB2010", ""))
                return "";

            try
            {
                string strRetval = "";
                cResourceDescription objCurrRes;
                
                MAPIFolder outlookCalendar;
                cSettings objSettings = null;

                // Missing group or common settings are logged with a message through LogAndCheck,
                // and "" is returned.
                if (objCBGroupSettings == null)
                {
                    taltadex.cCommonFunctions.LogAndCheck("getSharedResourceNamebySelectedFolder", "CBClientTool.cCB2010", "objCBGroupSettings is null");
                    return "";
                }
                objSettings = objCBGroupSettings.objCurrCommonSettings;
                if (objSettings == null)
                {
                    taltadex.cCommonFunctions.LogAndCheck("getSharedResourceNamebySelectedFolder", "CBClientTool.cCB2010", "objSettings is null");
                    return "";
                }

                if (objCBGroupSettings.objRootFolder != null)
                {
                    foreach (System.Collections.Generic.KeyValuePair<string, cResourceDescription> kpair in objSettings.Calendars)
                    {
                        // Indexing by the key returns the same resource as kpair.Value.
                        objCurrRes = objSettings.Calendars[kpair.Key];
                        // we are only looking for shared folders
                        if (objCurrRes.cbCalendarType == CBStatic.cbCalendarType.SHARED_DIRECT_BOOKING)
                        {

                            outlookCalendar = objCurrRes.GetOutlookFolder(false);
                            if (outlookCalendar != null)
                            {
                                // this if 2k7 combatible
                                if (cCommonFunctions.ObjOutlookVersion != taltadex.cCommonFunctions.OutlookVersion.Outlook2010)
                                {
                                    if (outlookCalendar.StoreID.Contains(objCurrFolder.StoreID))
                                    {
                                        strRetval = objCurrRes.ResourceName;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (outlookCalendar.EntryID == objCurrFolder.EntryID || outlookCalendar.StoreID.Contains(objCurrFolder.StoreID) || outlookCalendar.FolderPath == objCurrFolder.FolderPath)
                                    {
                                        strRetval = objCurrRes.ResourceName;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }

                return strRetval;
            }
            catch (System.Exception e)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), e, false);
                return "";
            }
        }

        /// <summary>
        /// Mails suppliers about the appointment's order rows. This happens only when KCAutoEmail
        /// is on, the item is not null, and the IsSuppyEmailSent flag is not yet set. Rows are
        /// grouped into one cSupplyEmail per supplier address.
        /// </summary>
        public void SendSupplyEmails(_AppointmentItem ouiAppointmentItem, cPerCBGroupSettings CurrCommonSettings)
        {
            if (!cCommonFunctions.LogAndCheck("SendSupplyEmail", "CBCommonCodes.cCommonVariables", ""))
                return;
            Explorer objExplorer = null;
            MAPIFolder curfolder = null;
            try
            {
                if (CurrCommonSettings.objCurrCommonSettings.KCAutoEmail && ouiAppointmentItem != null)
                {
                    cOutlookCode objCodes = new taltadex.cOutlookCode();
                    // This is the same flag written after sending. Once it is true, later calls
                    // for the same appointment do nothing.
                    bool blnSupllyEmailIsSent = objCodes.getOutlookItemUserPropety(ouiAppointmentItem, "IsSuppyEmailSent", false,OlUserPropertyType.olYesNo);

                    if (!blnSupllyEmailIsSent)
                    {
                        string strMailSubject = ouiAppointmentItem.Subject;
                        DateTime strMailStart = ouiAppointmentItem.Start;
                        DateTime strMailEnd = ouiAppointmentItem.End;
                        objExplorer = cCommonFunctions.OutlookApp.ActiveExplorer();
                        curfolder = objExplorer.CurrentFolder;
                        // The resource name comes from the active explorer's current folder, not
                        // from the folder that stores the appointment.
                        string strResourceName = GetCurrentCalendarName(CurrCommonSettings, curfolder);
                        string strCategories = ouiAppointmentItem.Categories;
                        string strOwnerName = objCodes.getOutlookItemUserPropety(ouiAppointmentItem, "CBUPHOST", "", OlUserPropertyType.olText);

                        cOutlookBooking objOutlookItem = new cOutlookBooking(CurrCommonSettings.objCurrCommonSettings);
                        // GetAppData fills Orders from the appointment. With no order rows nothing
                        // is sent and the flag stays unset.
                        objOutlookItem.GetAppData(ouiAppointmentItem);

                        if (objOutlookItem.Orders.OrderRows.Count > 0)
                        {

                            Dictionary<string, cSupplyItem> dicCurrSupply = new Dictionary<string, cSupplyItem>();
                            Dictionary<string, cSupplyItem> dicCurrSupplyRemoved = new Dictionary<string, cSupplyItem>();
                            Dictionary<string, cSupplyEmail> objSupplyEmails = new Dictionary<string, cSupplyEmail>();

                            // The empty dictionary created above is replaced by the settings'
                            // Supply dictionary. A null or empty one skips this pass.
                            dicCurrSupply = CurrCommonSettings.objCurrCommonSettings.Supply;

                            if (dicCurrSupply != null)
                            {
                                if (dicCurrSupply.Count > 0)
                                {
                                    cSupplyEmail objCurrSupplyEmail;
                                    foreach (KeyValuePair<string, cSupplyItem> objCurrSupply in dicCurrSupply)
                                    {
                                        foreach (KeyValuePair<string, cOrderRow> kpair in objOutlookItem.Orders.OrderRows)
                                        {
                                            // Descriptions are compared without case. For example,
                                            // supplies Coffee and Tea for supplier A and Cake for
                                            // supplier B, with rows "coffee" and "Cake", give two
                                            // emails: A with the coffee row and B with the Cake
                                            // row.
                                            if (kpair.Value.ItemDescription.ToLower() == objCurrSupply.Value.ItemDescription.ToLower())
                                            {
                                                if (!string.IsNullOrEmpty(objCurrSupply.Value.Email))
                                                {
                                                    // Reusing the entry for an address already seen
                                                    // gathers all of a supplier's rows into one email.
                                                    if (objSupplyEmails.ContainsKey(objCurrSupply.Value.Email))
                                                        objCurrSupplyEmail = objSupplyEmails[objCurrSupply.Value.Email];
                                                    else
                                                        objCurrSupplyEmail = new cSupplyEmail(CurrCommonSettings.objCurrCommonSettings, strResourceName, strMailSubject, objCurrSupply.Value.Email, strOwnerName, strMailStart, strMailEnd, strCategories);

                                                    objCurrSupplyEmail.AddOrder(kpair.Value);
                                                    objSupplyEmails[objCurrSupply.Value.Email] = objCurrSupplyEmail;
                                                }
                                                // Only the first matching row per supply item is
                                                // added. The inner loop stops even when the supply
                                                // item has no email address.
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // Removed supplies go through the same matching and share the
                            // per-address emails built above, so a supplier gets both kinds of
                            // rows in one message.
                            dicCurrSupplyRemoved = CurrCommonSettings.objCurrCommonSettings.SupplyRemvoed;

                            if (dicCurrSupplyRemoved != null)
                            {
                                if (dicCurrSupplyRemoved.Count > 0)
                                {
                                    cSupplyEmail objCurrSupplyEmail;
                                    foreach (KeyValuePair<string, cSupplyItem> objCurrRemovedSupply in dicCurrSupplyRemoved)
                                    {
                                        foreach (KeyValuePair<string, cOrderRow> kpair in objOutlookItem.Orders.OrderRows)
                                        {
                                            if (kpair.Value.ItemDescription.ToLower() == objCurrRemovedSupply.Value.ItemDescription.ToLower())
                                            {
                                                if (!string.IsNullOrEmpty(objCurrRemovedSupply.Value.Email))
                                                {
                                                    if (objSupplyEmails.ContainsKey(objCurrRemovedSupply.Value.Email))
                                                        objCurrSupplyEmail = objSupplyEmails[objCurrRemovedSupply.Value.Email];
                                                    else
                                                        objCurrSupplyEmail = new cSupplyEmail(CurrCommonSettings.objCurrCommonSettings, strResourceName, strMailSubject, objCurrRemovedSupply.Value.Email, strOwnerName, strMailStart, strMailEnd, strCategories);

                                                    objCurrSupplyEmail.AddOrder(kpair.Value);
                                                    objSupplyEmails[objCurrRemovedSupply.Value.Email] = objCurrSupplyEmail;
                                                }
                                                break;
                                            }
                                        }
                                    }
                                }
                            }

                            // The flag is set only after at least one email was built and every
                            // SendEmail call returned. An exception during sending leaves it
                            // unset.
                            if (objSupplyEmails.Count > 0)
                            {
                                foreach (cSupplyEmail item in objSupplyEmails.Values)
                                {
                                    // Each email is sent with the group folder's NetworkPath.
                                    item.SendEmail(CurrCommonSettings.objCurrCommonSettings.objCBFolderInfo.NetworkPath);
                                }
                                objCodes.setOutlookItemUserPrperty(ouiAppointmentItem, "IsSuppyEmailSent", true, OlUserPropertyType.olYesNo);
                            }
                        }

                    }
                }
            }
            catch (System.Exception e)
            {
                // Errors are logged and not rethrown, so callers cannot tell whether mail went
                // out.
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), e, false);
            }
            finally
            {
                // The finally block releases the current folder and explorer on both the success
                // and error paths.
                if (curfolder != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(curfolder);
                }
                if (objExplorer != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objExplorer);
                }
            }            
        }

       
    }
}
