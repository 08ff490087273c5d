/*
 * Keeps an open appointment inspector in step with the Calendar Browser settings of the folder its
 * item is in. Startup fills shared static state on cCommonFunctions that the other handlers read:
 * the Outlook application, the user name and version detection through SetOutlookVersion, plus a
 * fresh shared appointment dictionary. When an inspector opens or becomes active, CheckIsCBFolder
 * decides whether the item's folder is a CB folder. That result either enables the host pane item
 * or refills the project drop-down through SetDropDown, and choosing a project writes it into the
 * item's Categories. COM references fetched along the way are released explicitly, and GC.Collect
 * is called afterwards.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Diagnostics;
using AddinExpress.MSO;
using AddinExpress.OL;
using System.Reflection;
using Outlook = Microsoft.Office.Interop.Outlook;
using taltadex;
using CBCommonCodes;

namespace CBClientTool
{
    public partial class AddinModule : ADXAddinModule
    {
        private void cmbProject_OnChange(object sender, AddinExpress.MSO.IRibbonControl Control, string text)
        {
            // When LogAndCheck returns false the handler does nothing, so the item's categories
            // stay as they were.
            if (!taltadex.cCommonFunctions.LogAndCheck("cmbProject_OnChange", "CBClientTool.AddinModule", "", ""))return;
            try
            {
                Outlook._Inspector ol = null;
                dynamic oli = null;
                bool blnAppItem = false;

                cOutlookCode oc = new cOutlookCode();
                // On Outlook 2016 the item comes from GetCurrentItem. Otherwise it comes from the
                // ribbon context, which is either an inspector (its current item is used) or an
                // appointment itself.
                if (taltadex.cCommonFunctions.ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2016)
                {
                    oli = oc.GetCurrentItem();
                }
                else
                {
                    if (Control.Context is Outlook._Inspector)
                    {
                        ol = (Control.Context) as Outlook._Inspector;
                        oli = ol.CurrentItem;
                    }
                    else if (Control.Context is Outlook._AppointmentItem)
                    {
                        oli = (Control.Context);
                        // blnAppItem marks that oli is the ribbon's own context object. Such an
                        // item is saved explicitly below and is not released by this handler.
                        blnAppItem = true;
                    }
                }

                // For a recurring item whose Parent is an appointment, the category is written to
                // that parent, so it applies to the series rather than to the single occurrence.
                if (oli.IsRecurring)
                {
                    if (oli.Parent is Outlook._AppointmentItem)
                    {
                        oli = oli.Parent;
                    }
                }
                if(oli != null)
                { 
                    // The selection is applied only while the add-in treats the current folder as
                    // a CB folder and group settings are loaded.
                    if (!IsCBFolder)
                        return;
                    if (objCBGroupSettings == null)
                        return;
                    if (cmbCBProjects.Items.Count > 0)
                    {
                        // The text is looked up after ToLower, so only lower-case keys can match.
                        // Typed text that matches no project is ignored.
                        if(objCBGroupSettings.objCurrCommonSettings.Projects.Dic.ContainsKey(cmbCBProjects.Text.ToLower()))
                        { 
                            // Commas and semicolons act as category separators in Outlook, so they
                            // are replaced with ~'~ and ~{~. For example, a project "A, B" is
                            // stored as "A~'~ B" and stays one category.
                            oli.Categories = cmbCBProjects.Text.Replace(",", "~'~").Replace(";", "~{~");
                            // BillingInformation is set to its value plus five spaces and then
                            // back to the original. The final value is unchanged, but the item has
                            // received two property writes.
                            string billingInfo = oli.BillingInformation;
                            oli.BillingInformation = oli.BillingInformation + "     ";
                            oli.BillingInformation = billingInfo;
                            // Only the context appointment is saved here; an item taken from an
                            // inspector is not saved by this handler.
                            if (blnAppItem)
                                oli.Save();
                        }
                    }
                }
                if (oli != null && !blnAppItem)
                {
                    Marshal.ReleaseComObject(oli);
                }
            }
            catch (System.Exception ex)
            {
                // Errors go to cErrorHandling with the caller's stack trace, and the handler
                // returns normally.
                cErrorHandling cee = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        private void CBPane_ADXNewInspector(object inspectorObj)
        {
            try
            {
                bool blnIsCBFolder = false;
                cPerCBGroupSettings objTempCBGroupSetting = null;
                Outlook._Inspector insp = inspectorObj as Outlook._Inspector;
                Outlook.MAPIFolder fldrTemp = null;
                Outlook._AppointmentItem api = null;
                // Only appointments are passed to CheckIsCBFolder; for any other item api stays
                // null. If reading the current item throws, the handler returns before the pane
                // state is touched.
                if (insp.CurrentItem is Outlook._AppointmentItem)
                {
                    try
                    {
                        api = insp.CurrentItem as Outlook._AppointmentItem;
                    }
                    catch
                    {
                        api = null;
                        return;
                    }
                }
                bool IsoutlookFolderMatchSmartFolder = false;
                CheckIsCBFolder(ref blnIsCBFolder, ref objTempCBGroupSetting, api, ref fldrTemp);
                // The appointment is released right after the folder check; only the folder
                // reference is kept until the pane is updated.
                if (api != null)
                    Marshal.ReleaseComObject(api);
                if (blnIsCBFolder)
                {
                    // The pane is enabled only when the folder is a CB folder and its common
                    // settings have ExtraBookingInformation set. Those settings are then kept in
                    // objGroupCommonSettingForHostPane.
                    if (objTempCBGroupSetting.objCurrCommonSettings.ExtraBookingInformation)
                    {
                        objGroupCommonSettingForHostPane = objTempCBGroupSetting;
                        IsoutlookFolderMatchSmartFolder = true;
                    }
                }
                // The flag starts false, so every other case disables the item, even if an earlier
                // inspector had enabled it.
                CBPane.Items[0].Enabled = IsoutlookFolderMatchSmartFolder;
                if (fldrTemp != null)
                {   
                    Marshal.ReleaseComObject(fldrTemp);
                }
                // Collecting after the releases lets the released COM wrappers be finalized
                // promptly.
                GC.Collect();
            }
            catch (System.Exception ex)
            {
                cErrorHandling cee = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        private void AddinModule_AddinStartupComplete(object sender, System.EventArgs e)
        {
            try
            {
                // Version, application name and product name are stored on the shared
                // cCommonFunctions class before the rest of the setup.
                taltadex.cCommonFunctions.ApplicationVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                taltadex.cCommonFunctions.ApplicationName = "Calendar Browser Client Tool";
                taltadex.cCommonFunctions.ProductName = "Calendar Browser";
                // The shared appointment dictionary starts empty at each startup.
                CBCommonCodes.CBStatic.objDicAppointments = new System.Collections.Generic.Dictionary<string, CBCommonCodes.cAppItemProperties>();

                cAddinCommonCode cac = new cAddinCommonCode();
                taltadex.cCommonFunctions.Is64Bit = cac.Is64Bit(this);
                // The OutlookApp stored here is the instance that later handlers use for
                // ActiveInspector, ActiveExplorer and the session folders.
                taltadex.cCommonFunctions.OutlookApp = OutlookApp;

                cOutlookCode ooc = new cOutlookCode();
                ooc.SetOutlookVersion();

                cRedemption rdoSession = new cRedemption();
                // The user name comes from a cRedemption session, and the local reference is
                // dropped right after.
                taltadex.cCommonFunctions.CurrentUser = rdoSession.GetCurrectUserName();
                rdoSession = null;
            }
            catch (System.Exception ex)
            {
                cErrorHandling cee = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        private void AddinModule_OnRibbonBeforeLoad(object sender, AddinExpress.MSO.ADXRibbonBeforeLoadEventArgs e)
        {
            cAddinCommonCode cac = new cAddinCommonCode();
            // The ribbon XML is rewritten before Office loads it, passing CBRbnTabInsp and true to
            // ReplaceGetVisibleWithVisible.
            e.Xml = cac.ReplaceGetVisibleWithVisible(e.Xml, CBRbnTabInsp, true);
        }

        private void timInsActivate_Tick(object sender, EventArgs e)
        {
            // The timer disables itself first, so each enable gives exactly one pass, even when
            // the method returns early.
            timInsActivate.Enabled = false;
            if (!taltadex.cCommonFunctions.LogAndCheck("OlEvents_InspectorActivate", "CBClientTool.AddinModule", "", "")) return;
            Outlook.MAPIFolder fldrTemp = null;
            Outlook._AppointmentItem api = null;
            Outlook._Inspector ol = null;
            try
            {
                cPerCBGroupSettings objTempCBGroupSetting = new cPerCBGroupSettings();
                bool IsFolderCBFolder = false;
                bool blnIsoutlookFolderMatchSmartFolder = false;

                ol = taltadex.cCommonFunctions.OutlookApp.ActiveInspector();
                // With no active inspector there is nothing to update; the finally block still
                // runs.
                if (ol == null)
                {
                    return;
                }
                if (ol.CurrentItem is Outlook._AppointmentItem)
                {
                    try
                    {
                        api = ol.CurrentItem as Outlook._AppointmentItem;
                    }
                    catch
                    {
                        api = null;
                        return;
                    }
                }
                // The project list is emptied before the folder check, so a non-CB folder leaves
                // the drop-down empty.
                cmbCBProjects.Items.Clear();
                // CheckIsCBFolder fills the flag, the group settings and fldrTemp. The settings
                // are tested for null because a ref argument can be replaced by the callee.
                CheckIsCBFolder(ref blnIsoutlookFolderMatchSmartFolder, ref objTempCBGroupSetting, api, ref fldrTemp);
                if (blnIsoutlookFolderMatchSmartFolder && objTempCBGroupSetting != null)
                {
                    if (ol.CurrentItem is Outlook._AppointmentItem)
                    {
                        try
                        {
                            // The first appointment reference is released before the current item
                            // is read again; the new reference is released in finally.
                            if (api != null)
                                Marshal.ReleaseComObject(api);
                            api = ol.CurrentItem as Outlook._AppointmentItem;
                        }
                        catch
                        {
                            api = null;
                        }
                        if (api != null)
                        {
                            // With fewer than 100 projects, an item whose Categories already equal
                            // the drop-down text needs no rebuild, and the method returns. A
                            // failure while reading Categories falls through to SetDropDown.
                            if (objTempCBGroupSetting.objCurrCommonSettings.Projects.Dic.Count < 100)
                            {
                                if (cmbCBProjects.Items.Count > 0)
                                { 
                                    try
                                    { 
                                        if (cmbCBProjects.Text == api.Categories)
                                        { 
                                            return; 
                                        }
                                    }
                                    catch { }
                                }
                            }
                            SetDropDown(api, objTempCBGroupSetting, blnIsoutlookFolderMatchSmartFolder, fldrTemp);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                cErrorHandling cee = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            finally
            {
                // Folder, item and inspector are released on every path, including the early
                // returns inside try, and then GC.Collect runs.
                if (fldrTemp != null)
                {
                    Marshal.ReleaseComObject(fldrTemp);
                    fldrTemp = null;
                }
                if (api != null)
                {
                    Marshal.ReleaseComObject(api);
                    api = null;
                }
                if (ol != null)
                {
                    Marshal.ReleaseComObject(ol);
                    ol = null;
                }
                GC.Collect();
            }
        }
    }
}
