/*
 * Wraps the Outlook object model for the add-in: it reads and writes named user properties on
 * items, including long text split across numbered properties, finds folders by entry ID, path
 * text or shared mailbox, and reads the current explorer or inspector item. Most public methods
 * first call cCommonFunctions.LogAndCheck and return a neutral value (null, empty string, false or
 * the caller's default) when it fails, then either log errors through cErrorHandling or swallow
 * them. The path text built by GetFullOLFolderPath has the same \\Store\Folder\Sub form that
 * getFolderFromOutlookPath splits apart, and trytoLoadFolderbyIDorPath falls back to that form
 * when entry IDs fail. Outlook calls go through the shared cCommonFunctions.OutlookApp, except in
 * CloseActiveInspector, which creates its own OL.Application. A registry status written by
 * ShowDialogIfOutlookCrashedLastRun at startup and by SetOLClosedStatusToReg at shutdown detects a
 * session that ended without the closing write.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using OL = Microsoft.Office.Interop.Outlook;
using System.IO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using AddinExpress.Outlook;

namespace taltadex
{
    /// <summary>
    /// The only instance state is the registry subkey below; every method works on Outlook objects
    /// passed in or reached through cCommonFunctions, so an instance can be created wherever a call
    /// is needed.
    /// </summary>
    public class cOutlookCode
    {
        /// <summary>
        /// Registry subkey given to cCommonFunctions.GetValuesFromReg and SetValuesToReg for the
        /// "Outlook Status" and "AllowOLAddinsDialogShow" values used by the start and close
        /// handling.
        /// </summary>
        private string strRegPath = "Software\\taltadex.nu";
         #region Get / Set programatic item
        /// <summary>
        /// Get Outlook Item based On UserProperty And Value
        /// </summary>
        /// <param name="UserPropertyName"> UserPropertyName to serach</param>
        /// <param name="value">Value to Find</param>
        /// <returns>Found Item</returns>
        public dynamic GetOutlookItemFromUserProperty(string propertyName, string value, OL.MAPIFolder objOFolder,string ReinstallMessage)
        {
            // When the check fails, null is returned without any search.
            if (!cCommonFunctions.LogAndCheck("GetOutlookItemFromUserProperty", "taltadex.OutlookCode.cOutlookCode"))
            {
                return null;
            }
            try
            {
                object objItem = null;
                cRedemption oR=new cRedemption();
                // cRedemption searches objOFolder for an item whose propertyName equals value and
                // yields its EntryID; an empty or null ID means no match. ReinstallMessage is
                // passed along unchanged.
                string strID=oR.getEntryIDbyItemUserPropertyNValue(propertyName, value, objOFolder, ReinstallMessage);
                if (!string.IsNullOrEmpty(strID))
                {
                    try
                    {
                        // The EntryID is opened through the shared session; if that open throws,
                        // the result is null instead of an exception.
                        objItem = cCommonFunctions.OutlookApp.Session.GetItemFromID(strID);
                    }
                    catch
                    {
                        objItem = null;
                    }
                   
                }
                return objItem;
            }
            catch (Exception e)
            {
                // StackTrace(1, true) skips this method's own frame, so the report starts at the
                // caller; the caller then gets null.
                cErrorHandling Error = new cErrorHandling(new StackTrace(1, true), e, false);
                return null;
            }
        }
        /// <summary>
        /// Get Outlook Folder From Outlook Path
        /// </summary>
        /// <param name="outlookpath">Outlook Path</param>
        /// <returns>MAPIFolder</returns>
        public OL.MAPIFolder getFolderFromOutlookPath(string outlookPath)
        {
            if (!cCommonFunctions.LogAndCheck("getFolderFromOutlookPath", "taltadex.OutlookCode.cOutlookCode"))
            {
                return null;
            }
            // Two path forms are handled. With backslashes, "\\Store\Inbox\Sub" splits into ["",
            // "", "Store", "Inbox", "Sub"]: index 2 names the top-level store and each later
            // non-empty segment is descended through cCommonFunctions.GetSubFolder. Text without a
            // backslash is taken as a recipient name whose shared Inbox is opened. PropertyName
            // keeps the segment being resolved so an error report names it.
            string PropertyName = "";
            OL.Recipient FolderRecipientObj = null;
            OL.MAPIFolder TmpFolder = null;
            try
            {

                // An empty path skips every lookup and the method returns null.
                if (outlookPath != "")
                {
                    string[] paths = outlookPath.Split("\\".ToCharArray());
                    if (paths.Length > 1)
                    {
                        try
                        {
                            // Top-level stores are looked up by display name on the session's
                            // Folders collection.
                            TmpFolder = cCommonFunctions.OutlookApp.Session.Folders[paths[2]];
                        }
                        catch
                        {
                            // When the store name is not found directly, a fallback retries with
                            // the name followed by " - " and the SMTP address of each Exchange
                            // account's current user.
                            cRedemption oR = new cRedemption();
                            OL.MAPIFolder replicaFolder = null;
                            try
                            {
                                replicaFolder = cCommonFunctions.OutlookApp.Session.GetDefaultFolder(OL.OlDefaultFolders.olPublicFoldersAllPublicFolders);
                            }
                            catch
                            {
                            }
                            // The fallback runs only when an All Public Folders root exists and
                            // its FolderPath contains paths[2], compared case-insensitively.
                            if (replicaFolder != null)
                            {
                                if (replicaFolder.FolderPath.ToLower().Contains(paths[2].ToLower()))
                                {
                                    // GetRDOSession(true) supplies the Redemption session whose
                                    // Accounts are enumerated; a null session leaves TmpFolder
                                    // null.
                                    Redemption.RDOSession session = oR.GetRDOSession(true);
                                    if (session != null)
                                    {
                                        foreach (Redemption.RDOAccount oAccount in session.Accounts)
                                        {
                                            if(oAccount.IsExchange)
                                            {
                                                // Candidate store name is paths[2] + " - " + that
                                                // account's SMTP address; the first name the session
                                                // resolves ends the loop.
                                                string strPath = paths[2] + " - " + oAccount.Session.CurrentUser.SMTPAddress;
                                                try
                                                {
                                                    TmpFolder = cCommonFunctions.OutlookApp.Session.Folders[strPath];
                                                    if (TmpFolder != null)
                                                    {
                                                        break;
                                                    }
                                                }
                                                catch
                                                {
                                                }
                                               
                                            }
                                            // Accounts are released as the loop moves past them;
                                            // the break above leaves before this line.
                                            Marshal.ReleaseComObject(oAccount);
                                        }
                                    }
                                }
                            }
                        }
                       
                        // Descent starts at index 3 because indexes 0 and 1 are the empty strings
                        // before the leading \\ and index 2 is the store. Empty segments, such as
                        // one left by a trailing backslash, are skipped without changing
                        // TmpFolder.
                        for (int FldCntr = 3; FldCntr < paths.Length; FldCntr++)
                        {
                            if (paths[FldCntr] != "")
                            {
                                PropertyName = paths[FldCntr];
                                TmpFolder = cCommonFunctions.GetSubFolder(TmpFolder, paths[FldCntr], false);
                            }
                        }

                    }
                    else
                    {
                        //Shared Folder

                        try
                        {
                            // A single-segment path is resolved as a recipient and that
                            // recipient's default Inbox is opened; any failure returns null at
                            // once, and the finally block still releases the recipient.
                            FolderRecipientObj = cCommonFunctions.OutlookApp.Session.CreateRecipient(paths[0]);
                            TmpFolder = cCommonFunctions.OutlookApp.Session.GetSharedDefaultFolder(FolderRecipientObj, OL.OlDefaultFolders.olFolderInbox);
                        }
                        catch
                        {
                            return null;
                        }
                    }
                }


            }
            catch (Exception ex)
            {
                // The report carries the whole path and the last segment being resolved when the
                // error occurred.
                cErrorHandling Error = new cErrorHandling(new StackTrace(1, true), ex, false, "outlookPath = " + outlookPath + Environment.NewLine + "errorextrainfo = " + PropertyName);
                return null;
            }
            finally
            {
                // Only the recipient created for the shared-folder case is released; the returned
                // folder belongs to the caller.
                if (FolderRecipientObj != null)
                {
                    Marshal.ReleaseComObject(FolderRecipientObj);
                }
            }
            return TmpFolder;
        }
        /// <summary>
        /// Get Full Outlook Folder Path
        /// </summary>
        /// <param name="oufFolder"></param>
        /// <returns></returns>
        public string GetFullOLFolderPath(OL.MAPIFolder oufFolder)
        {
            if (!cCommonFunctions.LogAndCheck("GetFullOLFolderPath", "taltadex.OutlookCode.cOutlookCode"))
            {
                return "";
            }
            try
            {
                // Builds the path from the folder upward: each parent's name is prepended until a
                // parent's name matches a top-level store name, which is then prefixed with \\.
                // Example: Sub under Inbox under store Mailbox gives "Sub", then "Inbox\Sub", then
                // "\\Mailbox\Inbox\Sub". Any failure returns an empty string.
                OL.MAPIFolder tmpOLFolder = null;
                OL._NameSpace objNameSpace = cCommonFunctions.OutlookApp.GetNamespace("MAPI");
                string strFullOLFolderPath = "";
                string strTmpFolderName = "";
                bool flag = false;
                string cnt = "";
                strFullOLFolderPath = oufFolder.Name;
                // Top-level folder names are joined with semicolons and split again, leaving a
                // trailing empty entry; folder collections are 1-based.
                for (int i = 1; i <= objNameSpace.Folders.Count; i++)
                {
                    tmpOLFolder = objNameSpace.Folders[i];
                    cnt = cnt + tmpOLFolder.Name + ";";
                }
                string[] values = cnt.Split(";".ToCharArray());
                tmpOLFolder = oufFolder;
                // The first parent is read before any comparison, so the folder's own name is
                // never compared with the store names.
                while (!flag)
                {
                    tmpOLFolder = (Microsoft.Office.Interop.Outlook.MAPIFolder)tmpOLFolder.Parent;
                    strTmpFolderName = tmpOLFolder.Name;
                    flag = false;
                    foreach (string val in values)
                    {
                        if (val == strTmpFolderName)
                        {
                            flag = true;
                        }
                    }
                    if (!flag)
                    {
                        strFullOLFolderPath = strTmpFolderName + "\\" + strFullOLFolderPath;
                    }
                    else
                    {
                        strFullOLFolderPath = @"\\" + strTmpFolderName + "\\" + strFullOLFolderPath;
                    }
                }
                // Only the last ancestor reached is released here.
                if (tmpOLFolder != null)
                {
                    Marshal.ReleaseComObject(tmpOLFolder);
                }
                return strFullOLFolderPath;

            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Get Outlook Item's User Property Value
        /// </summary>
        /// <param name="objItem">OutLook Item</param>
        /// <param name="PropertyName">UserProperty Name</param>
        /// <param name="defaultValue">Default Value</param>
        /// <param name="objType">UserProperty type</param>
        /// <returns></returns>
        public dynamic getOutlookItemUserPropety(object objItem, string PropertyName, object defaultValue, OL.OlUserPropertyType objType)
        {
            // On a failed check the caller's default comes back unchanged.
            if (!cCommonFunctions.LogAndCheck("getOutlookItemUserPropety", "taltadex.OutlookCode.cOutlookCode", PropertyName, ""))
            {
                return defaultValue;
            }
            try
            {
                object Objvalue = defaultValue;
                OL.UserProperty ObjUserProperty = null;
                try
                {
                    // Find is called late-bound so objItem can be any Outlook item type with
                    // UserProperties; a null item or one without that member throws and is treated
                    // like a missing property.
                    ObjUserProperty = ((dynamic)objItem).UserProperties.Find(PropertyName);
                }
                catch
                {
                }
                // A missing property returns defaultValue, so the null test below only ever sees a
                // found property.
                if (ObjUserProperty == null)
                {
                    return defaultValue;
                }

                if (ObjUserProperty != null)
                {
                    // The value is read before the property wrapper is released and nulled.
                    Objvalue = ObjUserProperty.Value;
                    Marshal.ReleaseComObject(ObjUserProperty);
                    ObjUserProperty = null;
                }
                return Objvalue;
            }
            catch
            {
                return defaultValue;
            }
            finally
            {
                // A full garbage collection runs after every lookup that passes the check,
                // including the default-value returns inside the try.
                GC.Collect();
            }
        }
        /// <summary>
        /// Set Outlook Item's User Property to a Values
        /// </summary>
        /// <param name="objItem">OutLook Item</param>
        /// <param name="PropertyName">UserProperty Name</param>
        /// <param name="Value">Value</param>
        /// <param name="objType">Property Type</param>
        public void setOutlookItemUserPrperty(object objItem, string PropertyName, object Value, OL.OlUserPropertyType objType)
        {
            if (!cCommonFunctions.LogAndCheck("setOutlookItemUserPrperty", "taltadex.OutlookCode.cOutlookCode"))
            {
                return;
            }
            try
            {
                // A null Value leaves the item unchanged, so this overload cannot clear a property
                // to null.
                if (Value == null)
                {
                    return;
                }
                OL.UserProperty ObjUserProperty = null;
                try
                {
                    ObjUserProperty = ((dynamic)objItem).UserProperties.Find(PropertyName);
                }
                catch
                {
                }
                if (ObjUserProperty == null)
                {
                    // When absent, the property is created with objType, not added to the folder's
                    // fields (false) and with display format 1.
                    ObjUserProperty = ((dynamic)objItem).UserProperties.Add(PropertyName, objType, false, 1);
                }

                // Only the property is set; the item is not saved here.
                ObjUserProperty.Value = Value;
                Marshal.ReleaseComObject(ObjUserProperty);
            }
            catch (Exception Ex)
            {
                // Errors are logged with the property name and the value's string form.
                cErrorHandling Error = new cErrorHandling(new StackTrace(1, true), Ex, false, "User Property Name = " + PropertyName + "User Property value = " + Value);
            }
        }
        /// <summary>
        /// Unlike the four-argument overload, this one skips LogAndCheck, does not reject a null
        /// Value, lets AddToFolder decide whether a new property joins the folder's fields, and
        /// swallows every error without reporting it.
        /// </summary>
        public void setOutlookItemUserPrperty(object objItem, string PropertyName, object Value, OL.OlUserPropertyType objType, bool AddToFolder)
        {
            try
            {
                OL.UserProperty ObjUserProperty = null;
                try
                {
                    ObjUserProperty = ((dynamic)objItem).UserProperties.Find(PropertyName);
                }
                catch
                {
                }
                if (ObjUserProperty == null)
                {
                    ObjUserProperty = ((dynamic)objItem).UserProperties.Add(PropertyName, (OL.OlUserPropertyType)objType, AddToFolder);
                }
                ObjUserProperty.Value = Value;
                Marshal.ReleaseComObject(ObjUserProperty);
            }
            catch
            { }
        }
        /// <summary>
        /// Delete Property
        /// </summary>
        /// <param name="objItem">OutLook Item</param>
        /// <param name="PropertyName">UserProperty Name</param>
        public void DeleteOutlookItemUserPropety(object objItem, string PropertyName)
        {
            // On a failed check nothing is deleted.
            if (!cCommonFunctions.LogAndCheck("DeleteOutlookItemUserPropety", "taltadex.OutlookCode.cOutlookCode"))
            {
                return;
            }
            try
            {
                OL.UserProperty ObjUserProperty = null;
                try
                {
                    ObjUserProperty = ((dynamic)objItem).UserProperties.Find(PropertyName);
                }
                catch
                {
                }
                // A missing property or an item without UserProperties is a no-op; the item is not
                // saved after Delete.
                if (ObjUserProperty != null)
                {
                    ObjUserProperty.Delete();
                    Marshal.ReleaseComObject(ObjUserProperty);
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Get Custom Outlook Item's Long User Property
        /// </summary>
        /// <param name="ouiItem">Outlook Item</param>
        /// <param name="strBaseName">UserProperty Name</param>
        /// <returns></returns>
        public string GetOLLongProperty(object ouiItem, string strBaseName)
        {
            if (!cCommonFunctions.LogAndCheck("GetOLLongProperty", "taltadex.OutlookCode.cOutlookCode"))
            {
                return "";
            }
            try
            {
                int intCount;
                // Long text lives in properties strBaseName0..strBaseNameN plus strBaseName +
                // "Count" holding N, the highest block index written by SetOLLongProperty. A
                // missing Count reads as 0, so only block 0 is read. Example: base "Notes" with
                // NotesCount 2 concatenates Notes0, Notes1 and Notes2.
                intCount = (int)(dynamic)getOutlookItemUserPropety(ouiItem, strBaseName + "Count", 0, OL.OlUserPropertyType.olNumber);
                string strTmp = "";
                // The bound is inclusive because Count stores the last block index, not the number
                // of blocks.
                for (int i = 0; i <= intCount; i++)
                {
                    // A missing block contributes an empty string through the "" default.
                    strTmp = strTmp + (string)getOutlookItemUserPropety(ouiItem, strBaseName + i, "", OL.OlUserPropertyType.olText);
                }
                return strTmp;
            }
            catch (Exception ex)
            {
                // The report adds the item's Subject, read late-bound.
                string strError = "Property Name:= " + strBaseName + Environment.NewLine + "Subject:= " + ((dynamic)ouiItem).Subject;
                cErrorHandling Error = new cErrorHandling(new StackTrace(1, true), ex, false, strError);
                return "";
            }

        }
        /// <summary>
        /// Store Long Value To a Custom UserProperty.
        /// </summary>
        /// <param name="ouiItem">Outlook Item </param>
        /// <param name="strBaseName">UserProperty Name</param>
        /// <param name="strToSave">Long value To Save</param>
        public void SetOLLongProperty(object ouiItem, string strBaseName, string strToSave)
        {
            if (!cCommonFunctions.LogAndCheck("SetOLLongProperty", "taltadex.OutlookCode.cOutlookCode"))
            {
                return;
            }
            try
            {
                // Text is cut into 1000-character blocks and intBlocks = Length / 1000 is the
                // index of the last block. Example: 2500 characters give intBlocks 2 and blocks of
                // 1000, 1000 and 500; exactly 2000 characters also give 2, with block 2 set to an
                // empty string. A null strToSave throws here and goes to the catch.
                int intBlocks = strToSave.Length / 1000;
                OL.UserProperty ObjUserProperty = null;
                for (int i = 0; i <= intBlocks; i++)
                {
                    ObjUserProperty = null;
                    try
                    {
                        // Existing blocks are reused by name, so a shorter value overwrites the
                        // low indexes; blocks above the new Count stay on the item, but
                        // GetOLLongProperty stops reading at Count.
                        ObjUserProperty = ((dynamic)ouiItem).UserProperties[strBaseName + i];
                    }
                    catch
                    {
                    }
                    if (ObjUserProperty == null)
                    {
                        ObjUserProperty = ((dynamic)ouiItem).UserProperties.Add(strBaseName + i, OL.OlUserPropertyType.olText);
                    }
                    // The last block takes the remainder: when fewer than 1000 characters remain
                    // from i * 1000, the substring length is Length - i * 1000. Example: length
                    // 2500, i = 2 gives Substring(2000, 500).
                    if (strToSave.Length < (i * 1000) + 1000)
                    {
                        ObjUserProperty.Value = strToSave.Substring(i * 1000, strToSave.Length - (i * 1000));
                    }
                    else
                    {
                        ObjUserProperty.Value = strToSave.Substring(i * 1000, 1000);
                    }
                    if (ObjUserProperty != null)
                    {
                        // FinalReleaseComObject drops every runtime reference to this block's
                        // wrapper before the next block is fetched.
                        Marshal.FinalReleaseComObject(ObjUserProperty);
                    }
                }
                ObjUserProperty = null;
                try
                {
                    // Count is stored as a number; if it can be neither found nor added, the
                    // blocks stay without it and later reads treat the count as 0.
                    ObjUserProperty = ((dynamic)ouiItem).UserProperties[strBaseName + "Count"];
                }
                catch
                {
                }
                if (ObjUserProperty == null)
                {
                    try
                    {
                        ObjUserProperty = ((dynamic)ouiItem).UserProperties.Add(strBaseName + "Count", OL.OlUserPropertyType.olNumber);
                    }
                    catch
                    {
                    }
                }

                if (ObjUserProperty != null)
                {
                    // The stored Count is the last block index, matching the inclusive loops in
                    // GetOLLongProperty and DeleteOLLongProperty; the item is not saved here.
                    ObjUserProperty.Value = intBlocks;
                    Marshal.FinalReleaseComObject(ObjUserProperty);
                }


            }
            catch (Exception Ex)
            {
                // Failures for the base name "Ticket" are not reported; every other name is logged
                // with the item's Subject.
                if (strBaseName != "Ticket")
                {
                    string sterror = "Property NAME=" + strBaseName + Environment.NewLine + "Subject" + ((dynamic)ouiItem).Subject;
                    cErrorHandling er = new cErrorHandling(new StackTrace(1, true), Ex, false, sterror);
                }
            }
        }
        /// <summary>
        /// Delete All Custom Long Outlook UserPropery.
        /// </summary>
        /// <param name="ouiItem">Outlook Item </param>
        /// <param name="strBaseName">UserProperty Name</param>
        public void DeleteOLLongProperty(object ouiItem, string strBaseName)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteOLLongProperty", "taltadex.OutlookCode.cOutlookCode"))
            {
                return;
            }
            try
            {
                int intCount;
                // Reads the same Count as GetOLLongProperty, deletes blocks 0..Count inclusive and
                // then Count itself; with no Count, only block 0 is attempted.
                // DeleteOutlookItemUserPropety ignores blocks that do not exist.
                intCount = (int)(dynamic)getOutlookItemUserPropety(ouiItem, strBaseName + "Count", 0, OL.OlUserPropertyType.olNumber);
                for (int i = 0; i <= intCount; i++)
                {
                    DeleteOutlookItemUserPropety(ouiItem, strBaseName + i);
                }
                DeleteOutlookItemUserPropety(ouiItem, strBaseName + "Count");
            }
            catch (Exception ex)
            {
                string strError = "Property Name:= " + strBaseName + Environment.NewLine + "Subject:= " + ((dynamic)ouiItem).Subject;
                cErrorHandling Error = new cErrorHandling(new StackTrace(1, true), ex, false, strError);
            }
        }
        #endregion
        #region Outlook Close Start Handling
        /// <summary>
        /// Set Outlook Version
        /// </summary>
        /// 
        public void SetOutlookVersion()
        {
            try
            {
                // Stores the detected version in the shared cCommonFunctions.ObjOutlookVersion.
                cCommonFunctions.ObjOutlookVersion = GetOutlookVersion();
            }
            catch (Exception ex)
            {
                cErrorHandling Error = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        /// <summary>
        /// Get outlook Version
        /// </summary>
        /// <returns></returns>
        public cCommonFunctions.OutlookVersion GetOutlookVersion()
        {
            // Outlook2010 is the result for a failed check, an exception, and any major version
            // the ladder below does not list, such as 13 or anything above 16.
            cCommonFunctions.OutlookVersion objOutlookVersion = cCommonFunctions.OutlookVersion.Outlook2010;
            try
            {
                int MajorVersion = 0;
                if (!cCommonFunctions.LogAndCheck("GetOutlookVersion", "taltadex.OutlookCode.cOutlookCode"))
                {
                    return cCommonFunctions.OutlookVersion.Outlook2010;
                }
                string strVersion = null;
                strVersion = cCommonFunctions.OutlookApp.Version;

                if (strVersion != "")
                {
                    // Only the text before the first dot of Application.Version is kept as the
                    // major version.
                    string[] OLArray = strVersion.Split(new string[] { "." }, StringSplitOptions.None);

                    strVersion = OLArray[0];


                }
                try
                {
                    // A major part that does not parse falls back to 10, which maps to
                    // Outlook2000.
                    MajorVersion = Convert.ToInt32(strVersion);
                }
                catch
                {
                    MajorVersion = 10;
                }
                // Major 10 or lower maps to Outlook2000; 11, 12, 14, 15 and 16 map to their named
                // values; any other number keeps the Outlook2010 default set above.
                if (MajorVersion <= 10)
                {
                    objOutlookVersion = cCommonFunctions.OutlookVersion.Outlook2000;

                }
                else if (MajorVersion == 11)
                {
                    objOutlookVersion = cCommonFunctions.OutlookVersion.Outlook2003;
                }
                else if (MajorVersion == 12)
                {
                    objOutlookVersion = cCommonFunctions.OutlookVersion.Outlook2007;
                }
                else if (MajorVersion == 14)
                {
                    objOutlookVersion = cCommonFunctions.OutlookVersion.Outlook2010;
                }
                else if (MajorVersion == 15)
                {
                    objOutlookVersion = cCommonFunctions.OutlookVersion.Outlook2013;
                }
                else if (MajorVersion == 16)
                {
                    objOutlookVersion = cCommonFunctions.OutlookVersion.Outlook2016;
                }


            }
            catch
            {
            }
            return objOutlookVersion;

        }
        public OL.MAPIFolder trytoLoadFolderbyIDorPath(string EntryId, string StoreId = "", string FolderPath = "")
        {
            if (!cCommonFunctions.LogAndCheck("trytoLoadFolderbyIDorPath", "taltadex.OutlookCode.cOutlookCode"))
            {
                return null;
            }
            try
            {
                OL.MAPIFolder objOLFolder = null;
                try
                {
                    // Three lookups run in order: EntryId alone, EntryId with StoreId, then
                    // FolderPath through getFolderFromOutlookPath. A successful first lookup
                    // returns immediately.
                    if (!string.IsNullOrEmpty(EntryId))
                    {
                        objOLFolder = cCommonFunctions.OutlookApp.Session.GetFolderFromID(EntryId);
                        return objOLFolder;
                    }
                }
                catch
                {
                    objOLFolder = null;
                }
                if (objOLFolder == null)
                {
                    try
                    {
                        // Reached after the first lookup threw or EntryId was empty; both IDs must
                        // be non-empty for the store-qualified lookup.
                        if (!string.IsNullOrEmpty(EntryId) && !string.IsNullOrEmpty(StoreId))
                        {
                            objOLFolder = cCommonFunctions.OutlookApp.Session.GetFolderFromID(EntryId, StoreId);
                        }
                    }
                    catch
                    {
                        objOLFolder = null;

                    }
                }
                try
                {
                    // An empty EntryId, or both ID lookups failing, sends the path through
                    // getFolderFromOutlookPath; an empty FolderPath yields null.
                    if (objOLFolder == null)
                    {
                        objOLFolder = getFolderFromOutlookPath(FolderPath);
                    }

                }
                catch
                {
                }


                return objOLFolder;
            }
            catch (Exception ex)
            {
                cErrorHandling Error = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }
        /// <summary>
        /// Check if in deleted iems of differen user x500
        /// </summary>
        /// <param name="objPFolder"></param>
        /// <returns></returns>
        public bool IsInDeletedFolderorDiffentUserProfile(OL.MAPIFolder objOLFolder)
        {
            if (!cCommonFunctions.LogAndCheck("IsInDeletedFolderorDiffentUserProfile", "taltadex.OutlookCode.cOutlookCode"))
            {
                return false;
            }
            try
            {
                string strDeletedFolerPath = "";
                string strItemMapi = "";
                OL.MAPIFolder objPersonalFolderDeleted = null;
                objPersonalFolderDeleted = cCommonFunctions.OutlookApp.Session.GetDefaultFolder(OL.OlDefaultFolders.olFolderDeletedItems);
                // Both folders are turned into full path text, and the folder counts as deleted
                // when its path contains the Deleted Items path, so its subfolders match too.
                // Example: "\\Mailbox\Deleted Items\Old" contains "\\Mailbox\Deleted Items".
                strDeletedFolerPath = GetFullOLFolderPath(objPersonalFolderDeleted);
                strItemMapi = GetFullOLFolderPath(objOLFolder);
                // An empty path, which GetFullOLFolderPath returns on any failure, is also
                // reported as true.
                if (strItemMapi.Contains(strDeletedFolerPath) || string.IsNullOrEmpty(strItemMapi))
                {
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                cErrorHandling er = new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }
        /// <summary>
        /// Pick Folder From Outlook Using Outlook's PickFolder
        /// </summary>
        /// <returns></returns>
        public OL.MAPIFolder PickOutlookFolder(System.Windows.Forms.Form frmToReactiveate)
        {
            if (!cCommonFunctions.LogAndCheck("PickOutlookFolder", "taltadex.OutlookCode.cOutlookCode"))
            {
                return null;
            }
            try
            {
                OL.MAPIFolder objPfolder = null;
                if (cCommonFunctions.OutlookApp == null)
                {
                    return null;
                }
                // When no explorer is active and none is open, a new explorer is opened on the
                // Inbox before the picker is shown.
                OL._Explorer objsExplore = cCommonFunctions.OutlookApp.ActiveExplorer();
                if (objsExplore == null)
                {
                    try
                    {
                        if (cCommonFunctions.OutlookApp.Explorers.Count == 0)
                        {
                            objsExplore = cCommonFunctions.OutlookApp.Explorers.Add(cCommonFunctions.OutlookApp.Session.GetDefaultFolder(OL.OlDefaultFolders.olFolderInbox), OL.OlFolderDisplayMode.olFolderDisplayNormal);
                        }
                    }
                    catch
                    {
                    }
                }

                // The explorer is activated before the modal PickFolder dialog opens; PickFolder
                // returns null when the dialog is cancelled.
                objsExplore.Activate();
                objPfolder = cCommonFunctions.OutlookApp.Session.PickFolder();
                // After the dialog closes, the given form is brought back to the foreground by its
                // window title and refocused.
                if (frmToReactiveate != null)
                {
                    cCommonFunctions.SetForGround(frmToReactiveate.Text);
                    frmToReactiveate.Focus();
                }
                if (objPfolder != null)
                {
                    return objPfolder;
                }
                return null;
            }
            catch
            {
                return null;
            }
        }
        /// <summary>
        /// Refresh Favorite Folder
        /// </summary>
        public void RefreshFavoriteFolder()
        {
            OL.MAPIFolder objOLFolder = null;
            OL.MAPIFolder objPFolder = null;
            if (!cCommonFunctions.LogAndCheck("RefreshFavoriteFolder", "taltadex.OutlookCode.cOutlookCode"))
            {
                return;
            }
            try
            {
                // Starting from All Public Folders, its parent is searched for the first child
                // whose EntryID differs from All Public Folders; each subfolder of that child then
                // has its Items collection opened and counted.
                objOLFolder = cCommonFunctions.OutlookApp.Session.GetDefaultFolder(OL.OlDefaultFolders.olPublicFoldersAllPublicFolders);
            }
            catch
            {
            }
            if (objOLFolder != null)
            {
                string strEntryIDFRepilca = objOLFolder.EntryID;
                try
                {
                    objOLFolder = objOLFolder.Parent;
                }
                catch
                {
                }
                if (objOLFolder != null)
                {
                    // Folder collections are 1-based; objPFolder is reset to null after the All
                    // Public Folders entry, so it stays null when no other child exists.
                    for (int Cntr = 1; Cntr <= objOLFolder.Folders.Count; Cntr++)
                    {
                        objPFolder = objOLFolder.Folders[(object)Cntr];
                        if (objPFolder.EntryID != strEntryIDFRepilca)
                        {
                            break;
                        }
                        objPFolder = null;
                    }
                }

            }
            if (objPFolder != null)
            {
                for (int FolderCntr = 1; FolderCntr <= objPFolder.Folders.Count; FolderCntr++)
                {
                    objOLFolder = objPFolder.Folders[FolderCntr];
                    int intItemCount = objOLFolder.Items.Count;
                }
            }
            // Only the last subfolder visited and the chosen child are released.
            if (objOLFolder != null)
            {
                Marshal.ReleaseComObject(objOLFolder);
            }
            if (objPFolder != null)
            {
                Marshal.ReleaseComObject(objPFolder);
            }
        }
        /// <summary>
        /// Show Dialogbox If Outlook Crashed In Previous Run
        /// </summary>
        public void ShowDialogIfOutlookCrashedLastRun()
        {
            if (!cCommonFunctions.LogAndCheck("ShowDialogIfOutlookCrashedLastRun", "taltadex.OutlookCode.cOutlookCode"))
            {
                return;
            }
            try
            {

                // Startup half of a registry status: an empty or "Outlook Closed" value means the
                // previous session reached SetOLClosedStatusToReg, so the status becomes "Outlook
                // Started". Any other value means the closing write did not happen.
                string OSStatus = cCommonFunctions.GetValuesFromReg("Outlook Status", strRegPath);
                if (string.IsNullOrEmpty(OSStatus) || OSStatus == "Outlook Closed")
                {
                    cCommonFunctions.SetValuesToReg("Outlook Status", "Outlook Started", strRegPath);
                }
                else
                {
                    // The crash dialog is shown when AllowOLAddinsDialogShow is empty or
                    // "ShowNextTime"; any other value suppresses it. The status is not rewritten
                    // on this path, so it keeps its value until the next close.
                    string strDialogboxStatus = cCommonFunctions.GetValuesFromReg("AllowOLAddinsDialogShow", strRegPath);
                    if (string.IsNullOrEmpty(strDialogboxStatus) || strDialogboxStatus == "ShowNextTime")
                    {
                        frmOLCrashedInfo objOLCrashed = new frmOLCrashedInfo();
                        objOLCrashed.ShowDialog();
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling Error = new cErrorHandling(new StackTrace(1, true), ex, false);
            }

        }
        /// <summary>
        /// Outlook Close Outlook Status as Closed
        /// </summary>
        public void SetOLClosedStatusToReg()
        {
            if (!cCommonFunctions.LogAndCheck("SetOLClosedStatusToReg", "taltadex.OutlookCode.cOutlookCode"))
            {
                return;
            }
            try
            {
                // Shutdown half of the status: without this write the next startup still finds
                // "Outlook Started" and shows the crash dialog.
                cCommonFunctions.SetValuesToReg("Outlook Status", "Outlook Closed", strRegPath);
            }
            catch (Exception ex)
            {
                cErrorHandling Error = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        #endregion
        #region Create personal folder
        /// <summary>
        /// Create personal Folder next to the InBox
        /// </summary>
        /// <param name="FolderName">Folder Name</param>
        /// <returns>MAPIFolder</returns>
        public OL.MAPIFolder CreatePersonalFolderinInbox(string FolderName, Microsoft.Office.Interop.Outlook.OlDefaultFolders FolderType, string NotabletoCreateFolder, string FolderAlreadyExists)
        {
            if (!cCommonFunctions.LogAndCheck("CreatePersonalFolderinInbox", "taltadex.OutlookCode.cOutlookCode"))
            {
                return null;
            }
            // The folder is created in the Inbox's parent, so it sits beside the Inbox at the top
            // of the default store, with FolderType as its default item type.
            OL._NameSpace objNSpace = cCommonFunctions.OutlookApp.GetNamespace("MAPI");
            OL.MAPIFolder objPInbox = objNSpace.Session.GetDefaultFolder(OL.OlDefaultFolders.olFolderInbox);
            OL.MAPIFolder objPStore = (OL.MAPIFolder)objPInbox.Parent;
            OL.MAPIFolder objOutputFolder = null;
            try
            {
                objOutputFolder = objPStore.Folders.Add(FolderName, FolderType);
            }
            catch (Exception ex)
            {
                // On failure the store is checked for a subfolder with that name:
                // FolderAlreadyExists is shown when found, NotabletoCreateFolder otherwise, and
                // null is returned in both cases.
                switch (FolderExists(objPStore, FolderName))
                {
                    case false:
                        {
                            cCommonFunctions.ShowMessageBox(NotabletoCreateFolder, MessageBoxButtons.OK);
                            break;
                        }
                    default:
                        {
                            cCommonFunctions.ShowMessageBox(FolderAlreadyExists, MessageBoxButtons.OK);
                            break;
                        }
                }
            }
            return objOutputFolder;
        }
        #endregion

        #region "Outlook Code"
        /// <summary>
        /// Get Current Outlook User Name
        /// </summary>
        /// <returns></returns>
        public string GetCurrentUserName()
        {
            try
            {
                // Gives an empty string when the session or its current user cannot be read.
                return cCommonFunctions.OutlookApp.Session.CurrentUser.Name;
              
            }
            catch
            {
                return "";
            }
        }
     
        public bool IsExplorerActive()
        {
            bool Resultbool = false;
            if (!cCommonFunctions.LogAndCheck("GetCurrentItem", "taltadex.OutlookCode.cOutlookCode"))
            {
                return false;
            }
            // True only when Outlook's active window is an explorer; an inspector or no window
            // gives false.
            object objWindow = cCommonFunctions.OutlookApp.ActiveWindow();
            try
            {
                if (objWindow != null)
                {
                    Microsoft.Office.Interop.Outlook._Explorer objExplorer = objWindow as Microsoft.Office.Interop.Outlook._Explorer;
                    if (objExplorer != null)
                    {
                        Resultbool = true;
                    }
                }
            }
            catch
            {
            }
            return Resultbool;
        }
        public object GetCurrentItem()
        {
            if (!cCommonFunctions.LogAndCheck("GetCurrentItem", "taltadex.OutlookCode.cOutlookCode"))
            {
                return null;
            }
            object objItem = null;
            // The active window is tested as an explorer first, then as an inspector.
            object objWindow = cCommonFunctions.OutlookApp.ActiveWindow();
            Microsoft.Office.Interop.Outlook._Explorer objExplorer = null;
            Microsoft.Office.Interop.Outlook._Inspector objInspector = null;
            try
            {
                if (objWindow != null)
                {
                    objExplorer = objWindow as Microsoft.Office.Interop.Outlook._Explorer;
                    objInspector = objWindow as Microsoft.Office.Interop.Outlook._Inspector;
                    if (objExplorer != null)
                    {
                        // Selection is 1-based; with several items selected only the first is
                        // returned, and an empty selection gives null.
                        if (objExplorer.Selection.Count > 0)
                        {
                            objItem = objExplorer.Selection[1];
                        }
                    }
                    else if (objInspector != null)
                    {
                        // In an inspector, the item being displayed is returned.
                        objItem = objInspector.CurrentItem;
                    }
                }
            }
            catch
            {
            }
            // The explorer or inspector wrapper is released but the returned item is not; the
            // caller owns it.
            if (objExplorer != null)
            {
                Marshal.ReleaseComObject(objExplorer);
                objExplorer = null;
            }
            if (objInspector != null)
            {
                Marshal.ReleaseComObject(objInspector);
                objInspector = null;
            }
            return objItem;
        }
        /// <summary>
        /// Close Current Inspector
        /// </summary>
        public void CloseActiveInspector()
        {
            if (!cCommonFunctions.LogAndCheck("CloseActiveInspector", "taltadex.OutlookCode.cOutlookCode"))
            {
                return;
            }
            // A new OL.Application object is used here instead of cCommonFunctions.OutlookApp.
            OL.Application objOApp = new OL.Application();
            object objWindow = objOApp.ActiveWindow();
            try
            {
                if (objWindow != null)
                {
                    Microsoft.Office.Interop.Outlook._Inspector objInspector = objWindow as Microsoft.Office.Interop.Outlook._Inspector;
                    if (objInspector != null)
                    {
                        // olDiscard closes the inspector without saving, so unsaved edits in that
                        // window are lost; when the active window is an explorer nothing happens.
                        objInspector.Close(Microsoft.Office.Interop.Outlook.OlInspectorClose.olDiscard);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Remove all attachments
        /// </summary>
        /// <param name="SourceItem">Outlook Item</param>
        public void RemoveAllAttachments(object SourceItem, bool IgnoreInlineAttachmnet)
        {
            if (!cCommonFunctions.LogAndCheck("RemoveAllAttachments", "taltadex.OutlookCode.cOutlookCode"))
            {
                return;
            }
            try
            {
                if (SourceItem == null)
                {
                    return;
                }
                // Attachments are walked with a 1-based index and Count is re-read on each pass.
                // After a removal the index is decremented and then incremented, so it stays on
                // the position where the next attachment has shifted down. Example: three
                // attachments without content IDs are all removed at index 1 until Count is 0.
                if (((dynamic)SourceItem).Attachments.Count > 0)
                {
                    int lngItemToDelete = 1;
                    while (lngItemToDelete <= ((dynamic)SourceItem).Attachments.Count)
                    {
                        string ContentID = "";
                        OL.Attachment testAttachment = ((dynamic)SourceItem).Attachments[lngItemToDelete];
                        OL.PropertyAccessor objPA = testAttachment.PropertyAccessor;
                        if (testAttachment != null)
                        {
                            try
                            {
                                // The value read into ContentID is the attachment's content ID; a
                                // failed read leaves it empty, so that attachment is treated as
                                // not inline.
                                ContentID = (string)objPA.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001E");
                            }
                            catch
                            {
                            }
                            // With IgnoreInlineAttachmnet true, attachments carrying a content ID
                            // are kept and the index moves past them; otherwise every attachment
                            // is removed. The item is not saved here.
                            if (IgnoreInlineAttachmnet && !string.IsNullOrEmpty(ContentID))
                            {
                            }
                            else
                            {
                                ((dynamic)SourceItem).Attachments.Remove(lngItemToDelete);
                                lngItemToDelete--;
                            }
                        }
                        lngItemToDelete = lngItemToDelete + 1;
                    }

                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Check If Subfolder Present
        /// </summary>
        /// <param name="myOlFolder">MAPIFolder</param>
        /// <param name="strName">Name Of Folder</param>
        /// <returns></returns>
        private bool FolderExists(OL.MAPIFolder myOlFolder, string strName)
        {
            try
            {
                bool bExists = false;
                // GetSubFolder is called with false. When it returns null, ReleaseComObject throws
                // on the null argument and the catch returns false, the same answer as not found.
                OL.MAPIFolder objSubFolder = cCommonFunctions.GetSubFolder(myOlFolder, strName, false);
                if (objSubFolder != null)
                {
                    bExists = true;
                }
                Marshal.ReleaseComObject(objSubFolder);
                return bExists;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Check if account is IMAP
        /// </summary>
        /// <returns></returns>
        private bool IsIMAPAccout()
        {
            try
            {
                bool flag = false;
                if (cCommonFunctions.OutlookApp == null)
                {
                    return false;
                }
                // True as soon as any account in the session is IMAP; an empty account list gives
                // false.
                foreach (OL._Account account in cCommonFunctions.OutlookApp.Session.Accounts)
                {
                    if (account.AccountType == Microsoft.Office.Interop.Outlook.OlAccountType.olImap)
                    {
                        flag = true;
                        break;
                    }
                    flag = false;
                    Marshal.ReleaseComObject(account);
                }
                return flag;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Check If IMAP Trace Folder Is Present
        /// </summary>
        /// <param name="myOlFolder">MAPIFolder</param>
        /// <returns>If IMAP folder Is PResnt in default profile</returns>
        private bool IsIMAPTraceFolderPresent(OL.MAPIFolder myOlFolder
)
        {
            try
            {
                // Profiles without an IMAP account return false before any folder is walked.
                if (!IsIMAPAccout())
                {
                    return false;
                }
                bool flag = false;
                OL._NameSpace objNameSpace = cCommonFunctions.OutlookApp.GetNamespace("MAPI");
                dynamic objMailBox = myOlFolder;
                // Parents are followed until the next parent is the MAPI namespace, leaving
                // objMailBox at the store root that holds myOlFolder.
                while (objMailBox.Parent != objNameSpace)
                {
                    objMailBox = objMailBox.Parent;
                }
                // A subfolder named "Trash" at that root decides the result.
                flag = FolderExists(objMailBox, "Trash");
                if (objNameSpace != null)
                {
                    Marshal.ReleaseComObject(objNameSpace);
                }
                return flag;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Get IMAP SQL Filter
        /// </summary>
        /// <param name="myOlFolder">MAPIFolder</param>
        /// <returns>SQL Filter</returns>
        public string getIMAPFilterSQL(OL.MAPIFolder myOlFolder)
        {
            try
            {
                string strFilter = "";
                // When the IMAP Trash check passes, the result is a DASL filter, marked by the
                // @SQL= prefix, requiring a named property in the given property set to equal 0;
                // otherwise the result is an empty string.
                if (IsIMAPTraceFolderPresent(myOlFolder))
                    strFilter = @"@SQL=""http://schemas.microsoft.com/mapi/id/{00062008-0000-0000-C000-000000000046}/85700003"" = 0";
                else
                {
                    strFilter = "";
                }
                return strFilter;
            }
            catch
            {
                return "";
            }

        }
        /// <summary>
        /// Search Item by Property
        /// </summary>
        /// <param name="SearchItems">MAPIFolder to Search</param>
        /// <param name="UserPropertyName">User Property Name</param>
        /// <param name="UserPropertyValue">User Property Value</param>
        /// <returns>List with Entry IDs</returns>
        public List<string> SearchItemsbyProperty(OL.MAPIFolder SearchItems, string UserPropertyName, string UserPropertyValue)
        {
            List<string> itemsEntryID = new List<string>();
            try
            {
                // Builds a Jet restriction such as [Name] = 'it''s': a null value becomes empty
                // and each single quote is doubled so it stays inside the quoted literal. The
                // property name is inserted as given between brackets.
                OL.Items items = SearchItems.Items.Restrict("[" + UserPropertyName + "] ='" + (UserPropertyValue ?? "").Replace("'", "''") + "'");
                foreach (object objItem in items)
                {
                    dynamic comObj = objItem;
                    // Each match contributes its EntryID, so the result holds IDs, not items, and
                    // items are reopened through the session.
                    itemsEntryID.Add(comObj.EntryID);
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(comObj);
                    comObj = null;
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objItem);
                    // A full collection is forced after every matched item.
                    GC.Collect();
                }
            }
            catch (Exception ex)
            {
                // On failure the message is shown to the user and the IDs gathered so far are
                // still returned.
                cCommonFunctions.ShowMessageBox(ex.Message, MessageBoxButtons.OK);

            }
            return itemsEntryID;
        }
        /// <summary>
        /// Get MailItem Folder Owner
        /// </summary>
        /// <param name="mailItem">Mailitem Or Reciept</param>
        /// <returns></returns>
        public string getFolderOwnerName(OL.MAPIFolder oufFol)
        {
            string MapiEntryId;
            string strFolderOwner = "";
            try
            {
                // The StoreID hex is turned into text and the owner taken as everything after the
                // last "cn=", checking lowercase first and then uppercase. Example: text ending in
                // "/cn=Recipients/cn=owner" gives "owner". Tabs, newlines and NUL characters are
                // then stripped; text without cn= gives an empty string.
                MapiEntryId = cCommonFunctions.ConvertHexToString(oufFol.StoreID);
                int pos = MapiEntryId.LastIndexOf("cn=");
                if (!string.IsNullOrEmpty(MapiEntryId))
                {
                    MapiEntryId = MapiEntryId.Trim();
                    if (pos < 0)
                    {
                        pos = MapiEntryId.LastIndexOf("CN=");
                    }
                    if (pos >= 0)
                    {
                        strFolderOwner = MapiEntryId.Substring(pos + 3);
                        strFolderOwner = strFolderOwner.Replace("\t", "");
                        strFolderOwner = strFolderOwner.Replace(Environment.NewLine, "");
                        strFolderOwner = strFolderOwner.Replace('\0'.ToString(), "");
                    }

                }
            }
            catch
            {
            }
            return strFolderOwner;
        }
        /// <summary>
        /// Get Calendar ORganizer.
        /// </summary>
        /// <returns></returns>
        public string GetCalendarOrganizerName()
        {
            string strOrganizerName = "";
            try
            {
                OL.MAPIFolder objOLFol = null;
                OL._AppointmentItem objSItem = null;
                objOLFol = cCommonFunctions.OutlookApp.ActiveExplorer().CurrentFolder;
                // The owner name from the current folder's StoreID is used first; only when it is
                // empty is an appointment consulted.
                strOrganizerName = getFolderOwnerName(objOLFol);
                if (string.IsNullOrEmpty(strOrganizerName))
                {
                    bool blnExists = false;
                    try
                    {
                        // The folder's last item is tried; if it is not an appointment, the
                        // conversion throws and the catch leaves objSItem null and blnExists
                        // false.
                        objSItem = objOLFol.Items.GetLast();
                        blnExists = true;

                    }
                    catch
                    {
                    }
                    if (objSItem == null)
                    {
                        // With no usable item, a new appointment is created in the folder;
                        // blnExists stays false, so it is deleted once the organizer is read.
                        objSItem = objOLFol.Items.Add(OL.OlItemType.olAppointmentItem);
                    }
                    strOrganizerName = "";
                    if (objSItem != null)
                    {
                        try
                        {
                            cRedemption oR = new cRedemption();
                            // The Redemption safe wrapper supplies Organizer; when it is null, the
                            // Outlook GetOrganizer address entry's Name is used instead.
                            Redemption.SafeAppointmentItem objSafeItem = oR.GetSafeItem(objSItem);
                            if (objSafeItem != null)
                            {
                                strOrganizerName = objSafeItem.Organizer;
                                Marshal.ReleaseComObject(objSafeItem);
                            }
                            else
                            {
                                if (objSItem.GetOrganizer() != null)
                                {
                                    strOrganizerName = objSItem.GetOrganizer().Name;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }
                    // Deletes the temporary appointment created above so the folder is left as it
                    // was found.
                    if (blnExists == false)
                    {
                        objSItem.Delete();
                    }
                }
                if (objOLFol != null)
                {
                    Marshal.ReleaseComObject(objOLFol);
                }
                if (objSItem != null)
                {
                    Marshal.ReleaseComObject(objSItem);
                }
            }
            catch
            {
            }
            return strOrganizerName;
        }

        /// <summary>
        /// Read Print Disable property
        /// </summary>
        /// <param name="objAPP">SelectedItem</param>
        public void SetPrintDisableUP(OL._AppointmentItem objAPP)
        {
            try
            {
                cRedemption oR = new cRedemption();
                string strSchemaPrefix = "00062008-0000-0000-c000-000000000046";
                // The binary property is read through the PropertyAccessor and converted to text;
                // any failure is logged through cErrorHandling.
                OL.PropertyAccessor oPA = objAPP.PropertyAccessor;
                string PrintDisable = oPA.BinaryToString(oPA.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x8540"));
            }
            catch (Exception ex)
            {
                cErrorHandling Error = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
        /// <summary>
        /// Get First Day of week
        /// </summary>
        /// <returns></returns>
        public int FirstDayOfWeek()
        {
            try
            {
                string RegPath = "";
                string strVersion = cCommonFunctions.OutlookApp.Version;
                String[] Version = strVersion.Split(new Char[] { '.' });
                // The major version selects the Office registry branch: major 16 reads value
                // FirstDOW under Software\Microsoft\Office\16.0\Outlook\Options\Calendar.
                RegPath = "Software\\Microsoft\\Office\\" + Version[0] + ".0\\Outlook\\Options\\Calendar";
                string strFirstDate = cCommonFunctions.GetValuesFromReg("FirstDOW", RegPath);
                // A missing value or any failure returns 0; otherwise the stored text is parsed as
                // a 16-bit number.
                if (string.IsNullOrEmpty(strFirstDate))
                {
                    return 0;
                }
                return Convert.ToInt16(strFirstDate);
            }
            catch
            {
                return 0;
            }
        }
       
        /// <summary>
        /// Get Shared Sent Folder
        /// </summary>
        /// <param name="strFrom">From Email Address</param>
        /// <param name="strPath">Outlook Path For Mapi </param>
        /// <returns></returns>
        public OL.MAPIFolder GetSharedSentFolder(string strFrom, string strPath)
        {
            bool flag = false;
            SecurityManager oSecurityManager = null;
            try
            {
                // Object-model security warnings are turned off through the Add-in Express
                // SecurityManager for the lookup; flag records whether that succeeded, so the
                // finally block releases the manager only then.
                cCommonFunctions.InitializeSecurityManager(ref oSecurityManager);
                oSecurityManager.DisableOOMWarnings = true;
                flag = true;
            }
            catch 
            {
            }
            OL.MAPIFolder objColFolder = null;
            bool blnDrafts = true;
            try
            {
                // strPath names a file whose trimmed text is a folder name or path under the
                // sender's mailbox root; without the file or a sender, the shared lookup is
                // skipped.
                if (File.Exists(strPath))
                {
                    if (!string.IsNullOrEmpty(strFrom))
                    {
                        OL.NameSpace objNameSpace = (OL.NameSpace)cCommonFunctions.OutlookApp.GetNamespace("MAPI");
                        // strFrom is resolved as a recipient; the parent of its shared Inbox is
                        // the mailbox root searched for the folder named in the file.
                        OL.Recipient objRecipient = objNameSpace.CreateRecipient(strFrom);
                        if (objRecipient != null)
                        {
                            objRecipient.Resolve();
                            if (objRecipient.Resolved)
                            {
                                OL.MAPIFolder objInBoxRec = cCommonFunctions.OutlookApp.Session.GetSharedDefaultFolder(objRecipient, OL.OlDefaultFolders.olFolderInbox);
                                OL.MAPIFolder objRecFolder = objInBoxRec.Parent;
                                string strPuclicPath = File.ReadAllText(strPath);
                                if (objRecFolder != null && !string.IsNullOrEmpty(strPuclicPath))
                                {
                                    objColFolder = cCommonFunctions.GetSubFolder(objRecFolder, strPuclicPath.Trim(), false);
                                    Marshal.ReleaseComObject(objRecFolder);
                                    if (objColFolder != null)
                                    {
                                        // A found folder clears blnDrafts so the Sent Items
                                        // default below is not applied.
                                        blnDrafts = false;
                                    }

                                }


                            }
                            // The namespace is released and nulled here so the check after this
                            // block does not release it a second time.
                            Marshal.ReleaseComObject(objNameSpace);
                            objNameSpace = null;
                        }
                        if (objNameSpace != null)
                        {
                            Marshal.ReleaseComObject(objNameSpace);
                        }
                    }
                }
                // When no shared folder was found and no error occurred first, the current user's
                // own Sent Items folder is returned.
                if (blnDrafts)
                {
                    objColFolder = cCommonFunctions.OutlookApp.Session.GetDefaultFolder(OL.OlDefaultFolders.olFolderSentMail);
                }
            }
            catch (Exception ex)
            {
                cErrorHandling Error = new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            finally
            {
                try
                {
                    if (flag)
                    {
                        // Releasing the security manager ends the period in which warnings were
                        // disabled, whether the lookup succeeded or threw.
                        cCommonFunctions.ReleaseSecurityObject(ref oSecurityManager);
                    }
                }
                catch
                {
                }
                
            }
            return objColFolder;
        }
       #endregion
    }
}
