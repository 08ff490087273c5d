/*
 * Turns Outlook mail items into HTML text and rewrites the image references inside HTML bodies.
 * One route saves the item as a .msg file, reopens it with Redemption and saves it as HTML. The
 * other route saves the item as RTF, has Word convert that to HTML, then points image src values
 * at the extraction folder. Two more methods scan img tags for local files: one embeds them into a
 * mail item through Redemption, the other returns cAttachment records with cid references. Each
 * method first calls cCommonFunctions.LogAndCheck and logs any exception through cErrorHandling
 * instead of rethrowing it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Security;
using System.Windows.Forms;
using AddinExpress.Outlook;

namespace taltadex
{
    /// <summary>
    /// Holds no state of its own, so one instance can serve every call. It shares the
    /// TempAttachments folder under the system temp path, and ChangeHTMLImageTOInlineImage also
    /// resets cCommonFunctions.objDicInlineImages.
    /// </summary>
    public class cRTFtoHTML
    {
        public string GetHTMLBodyWithBase64fromRTFEmail(object OLItem)
        {
            // Stays empty unless the HTML file is read, so any earlier exception yields "" from
            // the catch below.
            string sRetVal = "";
            if (cCommonFunctions.LogAndCheck("GetHTMLBodyfromRTFEmail", "taltadex.OutlookCode.cRTFtoHTML") == false)
            {
                return "";
            }
            try
            {
                // Fixed file names inside a fixed folder mean each call overwrites the previous
                // call's files. That is why both files are deleted up front.
                string sUnzipTempPath = System.IO.Path.GetTempPath() + "TempAttachments";
                string sTempMsgPath = System.IO.Path.Combine(sUnzipTempPath, "TempMsg.msg");
                string sTempHTMLPath = System.IO.Path.Combine(sUnzipTempPath, "TempHTML.htm");

                if (System.IO.Directory.Exists(sUnzipTempPath) == false)
                {
                    System.IO.Directory.CreateDirectory(sUnzipTempPath);
                }

                if (System.IO.File.Exists(sTempMsgPath))
                {
                    System.IO.File.Delete(sTempMsgPath);
                }

                if (System.IO.File.Exists(sTempHTMLPath))
                {
                    System.IO.File.Delete(sTempHTMLPath);
                }

                // Late binding lets any Outlook item type that exposes SaveAs be passed in as a
                // plain object.
                dynamic SafeItem = OLItem;

                SafeItem.SaveAs(sTempMsgPath);

                cRedemption oRedemption = new cRedemption();
                // The item is written to disk and reloaded through Redemption so the HTML comes
                // from the saved .msg copy rather than the live item.
                Redemption.RDOSession objRedemptionRDOSession = oRedemption.GetRDOSession(true);
                Redemption.RDOMail oMail = objRedemptionRDOSession.GetMessageFromMsgFile(sTempMsgPath, false);
                oMail.SaveAs(sTempHTMLPath, 1033);

                sRetVal = System.IO.File.ReadAllText(sTempHTMLPath, Encoding.Default);

                if (string.IsNullOrEmpty(sRetVal))
                {
                    sRetVal = "";
                }

                //Remove unwanted code 
                int iStart = sRetVal.ToLower().IndexOf("<body>");
                int iEnd = sRetVal.ToLower().IndexOf("<!-- header end -->");
                string sRemoveText = sRetVal.Substring(iStart + 6, iEnd + 13 - iStart);
                sRetVal = sRetVal.Replace(sRemoveText, "");

                // Releasing the COM wrapper and forcing a collection lets Redemption drop its hold
                // on TempMsg.msg, so the next call can delete it.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(oMail);
                oMail = null;

                System.GC.Collect();
            }
            catch (Exception ex)
            {
                // StackTrace(1, true) skips this frame, so the log starts at the caller. The
                // trailing false is passed through unchanged.
                cErrorHandling oErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }

            return sRetVal;

        }

        public string GetHTMLBodyfromRTFEmail(object SafeItem)
        {
            string sRetVal = "";
            if (cCommonFunctions.LogAndCheck("GetHTMLBodyfromRTFEmail", "taltadex.OutlookCode.cRTFtoHTML") == false)
            {
                return "";
            }
            try
            {
                string sExtractFolderPath = System.IO.Path.GetTempPath() + "TempAttachments";
                if (System.IO.Directory.Exists(sExtractFolderPath) == false)
                {
                    System.IO.Directory.CreateDirectory(sExtractFolderPath);
                }
                // A fresh random subfolder per call keeps the RTF, the HTML and Word's image
                // output apart from other calls. A leftover folder with the same number is wiped
                // first.
                string uniqueValue = cCommonFunctions.GetNew6DigitRandom();
                sExtractFolderPath = sExtractFolderPath + "\\" + uniqueValue;
                if (System.IO.Directory.Exists(sExtractFolderPath))
                {
                    System.IO.Directory.Delete(sExtractFolderPath, true);
                }
                System.IO.Directory.CreateDirectory(sExtractFolderPath);
                sExtractFolderPath += @"\";

                string strRTFFile = sExtractFolderPath + uniqueValue + ".rtf";

                // save outlook email item in to local temp file using rich text format
                ((dynamic)SafeItem).SaveAs(strRTFFile, 1026);

                string strHTMLFile = sExtractFolderPath + uniqueValue + ".html";
                // The HTML is read only when Word reports success and the file exists. Otherwise
                // the method returns "".
                if (ConvertRTF2HTML(strRTFFile, strHTMLFile))
                {


                    if (System.IO.File.Exists(strHTMLFile))
                    {
                        sRetVal = System.IO.File.ReadAllText(strHTMLFile, Encoding.Default);

                        // Only the two conversion files are deleted. The subfolder and any image
                        // files Word wrote stay on disk, so the rewritten src paths below still
                        // resolve.
                        System.IO.File.Delete(strRTFFile);
                        System.IO.File.Delete(strHTMLFile);

                        // The trailing separator is cleared here because removeEmailTages adds its
                        // own backslash between folder and name.
                        sRetVal = removeEmailTages(sRetVal, cCommonFunctions.ClearEndSlash(sExtractFolderPath), uniqueValue);
                    }

                }
            }
            catch (Exception ex)
            {
                cErrorHandling oErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }

            return sRetVal;

        }




        /// <summary>
        /// Word writes image src values relative to the HTML file, starting with uniqueValue. This
        /// method makes them absolute so the HTML still shows images when read outside that folder.
        /// </summary>
        public string removeEmailTages(string htmlBody, string ExtractFolderPath, string uniqueValue)
        {
            string sRetVal = "";
            if (cCommonFunctions.LogAndCheck("removeEmailTages", "taltadex.OutlookCode.cRTFtoHTML") == false)
            {
                return "";
            }
            try
            {
                sRetVal = htmlBody;
                // intPos > 0 means a match at index 0 is ignored. The first match is assumed to be
                // inside an image src value.
                int intPos = htmlBody.IndexOf(uniqueValue);
                string sRunningNo;
                if (intPos > 0)
                {
                    // The slash search starts at intPos + 4, inside the six-digit number. The
                    // number holds no slash, so the first slash after the whole number is found.
                    int intPos2 = htmlBody.IndexOf(@"/", intPos + 4);
                    if (intPos2 > 0)
                    {
                        // sRunningNo is the text between the number and the first slash. Example:
                        // uniqueValue "123456" and src="123456_x/img.png" give "_x".
                        sRunningNo = htmlBody.Substring(intPos + uniqueValue.Length, intPos2 - intPos - uniqueValue.Length);
                        if (!string.IsNullOrEmpty(sRunningNo))
                        {
                            // Every src="123456_x/ becomes src="<folder>\123456_x\. Only that
                            // first separator is turned into a backslash, and a prefix that
                            // doesn't sit right after src=" is left alone.
                            sRetVal = htmlBody.Replace(@"src=" + "\"" + uniqueValue + sRunningNo + "/", @"src=" + "\"" + ExtractFolderPath + "\\" + uniqueValue + sRunningNo + "\\");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling oErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }

            return sRetVal;
        }


        /// <summary>
        /// Returns true only when Word started, the RTF file existed, and open, save and close all
        /// completed without throwing.
        /// </summary>
        public bool ConvertRTF2HTML(string strRTFPath, string strHTMLPath)
        {
            bool bSucsessfullConvert = false;
            if (cCommonFunctions.LogAndCheck("ConvertRTF2HTML", "taltadex.OutlookCode.cRTFtoHTML") == false)
            {
                return false;
            }

            try
            {
                dynamic objWord;
                try
                {
                    System.Type wordType = typeof(Microsoft.Office.Interop.Word.ApplicationClass);
                    // Starting Word can fail when Word isn't installed or registered. In that case
                    // the caller's RTF file is deleted here because no HTML will be produced.
                    objWord = System.Activator.CreateInstance(wordType);
                    wordType = null;
                }
                catch
                {
                    System.IO.File.Delete(strRTFPath);
                    return false;
                }

                try
                {
                    objWord.Visible = false;
                    if (System.IO.File.Exists(strRTFPath))
                    {
                        dynamic objDocument = objWord.Documents.Open(strRTFPath, false);
                        // Saves the document in the format whose output the caller reads back as
                        // HTML text.
                        objDocument.SaveAs(strHTMLPath, 10);
                        objDocument.Close(0);
                        bSucsessfullConvert = true;
                    }
                }
                finally
                {
                    // Quit sits in finally so the hidden Word process is closed even when Open or
                    // SaveAs throws. The outer catch then logs that exception.
                    objWord.Quit();
                }
            }
            catch(Exception ex)
            {
                cErrorHandling oErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return bSucsessfullConvert;
        }

        /// <summary>
        /// Returns true when at least one img src points to an existing file, even if embedding it
        /// returned no id. The item is saved whenever no exception occurs, whether or not anything
        /// changed.
        /// </summary>
        public bool ChangeHTMLImageTOInlineImage(dynamic objItem, bool DeleteFileAfterInline)
        {
            // The shared dictionary is replaced before the LogAndCheck gate, so it is emptied even
            // when the method returns early.
            cCommonFunctions.objDicInlineImages = new Dictionary<string, string>();
            bool bSecurityManagerPresent = false;
            AddinExpress.Outlook.SecurityManager objManager = null;
            
            bool bRetval = false;
            if (cCommonFunctions.LogAndCheck("ChangeHTMLImageTOInlineImage", "taltadex.OutlookCode.cRTFtoHTML") == false)
            {
                return bRetval;
            }
            try
            {
                try
                {
                    // Set before initialization is tried, so the finally block attempts a release
                    // even when initialization throws. That release is wrapped in its own
                    // try/catch.
                    bSecurityManagerPresent = true;
                    cCommonFunctions.InitializeSecurityManager(ref objManager);
                    objManager.DisableOOMWarnings = true;
                }
                catch
                {
                }

                Dictionary<string, string> dicFilesAdded = new Dictionary<string, string>();

                if (objItem == null)
                {
                    return bRetval;
                }
                cRedemption oRedemption = new cRedemption();
                var safeItem = oRedemption.GetSafeItem(objItem);
                if (safeItem == null)
                {
                    return bRetval;
                }
                string sHTMLBodyOriginal = safeItem.HTMLBody;
                string sHTMLBodyNew = sHTMLBodyOriginal;
                // Lower-cased and with single quotes turned into double quotes, for searching
                // only. Both changes keep the string length, so every index found here also cuts
                // the right text from sHTMLBodyOriginal.
                string sHTMLBodyOriginalLcase = safeItem.HTMLBody.ToLower();

                sHTMLBodyOriginalLcase = sHTMLBodyOriginalLcase.Replace("'", Convert.ToChar('"').ToString());


                int intPos = sHTMLBodyOriginalLcase.IndexOf(@"<img");
                // A tag at index 0 isn't processed because the loop runs only while intPos > 0.
                while (intPos > 0)
                {
                    int intPos2 = sHTMLBodyOriginalLcase.IndexOf(">", intPos + 5);
                    if (intPos2 > 0 && intPos2 > intPos)
                    {
                        string sOldImageTag = "";
                        sOldImageTag = sHTMLBodyOriginal.Substring(intPos, intPos2 - intPos + 1);
                        if (!string.IsNullOrEmpty(sOldImageTag))
                        {
                            int intPos3 = sHTMLBodyOriginalLcase.IndexOf("src=", intPos + 5);
                            if (intPos3 > 0)
                            {
                                // The search starts at intPos3 + 5, past "src=" and the opening
                                // quote, to find the closing quote. The end is capped at the next
                                // ">" so an unquoted src can't run into a later tag.
                                int intPos4 = sHTMLBodyOriginalLcase.IndexOf('"', intPos3 + 5);
                                int intPos5 = sHTMLBodyOriginalLcase.IndexOf(">", intPos3 + 5);
                                if (intPos4 < 0) intPos4 = intPos5;
                                if (intPos4 > intPos5) intPos4 = intPos5;
                                if (intPos4 > 0 && intPos4 > intPos3)
                                {
                                    // Example: "src=" at 10, the opening quote at 14, path
                                    // C:\a.png at 15 to 22, closing quote at 23. The cut is
                                    // Substring(14, 9), and stripping quotes leaves C:\a.png.
                                    string sPictureFilePath = sHTMLBodyOriginal.Substring(intPos3 + 4, intPos4 - intPos3 - 4);
                                    sPictureFilePath = sPictureFilePath.Trim();
                                    sPictureFilePath = sPictureFilePath.Replace(Convert.ToChar('"').ToString(), "");
                                    sPictureFilePath = sPictureFilePath.Replace("'", "");
                                    sPictureFilePath = sPictureFilePath.Trim();
                                    if (System.IO.File.Exists(sPictureFilePath))
                                    {
                                        bRetval = true;

                                        // Each distinct file path is embedded once. Later tags
                                        // that name the same file reuse the stored id, so no
                                        // duplicate attachments are added.
                                        if (dicFilesAdded.ContainsKey(sPictureFilePath) == false)
                                        {
                                            string inlineImageId = oRedemption.AddInlineImage(objItem, sPictureFilePath, false);
                                            if (!string.IsNullOrEmpty(inlineImageId))
                                            {
                                                
                                                // The whole original tag text is swapped for what
                                                // AddInlineImage returned. Identical tags elsewhere
                                                // in the body are replaced in the same call.
                                                sHTMLBodyNew = sHTMLBodyNew.Replace(sOldImageTag, inlineImageId);
                                            }
                                            dicFilesAdded[sPictureFilePath] = inlineImageId;
                                        }
                                        else
                                        {
                                            sHTMLBodyNew =  sHTMLBodyNew.Replace(sOldImageTag, dicFilesAdded[sPictureFilePath]);
                                        }


                                    }
                                }
                            }
                        }
                    }
                    intPos = sHTMLBodyOriginalLcase.IndexOf(@"<img", intPos + 2);
                }


                if (DeleteFileAfterInline)
                {
                    // Only files that were embedded are deleted. Delete errors such as a locked
                    // file are ignored so the body is still written back.
                    foreach (string filePath in dicFilesAdded.Keys)
                    {
                        if (System.IO.File.Exists(filePath))
                        {
                            try
                            {
                                System.IO.File.Delete(filePath);
                            }
                            catch
                            {

                            }
                        }
                    }
                }

                // The new body is written to the original item, not the safe wrapper, and then
                // saved.
                objItem.HTMLBody = sHTMLBodyNew;
               
                objItem.Save();
                if (safeItem != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(safeItem);
                }
            }
            catch (Exception ex)
            {
                cErrorHandling oErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            finally
            {
                try
                {
                    if (bSecurityManagerPresent)
                    {
                        cCommonFunctions.ReleaseSecurityObject(ref objManager);
                    }
                }
                catch
                {

                }
            }

            return bRetval;

        }

        /// <summary>
        /// Unlike ChangeHTMLImageTOInlineImage, this touches no mail item. It rewrites the HTML
        /// through the ref parameter and returns one cAttachment per distinct local image file for
        /// the caller to attach. HTMLBody changes only if the scan finishes without an exception.
        /// </summary>
        public Dictionary<string, cAttachment> ChangeHTMLTOOutlookHTML(ref string HTMLBody)
        {
            Dictionary<string, cAttachment> dicInline = new Dictionary<string, cAttachment>();
            if (cCommonFunctions.LogAndCheck("ChangeHTMLTOOutlookHTML", "taltadex.OutlookCode.cRTFtoHTML") == false)
            {
                return dicInline;
            }
            try
            {
                Dictionary<string, string> dicInlineImagesAdded = new Dictionary<string, string>();
                if (string.IsNullOrEmpty(HTMLBody))
                {
                    return dicInline;
                }

        
                string HTMLBodyOrg = HTMLBody;
                string HTMLBodyNew = HTMLBodyOrg;
                string HTMLBodyOrgLCase = HTMLBody.ToLower();
                HTMLBodyOrgLCase = HTMLBodyOrgLCase.Replace("'", Convert.ToChar('"').ToString());
                int intPos = HTMLBodyOrgLCase.IndexOf(@"<img");
                // Tag and src parsing repeats ChangeHTMLImageTOInlineImage: indices come from the
                // quote-normalized lower-case copy and cut the original text.
                while (intPos > 0)
                {
                    int intPos2 = HTMLBodyOrgLCase.IndexOf(">", intPos + 5);
                    if (intPos2 > 0 && intPos2 > intPos)
                    {
                        string sOldImageTag = "";
                        sOldImageTag = HTMLBodyOrg.Substring(intPos, intPos2 - intPos + 1);
                        if (!string.IsNullOrEmpty(sOldImageTag))
                        {
                            int intPos3 = HTMLBodyOrgLCase.IndexOf("src=", intPos + 5);
                            if (intPos3 > 0)
                            {
                                int intPos4 = HTMLBodyOrgLCase.IndexOf('"', intPos3 + 5);
                                int intPos5 = HTMLBodyOrgLCase.IndexOf(">", intPos3 + 5);
                                if (intPos4 < 0) intPos4 = intPos5;
                                if (intPos4 > intPos5) intPos4 = intPos5;
                                if (intPos4 > 0 && intPos4 > intPos3)
                                {
                                    string sPictureFilePath = HTMLBodyOrg.Substring(intPos3 + 4, intPos4 - intPos3 - 4);
                                    sPictureFilePath = sPictureFilePath.Trim();
                                    sPictureFilePath = sPictureFilePath.Replace(Convert.ToChar('"').ToString(), "");
                                    sPictureFilePath = sPictureFilePath.Replace("'", "");
                                    sPictureFilePath = sPictureFilePath.Trim();
                                    if (System.IO.File.Exists(sPictureFilePath))
                                    {
                                        if (!dicInlineImagesAdded.ContainsKey(sPictureFilePath))
                                        {
                                            cAttachment attToAdd = new cAttachment();
                                            System.IO.FileInfo fileInfo = new System.IO.FileInfo(sPictureFilePath);
                                            attToAdd.AttachmentName = fileInfo.Name;
                                            attToAdd.AttachmentPath = sPictureFilePath;
                                            attToAdd.Isinline = true;
                                            // The cid is a new six-digit random value followed by
                                            // the lower-cased file name with spaces as
                                            // underscores. Example: random 482913 and "My
                                            // Logo.PNG" give "482913my_logo.png".
                                            string sInlineImageId = attToAdd.AttachmentName.Replace(" ", "_").ToLower();
                                            sInlineImageId = cCommonFunctions.GetNew6DigitRandom() + sInlineImageId;

                                            // The cid is fixed here, so the caller must attach
                                            // each returned file under its InlineImageId for the
                                            // reference to resolve.
                                            string sInlineImageTag = "<IMG align=baseline border=0 hspace=0 src=\"cid:" + sInlineImageId + "\" > ";
                                            attToAdd.InlineImageId = sInlineImageId;

                                            if (!string.IsNullOrEmpty(sInlineImageTag))
                                            {
                                                HTMLBodyNew = HTMLBodyNew.Replace(sOldImageTag, sInlineImageTag);
                                            }
                                            dicInlineImagesAdded[sPictureFilePath] = sInlineImageTag;
                                            // Entries are keyed by file name. A second file with
                                            // the same name from another folder is keyed by its
                                            // cid instead, so neither overwrites the other.
                                            dicInline[dicInline.ContainsKey(attToAdd.AttachmentName) ? sInlineImageId : attToAdd.AttachmentName] = attToAdd;
                                        }
                                        else
                                        {
                                            // A repeated path gets the tag built the first time,
                                            // so both references share one cid and one attachment.
                                            HTMLBodyNew = HTMLBodyNew.Replace(sOldImageTag, dicInlineImagesAdded[sPictureFilePath]);
                                        }


                                    }
                                }
                            }
                        }
                    }
                    intPos = HTMLBodyOrgLCase.IndexOf(@"<img", intPos + 2);
                }


          
                HTMLBody = HTMLBodyNew;
            }
            catch (Exception ex)
            {
                cErrorHandling oErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }

            return dicInline;
        }



    }
}
