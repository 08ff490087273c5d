/*
 * Exports the selected Calendar Browser appointment to a PDF file. Ribbon, toolbar, shortcut and
 * timer handlers call the parameterless ExportToPDF, which takes the current item as an
 * appointment and hands it to the overload that does the work. That overload uses the shared
 * IsExporting flag to refuse a second export while one is running. It copies the item into a
 * temporary PDFEXPORT calendar under the Inbox through SetAppProperties, tags the copy with the
 * resource name and passes it to cRedemption.ExporttoPDF. Afterwards the temporary folder is
 * deleted, and so is a PDFEXPORT folder found under Deleted Items. GetDicToReplaceinDOc builds a
 * map from document placeholders to localized texts.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Web;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Web.Script.Serialization; //Note: this is no Namespace for VB.Net. Add reference "System.Web.Extensions.dll" and edit ADXAddinModule.cs to work around this.

using taltadex.Forms;

using Outlook = Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.Outlook;

using AddinExpress.MSO;

using CBCommonCodes;
using taltadex;

namespace CBClientTool
{
    /// <summary>
    ///   Represents the entry point for the CBClientTool add-in.
    /// </summary>
    public partial class AddinModule : ADXAddinModule
    {




        //->140227
        private Dictionary<string, string> GetDicToReplaceinDOc(string strProject, string strHost, string strAttendees) {
            // Maps placeholder names to replacement text. If LogAndCheck fails the map is returned
            // empty; if an exception occurs part way, the entries added so far are returned.
            Dictionary<string, string> dicToReplace = new Dictionary<string, string>();
            if (!cCommonFunctions.LogAndCheck("GetDicToReplaceinDOc", this.GetType().FullName)) return dicToReplace;
            try
            {
                // Host and attendee entries are added only when their text is non-empty; every
                // other key is always present.
                if (!string.IsNullOrEmpty(strHost))
                {
                    dicToReplace.Add("CBUPHOST", strHost);
                }

                if (!string.IsNullOrEmpty(strAttendees))
                {
                    dicToReplace.Add("CBUPPARTICIPENTS0", strAttendees);
                }

                dicToReplace.Add("strProjects0", strProject);
                dicToReplace.Add("strOrders0", CBStatic.objLang.LNGORDER);
                dicToReplace.Add("SafeOrganizer", CBStatic.objLang.LNGORGANIZER);
                // For example, with strAttendees "12" the [ATTENDEES] token in the localized text
                // becomes "12". With null or empty text the token is removed, because Replace
                // treats a null replacement as empty.
                dicToReplace.Add("CBUPNumberOfParticipants",CBStatic.objLang.LNGNUMBEROFPARTICIPANTS.Replace("[ATTENDEES]", strAttendees));
                dicToReplace.Add("strOrdersCount", CBStatic.objLang.LNGNUMBEROFITEMS);
                dicToReplace.Add("CostCenter", CBStatic.objLang.LNGCOSTCENTER);
                dicToReplace.Add("OrderComment", CBStatic.objLang.LNGORDERCOMMENT);
                dicToReplace.Add("PlaceSetting", CBStatic.objLang.LNGPLACESETTINGS);
            }
            catch (System.Exception ex)
            {

                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
            return dicToReplace;
        } //<-140227


        private void adxRbnBtnInspSupply_PropertyChanging(object sender, ADXRibbonPropertyChangingEventArgs e) {

        }

        private void adxRibbonBtnPDF_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed) {
            try
            {
                // This is the ribbon button's entry point, and the pressed state is ignored.
                ExportToPDF();
            }
            catch (System.Exception ex)
            {
               cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
        }

        private void AddPDFExportFolder() {
            if (!cCommonFunctions.LogAndCheck("AddPDFExportFolder", this.GetType().FullName)) return;
            try
            {
                Outlook.MAPIFolder objInboxFolder = cCommonFunctions.OutlookApp.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox);
                Outlook.MAPIFolder objExportFolder = null;

                // This ensures the Inbox has a calendar subfolder named PDFEXPORT. A failure to
                // create it is ignored, so the folder may still be missing afterwards.
                objExportFolder = cCommonFunctions.GetSubFolder(objInboxFolder, "PDFEXPORT");
                if (objExportFolder == null)
                {
                    try
                    {
                        objExportFolder = objInboxFolder.Folders.Add("PDFEXPORT", Outlook.OlDefaultFolders.olFolderCalendar);
                    }
                    catch
                    {
                    }
                }
            }
            catch (System.Exception ex)
            {

                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
        }

        

        private void ExportToPDF() {
            if (!cCommonFunctions.LogAndCheck("ExportToPDF", this.GetType().FullName)) return;
            //Make sure that no recursive excecution is made. Some Exporters could require some time.
            if (IsExporting)
            {
                return;
            }
            
            cOutlookCode objOutlookCode = new cOutlookCode();
            
            Outlook._AppointmentItem objAppSelected = null;

            try
            {
                
                try
                {
                    // A current item that is not an appointment becomes null through the as cast,
                    // and a throwing call is ignored; in both cases nothing is exported.
                    objAppSelected = objOutlookCode.GetCurrentItem() as Outlook._AppointmentItem;
                }
                catch { }

                if (objAppSelected != null)
                {
                    ExportToPDF(objAppSelected);
                    // The item is released here because this method obtained it; the overload does
                    // not release its argument.
                    Marshal.ReleaseComObject(objAppSelected);
                    objAppSelected = null;
                }
            }
            catch (System.Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
        }

        private void ExportToPDF(Outlook._AppointmentItem objItem) {
            //Make sure that no recursive excecution is made. Some Exporters could require some time.
            if (IsExporting)
            {
                return;
            }
            // IsExporting is set only after LogAndCheck passes and is cleared in finally, so a
            // failed export does not block later ones.
            if (!cCommonFunctions.LogAndCheck("ExportToPDF", this.GetType().FullName, "3641")) return;
            IsExporting = true;
            
            string strResourceName = "";
            cOutlookCode objOutlookCode = new cOutlookCode();
            Outlook._AppointmentItem objAppToDelete = null;
            Outlook.MAPIFolder objInboxFolder = null;
            Outlook.MAPIFolder objExportFolder = null;
            try
            {
                //Get resource for current calendar
                if (objItem != null)
                {
                    string storeid = "";
                    Outlook.MAPIFolder objCurrentfolder = null;
                    cPerCBGroupSettings objPerCBGroupSettings = new cPerCBGroupSettings();

                    bool blnIsCBFolder = false;
                    // CheckIsCBFolder sets blnIsCBFolder and may supply the item's folder. Without
                    // a folder from it, the active explorer's current folder is used to look up
                    // the resource name.
                    CheckIsCBFolder(ref blnIsCBFolder, ref objPerCBGroupSettings, objItem,ref objCurrentfolder);
                    if (this.objCB2010 == null)
                    {
                        // objCB2010 is created on first use and kept on the module for later
                        // exports.
                        this.objCB2010 = new cCB2010();
                    }
                    if (objCurrentfolder == null)
                    {
                        //Get current folder
                        objCurrentfolder = cCommonFunctions.OutlookApp.ActiveExplorer().CurrentFolder;
                    }
                    if (objCurrentfolder != null)
                    {
                        strResourceName = objCB2010.GetCurrentCalendarName(objPerCBGroupSettings, objCurrentfolder);
                    }

                    if (objCurrentfolder != null)
                    {
                        // The folder is released once its StoreID and resource name have been
                        // read.
                        storeid = objCurrentfolder.StoreID;
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objCurrentfolder);
                        objCurrentfolder = null;
                    }
                    // Only items in a CB folder are exported; for any other item nothing further
                    // happens.
                    if (blnIsCBFolder)
                    {
                        objInboxFolder = cCommonFunctions.OutlookApp.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderInbox);
                        // This follows the same find-or-create steps as AddPDFExportFolder, with
                        // creation failures ignored.
                        objExportFolder = cCommonFunctions.GetSubFolder(objInboxFolder, "PDFEXPORT");
                        if (objExportFolder == null)
                        {
                            try
                            {
                                objExportFolder = objInboxFolder.Folders.Add("PDFEXPORT", Outlook.OlDefaultFolders.olFolderCalendar);
                            }
                            catch
                            {
                            }
                        }

                        // The copy is created in the temporary folder. SetAppProperties may swap
                        // it for one occurrence through its ref parameter, and it returns false
                        // when copying fails, which skips the export.
                        objAppToDelete = objExportFolder.Items.Add(Outlook.OlItemType.olAppointmentItem) as Outlook.AppointmentItem;
                        if(SetAppProperties(ref objAppToDelete, objItem))
                        {
                            string strfilename = "";

                            string strExportPath = CBStatic.GetAppFolder();
                            // The file name is the subject cut to 100 characters by
                            // LimitCharactersToString plus ".pdf". When the subject is empty, it
                            // is a 14-digit local timestamp in the form yyyyMMddHHmmss plus
                            // ".pdf".
                            if (string.IsNullOrEmpty(objItem.Subject))
                            {
                                strfilename = System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".pdf";
                            }
                            else
                            {
                                strfilename = cCommonFunctions.LimitCharactersToString(objItem.Subject, 100) + ".pdf";
                            }
                            cRedemption objRedemption = new cRedemption();

                            // These shared static settings are assigned on every export, before
                            // ExporttoPDF runs.
                            cCommonFunctions.ManualBrowse = true;
                            cCommonFunctions.LoaderPhrase = CBStatic.objLang.LNGPLEASEWAIT;

                            cCommonFunctions.CBRegPath = "Software\\taltadex.nu\\CalendarBrowser";
                            cCommonFunctions.FileInUseMsg = CBStatic.objLang.LNGFILEINUSED.Replace("[PRODUCT]", "Calendar Browser");

                            // The dialog offers yes or no on opening the exported booking, with a
                            // remember option, and is handed to ExporttoPDF.
                            frmMessageBox objMSGBox = new frmMessageBox(CBStatic.objLang.LNGREMEMBEROPTION, CBStatic.objLang.LNGYES, CBStatic.objLang.LNGNO, CBStatic.objLang.LNGOPENEXPORTEDITEM.Replace("[APP]", CBStatic.objLang.LNGBOOKING), CBClientTool.Properties.Resources.cb1);

                            //Add resource
                            objOutlookCode.setOutlookItemUserPrperty(objAppToDelete, "ResourceName", strResourceName, Outlook.OlUserPropertyType.olText);//Resource

                            Dictionary<string, string> dicToReplace = new Dictionary<string, string>();
                            // The copy carries the calendar name in its ResourceName user
                            // property, and this map pairs that key with its localized label.
                            dicToReplace.Add("ResourceName", CBStatic.objLang.LNGRESOURCENAME);
                            objRedemption.ExporttoPDF(strExportPath, strfilename, objAppToDelete, dicToReplace, CBStatic.objLang.LNGPDFADDINDOWNLOAD, objMSGBox);
                          
                            
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
            finally
            {
                // The flag is cleared first so that later exports stay possible even if the
                // cleanup below throws.
                IsExporting = false;
                if (objAppToDelete != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objAppToDelete);
                    objAppToDelete = null;
                }
                if (objExportFolder != null)
                {
                    try
                    {
                        // Failures while deleting the temporary folder are ignored.
                        objExportFolder.Delete();
                    }
                    catch { }

                    // A deleted folder can land under Deleted Items, so a PDFEXPORT folder found
                    // there is deleted as well.
                    Outlook.MAPIFolder objDeletedFolder = cCommonFunctions.OutlookApp.Session.GetDefaultFolder(Outlook.OlDefaultFolders.olFolderDeletedItems);
                    Outlook.MAPIFolder objJS1TempFolder = cCommonFunctions.GetSubFolder(objDeletedFolder, "PDFEXPORT");
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objDeletedFolder);
                    if (objJS1TempFolder != null)
                    {
                        try
                        {
                            objJS1TempFolder.Delete();
                        }
                        catch { }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objJS1TempFolder);
                        objJS1TempFolder = null;
                    }

                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objExportFolder);
                }
                if (objInboxFolder != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objInboxFolder);
                }

                GC.Collect();
            }
        }
    }
}
