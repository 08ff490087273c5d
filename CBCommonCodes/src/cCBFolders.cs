using System;
using Microsoft.Office.Interop.Outlook;
using taltadex;

namespace CBCommonCodes
{
    public class cCBFolders
    {
        /// <summary>
        /// Root Folder
        /// </summary>
        private MAPIFolder RootFolder;
        /// <summary>
        /// Get and set OutLook Folder Name
        /// </summary>
        public string OLFolderName { get; set; }
        /// <summary>
        /// Network Folder Path
        /// </summary>
        public string NetworkPath { get; set; }
        /// <summary>
        /// Get and set Outlook Folder path
        /// </summary>
        public string OLFolderPath { get; set; }
        /// <summary>
        /// Get and set outlook folder Entry ID
        /// </summary>
        public string OlFolderEntryID { get; set; }
        /// <summary>
        /// Get and set Outlook Folder Store ID
        /// </summary>
        public string OLFolderStoreID { get; set; }
        /// <summary>
        /// Get Root OutLook Folder
        /// </summary>
        public MAPIFolder GetRootFOlder()
        {
            if (cCommonFunctions.LogAndCheck("GetRootFOlder", "CBCommonCodes.cCBFolders", "", "") == false)
            {
                return null;
            }
            try
            {
                CBOutlookFolder objCBFolder = new CBOutlookFolder();

                if (RootFolder == null)
                {
                    objCBFolder.EntryID = OlFolderEntryID;
                    objCBFolder.FolderPath = OLFolderPath;
                    objCBFolder.NetworkPath = NetworkPath;
                    objCBFolder.StoreID = OLFolderStoreID;

                    cCBOutlookCode objProgCode = new cCBOutlookCode();
                    RootFolder = objProgCode.LoadCBFolder(objCBFolder, true);
                }
                return RootFolder;
            }
            catch (System.Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return null;
            }
        }

    }
}
