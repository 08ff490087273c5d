/*
 * Reads, imports and exports mail items through Redemption and this class's GetSafeItem and
 * GetRDOSession helpers. GetSafeBody takes the body from the object GetSafeItem returns, and falls
 * back to the item's own Body when that object is null. ImportEmail creates an item in an Outlook
 * folder and loads a .msg file into it. ExportEmail saves an item to a .msg file named from a
 * timestamp and returns that file's path.
 */
namespace taltadex
{
    using System;
    using Redemption;

    public partial class cRedemption
    {

        /// <summary>
        /// Returns an empty string when LogAndCheck fails, when ObjItem is null, or when reading
        /// either body throws. Errors here are swallowed and do not reach cErrorHandling.
        /// </summary>
        public string GetSafeBody(dynamic ObjItem)
        {
            if (!cCommonFunctions.LogAndCheck("GetCurrentBody", "FolderHelpDeskClientTool.frmFHDHTML", "", ""))
            {
                return "";
            }
            string functionReturnValue = "";
            try
            {
                if (ObjItem != null)
                {
                    dynamic GetSafeBodyRet = GetSafeItem(ObjItem);
                    if (GetSafeBodyRet != null)
                    {
                        functionReturnValue = GetSafeBodyRet.Body;
                    }
                    else
                    {

                        functionReturnValue = ObjItem.Body;
                    }
                }
            }
            catch
            {
            }
            return functionReturnValue;
        }


        /// <summary>
        /// The Outlook folder is opened in the RDO session by its EntryID and StoreID. On success
        /// the objects are released from the innermost outward; on failure the error is reported
        /// and whichever objects exist are released in the catch.
        /// </summary>
        public void ImportEmail(string MSGPath, Microsoft.Office.Interop.Outlook.MAPIFolder FoldertoImport)
        {
            Redemption.RDOSession RDOSession = null;
            Redemption.RDOFolder DestinationFolder = null;
            Redemption.RDOMail MSGDestination = null;
            try
            {
                RDOSession = GetRDOSession(true);
                if (RDOSession != null)
                {
                    DestinationFolder = ((Redemption.IRDOSession)RDOSession).GetFolderFromID(FoldertoImport.EntryID, FoldertoImport.StoreID, Type.Missing);
                    if (DestinationFolder != null)
                    {
                        // The new item is created in the destination folder, then Import fills it
                        // from MSGPath and Save stores it.
                        MSGDestination = ((Redemption.IRDOItems)DestinationFolder.Items).Add(Type.Missing);
                        if (MSGDestination != null)
                        {
                            ((Redemption.IRDOMail)MSGDestination).Import(MSGPath, Type.Missing);
                            MSGDestination.Save();
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(MSGDestination);
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(DestinationFolder);
                    }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(RDOSession);
                }

            }
            catch (Exception SendExc)
            {
                new cErrorHandling(new System.Diagnostics.StackTrace(1, true), SendExc, false);
                if (MSGDestination != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(MSGDestination);
                if (DestinationFolder != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(DestinationFolder);
                if (RDOSession != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(RDOSession);
            }
        }


        /// <summary>
        /// Returns the full path of the saved file. It returns an empty string when GetSafeItem
        /// returns null or when any step throws.
        /// </summary>
        public string ExportEmail(dynamic ObjExportMail, string ExportFolderPath)
        {
            string tempEntryID = "";
            try
            {
                dynamic SelectedMail = GetSafeItem(ObjExportMail);
                if (SelectedMail != null)
                {
                    if (!System.IO.Directory.Exists(ExportFolderPath))
                    {
                        // Creates the folder if it not exists, not using any error preventing code as at the moment
                        System.IO.Directory.CreateDirectory(ExportFolderPath);
                    }
                    // The format yyyyMMddHHmmssfff gives a 17-digit name that goes down to
                    // milliseconds, and any existing file with that name is deleted before saving.
                    string SaveFileName2 = System.DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".msg";
                    tempEntryID = System.IO.Path.Combine(ExportFolderPath, SaveFileName2);
                    if (System.IO.File.Exists(tempEntryID))
                    {
                        // Deletes the old file just in case it exists 
                        System.IO.File.Delete(tempEntryID);
                    }
                    SelectedMail.SaveAs(tempEntryID);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(SelectedMail);
                }
            }
            catch (Exception ExportExc)
            {
                // The path is cleared on failure, so callers see an empty string even if the path
                // was already built.
                tempEntryID = "";
                new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ExportExc, false);
            }
            return tempEntryID;
        }

    }
}
