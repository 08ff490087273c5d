/*
 * Holds a spreadsheet column range and whether dates there use full format.
 */
using Microsoft.Office.Interop.Excel;

namespace taltadex
{
    public class cExcelDate
    {
        public string ColumnRange { get; set; }
        public bool FullDateFormat { get; set; }
    }
}
