/*
 * Shows an existing Outlook item in its own window from identifiers the overview page sends.
 * Process looks the item up through the MAPI session, displays it, releases the COM reference and
 * reports Process_Completed. Lookup exceptions are rethrown to cErrorHandling, and on that path
 * the status is not set.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CBOverviewNETLoader
{
    public class cAppointmentOpener
    {
        public string evententry_id { get; set; }

        public void Process(string strIDs)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("Process", "CBOverviewNETLoader.cAppointmentOpener", "", ""))
            {
                return;
            }
            try
            {
                string[] strSplit;
                strIDs = strIDs.Trim();
                // The argument is split on each single space. One token is looked up as an entry
                // ID with no store ID, and two or more pass the first as entry ID and the second
                // as store ID, ignoring the rest. An empty argument still gives one empty token.
                strSplit = strIDs.Split(" ".ToCharArray());
                Microsoft.Office.Interop.Outlook._AppointmentItem oProj = null;
                try
                {
                    if (strSplit.Length == 1)
                    {
                        oProj = taltadex.cCommonFunctions.OutlookApp.GetNamespace("MAPI").GetItemFromID(strSplit[0], System.Type.Missing);
                    }
                    else if (strSplit.Length > 1)
                    {
                        oProj = taltadex.cCommonFunctions.OutlookApp.GetNamespace("MAPI").GetItemFromID(strSplit[0], strSplit[1]);
                    }
                }
                catch { throw; };
                if (oProj != null)
                {
                    try
                    {
                        // A Display failure shows the open-elsewhere message instead of reaching
                        // the outer handler, so the reference is still released afterwards.
                        oProj.Display(Type.Missing);
                    }
                    catch
                    {
                        taltadex.cCommonFunctions.ShowMessageBox(CBCommonCodes.CBStatic.objLang.LNGAPPOINTMENTOPENANOTHER, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    };
                    Marshal.ReleaseComObject(oProj);
                    oProj = null;
                    GC.Collect();
                }
                CBCommonCodes.CBStatic.SetResultStatus(CBCommonCodes.CBStatic.ResultState.Process_Completed);
            }
            catch (Exception exp)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), exp, false);
            };
        }
    }
}
