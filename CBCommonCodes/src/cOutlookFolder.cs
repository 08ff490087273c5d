/*
 * Stores the identifiers of an Outlook folder (path, entry ID, store ID and name) so that the
 * folder can be found again later, and can write a parent folder's identifiers into a post item.
 * FromOutlookFolder copies the identifiers from a live MAPIFolder, and GetFolder hands the stored
 * values to cCBOutlookCode.LoadCBFolder to get a MAPIFolder back. AddParentFolderInfo records a
 * folder's entry ID, store ID and path as user properties on a post in a given root folder. Every
 * method catches its own exceptions and passes them to cErrorHandling, so failures show up only as
 * a null result or a skipped update.
 */
using System;
using Microsoft.Office.Interop.Outlook;
using System.Diagnostics;
using taltadex;
namespace CBCommonCodes
{
    public class cOutlookFolder
    {
        public string Path{get;set;}
        public string EntryID{get;set;}
        public string StoreID{get;set;}
        public string Name{get;set;}
        /// <summary>
        /// Returns the folder
        /// </summary>
        /// <returns></returns>
        public MAPIFolder GetFolder()
        {
            // When cCommonFunctions.LogAndCheck returns false, the method returns null and never
            // reaches Outlook.
            if(!cCommonFunctions.LogAndCheck("GetFolder","CBCommonCodes.cOutlookFolder",""))
            {
                return null;
            }
            try
            {
                // The stored identifiers are copied into a CBOutlookFolder so that LoadCBFolder
                // can resolve them; its second argument is passed as true.
                cCBOutlookCode CBCode = new cCBOutlookCode();
                CBOutlookFolder CBFolder = new CBOutlookFolder();
                CBFolder.EntryID = this.EntryID;
                CBFolder.StoreID = this.StoreID;
                CBFolder.FolderPath = this.Path;
                CBFolder.FolderName = this.Name;
                return CBCode.LoadCBFolder(CBFolder, true);
            }
            catch (System.Exception exc)
            {
                // StackTrace(1, true) starts at this method's caller and includes file
                // information. The exception is not rethrown, so a failed lookup looks the same to
                // callers as a folder that was not found.
                cErrorHandling objErr=new cErrorHandling(new StackTrace(1,true),exc,false);
                return null;
            }
        }
        /// <summary>
        /// Reads an outlook folder and returns the path entryID and storeid
        /// </summary>
        public void FromOutlookFolder(MAPIFolder oufFolder)
        {
            if(!cCommonFunctions.LogAndCheck("FromOutlookFolder","CBCommonCodes.cOutlookFolder",""))
            {
                return;
            }
            try
            {
                // A null folder leaves all properties unchanged. Name is never set here, so it
                // keeps whatever value it had before.
                if(oufFolder!=null)
                {
                    cRedemption red = new cRedemption();
                    // Path comes from cRedemption.GetOLFolderPathWithoutUserID, not from the
                    // folder's own FolderPath.
                    this.Path = red.GetOLFolderPathWithoutUserID(oufFolder);
                    this.EntryID=oufFolder.EntryID;
                    this.StoreID=oufFolder.StoreID;
                }
            }
            catch(System.Exception exc)
            {
                cErrorHandling objErr=new cErrorHandling(new StackTrace(1,true),exc,false);
            }
        }
        /// <summary>
        /// This function will add a calendar post from the parentFolder
        /// </summary>
        /// <param name="objParentFolder"></param>
        /// <returns></returns>
        public void AddParentFolderInfo(MAPIFolder objParentFolder,
            MAPIFolder CBRootFolder)
        {
            // The post is written into CBRootFolder. objParentFolder only supplies the subject and
            // the identifiers, and a null objParentFolder ends in the catch below.
            if(!cCommonFunctions.LogAndCheck("AddParentFolderInfo", "CBCommonCodes.cOutlookFolder",""))
            {
                return;
            }
            MAPIFolder CBCatFOlder;
            PostItem objpostItem=null;
            try
            {
                CBCatFOlder = CBRootFolder;
                if (CBCatFOlder == null)
                {
                    return;
                }
                string EntryID;
                string StoreID;
                string FolderPath;

                string objSubj = objParentFolder.Name;
                //------------------------
                //Check to se if the item already post exists.
                //------------------------
                try
                {
                    // Indexing Items by a string looks for an existing item that matches the
                    // folder name, so the same folder reuses one post. A failed lookup throws, and
                    // the empty catch turns that into the create path below.
                    objpostItem = CBCatFOlder.Items[objSubj];
                }
                catch
                {
                }
                if (objpostItem == null)
                {
                    objpostItem = CBCatFOlder.Items.Add("IPM.Post");
                }
                if (objpostItem != null)
                {
                    objpostItem.Subject = objSubj;

                    EntryID = objParentFolder.EntryID;
                    StoreID = objParentFolder.StoreID;
                    FolderPath = objParentFolder.FolderPath;
                    cOutlookCode objOlCode = new cOutlookCode();
                    // Each value is stored as a named user property on the post: cbEntryID,
                    // cbStoreID and cbOutlookPath as text, and CalendarType as an integer.
                    objOlCode.setOutlookItemUserPrperty(objpostItem, "cbEntryID", EntryID, OlUserPropertyType.olText);
                    objOlCode.setOutlookItemUserPrperty(objpostItem, "cbStoreID", StoreID, OlUserPropertyType.olText);
                    objOlCode.setOutlookItemUserPrperty(objpostItem, "cbOutlookPath", FolderPath, OlUserPropertyType.olText);
                    objOlCode.setOutlookItemUserPrperty(objpostItem, "CalendarType",CBStatic.cbCalendarType.ExistingCalendar, OlUserPropertyType.olInteger);

                    objpostItem.Save();

                    // Releasing the COM wrapper right after Save stops the item from being held
                    // until the garbage collector runs.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objpostItem);
                    objpostItem = null;
                    GC.Collect();
                }
            }
            catch(System.Exception exc)
            {
                cErrorHandling objErr=new cErrorHandling(new StackTrace(1,true),exc,false);
            }
        }
    }
}
