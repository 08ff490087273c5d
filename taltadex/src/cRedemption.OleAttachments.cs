/*
 * Copies attachments from Outlook items to disk and between messages. GetAttchment saves one
 * attachment into a given folder, shortening long names and refusing any target that resolves
 * outside that folder. CopyOLEAttachMents opens a source and a destination message through one
 * Redemption session and extracts the source's OLE attachments into the temp folder. It then puts
 * them on the destination: images as inline images whose reference replaces an OLE marker in the
 * HTML body, other files as ordinary attachments. The edited HTML body is returned as a string and
 * is not written back to the item, so the caller has to apply it.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace taltadex
{
    public partial class cRedemption
    {
        /// <summary>
        /// Returns null if the target escapes the folder or anything throws. Otherwise the record's
        /// path points at the written file, and a non-empty inline ID marks the record as inline.
        /// </summary>
        public cAttachment GetAttchment(dynamic att, string saveAttchmentat)
        {
            Microsoft.Office.Interop.Outlook.Attachment attchment = (Microsoft.Office.Interop.Outlook.Attachment)att;
            cAttachment cattach = new cAttachment();
            try
            {

                string targetFileName = Path.GetFileName(attchment.FileName);
                // Names over 120 characters keep their extension and the first 115 characters of
                // the stem. Example: a 130-character name ending in '.docx' has a 125-character
                // stem, which is cut to 115, giving a 120-character name.
                if (targetFileName.Length > 120)
                {
                    string _ext = Path.GetExtension(targetFileName);
                    targetFileName = targetFileName.Substring(0, targetFileName.Length - _ext.Length);
                    targetFileName = targetFileName.Substring(0, Math.Min(115, targetFileName.Length)) + _ext;
                }
                string inlineAttachmentID = "";
                try
                {
                    inlineAttachmentID = attchment.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001E");
                }
                catch
                {
                }
                string result = "";
                cattach.AttachmentID = targetFileName;
                cattach.AttachmentName = targetFileName;
                if(!Directory.Exists(saveAttchmentat))
                {
                    Directory.CreateDirectory(saveAttchmentat);
                }
                result = Path.Combine(saveAttchmentat, targetFileName);
                // Both paths are made absolute, trailing separators are removed, and the two are
                // compared case-insensitively. A file name that would resolve into another
                // directory makes the method return null before anything is written.
                string baseFolder = Path.GetFullPath(saveAttchmentat).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                string resultFolder = (Path.GetDirectoryName(Path.GetFullPath(result)) ?? "").TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                if (!string.Equals(baseFolder, resultFolder, StringComparison.OrdinalIgnoreCase))
                {
                    return null;
                }
                // An existing file of the same name is deleted first so SaveAsFile writes a fresh
                // copy.
                if(System.IO.File.Exists(result))
                {
                    System.IO.File.Delete(result);
                }
                attchment.SaveAsFile(result);
                cattach.AttachmentPath = result;
                if (!string.IsNullOrEmpty(inlineAttachmentID))
                {
                    cattach.InlineImageId = inlineAttachmentID;
                    cattach.Isinline = true;
                }
                return cattach;
            }
            catch (Exception ex)
            {
                cErrorHandling ceh = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return null;
            }
        }
        /// <summary>
        /// Returns an empty string when LogAndCheck fails or on any exception, which a caller
        /// cannot tell apart from an empty body. Each message is opened by its entry ID in its own
        /// store.
        /// </summary>
        public string CopyOLEAttachMents(dynamic SourceItem, dynamic DestinationItem, string SourceStoreId, string DesinationStoreID)
        {
            if (!cCommonFunctions.LogAndCheck("CopyOLEAttachMents", "taltadex.OutlookCode.cRedemption", "", ""))
            {
                return "";
            }
            try
            {
                string outputWorkingPath = cCommonFunctions.ClearEndSlash(Path.GetTempPath());
                string attachmentFile;
                Redemption.RDOSession _sourceSession = GetRDOSession(true);
                dynamic _RedSourceMail = _sourceSession.GetMessageFromID(SourceItem.EntryID, SourceStoreId);
                dynamic _redDestMail = _sourceSession.GetMessageFromID(DestinationItem.EntryID, DesinationStoreID);
                // The destination body is read once and edited in memory for each OLE attachment.
                // A null body becomes empty so the string calls below cannot throw.
                string olehtmlbody = _redDestMail.HTMLBody;
                if(string.IsNullOrEmpty(olehtmlbody))
                {
                    olehtmlbody = "";
                }
                foreach (dynamic att in _RedSourceMail.Attachments)
                {
                    Redemption.RDOAttachment oatts = (Redemption.RDOAttachment)att;
                    if (oatts.Type == Redemption.rdoAttachmentType.olOLE)
                    {
                        string targetFileName = oatts.FileName;
                        string targetFileNameExt = Path.GetExtension(targetFileName);
                        // The original name supplies only its extension. The temp file is named
                        // ProductName plus GetNew6DigitRandom plus that extension, and a leftover
                        // file with that name is removed first.
                        targetFileName = cCommonFunctions.ProductName + cCommonFunctions.GetNew6DigitRandom() + targetFileNameExt;
                        attachmentFile = Path.Combine(outputWorkingPath, targetFileName);
                        if (System.IO.File.Exists(attachmentFile))
                        {
                            System.IO.File.Delete(attachmentFile);
                        }
                        oatts.SaveAsFile(attachmentFile);
                        // ConvertBmpAsPNG can hand back a different path, so its result replaces
                        // the path and is checked for existence before use.
                        attachmentFile = cCommonFunctions.ConvertBmpAsPNG(attachmentFile, true);
                        if (File.Exists(attachmentFile))
                        {
                            Microsoft.Office.Interop.Outlook.Attachment _newAttchment = null;
                            if (cCommonFunctions.IsValidImage(attachmentFile))
                            {
                                string strInlinattachmentID = AddInlineImage(DestinationItem, attachmentFile, false);
                                //Support one OLE attchment we have an Image for now we don't know how to check the CID of multiple images
                                int indxofOleobj = olehtmlbody.IndexOf("&lt;&lt;...&gt;&gt;");
                                if (indxofOleobj > 0)
                                {
                                    olehtmlbody = olehtmlbody.Remove(indxofOleobj, "&lt;&lt;...&gt;&gt;".Length);
                                    olehtmlbody = olehtmlbody.Insert(indxofOleobj, strInlinattachmentID);
                                }
                            }
                            else
                            {
                                // Non-image OLE content only drops its marker from the body and is
                                // added to the destination as a regular attachment.
                                int indxofOleobj = olehtmlbody.IndexOf("&lt;&lt;...&gt;&gt;");
                                if (indxofOleobj > 0)
                                {
                                    olehtmlbody = olehtmlbody.Remove(indxofOleobj, "&lt;&lt;...&gt;&gt;".Length);
                                }
                                _newAttchment = DestinationItem.Attachments.Add(attachmentFile);
                            }
                            if (_newAttchment != null)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(_newAttchment);
                            }
                            // The temp file is deleted once it has been added, whichever branch
                            // ran.
                            System.IO.File.Delete(attachmentFile);
                        }
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(oatts);
                    }
                }
                // Markers still left, for example from attachments whose converted file was
                // missing or from position 0, are stripped from the returned HTML.
                olehtmlbody = olehtmlbody.Replace("&lt;&lt;...&gt;&gt;", "");
                System.Runtime.InteropServices.Marshal.ReleaseComObject(_RedSourceMail);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(_redDestMail);
                System.Runtime.InteropServices.Marshal.ReleaseComObject(_sourceSession);
                return olehtmlbody;
            }
            catch (Exception ex)
            {
                cErrorHandling ceh = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return "";
            }
        }
    }
}
