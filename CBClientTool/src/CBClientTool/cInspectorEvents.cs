/*
 * Reacts to Outlook item events for an appointment open in an inspector, and acts only while the
 * module reports the current folder as a CB folder. Of the overrides, only ProcessClose and
 * ProcessWrite have bodies. Both take the active inspector's current item and leave
 * non-appointments alone. They then get the group's common settings from the module and run
 * cCBOutlookCode.FilledOut, whose non-empty result is shown to the user. On such a result, close
 * either lets the user retry or discards the item, and write blocks the save. On a clean result,
 * write stamps user properties, sends mail through the module and updates the cached snapshots in
 * CBStatic.objDicAppointments. Both handlers release the COM references they take and force a
 * garbage collection when their try block ends.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using taltadex;
using AddinExpress.MSO;
using System.Diagnostics;
using CBCommonCodes;


namespace CBClientTool
{
    public class cInspectorEvents : AddinExpress.MSO.ADXOutlookItemEvents
    {
        private AddinModule addinmodule;
        /// <summary>
        /// Set when the open appointment is to be thrown away: on close for a small item or a
        /// Cancel answer, and on write for a Cancel answer. While true, ProcessClose skips the
        /// checks and the cache removal.
        /// </summary>
        bool blnAboutToDiscard = false;

        /// <summary>
        /// The module passed in must be an AddinModule; any other ADXAddinModule makes this cast
        /// throw InvalidCastException, because the handlers need its members.
        /// </summary>
        public cInspectorEvents(AddinExpress.MSO.ADXAddinModule module) : base(module)
        {
            addinmodule = (AddinModule)module;

        }

        public override void ProcessAttachmentAdd(object attachment)
        {

        }

        public override void ProcessAttachmentRead(object attachment)
        {

        }

        public override void ProcessBeforeAttachmentSave(object attachment, AddinExpress.MSO.ADXCancelEventArgs e)
        {

        }

        public override void ProcessBeforeCheckNames(AddinExpress.MSO.ADXCancelEventArgs e)
        {

        }

        public override void ProcessClose(AddinExpress.MSO.ADXCancelEventArgs e)
        {
            // When LogAndCheck returns false, the handler does nothing and the close goes ahead
            // unhindered.
            if (!cCommonFunctions.LogAndCheck("ProcessClose", "CBClientTool.cInspectorEvents", "", "")) return;

            try
            {
                if (addinmodule.IsCurrentFolderCB())
                {
                    Inspector objInspector;
                    cSettings objSettings;
                    cPerCBGroupSettings objGroupSettings;

                    // The item comes from the application's active inspector rather than from the
                    // event itself, so the handler works on whatever inspector is active when the
                    // close fires.
                    objInspector = addinmodule.OutlookApp.ActiveInspector();

                    if (objInspector != null)
                    {
                        object objItem = objInspector.CurrentItem;
                        if (objItem is _AppointmentItem)
                        {
                            _AppointmentItem objCurrAppItem = (_AppointmentItem)objItem;

                            if (objCurrAppItem != null)
                            {
                                // Size is checked before any validation. For example, an
                                // appointment of Size 100 marks itself for discard and skips the
                                // checks, while one of Size 400 goes on to FilledOut.
                                if (objCurrAppItem.Size < 150) 
                                {
                                    blnAboutToDiscard = true;
                                }

                                if (!blnAboutToDiscard)
                                {
                                    objGroupSettings = addinmodule.getGroupSettings();
                                    // Without group settings, or without their common settings,
                                    // nothing can be checked, so the close goes ahead after both
                                    // references are released.
                                    if (objGroupSettings == null)
                                    {
                                        Marshal.ReleaseComObject(objCurrAppItem);
                                        Marshal.ReleaseComObject(objInspector);
                                        return;
                                    }

                                    objSettings = objGroupSettings.objCurrCommonSettings;

                                    if (objSettings == null)
                                    {
                                        Marshal.ReleaseComObject(objCurrAppItem);
                                        Marshal.ReleaseComObject(objInspector);
                                        return;
                                    }

                                    string strQuestion;
                                    cCBOutlookCode objCC = new cCBOutlookCode();

                                    strQuestion = objCC.FilledOut(objCurrAppItem, objSettings, CBStatic.objLang.LNGDOUBLEBOOKING, CBStatic.objLang.LNGREQUIREPROJ, CBStatic.objLang.LNGRECURRINGPREVENTMESSAGE);

                                    if (!String.IsNullOrEmpty(strQuestion))
                                    {
                                        DialogResult drResult;

                                        // Retry keeps the inspector open by cancelling the close;
                                        // Cancel marks the item for discard and closes it with
                                        // olDiscard, dropping the edits.
                                        drResult = cCommonFunctions.ShowMessageBox(strQuestion, MessageBoxButtons.RetryCancel);

                                        if (drResult == DialogResult.Cancel)
                                        {
                                            blnAboutToDiscard = true;
                                            objCurrAppItem.Close(OlInspectorClose.olDiscard);

                                        }
                                        else
                                        {
                                            e.Cancel = true;
                                        }
                                    }
                                    else
                                    {
                                        // A close that passes the checks removes the item's cached
                                        // snapshot, keyed by EntryID; an item without an EntryID
                                        // is skipped.
                                        if (objSettings.ChangeLog)
                                        {
                                            if (!String.IsNullOrEmpty(objCurrAppItem.EntryID))
                                            {

                                                if (CBStatic.objDicAppointments.ContainsKey(objCurrAppItem.EntryID))
                                                {
                                                    CBStatic.objDicAppointments.Remove(objCurrAppItem.EntryID);
                                                }
                                            }
                                        }

                                    }
                                }
                                // objItem and objCurrAppItem are the same reference, so this one
                                // release covers the item; a non-appointment item is released in
                                // the else branch instead.
                                Marshal.ReleaseComObject(objCurrAppItem);
                                objCurrAppItem = null;
                            }
                        }
                        else if (objItem != null)
                            Marshal.ReleaseComObject(objItem);
                        Marshal.ReleaseComObject(objInspector);
                        objInspector = null;
                    }
                }
            }

            catch
            {
            }
            finally
            {
                // Runs on every path that entered the try, early returns included.
                GC.Collect();
            }

        }

        public override void ProcessCustomAction(object action, object response, AddinExpress.MSO.ADXCancelEventArgs e)
        {

        }

        public override void ProcessCustomPropertyChange(string name)
        {

        }

        public override void ProcessForward(object forward, AddinExpress.MSO.ADXCancelEventArgs e)
        {

        }

        public override void ProcessOpen(AddinExpress.MSO.ADXCancelEventArgs e)
        {

        }


        public override void ProcessPropertyChange(string name)
        {


        }

        public override void ProcessRead()
        {

        }

        public override void ProcessReply(object response, AddinExpress.MSO.ADXCancelEventArgs e)
        {
        }

        public override void ProcessReplyAll(object response, AddinExpress.MSO.ADXCancelEventArgs e)
        {
        }

        public override void ProcessSend(AddinExpress.MSO.ADXCancelEventArgs e)
        {


        }

        public override void ProcessWrite(AddinExpress.MSO.ADXCancelEventArgs e)
        {
            // A one-shot bypass: when HostWriteEvent is set, this write goes through with no
            // checks and the flag is cleared, so only one write is skipped per setting. The flag
            // is tested before LogAndCheck, so that write never reaches LogAndCheck.
            if (CBStatic.HostWriteEvent)
            {
                CBStatic.HostWriteEvent = false;
                return; // Do not call the proceedure below.
            }

            if (!cCommonFunctions.LogAndCheck("ProcessWrite", "CBClientTool.cInspectorEvents", "", "")) return;

            try
            {

                cCBOutlookCode objOL;
                DialogResult drResult;
                string strErrorString;
                string strOCID = "";
                
                if (addinmodule.IsCurrentFolderCB())
                {

                    Inspector objInspector;
                    cSettings objSettings;
                    cPerCBGroupSettings objGroupSettings;
                    
                    objInspector = addinmodule.OutlookApp.ActiveInspector();

                    if (objInspector != null)
                    {
                        object objItem = objInspector.CurrentItem;
                        if (objItem is _AppointmentItem)
                        {
                            _AppointmentItem objCurrAppItem = (_AppointmentItem)objItem;

                            // A new item with no EntryID whose BillingInformation is
                            // "ignorewriteevent" is treated as a marker: the text is cleared and
                            // the write goes ahead with no checks. An already saved item with that
                            // value is validated as usual.
                            if (String.IsNullOrEmpty(objCurrAppItem.EntryID))
                            {
                                if (objCurrAppItem.BillingInformation == "ignorewriteevent")
                                {
                                    objCurrAppItem.BillingInformation = "";
                                    Marshal.ReleaseComObject(objCurrAppItem);
                                    objCurrAppItem = null;
                                    Marshal.ReleaseComObject(objInspector);
                                    objInspector = null;
                                    System.Diagnostics.Debug.Print("Write event was not approved due to a cancel flag");
                                    return;
                                }
                            }



                            if (objCurrAppItem != null)
                            {
                                objGroupSettings = addinmodule.getGroupSettings();
                                if (objGroupSettings == null)
                                {
                                    Marshal.ReleaseComObject(objCurrAppItem);
                                    Marshal.ReleaseComObject(objInspector);
                                    return;
                                }

                                objSettings = objGroupSettings.objCurrCommonSettings;

                                if (objSettings == null)
                                {
                                    Marshal.ReleaseComObject(objCurrAppItem);
                                    Marshal.ReleaseComObject(objInspector);
                                    return;
                                }

                                objOL = new cCBOutlookCode();

                                // The same FilledOut check as in ProcessClose, with the same three
                                // language texts.
                                strErrorString = objOL.FilledOut(objCurrAppItem, objSettings, CBStatic.objLang.LNGDOUBLEBOOKING, CBStatic.objLang.LNGREQUIREPROJ, CBStatic.objLang.LNGRECURRINGPREVENTMESSAGE);
                                if (!String.IsNullOrEmpty(strErrorString))
                                {

                                    drResult = cCommonFunctions.ShowMessageBox(strErrorString, MessageBoxButtons.RetryCancel);

                                    // On a failed check the save is cancelled whatever the answer:
                                    // Retry leaves the inspector open for editing, and Cancel
                                    // throws the item away.
                                    e.Cancel = true;

                                    if (drResult == DialogResult.Cancel)
                                    {
                                        blnAboutToDiscard = true;
                                        // A small item is deleted outright; a larger one is closed
                                        // with olDiscard, which drops its unsaved changes and
                                        // keeps what was stored before.
                                        if (objCurrAppItem.Size < 150) // Then closing would ask the user to save. It closes the inspector.
                                        {
                                            objCurrAppItem.Delete();
                                        }
                                        else
                                        {
                                            objCurrAppItem.Close(OlInspectorClose.olDiscard);
                                        }
                                    }

                                }
                                else
                                {
                                    // The success path runs in this order: short-notice marking,
                                    // OldSubject set to the subject being saved, extra booking
                                    // properties saved from the pane form, the module's SendEmail,
                                    // then the fixed-field properties and the change log.
                                    CBStatic.MarkShortNotice(objSettings, ref objCurrAppItem, true);

                                    cOutlookCode objOL2;
                                    string strSC;

                                    objOL2 = new cOutlookCode();

                                    objOL2.setOutlookItemUserPrperty(objCurrAppItem, "OldSubject", objCurrAppItem.Subject, OlUserPropertyType.olText);

                                    if (objSettings.ExtraBookingInformation)
                                    {
                                        CBFormHost objFormHost;
                                        // When GetForm yields no CBFormHost for this inspector,
                                        // the as-cast gives null and the extra properties are not
                                        // saved.
                                        objFormHost = addinmodule.CBPaneHost.GetForm(objInspector) as CBFormHost;
                                        if (objFormHost != null)
                                        {
                                            objFormHost.SaveExtraProperties();
                                        }
                                    }
                                    addinmodule.SendEmail(objCurrAppItem);
                                    // The organizer, original start, duration and OCID properties
                                    // are written only when FixFields returns true.
                                    if (CBStatic.FixFields(objCurrAppItem))
                                    {
                                        strSC = objOL2.getOutlookItemUserPropety(objCurrAppItem, "SafeOrganizer", "", OlUserPropertyType.olText); // Safe organizer is the organizer in case there were no resources included.
                                        // SafeOrganizer and OCID are filled only when empty, so
                                        // the first saving user and the first OCID stay with the
                                        // item across later saves; OriginalStartDate and
                                        // OriginalDuration are rewritten on each such save.
                                        if (String.IsNullOrEmpty(strSC))
                                        {
                                            objOL2.setOutlookItemUserPrperty(objCurrAppItem, "SafeOrganizer", cCommonFunctions.CurrentUser, OlUserPropertyType.olText);
                                        }
                                        objOL2.setOutlookItemUserPrperty(objCurrAppItem, "OriginalStartDate", objCurrAppItem.Start, OlUserPropertyType.olDateTime);
                                        objOL2.setOutlookItemUserPrperty(objCurrAppItem, "OriginalDuration", objCurrAppItem.Duration, OlUserPropertyType.olInteger);
                                        strOCID = objOL2.getOutlookItemUserPropety(objCurrAppItem, "OCID", "", OlUserPropertyType.olText);
                                        if (String.IsNullOrEmpty(strOCID))
                                        {
                                            strOCID = CBStatic.CreateOCID(cCommonFunctions.CurrentUser);
                                            objOL2.setOutlookItemUserPrperty(objCurrAppItem, "OCID", strOCID, OlUserPropertyType.olText);
                                        }
                                    }
                                    if (objSettings.ChangeLog)
                                    {
                                        // Only an item already saved, with an EntryID, that has a
                                        // cached snapshot gets a change-log entry; an item missing
                                        // from the cache is neither logged nor added to it.
                                        if (!String.IsNullOrEmpty(objCurrAppItem.EntryID))
                                        {
                                            cAppItemProperties objAppItemProp;
                                            objAppItemProp = new cAppItemProperties();
                                            objAppItemProp.ReadFromOutlookAppItem(ref objCurrAppItem, objSettings);

                                            if (CBStatic.objDicAppointments.ContainsKey(objCurrAppItem.EntryID))
                                            {
                                                cAppItemProperties objAppItemPropOld;
                                                objAppItemPropOld = CBStatic.objDicAppointments[objCurrAppItem.EntryID];
                                                // A null change log skips only the log entry; the
                                                // cache is still updated.
                                                if (CBStatic.objChangedLog != null)
                                                {
                                                    CBStatic.objChangedLog.CreateChangeLog(objAppItemProp, objAppItemPropOld);

                                                }

                                                // The new snapshot replaces the old one, so on a
                                                // third save the comparison is against the second
                                                // save's state, not the first.
                                                CBStatic.objDicAppointments[objCurrAppItem.EntryID] = objAppItemProp;
                                            }
                                        }
                                    }
                                }
                                Marshal.ReleaseComObject(objCurrAppItem);
                                objCurrAppItem = null;
                            }
                        }
                        else if (objItem != null)
                            Marshal.ReleaseComObject(objItem);
                        Marshal.ReleaseComObject(objInspector);
                        objInspector = null;
                    }

                }

            }
            
            catch (System.Exception ex)
            {
                // StackTrace(1, true) skips this method's frame and captures file and line
                // information for the error report.
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            finally
            {
                // Runs after each write that reached the try, whether it returned early, failed or
                // succeeded.
                GC.Collect();

            }
        }

        public override void ProcessBeforeDelete(object item, AddinExpress.MSO.ADXCancelEventArgs e)
        {

        }


        public override void ProcessAttachmentRemove(object attachment)
        {

        }

        public override void ProcessBeforeAttachmentAdd(object attachment, AddinExpress.MSO.ADXCancelEventArgs e)
        {

        }

        public override void ProcessBeforeAttachmentPreview(object attachment, AddinExpress.MSO.ADXCancelEventArgs e)
        {

        }

        public override void ProcessBeforeAttachmentRead(object attachment, AddinExpress.MSO.ADXCancelEventArgs e)
        {

        }

        public override void ProcessBeforeAttachmentWriteToTempFile(object attachment, AddinExpress.MSO.ADXCancelEventArgs e)
        {

        }

        public override void ProcessUnload()
        {
        }

        public override void ProcessBeforeAutoSave(AddinExpress.MSO.ADXCancelEventArgs e)
        {

        }

        public override void ProcessBeforeRead()
        {

        }

        public override void ProcessAfterWrite()
        {

        }

    }
}
