// Stand-in for Excel's constants (Microsoft.Office.Interop.Excel): the enumerations and members the code names.
namespace Microsoft.Office.Interop.Excel
{
    /// <summary>
    /// Each enumeration holds only the members listed here; Excel defines more, and those cannot be
    /// named in code that uses these enumerations.
    /// </summary>
    public enum XlSheetType { xlChart = -4109, xlWorksheet = -4167 }
    public enum XlDeleteShiftDirection { xlShiftToLeft = -4159, xlShiftUp = -4162 }
    public enum XlListObjectSourceType { xlSrcExternal = 0, xlSrcRange = 1 }
    public enum XlYesNoGuess { xlGuess = 0, xlYes = 1, xlNo = 2 }
    public enum XlCmdType { xlCmdSql = 2 }
    public enum XlCellInsertionMode { xlOverwriteCells = 0, xlInsertDeleteCells = 1, xlInsertEntireRows = 2 }
    public enum XlSaveAsAccessMode { xlNoChange = 1, xlShared = 2, xlExclusive = 3 }
    public enum XlPivotTableSourceType { xlDatabase = 1 }
    public enum XlPivotTableVersionList { xlPivotTableVersion2000 = 0, xlPivotTableVersion12 = 3, xlPivotTableVersion14 = 4 }
    public enum XlLayoutRowType { xlCompactRow = 0, xlTabularRow = 1, xlOutlineRow = 2 }
    public enum Constants { xlCenter = -4108 }
    public enum XlChartType { xlColumnClustered = 51 }
    public enum XlRowCol { xlRows = 1, xlColumns = 2 }
    public enum XlRgbColor { rgbTeal = 8421376, rgbWhite = 16777215 }
    public enum XlChartLocation { xlLocationAsNewSheet = 1, xlLocationAsObject = 2, xlLocationAutomatic = 3 }
    public enum XlConsolidationFunction { xlAverage = -4106, xlCount = -4112, xlSum = -4157 }
    public enum XlSheetVisibility { xlSheetVisible = -1, xlSheetHidden = 0, xlSheetVeryHidden = 2 }
    public enum XlSortOrder { xlAscending = 1, xlDescending = 2 }
    public enum XlVAlign { xlVAlignCenter = -4108 }
}
