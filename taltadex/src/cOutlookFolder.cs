/*
 * Stores identifying data for an Outlook folder and turns it into a live MAPIFolder on request.
 * GetFolder passes the entry ID, store ID and folder path to
 * cOutlookCode.trytoLoadFolderbyIDorPath; NetworkPath and Name are kept but play no part in that
 * lookup.
 */
using System;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;
using System.Diagnostics;

namespace taltadex
{
    public class cOutlookFolder
    {
        string _EntryID;

        public string EntrryID
        {
            get { return _EntryID; }
            set { _EntryID = value; }
        }
        string _StoreID;

        public string StoreID
        {
            get { return _StoreID; }
            set { _StoreID = value; }
        }

        string _FolderPath;
        public string FolderPath
        {
            get { return _FolderPath; }
            set { _FolderPath = value; }
        }

        string _NetworkPath;
        public string NetworkPath
        {
            get { return _NetworkPath; }
            set { _NetworkPath = value; }
        }

        string _Name;

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public MAPIFolder GetFolder()
        {
            MAPIFolder ReturnFolder = null;
            // Returns null when cCommonFunctions.LogAndCheck returns false. An error during the
            // lookup is logged through cErrorHandling and also gives null.
            if (!cCommonFunctions.LogAndCheck("GetFolder","FHDCommonCodes.cPFHDOutlookFolder","","")) return ReturnFolder;

            try
            {
                cOutlookCode myOutCode = new cOutlookCode();
                ReturnFolder = myOutCode.trytoLoadFolderbyIDorPath(_EntryID, _StoreID, _FolderPath);
            }
            catch (Exception e)
            {
                cErrorHandling myError = new cErrorHandling(new StackTrace(1, true), e, false);
            }

            return ReturnFolder;
        }
   
    }
}
