// Stand-in for Excel's pivot tables (Microsoft.Office.Interop.Excel PivotCache/PivotTable/PivotField): kept as
// definitions (source table, field orientations, captions, functions, formats); they are not laid out on the sheet.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class PivotCaches
    {
        private readonly Workbook objBook;
        internal PivotCaches(Workbook b) { objBook = b; }

        /// <summary>A cache over SourceData: a table name, or "Sheet!Table".</summary>
        public PivotCache Create(object SourceType, object SourceData = null, object Version = null) { return new PivotCache(objBook, (string)SourceData); }

        /// <summary>
        /// Add and Create both ignore SourceType and read SourceData only as a string, whereas
        /// Excel also accepts a Range as the source.
        /// </summary>
        public PivotCache Add(object SourceType, object SourceData = null) { return Create(SourceType, SourceData); }
    }

    public class PivotCache
    {
        internal readonly Workbook Book;
        internal readonly string Source;
        internal PivotCache(Workbook b, string strSource) { Book = b; Source = strSource; }

        public PivotTable CreatePivotTable(object TableDestination, object TableName = null, object ReadData = null, object DefaultVersion = null)
        {
            Range r = (Range)TableDestination;
            PivotTable p = new PivotTable(this, r, (string)TableName);
            r.Sheet.Pivots.Add(p);
            return p;
        }
    }

    public class PivotTables : IEnumerable
    {
        private readonly List<PivotTable> lstTables;
        internal PivotTables(List<PivotTable> l) { lstTables = l; }

        public IEnumerator GetEnumerator() { return lstTables.ToList().GetEnumerator(); }
    }

    public class PivotTable
    {
        private readonly PivotCache objCache;
        private List<PivotField> lstFields;
        /// <summary>Fields in the order they were given an orientation.</summary>
        internal readonly List<PivotField> Placed = new List<PivotField>();

        internal PivotTable(PivotCache c, Range destination, string strName) { objCache = c; Destination = destination; Name = strName; }

        internal Range Destination { get; private set; }
        public string Name { get; set; }
        public bool DisplayFieldCaptions { get; set; }
        public bool InGridDropZones { get; set; }
        public object TableStyle2 { get; set; }
        internal XlLayoutRowType Layout;

        public void RowAxisLayout(XlLayoutRowType RowLayout) { Layout = RowLayout; }

        /// <summary>The source table: the table named by the cache's source.</summary>
        internal IXLTable Source()
        {
            string strName = objCache.Source.Substring(objCache.Source.IndexOf('!') + 1);
            return objCache.Book.All.SelectMany(s => s.Lists).First(l => l.DisplayName == strName).T;
        }

        /// <summary>One field per column of the source table, keeping the settings of fields still there.</summary>
        public object RefreshTable()
        {
            List<PivotField> old = lstFields ?? new List<PivotField>();
            IXLTable t = Source();
            lstFields = t.Fields.Select(f => old.FirstOrDefault(o => o.Name == f.Name) ?? new PivotField(this, f.Name)).ToList();
            foreach (PivotField f in lstFields) f.Items = null;
            Placed.RemoveAll(f => !lstFields.Contains(f));
            return true;
        }

        private static dynamic Pick(List<PivotField> l, object Index)
        {
            if (Workbook.No(Index)) return new PivotFields(l);
            return Index is string ? l.First(f => string.Equals(f.Name, (string)Index, StringComparison.OrdinalIgnoreCase)) : l[Convert.ToInt32(Index) - 1];
        }

        public dynamic PivotFields(object Index = null)
        {
            if (lstFields == null) RefreshTable();
            return Pick(lstFields, Index);
        }

        private List<PivotField> On(int intOrientation) { return Placed.Where(f => f.Orient == intOrientation).ToList(); }

        public dynamic DataFields(object Index = null) { return Pick(On(4), Index); }
        public dynamic RowFields(object Index = null) { return Pick(On(1), Index); }
        /// <summary>Without an index: a function from index to field, as the collection is called with one.</summary>
        public dynamic get_DataFields(object Index = null) { return Workbook.No(Index) ? (Func<object, object>)(i => DataFields(i)) : DataFields(Index); }
        public dynamic get_RowFields(object Index = null) { return Workbook.No(Index) ? (Func<object, object>)(i => RowFields(i)) : RowFields(Index); }
    }

    public class PivotFields : IEnumerable
    {
        private readonly List<PivotField> lstFields;
        internal PivotFields(List<PivotField> l) { lstFields = l; }

        public object Item(object Index) { return Index is string ? lstFields.First(f => f.Name == (string)Index) : lstFields[Convert.ToInt32(Index) - 1]; }
        public IEnumerator GetEnumerator() { return lstFields.GetEnumerator(); }
    }

    public class PivotField
    {
        private readonly PivotTable objTable;
        internal int Orient;
        internal List<PivotItem> Items;

        internal PivotField(PivotTable p, string strName) { objTable = p; Name = strName; Caption = strName; }

        public string Name { get; private set; }
        public string Caption { get; set; }
        public object Function { get; set; }
        public object NumberFormat { get; set; }
        public object CurrentPage { get; set; }
        internal int SortOrder;
        internal string SortField;

        /// <summary>xlHidden (0), xlRowField (1), xlColumnField (2), xlPageField (3) or xlDataField (4).</summary>
        public object Orientation
        {
            get { return Orient; }
            set
            {
                // Here the field itself moves to the data area; Excel instead answers xlDataField
                // by adding a new data field named after the function, such as "Sum of Amount".
                Orient = Convert.ToInt32(value);
                objTable.Placed.Remove(this);
                if (Orient != 0) objTable.Placed.Add(this);
            }
        }

        /// <summary>The distinct values of the field's column in the source table.</summary>
        public List<PivotItem> PivotItems
        {
            get
            {
                // Excel's PivotItems is a method with an optional index that returns its own
                // collection; here it is a list built once from the cells' text and reset by
                // RefreshTable.
                if (Items == null)
                {
                    IXLTable t = objTable.Source();
                    Items = t.DataRange.Column(t.Field(Name).Index + 1).Cells().Select(c => c.GetString()).Distinct().Select(v => new PivotItem { Name = v }).ToList();
                }
                return Items;
            }
        }

        public void AutoSortEx(int Order, string Field, object PivotLine = null, object CustomSubtotal = null)
        {
            SortOrder = Order;
            SortField = Field;
        }
    }

    public class PivotItem
    {
        public string Name { get; internal set; }
        /// <summary>
        /// The value is only stored here; in Excel, setting it shows or hides the item's detail
        /// rows.
        /// </summary>
        public bool ShowDetail { get; set; } = true;
    }
}
