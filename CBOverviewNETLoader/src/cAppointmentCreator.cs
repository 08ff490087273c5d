/*
 * Opens a new, unsaved appointment in a calendar folder at a start time the overview page picks.
 * Process splits its argument into two identifiers and a start, resolves the folder through the
 * Outlook MAPI session, adds an appointment item, sets its start and shows it, then releases the
 * COM objects and reports Process_Completed. A start that will not parse, or a folder or item that
 * cannot be got, shows the failed-creation message. Exceptions outside the inner handlers go to
 * cErrorHandling without setting the result status.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CBOverviewNETLoader
{
    public class cAppointmentCreator
    {
        public DateTime start_date { get; set; }
        public string store_id { get; set; }
        public string entry_id { get; set; }

        public void Process(string strArgs)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("Process", "CBOverviewNETLoader.cAppointmentCreator", "", ""))
            {
                return;
            }
            try
            {
                string strStoreId;
                string strEntryId;
                DateTime dtStart = new DateTime();
                string[] strSplit;
                // The split makes at most three parts: the first two spaces separate the
                // identifiers, and everything after them, spaces included, stays in the third, so
                // a start written as date, space, time parses whole. With only two parts, reading
                // the third throws inside the parse guard below; with one part, reading the second
                // throws to the outer handler.
                strSplit = strArgs.Split(new char[] { ' ' }, 3);
                strStoreId = strSplit[0];
                strEntryId = strSplit[1];
                try
                {
                    dtStart = DateTime.Parse(strSplit[2]);
                }
                catch
                {
                    taltadex.cCommonFunctions.ShowMessageBox(CBCommonCodes.CBStatic.objLang.LNGFAILEDCREATEAPPOINTMENT, MessageBoxButtons.OK);
                    CBCommonCodes.CBStatic.SetResultStatus(CBCommonCodes.CBStatic.ResultState.Process_Completed);
                    return;
                }
                
                Microsoft.Office.Interop.Outlook.AppointmentItem oAppItem = null;
                // The first token is passed to GetFolderFromID as the folder's entry ID and the
                // second as the store ID, both trimmed.
                Microsoft.Office.Interop.Outlook.MAPIFolder oMemberFolder = taltadex.cCommonFunctions.OutlookApp.GetNamespace("MAPI").GetFolderFromID(strStoreId.Trim(), strEntryId.Trim());
                if (oMemberFolder != null)
                {
                    try
                    {
                        // The active explorer is switched to the target folder only under Outlook
                        // 2010, and any failure there is ignored.
                        if (taltadex.cCommonFunctions.ObjOutlookVersion == taltadex.cCommonFunctions.OutlookVersion.v2010)
                        {
                            taltadex.cCommonFunctions.OutlookApp.ActiveExplorer().CurrentFolder = oMemberFolder;
                        }
                    }
                    catch { };
                    try
                    {
                        oAppItem = oMemberFolder.Items.Add(Microsoft.Office.Interop.Outlook.OlItemType.olAppointmentItem);
                    }
                    catch
                    {
                        taltadex.cCommonFunctions.ShowMessageBox(CBCommonCodes.CBStatic.objLang.LNGFAILEDCREATEAPPOINTMENT, MessageBoxButtons.OK);
                    }
                    if (oAppItem != null)
                    {
                        // The marker stays in BillingInformation only while Start is set and the
                        // inspector opens, and is emptied once Display returns.
                        oAppItem.BillingInformation = "ignorewriteevent";
                        oAppItem.Start = dtStart;
                        try
	                    {
        		            oAppItem.Display(System.Type.Missing);
	                    }
	                    catch
	                    {
		                    taltadex.cCommonFunctions.ShowMessageBox(CBCommonCodes.CBStatic.objLang.LNGAPPOINTMENTOPENANOTHER, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        	            };
                        oAppItem.BillingInformation = "";
                    }
                }
                else
                {
                    taltadex.cCommonFunctions.ShowMessageBox(CBCommonCodes.CBStatic.objLang.LNGFAILEDCREATEAPPOINTMENT, MessageBoxButtons.OK);
                }
                // Every path that reaches here releases whatever references it holds, including
                // when Items.Add or Display failed, before the collection and the completion
                // status.
                if (oAppItem != null)
                {
                    Marshal.ReleaseComObject(oAppItem);
                }
                if (oMemberFolder != null)
                {
                    Marshal.ReleaseComObject(oMemberFolder);
                }
                oAppItem = null;
                oMemberFolder = null;
                GC.Collect();
                CBCommonCodes.CBStatic.SetResultStatus(CBCommonCodes.CBStatic.ResultState.Process_Completed);
            }
            catch (Exception exp)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), exp, false);
            };
        }
    }
}
