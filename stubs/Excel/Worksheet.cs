// Stand-in for Excel's worksheets and ranges (Microsoft.Office.Interop.Excel): values, formats, widths, merges,
// hyperlinks and pictures go to the ClosedXML sheet; charts and pivot tables are kept as definitions.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class _Worksheet
    {
        public void Activate() { ((Worksheet)this).Select(); }
    }

    public class Worksheet : _Worksheet
    {
        internal readonly Workbook Book;
        internal readonly IXLWorksheet W;
        internal Chart ChartSheet;
        internal readonly List<ListObject> Lists = new List<ListObject>();
        internal readonly List<QueryTable> Queries = new List<QueryTable>();
        internal readonly List<PivotTable> Pivots = new List<PivotTable>();
        internal readonly List<Shape> ShapeList = new List<Shape>();

        internal Worksheet(Workbook b, IXLWorksheet w)
        {
            Book = b;
            W = w;
            foreach (IXLTable t in w.Tables) Lists.Add(new ListObject(this, null, null) { T = t });
        }

        public string Name { get { return W.Name; } set { W.Name = value; } }
        public Range Cells { get { return new Range(this, 1, 1, Range.MaxRow, Range.MaxColumn); } }
        public Range Range { get { return Cells; } }
        /// <summary>
        /// Rows and Columns give the same block as Cells, so Rows[n] or Columns[n] picks no whole
        /// row or column, as it would in Excel.
        /// </summary>
        public Range Rows { get { return Cells; } }
        public Range Columns { get { return Cells; } }
        public Range get_Range(object Cell1, object Cell2 = null) { return Cells.At(Cell1, Cell2); }
        public Hyperlinks Hyperlinks { get { return new Hyperlinks(); } }
        public ListObjects ListObjects { get { return new ListObjects(this); } }
        public QueryTables QueryTables { get { return new QueryTables(this); } }
        public Shapes Shapes { get { return new Shapes(this); } }
        public Tab Tab { get { return new Tab(this); } }

        /// <summary>xlSheetVisible (-1), xlSheetHidden (0) or xlSheetVeryHidden (2).</summary>
        public object Visible
        {
            // This can only be set here; Excel also lets the visibility be read.
            set { int i = Convert.ToInt32(value); W.Visibility = i == 0 ? XLWorksheetVisibility.Hidden : i == 2 ? XLWorksheetVisibility.VeryHidden : XLWorksheetVisibility.Visible; }
        }

        public dynamic Previous { get { return Book.Ordered().LastOrDefault(s => s.W.Position < W.Position); } }

        /// <summary>The collection, or one pivot table by name or 1-based number.</summary>
        public dynamic PivotTables(object Index = null)
        {
            if (Workbook.No(Index)) return new PivotTables(Pivots);
            return Index is string ? Pivots.First(p => p.Name == (string)Index) : Pivots[Convert.ToInt32(Index) - 1];
        }

        public void Select(object Replace = null)
        {
            foreach (Worksheet s in Book.All) s.W.TabSelected = false;
            W.SetTabSelected().SetTabActive();
            Book.Active = this;
        }

        public void Delete()
        {
            Book.X.Worksheets.Delete(W.Name);
            Book.All.Remove(this);
            if (Book.Active == this) Book.Active = Book.Ordered().First();
        }
    }

    /// <summary>A block of cells; whole columns or rows are styled as columns or rows.</summary>
    public class Range
    {
        internal const int MaxRow = 1048576, MaxColumn = 16384;
        internal readonly Worksheet Sheet;
        internal readonly int R1, C1, R2, C2;

        internal Range(Worksheet s, int r1, int c1, int r2, int c2) { Sheet = s; R1 = r1; C1 = c1; R2 = r2; C2 = c2; }

        private IXLWorksheet W { get { return Sheet.W; } }

        /// <summary>Cells[row, column], or Range[address] / Range[from, to], relative to this range.</summary>
        public dynamic this[object Cell1, object Cell2 = null]
        {
            get { return At(Cell1, Cell2); }
            set { At(Cell1, Cell2).Put(value, false); }
        }

        internal Range At(object a, object b)
        {
            if (!(a is string) && !(a is Range)) return new Range(Sheet, R1 + Convert.ToInt32(a) - 1, C1 + Convert.ToInt32(b) - 1, R1 + Convert.ToInt32(a) - 1, C1 + Convert.ToInt32(b) - 1);
            Range x = a as Range ?? Parse((string)a);
            Range y = Workbook.No(b) ? x : b as Range ?? Parse((string)b);
            return new Range(Sheet, Math.Min(x.R1, y.R1), Math.Min(x.C1, y.C1), Math.Max(x.R2, y.R2), Math.Max(x.C2, y.C2));
        }

        /// <summary>"A1", "$A$1", "E2:Z2", "A:A", "2:2" relative to the top left cell of this range.</summary>
        private Range Parse(string strAddress)
        {
            int[] a = new int[4];
            string[] parts = strAddress.Split(':');
            for (int i = 0; i < 2; i++)
            {
                // Only A1-style addresses are read; a defined name or a sheet-qualified address,
                // which Excel accepts, is not looked up here.
                Match m = Regex.Match(parts[Math.Min(i, parts.Length - 1)].Replace("$", "").ToUpperInvariant(), "^([A-Z]*)([0-9]*)$");
                a[i * 2] = m.Groups[2].Value == "" ? (i == 0 ? 1 : MaxRow) : R1 - 1 + int.Parse(m.Groups[2].Value);
                a[i * 2 + 1] = m.Groups[1].Value == "" ? (i == 0 ? 1 : MaxColumn) : C1 - 1 + XLHelper.GetColumnNumberFromLetter(m.Groups[1].Value);
            }
            return new Range(Sheet, a[0], a[1], a[2], a[3]);
        }

        private bool WholeColumns { get { return R1 == 1 && R2 == MaxRow; } }
        private bool WholeRows { get { return C1 == 1 && C2 == MaxColumn; } }

        internal IXLStyle St
        {
            get
            {
                if (WholeColumns && WholeRows) return W.Style;
                if (WholeColumns) return W.Columns(C1, C2).Style;
                return WholeRows ? W.Rows(R1, R2).Style : W.Range(R1, C1, R2, C2).Style;
            }
        }

        internal IXLRange Cells { get { return W.Range(R1, C1, R2, C2); } }

        internal void Put(object value, bool blnFormula)
        {
            foreach (IXLCell c in Cells.Cells())
            {
                if (blnFormula && value is string && ((string)value).StartsWith("=")) c.FormulaR1C1 = (string)value;
                else c.Value = value;
            }
        }

        /// <summary>An Excel colour: a System.Drawing.Color, or an RGB number in Excel's order (red in the low byte).</summary>
        internal static XLColor Colour(object v)
        {
            if (v is System.Drawing.Color) return XLColor.FromColor((System.Drawing.Color)v);
            int i = Convert.ToInt32(v);
            return XLColor.FromArgb(i & 255, (i >> 8) & 255, (i >> 16) & 255);
        }

        public object ColumnWidth { set { W.Columns(C1, C2).Width = Convert.ToDouble(value); } }
        public object RowHeight { set { W.Rows(R1, R2).Height = Convert.ToDouble(value); } }

        public Interior Interior { get { return new Interior(this); } }
        public Font Font { get { return new Font(this); } }

        /// <summary>The style of the cells: its font is applied to this range.</summary>
        public Range Style { get { return this; } }

        public object FormulaR1C1 { set { Put(value, true); } }
        public object Text { get { return Cells.FirstCell().GetFormattedString(); } }
        public object NumberFormat { set { St.NumberFormat.Format = (string)value; } }

        /// <summary>xlCenter (-4108), xlLeft (-4131), xlRight (-4152), else general.</summary>
        public object HorizontalAlignment
        {
            set
            {
                int i = Convert.ToInt32(value);
                St.Alignment.Horizontal = i == -4108 ? XLAlignmentHorizontalValues.Center : i == -4131 ? XLAlignmentHorizontalValues.Left : i == -4152 ? XLAlignmentHorizontalValues.Right : XLAlignmentHorizontalValues.General;
            }
        }

        /// <summary>xlCenter (-4108), xlTop (-4160), else bottom.</summary>
        public object VerticalAlignment
        {
            set
            {
                int i = Convert.ToInt32(value);
                St.Alignment.Vertical = i == -4108 ? XLAlignmentVerticalValues.Center : i == -4160 ? XLAlignmentVerticalValues.Top : XLAlignmentVerticalValues.Bottom;
            }
        }

        public object MergeCells { set { if (Convert.ToBoolean(value)) Cells.Merge(); else Cells.Unmerge(); } }

        /// <summary>Distance in points from the sheet's left edge (column width in characters of 7 pixels plus 5).</summary>
        public dynamic Left { get { double d = 0; for (int c = 1; c < C1; c++) d += (W.Column(c).Width * 7 + 5) * 0.75; return d; } }

        public dynamic Top { get { double d = 0; for (int r = 1; r < R1; r++) d += W.Row(r).Height; return d; } }

        public Range EntireColumn { get { return new Range(Sheet, 1, C1, MaxRow, C2); } }

        public object AutoFit()
        {
            // This always fits column widths; Excel fits row heights instead when the range is
            // made of whole rows.
            W.Columns(C1, C2).AdjustToContents();
            return true;
        }

        /// <summary>Deletes the cells, moving the ones right of them left (xlShiftToLeft, -4159) or the ones below up.</summary>
        public object Delete(object Shift = null)
        {
            // With no Shift the cells below move up; Excel instead chooses the direction from the
            // shape of the range.
            Cells.Delete(!Workbook.No(Shift) && Convert.ToInt32(Shift) == -4159 ? XLShiftDeletedCells.ShiftCellsLeft : XLShiftDeletedCells.ShiftCellsUp);
            return true;
        }

        /// <summary>Groups pivot table row items; the pivot tables here are definitions without rows, so there is nothing to group.</summary>
        public object Group(object Start = null, object End = null, object By = null, object Periods = null)
        {
            return false;
        }
    }

    public class Interior
    {
        private readonly Range objRange;
        private object objColor;
        internal Interior(Range r) { objRange = r; }

        public object Color
        {
            // The getter gives back only the last value set, or null before any is set; Excel
            // reads the cells' actual colour.
            get { return objColor; }
            set { objColor = value; if (objRange != null) objRange.St.Fill.BackgroundColor = Range.Colour(value); }
        }
    }

    public class Font
    {
        private readonly Range objRange;
        internal Font(Range r) { objRange = r; }

        public object Bold { set { objRange.St.Font.Bold = Convert.ToBoolean(value); } }
        public object Size { set { objRange.St.Font.FontSize = Convert.ToDouble(value); } }
        public object Color { set { objRange.St.Font.FontColor = Range.Colour(value); } }
    }

    public class Tab
    {
        private readonly Worksheet objSheet;
        internal Tab(Worksheet s) { objSheet = s; }

        public object Color { set { objSheet.W.TabColor = Range.Colour(value); } }
    }

    public class Hyperlinks
    {
        /// <summary>Links the anchor cell to an address, or to a place in the workbook (SubAddress such as "'T1'!A1").</summary>
        public object Add(object Anchor, string Address, object SubAddress = null, object ScreenTip = null, object TextToDisplay = null)
        {
            IXLCell c = ((Range)Anchor).Cells.FirstCell();
            if (!Workbook.No(TextToDisplay)) c.Value = TextToDisplay;
            c.Hyperlink = string.IsNullOrEmpty(Address) ? new XLHyperlink((string)SubAddress) : new XLHyperlink(new Uri(Address));
            if (!Workbook.No(ScreenTip)) c.Hyperlink.Tooltip = (string)ScreenTip;
            return c.Hyperlink;
        }
    }

    public class Shapes
    {
        private readonly Worksheet objSheet;
        internal Shapes(Worksheet s) { objSheet = s; }

        private static int Pixels(object points) { return (int)(Convert.ToDouble(points) * 96 / 72); }

        /// <summary>Places the picture file at left/top with width/height, all in points.</summary>
        public Shape AddPicture(string Filename, object LinkToFile, object SaveWithDocument, object Left, object Top, object Width, object Height)
        {
            // LinkToFile and SaveWithDocument are ignored and the picture is always embedded; the
            // Shape returned carries nothing of the picture, unlike Excel's.
            objSheet.W.AddPicture(Workbook.Native(Filename)).MoveTo(Pixels(Left), Pixels(Top)).WithSize(Pixels(Width), Pixels(Height));
            return Keep(new Shape());
        }

        /// <summary>Adds a chart, kept as its definition.</summary>
        public Shape AddChart(object XlChartType = null, object Left = null, object Top = null, object Width = null, object Height = null)
        {
            // The chart type, position and size are ignored and nothing is drawn, whereas Excel
            // places a chart of that type in that rectangle.
            return Keep(new Shape { Chart = new Chart(objSheet) });
        }

        private Shape Keep(Shape s) { objSheet.ShapeList.Add(s); return s; }
    }

    public class Shape
    {
        public Chart Chart { get; internal set; }
    }
}
