/*
 * Holds one attachment's identity, name, path, inline flag and bytes, and builds the Access table
 * for attachment rows linked to a parent by a caller-named column. Any failure goes to the error
 * handler instead of being thrown.
 */
using System;
using Microsoft.SharePoint.Client;
using System.Windows.Forms;
using System.Diagnostics;
namespace taltadex
{
    public class cAttachment
    {
        public string AttachmentID { get; set; }
        public string AttachmentName { get; set; }
        public string AttachmentPath { get; set; }
        public bool Isinline { get; set; }
        public string InlineImageId { get; set; }
        public Byte[] AttachmentData { get; set; } 

        //Create the Access base table
        public void CreateAccessAttachmentTable(cCreateAccessDataBase objMSAccess, string ParentTablefieldID)
        {
            // When the check fails, no table is made, and the void return gives the caller no sign
            // of it.
            if (!cCommonFunctions.LogAndCheck("CreateAccessAttachmentTable", "taltadex.cAttachment", "","")) { return; }
            try
            {
                objMSAccess.CreateTable("tblAttachments");
                objMSAccess.CreatePrimaryAutoIncrementKey("AttachmentID", "AttachmentID", "AttachmentIDPrimatyKeyTask");
                // The parent link column is a Long named by the caller, so passing "TaskID" gives
                // a TaskID column.
                objMSAccess.CreateColumn(ParentTablefieldID, ParentTablefieldID, cCommonFunctions.MSAccessDatabaseType.Long, 0, false);
                objMSAccess.CreateColumn("AttachmentFileName", "AttachmentFileName", cCommonFunctions.MSAccessDatabaseType.Text, 255, false);
                objMSAccess.CreateColumn("IsInline", "IsInline", cCommonFunctions.MSAccessDatabaseType.Boolean, 0, false);
                objMSAccess.CreateColumn("InlineId", "InlineId", cCommonFunctions.MSAccessDatabaseType.Text, 255, false);
                objMSAccess.CreateColumn("AttachmentPath", "AttachmentPath", cCommonFunctions.MSAccessDatabaseType.Text, 255, false);
                objMSAccess.CreateColumn("AttachmentType", "AttachmentType", cCommonFunctions.MSAccessDatabaseType.Long, 0, true);
            }
            catch (Exception ex)
            {
                // The exception is not rethrown, so a partly built table can remain.
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
    }
}
