/*
 * Watches one Outlook calendar's Items collection and enforces the group's booking rules on
 * appointments added or changed there. On add, items the current user sent are normalized by
 * FixFields and stamped with user properties: organizer, original start, original duration, OCID
 * and old subject. They are then validated by FilledOut. A valid item is copied to the personal,
 * master and auto-booking calendars and saved; an invalid one is deleted or recreated for editing.
 * On change, the item is validated again, and a failed check restores the stored start and
 * duration, while a passing one refreshes the stored copy and may write a change log. DetachEvent,
 * also reached from the finalizer, unhooks both handlers and releases the COM collection.
 */
using MAPIFolder = Microsoft.Office.Interop.Outlook.MAPIFolder;
using Microsoft.Office.Interop.Outlook;
using System;
using System.Runtime.InteropServices;

using taltadex;
using Redemption;
using System.Windows.Forms;
using CBCommonCodes;

namespace CBClientTool
{
    partial class cAppItems
    {
        /// <summary>
        /// COM collection whose ItemAdd and ItemChange events drive this class; ReleaseMonitoring
        /// releases and nulls it, so it is null after the first DetachEvent.
        /// </summary>
        Items ouisItems;
        bool isCurrFolderCB = false;
        /// <summary>
        /// Group settings read by both handlers; each handler returns early when this or its
        /// objCurrCommonSettings is null.
        /// </summary>
        cPerCBGroupSettings CurrCommonSettings;
        
        const string LockItem = "LockItem";
        /// <summary>
        /// Calendar name used as the key into objSettings.AutoBooking and passed to every
        /// FixAppCopy call in AppointmentCopy.
        /// </summary>
        string FolderName = "";
        bool _IsRoomMailbox = false;
        /// <summary>
        /// Redemption wrapper used by IsItemChangedbyOtherUser to open an item by entry id and
        /// store id.
        /// </summary>
        cRedemption objRedemption = new cRedemption();

        /// <summary>
        /// Watches the items of a CB calendar: items added or changed without an inspector
        /// </summary>
        public cAppItems(Items ouisItems, bool isCurrFolderCB, cPerCBGroupSettings CurrCommonSettings, string FolderName, bool IsRoomMailbox)
        {
            // When LogAndCheck returns false, the constructor sets no fields and hooks no events,
            // so the instance watches nothing.
            if (!cCommonFunctions.LogAndCheck("cAppItems", "CBClientTool.cAppItems")) return;
            try
            {
                this.ouisItems = ouisItems;
                this.isCurrFolderCB = isCurrFolderCB;
                this.CurrCommonSettings = CurrCommonSettings;
                this.FolderName = FolderName;
                this._IsRoomMailbox = IsRoomMailbox;
                // Subscribing comes after every field is assigned, so a handler never sees unset
                // settings or folder name.
                this.ouisItems.ItemAdd += ouisItems_ItemAdd;
                this.ouisItems.ItemChange += ouisItems_ItemChange;
            }
            catch (System.Exception ex)
            {
                // Errors are handed to cErrorHandling with a stack trace that skips this frame;
                // the instance may then be left partly set up.
                new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Stops watching the items
        /// </summary>
        public void DetachEvent()
        {
            if (!cCommonFunctions.LogAndCheck("DetachEvent", "CBClientTool.cAppItems")) return;
            try
            {
                // The null check lets DetachEvent run more than once: after the first call
                // ReleaseMonitoring has nulled ouisItems, so later calls unhook nothing.
                if (this.ouisItems != null)
                {
                    this.ouisItems.ItemAdd -= ouisItems_ItemAdd;
                    this.ouisItems.ItemChange -= ouisItems_ItemChange;
                }
                ReleaseMonitoring();
            }
            catch (System.Exception ex)
            {
                new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// The finalizer reuses DetachEvent and swallows any exception, because an exception thrown
        /// from a finalizer would end the process.
        /// </summary>
        ~cAppItems()
        {
            try
            {
                this.DetachEvent();
            }
            catch { } 
        }

        void ReleaseMonitoring()
        {
            try
            {
                if (this.ouisItems != null)
                {
                    // Releasing the runtime callable wrapper and nulling the field keeps a second
                    // call from releasing the same object again.
                    Marshal.ReleaseComObject(this.ouisItems);
                    this.ouisItems = null;
                }
            }
            catch { }
        }
/// <summary>
/// Detect if the item was last sent by someone other than the current user
/// </summary>
        bool IsItemChangedbyOtherUser(object objCurrApp, MAPIFolder oufFolder)
        {
            // Defaults to false, so any failure below, such as a null folder or a null sender
            // name, counts as the current user's own change and ItemAdd carries on.
            bool blnResultat = false;

            try
            {
                string strCurrUser = "";
                // Opens the item through Redemption using its EntryID and the folder's StoreID and
                // takes SenderName; when no item comes back, the Outlook Organizer is used
                // instead.
                RDOAppointmentItem ouiItem = objRedemption.GetRDOItem(((dynamic)objCurrApp).EntryID, oufFolder.StoreID, false);
                if (ouiItem != null)
                {
  
                    strCurrUser = ouiItem.SenderName;
                    Marshal.ReleaseComObject(ouiItem);
                    ouiItem = null;
                }
                else
                {
                    strCurrUser = ((dynamic)objCurrApp).Organizer;
                }
                
                
                // The match ignores case: a sender "ABC" against current user "abc" is treated as
                // the same user and returns false.
                if (strCurrUser.ToLower() != cCommonFunctions.CurrentUser.ToLower())
                {
                    blnResultat = true;
                }
            }
            catch { }
            // Forces a collection so that released COM wrappers are cleaned up now rather than
            // later.
            GC.Collect();
            return blnResultat;
        }
 

        /// <summary>
        /// Runs for each item added to the watched folder, including items saved for the first time
        /// from an inspector.
        /// </summary>
        void ouisItems_ItemAdd(object Item)
        {
            if (!cCommonFunctions.LogAndCheck("ouisItems_ItemAdd", "CBClientTool.cAppItems")) return;
            
            try
            {
                string strSubject;
                DateTime datDatum;
                int intDuration;
                string strUsedCategories;
                MAPIFolder oufFolder = null;

                string strOCID;

                _AppointmentItem ouiItem;
                CBCommonCodes.cSettings objSettings;
                cPerCBGroupSettings objCommonSetting;

                cOutlookCode objOLCode = new cOutlookCode();
                

                // Items that are not appointments leave the handler at once.
                if (Item is _AppointmentItem)
                {
                    ouiItem = (_AppointmentItem)Item;
                }
                else
                {
                    return;
                }

                // For a recurring item, Parent can be the master appointment rather than the
                // folder, so the folder is taken from the master's Parent. oufFolder stays null
                // when the casts fail.
                if (ouiItem.IsRecurring == false)
                {
                    try
                    {
                        oufFolder = (MAPIFolder)ouiItem.Parent;
                    }
                    catch { }
                }
                else
                {
                    _AppointmentItem ouiTempItem = null;
                    if (ouiItem.Parent is _AppointmentItem)
                    {
                        ouiTempItem = (_AppointmentItem)ouiItem.Parent;
                        if (ouiTempItem != null)
                        {
                            oufFolder = (MAPIFolder)ouiTempItem.Parent;
                            Marshal.ReleaseComObject(ouiTempItem);
                        }
                    }
                    else
                    {
                        try
                        {
                            oufFolder = (MAPIFolder)ouiItem.Parent;
                        }
                        catch { }
                    }
                }
                // Both settings levels must exist; a null at either level ends processing without
                // touching the item.
                bool IsCurrFolderCB = this.isCurrFolderCB;
                objCommonSetting = this.CurrCommonSettings;
                if (objCommonSetting == null)
                {
                    return;
                }
                objSettings = objCommonSetting.objCurrCommonSettings;

                if (objSettings == null)
                {
                    return;
                }


                // Appointments sent by someone else are left unchanged, so only the current user's
                // bookings are stamped and copied.
                if (IsItemChangedbyOtherUser(ouiItem, oufFolder))
                {
                    return;
                }


                // Subject, start, duration and categories are captured before FixFields and
                // written back after it, so whatever FixFields does to these four values is
                // undone.
                strSubject = ouiItem.Subject;
                string strEntryId = ouiItem.EntryID;
                datDatum = ouiItem.Start;
                intDuration = ouiItem.Duration;
                strUsedCategories = ouiItem.Categories;

                // A false result from FixFields stops all further processing of the item.
                if (!CBCommonCodes.CBStatic.FixFields(ouiItem))
                {
                    return;
                }

                // The OCID is made for the current user and stored below; the copies in
                // AppointmentCopy receive the same value.
                strOCID = CBCommonCodes.CBStatic.CreateOCID(cCommonFunctions.CurrentUser);
            
                ouiItem.Subject = strSubject;

                // Setting Start can throw, and the error is ignored so that duration and
                // categories are still restored.
                try
                {
                    ouiItem.Start = datDatum;
                }
                catch { }
                ouiItem.Duration = intDuration;
                ouiItem.Categories = strUsedCategories;

                // These user properties form the snapshot that ouisItems_ItemChange compares
                // against and restores from.
                objOLCode.setOutlookItemUserPrperty(ouiItem, "SafeOrganizer", cCommonFunctions.CurrentUser, OlUserPropertyType.olText);
                objOLCode.setOutlookItemUserPrperty(ouiItem, "OriginalStartDate", datDatum, OlUserPropertyType.olDateTime);
                objOLCode.setOutlookItemUserPrperty(ouiItem, "OriginalDuration", intDuration, OlUserPropertyType.olNumber);
                objOLCode.setOutlookItemUserPrperty(ouiItem, "OCID", strOCID, OlUserPropertyType.olText);

                // Subject was restored above, so OldSubject equals the captured strSubject.
                objOLCode.setOutlookItemUserPrperty(ouiItem, "OldSubject", ouiItem.Subject, OlUserPropertyType.olText);
                cCBOutlookCode objOCode = new cCBOutlookCode();
                
                // FilledOut returns an empty string when the item passes; otherwise it returns the
                // message to show the user.
                string strError = objOCode.FilledOut(ouiItem, objSettings, CBCommonCodes.CBStatic.objLang.LNGDOUBLEBOOKING, CBCommonCodes.CBStatic.objLang.LNGREQUIREPROJ, CBCommonCodes.CBStatic.objLang.LNGRECURRINGPREVENTMESSAGE);

                if (string.IsNullOrEmpty(strError))
                {
                    // MarkShortNotice takes the item by ref, so ouiItem may refer to a different
                    // object after this call.
                    CBStatic.MarkShortNotice(objSettings, ref ouiItem, true);

                        // With an OCID the item is copied to the other calendars; without one, a
                        // new OCID is generated and stored on the original Item object.
                        if (!string.IsNullOrEmpty(strOCID))
                        {
                            // A failed copy only shows a message; the item is still saved below.
                            if (!AppointmentCopy(ouiItem, objSettings, strOCID))
                            {
                                cCommonFunctions.ShowMessageBox(CBCommonCodes.CBStatic.objLang.LNGAUTOBOOKINGFAILD, MessageBoxButtons.OK);
                            }
                        }
                        else
                        {
                            strOCID = CBCommonCodes.CBStatic.CreateOCID(cCommonFunctions.CurrentUser);
                            objOLCode.setOutlookItemUserPrperty(Item, "OCID", strOCID, OlUserPropertyType.olText);

                        }
                        if (ouiItem != null)
                        {
                            try
                            {
                                // HostWriteEvent is true only for the duration of this Save, and
                                // the catch resets it, so a failed Save cannot leave it set.
                                CBStatic.HostWriteEvent = true; 
                                ouiItem.Save();
                                CBStatic.HostWriteEvent = false; 
                            }
                            catch { CBStatic.HostWriteEvent = false; } 
                        }
    
                }
                else
                {    
                    // Cancel deletes the new appointment; Retry replaces it with a new unsaved
                    // copy through DisplayNewItem so the user can correct it.
                    if (cCommonFunctions.ShowMessageBox(strError, MessageBoxButtons.RetryCancel) == DialogResult.Cancel)
                    {
                        ouiItem.Delete();  
                    }
                    else
                    {
                        DisplayNewItem(ouiItem);
                    }
                }
                // The folder is released only here, so the early returns above skip this release.
                if (oufFolder != null)
                {
                    Marshal.ReleaseComObject(oufFolder);
                    oufFolder = null;
                    GC.Collect();
                }
            }
            catch { }
        }
        /// <summary>
        /// Creates autobooking appointments
        /// </summary>
        /// <param name="objCurrApp"></param>
        /// <param name="objSettings"></param>
        /// <param name="strOCID"></param>
        /// <returns></returns>

        bool AppointmentCopy(_AppointmentItem objCurrApp, CBCommonCodes.cSettings objSettings, string strOCID)
        {
            try
            {

                // Copies go, in order, to the default calendar, the master folder and the
                // auto-booking child. A negative duration returns true at once, which skips every
                // later copy as well.
                if (objSettings.PersonalCopy)
                {
                    if (objCurrApp.Duration < 0)
                    {
                        return true;
                    }

                    // The default calendar is looked up on each call and released right after its
                    // copy is made.
                    MAPIFolder objPCalendar = cCommonFunctions.OutlookApp.GetNamespace("MAPI")
                    .GetDefaultFolder(OlDefaultFolders.olFolderCalendar);

                    CBCommonCodes.CBStatic.FixAppCopy(objCurrApp, strOCID, FolderName, objPCalendar, true, CBCommonCodes.CBStatic.objLang.LNGCOPIEDAPPOINTMENT, false, objSettings);

                    Marshal.ReleaseComObject(objPCalendar);
                }
                if (objSettings.MasterCopy)
                {
                    if (objCurrApp.Duration < 0)
                    {
                        return true;
                    }

                    // The master folder comes from objSettings.objOUMasterFolder.GetFolder() and
                    // is not released here.
                    CBCommonCodes.CBStatic.FixAppCopy(objCurrApp, strOCID, FolderName, objSettings.objOUMasterFolder.GetFolder(), false, CBCommonCodes.CBStatic.objLang.LNGCOPIEDAPPOINTMENT, false, objSettings);

                }
                if (objSettings != null)
                {
                    // Auto-booking applies only when this folder's name is a key in AutoBooking
                    // and the entry's Child names a calendar in objSettings.Calendars.
                    if (objSettings.AutoBooking.ContainsKey(FolderName))
                    {
                        cAutoBooking objAutoBooking = objSettings.AutoBooking[FolderName];

                        if (objAutoBooking != null)
                        {
                            if (objSettings.Calendars.ContainsKey(objAutoBooking.Child))
                            {
                                MAPIFolder objChild = objSettings.Calendars[objAutoBooking.Child].GetOutlookFolder(false);
                                if (objChild != null)
                                {
                                    string strTimeBookingInfo = "";
                                    CBCommonCodes.cCBRedemption objRedemption = new CBCommonCodes.cCBRedemption();
                                    try
                                    {
                                        // Any exception from TimeBookingInfoSQL leaves
                                        // strTimeBookingInfo empty, so the copy into the child
                                        // calendar goes ahead.
                                        strTimeBookingInfo = objRedemption.TimeBookingInfoSQL(objCurrApp.EntryID, objCurrApp.Start, objCurrApp.End, objChild);
                                    }
                                    catch { }
                                    // When the lookup returns text and NoDoubles is set, no child
                                    // copy is made and false is returned, which makes
                                    // ouisItems_ItemAdd show LNGAUTOBOOKINGFAILD.
                                    if (!string.IsNullOrEmpty(strTimeBookingInfo) && objSettings.NoDoubles)
                                    {
                                        Marshal.ReleaseComObject(objChild);
                                        return false;
                                    }

                                    // Of the three FixAppCopy calls, only the child-calendar copy
                                    // passes true as the seventh argument.
                                    CBCommonCodes.CBStatic.FixAppCopy(objCurrApp, strOCID, FolderName, objChild, true, CBCommonCodes.CBStatic.objLang.LNGCOPIEDAPPOINTMENT, true, objSettings);
                                    Marshal.ReleaseComObject(objChild);
                                    objChild = null;
                                }
                            }
                        }
                    }
                }

                // Also returns true when no copy setting applies; any exception returns false.
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Runs for every change to an item in the watched folder, including the Save calls this
        /// class makes.
        /// </summary>
        void ouisItems_ItemChange(object ChangeItem)
        {
            if (!cCommonFunctions.LogAndCheck("ouisItems_ItemChange", "CBClientTool.cAppItems")) return;
             

            try
            {
                string strOCID = "";
                MAPIFolder oufFolder = null;

                cCBOutlookCode objOLCode;
                bool blnUpdated = false;
                cPerCBGroupSettings objCommonSetting;
                CBCommonCodes.cSettings objSettings;
                string strError;
                cOutlookCode objCode = new cOutlookCode();
                string strOldSubject = "";

                _AppointmentItem ouiItem;

                try
                {
                    // A failed cast, such as for a non-appointment item, ends the handler.
                    ouiItem = (_AppointmentItem)ChangeItem;
                }
                catch
                {
                    return;
                }
                if (ouiItem == null)
                {
                    return;
                }
                // Resolves the folder in the same way as ouisItems_ItemAdd, with an extra null
                // check on Parent.
                if (ouiItem.IsRecurring == false)
                {

                    try
                    {
                        oufFolder = (MAPIFolder)ouiItem.Parent;
                    }
                    catch { }
                }
                else
                {
                    _AppointmentItem ouiTemp = null;
                    if (ouiItem.Parent != null)
                    {
                        if (ouiItem.Parent is _AppointmentItem)
                        {
                            ouiTemp = (_AppointmentItem)ouiItem.Parent;
                            if (ouiTemp != null)
                            {
                                oufFolder = (MAPIFolder)ouiTemp.Parent;
                                if (ouiTemp != null)
                                {
                                    Marshal.ReleaseComObject(ouiTemp);
                                    ouiTemp = null;
                                }

                            }
                        }
                        else
                        {
                            try
                            {
                                oufFolder = (MAPIFolder)ouiItem.Parent;
                            }
                            catch { }
                        }
                    }
                }

                
                
                // An item without the OriginalStartDate property was never stamped by
                // ouisItems_ItemAdd, so FixFields runs on it first; a false result stops
                // processing.
                if (ouiItem.UserProperties.Find("OriginalStartDate", System.Type.Missing) == null)
                {
                    if (!CBCommonCodes.CBStatic.FixFields(ouiItem))
                    {
                        return;
                    }
                }
                objCommonSetting = this.CurrCommonSettings;
                if (objCommonSetting == null)
                {
                    return;
                }
                objSettings = objCommonSetting.objCurrCommonSettings;
                if (objSettings == null)
                {
                    return;
                }
                objOLCode = new cCBOutlookCode();
                strError = objOLCode.FilledOut(ouiItem, objSettings, CBCommonCodes.CBStatic.objLang.LNGDOUBLEBOOKING, CBCommonCodes.CBStatic.objLang.LNGREQUIREPROJ, CBCommonCodes.CBStatic.objLang.LNGRECURRINGPREVENTMESSAGE);
                if (strError == CBCommonCodes.CBStatic.objLang.LNGRECURRINGPREVENTMESSAGE)
                {
                    cCommonFunctions.ShowMessageBox(strError, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    ouiItem.Delete();
                    Marshal.ReleaseComObject(ouiItem);
                    GC.Collect();
                    
                }

                // If reading a stored value throws, the defaults stay in place: year 1 for the
                // start and 0 for the duration.
                DateTime datOriginalStart = new DateTime();
                int intOriginalDuration = 0;
                try
                {
                    datOriginalStart = objCode.getOutlookItemUserPropety(ouiItem, "OriginalStartDate", datOriginalStart, OlUserPropertyType.olDateTime);

                }
                catch { }
                try
                {
                    intOriginalDuration = (int)objCode.getOutlookItemUserPropety(ouiItem, "OriginalDuration", datOriginalStart, OlUserPropertyType.olNumber);

                }
                catch { }

                strOldSubject = objCode.getOutlookItemUserPropety(ouiItem, "OldSubject", "", OlUserPropertyType.olText);

                // A failed check restores the stored start and duration. The 1910–4500 year window
                // skips the default DateTime, and a duration of 0 or less is not restored. For
                // example, with no snapshot (start in year 1, duration 0) nothing is reverted and
                // blnUpdated stays false.
                if (!string.IsNullOrEmpty(strError))
                {
                    
                    
                    
                    if (ouiItem.Start != datOriginalStart || ouiItem.Duration != intOriginalDuration)
                    {
                        if (datOriginalStart.Year > 1910 && datOriginalStart.Year < 4500)
                        {
                            ouiItem.Start = datOriginalStart;
                            blnUpdated = true;
                        }
                        if (intOriginalDuration > 0)
                        {
                            ouiItem.Duration = intOriginalDuration;
                            blnUpdated = true;
                        }
                    }
                }
                else
                {

                    // A passing check makes the current start, duration and subject the new
                    // snapshot, so a later failed check reverts to this state.
                    if (datOriginalStart != ouiItem.Start || ouiItem.Duration != intOriginalDuration)
                    {
                        objCode.setOutlookItemUserPrperty(ouiItem, "OriginalStartDate", ouiItem.Start, OlUserPropertyType.olDateTime);
                        objCode.setOutlookItemUserPrperty(ouiItem, "OriginalDuration", ouiItem.Duration, OlUserPropertyType.olNumber);
                        blnUpdated = true;
                    }
                    if (strOldSubject != ouiItem.Subject)
                    {
                        objCode.setOutlookItemUserPrperty(ouiItem, "OldSubject", ouiItem.Subject, OlUserPropertyType.olText);
                        blnUpdated = true;
                        
                    }


                    // Items without an OCID get one, which also marks the item for saving.
                    strOCID = objCode.getOutlookItemUserPropety(ouiItem, "OCID", "", OlUserPropertyType.olText);
                    if (string.IsNullOrEmpty(strOCID))
                    {
                        strOCID = CBCommonCodes.CBStatic.CreateOCID(cCommonFunctions.CurrentUser);
                        objCode.setOutlookItemUserPrperty(ouiItem, "OCID", strOCID, OlUserPropertyType.olText);
                        blnUpdated = true;
                    }
                    CBCommonCodes.CBStatic.MarkShortNotice(objSettings, ref ouiItem, true);

                }


                // Logging needs ChangeLog on and a change made here. objOldProperties holds the
                // item as it is now, and objNewProperties holds the same values with subject and
                // start taken from the snapshot. Its end is computed as start plus duration: a
                // start of 09:00 with 30 minutes gives 09:30.
                if (objSettings.ChangeLog && blnUpdated)
                {
                    CBCommonCodes.cAppItemProperties objOldProperties = new CBCommonCodes.cAppItemProperties();
                    objOldProperties.ReadFromOutlookAppItem(ref ouiItem, objSettings);
                    CBCommonCodes.cAppItemProperties objNewProperties = new CBCommonCodes.cAppItemProperties();

                    objNewProperties.ReadFromOutlookAppItem(ref ouiItem, objSettings);
                    objNewProperties.Subject = strOldSubject;
                    objNewProperties.Start = datOriginalStart;
                    objNewProperties.EndDate = datOriginalStart.AddMinutes(intOriginalDuration);
                    if (CBStatic.objChangedLog != null)
                    {
                        CBStatic.objChangedLog.CreateChangeLog(objOldProperties, objNewProperties);
                    }
                }
                // Saving fires this handler again; in the passing branch the compared values then
                // equal their stored copies, so that pass does not set blnUpdated through them.
                if (blnUpdated)
                {
                    ouiItem.Save();
                }
                GC.Collect();

            }
            catch { }

        }
        /// <summary>
        /// Used by a hack to "unlock" a locked calenderitem
        /// </summary>
        /// <param name="ouiItem"></param>
        private void DisplayNewItem(_AppointmentItem ouiItem)
        {
            if (!cCommonFunctions.LogAndCheck("DisplayNewItem", "CBClientTool.cAppItems")) return;
            try
            {
                // Subject, start, duration and categories are captured before the delete, because
                // the item can no longer be read afterwards.
                string strSubject = ouiItem.Subject;
                DateTime datDatum;
                int intDuration;
                string strCategories;
                string strEntryId = ouiItem.EntryID;

                // If the cast of Parent fails, the outer catch ends the method before anything is
                // deleted.
                MAPIFolder oufFolder = (MAPIFolder)ouiItem.Parent;

                datDatum = ouiItem.Start;
                intDuration = ouiItem.Duration;

                strCategories = ouiItem.Categories;

                try
                {
                    // If the delete fails, the method returns without creating a replacement.
                    ouiItem.Delete();
                }
                catch { return; }

                // The replacement goes into the same folder with the captured values and the
                // "ignorewriteevent" marker in BillingInformation. It is shown in an inspector and
                // not saved here.
                _AppointmentItem ouiNewItem = (_AppointmentItem)oufFolder.Items.Add("IPM.Appointment");

                ouiNewItem.BillingInformation = "ignorewriteevent";
                ouiNewItem.Subject = strSubject;

                ouiNewItem.Start = datDatum;
                ouiNewItem.Duration = intDuration;
                ouiNewItem.Categories = strCategories;
                ouiNewItem.Display();

             }
             catch { }
        }
        

    }
}
