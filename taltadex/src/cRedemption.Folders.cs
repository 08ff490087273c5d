/*
 * Bridges the Outlook object model and Redemption for address and folder lookups.
 * GetOutlookContact walks the Redemption address lists and cuts parts of the list and entry IDs
 * into folder and item IDs. It tries GetItemFromID and an Email1Address search until a contact
 * turns up. PickUser shows a Redemption address book and maps the first pick through
 * GetOutlookUserDetails. The path pair strips an Exchange user's SMTP address from public folder
 * paths, GetRDOFolder reopens an Outlook folder through the RDO session, and GetFolderCreationDate
 * reads a folder date property and falls back to a file's creation time.
 */
using System;
using System.Linq;
using System.IO;
using Microsoft.Office.Interop.Outlook;
using Outlook = Microsoft.Office.Interop.Outlook;
using System.Windows.Forms;
using System.Diagnostics;
using Redemption;
using System.Runtime.InteropServices;

namespace taltadex
{
    public partial class cRedemption
    {
        /// <summary>
        /// Output contact, using a redemption AddressEntry
        /// </summary>
        /// <param name="objCaller">Redemption Address Entry</param>
        /// <returns></returns>
        Microsoft.Office.Interop.Outlook._ContactItem GetOutlookContact(Redemption.AddressEntry objCaller)
        { if (!cCommonFunctions.LogAndCheck("GetOutlookContact", "taltadex.OutlookCode.cRedemption")) { return null; }
            // Returns the first contact found, or null when LogAndCheck fails, there are no
            // address lists or nothing matches. The catch swallows errors and returns whatever was
            // found before the failure.
            Redemption.AddressList olAddrList = null;
            Redemption.AddressLists olAddrLists = null;
            Outlook.MAPIFolder fldCalled = null;
            Outlook._ContactItem objCalledContact = null;
            int lngFolder;
            string strID;
            string strGAL;
            cOutlookCode objOutlookCode = new cOutlookCode();
            try
            {
                olAddrLists = Redemption.RedemptionLoader.new_AddressLists();
                if (olAddrLists.Count == 0)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(olAddrLists);
                    return null;
                }
                // The item ID used for lookups is the entry ID's last six characters.
                // Substring(Length - 54) keeps 54 characters, and since 54 > 48, Substring(48)
                // keeps the final 6. An entry ID shorter than 54 characters throws here, so the
                // method returns null.
                strGAL = objCaller.ID.Substring(objCaller.ID.Length - 54);
                if (strGAL.Length > 48)
                {
                    strGAL = strGAL.Substring(48);
                }
                // Lists are 1-based, and the list and folder from the previous pass are released
                // before the next ones are fetched.
                for (lngFolder = 1; lngFolder <= olAddrLists.Count; lngFolder++)
                {
                    if (olAddrList != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(olAddrList); olAddrList = null; }
                    if (fldCalled != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(fldCalled); fldCalled = null; }
                    olAddrList = olAddrLists.Item(lngFolder);
                    // The list's folder is sought first by the last 48 characters of the list ID,
                    // then by the whole ID.
                    strID = olAddrList.ID.Substring(olAddrList.ID.Length - 48);
                    fldCalled = objOutlookCode.trytoLoadFolderbyIDorPath(strID);
                    if (fldCalled == null)
                    {
                        fldCalled = objOutlookCode.trytoLoadFolderbyIDorPath(olAddrList.ID);
                    }
                    if (fldCalled != null)
                    {
                        try
                        {
                            // Each lookup tries the folder's store first, then GetItemFromID
                            // without a store; an exception only means not found.
                            objCalledContact = cCommonFunctions.OutlookApp.Session.GetItemFromID(strGAL, fldCalled.StoreID);
                        }
                        catch
                        {
                        }
                        if (objCalledContact == null)
                        {
                            try
                            {
                                objCalledContact = cCommonFunctions.OutlookApp.Session.GetItemFromID(strGAL);
                            }
                            catch
                            {
                            }
                        }
                        if (objCalledContact != null) { break; }
                        // Falls back to a search on Email1Address, with single quotes doubled so
                        // an address containing one keeps the filter valid; a null address
                        // searches for an empty string.
                        objCalledContact = fldCalled.Items.Find("[Email1Address] ='" + (objCaller.Address ?? "").Replace("'", "''") + "'");
                    }
                    // A second folder is tried from the last 92 characters of the list ID, with
                    // the same two GetItemFromID attempts.
                    strID = olAddrList.ID.Substring(olAddrList.ID.Length - 92);
                    if (fldCalled != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(fldCalled); fldCalled = null; }
                    fldCalled = objOutlookCode.trytoLoadFolderbyIDorPath(strID);
                    if (fldCalled != null)
                    {
                        try
                        {
                            objCalledContact = cCommonFunctions.OutlookApp.Session.GetItemFromID(strGAL, fldCalled.StoreID);
                        }
                        catch
                        {
                        }
                        if (objCalledContact == null)
                        {
                            try
                            {
                                objCalledContact = cCommonFunctions.OutlookApp.Session.GetItemFromID(strGAL);
                            }
                            catch
                            {
                            }
                        }
                        if (objCalledContact == null)
                        {
                            // Next the item ID is taken 146 characters from the end and cut at
                            // 140. This again gives the final six characters and replaces strGAL
                            // for later passes. An entry ID shorter than 146 characters throws
                            // here and ends the search.
                            strGAL = objCaller.ID.Substring(objCaller.ID.Length - 146);
                            strGAL = strGAL.Substring(140);
                            try
                            {
                                objCalledContact = cCommonFunctions.OutlookApp.Session.GetItemFromID(strGAL, fldCalled.StoreID);
                            }
                            catch
                            {
                            }
                            if (objCalledContact == null)
                            {
                                try
                                {
                                    objCalledContact = cCommonFunctions.OutlookApp.Session.GetItemFromID(strGAL);
                                }
                                catch
                                {
                                }
                            }
                            // A hit ends the loop; otherwise the Email1Address search runs in this
                            // folder and the loop moves on to the next list.
                            if (objCalledContact != null) { break; }

                            objCalledContact = fldCalled.Items.Find("[Email1Address] ='" + (objCaller.Address ?? "").Replace("'", "''") + "'");
                        }
                        else  { break; }
                    }
                }
                // Releases the last list, the list collection and the last folder. The contact
                // itself is returned unreleased, for the caller to own.
                if (olAddrList != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(olAddrList); }
                if (olAddrLists != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(olAddrLists); }
                if (fldCalled != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(fldCalled); }
            }
            catch { }
            return objCalledContact;
        }

        /// <summary>
        /// Output user
        /// </summary>
        /// <returns></returns>
        public cUser PickUser()
        {if (!cCommonFunctions.LogAndCheck("PickUser", "taltadex.OutlookCode.cRedemption")) { return null; }
            // An empty cUser is returned when nothing is picked or an error occurs; null comes
            // back only when LogAndCheck fails.
            cUser objUser = new cUser();
            Redemption.MAPIUtils recUtil = null;
            try
            {
                SafeRecipients rec;
                Redemption.AddressEntry objAddressEntry = null;
                recUtil = Redemption.RedemptionLoader.new_MAPIUtils();
                // AuthKey is set from SAFETYCODE before the address book is shown.
                recUtil.AuthKey = SAFETYCODE;

                // Shows the address book captioned 'Pick Caller'; only the first selected
                // recipient, at index 1, is used.
                rec = recUtil.AddressBook(System.Type.Missing, "Pick Caller", true, true, 1, "=>");
                if (rec != null)
                {
                    try
                    {
                        if (rec.Count > 0)
                        {
                            objAddressEntry = rec.Item(1).AddressEntry;
                        }
                    }
                    catch { }
                    
                    if (objAddressEntry != null)
                    {
                        // GetOutlookUserDetails turns the entry into the returned cUser; if
                        // reading the selection fails, the empty one is kept.
                        objUser = GetOutlookUserDetails(objAddressEntry);
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objAddressEntry);
                    }
                    if (rec != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(rec); }
                    if (recUtil != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(recUtil); recUtil = null; }
                }
            }
            catch (System.Exception er)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), er, false);
            }
            finally
            {
                // recUtil is cleared after its release in the try. So this releases it only on
                // paths that skipped that step, such as an exception or a null selection.
                if (recUtil != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(recUtil); recUtil = null; }
            }
            return objUser;
        }

        /// <summary>
        /// Get the folder path of a standard folder without the user's address
        /// </summary>
        /// <param name="objMonitorFolder"></param>
        /// <returns></returns>
        public string GetOLFolderPathWithoutUserID(Microsoft.Office.Interop.Outlook.MAPIFolder objMonitorFolder)
        {
            // Passes the folder's FolderPath to the string overload. A null folder gives an empty
            // string, and errors are logged and give an empty string.
            if (!cCommonFunctions.LogAndCheck("GetOLFolderPathWithoutUserID", "taltadex.OutlookCode.cRedemption")) { return ""; }
            try
            {
                if (objMonitorFolder == null)
                {
                    return "";
                }
                string strPath = "";
                strPath = objMonitorFolder.FolderPath;
                strPath = GetOLFolderPathWithoutUserID(strPath);
                return strPath;
            }
            catch (System.Exception er)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), er, false);
                return "";
            }
        }

        /// <summary>
        /// Remove the Exchange user's address from a public folder path
        /// </summary>
        /// <param name="strPath"></param>
        /// <returns></returns>
        public string GetOLFolderPathWithoutUserID(string strPath)
        {
            // Only paths containing the name of the all-public-folders root, searched from index 1
            // on, are changed. The first Exchange account whose current user's SMTP address S
            // appears as ' - S\' just before that name has ' - S' removed everywhere. With root
            // name P, '\\Top - S\P\Team' becomes '\\Top\P\Team'. Without an RDO session or a
            // reachable root the path comes back unchanged; on an exception it comes back empty.
            if (!cCommonFunctions.LogAndCheck("GetOLFolderPathWithoutUserID", "taltadex.OutlookCode.cRedemption")) { return ""; }
            try
            {
                if (String.IsNullOrEmpty(strPath))
                {
                    return "";
                }
                Outlook.MAPIFolder fldPublic = null;
                RDOSession objRDOSession = null;
                RDOAccounts objAccounts = null;
                objRDOSession = GetRDOSession(true);
                if (objRDOSession != null)
                {
                    try
                    {
                        fldPublic = cCommonFunctions.OutlookApp.Session.GetDefaultFolder(OlDefaultFolders.olPublicFoldersAllPublicFolders);
                    }
                    catch { }
                }
                if (fldPublic == null)
                {
                    if (objRDOSession != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(objRDOSession); objRDOSession = null; }
                    return strPath;
                }
                if (strPath.IndexOf(fldPublic.Name, 1) > -1)
                {
                    // Each account visited is released, and the matching one is released before
                    // the loop breaks.
                    objAccounts = objRDOSession.Accounts;
                    foreach (RDOAccount objAccount in objAccounts)
                    {
                        if (objAccount.IsExchange)
                        {
                            if (strPath.IndexOf(" - " + objAccount.Session.CurrentUser.SMTPAddress + "\\" + fldPublic.Name, 1) > -1)
                            {
                                strPath = strPath.Replace(" - " + objAccount.Session.CurrentUser.SMTPAddress, "");
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(objAccount);
                                break;
                            }
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objAccount);
                    }
                }
                if (fldPublic != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(fldPublic); fldPublic = null; }
                if (objRDOSession != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(objRDOSession); objRDOSession = null; }
                if (objAccounts != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(objAccounts); objAccounts = null; }
                return strPath;
            }
            catch (System.Exception er)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), er, false);
                return "";
            }
        }

        /// <summary>
        /// Get a Redemption folder object from a standard folder
        /// </summary>
        /// <param name="oufFolder"></param>
        /// <returns></returns>
        public RDOFolder GetRDOFolder(Microsoft.Office.Interop.Outlook.MAPIFolder oufFolder)
        {
            // Reopens the Outlook folder in the RDO session by entry and store ID with flags
            // 0x200. Returns null when no session is available or anything fails.
            long lngFlags = 0x200;
            RDOFolder objRDOFolder = null;
            try
            {
                RDOSession objRDOSession = GetRDOSession(true);
                if (objRDOSession != null)
                {
                    objRDOFolder = objRDOSession.GetFolderFromID(oufFolder.EntryID, oufFolder.StoreID, lngFlags);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objRDOSession);
                }
            }
            catch { }
            return objRDOFolder;
        }

        /// <summary>
        /// Get a Redemption folder object from a standard folder
        /// </summary>
        /// <param name="oufFolder"></param>
        /// <param name="UseCacheMode"></param>
        /// <returns></returns>
        public RDOFolder GetRDOFolder(Microsoft.Office.Interop.Outlook.MAPIFolder oufFolder, bool UseCacheMode)
        {
            // Works like the overload above, except that UseCacheMode switches the flags from
            // 0x200 to 0x10.
            long lngFlags = 0x200;
            if (UseCacheMode == true)
            {
                lngFlags = 0x10;
            }
            RDOFolder objRDOFolder = null;
            try
            {
                RDOSession objRDOSession = GetRDOSession(true);
                if (objRDOSession != null)
                {
                    objRDOFolder = objRDOSession.GetFolderFromID(oufFolder.EntryID, oufFolder.StoreID, lngFlags);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objRDOSession);
                }
            }
            catch { }
            return objRDOFolder;
        }

        /// <summary>
        /// Gets Created date from Redemption folder object
        /// Optionally falls back to the creation date of a file
        /// </summary>
        /// <param name="objSafeFolder"></param>
        /// <param name="strFileToCheck"></param>
        /// <returns></returns>
        public DateTime GetFolderCreationDate(Redemption.RDOFolder objSafeFolder, string strFileToCheck)
        {
            // A date counts only when its year is above 1900, so an unread property, which keeps
            // the default year 1, falls through to the file.
            if (!cCommonFunctions.LogAndCheck("GetFolderCreationDate", "taltadex.OutlookCode.cRedemption")) { return new DateTime(); }
            DateTime dtmRedemption = new DateTime();
            try
            {
                string strSecurityFile = "";
                if (objSafeFolder[0x30070040] != null)
                {
                    dtmRedemption = objSafeFolder[0x30070040];
                }
                if (dtmRedemption.Year > 1900)
                {
                    return dtmRedemption;
                }
                // When strFileToCheck names an existing file, its creation time is returned. Its
                // text is read first, so an unreadable file throws and the property value read so
                // far is returned instead. A missing file or an empty name returns the property
                // value even if its year is 1900 or earlier.
                if (!String.IsNullOrEmpty(strFileToCheck))
                {
                    if (File.Exists(strFileToCheck))
                    {

                        strSecurityFile = System.IO.File.ReadAllText(strFileToCheck);
                        dtmRedemption = System.IO.File.GetCreationTime(strFileToCheck);
                    }
                    else
                    {
                        return dtmRedemption;
                    }
                }
            }
            catch (System.Exception er)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), er, false);
            }
            return dtmRedemption;
        }

        /// <summary>
        /// Gets Created date from standard Outlook folder object
        /// Optionally falls back to the creation date of a file
        /// </summary>
        /// <param name="oufFolder"></param>
        /// <param name="strFileToCheck"></param>
        /// <returns></returns>
        public DateTime GetFolderCreationDate(Microsoft.Office.Interop.Outlook.MAPIFolder oufFolder, string strFileToCheck)
        {
            if (!cCommonFunctions.LogAndCheck("GetFolderCreationDate", "taltadex.OutlookCode.cRedemption")) { return new DateTime(); }
            Redemption.MAPIFolder objMAPIFolder = null;
            DateTime dtmRedemption = new DateTime();
            try
            {
                string strSecurityFile = "";
                // Wraps the Outlook folder in a Redemption MAPIFolder to read the same property.
                // The same year check and file fallback as the RDOFolder overload then apply.
                objMAPIFolder = Redemption.RedemptionLoader.new_MAPIFolder();
                objMAPIFolder.Item = oufFolder;
                if (objMAPIFolder[0x30070040] != null)
                {
                    dtmRedemption = objMAPIFolder[0x30070040];
                }
                if (dtmRedemption.Year > 1900)
                {
                    // The wrapper is released on this early return and again after the file
                    // fallback.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objMAPIFolder); objMAPIFolder = null;
                    return dtmRedemption;
                }
                if (!String.IsNullOrEmpty(strFileToCheck))
                {
                    if (File.Exists(strFileToCheck))
                    {

                        strSecurityFile = System.IO.File.ReadAllText(strFileToCheck);
                        dtmRedemption = System.IO.File.GetCreationTime(strFileToCheck);
                    }
                    else
                    {
                        return dtmRedemption;
                    }
                }
                if (objMAPIFolder != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(objMAPIFolder); objMAPIFolder = null; }
            }
            catch (System.Exception er)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), er, false);
            }
            return dtmRedemption;
        }
    }
}
