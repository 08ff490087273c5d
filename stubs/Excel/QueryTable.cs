// Stand-in for Excel's external data tables (Microsoft.Office.Interop.Excel ListObject/QueryTable): Refresh runs the
// command text over the OLE DB connection through the OleDb stand-in (loaded by name) and writes the rows to the sheet.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class ListObjects
    {
        private readonly Worksheet objSheet;
        internal ListObjects(Worksheet s) { objSheet = s; }

        public ListObject this[object Index]
        {
            get { return Index is string ? objSheet.Lists.First(l => l.DisplayName == (string)Index) : objSheet.Lists[Convert.ToInt32(Index) - 1]; }
        }

        /// <summary>An external (xlSrcExternal) table whose Source is the connection string ("OLEDB;...").</summary>
        public ListObject Add(object SourceType = null, object Source = null, object LinkSource = null, object XlListObjectHasHeaders = null,
            object Destination = null, object TableStyleName = null)
        {
            // SourceType, LinkSource, XlListObjectHasHeaders and TableStyleName are ignored, and
            // every table made here is external, while Excel also builds a table over a Range with
            // xlSrcRange.
            object objSource = Source is object[] ? ((object[])Source)[0] : Source;
            ListObject l = new ListObject(objSheet, (Range)Destination, (string)objSource);
            objSheet.Lists.Add(l);
            return l;
        }
    }

    public class ListObject
    {
        private readonly Worksheet objSheet;
        private string strName;
        private string strStyle;
        internal IXLTable T;

        internal ListObject(Worksheet s, Range destination, string strConnection)
        {
            objSheet = s;
            strName = "ExternalData_" + (++s.Book.Names);
            if (destination != null) QueryTable = new QueryTable(s, destination, strConnection) { ListObject = this };
        }

        public QueryTable QueryTable { get; private set; }

        public string DisplayName
        {
            get { return T != null ? T.Name : strName; }
            set { strName = value; if (T != null) T.Name = value; }
        }

        public object TableStyle
        {
            get { return strStyle; }
            set { strStyle = (string)value; if (T != null) T.Theme = XLTableTheme.FromName(strStyle); }
        }

        /// <summary>Writes the rows as a table named DisplayName at the top left cell, in place of the old rows.</summary>
        internal void Fill(IXLCell c, DataTable d)
        {
            Clear();
            T = c.InsertTable(d, DisplayName, true);
            if (strStyle != null) T.Theme = XLTableTheme.FromName(strStyle);
        }

        private void Clear()
        {
            if (T == null) return;
            IXLRange r = objSheet.W.Range(T.RangeAddress);
            objSheet.W.Tables.Remove(T.Name);
            r.Clear();
            T = null;
        }

        public void Delete()
        {
            Clear();
            objSheet.Lists.Remove(this);
        }
    }

    public class QueryTables
    {
        private readonly Worksheet objSheet;
        internal QueryTables(Worksheet s) { objSheet = s; }

        public int Count { get { return objSheet.Queries.Count; } }

        [IndexerName("_Default")]
        public QueryTable this[object Index] { get { return Item(Index); } }

        /// <summary>
        /// Only a 1-based number works here; Excel also takes the query table's name.
        /// </summary>
        public QueryTable Item(object Index) { return objSheet.Queries[Convert.ToInt32(Index) - 1]; }

        public QueryTable Add(object Connection, Range Destination, object Sql = null)
        {
            QueryTable q = new QueryTable(objSheet, Destination, (string)(Connection is object[] ? ((object[])Connection)[0] : Connection));
            if (!Workbook.No(Sql)) q.CommandText = Sql;
            q.Name = "ExternalData_" + (++objSheet.Book.Names);
            objSheet.Queries.Add(q);
            return q;
        }
    }

    public class QueryTable
    {
        private readonly Worksheet objSheet;
        private readonly Range objDestination;
        private readonly string strConnection;
        private int intRows = 1, intColumns = 1;

        internal QueryTable(Worksheet s, Range destination, string connection) { objSheet = s; objDestination = destination; strConnection = connection; }

        public string Name { get; internal set; }
        public ListObject ListObject { get; internal set; }
        /// <summary>The SQL, as a string or as (nested) arrays of strings that are joined.</summary>
        public object CommandText { get; set; }
        public XlCmdType CommandType { get; set; }
        public bool RowNumbers { get; set; }
        public bool FillAdjacentFormulas { get; set; }
        public bool PreserveFormatting { get; set; }
        public bool RefreshOnFileOpen { get; set; }
        public bool BackgroundQuery { get; set; }
        public XlCellInsertionMode RefreshStyle { get; set; }
        public bool SavePassword { get; set; }
        public bool SaveData { get; set; }
        public bool AdjustColumnWidth { get; set; }
        public int RefreshPeriod { get; set; }
        public bool PreserveColumnInfo { get; set; }
        public string SourceDataFile { get; set; }

        /// <summary>The cells the result fills.</summary>
        internal Range Area()
        {
            return new Range(objSheet, objDestination.R1, objDestination.C1, objDestination.R1 + intRows - 1, objDestination.C1 + intColumns - 1);
        }

        private static IEnumerable<string> Parts(object o)
        {
            if (o is string) return new[] { (string)o };
            return o is IEnumerable ? ((IEnumerable)o).Cast<object>().SelectMany(Parts) : new string[0];
        }

        /// <summary>Runs the query through the OleDb stand-in and writes its header and rows at the destination.</summary>
        public bool Refresh(object BackgroundQuery = null)
        {
            // The BackgroundQuery argument and property, RefreshStyle, RowNumbers and the other
            // stored settings except AdjustColumnWidth are ignored, so the query always runs to
            // its end before this returns, while Excel can run it in the background.
            DataTable d = new DataTable();
            Type t = Type.GetType("System.Data.OleDb.OleDbConnection, System.Data.OleDb", true);
            using (IDbConnection c = (IDbConnection)Activator.CreateInstance(t, Regex.Replace(strConnection, "^OLEDB;", "", RegexOptions.IgnoreCase)))
            {
                c.Open();
                IDbCommand cmd = c.CreateCommand();
                cmd.CommandText = string.Concat(Parts(CommandText));
                using (IDataReader r = cmd.ExecuteReader()) d.Load(r);
            }
            // a date before Excel's first day (1 January 1900) goes into its cell as text, as Excel writes it
            DataTable o = d.Clone();
            foreach (DataColumn col in o.Columns) if (col.DataType == typeof(DateTime)) col.DataType = typeof(object);
            foreach (DataRow row in d.Rows) o.Rows.Add(row.ItemArray.Select(v => v is DateTime && ((DateTime)v).Year < 1900 ? v.ToString() : v).ToArray());
            d = o;
            IXLCell cell = objSheet.W.Cell(objDestination.R1, objDestination.C1);
            if (ListObject != null) ListObject.Fill(cell, d);
            else cell.InsertTable(d, false);
            intRows = d.Rows.Count + 1;
            intColumns = d.Columns.Count;
            if (AdjustColumnWidth) objSheet.W.Columns(objDestination.C1, objDestination.C1 + intColumns - 1).AdjustToContents();
            return true;
        }
    }
}
