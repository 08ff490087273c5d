/*
 * Copies attachments from one Outlook item to another by saving each one to the temp folder and
 * adding that file to the destination. A security manager from cCommonFunctions is set up around
 * the copy to turn off object-model warnings, and the finally block releases it. A by-value
 * attachment keeps its content-ID value on the copy when the source HTML body refers to it, so
 * inline images stay linked. Embedded items are copied as .msg files, and OLE and by-reference
 * attachments are left alone.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;
using ExcelClass = Microsoft.Office.Interop.Excel;
using System.Diagnostics;
using System.Runtime.InteropServices;
using AddinExpress.MSO;
using System.ServiceModel.Syndication;
using Microsoft.SharePoint.Client;

namespace taltadex
{
    public partial class cRedemption
    {


        /// <summary>
        /// With onlyInline true, only by-value attachments that have a content-ID value are copied.
        /// With false, every by-value attachment and every embedded item is copied. Nothing is
        /// returned, so callers cannot tell what was copied.
        /// </summary>
        public void CopyAttachments(object SourceItem, object DestinationItem, bool onlyInline)
        {
            Boolean mustRelease = false;
            AddinExpress.Outlook.SecurityManager sm = null;
            // When LogAndCheck returns false, the method returns before it touches either item.
            if (!cCommonFunctions.LogAndCheck("CopyAttachments", "taltadex.OutlookCode.cRedemption", "", ""))
            {
                return;
            }

            try
            {
                if (SourceItem == null)
                {
                    return;
                }
                string tempFolder = cCommonFunctions.ClearEndSlash(System.IO.Path.GetTempPath());

                try
                {
                    // This is set before initialization, so the finally block tries to release the
                    // manager even if initialization throws partway.
                    mustRelease = true;
                    // A failure here is ignored, and the copy goes on without suppressed warnings.
                    cCommonFunctions.InitializeSecurityManager(ref sm);
                    sm.DisableOOMWarnings = true;
                }
                catch
                {
                }
                string filePath;
                string HTML_Body = "";
                try
                {
                    // If the item has no HTML body or reading it fails, HTML_Body stays empty, and
                    // every attachment then takes the plain Add path below.
                    HTML_Body = ((dynamic)SourceItem).HTMLBody;
                }
                catch
                {
                }
                // Each attachment has its own try block, so a failure on one skips only that
                // attachment.
                foreach (dynamic att in ((dynamic)SourceItem).Attachments)
                {
                    Outlook.Attachment attachment = (Outlook.Attachment)att;
                    try
                    {
                        if (attachment.Type == Outlook.OlAttachmentType.olByValue)
                        {
                            // check if it is needed
                            string FileName = cCommonFunctions.getSafeFileName(attachment.FileName);

                            string contentId = "";
                            try
                            {
                                // If the property is missing, the call throws and contentId stays
                                // empty, so the attachment is treated as not inline.
                                contentId = attachment.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001E");
                            }
                            catch
                            {
                            }
                            Boolean okToSave = false;
                            // Example: onlyInline true with an empty contentId gives okToSave
                            // false, while any non-empty contentId gives true whatever onlyInline
                            // is.
                            if (String.IsNullOrEmpty(contentId) && !onlyInline)
                            {
                                okToSave = true;
                            }
                            else if (!string.IsNullOrEmpty(contentId))
                            {
                                okToSave = true;
                            }

                            filePath = System.IO.Path.Combine(tempFolder, FileName);

                            if (okToSave)
                            {
                                // Any leftover file with the same name is removed first, so
                                // SaveAsFile writes a fresh copy.
                                if (System.IO.File.Exists(filePath))
                                {
                                    System.IO.File.Delete(filePath);
                                }
                                attachment.SaveAsFile(filePath);
                                if (System.IO.File.Exists(filePath))
                                {
                                    Outlook.Attachment AttachmentDestination = null;
                                    // The content ID is carried over only when the HTML body
                                    // contains it; an attachment whose ID is not referenced is
                                    // added as a regular attachment.
                                    if (!string.IsNullOrEmpty(contentId) && !string.IsNullOrEmpty(HTML_Body) && HTML_Body.Contains(contentId))
                                    {

                                        // The display name passed here keeps the shown name on the
                                        // copy, and the property set on the next line restores the
                                        // reference that the HTML body uses.
                                        AttachmentDestination = ((dynamic)DestinationItem).Attachments.Add(filePath, Outlook.OlAttachmentType.olByValue, null, attachment.DisplayName);
                                        AttachmentDestination.PropertyAccessor.SetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001E", contentId);


                                    }
                                    else
                                    {
                                        AttachmentDestination = ((dynamic)DestinationItem).Attachments.Add(filePath);
                                    }
                                    if (AttachmentDestination != null)
                                    {
                                        Marshal.ReleaseComObject(AttachmentDestination);
                                    }
                                    // A failed delete throws into the per-attachment catch, and
                                    // the loop moves on to the next attachment.
                                    System.IO.File.Delete(filePath);
                                }
                                
                            }
                        }
                        else if (attachment.Type == Outlook.OlAttachmentType.olOLE)
                        {
                            //Do nothing

                        }
                        else if (attachment.Type == Outlook.OlAttachmentType.olByReference && !onlyInline)
                        {
                            //Do nothing - no changes
                        }
                        else if (attachment.Type == Outlook.OlAttachmentType.olEmbeddeditem && !onlyInline )
                        {

                            // An embedded item is named from its display name plus .msg, because
                            // it is saved as a message file.
                            string FileName = cCommonFunctions.getSafeFileName(attachment.DisplayName);

                            filePath = System.IO.Path.Combine(tempFolder,FileName + ".msg");
                            if (System.IO.File.Exists(filePath))
                            {
                                System.IO.File.Delete(filePath);
                            }
                            attachment.SaveAsFile(filePath);
                            if (System.IO.File.Exists(filePath))
                            {
                                Outlook.Attachment AttachmentDestination = ((dynamic)DestinationItem).Attachments.Add(filePath);
                                System.IO.File.Delete(filePath);
                                Marshal.ReleaseComObject(AttachmentDestination);

                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception Ex)
            {
                new cErrorHandling(new StackTrace(1, true), Ex, false);
            }
            finally
            {
                try
                {
                    if (mustRelease)
                    {
                        // The manager is released only when setup was attempted, and any error
                        // during release is swallowed.
                        cCommonFunctions.ReleaseSecurityObject(ref sm);
                    }
                }
                catch
                {
                }

            }

        }

    }
}
