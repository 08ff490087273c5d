// Stand-in for Excel's charts (Microsoft.Office.Interop.Excel Chart): kept as definitions (type, source, series
// colours, area, title, style, location); no chart is drawn. A chart moved to its own sheet gets a sheet of that name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class _Chart
    {
        private Worksheet objSheet;
        private List<Series> lstSeries = new List<Series>();

        internal _Chart(Worksheet s) { objSheet = s; }

        public XlChartType ChartType { get; set; }
        public bool HasDataTable { get; set; }
        public ChartDataTable DataTable { get; } = new ChartDataTable();
        public ChartArea ChartArea { get; } = new ChartArea();
        public ChartTitle ChartTitle { get; } = new ChartTitle();
        public object ChartStyle { get; set; }
        internal Range Source;
        internal object PlotBy;

        /// <summary>Series: one per data field when the source is a pivot table, else one per column of the source.</summary>
        public void SetSourceData(Range Source, object PlotBy = null)
        {
            this.Source = Source;
            this.PlotBy = PlotBy;
            PivotTable p = Source.Sheet.Pivots.FirstOrDefault(t => t.Destination.R1 == Source.R1 && t.Destination.C1 == Source.C1);
            int intCount = p != null ? p.Placed.Count(f => f.Orient == 4) : Source.C2 - Source.C1 + 1;
            lstSeries = Enumerable.Range(0, intCount).Select(i => new Series()).ToList();
        }

        public dynamic SeriesCollection(object Index = null)
        {
            return Workbook.No(Index) ? (object)lstSeries : lstSeries[Convert.ToInt32(Index) - 1];
        }

        /// <summary>As an object in the sheet named Name (xlLocationAsObject, 2), else on a new chart sheet named Name.</summary>
        public object Location(XlChartLocation Where, object Name = null)
        {
            if (objSheet.ChartSheet == this) objSheet.Name = (string)Name;
            else if (Where == XlChartLocation.xlLocationAsObject) objSheet = (Worksheet)objSheet.Book.Sheets[Name];
            else
            {
                objSheet = objSheet.Book.NewSheet((string)Name, objSheet.W.Position);
                objSheet.ChartSheet = (Chart)this;
            }
            return this;
        }
    }

    public class Chart : _Chart
    {
        internal Chart(Worksheet s) : base(s) { }
    }

    public class Series
    {
        public Interior Interior { get; } = new Interior(null);
    }

    public class ChartDataTable
    {
        public bool HasBorderOutline { get; set; }
    }

    public class ChartArea
    {
        public ChartFormat Format { get; } = new ChartFormat();
        public ChartBorder Border { get; } = new ChartBorder();
        public object Select() { return true; }
    }

    public class ChartFormat
    {
        public ChartFillFormat Fill { get; } = new ChartFillFormat();
    }

    public class ChartFillFormat
    {
        public ChartColorFormat ForeColor { get; } = new ChartColorFormat();
    }

    public class ChartColorFormat
    {
        public int RGB { get; set; }
    }

    public class ChartBorder
    {
        public object Weight { get; set; }
        public object Color { get; set; }
    }

    public class ChartTitle
    {
        public string Text { get; set; }
        internal bool Deleted;
        public object Delete() { Deleted = true; return true; }
    }
}
