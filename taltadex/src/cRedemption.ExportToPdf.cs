/*
 * Makes a PDF from an Outlook item by reusing ExporttoDoc to write a .doc with placeholders
 * replaced, then opening that .doc in a second hidden Word instance and exporting it as a PDF
 * beside it. When cCommonFunctions.ManualBrowse is set, a splash form covers the work. The user
 * then picks where to save, the PDF is copied there and may be opened, and the temporary PDF is
 * deleted. Otherwise the PDF stays at the network path. Two helpers read Redemption appointment
 * user properties: one returns a single property or a default, the other joins a value split
 * across numbered properties.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;
using Redemption;
using Microsoft.Office.Interop.Outlook;
using System.Windows.Forms;
using System.ServiceModel.Syndication;
using System.DirectoryServices;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;
using System.Runtime.CompilerServices;
using Microsoft.CSharp.RuntimeBinder;
using System.Reflection;
using System.Threading;

using taltadex.Forms;

namespace taltadex
{
    public partial class cRedemption
    {
        #region "PDF functions"
         /// <summary>
         /// Returns true when the export completes, when GetSafeItem gives null, or when no .doc
         /// was produced. In those last two cases nothing is exported. Returns false when
         /// LogAndCheck fails, Word cannot start, the PDF export fails, or anything else throws.
         /// </summary>
         public bool ExporttoPDF(string NetworkPath, string FileName, dynamic ObjItem, Dictionary<string, string> Replaceproperties,string PDFAddinDownloadMessage, frmMessageBox objMsg)
        {

            if (cCommonFunctions.LogAndCheck("ExporttoPDF", "taltadex.OutlookCode.cRedemption", "", "") == false) { return false; }

            frmCommonSplash frmCommonSplash=null;
            if (cCommonFunctions.ManualBrowse)
            {
                frmCommonSplash = new frmCommonSplash(cCommonFunctions.ProductName, cCommonFunctions.LoaderPhrase);
                frmCommonSplash.Show();
            }
            Microsoft.Office.Interop.Word._Application oWord = null;
            _Document oDoc = null ;


            try
            {
                if (GetSafeItem(ObjItem) != null)
                {
                    NetworkPath = cCommonFunctions.ClearEndSlash(NetworkPath);
                    string Filepath = NetworkPath + "\\" + FileName;
                    // The .doc path is the PDF path with '.pdf' swapped for '.doc', so
                    // 'report.pdf' becomes 'report.doc'. ExporttoDoc gets the same swap of
                    // FileName and the same folder, so it writes exactly docpath. Both targets are
                    // deleted first so a stale file is not taken as new output.
                    string docpath = Filepath.Replace(".pdf", ".doc");
                    if (File.Exists(Filepath) == true) { File.Delete(Filepath); }
                    if (File.Exists(docpath) == true) { File.Delete(docpath); }
                    // ExporttoDoc returns nothing; the File.Exists check on docpath below is the
                    // only sign that it succeeded.
                    ExporttoDoc(NetworkPath, FileName.Replace(".pdf", ".doc"), ObjItem, Replaceproperties);
                    // If Word cannot start, both output files are removed, the splash is closed
                    // and false is returned.
                    try
                    {
                        oWord = new Microsoft.Office.Interop.Word.Application(); //Get MsWord Application
                    }
                    catch 
                    {
                        if (File.Exists(Filepath) == true) { File.Delete(Filepath); }
                        if (File.Exists(docpath) == true) { File.Delete(docpath); }
                        if (frmCommonSplash != null) { frmCommonSplash.Close(); }
                        return false;
                    }
                    oWord.Visible = false;
                    if (File.Exists(docpath) == true)
                    {
                        string path = Filepath;
                        // Export settings: a PDF/A of the whole document content with markup, IRM
                        // kept, Word bookmarks and image-quality optimisation. Start and end pages
                        // are zero because a whole-document range does not use them.
                        WdExportFormat wdFormatPDF = WdExportFormat.wdExportFormatPDF;
                        Boolean wdIncludeDocProps = false;
                        WdExportOptimizeFor wdExportOptimizeForPrint = WdExportOptimizeFor.wdExportOptimizeForPrint;
                        WdExportRange wdExportAllDocument = WdExportRange.wdExportAllDocument;
                        int wdStartPage = 0;
                        int wdEndPage = 0;
                        WdExportItem wdExportDocumentContent = WdExportItem.wdExportDocumentContent;
                        Boolean wdIncludeDocumentMarkup = true;
                        Boolean wdKeepIRM = true;
                        WdExportCreateBookmarks wdExportCreateHeadingBookmarks = WdExportCreateBookmarks.wdExportCreateWordBookmarks;
                        Boolean wdOptimizeForImageQuality = true;
                        Boolean wdExportPDFUsingPDFA = true;
                        Boolean wdDoNotEmbedCJKFonts = false;
                        Thread.Sleep(1000);
                        oDoc = oWord.Documents.Open(docpath);
                        Thread.Sleep(1000);
                        try
                        {
                            oDoc.ExportAsFixedFormat(path, wdFormatPDF, wdIncludeDocProps, wdExportOptimizeForPrint, wdExportAllDocument, wdStartPage,
                           wdEndPage, wdExportDocumentContent, wdIncludeDocumentMarkup, wdKeepIRM, wdExportCreateHeadingBookmarks, wdOptimizeForImageQuality,
                           wdExportPDFUsingPDFA, wdDoNotEmbedCJKFonts, Missing.Value);
                        }
                        catch {
                            // On an export failure the document is closed and Word quit. The
                            // message, with each '<BR>' turned into a line break, offers a
                            // download page, and Yes opens it. The .doc stays on disk on this
                            // path.
                            try
                            {
                                if (oDoc != null)
                                {
                                    oDoc.Close(0, Missing.Value, Missing.Value);
                                    Marshal.ReleaseComObject(oDoc);
                                }
                                if (oWord != null)
                                {
                                    oWord.Quit(Missing.Value, Missing.Value, Missing.Value);
                                    Marshal.ReleaseComObject(oWord);
                                }
                                if (cCommonFunctions.ShowMessageBox(PDFAddinDownloadMessage.Replace("<BR>", Environment.NewLine), MessageBoxButtons.YesNo) == DialogResult.Yes)
                                {
                                    cCommonFunctions.ExecuteURL("http://www.microsoft.com/en-in/download/details.aspx?id=7");
                                }
                                if (cCommonFunctions.ManualBrowse)
                                {
                                    if (frmCommonSplash != null)
                                    {
                                        frmCommonSplash.Close();
                                    }
                                }
                            }
                            catch
                            {
                            }
                            return false;
                        }
                        // In manual mode only, the splash is closed, the user chooses a target,
                        // the PDF is copied there and the temporary PDF deleted. Outside manual
                        // mode the PDF at Filepath is the result.
                        if (cCommonFunctions.ManualBrowse)
                        {
                            if (frmCommonSplash != null)
                            {
                                frmCommonSplash.Close();
                            }
                            Stream myStream = null;
                            // The dialog suggests FileName and offers only .pdf; the chosen path
                            // is read back from its FileName.
                            SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                            saveFileDialog1.Filter = "(*.pdf)|*.pdf";
                            saveFileDialog1.DefaultExt = ".pdf";
                            saveFileDialog1.FileName = FileName;
                            saveFileDialog1.ShowDialog();
                            string saveFilePath = saveFileDialog1.FileName;
                            if (string.IsNullOrEmpty(saveFilePath) == false)
                            {
                                // The folder is the chosen path with the file name removed;
                                // 'C:\Docs\a.pdf' becomes 'C:\Docs' after ClearEndSlash. The copy
                                // happens only if that folder exists.
                                string filename = Path.GetFileName(saveFilePath);
                                string Filedirectory = cCommonFunctions.ClearEndSlash(saveFilePath.Replace(filename, ""));
                                if (Directory.Exists(Filedirectory) == true)
                                {
                                    System.IO.Stream fs = null;
                                    bool fileOpened = true;
                                    try
                                    {
                                        // If OpenFile throws, FileInUseMsg is shown and both the
                                        // copy and the open prompt are skipped.
                                        fs = saveFileDialog1.OpenFile();
                                    }
                                    catch
                                    {
                                        cCommonFunctions.ShowMessageBox(cCommonFunctions.FileInUseMsg, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                                        fileOpened = false;
                                    }
                                    if (fileOpened)
                                    {
                                        #region "Saving"
                                        if ((myStream = fs) != null)
                                        {
                                            // The whole temporary PDF is read into memory and
                                            // written to the chosen stream one byte at a time.
                                            byte[] bytes = File.ReadAllBytes(path);
                                            foreach (byte b in bytes)
                                            {
                                                myStream.WriteByte(b);
                                            }
                                            myStream.Close();
                                            fs.Close();
                                        }
                                        #endregion
                                        try
                                        {
                                            // The open prompt runs only for an existing target
                                            // whose extension is exactly '.pdf', compared
                                            // case-sensitively. A stored 'PDFRemember' value skips
                                            // the dialog. Otherwise objMsg is shown and its
                                            // BoxResult is used for this run, but stored only when
                                            // CheckStatus is set. A value of '1' opens the file
                                            // with its default handler.
                                            if (File.Exists(saveFilePath) == true && Path.GetExtension(saveFilePath) == ".pdf")
                                            {
                                                string nevershowmsg = cCommonFunctions.GetValuesFromReg("PDFRemember", cCommonFunctions.CBRegPath);
                                                if (string.IsNullOrEmpty(nevershowmsg) == true)
                                                {
                                                    objMsg.ShowDialog();
                                                    if (objMsg.CheckStatus == true)
                                                    {
                                                        cCommonFunctions.SetValuesToReg("PDFRemember", objMsg.BoxResult, cCommonFunctions.CBRegPath);
                                                    }
                                                    nevershowmsg = objMsg.BoxResult.ToString();
                                                }
                                                if (nevershowmsg == "1")
                                                {
                                                    Process.Start(saveFilePath);
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                }
                            }
                            if (File.Exists(path) == true) { File.Delete(path); } //once done freeing the file
                        }
                        // Normal completion closes the document without saving, quits and releases
                        // Word, and deletes the intermediate .doc.
                        oDoc.Close(0, Missing.Value, Missing.Value);
                        Marshal.ReleaseComObject(oDoc); oDoc = null;
                        oWord.Quit(Missing.Value, Missing.Value, Missing.Value);
                        Marshal.ReleaseComObject(oWord); oWord = null;
                        GC.Collect();
                        if (File.Exists(docpath) == true) { File.Delete(docpath); }
                    }

                }
                return true;
            }
            catch (System.Exception ex)
            {

                // Any other error closes the splash, the document and Word. It then calls Delete
                // on the Outlook item passed in and releases it, logs the error and returns false.
                if (cCommonFunctions.ManualBrowse)
                {
                    if (frmCommonSplash != null)
                    {
                        frmCommonSplash.Close();
                    }
                }
                if (oDoc != null)
                {
                    oDoc.Close(0, Missing.Value, Missing.Value);
                    Marshal.ReleaseComObject(oDoc);
                }
                if (oWord != null)
                {
                    oWord.Quit(Missing.Value, Missing.Value, Missing.Value);
                    Marshal.ReleaseComObject(oWord);
                }
                #region "Clean up Objects"
                if (ObjItem != null)
                {
                    ObjItem.Delete();
                    Marshal.ReleaseComObject(ObjItem);
                }
                GC.Collect();
                #endregion
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }

        }
        #endregion

        #region "Commonfunctions"
         /// <summary>
         /// Returns the named user property's value, or defaultValue when LogAndCheck fails, the
         /// property is absent or reading throws. The result is dynamic, so callers convert it
         /// themselves.
         /// </summary>
         public dynamic getRDOAppUserPropety(RDOAppointmentItem objItem, string PropertyName, object defaultValue, OlUserPropertyType objType)
         {

             if (cCommonFunctions.LogAndCheck("getRDOAppUserPropety", "taltadex.OutlookCode.cRedemption", PropertyName, "") == false) { return defaultValue; }

             try
             {
                 object value = defaultValue;
                 RDOUserProperty objUserProp = null;
                 try
                 {
                     // A Find that throws is treated the same as a missing property.
                     objUserProp = objItem.UserProperties.Find(PropertyName);
                 }
                 catch { }
                 if (objUserProp == null)
                 {
                     return defaultValue;
                 }
                 if (objUserProp != null)
                 {
                     value = objUserProp.Value;
                     Marshal.ReleaseComObject(objUserProp);
                 }
                 return value;
             }
             catch
             {
                 return defaultValue;
             }
         }

        /// <summary>
        /// Joins a value stored in pieces. The count comes from strBaseName + 'Count', or 0 when
        /// missing, and pieces strBaseName + '0' through strBaseName + count are appended, both
        /// ends inclusive. For base 'Notes' with NotesCount = 2 it reads Notes0, Notes1 and Notes2;
        /// a missing piece adds an empty string.
        /// </summary>
        public string GetRDOAppLongProperty(RDOAppointmentItem ouiItem, string strBaseName)
        {

            if (cCommonFunctions.LogAndCheck("GetRDOAppLongProperty", "taltadex.OutlookCode.cRedemption", "", "") == false) { return ""; }

            try
            {
                int count_rec, intCount;
                string strValue = "";
                count_rec = (int)getRDOAppUserPropety(ouiItem, strBaseName + "Count", 0, OlUserPropertyType.olNumber);
                for (intCount = 0; intCount <= count_rec; intCount++)
                {
                    strValue = strValue + getRDOAppUserPropety(ouiItem, strBaseName + intCount, "", OlUserPropertyType.olText);
                }
                return strValue;
            }

            catch (System.Exception ex)
            {
                // Failures are logged with the base name and the appointment subject, and an empty
                // string is returned.
                string errdesc = "Property Name:= " + strBaseName + Environment.NewLine + "Subject:= " + ouiItem.Subject;
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false, errdesc);
                return ""; 
            }

        }        
        #endregion
    }
}
