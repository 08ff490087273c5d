/*
 * Copies to a destination item only the source attachments it does not already have, and returns
 * the names of some of the copied ones. Each source attachment is checked against every
 * destination attachment. The check uses the content-ID property when the source HTML body refers
 * to it, and otherwise the sanitized file or display name. Unmatched attachments are saved to the
 * temp folder and added again under the same onlyInline rules as CopyAttachments. A security
 * manager turns off object-model warnings while this runs, and each COM attachment is released as
 * soon as it is done with.
 */
using System.Collections.Generic;
#region Using Directives
using System;
using Outlook = Microsoft.Office.Interop.Outlook;
using AddinExpress.MSO;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
#endregion


namespace taltadex
{
    public partial class cRedemption
    {
        /// <summary>
        /// Returns an empty list when LogAndCheck fails, when SourceItem is null, or when the
        /// attachment count can't be read. The list holds the names of embedded items copied as
        /// .msg files, plus by-value attachments added without a content ID, including those whose
        /// ID is not in the HTML. Inline attachments added again with their content ID are not
        /// listed.
        /// </summary>
        public List<string> CopyNewAttachments(dynamic SourceItem, dynamic DestinationItem, bool onlyInline)
        {
            bool ReleaseInUse = false;
            AddinExpress.Outlook.SecurityManager mManager = null;

            List<String> attachmentInlines = new List<String>();

            if (!cCommonFunctions.LogAndCheck("CopyNewAttachments", "taltadex.OutlookCode.cRedemption", "", "")) return attachmentInlines;
            try
            {
                if (SourceItem == null)
                {
                    return attachmentInlines;
                }
                string vtempPath = System.IO.Path.GetTempPath();
                try
                {
                    // This is set before initialization, so the finally block tries to release the
                    // manager even if initialization throws.
                    ReleaseInUse = true;
                    cCommonFunctions.InitializeSecurityManager(ref mManager);
                    mManager.DisableOOMWarnings = true;
                }
                catch { }
                string sourceHTML = "";
                // If reading the body fails, sourceHTML stays empty, which forces matching by name
                // for every attachment.
                try { sourceHTML = SourceItem.HTMLBody; } catch { }
                int sourceAttachmentCount;
                try
                {
                    // Reading Count only checks that the attachments can be reached; if it throws,
                    // the empty list is returned before anything is copied.
                    sourceAttachmentCount = SourceItem.Attachments.Count;
                }
                catch
                {
                    return attachmentInlines;
                }
                string savedFile;
                // Unlike CopyAttachments, there is no try block for each attachment here. An
                // exception on one attachment ends the loop and goes to the outer catch, so later
                // attachments are not processed.
                foreach (Microsoft.Office.Interop.Outlook.Attachment sourceAttachment in SourceItem.Attachments)
                {
                    string sourcecid = "";
                    try
                    {
                        sourcecid = sourceAttachment.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001E");
                    }
                    catch { }
                    bool bFound = false;
                    string sourceFilename = "";
                    // By-value attachments are matched by file name, and all other types by
                    // display name.
                    if (sourceAttachment.Type == Microsoft.Office.Interop.Outlook.OlAttachmentType.olByValue)
                    {
                        sourceFilename = sourceAttachment.FileName;
                    }
                    else
                    {
                        sourceFilename = sourceAttachment.DisplayName;
                    }
                    sourceFilename = cCommonFunctions.getSafeFileName(sourceFilename);
                    // The destination collection is scanned again for each source attachment, so
                    // files added earlier in this call are seen too. Example: with two source
                    // attachments both named a.txt and no content ID, the first is copied, and the
                    // second then matches it by name and is skipped.
                    foreach (Microsoft.Office.Interop.Outlook.Attachment attachment in DestinationItem.Attachments)
                    {
                        string destcid = "";
                        // The content-ID check applies only when the source has one and the source
                        // HTML contains it. Otherwise names are compared, and the source
                        // attachment's type decides whether FileName or DisplayName is read from
                        // the destination.
                        if ((!(string.IsNullOrEmpty(sourcecid))) && (!(string.IsNullOrEmpty(sourceHTML))) && (sourceHTML.Contains(sourcecid)))
                        {
                            try
                            {
                                destcid = attachment.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001E");
                            }
                            catch { }
                            // A destination attachment without the property keeps destcid empty,
                            // which can never equal the non-empty sourcecid.
                            if (destcid == sourcecid)
                            {
                                // A matched attachment is released before break, because break
                                // skips the release at the end of the inner loop body.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(attachment);
                                bFound = true;
                                break;
                            }
                        }
                        else
                        {
                            string destFilename = "";
                            if (sourceAttachment.Type == Microsoft.Office.Interop.Outlook.OlAttachmentType.olByValue)
                            {
                                destFilename = attachment.FileName;
                            }
                            else
                            {
                                destFilename = attachment.DisplayName;
                            }
                            destFilename = cCommonFunctions.getSafeFileName(destFilename);
                            if (sourceFilename == destFilename)
                            {
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(attachment);
                                bFound = true;
                                break;
                            }
                        }
                        // Each destination attachment that does not match is released before the
                        // scan moves on.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(attachment);
                    }
                    if (!bFound)
                    {
                        if (sourceAttachment.Type == Microsoft.Office.Interop.Outlook.OlAttachmentType.olByValue)
                        {
                            savedFile = Path.Combine(vtempPath, sourceFilename);
                            bool bok = false;
                            // Example: onlyInline true with no content ID gives bok false, while
                            // any non-empty sourcecid gives true.
                            if ((string.IsNullOrEmpty(sourcecid)) && (!(onlyInline)))
                            {
                                bok = true;
                            }
                            else if (!(string.IsNullOrEmpty(sourcecid)))
                            {
                                bok = true;
                            }
                            if (bok)
                            {
                                if (File.Exists(savedFile))
                                {
                                    File.Delete(savedFile);
                                }
                                sourceAttachment.SaveAsFile(savedFile);
                                if (File.Exists(savedFile))
                                {
                                    Outlook.Attachment newAttachment = null;
                                    if ((!(string.IsNullOrEmpty(sourcecid))) && (!(string.IsNullOrEmpty(sourceHTML))) && (sourceHTML.Contains(sourcecid)))
                                    {
                                        // The sanitized source name becomes the display name, and
                                        // the property set next keeps the ID that the HTML body
                                        // refers to.
                                        newAttachment = DestinationItem.Attachments.Add(savedFile, Outlook.OlAttachmentType.olByValue, null, sourceFilename);
                                        newAttachment.PropertyAccessor.SetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001E", sourcecid);
                                    }
                                    else
                                    {
                                        // Attachments added without a content ID are listed, even
                                        // when the source had an ID that the HTML does not
                                        // contain.
                                        attachmentInlines.Add(sourceFilename);
                                        newAttachment = DestinationItem.Attachments.Add(savedFile);
                                    }
                                    if (newAttachment != null)
                                    {
                                        System.Runtime.InteropServices.Marshal.ReleaseComObject(newAttachment);
                                        newAttachment = null;
                                    }
                                    File.Delete(savedFile);
                                }
                            }
                        }
                        else if (sourceAttachment.Type == Microsoft.Office.Interop.Outlook.OlAttachmentType.olByReference)
                        {
                            if (!(onlyInline))
                            {
                                // By-reference attachments are never copied. With onlyInline
                                // false, this line releases the attachment, and continue skips the
                                // release at the end of the loop; with onlyInline true, control
                                // falls through to that release.
                                System.Runtime.InteropServices.Marshal.ReleaseComObject(sourceAttachment);
                                continue;
                            }
                        }
                        else if (sourceAttachment.Type == Microsoft.Office.Interop.Outlook.OlAttachmentType.olEmbeddeditem)
                        {
                            if (!(onlyInline))
                            {
                                // The name is listed before saving, so it stays in the returned
                                // list even if SaveAsFile throws and the outer catch ends the
                                // loop.
                                attachmentInlines.Add(sourceFilename);
                                string safeFilename = cCommonFunctions.getSafeFileName(sourceFilename);
                                savedFile = Path.Combine(vtempPath, safeFilename + ".msg");
                                if (File.Exists(savedFile))
                                {
                                    File.Delete(savedFile);
                                }
                                sourceAttachment.SaveAsFile(savedFile);
                                if (File.Exists(savedFile))
                                {
                                    Outlook.Attachment newAttachment = DestinationItem.Attachments.Add(savedFile);
                                    File.Delete(savedFile);
                                    System.Runtime.InteropServices.Marshal.ReleaseComObject(newAttachment);
                                    newAttachment = null;
                                }
                            }
                        }
                    }
                    // Each source attachment that is not skipped by continue is released here,
                    // whether or not it was copied.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(sourceAttachment);
                }
            }
            catch (System.Exception ex)
            {
                new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            finally
            {
                try
                {
                    if (ReleaseInUse)
                    {
                        cCommonFunctions.ReleaseSecurityObject(ref mManager);
                    }
                }
                catch { }
            }
            // The list is also returned after a caught exception, holding whatever names were
            // added before the failure.
            return attachmentInlines;
        }
    }
}
