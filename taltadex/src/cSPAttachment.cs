/*
 * Uploads, lists, downloads and deletes SharePoint list-item attachments, and rewrites HTML image
 * links to point at local copies. Uploads go through the Lists SOAP proxy held in objSPSoap, which
 * Connect sets up per authentication type on every AddAttachment call. Listing, downloading and
 * deleting use a ClientContext supplied by the caller. GetAllAttachments and
 * GetAllAttachmentsFromList return attachments keyed by file name and can fetch each file through
 * DownloadSharePointFile; UpdateSPAttachmentBody then looks images up in that dictionary or
 * downloads them itself. Most methods catch exceptions and hand them to cErrorHandling, so callers
 * get empty or partial results instead of exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using taltadex.SharePointWebRef;
using taltadex.SharePointAuthRef;
using System.IO;
using System.Net;
using mshtml;
using System.Diagnostics;
using System.Windows.Forms;
using Microsoft.SharePoint.Client;
using System.Web;
using System.Net.Http;
using Microsoft.SharePoint.Client.Authentication.Tenant;
using Microsoft.SharePoint.Client.Authentication.High;


namespace taltadex
{
    public class cSPAttachment
    {
        /// <summary>
        /// Credentials read by Connect; a null or empty domain makes the Windows branch build a
        /// NetworkCredential without one.
        /// </summary>
        private string _SPUserName, _SPPassword, _SPDomain = "";
        /// <summary>
        /// Selects Connect's branch (Windows, Forms or ClaimsBased) unless the global
        /// default-credentials flag overrides it.
        /// </summary>
        private cCommonFunctions.enmSPAuthType _SPAuthType = cCommonFunctions.enmSPAuthType.Windows;
        /// <summary>
        /// Created in the constructor; Connect sets its Url and either Credentials or a
        /// CookieContainer before each upload.
        /// </summary>
        private Lists objSPSoap = null;
        private string _SPURL = "";
        /// <summary>
        /// When true, GetAllAttachments treats the item's FileRef as the file itself instead of
        /// looking in an attachments folder.
        /// </summary>
        public bool IsDocumentLibrary = false;

        /// <summary>
        /// Only stores settings; no network call happens until Connect.
        /// </summary>
        public cSPAttachment(string SPUsername, string SPPassword, string SPDomain, cCommonFunctions.enmSPAuthType SPAuthType,  string SPURL)
        {
            _SPUserName = SPUsername;
            _SPPassword = SPPassword;
            _SPDomain = SPDomain;
            _SPAuthType = SPAuthType;
            _SPURL = SPURL + "/";
            objSPSoap = new Lists();
            objSPSoap.Url = _SPURL;
        }
        
        /// <summary>
        /// Create the credentials to connect to SharePoint
        /// </summary>
        private void Connect()
        {
            // When LogAndCheck returns false the proxy is left as it is.
            if (!cCommonFunctions.LogAndCheck("Connect", "taltadex.cSPAttachment")) return;
            try
            {
                // The global flag wins over _SPAuthType: the process's network credentials are
                // used and the stored user name and password are ignored.
                if (cCommonFunctions.IsDefaultNetworkSPCredentials)
                {
                    objSPSoap.Url = _SPURL + "_vti_bin/lists.asmx";
                    objSPSoap.Credentials = CredentialCache.DefaultNetworkCredentials;
                }
                else
                {
                    if (_SPAuthType == cCommonFunctions.enmSPAuthType.Windows)
                    {
                        objSPSoap.Url = _SPURL + "_vti_bin/lists.asmx";
                        if (string.IsNullOrEmpty(_SPDomain))
                        {
                            objSPSoap.Credentials = new NetworkCredential(_SPUserName, _SPPassword);
                        }
                        else
                        {
                            objSPSoap.Credentials = new NetworkCredential(_SPUserName, _SPPassword, _SPDomain);
                        }
                    } else if (_SPAuthType == cCommonFunctions.enmSPAuthType.Forms)
                    {
                        // Forms login runs against authentication.asmx into a new CookieContainer;
                        // giving that same container to the Lists proxy makes the cookies set by
                        // Login travel with later SOAP calls.
                        Authentication objAuth = new Authentication();
                        objAuth.Url = _SPURL + "_vti_bin/authentication.asmx";
                        objAuth.CookieContainer = new CookieContainer();
                        objAuth.Login(_SPUserName, _SPPassword);
                        objSPSoap.CookieContainer = objAuth.CookieContainer;
                        objSPSoap.Url = _SPURL + "_vti_bin/lists.asmx";
                    } else if (_SPAuthType == cCommonFunctions.enmSPAuthType.ClaimsBased)
                    {
                        // The proxy gets the helper's CookieContainer, built from the site URL and
                        // the stored credentials.
                        MsOnlineClaimsHelper objHelper = new MsOnlineClaimsHelper(_SPURL, _SPUserName, _SPPassword);
                        string RootSiteURL = cCommonFunctions.getRootSiteURL(_SPURL);
                        objSPSoap.CookieContainer = objHelper.CookieContainer;
                        objSPSoap.Url = _SPURL + "_vti_bin/lists.asmx";
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A failure is passed to cErrorHandling with the stack starting at the caller; the
                // proxy keeps its earlier settings and the caller's upload still goes ahead.
                cErrorHandling objErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
        }
        /// <summary>
        /// Add an attachment by sending the file path
        /// </summary>
        /// <param name="FilePath">File path</param>
        /// <param name="ListName">List name</param>
        /// <param name="ItemID">ItemID</param>
        /// <returns></returns>
        public String AddAttachment(string FilePath, string ListName, int ItemID, bool DeleteFileAfterUpload)
        {
            // Returns "" when LogAndCheck fails, the file is missing or the upload throws;
            // otherwise returns the attachment location prefixed with the site base.
            // DeleteFileAfterUpload removes the local file after a successful upload.
            if (!cCommonFunctions.LogAndCheck("AddAttachment", "taltadex.cSPAttachment")) return "";
            // Connect runs on every call, so the endpoint and credentials are set before the
            // upload.
            Connect();
            string newFileURL = "";
            try
            {
                if (System.IO.File.Exists(FilePath))
                {
                    System.IO.FileInfo info = new System.IO.FileInfo(FilePath);
                    // 600000 ms is ten minutes, allowing large files to finish uploading.
                    objSPSoap.Timeout = 600000;
                    // Only the file name, not the path, becomes the attachment name, and the whole
                    // file is read into one byte array.
                    newFileURL = objSPSoap.AddAttachment(ListName.Trim(), ItemID.ToString().Trim(), info.Name.Trim(), taltadex.cCommonFunctions.FileToByte(FilePath));
                    newFileURL = objSPSoap.Url.ToLower().Replace("_vti_bin/lists.asmx", "") + newFileURL.Trim();
                    // Reached only after AddAttachment returned, so a failed upload leaves the
                    // local file in place.
                    if (DeleteFileAfterUpload)
                    {
                      System.IO.File.Delete(FilePath);
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
            return newFileURL;
        }
        /// <summary>
        /// Fetches all the attachments from a SharePoint list item
        /// </summary>
        /// <param name="ListName"></param>
        /// <param name="ItemID"></param>
        /// <returns></returns>
        public System.Collections.Generic.Dictionary<string, cAttachment> GetAllAttachmentsFromList(string ListName, int ItemID, bool downloadAttachment, string DownloadPath, ClientContext clientContext)
        {
            // Returned as is on every failure path, so callers see an empty dictionary rather than
            // an exception.
            System.Collections.Generic.Dictionary<string, cAttachment> retObjAttachments = new System.Collections.Generic.Dictionary<string, cAttachment>();
            if (!cCommonFunctions.LogAndCheck("GetAllAttachments", "taltadex.cSPAttachment")) return retObjAttachments;
            
            try 
            {
                // Downloads go to DownloadPath\SPInlineImages\<ItemID>, e.g. "C:\tmp" and 42 give
                // "C:\tmp\SPInlineImages\42".
                DownloadPath = Path.Combine(DownloadPath, Path.Combine("SPInlineImages", ItemID.ToString()));
                Folder rootFolder = null;
                Web currentWeb = clientContext.Web;
                //Load Web
                clientContext.Load(currentWeb);
                clientContext.ExecuteQuery();
                // Assumes the list sits under "/Lists/<ListName>" below the context URL, e.g.
                // ".../Lists/Tasks/attachments/42".
                String listFolderServerRelativeUrl = cCommonFunctions.ClearEndSlash(clientContext.Url) + "/Lists/" + ListName + "/attachments/" + ItemID;
                rootFolder = currentWeb.GetFolderByServerRelativeUrl(listFolderServerRelativeUrl);
                //Load Root folder
                clientContext.Load(rootFolder);
                FileCollection collFiles = rootFolder.Files;
                clientContext.Load(collFiles);
                // The query and the Count read share this try, so a missing folder (no attachments
                // or a different list path) returns the empty dictionary without reaching
                // cErrorHandling.
                try
                {
                    clientContext.ExecuteQuery();
                    int tmpCount = collFiles.Count;
                }
                catch
                {
                    return retObjAttachments;
                }
                if (collFiles != null && collFiles.Count > 0)
                {
                    foreach (Microsoft.SharePoint.Client.File curFile in collFiles)
                    {
                        cAttachment objAtt = new cAttachment();
                        objAtt.AttachmentName = System.IO.Path.GetFileName(curFile.Name);
                        objAtt.Isinline = false;
                        objAtt.InlineImageId = "";
                        // Stays the server-relative URL unless the download below succeeds, in
                        // which case it becomes the local file path.
                        objAtt.AttachmentPath = curFile.ServerRelativeUrl;
                        if (downloadAttachment)
                        {
                            if (DownloadSharePointFile(clientContext, curFile.ServerRelativeUrl, DownloadPath, curFile.Name))
                                objAtt.AttachmentPath = Path.Combine(DownloadPath, curFile.Name);
                        }
                        // Keys are file names; a duplicate would make Add throw, and the outer
                        // catch would return the entries gathered so far.
                        retObjAttachments.Add(objAtt.AttachmentName, objAtt);
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
            return retObjAttachments;
        }
        /// <summary>
        /// Fetches all the attachments from a SharePoint list item
        /// </summary>
        /// <param name="ListName"></param>
        /// <param name="ItemID"></param>
        /// <returns></returns>
        public System.Collections.Generic.Dictionary<string, cAttachment> GetAllAttachments(string ListName, int ItemID, bool downloadAttachment, string DownloadPath, ClientContext clientContext)
        {
            System.Collections.Generic.Dictionary<string, cAttachment> retObjAttachments = new System.Collections.Generic.Dictionary<string, cAttachment>();
            if (!cCommonFunctions.LogAndCheck("GetAllAttachments", "taltadex.cSPAttachment")) return retObjAttachments;
            try
            {
                // Downloads go to DownloadPath\<ItemID>, without the SPInlineImages level used by
                // GetAllAttachmentsFromList.
                DownloadPath = Path.Combine(DownloadPath, ItemID.ToString());
                Folder rootFolder = null;
                Web currentWeb = clientContext.Web;
                //Load Web
                clientContext.Load(currentWeb);
                clientContext.ExecuteQuery();
                //Get SharePoint Site
                Site spSite = clientContext.Site;
                //Load SharePoint site
                clientContext.Load(spSite);
                clientContext.ExecuteQuery();
                // Looks the list up by its title, so ListName must be the display title.
                List spList = currentWeb.Lists.GetByTitle(ListName);
                clientContext.Load(spList);
                //Execute the query to the SharePoint server
                clientContext.ExecuteQuery();
                string SPFileURL = "";
                string listFolderServerRelativeUrl = "";
                ListItem spListItem = null;
                // The item is loaded so its FileRef and FileDirRef field values can be read below.
                spListItem = spList.GetItemById(ItemID);
                clientContext.Load(spListItem);
                clientContext.ExecuteQuery();
                FileCollection collFiles = null;
                if (IsDocumentLibrary)
                {
                    SPFileURL = cCommonFunctions.ClearEndSlash(
                        clientContext.Web.ServerRelativeUrl.Length > 1 ?
                        clientContext.Url.ToUpper().Replace(
                        clientContext.Web.ServerRelativeUrl.ToString().ToUpper(),
                        "") : clientContext.Url.ToUpper()) + spListItem.FieldValues["FileRef"].ToString();
                    listFolderServerRelativeUrl = SPFileURL;
                }
                else
                {
                    string finalFolder = "";
                    if (clientContext.Web.ServerRelativeUrl.Length > 1)
                    {
                        finalFolder = cCommonFunctions.ClearEndSlash(clientContext.Url.ToUpper().Replace(
                            clientContext.Web.ServerRelativeUrl.ToString().ToUpper(),
                            "")) + spListItem.FieldValues["FileDirRef"].ToString();
                    }
                    else finalFolder = cCommonFunctions.ClearEndSlash(clientContext.Url.ToUpper()) + spListItem.FieldValues["FileDirRef"].ToString();
                    listFolderServerRelativeUrl = finalFolder + "/attachments/" + ItemID;
                }
                rootFolder = currentWeb.GetFolderByServerRelativeUrl(listFolderServerRelativeUrl);
                //Load Root folder
                clientContext.Load(rootFolder);
                collFiles = rootFolder.Files;
                clientContext.Load(collFiles);
                // For a document library the URL names a file, so loading it as a folder fails and
                // the catch below loads it as a single file instead.
                try
                {
                    clientContext.ExecuteQuery();
                    int tmpCount = collFiles.Count;
                }
                catch
                {
                    try
                    {
                        collFiles = null;
                        // Uri.AbsolutePath strips scheme and host, giving the server-relative path
                        // GetFileByServerRelativeUrl needs.
                        Uri SPURI = new Uri(listFolderServerRelativeUrl);
                        Microsoft.SharePoint.Client.File curFile = clientContext.Web.GetFileByServerRelativeUrl(SPURI.AbsolutePath);
                        clientContext.Load(curFile);
                        clientContext.ExecuteQuery();
                        cAttachment objAtt = new cAttachment();
                        objAtt.AttachmentName = System.IO.Path.GetFileName(curFile.Name);
                        objAtt.Isinline = false;
                        objAtt.InlineImageId = "";
                        objAtt.AttachmentPath = curFile.ServerRelativeUrl;
                        if (downloadAttachment)
                        {
                            // Unlike the loop below, AttachmentPath becomes the local path here
                            // whatever DownloadSharePointFile returns.
                            clientContext.ExecuteQuery();
                            DownloadSharePointFile(clientContext, curFile.ServerRelativeUrl, DownloadPath, curFile.Name);
                            objAtt.AttachmentPath = Path.Combine(DownloadPath, curFile.Name);
                        }
                        retObjAttachments.Add(objAtt.AttachmentName, objAtt);
                        return retObjAttachments;
                    }
                    catch
                    {
                        // If the file lookup fails too, the item is treated as having no
                        // attachments.
                        return retObjAttachments;
                    }
                }
                if (collFiles != null && collFiles.Count > 0)
                {
                    foreach (Microsoft.SharePoint.Client.File curFile in collFiles)
                    {
                        cAttachment objAtt = new cAttachment();
                        objAtt.AttachmentName = System.IO.Path.GetFileName(curFile.Name);
                        objAtt.Isinline = false;
                        objAtt.InlineImageId = "";
                        objAtt.AttachmentPath = curFile.ServerRelativeUrl;
                        if (downloadAttachment)
                        {
                            if (DownloadSharePointFile(clientContext, curFile.ServerRelativeUrl, DownloadPath, curFile.Name))
                                objAtt.AttachmentPath = Path.Combine(DownloadPath, curFile.Name);
                        }
                        retObjAttachments.Add(objAtt.AttachmentName, objAtt);
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
            return retObjAttachments;
        }


        /// <summary>
        /// Delete the attached file item using its location
        /// </summary>
        /// <param name="webName">site location </param>
        /// <param name="itemId">Id of the item in the list that the file is attached with</param>
        /// <param name="attachmentFileName">File name of the attached file</param>
        /// <param name="listName">List title that this item belongs to</param>
        public void DeleteAttachedFileFromListItem(ClientContext clientContext, string webName, int itemId, string attachmentFileName, string listName)
        {
            // Builds the attachment's server-relative path from the web, list name, item ID and
            // file name, then deletes it.
            if (!cCommonFunctions.LogAndCheck("DeleteAttachedFileFromListItem", "taltadex.cSPAttachment")) return;
            try
            {
                Web currentWeb = clientContext.Web;
                //Load Web
                clientContext.Load(currentWeb);
                // The web must be loaded for ServerRelativeUrl, which starts the path, e.g.
                // "/sites/a/Lists/Tasks/attachments/42/report.pdf".
                clientContext.ExecuteQuery();

                //Get the location of the current file to be deleted
                string strFileURL = string.Join("/",
                new string[]{
                    cCommonFunctions.ClearEndSlash(currentWeb.ServerRelativeUrl),
                    "Lists",
                    listName,
                    "attachments",
                    itemId.ToString(),
                    attachmentFileName    
                }
                );

                //Get the File object using the Web.GetFileByServerRelativeUrl to delete the attached files
                Microsoft.SharePoint.Client.File removeFile = clientContext.Web.GetFileByServerRelativeUrl(strFileURL);

                //Mark the file object for deletion
                removeFile.DeleteObject();

                // DeleteObject only queues the delete; this call performs it, and a missing file
                // or denied access surfaces here as an exception.
                clientContext.ExecuteQuery();
            }
            catch (Exception ex)
            {
                //Exception if there is some problem with the current item being deleted
                cErrorHandling objErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
        }

        public string UpdateSPAttachmentBody(ClientContext Context, string HTMLBody, int ID, string AppFolder, System.Collections.Generic.Dictionary<string, cAttachment> ObjAttachments)
        {
            // Returns "" when LogAndCheck fails, whereas an exception later returns the body with
            // whatever replacements were already made.
            if (!cCommonFunctions.LogAndCheck("UpdateSPAttachmentBody", "taltadex.cSPAttachment")) return "";
            try
            {
                // The HTML is parsed by writing it into a fresh MSHTML document; close ends the
                // write so the img elements can be enumerated.
                IHTMLDocument2 htmlDoc = new HTMLDocument() as IHTMLDocument2;
                htmlDoc.write(HTMLBody);
                htmlDoc.close();
                // Images not found in ObjAttachments are saved under AppFolder\SPAttachments\<ID>.
                string ShortSubject = Path.Combine(AppFolder, "SPAttachments");
                string SubjectStringFileName = ID.ToString();
                ShortSubject = Path.Combine(ShortSubject, SubjectStringFileName);
                HTMLDocument document;
                document = htmlDoc.body.document;
                mshtml.IHTMLElementCollection ele;
                ele = document.getElementsByTagName("img");
                foreach (HTMLImg img in ele)
                {
                    if (!string.IsNullOrEmpty(img.src))
                    {
                        string imgURL = img.src;
                        // The file name is taken from the raw src, before the "about:" and "%20"
                        // replacements below.
                        string strFilename = cCommonFunctions.FindFileNameFromURL(imgURL);
                        // MSHTML can prefix relative src values with "about:"; removing it
                        // restores the path used for download and for matching text in HTMLBody.
                        imgURL = imgURL.Replace("about:", "");
                        imgURL = imgURL.Replace("%20", " ");
                        // "%20" is decoded in the whole body as well as in the URL so the Replace
                        // calls below find the same text.
                        HTMLBody = HTMLBody.Replace("%20", " ");
                        // Dictionary keys are file names, so an image whose name matches a known
                        // attachment takes that attachment's path (server URL or local copy)
                        // instead of being downloaded.
                        if (!ObjAttachments.ContainsKey(strFilename))
                        {
                            {
                                string strReplace = "";
                                // If the download fails, the src text stays unchanged.
                                if (DownloadSharePointFile(Context, imgURL, ShortSubject, strFilename))
                                {
                                    strReplace = System.IO.Path.Combine(ShortSubject, strFilename);
                                    // Replace changes every occurrence of the URL, so repeated
                                    // uses of one image all point at the same local file.
                                    HTMLBody = HTMLBody.Replace(imgURL, strReplace);
                                }
                            }
                        }
                        else
                        {
                            HTMLBody = HTMLBody.Replace(imgURL, ObjAttachments[strFilename].AttachmentPath);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
            return HTMLBody;
        }
        public bool DownloadSharePointFile(ClientContext Context, string RelativeURL, string DownloadFolder, string FileName)
        {
            // Returns true only after the whole file is written; every failure, including a
            // rejected name, returns false without reporting.
            if (!cCommonFunctions.LogAndCheck("DownloadSharePointFile", "taltadex.cSPAttachment")) return false;
            try
            {
                string inlineFile = Path.Combine(DownloadFolder, FileName);
                // A name such as "..\x.exe" would resolve outside DownloadFolder, so it is
                // rejected before any folder is created.
                if (!IsPathInsideFolder(DownloadFolder, inlineFile))
                {
                    return false;
                }
                if (!System.IO.Directory.Exists(DownloadFolder))
                {
                    System.IO.Directory.CreateDirectory(DownloadFolder);
                }
                // OpenBinaryDirect fetches the content with the context's credentials, outside the
                // batched ExecuteQuery; RelativeURL is server-relative.
                using (FileInformation fileInfo = Microsoft.SharePoint.Client.File.OpenBinaryDirect(Context, RelativeURL))
                {
                    var buf = new System.Collections.Generic.List<byte>();
                    int nextByte;
                    // Reads one byte at a time into a list, so the whole file is held in memory
                    // before writing.
                    while ((nextByte = fileInfo.Stream.ReadByte()) != -1)
                    {
                        buf.Add((byte)nextByte);
                    }
                    // WriteAllBytes replaces any existing file with the same name.
                    System.IO.File.WriteAllBytes(inlineFile, buf.ToArray<byte>());
                    fileInfo.Stream.Close();
                    fileInfo.Stream.Dispose();
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        /// <summary>
        /// Resolves both paths and checks the file path starts with the folder plus a separator,
        /// ignoring case. The added separator stops "C:\tmp\42" from accepting "C:\tmp\420\x.png".
        /// </summary>
        private static bool IsPathInsideFolder(string folder, string filePath)
        {
            string baseFull = Path.GetFullPath(folder);
            if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                baseFull += Path.DirectorySeparatorChar;
            }
            string fullPath = Path.GetFullPath(filePath);
            return fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }
        /// <summary>
        /// Parses the GUID, collects the item's attachment URLs and then calls Connect; an invalid
        /// GUID or any query failure is swallowed by the empty catch.
        /// </summary>
        public void DownLoadAttachments(string lstName, int lstID, ClientContext ctx, string strGUID)
        {
            if (!cCommonFunctions.LogAndCheck("DownLoadAttachments", "taltadex.cSPAttachment")) return;
            try
            {
                System.Guid strGuid = new Guid(strGUID);

                IEnumerable<string> filePaths = this.GetAttachemntUrls(ctx, strGuid, lstID);
                Connect();
            }
            catch { }
        }
        /// <summary>
        /// Walks list root folder → child named "Attachments" → child named the item ID, and
        /// returns the server-relative URLs of that folder's files. Name comparisons are
        /// case-sensitive; if either folder is missing the list is empty, and query exceptions
        /// reach the caller.
        /// </summary>
        public IEnumerable<string> GetAttachemntUrls(ClientContext ctx, Guid listId, int itemId)
        {

            List<string> attachments = new List<string>();
            ctx.Load(ctx.Web, w => w.Lists);

            List list = ctx.Web.Lists.GetById(listId);
            ctx.Load(list, l => l.RootFolder);

            Folder rootFolder = list.RootFolder;
            ctx.Load(rootFolder, rf => rf.Folders);

            FolderCollection rootFolders = rootFolder.Folders;
            ctx.Load(rootFolders);

            // One round trip loads the web's lists, the list's root folder and its child folders.
            ctx.ExecuteQuery();

            foreach (Folder folder in rootFolders)
            {
                if (folder.Name == "Attachments")
                {
                    FolderCollection folders = folder.Folders;
                    ctx.Load(folders);

                    ctx.ExecuteQuery();

                    foreach (Folder f in folders)
                    {
                        if (f.Name == itemId.ToString())
                        {
                            FileCollection files = f.Files;
                            ctx.Load(files);

                            ctx.ExecuteQuery();

                            foreach (Microsoft.SharePoint.Client.File item in files)
                            {
                                attachments.Add(item.ServerRelativeUrl);
                            }
                            // Only the first folder matching the item ID is read.
                            break;
                        }
                    }
                    // The search stops at the first "Attachments" folder, even if it had no folder
                    // for the item.
                    break;
                }
            }

            return attachments;
        }

    }
}
