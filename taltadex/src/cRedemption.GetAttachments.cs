/*
 * Saves the attachments of an Outlook item to a folder on disk and returns a dictionary of
 * cAttachment records keyed by file name. Before the loop a security manager is set up to suppress
 * object-model warnings, and the finally block releases it again. When two attachments share a
 * name, the later one is saved under a timestamp-prefixed name, removed from the item, re-added
 * under that name, and the item is saved, so the message itself changes. An attachment whose
 * property read through the MAPI proptag schema is non-empty is recorded as an inline image, with
 * that value as its ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Microsoft.Office.Interop.Outlook;
using System.Windows;
using System.Diagnostics;
using System.IO;
using AddinExpress.MSO;
using System.Web.Script.Serialization;
 
 
namespace taltadex
{
    public partial class cRedemption 
    {

 
        /// <summary>
        /// Returns null when LogAndCheck fails or the outer catch runs, and an empty dictionary
        /// when ObjItem is null or has no attachments. An attachment that throws is skipped by the
        /// inner catch, so the result can hold fewer entries than the item has attachments. The
        /// target folder is created if it is missing, and files with the same name already in it
        /// are deleted and overwritten.
        /// </summary>
        public Dictionary<string, cAttachment> getAttachments(dynamic ObjItem, string saveAttchmentat)
        {
            bool saveAtttachmentSecure = false;
            AddinExpress.Outlook.SecurityManager sm = null;
            if ((!taltadex.cCommonFunctions.LogAndCheck("getAttachments", "taltadex.OutlookCode.cRedemption", "", "")))
            {
                return null;
            }

            try
            {
                Dictionary<string, cAttachment> retAttachements = new Dictionary<string, cAttachment>();
                bool saveImage = false;
                if (((ObjItem) != null))
                {

                    if (((ObjItem.Attachments) != null) && ObjItem.Attachments.Count > 0)
                    {

                        // one time action outside the loop
                        try
                        {
                            // The flag is set before initialization, so the finally block still
                            // tries to release the manager when InitializeSecurityManager throws
                            // part-way through.
                            saveAtttachmentSecure = true;
                            taltadex.cCommonFunctions.InitializeSecurityManager(ref sm);
                            sm.DisableOOMWarnings = true;
                        }
                        catch
                        {
                            // on error just ignore it..nothing to do
                        }

                        if (!Directory.Exists(saveAttchmentat))
                        {
                            System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(saveAttchmentat);
                            di = null;
                        }

                        saveAttchmentat = taltadex.cCommonFunctions.ClearEndSlash(saveAttchmentat);

                        int i = 1;
                        // A renamed attachment is added again at the end, so only the ones there at
                        // the start are read.
                        int intCount = ObjItem.Attachments.Count;
                        // Attachment indices start at 1. Example with three attachments where the
                        // second repeats the first's name: the second is deleted and re-added at
                        // the end, so i drops to 1 and intCount to 2. The increment then brings i
                        // back to 2, where the former third attachment now sits. The loop stops
                        // after it and never revisits the re-added copy.
                        while ((i) <= intCount)
                        {
                            var ol = ObjItem.Attachments[i];
                            Attachment fr = ol;
                            saveImage = false;
                            cAttachment attachment = new cAttachment();
                            try
                            {
                                string fileName = System.IO.Path.GetFileName(fr.FileName);
                                string imageId = "";
                                try
                                {
                                    imageId = fr.PropertyAccessor.GetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001E");
                                }
                                catch
                                {
                                }
                                string savePath = "";
                                // Duplicates are checked only against names already in the result,
                                // so the first attachment with a given name keeps it. The
                                // millisecond timestamp prefix turns 'a.pdf' into a 17-digit
                                // number followed by 'a.pdf'.
                                if (retAttachements.ContainsKey(fileName))
                                {
                                    // if you find a second attachment with same name, we need to make it unique
                                    fileName = DateTime.Now.ToString("yyyyMMddHHmmssfff") + fileName;
                                    savePath = System.IO.Path.Combine(saveAttchmentat, fileName);
                                    if (File.Exists(savePath))
                                    {
                                        File.Delete(savePath);
                                    }

                                    // The file is saved before Delete because it is the source for
                                    // the re-added attachment. saveImage records that the file is
                                    // already on disk, so the common save below is skipped.
                                    fr.SaveAsFile(savePath);
                                    saveImage = true;
                                    fr.Delete();
                                    // the next attachment has moved into this place
                                    i--;
                                    intCount--;
                                    if (String.IsNullOrEmpty(imageId))
                                    {
                                        fr = ObjItem.Attachments.Add(savePath); // add non image
                                    }
                                    else
                                    {
                                        // Inline attachments are re-added with the new name as
                                        // their display name, and the original property value is
                                        // written back so the copy is still read as inline.
                                        fr = ObjItem.Attachments.Add(savePath, Microsoft.Office.Interop.Outlook.OlAttachmentType.olByValue, null, fileName);
                                        fr.PropertyAccessor.SetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001E", imageId);
                                    }

                                    // Persists the rename. From here on, fr refers to the re-added
                                    // attachment, and that is the object released at the end of
                                    // this pass.
                                    ObjItem.Save();
                                }

                                attachment.AttachmentID = fileName;
                                attachment.AttachmentName = fileName;
                                
                                if (!saveImage)
                                {
                                    savePath = System.IO.Path.Combine(saveAttchmentat, fileName);
                                    if (File.Exists(savePath))
                                    {
                                        File.Delete(savePath);
                                    }

                                    fr.SaveAsFile(savePath);
                                }

                                attachment.AttachmentPath = savePath; ;
                                if (!String.IsNullOrEmpty(imageId))
                                {
                                    attachment.InlineImageId = imageId;
                                    attachment.Isinline = true;
                                }

                                // If two renamed duplicates get the same prefix within one
                                // millisecond, the second one is left out of the result instead of
                                // making Add throw.
                                if (!retAttachements.ContainsKey(fileName))
                                {
                                    retAttachements.Add(fileName, attachment);
                                }
                            }
                            catch
                            {
                                // if an attachment fails to belocked
                            }

                            // Releases the wrapper for the current attachment on every pass,
                            // whether processing succeeded or not.
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(fr);
                            System.Threading.Interlocked.Increment(ref i);
                        }
                    }
                }

                System.GC.Collect();
                return retAttachements;
            }
            catch (System.Exception e) 
            {
                taltadex.cErrorHandling ex = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), e, false);
                return null;
            }
            
            finally
            {
                // Release failures are swallowed so they cannot replace the method's return value.
                try
                {
                    if (saveAtttachmentSecure)
                        taltadex.cCommonFunctions.ReleaseSecurityObject(ref sm);
                }
                catch { }
            }

        }


    }
}
