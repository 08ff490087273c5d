/*
 * Counts the Outlook items in a folder whose times fall in a given range, leaving out one item by
 * entry ID. It does this with a Redemption MAPITable SQL query and returns the count as a string,
 * or an empty string when the log check fails, the folder is empty, nothing matches or an error
 * occurs.
 */
namespace CBCommonCodes
{
    using Microsoft.Office.Interop.Outlook;
    using System;

    public class cCBRedemption
    {
        public string TimeBookingInfoSQL(string strCurrEntryID, DateTime dteStartTime, DateTime dteEndTime, MAPIFolder oufFolder)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("TimeBookingInfoSQL", "CBCommonCodes.cCBRedemption", "", ""))
            {
                return "";
            }
            string str2 = "";
            try
            {
                dynamic data = null;
                string strSQL;
                if (oufFolder.Items.Count <= 0)
                {
                    return "";
                }
                Redemption.MAPITable table = Redemption.RedemptionLoader.new_MAPITable();
                table.Item = oufFolder.Items;
                if (!string.IsNullOrEmpty(strCurrEntryID))
                {
                    // Single quotes in the entry ID are doubled so they cannot end the SQL string
                    // literal early; O'Neil becomes O''Neil. Leaving out this ID stops the current
                    // item from counting against itself.
                    strSQL = "Select EntryID from Folder where EntryID <> '" + strCurrEntryID.Replace("'", "''") + "' and (" + CBStatic.BuildRedemptionFilterSQL(dteStartTime, dteEndTime) + ")";
                }
                else
                {
                    strSQL = "Select EntryID from Folder where (" + CBStatic.BuildRedemptionFilterSQL(dteStartTime, dteEndTime) + ")";
                }
                try
                {
                    // A failed query is swallowed and leaves data null, so it gives an empty
                    // result rather than an exception.
                    data = table.ExecSQL(strSQL);
                }
                catch
                {
                }
                if (data != null)
                {
                    // A zero count leaves the result empty, so callers see "" for both no matches
                    // and failure; three matches give "3".
                    if (data.RecordCount > 0)
                    {
                        str2 = Convert.ToString(data.RecordCount);
                    }
                    data.Close();
                }
                data = null;
                if (table != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(table);
                }
                return str2;
            }
            catch (System.Exception)
            {
                return "";
            }
        }
    }
}
