/*
 * Reads and stores a network path for a Calendar Browser folder in Outlook. Writing goes through
 * cRedemption into a hidden item found by the folder's EntryID plus a fixed item name, message
 * class and property name. Reading tries cCommonFunctions.GetNetworkPath first, falls back to that
 * hidden item, and keeps the value only if CBStatic.IsCBNetwokFolder accepts it. GetCBNWPath and
 * fncGetFilePath add the folder's WebViewURL on top of those lookups, and GetDisplayPostItem finds
 * or creates a visible post in the folder. Each public method returns early with an empty result
 * when LogAndCheck fails, and passes caught exceptions to cErrorHandling.
 */
using Microsoft.Office.Interop.Outlook;
using System;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using taltadex;

namespace CBCommonCodes
{
    public class CCBHiddenFields
    {
        /// <summary>
        /// These three constants together locate the hidden value, so writer and reader must use
        /// the same values or stored paths can no longer be found.
        /// </summary>
        private const string CBHiddenUSerPropertyName = "CBNWPATH";
        private const string CBHIDDENOBJECTNAME = "CB Hidden Settings object";
        private const string CBHIDDENOBJECTCLASS = "IPM.Note.CB.Config";
        private const string DisplayPostItemSubject = "Go to the Outlook Calendar view to use Calendar Browser";

        /// <summary>
        /// Errors are logged and swallowed, so the caller gets no sign that the write failed.
        /// </summary>
        public void AddPathInHiddenItem(MAPIFolder oufCBFolder, string strNWPath)
        {
            if (cCommonFunctions.LogAndCheck("AddPathInHiddenItem", "CBCommonCodes.CCBHiddenFields") == false) return;
            cRedemption objRedemption;
            try
            {
                objRedemption = new cRedemption();
                objRedemption.AddPropertyInOutlookHiddenField(oufCBFolder.EntryID, strNWPath, CBHIDDENOBJECTNAME , CBHIDDENOBJECTCLASS , CBHiddenUSerPropertyName);
            }
            catch (System.Exception ex)
            {
                cErrorHandling oErr = new cErrorHandling(new StackTrace(1, true), ex);
                return;
            }
        }

        /// <summary>
        /// The GetNetworkPath value under the key "CBFolder" wins over the hidden item, and the
        /// result is never null: it is a trimmed, validated path or "".
        /// </summary>
        public string GetNWPathFromHiddenField(MAPIFolder oufCBFolder)
        {
            if (cCommonFunctions.LogAndCheck("GetNWPathFromHiddenField", "CBCommonCodes.CCBHiddenFields") == false) return "";
            string strNWPath;
            try
            {
                strNWPath = cCommonFunctions.GetNetworkPath(oufCBFolder, "CBFolder");

                if (string.IsNullOrEmpty(strNWPath))
                {
                    cRedemption objRedemption = new cRedemption();
                    strNWPath = objRedemption.GetPropertyFromOutlookHiddenField(oufCBFolder.EntryID, CBHIDDENOBJECTNAME, CBHIDDENOBJECTCLASS, CBHiddenUSerPropertyName);
                    // Turns a null from the hidden-item read into "" so that callers comparing
                    // with "" still work.
                    if (string.IsNullOrEmpty(strNWPath))
                    {
                        strNWPath = "";
                    }
                    objRedemption = null;
                    GC.Collect();
                }
                else
                {
                    strNWPath = strNWPath.Trim();
                }
                // This check covers both sources, so a path that IsCBNetwokFolder rejects comes
                // back as "" even if it was stored.
                if (!string.IsNullOrEmpty(strNWPath))
                {
                    strNWPath = strNWPath.Trim();
                    if (CBStatic.IsCBNetwokFolder(strNWPath) == false)
                        strNWPath = "";
                }
                return strNWPath;
            }
            catch (System.Exception ex)
            {
                cErrorHandling oErr = new cErrorHandling(new StackTrace(1, true), ex);
                return "";
            }
        }

        /// <summary>
        /// A WebViewURL containing "calendarbrowser" in any case takes priority over the stored
        /// path.
        /// </summary>
        public string GetCBNWPath(MAPIFolder oufRoot)
        {
            if (cCommonFunctions.LogAndCheck("GetCBNWPath", "CBCommonCodes.CCBHiddenFields") == false) return "";
            try
            {
                String strNWPath = "";
                String strNWPathFromHiddenFiled = "";
                strNWPathFromHiddenFiled = GetNWPathFromHiddenField(oufRoot);
                if ((oufRoot.WebViewURL.ToLower().Contains(@"calendarbrowser") == true || string.IsNullOrEmpty(strNWPathFromHiddenFiled) == false))
                {
                    if (!string.IsNullOrEmpty(oufRoot.WebViewURL) && oufRoot.WebViewURL.ToLower().Contains(@"calendarbrowser"))
                    {
                        strNWPath = oufRoot.WebViewURL.ToUpper().Replace(@"CALENDARBROWSER.HTM", "");
                        // This runs after the first Replace, which cannot match the "7" variant,
                        // so only one of the two names is ever removed.
                        strNWPath = strNWPath.Replace(@"CALENDARBROWSER7.HTM", "");
                    }
                    else if (!string.IsNullOrEmpty(strNWPathFromHiddenFiled))
                    { 
                        strNWPath = strNWPathFromHiddenFiled;
                    }
                }
                // Also runs when neither source matched, so an empty string goes through
                // ClearEndSlash too.
                strNWPath = cCommonFunctions.ClearEndSlash(strNWPath);
                return strNWPath;
            }
            catch (System.Exception ex)
            {
                cErrorHandling oErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                return "";
            }
        }


        /// <summary>
        /// The returned post is saved in the folder, so later calls find it by subject instead of
        /// adding another one.
        /// </summary>
        public _PostItem GetDisplayPostItem(MAPIFolder oufCBRootFolder)
        {
            if (cCommonFunctions.LogAndCheck("GetDisplayPostItem", "CBCommonCodes.CCBHiddenFields") == false) return null;
            _PostItem postItem;
            try
            {
                postItem = null;
                try
                {
                    // If no item matches or the match is not a post, the exception lands in the
                    // empty catch and postItem stays null, which triggers creation.
                    postItem = oufCBRootFolder.Items[DisplayPostItemSubject];
                }
                catch
                { }
                if (postItem == null)
                {
                    try
                    {
                        postItem = oufCBRootFolder.Items.Add("IPM.Post");
                    }
                    catch
                    { 
                        // When Add fails the user sees this message and the method returns null.
                        String strMessage = "Calendar Browser cannot read settings. Either you don't have publishing or publishing editor permission or your outlook is expired.";
                        cCommonFunctions.ShowMessageBox(strMessage, MessageBoxButtons.OK);
                    }
                    if (postItem != null)
                    {
                        postItem.Subject = DisplayPostItemSubject;
                        postItem.Save();
                    }
                }
                return postItem;
            }
            catch (System.Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex);
                return null;
            }
        }
       
        /// <summary>
        /// Resolves in three steps: the GetNetworkPath entry, then the validated hidden-item path,
        /// then the WebViewURL folder.
        /// </summary>
        public String fncGetFilePath(MAPIFolder objRootFolder)
        {
            if (cCommonFunctions.LogAndCheck("fncGetFilePath", "CBCommonCodes.CCBHiddenFields") == false) return "";
            try
            {
                String strCustomFilePath = cCommonFunctions.GetNetworkPath(objRootFolder, "CBFolder");
                if (strCustomFilePath == "")
                {
                    strCustomFilePath = GetNWPathFromHiddenField(objRootFolder);
                }
                if (strCustomFilePath == "")
                {
                    strCustomFilePath = objRootFolder.WebViewURL;
                    strCustomFilePath = strCustomFilePath.Replace("file://", "");
                    strCustomFilePath = strCustomFilePath.Replace("file:", "");
                    // Replace removes every occurrence of the file name, so "C:/cb/x.htm" becomes
                    // "C:/cb/". If the name is "", Replace throws and the catch returns "".
                    strCustomFilePath = strCustomFilePath.Replace(fncGetFileName(strCustomFilePath), "");
                }
                return strCustomFilePath;
            }
            catch (System.Exception ex)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex);
                return "";
            }
        }

         /// <summary>
         /// Scans from the end for the last "\" or "/" and returns the text after it. "C:/cb/x.htm"
         /// gives "x.htm". Index 0 is never checked, so "/x" gives "". No separator, or a trailing
         /// one, also gives "".
         /// </summary>
         public String fncGetFileName(string strLocation)
         {
             if (cCommonFunctions.LogAndCheck("fncGetFileName", "CBCommonCodes.CCBHiddenFields") == false) return "";
             try
             {
                 int iStrLengt = strLocation.Length;
                 string strFilename = "";
                 for (int iCounter = iStrLengt - 1; iCounter >= 1; iCounter--)
                 {
                     if (strLocation.Substring(iCounter, 1) == "\\" || strLocation.Substring(iCounter, 1) == "/")
                     {
                         strFilename = strLocation.Substring(iCounter + 1);
                         break;
                     }
                 }
                 return strFilename;
             }
             catch (System.Exception ex)
             {
                 cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ex);
                 return "";
             }
         }   
    
    
    }
}
