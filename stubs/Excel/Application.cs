// Stand-in for Excel's application and workbooks (Microsoft.Office.Interop.Excel): a workbook is a ClosedXML
// workbook in memory; SaveAs/Save write a real .xlsx file and Open reads one back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    [ComImport, Guid("000208D5-0000-0000-C000-000000000046"), CoClass(typeof(ApplicationClass))]
    public interface Application
    {
        Workbooks Workbooks { get; }
        bool Visible { get; set; }
        bool DisplayAlerts { get; set; }
        dynamic Selection { get; }
        void Goto(object Reference = null, object Scroll = null);
        void Quit();
    }

    public class ApplicationClass : Application
    {
        private readonly Workbooks objWorkbooks = new Workbooks();
        public Workbooks Workbooks { get { return objWorkbooks; } }
        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; }
        public dynamic Selection { get; private set; }

        /// <summary>Selects the range given, or the query table of that name.</summary>
        public void Goto(object Reference = null, object Scroll = null)
        {
            Selection = Reference as Range ?? objWorkbooks.List.SelectMany(b => b.All).SelectMany(s => s.Queries)
                .First(q => q.Name == (string)Reference).Area();
        }

        public void Quit()
        {
            foreach (Workbook b in objWorkbooks.List) b.X.Dispose();
            objWorkbooks.List.Clear();
        }
    }

    public class Workbooks
    {
        internal readonly List<Workbook> List = new List<Workbook>();

        public Workbook Add(object Template = null)
        {
            // Template is ignored and the new workbook always has one sheet, unlike Excel, which
            // can base a workbook on a template file and uses its default sheet count.
            XLWorkbook x = new XLWorkbook();
            x.AddWorksheet("Sheet1");
            return Keep(new Workbook(x, null));
        }

        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null, object Password = null,
            object WriteResPassword = null, object IgnoreReadOnlyRecommended = null, object Origin = null, object Delimiter = null, object Editable = null,
            object Notify = null, object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            // Every argument but Filename is ignored, so read-only mode, passwords and delimiters
            // take no effect, unlike in Excel.
            string strPath = Workbook.Native(Filename);
            return Keep(new Workbook(new XLWorkbook(strPath), strPath));
        }

        private Workbook Keep(Workbook b) { List.Add(b); return b; }
    }

    public class Workbook
    {
        internal readonly XLWorkbook X;
        internal readonly List<Worksheet> All = new List<Worksheet>();
        internal string Path;
        internal Worksheet Active;
        internal int Counter, Names;

        internal Workbook(XLWorkbook x, string strPath)
        {
            X = x;
            Path = strPath;
            foreach (IXLWorksheet w in x.Worksheets) All.Add(new Worksheet(this, w));
            Counter = All.Count;
            Active = Ordered().FirstOrDefault(s => s.W.TabActive) ?? Ordered().First();
        }

        /// <summary>The sheets in tab order.</summary>
        internal IEnumerable<Worksheet> Ordered() { return All.OrderBy(s => s.W.Position); }

        /// <summary>Excel's paths are Windows paths: the separator of this system.</summary>
        internal static string Native(object f) { return ((string)f).Replace('\\', System.IO.Path.DirectorySeparatorChar); }

        internal static bool No(object o) { return o == null || o is Missing; }

        /// <summary>Adds a sheet at a 1-based tab position and makes it the active one.</summary>
        internal Worksheet NewSheet(string strName, int intPosition)
        {
            Worksheet s = new Worksheet(this, X.AddWorksheet(strName ?? "Sheet" + (++Counter), intPosition));
            All.Add(s);
            return Active = s;
        }

        public Sheets Sheets { get { return new Sheets(this, false); } }
        public Sheets Worksheets { get { return new Sheets(this, true); } }
        public Charts Charts { get { return new Charts(this); } }
        public PivotCaches PivotCaches() { return new PivotCaches(this); }

        public void SaveAs(object Filename, object FileFormat = null, object Password = null, object WriteResPassword = null,
            object ReadOnlyRecommended = null, object CreateBackup = null, XlSaveAsAccessMode AccessMode = XlSaveAsAccessMode.xlNoChange,
            object ConflictResolution = null, object AddToMru = null, object TextCodepage = null, object TextVisualLayout = null, object Local = null)
        {
            // FileFormat, Password and AccessMode are ignored, so ClosedXML always writes .xlsx,
            // while Excel writes the format asked for.
            Path = Native(Filename);
            Save();
        }

        public void Save() { X.SaveAs(Path); }
    }

    /// <summary>The sheets of a workbook in tab order; Worksheets leaves out chart sheets.</summary>
    public class Sheets : IEnumerable
    {
        private readonly Workbook objBook;
        private readonly bool blnWorksheetsOnly;

        internal Sheets(Workbook b, bool worksheetsOnly) { objBook = b; blnWorksheetsOnly = worksheetsOnly; }

        private List<Worksheet> List() { return objBook.Ordered().Where(s => !blnWorksheetsOnly || s.ChartSheet == null).ToList(); }

        public int Count { get { return List().Count; } }

        [System.Runtime.CompilerServices.IndexerName("Sheet")]
        public dynamic this[object Index] { get { return get_Item(Index); } }

        public dynamic get_Item(object Index)
        {
            List<Worksheet> l = List();
            return Index is string ? l.First(s => string.Equals(s.Name, (string)Index, StringComparison.OrdinalIgnoreCase)) : l[Convert.ToInt32(Index) - 1];
        }

        public dynamic get__Default(object Index) { return get_Item(Index); }

        /// <summary>Adds Count worksheets before Before, after After, or before the active sheet.</summary>
        public dynamic Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            // Type is ignored, so only worksheets are added, unlike in Excel.
            int intPosition = !Workbook.No(Before) ? ((Worksheet)Before).W.Position : !Workbook.No(After) ? ((Worksheet)After).W.Position + 1 : objBook.Active.W.Position;
            Worksheet s = null;
            for (int i = Workbook.No(Count) ? 1 : Convert.ToInt32(Count); i > 0; i--) s = objBook.NewSheet(null, intPosition++);
            return s;
        }

        public IEnumerator GetEnumerator() { return List().GetEnumerator(); }
    }

    public class Charts
    {
        private readonly Workbook objBook;
        internal Charts(Workbook b) { objBook = b; }

        /// <summary>Adds a chart sheet before the active sheet.</summary>
        public Chart Add(object Before = null, object After = null, object Count = null, object Type = null)
        {
            // Before, After and Count are ignored, so one chart sheet always goes before the
            // active sheet, unlike in Excel, which places it as asked.
            Worksheet s = objBook.NewSheet(null, objBook.Active.W.Position);
            s.ChartSheet = new Chart(s);
            return s.ChartSheet;
        }
    }
}
