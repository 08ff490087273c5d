/*
 * Wraps Redemption objects for Outlook tasks: reading the current user's name, managing
 * public-folder favorites, and storing a value in a named property on a hidden folder item. It
 * also reads activities in a time range, opens messages by ID, builds Safe item wrappers, sends
 * mail, reads senders and collects contact details. Every method except
 * GetPropertyFromOutlookHiddenField first calls LogAndCheck and returns an empty value when it
 * fails. Most get an RDO session from GetRDOSession and release COM references with
 * Marshal.ReleaseComObject. Failures are usually recorded by constructing cErrorHandling and
 * answered with null or an empty string. Safe wrappers receive SAFETYCODE as AuthKey and the
 * Outlook item as Item.
 */
using System;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Resources;
using Office = Microsoft.Office.Core;
using Redemption;
using Microsoft.SharePoint.Client;

namespace taltadex
{
    public partial class cRedemption
    {
        /// <summary>
        /// GetCurrectUserName
        /// </summary>
        /// <remarks></remarks>
        public string GetCurrectUserName()
        {
            // Prefers the RDO session's current user name. If reading it throws or gives an empty
            // value, it falls back to a name parsed from the mailbox root folder. On an exception
            // the value gathered so far is still returned, and every result, including an empty
            // one, passes through TrimtoFirst255.
            if (cCommonFunctions.LogAndCheck("GetCurrectUserName", "taltadex.OutlookCode.cRedemption", "", "") == false)
            {
                return "";
            }
            RDOSession objSession = default(RDOSession);
            string sRetval = "";

            try
            {
                objSession = GetRDOSession();
                if (objSession != null)
                {
                    try
                    {
                        sRetval = objSession.CurrentUser.Name;
                    }
                    catch
                    {
                    }
                    if (string.IsNullOrEmpty(sRetval))
                    {
                        sRetval = subGetSafeMailboxName();
                    }
                    Marshal.ReleaseComObject(objSession);
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return cCommonFunctions.TrimtoFirst255(sRetval);
        }

        private string subGetSafeMailboxName()
        {
            if (cCommonFunctions.LogAndCheck("subGetSafeMailboxName", "taltadex.OutlookCode.cRedemption", "", "") == false)
            {
                return "";
            }
            try
            {
                Outlook.NameSpace olNS = cCommonFunctions.OutlookApp.GetNamespace("MAPI");
                // The parent of the default calendar folder is the store's root folder, whose
                // display name is parsed below.
                Outlook.MAPIFolder objparent = ((Outlook.MAPIFolder)(olNS.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderCalendar).Parent));
                string sRetval = "";
                string tempS = objparent.Name;
                // IndexOf returns -1 when there is no dash, giving n = 1, and a dash at index 0
                // gives n = 2. So n > 2 means a dash after the first character, and the name is
                // taken from two characters past it. Example: in 'Mailbox - Sales Team' the dash
                // is at 8, n is 10, and the result is 'Sales Team'.
                int n = tempS.IndexOf("-") + 2;
                if (n > 2)
                {
                    sRetval = tempS.Substring(n);
                }
                else
                {
                    // Without such a dash, a name with a comma after its first character is
                    // returned whole; any other name yields an empty string.
                    n = tempS.IndexOf(",");
                    if (n > 0)
                    {
                        sRetval = tempS;
                    }
                }
                if (olNS != null)
                {
                    Marshal.ReleaseComObject(olNS);
                }

                if (objparent != null)
                {
                    Marshal.ReleaseComObject(objparent);
                }

                return sRetval;
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return "";
            }
        }



        /// <summary>
        /// Adds a folder to public favorites.
        /// </summary>
        /// <param name="objMainFolder">Sets a public folder.</param>
        /// <remarks></remarks>
        /// 
        public void AddtoPublicFolderFavorite(Outlook.MAPIFolder objMainFolder)
        {
            if (cCommonFunctions.LogAndCheck("AddtoPublicFolderFavorite", "taltadex.OutlookCode.cRedemption", "", "") == false)
            {
                return;
            }
            RDOFolder2 objFavFolder = null;
            try
            {
                // The folder is acted on only when its path contains the All Public Folders path.
                // When that default folder cannot be read, the method returns silently.
                try
                {
                    Outlook.MAPIFolder objpublicfolder = cCommonFunctions.OutlookApp.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olPublicFoldersAllPublicFolders);
                    if (objpublicfolder != null)
                    {
                        if (objMainFolder.FolderPath.Contains(objpublicfolder.FolderPath) == false)
                        {
                            return;
                        }
                    }
                }
                catch
                {
                    return;
                }
                RDOSession objSession = GetRDOSession(false);
                if (objSession != null)
                {
                    // The Outlook folder is reopened as an RDOFolder2 from its entry ID and store
                    // ID so the favorites calls are available.
                    RDOFolder2 objFolder = (RDOFolder2)objSession.GetFolderFromID(objMainFolder.EntryID, objMainFolder.StoreID);
                    if (objFolder != null)
                    {
                        // An existing favorites copy is looked for first, so the folder is added
                        // to favorites only once however often this is called. Any failure below
                        // is swallowed by the outer catch without logging.
                        objFavFolder = objFolder.FindPFFavoritesCopy();
                    }
                    if (objFavFolder == null)
                    {
                        objFolder.AddToPFFavorites();
                    }
                    if (objFolder != null)
                    {
                        Marshal.ReleaseComObject(objFolder);
                    }
                    if (objFavFolder != null)
                    {
                        Marshal.ReleaseComObject(objFavFolder);
                    }
                }
            }
            catch
            {
            }
        }

        public Outlook.MAPIFolder getFavoriteCopy(Outlook.MAPIFolder objMainFolder, bool OutputMainwhenNoFavFolder)
        {
            if (cCommonFunctions.LogAndCheck("getFavoriteCopy", "taltadex.OutlookCode.cRedemption", "", "") == false)
            {
                return null;
            }
            RDOFolder2 objFavFolder = null;
            try
            {
                RDOSession objSession = GetRDOSession();
                if (objSession != null)
                {
                    RDOFolder2 objFolder = (RDOFolder2)objSession.GetFolderFromID(objMainFolder.EntryID, objMainFolder.StoreID);
                    if (objFolder != null)
                    {
                        objFavFolder = objFolder.FindPFFavoritesCopy();
                        Marshal.ReleaseComObject(objFolder);
                        objFolder = null;
                    }
                    // With no favorites copy, OutputMainwhenNoFavFolder decides between returning
                    // the folder that was passed in and returning null.
                    if (objFavFolder == null)
                    {
                        if (OutputMainwhenNoFavFolder)
                        {
                            return objMainFolder;
                        }
                        else
                        {
                            return null;
                        }

                    }
                    // objFolder was set to null after its release above, so this second release is
                    // skipped.
                    if (objFolder != null)
                    {
                        Marshal.ReleaseComObject(objFolder);
                    }
                    // The entry ID is read before the RDO folder is released. The folder is then
                    // reopened through the Outlook session, so the caller receives an Outlook
                    // MAPIFolder rather than an RDO object. Any exception returns null without
                    // logging.
                    string StrID = objFavFolder.EntryID;
                    if (objFavFolder != null)
                    {
                        Marshal.ReleaseComObject(objFavFolder);
                    }
                    if (objSession != null)
                    {
                        Marshal.ReleaseComObject(objSession);
                    }
                    return cCommonFunctions.OutlookApp.Session.GetFolderFromID(StrID);
                }
                else
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Adds a Outlook property in a CustomOutlook folder hidden field.
        /// </summary>
        /// <param name="OutlookFolderEntryId"> The Outlook Folder Entry Id.</param>
        /// <param name="PropertyValue">The Property Value.</param>
        /// <param name="HIDDENOBJECTNAME">The Hidden Object Name.</param>
        /// <param name="HIDDENOBJECTCLASS">The type of Outlook class that should be stored in Hidden field.</param>
        /// <param name="HiddenUSerPropertyName">The Hidden User Property Name.</param>
        /// <remarks></remarks>
        public void AddPropertyInOutlookHiddenField(string OutlookFolderEntryId, string PropertyValue, string HIDDENOBJECTNAME, string HIDDENOBJECTCLASS, string HiddenUSerPropertyName)
        {
            if (cCommonFunctions.LogAndCheck("AddPropertyInOutlookHiddenField", "taltadex.OutlookCode.cRedemption", "", "") == false)
            {
                return;
            }
            RDOFolder objFolder = null;
            RDOItems objItems = null;
            RDOMail objMail = null;
            try
            {
                RDOSession s = GetRDOSession();
                if (s != null)
                {
                    // The folder is opened by entry ID alone, without a store ID.
                    objFolder = s.GetFolderFromID(OutlookFolderEntryId);
                    objItems = objFolder.HiddenItems;
                    try
                    {
                        // Looks the hidden item up by its subject; a lookup that throws is treated
                        // the same as a missing item.
                        objMail = objItems.Item(HIDDENOBJECTNAME);
                    }
                    catch
                    {
                    }
                    if (objMail == null)
                    {
                        // A missing item is created with HIDDENOBJECTCLASS and gets
                        // HIDDENOBJECTNAME as its subject, so later lookups by that name, here and
                        // in GetPropertyFromOutlookHiddenField, find it.
                        objMail = objItems.Add(HIDDENOBJECTCLASS);
                        objMail.Subject = HIDDENOBJECTNAME;
                    }
                    if (objMail != null)
                    {
                        // The named property's ID is resolved from the fixed GUID and
                        // HiddenUSerPropertyName. GetPropertyFromOutlookHiddenField resolves it
                        // the same way, so both must be given the same name to share a value.
                        int nID = objMail.GetIDsFromNames("{FFF40745-D92F-4C11-9E14-92701F001EB3}", HiddenUSerPropertyName);
                        string FirstValue = objMail[nID];
                        objMail[nID] = PropertyValue;
                        // Save persists both a newly created hidden item and the new value in one
                        // step.
                        objMail.Save();
                        Marshal.ReleaseComObject(objMail);
                        Marshal.ReleaseComObject(objFolder);
                        Marshal.ReleaseComObject(objItems);
                        Marshal.ReleaseComObject(s);
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Gets a Outlook property value from a CustomOutlook folder hidden field.
        /// </summary>
        /// <param name="OutlookFolderEntryId"> The Outlook Folder Entry Id.</param>
        /// <param name="HIDDENOBJECTNAME">The Hidden Object Name.</param>
        /// <param name="HIDDENOBJECTCLASS">The type of Outlook class that should be stored in Hidden field.</param>
        /// <param name="HiddenUSerPropertyName">The Hidden User Property Name.</param>
        /// <remarks></remarks>
        public string GetPropertyFromOutlookHiddenField(string OutlookFolderEntryId, string HIDDENOBJECTNAME, string HIDDENOBJECTCLASS, string HiddenUSerPropertyName)
        {
            RDOFolder objFolder = null;
            RDOItems objItems = null;
            RDOMail objMail = null;
            try
            {
                RDOSession s = GetRDOSession();
                if (s != null)
                {
                    objFolder = s.GetFolderFromID(OutlookFolderEntryId);
                    objItems = objFolder.HiddenItems;
                    // Unlike the setter, this neither calls LogAndCheck nor creates the hidden
                    // item. A null lookup, a lookup that throws, or any other exception all return
                    // an empty string without logging.
                    objMail = objItems.Item(HIDDENOBJECTNAME);
                    if (objMail != null)
                    {
                        int nID = objMail.GetIDsFromNames("{FFF40745-D92F-4C11-9E14-92701F001EB3}", HiddenUSerPropertyName);
                        string FirstValue = objMail[nID];
                        Marshal.ReleaseComObject(objMail);
                        Marshal.ReleaseComObject(objFolder);
                        Marshal.ReleaseComObject(objItems);
                        Marshal.ReleaseComObject(s);
                        return FirstValue;
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    return "";
                }
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Retrieves Outlook appointments in a time range
        /// </summary>
        /// <param name="OutlookFolderEntryId"> The Outlook Folder Entry Id.</param>
        /// <param name="StoreID"> Outlook store ID.</param>
        /// <param name="dteStartTime">Start time.</param>
        /// <param name="dteEndTime">End time.</param>
        /// <remarks></remarks>
        public RDOItems GetActivityinTimeRange(string OutlookFolderEntryId, string StoreID, DateTime dteStartTime, DateTime dteEndTime)
        {
            if (cCommonFunctions.LogAndCheck("GetActivityinTimeRange", "taltadex.OutlookCode.cRedemption", "", "") == false)
            {
                return null;
            }
            RDOFolder2 objRedFolder = null;
            RDOItems objItems = null;
            RDOSession objSession = null;
            try
            {
                objSession = GetRDOSession();
                if (objSession != null)
                {
                    objRedFolder = (RDOFolder2)objSession.GetFolderFromID(OutlookFolderEntryId, StoreID);
                    // The returned RDOItems collection goes to the caller, which then owns it,
                    // while the folder and session are released here.
                    objItems = objRedFolder.GetActivitiesForTimeRange(dteStartTime, dteEndTime, true);

                    // References released here are set to null, so the finally block releases them
                    // only when an exception skipped this step.
                    if (objRedFolder != null)
                    {
                        Marshal.ReleaseComObject(objRedFolder);
                        objRedFolder = null;
                    }
                    if (objSession != null)
                    {
                        Marshal.ReleaseComObject(objSession);
                        objSession = null;
                    }
                    return objItems;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return null;
            }
            finally
            {
                if (objRedFolder != null)
                {
                    Marshal.ReleaseComObject(objRedFolder);
                }
                if (objSession != null)
                {
                    Marshal.ReleaseComObject(objSession);
                }
            }
        }

        /// <summary>
        /// Returns a RDO item.
        /// </summary>
        /// <param name="EntryID">Outlook Entry ID</param>
        /// <param name="StoreID">Outlook StoreID</param>
        /// <remarks></remarks>
        public dynamic GetRDOItem(string EntryID, string StoreID)
        {
            if (cCommonFunctions.LogAndCheck("GetRDOItem", "taltadex.OutlookCode.cRedemption", "", "") == false)
            {
                return null;
            }
            try
            {
                // Always asks for connected mode and relies on the three-argument overload's
                // fallback when that fails.
                return GetRDOItem(EntryID, StoreID, true);
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// Returns a RDO item.
        /// </summary>
        /// <param name="EntryID">Outlook Entry ID</param>
        /// <param name="StoreID">Outlook StoreID</param>
        /// <param name="useConnectedmode">TTells if RDO should be opened in connected mode.</param>
        /// <remarks></remarks>
        public dynamic GetRDOItem(string EntryID, string StoreID, bool useConnectedmode)
        {
            if (cCommonFunctions.LogAndCheck("GetRedemptionAppointment", "taltadex.OutlookCode.cRedemption", "", "") == false)
            {
                return null;
            }
            dynamic objItem = null;
            try
            {
                RDOSession objSession = GetRDOSession();
                if (objSession != null)
                {
                    if (useConnectedmode)
                    {
                        try
                        {
                            objItem = objSession.GetMessageFromID(EntryID, StoreID, 512); //512 means connected mode
                        }
                        catch
                        {
                            // If opening with the flag throws, the message is opened again without
                            // it, so a valid entry ID still yields an item.
                            objItem = objSession.GetMessageFromID(EntryID, StoreID);
                        }
                    }
                    else
                    {
                        objItem = objSession.GetMessageFromID(EntryID, StoreID);
                    }
                    // The session is released before the item is returned; the caller owns the
                    // item.
                    if (objSession != null)
                    {
                        Marshal.ReleaseComObject(objSession);
                    }
                    return objItem;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                // The entry ID is attached to the error record so the failing message can be
                // identified.
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false, "EntryID=" + EntryID);
                return null;
            }
        }

        /// <summary>
        /// Returns a Redemption appointment.
        /// </summary>
        /// <param name="ObjApp">The appointment to redeem.</param>
        /// <remarks></remarks>
        public SafeAppointmentItem GetRedemptionAppointment(Outlook._AppointmentItem ObjApp)
        {
            if (cCommonFunctions.LogAndCheck("GetRedemptionAppointment", "taltadex.OutlookCode.cRedemption", "", "") == false)
            {
                return null;
            }
            try
            {
                // A new wrapper is created on each call. The caller owns it and releases it, as
                // GetAppointmentnotes does.
                SafeAppointmentItem objRed = RedemptionLoader.new_SafeAppointmentItem();
                objRed.Item = ObjApp;
                objRed.AuthKey = SAFETYCODE;
                return objRed;
            }
            catch (Exception objException)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), objException, false);
                return null;
            }
        }

        /// <summary>
        /// Returns appointment notes using redmption.
        /// </summary>
        /// <param name="ObjApp">The Appointment.</param>
        /// <remarks></remarks>
        /// 

        public string GetAppointmentnotes(Outlook._AppointmentItem ObjApp)
        {
            if (cCommonFunctions.LogAndCheck("GetAppointmentnotes", "taltadex.OutlookCode.cRedemption", "", "") == false)
            {
                return "";
            }
            try
            {
                SafeAppointmentItem objRed = GetRedemptionAppointment(ObjApp);
                if (objRed != null)
                {
                    // Body is read through the Safe wrapper and a null body becomes empty. A null
                    // from GetRedemptionAppointment also yields an empty string.
                    string sRetval = objRed.Body;
                    if (sRetval == null)
                    {
                        sRetval = "";
                    }
                    Marshal.ReleaseComObject(objRed);
                    return sRetval;
                }
                else
                {
                    return "";
                }

            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return "";
            }
        }

        /// <summary>
        /// Opens a folder using RDO Redemption.
        /// </summary>
        /// <param name="OutlookItemtype">The Outlook Item type</param>
        /// <param name="SelectCorrectFolderMessage">The Correct Folder Message</param>
        /// <remarks></remarks>
        public RDOFolder2 PickRDOFolder(int OutlookItemtype, string SelectCorrectFolderMessage)
        {
            if (cCommonFunctions.LogAndCheck("PickRDOFolder", "taltadex.OutlookCode.cRedemption", "", "") == false)
            {
                return null;
            }


            RDOSession objSession = GetRDOSession();
            RDOFolder2 objRetval = null;
            try
            {
                if (objSession != null)
                {
                    // Loops so the user can pick again. Cancelling the picker breaks out and
                    // returns null. A folder whose DefaultItemType differs from OutlookItemtype
                    // shows SelectCorrectFolderMessage, where Retry reopens the picker and Cancel
                    // returns null. A matching folder is returned and is owned by the caller. The
                    // session is released on each of these exits.
                    while (true)
                    {
                        objRetval = (RDOFolder2)objSession.PickFolder();
                        if (objRetval != null)
                        {
                            if (objRetval.DefaultItemType != OutlookItemtype)
                            {
                                if (cCommonFunctions.ShowMessageBox(SelectCorrectFolderMessage, MessageBoxButtons.RetryCancel) == DialogResult.Retry)
                                {
                                    continue;
                                }
                                else
                                {
                                    if (objSession != null)
                                    {
                                        Marshal.ReleaseComObject(objSession);
                                    }
                                    return null;
                                }
                            }
                            if (objSession != null)
                            {
                                Marshal.ReleaseComObject(objSession);
                            }
                            return objRetval;
                        }
                        break;
                    }
                    if (objSession != null)
                    {
                        Marshal.ReleaseComObject(objSession);
                    }
                    return null;
                }
                else
                {
                    if (objSession != null)
                    {
                        Marshal.ReleaseComObject(objSession);
                    }
                    return null;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// Returns a Redemption Safe Item .
        /// </summary>
        /// <param name="OutlookItem">The Outlook Item.</param>
        /// <remarks></remarks>
        public dynamic GetSafeItem(dynamic OutlookItem)
        {
            if (cCommonFunctions.LogAndCheck("GetSafeItem", "taltadex.OutlookCode.cRedemption", "", "") == false)
            {
                return null;
            }
            dynamic objResult = null;
            try
            {
                // A mail item gets a SafeMailItem here. None of the tests below match it, so it
                // keeps that wrapper.
                if (OutlookItem is Outlook._MailItem)
                {
                    objResult = RedemptionLoader.new_SafeMailItem();
                }

                // Report items also get a SafeMailItem. Because this is an else-if chain, an item
                // gets at most one wrapper from it.
                if (OutlookItem is Outlook._ReportItem)
                {
                    objResult = RedemptionLoader.new_SafeMailItem();
                }
                else if (OutlookItem is Outlook._PostItem)
                {
                    objResult = RedemptionLoader.new_SafePostItem();
                }
                else if (OutlookItem is Outlook._TaskItem)
                {
                    objResult = RedemptionLoader.new_SafeTaskItem();
                }
                else if (OutlookItem is Outlook._AppointmentItem)
                {
                    objResult = RedemptionLoader.new_SafeAppointmentItem();
                }
                else if (OutlookItem is Outlook._MeetingItem)
                {
                    objResult = RedemptionLoader.new_SafeMeetingItem();
                }

                // Item types without a case, such as contacts, are returned unwrapped, so callers
                // cannot assume a Safe wrapper. On an exception the value held so far is returned,
                // which can be null or a wrapper created before the failure.
                if (objResult != null)
                {
                    objResult.AuthKey = SAFETYCODE;
                    objResult.Item = OutlookItem;
                }
                else
                {
                    objResult = OutlookItem;
                }

            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return objResult;
        }


        /// <summary>
        /// Sends a Outlook email safely.
        /// </summary>
        /// <param name="ouiEmail">The Outlook email to send.</param>
        /// <remarks></remarks>
        public void SendSafeEmail(ref Outlook._MailItem ouiEmail)
        {
            if (cCommonFunctions.LogAndCheck("SendSafeEmail", "taltadex.OutlookCode.cRedemption", "", "") == false)
            {
                return;
            }
            try
            {
                SafeMailItem SafeItem = GetSafeItem(ouiEmail);
                if (SafeItem != null)
                {
                    SafeItem.Send();
                    // After Send, MAPIUtils.DeliverNow asks MAPI to deliver queued messages now
                    // rather than waiting for the next send and receive.
                    MAPIUtils objRedMAPIUtils = RedemptionLoader.new_MAPIUtils();
                    objRedMAPIUtils.AuthKey = SAFETYCODE;
                    if (objRedMAPIUtils != null)
                    {
                        objRedMAPIUtils.DeliverNow();
                        Marshal.ReleaseComObject(objRedMAPIUtils);
                    }
                    Marshal.ReleaseComObject(SafeItem);
                }
            }
            catch (System.Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Gets a Email Sender.
        /// </summary>
        /// <param name="objSafeItem">The Outlook object with a sender property.</param>
        /// <remarks></remarks>
        /// 

        public string GetSenderEmail(dynamic objSafeItem)
        {
            if (cCommonFunctions.LogAndCheck("GetSenderEmail", "taltadex.OutlookCode.cRedemption", "", "") == false)
            {
                return "";
            }
            // Sender is read before the try block, so a failure reading it reaches the caller
            // instead of cErrorHandling.
            AddressEntry objAddr = objSafeItem.Sender;
            string sRetval = "";
            try
            {
                if (objAddr != null)
                {
                    sRetval = objAddr.Address;
                    // The address is kept only when it contains '@' and the entry's type is not
                    // EX; otherwise the primary SMTP property is read. Example: an Exchange sender
                    // whose Address has no '@' is replaced by its SMTP address. If that read
                    // throws, the original Address stays.
                    if (sRetval.IndexOf("@") < 0 || objAddr.Type == "EX")
                    {
                        try
                        {
                            sRetval = Convert.ToString(objAddr[Convert.ToInt32(MAPITags.PR_PrimarySMTPAddress)]);
                        }
                        catch
                        {
                        }
                    }
                    Marshal.ReleaseComObject(objAddr);
                }
                else
                {
                    sRetval = "";
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return sRetval;
        }


        /// <summary>
        /// Gets a Safe Contact Item.
        /// </summary>
        /// <param name="ouiContact">The Ol Contact Item.</param>
        /// <remarks></remarks>
        public Redemption.SafeContactItem GetSafeContact(Outlook._ContactItem ouiContact)
        {
            if (cCommonFunctions.LogAndCheck("GetSafeContact", "taltadex.OutlookCode.cRedemption", "", "") == false)
            {
                return null;
            }
            Redemption.SafeContactItem objResult = null;
            try
            {
                // A null contact returns null without creating a wrapper; otherwise the caller
                // owns the returned wrapper.
                if (ouiContact != null)
                {
                    objResult = RedemptionLoader.new_SafeContactItem();
                    objResult.Item = ouiContact;
                    objResult.AuthKey = SAFETYCODE;
                }
                else
                {
                    objResult = null;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return objResult;
        }

        /// <summary>
        /// Retrieves Outlook User Info.
        /// </summary>
        /// <param name="objCaller">The Caller AdressEntry.</param>
        public cUser GetOutlookUserDetails(AddressEntry objCaller)
        {
            if (cCommonFunctions.LogAndCheck("GetOutlookUserDetails", "taltadex.OutlookCode.cRedemption", "", "") == false)
            {
                return null;
            }
            // With a null objCaller, this cUser is returned without any of its fields assigned
            // here. Any exception returns null instead.
            cUser objreturn = new cUser();

            try
            {
                Redemption.SafeContactItem objRedContact = null;
                Outlook._ContactItem objOlContact = null;
                if (objCaller != null)
                {
                    string sType = "";
                    // If Type cannot be read it stays empty, so the entry takes the non-Exchange
                    // path.
                    try
                    {
                        sType = objCaller.Type;
                    }
                    catch
                    {
                    }

                    // Exchange entries are read directly from the address entry's MAPI properties,
                    // with the department name stored as Category.
                    if (sType == "EX")
                    {
                        objreturn.FullName = objCaller.Name;
                        objreturn.Telephone = Convert.ToString(objCaller[Convert.ToInt32(MAPITags.PR_BUSINESS_TELEPHONE_NUMBER)]);
                        objreturn.Email = Convert.ToString(objCaller[Convert.ToInt32(MAPITags.PR_PrimarySMTPAddress)]);
                        objreturn.Category = Convert.ToString(objCaller[Convert.ToInt32(MAPITags.PR_DEPARTMENT_NAME)]);
                    }
                    else
                    {
                        // Other entries are matched to a contact through GetOutlookContact. The
                        // e-mail comes from the Safe contact wrapper, while name, phone and
                        // company come from the Outlook contact, with the company name stored as
                        // Category.
                        objOlContact = GetOutlookContact(objCaller);
                        if (objOlContact != null)
                        {
                            objRedContact = GetSafeContact(objOlContact);
                            objreturn.Email = objRedContact.Email1Address;
                            objreturn.FullName = objOlContact.FullName;
                            objreturn.Telephone = objOlContact.BusinessTelephoneNumber;
                            objreturn.Category = objOlContact.CompanyName;
                        }
                        else
                        {
                            // With no matching contact, address and name come from the entry and
                            // phone and category are set to empty strings.
                            objreturn.Email = objCaller.Address;
                            objreturn.FullName = objCaller.Name;
                            objreturn.Telephone = "";
                            objreturn.Category = "";
                        }
                    }
                }
                if (objRedContact != null)
                {
                    Marshal.ReleaseComObject(objRedContact);
                }

                if (objOlContact != null)
                {
                    Marshal.ReleaseComObject(objOlContact);
                }
            }
            catch
            {
                objreturn = null;
            }

            return objreturn;
        }

    }
}
