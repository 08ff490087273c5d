/*
 * Input checks: numbers, and the SQL Server entries of the sharing dialog.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace taltadex
{
    public class cValidationClient
    {
        public bool IsNumeric(object objValue)
        {
            if (!cCommonFunctions.LogAndCheck("IsNumeric", "taltadex.cValidationClient", "", "")) return false;
            return Microsoft.VisualBasic.Information.IsNumeric(objValue);
        }

        /// <summary>
        /// Checks that server and database name are given, and user and password when blnLoginRequired;
        /// shows the matching message and returns 1 to 4 for the first one missing, 0 when all are there.
        /// </summary>
        public int SQLServerLogonValidation(bool blnExistingDB, bool blnLoginRequired, string strServer, string strDatabase, string strUser, string strPassword,
                                            string strMsgServer, string strMsgDatabase, string strMsgUser, string strMsgPassword)
        {
            if (!cCommonFunctions.LogAndCheck("SQLServerLogonValidation", "taltadex.cValidationClient", "", "")) return -1;
            try
            {
                string[] strValues = { strServer, strDatabase, blnLoginRequired ? strUser : "-", blnLoginRequired ? strPassword : "-" };
                string[] strMessages = { strMsgServer, strMsgDatabase, strMsgUser, strMsgPassword };
                for (int i = 0; i < strValues.Length; i++)
                {
                    if (string.IsNullOrEmpty((strValues[i] ?? "").Trim()))
                    {
                        cCommonFunctions.ShowMessageBox(strMessages[i], MessageBoxButtons.OK);
                        return i + 1;
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return -1;
            }
        }
    }
}
