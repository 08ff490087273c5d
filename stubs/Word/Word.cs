// Stand-in for Word (Microsoft.Office.Interop.Word): a document is the text of the file it was opened from (plain
// text, RTF or HTML); Find/Replace edits that text; Save/SaveAs write it as text, RTF or HTML, ExportAsFixedFormat
// and SaveAs in the PDF format as a PDF of that text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Word
{
    public interface _Application
    {
        bool Visible { get; set; }
        Documents Documents { get; }
        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
        void Quit(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null);
    }

    [ComImport, Guid("00020970-0000-0000-C000-000000000046"), CoClass(typeof(ApplicationClass))]
    public interface Application : _Application
    {
    }

    public class ApplicationClass : Application
    {
        private readonly Documents objDocuments = new Documents();
        public bool Visible { get; set; }
        public Documents Documents { get { return objDocuments; } }

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) { Quit(SaveChanges, OriginalFormat, RouteDocument); }

        /// <summary>Closes the open documents, saving them first when SaveChanges is wdSaveChanges (-1).</summary>
        public void Quit(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null)
        {
            // Quit only closes the documents through Close and ends no process, unlike Word's
            // Quit.
            foreach (Document d in objDocuments.List.ToList()) d.Close(SaveChanges);
        }
    }

    public class Documents
    {
        internal readonly List<Document> List = new List<Document>();

        public Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible, ref object OpenAndRepair,
            ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform)
        {
            // Every option but FileName is ignored: the file is read as text whatever ReadOnly,
            // Format, Visible or the passwords say, while Word honours them.
            return Open(FileName);
        }

        public Document Open(object FileName, object ConfirmConversions = null)
        {
            Document d = new Document(this, ((string)FileName).Replace('\\', Path.DirectorySeparatorChar));
            List.Add(d);
            return d;
        }
    }

    public class _Document
    {
        private readonly Documents objDocuments;
        private readonly string strPath;
        private readonly int intFormat;
        internal string Text;

        /// <summary>Reads the file's text; the format it was in (RTF 6, HTML 8, else text 2) is kept for Save.</summary>
        internal _Document(Documents documents, string path)
        {
            objDocuments = documents;
            strPath = path;
            string s = File.ReadAllText(path);
            intFormat = s.StartsWith("{\\rtf") ? 6 : Regex.IsMatch(s, "<html|<body", RegexOptions.IgnoreCase) ? 8 : 2;
            Text = intFormat == 6 ? cRtf.ToText(s) : intFormat == 8 ? cHtml.ToText(s) : s;
            Content = new Range(this);
        }

        public Range Content { get; private set; }

        /// <summary>
        /// Only the plain text read in is written back, in the format detected on opening, so
        /// fonts, styles, tables and images of the file are lost, where Word keeps them.
        /// </summary>
        public void Save() { Write(strPath, intFormat); }

        /// <summary>Writes the text as wdFormatPDF (17), wdFormatHTML/FilteredHTML (8, 10), wdFormatRTF (6), or plain text.</summary>
        public void SaveAs(object FileName = null, object FileFormat = null)
        {
            // A null FileName throws here, where Word saves under the current name. The document
            // also keeps its first path, so a later Save writes to the file it was opened from,
            // not to this one as Word would.
            Write(((string)FileName).Replace('\\', Path.DirectorySeparatorChar), FileFormat == null || FileFormat is Missing ? intFormat : Convert.ToInt32(FileFormat));
        }

        private void Write(string path, int format)
        {
            // Any format other than 17, 8, 10 or 6, Word's default document format among them, is
            // written as plain text.
            if (format == 17) File.WriteAllBytes(path, cPdf.FromText(Text));
            else File.WriteAllText(path, format == 8 || format == 10 ? cHtml.FromText(Text) : format == 6 ? cRtf.FromText(Text) : Text);
        }

        public void ExportAsFixedFormat(string OutputFileName, WdExportFormat ExportFormat, bool OpenAfterExport = false,
            WdExportOptimizeFor OptimizeFor = WdExportOptimizeFor.wdExportOptimizeForPrint, WdExportRange Range = WdExportRange.wdExportAllDocument,
            int From = 1, int To = 1, WdExportItem Item = WdExportItem.wdExportDocumentContent, bool IncludeDocProps = false, bool KeepIRM = true,
            WdExportCreateBookmarks CreateBookmarks = WdExportCreateBookmarks.wdExportCreateNoBookmarks, bool DocStructureTags = true,
            bool BitmapMissingFonts = true, bool UseISO19005_1 = false, object FixedFormatExtClassPtr = null)
        {
            // ExportFormat and every other option are ignored, so wdExportFormatXPS (18) also
            // yields a PDF and OpenAfterExport opens nothing.
            Write(OutputFileName.Replace('\\', Path.DirectorySeparatorChar), 17);
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument) { Close(SaveChanges); }

        public void Close(object SaveChanges = null, object OriginalFormat = null, object RouteDocument = null)
        {
            // Only wdSaveChanges (-1) saves. An omitted value or wdPromptToSaveChanges (-2) closes
            // without saving or asking, where Word would prompt the user about a changed document.
            if (SaveChanges != null && !(SaveChanges is Missing) && Convert.ToInt32(SaveChanges) == -1) Save();
            objDocuments.List.Remove((Document)this);
        }
    }

    public class Document : _Document
    {
        internal Document(Documents documents, string path) : base(documents, path) { }
    }

    public class Range
    {
        internal readonly _Document Document;
        internal Range(_Document d) { Document = d; Find = new Find(this); }

        public Find Find { get; private set; }
    }

    public class Find
    {
        private readonly Range objRange;
        internal Find(Range r) { objRange = r; }

        public string Text { get; set; }
        public Replacement Replacement { get; } = new Replacement();
        public bool Forward { get; set; }
        public WdFindWrap Wrap { get; set; }
        public bool Format { get; set; }
        public bool MatchCase { get; set; }
        public bool MatchWholeWord { get; set; }
        public bool MatchWildcards { get; set; }
        public bool MatchSoundsLike { get; set; }
        public bool MatchAllWordForms { get; set; }

        public void ClearFormatting() { Format = false; }

        /// <summary>Finds FindText (else Text) and replaces it with ReplaceWith (else Replacement.Text): all (wdReplaceAll), the first (wdReplaceOne) or none.</summary>
        public bool Execute(ref object FindText, ref object MatchCase, ref object MatchWholeWord, ref object MatchWildcards, ref object MatchSoundsLike,
            ref object MatchAllWordForms, ref object Forward, ref object Wrap, ref object Format, ref object ReplaceWith, ref object Replace,
            ref object MatchKashida, ref object MatchDiacritics, ref object MatchAlefHamza, ref object MatchControl)
        {
            string strFind = FindText is string ? (string)FindText : Text;
            string strWith = ReplaceWith is string ? (string)ReplaceWith : Replacement.Text;
            bool blnCase = MatchCase is bool ? (bool)MatchCase : this.MatchCase;
            bool blnWhole = MatchWholeWord is bool ? (bool)MatchWholeWord : this.MatchWholeWord;
            int intReplace = Replace is WdReplace || Replace is int ? Convert.ToInt32(Replace) : 0;
            // The find text is matched literally. MatchWildcards, MatchSoundsLike,
            // MatchAllWordForms and special codes such as ^p or ^t have no effect, unlike in Word.
            // Forward and Wrap are ignored too, because the whole text is always searched.
            Regex r = new Regex(blnWhole ? "\\b" + Regex.Escape(strFind) + "\\b" : Regex.Escape(strFind), blnCase ? RegexOptions.None : RegexOptions.IgnoreCase);
            bool blnFound = r.IsMatch(objRange.Document.Text);
            // The replacement is inserted literally, so Word codes such as ^& are not expanded.
            // The range is not moved to the found text either, as Word would move it.
            if (intReplace != 0) objRange.Document.Text = r.Replace(objRange.Document.Text, (strWith ?? "").Replace("$", "$$"), intReplace == 2 ? -1 : 1);
            return blnFound;
        }
    }

    public class Replacement
    {
        public string Text { get; set; }
        public void ClearFormatting() { }
    }

    public enum WdSaveOptions { wdDoNotSaveChanges = 0 }
    public enum WdFindWrap { wdFindStop = 0, wdFindContinue = 1, wdFindAsk = 2 }
    public enum WdReplace { wdReplaceNone = 0, wdReplaceOne = 1, wdReplaceAll = 2 }
    public enum WdExportFormat { wdExportFormatPDF = 17, wdExportFormatXPS = 18 }
    public enum WdExportOptimizeFor { wdExportOptimizeForPrint = 0, wdExportOptimizeForOnScreen = 1 }
    public enum WdExportRange { wdExportAllDocument = 0 }
    public enum WdExportItem { wdExportDocumentContent = 0 }
    public enum WdExportCreateBookmarks { wdExportCreateNoBookmarks = 0, wdExportCreateHeadingBookmarks = 1, wdExportCreateWordBookmarks = 2 }

    /// <summary>Text out of RTF, and RTF of text.</summary>
    internal static class cRtf
    {
        private static readonly string[] Skipped = { "fonttbl", "colortbl", "stylesheet", "info", "pict", "header", "footer", "listtable", "listoverridetable", "themedata", "datastore", "latentstyles", "xmlnstbl", "rsidtbl", "generator" };

        /// <summary>Keeps the text of the body: groups of tables, pictures and "\*" destinations are left out;
        /// \par and \line break lines, \tab is a tab, \'hh and \uN are characters.</summary>
        internal static string ToText(string rtf)
        {
            StringBuilder sb = new StringBuilder();
            Stack<bool> skip = new Stack<bool>();
            bool blnSkip = false;
            int intUcSkip = 0;
            Encoding ansi = Encoding.GetEncoding(1252);
            for (int i = 0; i < rtf.Length; i++)
            {
                char c = rtf[i];
                if (c == '{') { skip.Push(blnSkip); continue; }
                if (c == '}') { blnSkip = skip.Count > 0 && skip.Pop(); continue; }
                if (c == '\r' || c == '\n') continue;
                if (c != '\\')
                {
                    if (intUcSkip > 0) intUcSkip--;
                    else if (!blnSkip) sb.Append(c);
                    continue;
                }
                Match m = Regex.Match(rtf.Substring(i + 1, Math.Min(40, rtf.Length - i - 1)), "^(?:([a-z]+)(-?\\d+)? ?|'([0-9a-fA-F]{2})|(.))");
                i += m.Length;
                string word = m.Groups[1].Value;
                if (m.Groups[3].Success) { if (intUcSkip > 0) intUcSkip--; else if (!blnSkip) sb.Append(ansi.GetString(new[] { Convert.ToByte(m.Groups[3].Value, 16) })); }
                else if (m.Groups[4].Success) { if (m.Groups[4].Value == "*") blnSkip = true; else if (!blnSkip && "\\{}".Contains(m.Groups[4].Value)) sb.Append(m.Groups[4].Value); }
                else if (Skipped.Contains(word)) blnSkip = true;
                else if (blnSkip) continue;
                else if (word == "par" || word == "line") sb.Append('\n');
                else if (word == "tab") sb.Append('\t');
                else if (word == "u") { int n = int.Parse(m.Groups[2].Value); sb.Append((char)(n < 0 ? n + 65536 : n)); intUcSkip = 1; }
            }
            return sb.ToString().TrimEnd('\n');
        }

        internal static string FromText(string text)
        {
            StringBuilder sb = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Calibri;}}\\f0\\fs22 ");
            foreach (char c in text)
            {
                if (c == '\\' || c == '{' || c == '}') sb.Append('\\').Append(c);
                else if (c == '\n') sb.Append("\\par\n");
                else if (c == '\r') continue;
                else if (c > 127) sb.Append("\\u").Append((short)c).Append('?');
                else sb.Append(c);
            }
            return sb.Append('}').ToString();
        }
    }

    /// <summary>Text out of HTML, and HTML of text.</summary>
    internal static class cHtml
    {
        internal static string ToText(string html)
        {
            string s = Regex.Replace(html, "<(script|style|head)[^>]*>.*?</\\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase);
            s = Regex.Replace(Regex.Replace(s, "\\s+", " "), "<(br|/p|/div|/tr|/h\\d)[^>]*>", "\n", RegexOptions.IgnoreCase);
            return WebUtility.HtmlDecode(Regex.Replace(s, "<[^>]*>", "")).Trim();
        }

        internal static string FromText(string text)
        {
            return "<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"></head><body>"
                + string.Concat(text.Replace("\r", "").Split('\n').Select(l => "<p>" + WebUtility.HtmlEncode(l) + "</p>\n")) + "</body></html>";
        }
    }

    /// <summary>A PDF of text: Helvetica 11 pt on A4 pages of 60 lines, long lines wrapped at 90 characters.</summary>
    internal static class cPdf
    {
        /// <summary>
        /// Characters that code page 1252 lacks come out as '?' in this PDF, and all layout and
        /// formatting are dropped, unlike Word's export.
        /// </summary>
        internal static byte[] FromText(string text)
        {
            List<string> lines = new List<string>();
            foreach (string l in text.Replace("\r", "").Replace("\t", "    ").Split('\n'))
                for (int i = 0; i == 0 || i < l.Length; i += 90) lines.Add(l.Length > i ? l.Substring(i, Math.Min(90, l.Length - i)) : "");
            int intPages = Math.Max(1, (lines.Count + 59) / 60);
            List<string> objects = new List<string> { "<< /Type /Catalog /Pages 2 0 R >>", "", "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>" };
            string kids = "";
            for (int p = 0; p < intPages; p++)
            {
                string s = "BT /F1 11 Tf 14 TL 50 792 Td\n" + string.Concat(lines.Skip(p * 60).Take(60).Select(l =>
                    "(" + l.Replace("\\", "\\\\").Replace("(", "\\(").Replace(")", "\\)") + ") Tj T*\n")) + "ET";
                kids += (objects.Count + 1) + " 0 R ";
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (objects.Count + 2) + " 0 R >>");
                objects.Add("<< /Length " + Latin(s).Length + " >>\nstream\n" + s + "\nendstream");
            }
            objects[1] = "<< /Type /Pages /Kids [" + kids + "] /Count " + intPages + " >>";
            StringBuilder pdf = new StringBuilder("%PDF-1.4\n");
            List<int> offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(Latin(pdf.ToString()).Length);
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int intXref = Latin(pdf.ToString()).Length;
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int o in offsets) pdf.Append(o.ToString("D10")).Append(" 00000 n \n");
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(intXref).Append("\n%%EOF\n");
            return Latin(pdf.ToString());
        }

        private static byte[] Latin(string s) { return Encoding.GetEncoding(1252).GetBytes(s); }
    }
}
