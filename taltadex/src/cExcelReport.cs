/*
 * Builds an Excel report through COM interop. It starts or reuses an Excel instance, creates or
 * opens a workbook, and loads a SQL query into a table on the sheet named "D1". It then builds a
 * pivot table and optional chart from that table and finally saves, shows or quits Excel. All
 * methods share one set of COM fields (app, workbook, worksheet, objRange, objPivotCache,
 * objPivotTable, objChart), so CreateWorkBook must run before the others, and the pivot field
 * methods need getPivotTable to have set objPivotTable first. The ObjOutlookVersion value chooses
 * between list-object and query-table calls and between pivot cache versions; most failures are
 * passed to cErrorHandling, after which the Excel instance is released and app set to null.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Linq;
using Excel = Microsoft.Office.Interop.Excel;

namespace taltadex
{ 
    /// <summary>
    /// One instance drives one Excel process at a time through app; the finalizer releases whatever
    /// COM references are still held but does not quit Excel.
    /// </summary>
    public class cExcelReport
    {
        #region "Variable Declaration"
        
        /// <summary>
        /// Sheet name given to the first sheet by HomeSheet, and looked up again by SavePivotTable
        /// and RefreshPivotTables to reselect that sheet before saving.
        /// </summary>
        string Home = null;
        /// <summary>
        /// Workbook file name, always joined as ProductFolderPath + "\\" + ExcelReportName both to
        /// test whether the file exists and to open or save it.
        /// </summary>
        string ExcelReportName = null;
        /// <summary>
        /// Text written in bold 16-point into cell B2 of the home sheet.
        /// </summary>
        string HomePageHeading = null;
        string ProductFolderPath = null;
        /// <summary>
        /// Picks the Excel calls: the Outlook2007, Outlook2010, Outlook2013 and Outlook2016 values
        /// use list objects and PivotCaches().Create, while any other value falls back to plain
        /// query tables and PivotCaches().Add.
        /// </summary>
        cCommonFunctions.OutlookVersion ObjOutlookVersion;
        

        /// <summary>
        /// Only its ConnectionType is read, to decide whether createExcelReport sets the query
        /// text.
        /// </summary>
        private cConnectionInfo objConnInfo;

        /// <summary>
        /// Shared COM references; error handlers release app and set it to null, and
        /// KillExcelObject releases all of them.
        /// </summary>
        Excel.Application app = null;
        Excel.Workbook workbook = null;
        Excel.Worksheet worksheet = null;
        Excel.Range objRange = null;
        /// <summary>
        /// Set by getPivotTable and used by every pivot field, caption and function method below;
        /// NumberFormate replaces objPivotTable with the first pivot table on the current
        /// worksheet.
        /// </summary>
        Excel.PivotCache objPivotCache = null;
        Excel.PivotTable objPivotTable = null;
        /// <summary>
        /// Chart shape created by PivotChart on the Create-API path; the other path adds a chart
        /// through workbook.Charts and does not store it here.
        /// </summary>
        Excel.Shape objChart = null;

        #endregion

        #region "Constructor"

        /// <summary>
        /// Only stores the settings; no Excel instance is started until CreateWorkBook runs.
        /// </summary>
        public cExcelReport(string _Home, string _HomePageHeading, string _ProductFolderPath, string _ExcelReportName, cConnectionInfo _objConnInfo,cCommonFunctions.OutlookVersion _ObjOutlookVersion)
        {
            Home = _Home;
            ExcelReportName = _ExcelReportName;
            HomePageHeading = _HomePageHeading;
            ProductFolderPath = _ProductFolderPath;
            objConnInfo = _objConnInfo;
            ObjOutlookVersion = _ObjOutlookVersion;

        }
        #endregion

        #region   " HomeSheet "

        /// <summary>
        /// Turns the current worksheet into the home sheet: renames it to Home, widens column B,
        /// writes the heading in B2 and adds one in-workbook hyperlink at ReportPosition pointing
        /// to SubAddress with ReportName as its text. CreateWorkBook calls it once per report, so
        /// the rename and heading repeat while each call adds its own link.
        /// </summary>
        public void HomeSheet(string ReportPosition, string SubAddress, string ReportName)
        {
			// As in most methods here, a false result from LogAndCheck makes the method return
			// before touching Excel.
			if (!cCommonFunctions.LogAndCheck("HomeSheet", "taltadex.cExcelReport", "", "")) return ;
			try
            {
                worksheet.Name = Home;
                // Cells[2, 2] is B2; setting its ColumnWidth to 40 widens all of column B so the
                // heading fits.
                worksheet.Cells[2, 2].ColumnWidth = 40;

                objRange = worksheet.get_Range("B2", System.Type.Missing);
                objRange.FormulaR1C1 = HomePageHeading;
                objRange.Font.Bold = true;
                objRange.Font.Size = 16;

                //Home Sheet Hyperlink
                worksheet.Hyperlinks.Add(worksheet.get_Range(ReportPosition, System.Type.Missing), "", SubAddress, System.Type.Missing, ReportName);
            }
            catch (Exception ex)
            {
                // After recording the error, Excel is released and app becomes null, so the next
                // CreateWorkBook call starts a new instance.
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                if (app != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                    app = null;
                }

                // Forces a collection so runtime-callable wrappers that are no longer referenced
                // get finalized and drop their COM references.
                System.GC.Collect();
            }
        }

        #endregion

        #region "ArrayQuery"
        /// <summary>
        /// Splits the SQL text into consecutive pieces of at most 100 characters, kept in order,
        /// for the query table's CommandText. For a 250-character query, 250 / 100 = 2 with
        /// remainder 50, giving 3 pieces of 100, 100 and 50 characters. The array has one slot more
        /// than the pieces, so its last element stays null; an empty query gives a one-element
        /// array holding null.
        /// </summary>
        private string[] ArrayQuery(string SelectQuery)
        {
			if (!cCommonFunctions.LogAndCheck("ArrayQuery", "taltadex.cExcelReport", "", "")) return null;
			try
            {
                string givenString = SelectQuery;

                int QueryLenght = 0;
                string[] ArrayQuery = null;
                int ArrayLenght = 0;
                int SubStringLenght = 0;

                SubStringLenght = 100;
                QueryLenght = givenString.Length;

                ArrayLenght = QueryLenght / SubStringLenght;

                // A partial last piece adds one more slot; an exact multiple such as 200
                // characters gives just 2 pieces.
                if (QueryLenght % SubStringLenght > 0)
                {
                    ArrayLenght++;
                }

                ArrayQuery = new string[ArrayLenght + 1];

                for (int iLoop = 0; iLoop < ArrayLenght; iLoop++)
                {
                    // Counts the characters left after this piece. If the count is negative, this
                    // is the last, shorter piece and takes only the remainder: for 250 at iLoop 2,
                    // 250 - 300 = -50, so it takes 250 - 200 = 50. A result of exactly zero still
                    // takes a full 100.
                    int strLenght = QueryLenght - SubStringLenght * (iLoop + 1);
                    if (strLenght < 0)
                    {
                        strLenght = QueryLenght - SubStringLenght * iLoop;
                    }
                    else { strLenght = SubStringLenght; }
                    ArrayQuery[iLoop] = givenString.Substring(SubStringLenght * iLoop, strLenght);
                }

                return ArrayQuery;
            }
            catch (Exception ex)
            {
                // A null SelectQuery fails on Length and lands here; Excel is released and null is
                // returned to the caller.
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);

                if (app != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                    app = null;
                }

                System.GC.Collect();
                return null;
            }
        }
        #endregion


        #region "CheckSheetCount"
        //check sheets counting
        private bool CheckSheetCount()
        {
			if (!cCommonFunctions.LogAndCheck("CheckSheetCount", "taltadex.cExcelReport", "", "")) return false;
			try
            {
                // Creates a new workbook and stores it in workbook; the steps below trim or pad it
                // to three worksheets, which CreateWorkBook relies on when it uses sheets 1 and 2,
                // and getPivotTable when it takes the last one.
                workbook = app.Workbooks.Add();

                int SheetCount = workbook.Sheets.Count;
                if (SheetCount > 3)
                {
                    // Deletes sheet 4 once for each sheet beyond three, since every delete shifts
                    // the next sheet into position 4; with 5 sheets the loop runs for 4 and 5 and
                    // leaves 3.
                    for (int iLoop = 4; iLoop <= SheetCount; iLoop++)
                    {
                        worksheet = workbook.Worksheets[4] as Excel.Worksheet;
                        worksheet.Delete();
                    }
                }

                if (SheetCount == 1)
                {
                    // With one sheet, two are added after it; with two, one is added after the
                    // second; either way the workbook ends with three sheets.
                    worksheet = workbook.Worksheets.Add(System.Type.Missing, workbook.Worksheets[1], 2, Excel.XlSheetType.xlWorksheet) as Excel.Worksheet;
                }
                if (SheetCount == 2)
                {
                    worksheet = workbook.Worksheets.Add(System.Type.Missing, workbook.Worksheets[2], 1, Excel.XlSheetType.xlWorksheet) as Excel.Worksheet;
                }
                return true;
            }
            catch
            {
                // Any failure, including Workbooks.Add when app is null, releases Excel and
                // returns false without logging.
                if (app != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                    app = null;
                }

                System.GC.Collect();
                return false;

            }
        }

        #endregion

        #region "Create Workbook"
        /// <summary>
        /// Prepares the workbook that all later calls use. With no file on disk it builds a
        /// three-sheet workbook with a home sheet of links and a data sheet named "D1"; otherwise
        /// it opens the file and selects its "D1" sheet. On failure the caller's ErrorMessage is
        /// shown and false returned. It has no LogAndCheck guard, and the three arrays are read in
        /// parallel by index, so _SubAddress and _ReportName need at least as many entries as
        /// _ReportPosition.
        /// </summary>
        public bool CreateWorkBook(string[] _ReportPosition, string[] _SubAddress, string[] _ReportName, string ErrorMessage)
        {
            try
            {
                try
                {
                    // An app left from an earlier call is reused, so one Excel instance serves
                    // repeated calls until something sets app to null.
                    if (app == null)
                    {
                        Type T = typeof(Excel.ApplicationClass);
                        app = (Excel.Application)Activator.CreateInstance(T);


                    }


                }
                catch
                {
                    cCommonFunctions.ShowMessageBox(ErrorMessage, MessageBoxButtons.OK);
                    if (app != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                        app = null;
                    }

                    System.GC.Collect();
                    return false;
                }

                //Open Excel File
                object missing = System.Reflection.Missing.Value;


                // The file on disk decides the path: when it is absent a new workbook is built,
                // and when present it is opened and its "D1" sheet reused, where createExcelReport
                // replaces the earlier data table.
                if (!System.IO.File.Exists(ProductFolderPath + "\\" + ExcelReportName))
                {
                    //Sheet count checks
                    if (!CheckSheetCount())
                    {
                        cCommonFunctions.ShowMessageBox(ErrorMessage, MessageBoxButtons.OK);
                        return false;
                    }

                    //Create the New File
                    worksheet = workbook.Worksheets[1] as Excel.Worksheet;
                    // Each pass calls HomeSheet on sheet 1 to add the j-th link; with an empty
                    // array the home sheet is neither renamed nor given its heading.
                    int NumberOfTableSheets = _ReportPosition.Count();
                    for (int j = 0; j < NumberOfTableSheets; j++)
                    {
                        HomeSheet(_ReportPosition[j], _SubAddress[j], _ReportName[j]);
                    }
                    // Sheet 2 becomes the data sheet; "D1" is the name the open branch looks up
                    // and the prefix the fallback pivot source uses.
                    worksheet = workbook.Worksheets[2] as Excel.Worksheet;
                    worksheet.Name = "D1";
                }
                else
                {
                    try
                    {
                        // Opens with every optional argument missing, so Excel's defaults apply.
                        workbook = app.Workbooks.Open(ProductFolderPath + "\\" + ExcelReportName, missing, missing, missing, missing, missing,
                        missing, missing, missing, missing, missing, missing, missing, missing, missing);
                        // Throws when the file has no "D1" sheet, which the catch handles the same
                        // as a failed open.
                        worksheet = workbook.Sheets["D1"] as Excel.Worksheet;
                    }
                    catch
                    {
                        cCommonFunctions.ShowMessageBox(ErrorMessage, MessageBoxButtons.OK);
                        if (app != null)
                        {
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                            app = null;
                        }

                        System.GC.Collect();
                        return false;
                    }
                }

                return true;
            }
            catch
            {
                // Unexpected errors outside the inner handlers return false with no message or
                // log.
                return false;
            }
        }
        #endregion

        #region "Create Excel Report"
        /// <summary>
        /// Loads the result of Query into a table named DataTableName at StartRange on the current
        /// worksheet (the "D1" sheet after CreateWorkBook), first removing any earlier table of
        /// that name. The connection string passes through convertAccessConnectionbyBitness and
        /// gets an "OLEDB;" prefix. After the refresh, each column range in lstDateRange gets a
        /// date format. On failure, Excel is quit and released, and false is returned.
        /// </summary>
        public bool createExcelReport(string DataTableName, string StartRange, string strConn, string Query, System.Collections.Generic.List<cExcelDate> lstDateRange)
        {
			if (!cCommonFunctions.LogAndCheck("createExcelReport", "taltadex.cExcelReport", "", "")) return false;
			try
            {
                strConn = cCommonFunctions.convertAccessConnectionbyBitness(strConn);
                Excel.QueryTable tempTable = null;

                //First remove the defult created table
                try
                {
                    //Delete the First Table
                    if ((ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2013 || ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2010 || ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2007) || ObjOutlookVersion==cCommonFunctions.OutlookVersion.Outlook2016)
                    {
                        // ListObjects[name] throws when no table has that name; the empty catch
                        // leaves the reference null so nothing is deleted.
                        Excel.ListObject objCurrent_ListObject = null;
                        try
                        {
                            objCurrent_ListObject = worksheet.ListObjects[DataTableName];
                        }
                        catch
                        {
                        }
                        if (objCurrent_ListObject != null)
                        {
                            objCurrent_ListObject.Delete();
                        }
                    }
                    else
                    {
                        // On the query-table path, the matching query table is found by name, its
                        // range selected with Goto, and the cells deleted with the rest shifted
                        // left.
                        worksheet.Select(System.Type.Missing);

                        for (int i = 1; i <= worksheet.QueryTables.Count; i++)
                        {
                            string QueryName = worksheet.QueryTables[i].Name;
                            if (QueryName == DataTableName)
                            {
                                app.Goto(QueryName, System.Type.Missing);
                                app.Selection.Delete(Excel.XlDeleteShiftDirection.xlShiftToLeft);

                            }
                        }
                    }
                }
                catch
                {
                    // A failure while clearing the old table ends the report with false before a
                    // new table is added, and nothing is logged.
                    if (app != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                        app = null;
                    }

                    System.GC.Collect();
                    return false;
                }

                if ((ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2010 || ObjOutlookVersion==cCommonFunctions.OutlookVersion.Outlook2016 || ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2013) || ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2007)
                {
                    Excel.Range objRange = worksheet.get_Range(StartRange, System.Type.Missing);

                    // The connection goes in as a one-element array holding "OLEDB;" plus the
                    // string; xlGuess lets Excel decide whether the first row is a header, and the
                    // new table's QueryTable takes the settings below.
                    Excel.ListObject objCurrent_ListObject = worksheet.ListObjects.Add(Excel.XlListObjectSourceType.xlSrcExternal, new object[] { "OLEDB;" + strConn }, System.Type.Missing, Excel.XlYesNoGuess.xlGuess, objRange, System.Type.Missing);
                    tempTable = objCurrent_ListObject.QueryTable;
                }
                else
                {
                    // Plain query table anchored at StartRange for any other version value.
                    tempTable = worksheet.QueryTables.Add(new object[] { "OLEDB;" + strConn }, worksheet.get_Range(StartRange, System.Type.Missing), System.Type.Missing);
                }


                // Only the Access, SQL and SP connection types get query text; for any other type
                // CommandText is left unset before the refresh.
                if (objConnInfo.ConnectionType == cConnectionInfo.DBConnectionType.AccessConnection || objConnInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLConnection)
                {
                    tempTable.CommandText = ArrayQuery(Query);
                }
                else if (objConnInfo.ConnectionType == cConnectionInfo.DBConnectionType.SPConnection)
                {
                    tempTable.CommandText = ArrayQuery(Query);
                }
                tempTable.CommandType = Excel.XlCmdType.xlCmdSql;

                tempTable.RowNumbers = false;
                tempTable.FillAdjacentFormulas = false;
                tempTable.PreserveFormatting = true;
                tempTable.RefreshOnFileOpen = false;
                tempTable.BackgroundQuery = true;
                // xlInsertDeleteCells inserts or removes cells as the result grows or shrinks,
                // instead of overwriting neighbouring cells.
                tempTable.RefreshStyle = Excel.XlCellInsertionMode.xlInsertDeleteCells;
                tempTable.SavePassword = false;
                // SaveData keeps the fetched rows in the saved file, and with RefreshOnFileOpen
                // false, opening the file does not re-run the query.
                tempTable.SaveData = true;
                tempTable.AdjustColumnWidth = true;
                tempTable.RefreshPeriod = 0;
                tempTable.PreserveColumnInfo = true;
                tempTable.SourceDataFile = ProductFolderPath + "\\";

                if ((ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2016 || ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2010 || ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2013) || ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2007)
                    {
                    // Naming the table lets the deletion step above find it by DataTableName on a
                    // later run against the same file.
                    tempTable.ListObject.DisplayName = DataTableName;
                    // Refresh(false) waits for the query to finish even though BackgroundQuery is
                    // true, so the rows exist before the date formats below are applied.
                    tempTable.Refresh(false);
                }
                else
                {
                    tempTable.Refresh(false);
                }
                


                // Each entry formats its column range on the current worksheet; a null list skips
                // formatting.
                if (lstDateRange != null)
                {
                    foreach (cExcelDate objDate in lstDateRange)
                    {
                        DateFormate(objDate.ColumnRange, objDate.FullDateFormat);
                    }
                }



                return true;
            }
            catch (Exception ex)
            {
                // The query text is passed to the error record. Excel is also told to quit with
                // alerts off before it is released, and a failing Quit is ignored.
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false, Query);

                if (app != null)
                {
                    try
                    {
                        app.DisplayAlerts = false;
                        app.Quit();
                    }
                    catch { }
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                    app = null;
                }

                System.GC.Collect();

                return false;
            }
        }
        #endregion

        #region "Enable Visibility to Report Creation"
        /// <summary>
        /// Ends the Excel session: activates the last sheet, then either shows Excel or, when the
        /// report was not created, hides it and quits. In both cases app is released and set to
        /// null, so a shown Excel keeps running on its own, and the next CreateWorkBook starts a
        /// new instance; workbook and the other references stay held until KillExcelObject.
        /// </summary>
        public void ReportVisibility(bool IsReportCreated)
        {
			if (!cCommonFunctions.LogAndCheck("ReportVisibility", "taltadex.cExcelReport", "", "")) return ;
			try
            {
                int SheetCount = workbook.Sheets.Count;

                // Sheets[SheetCount] is the last sheet in tab order, which becomes the active one.
                Excel._Worksheet currentSheet = this.workbook.Sheets[SheetCount];
                currentSheet.Activate();
                if (!IsReportCreated)
                {
                    app.Visible = false;
                    // DisplayAlerts false lets Quit close the unsaved workbook without a save
                    // prompt.
                    app.DisplayAlerts = false;
                    app.Quit();
                }
                else
                {
                    app.Visible = true;
                }

                if (app != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                    app = null;
                }

                System.GC.Collect();
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                if (app != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                    app = null;
                }

                System.GC.Collect();
            }
        }
        #endregion

        #region "Save Pivot Table"
        /// <summary>
        /// Reselects the home sheet so it is the active sheet in the saved file, then saves under
        /// ProductFolderPath and ExcelReportName with xlNoChange access. A missing Home sheet or a
        /// failed save is logged and Excel released.
        /// </summary>
        public void SavePivotTable()
        {
			if (!cCommonFunctions.LogAndCheck("SavePivotTable", "taltadex.cExcelReport", "", "")) return;
			try
            {
                // Worksheets[Home] throws when no sheet has that name, which skips the save.
                worksheet = workbook.Worksheets[Home] as Excel.Worksheet;
                worksheet.Select(System.Type.Missing);
                workbook.SaveAs(ProductFolderPath + "\\" + ExcelReportName, System.Type.Missing,
                                    System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange,
                                    System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing, System.Type.Missing);

            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                if (app != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                    app = null;
                }

                System.GC.Collect();
            }
        }
        #endregion

        #region "Refresh Pivot Table"
        /// <summary>
        /// Re-runs every pivot table on every worksheet against current data, reselects the home
        /// sheet and saves the workbook in place. A failure on one sheet's pivots is ignored so the
        /// other sheets still refresh, and a missing home sheet does not stop the save.
        /// </summary>
        public void RefreshPivotTables()
        {
			if (!cCommonFunctions.LogAndCheck("RefreshPivotTables", "taltadex.cExcelReport", "", "")) return;
			try
            {
                foreach (Excel.Worksheet worksheetloop in
                    workbook.Worksheets)
                {
                    // PivotTables with a missing index returns the sheet's whole pivot table
                    // collection.
                    Excel.PivotTables pivots = worksheetloop.PivotTables(System.Type.Missing) as Excel.PivotTables;
                    try
                    {
                        if (pivots != null)
                        {
                            foreach (Excel.PivotTable pivot in pivots)
                            {
                                pivot.RefreshTable();
                            }
                        }
                    }
                    catch
                    {

                    }
                }
                try
                {
                    worksheet = workbook.Sheets[Home] as Excel.Worksheet;
                    worksheet.Select(System.Type.Missing);
                }
                catch
                {
                }
                workbook.Save();
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                if (app != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                    app = null;
                }

                System.GC.Collect();
            }
        }

        #endregion

        #region "Get Pivot Table"
        //get the target range for the pivottable
        public void getPivotTable(string datatablename, string _ReportName, string SheetName
                                    )
        {
			if (!cCommonFunctions.LogAndCheck("getPivotTable", "taltadex.cExcelReport", "", "")) return ;
			try
            {
                // Uses the last worksheet as the pivot sheet, in a new workbook the third, renames
                // it SheetName, and anchors the table at A5, leaving row 2 for the title. The
                // pivot table is also named SheetName, which is how PivotTables(SheetName) finds
                // it below.
                worksheet = workbook.Worksheets[workbook.Worksheets.Count] as Excel.Worksheet;

                worksheet.Name = SheetName;
                worksheet.Select(System.Type.Missing);
                objRange = worksheet.get_Range("A5", System.Type.Missing);


                // The Outlook2010, Outlook2013 and Outlook2016 values build the cache from the
                // named data table with pivot version 14 and Outlook2007 uses version 12. Any
                // other value uses the older Add call with the source qualified by the "D1" sheet
                // and pivot version 2000.
                if ((ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2010 || ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2013) || (ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2016))
                {
                    objPivotCache = workbook.PivotCaches().Create(Excel.XlPivotTableSourceType.xlDatabase, datatablename, Excel.XlPivotTableVersionList.xlPivotTableVersion14);
                    objPivotTable = objPivotCache.CreatePivotTable(objRange, SheetName, 3, (object)System.Reflection.Missing.Value);
                    objPivotTable.DisplayFieldCaptions = false;
                    worksheet.PivotTables(SheetName).RowAxisLayout(Excel.XlLayoutRowType.xlTabularRow);
                }
                else if (ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2007)
                {
                    objPivotCache = workbook.PivotCaches().Create(Excel.XlPivotTableSourceType.xlDatabase, datatablename, Excel.XlPivotTableVersionList.xlPivotTableVersion12);
                    objPivotTable = objPivotCache.CreatePivotTable(objRange, SheetName, 3, (object)System.Reflection.Missing.Value);
                    objPivotTable.DisplayFieldCaptions = false;
                    worksheet.PivotTables(SheetName).RowAxisLayout(Excel.XlLayoutRowType.xlTabularRow);




                }
                else
                {
                    objPivotCache = workbook.PivotCaches().Add(Excel.XlPivotTableSourceType.xlDatabase, "D1!" + datatablename);
                    objPivotTable = objPivotCache.CreatePivotTable(objRange, SheetName, true, Excel.XlPivotTableVersionList.xlPivotTableVersion2000);
                    // Only this path turns on in-grid drop zones; all three paths hide field
                    // captions and use the tabular row layout.
                    objPivotTable.InGridDropZones = true;
                    objPivotTable.DisplayFieldCaptions = false;
                    objPivotTable.RowAxisLayout(Excel.XlLayoutRowType.xlTabularRow);

                }


                //Change to Require Sheet


                worksheet = workbook.Worksheets[SheetName] as Excel.Worksheet;
                worksheet.Tab.Color = 14417531;

                //Set the Report Name and formatiing
                worksheet.Cells[2, 1] = _ReportName;
                // A2 gets the bold 14-point report name; B4 is centred horizontally and
                // vertically.
                worksheet.Cells[2, 1].Font.Bold = true;
                worksheet.Cells[2, 1].Font.Size = 14;
                worksheet.Cells[4, 2].HorizontalAlignment = Excel.Constants.xlCenter;
                worksheet.Cells[4, 2].VerticalAlignment = Excel.Constants.xlCenter;

            }
            catch (Exception ex)
            {
                // The report name is passed to the error record.
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false, _ReportName);
                if (app != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                    app = null;
                }

                System.GC.Collect();

            }
        }
        #endregion

        #region "Pivot Chart"
        /// <summary>
        /// Adds a new worksheet right after SheetName and charts the pivot output that starts at A5
        /// on the sheet before it. The chart is a clustered column chart with no title, placed
        /// through Location with xlLocationAutomatic and ChartName. The new worksheet's tab is
        /// recoloured on both paths.
        /// </summary>
        public void PivotChart(string SheetName, string ChartName)
        {
			if (!cCommonFunctions.LogAndCheck("PivotChart", "taltadex.cExcelReport", "", "")) return;
			try
			{
				worksheet =  workbook.Worksheets.Add(System.Type.Missing, workbook.Worksheets.get_Item(SheetName), 1, Excel.XlSheetType.xlWorksheet) as Excel.Worksheet;
				worksheet.Select(System.Type.Missing);
				// worksheet.Previous is the sheet just before the new one, which is SheetName, so
				// the source is the A5 cell where getPivotTable anchored the pivot table.
				objRange = worksheet.Previous.Range["A5"] as Excel.Range;
				if ((ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2010 || ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2013) || (ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2016))
				{
					objChart = worksheet.Shapes.AddChart(System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value, System.Reflection.Missing.Value);
					objChart.Chart.ChartType = Excel.XlChartType.xlColumnClustered;

					objChart.Chart.SetSourceData(objRange, Excel.XlRowCol.xlColumns);
					
					// Only the first series is recoloured; any other series keep their default
					// colours.
					objChart.Chart.SeriesCollection(1).Interior.Color = Excel.XlRgbColor.rgbTeal;
					objChart.Chart.ChartArea.Select();
					try
					{
						// Deleting a title that does not exist throws, so the fallback blanks the
						// title text instead.
						objChart.Chart.ChartTitle.Delete();
					}
					catch
					{
						objChart.Chart.ChartTitle.Text = "";
					}
					objChart.Chart.Location(Excel.XlChartLocation.xlLocationAutomatic, ChartName);
				}
				else
				{
                   
						// The other versions add the chart through workbook.Charts rather than as
						// a shape on the new worksheet.
						Excel._Chart excelChart = workbook.Charts.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
						excelChart.ChartType = Excel.XlChartType.xlColumnClustered;
						excelChart.SetSourceData(objRange, Excel.XlRowCol.xlColumns);
						excelChart.ChartArea.Select();
						try
						{
							excelChart.ChartTitle.Delete();
						}
						catch
						{
							excelChart.ChartTitle.Text = "";

						}
						excelChart.Location(Excel.XlChartLocation.xlLocationAutomatic, ChartName);
					}


					worksheet.Tab.Color = 3506255;
			}
			catch (Exception ex)
			{
				cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
				if (app != null)
				{
					System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
					app = null;
				}

				System.GC.Collect();

			}
			

		}
        #endregion

        #region "Pivot Row Field"
        /// <summary>
        /// Moves the named field of objPivotTable to the row area, using the nested
        /// XlPivotFieldOrientation value; an unknown field name throws and is logged.
        /// </summary>
        public void PivotTableRowField(string _fieldName)
        {
			if (!cCommonFunctions.LogAndCheck("PivotTableRowField", "taltadex.cExcelReport", "", "")) return;
			try
            {
                //Insert the First Table Field

                objPivotTable.PivotFields(_fieldName).Orientation = XlPivotFieldOrientation.xlRowField;
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                if (app != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                    app = null;
                }

                System.GC.Collect();
            }

        }
        #endregion

        #region "Pivot Row Field Sorting"
        /// <summary>
        /// Sorts the items of the named field by that same field, through AutoSortEx, in SortOrder.
        /// An empty name does nothing. The field and collection references are released explicitly
        /// after use; on failure they are released and nothing is logged.
        /// </summary>
        public void PivotTableRowFieldSorting(string _fieldName, Excel.XlSortOrder SortOrder)
        {
			if (!cCommonFunctions.LogAndCheck("PivotTableRowField", "taltadex.cExcelReport", "", "")) return;
			Excel.PivotFields objPivotTableFields = null;
            Excel.PivotField objPivotTableField = null;
            try
            {
                if (!string.IsNullOrEmpty(_fieldName))
                {
                    objPivotTableFields = objPivotTable.PivotFields(System.Type.Missing) as Excel.PivotFields;

                    if (objPivotTableFields != null)
                    {
                        objPivotTableField = objPivotTableFields.Item(_fieldName) as Excel.PivotField;
                        if (objPivotTableField != null)
                        {
                            // (int)SortOrder passes the ascending or descending value as the
                            // numeric order argument.
                            objPivotTableField.AutoSortEx((int)SortOrder, _fieldName, System.Type.Missing, System.Type.Missing);
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(objPivotTableField);
                        }

                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objPivotTableFields);
                    }
                                                               
                }
            }
            catch
            {
                if (objPivotTableFields != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objPivotTableFields);
                    objPivotTableFields = null;
                }

                if (objPivotTableField != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objPivotTableField);
                    objPivotTableField = null;
                }

                System.GC.Collect();
            }
        }
        #endregion

        #region "Pivot Row Header"
        /// <summary>
        /// Moves the named field to the column area; errors are logged and Excel released as in the
        /// other field methods.
        /// </summary>
        public void PivotTableColumnField(string _fieldName)
        {
			if (!cCommonFunctions.LogAndCheck("PivotTableColumnField", "taltadex.cExcelReport", "", "")) return;
			try
            {
                objPivotTable.PivotFields(_fieldName).Orientation = XlPivotFieldOrientation.xlColumnField;
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                if (app != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                    app = null;
                }

                System.GC.Collect();
            }

        }
        #endregion

        #region "Pivot Data Field"
        /// <summary>
        /// Adds the named field to the values area; the caption and function methods below address
        /// data fields by their position in DataFields.
        /// </summary>
        public void PivotTableDataField(string _fieldName)
        {
			if (!cCommonFunctions.LogAndCheck("PivotTableDataField", "taltadex.cExcelReport", "", "")) return;
			try
            {
                objPivotTable.PivotFields(_fieldName).Orientation = XlPivotFieldOrientation.xlDataField;
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                if (app != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                    app = null;
                }

                System.GC.Collect();
            }
        }
        #endregion

        #region "DataFieldCaption()"
        public void DataFieldCaption(string DataFieldCaption)
        {
			if (!cCommonFunctions.LogAndCheck("DataFieldCaption", "taltadex.cExcelReport", "", "")) return;
			try
			{
				// Renames the first data field; with no data field the index lookup throws and the
				// caption text goes into the error record.
				objPivotTable.get_DataFields(System.Type.Missing)(1).Caption = DataFieldCaption;
			}
			catch(Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false, DataFieldCaption);
                if (app != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                    app = null;
                }

                System.GC.Collect();
            }
		}
        #endregion

        #region "DataFieldCaptionSecond()"
        public void DataFieldCaptionSecond(string DataFieldCaption)
        {
			if (!cCommonFunctions.LogAndCheck("DataFieldCaptionSecond", "taltadex.cExcelReport", "", "")) return ;
			try
            {
                // Renames the second data field, so two data fields must exist.
                objPivotTable.get_DataFields(System.Type.Missing)(2).Caption = DataFieldCaption;
            }
			catch(Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                if (app != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                    app = null;
                }

                System.GC.Collect();
            }
		}
        #endregion

        #region "DeleteUnwantedSheets"
        /// <summary>
        /// Hides, rather than deletes, the sheet whose name is SheetNo, and ignores an unknown
        /// name. It also leaves worksheet pointing at that sheet, so later methods that use
        /// worksheet act on it.
        /// </summary>
        public void RemoveUnwantedSheet(string SheetNo)
        {
			if (!cCommonFunctions.LogAndCheck("RemoveUnwantedSheet", "taltadex.cExcelReport", "", "")) return;
			try
            {
                worksheet = workbook.Worksheets[SheetNo] as Excel.Worksheet;
                worksheet.Visible = Excel.XlSheetVisibility.xlSheetHidden;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Deletes the sheet at the numeric position held in SheetNo, so "3" deletes the third
        /// sheet; text that is not a number, or a position that does not exist, is silently
        /// ignored.
        /// </summary>
        public void DeleteUnwantedSheet(string SheetNo)
        {
			if (!cCommonFunctions.LogAndCheck("RemoveUnwantedSheet", "taltadex.cExcelReport", "", "")) return ;
			try
            {
                Excel.Worksheet UnwantedSheet = workbook.Worksheets.get_Item(Convert.ToInt16(SheetNo)) as Excel.Worksheet;
                UnwantedSheet.Delete();
            }
            catch
            {
            }
        }
        #endregion

        #region "DataFieldCountFunction()"
        public void DataFieldCountFunction()
        {
            // When the shared error state is Error, this and the methods below skip all work
            // without logging.
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {
                
            }
            else
            {
                try
                {
                    // Makes the first data field count its items.
                    objPivotTable.get_DataFields(System.Type.Missing)(1).Function = Excel.XlConsolidationFunction.xlCount;
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                    if (app != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                        app = null;
                    }

                    System.GC.Collect();
                }
            }  
        }
        #endregion

        #region "DataFieldAverageFunction()"
        public void DataFieldAverageFunction()
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {
                
            }
            else
            {
                try
                {
                    objPivotTable.get_DataFields(System.Type.Missing)(1).Function = Excel.XlConsolidationFunction.xlAverage;
                    // Averages the first data field and shows two decimals with "0", the value
                    // from GetDecimalFormat, and "00"; with "." that gives "0.00".
                    String customFormat = "0" + cCommonFunctions.GetDecimalFormat() + "00";
                    objPivotTable.get_DataFields(System.Type.Missing)(1).NumberFormat = customFormat;
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                    if (app != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                        app = null;
                    }

                    System.GC.Collect();
                }
            }  
        }
        #endregion

        #region "DataFieldSumFunction()"
        public void DataFieldSumFunction(int DataFieldNumber)
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {
                
            }
            else
            {
                try
                {
                    // Sums the data field at DataFieldNumber, counted from 1; the two wrappers
                    // below pass 1 and 2.
                    objPivotTable.get_DataFields(System.Type.Missing)(DataFieldNumber).Function = Excel.XlConsolidationFunction.xlSum;
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                    if (app != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                        app = null;
                    }

                    System.GC.Collect();
                }
            }  
        }
        public void DataFieldSumFunctionForFirst()
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {
                
            }
            else
            {
                try
                {
                    // Same as DataFieldSumFunction(1); that call handles its own errors.
                    DataFieldSumFunction(1);
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                    if (app != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                        app = null;
                    }

                    System.GC.Collect();
                }
            }  
        }
        public void DataFieldSumFunctionForSecond()
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {
                
            }
            else
            {
                try
                {
                    // Same as DataFieldSumFunction(2), so a second data field must exist.
                    DataFieldSumFunction(2);
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                    if (app != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                        app = null;
                    }

                    System.GC.Collect();
                }
            }  
        }
        #endregion

        #region "Hide Fields"

        public void PivotTableHiddenField(string _fieldName)
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {

            }
            else
            {
                try
                {
                    // Removes the named field from every pivot area by setting it hidden.
                    objPivotTable.PivotFields(_fieldName).Orientation = XlPivotFieldOrientation.xlHidden;
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                    if (app != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                        app = null;
                    }

                    System.GC.Collect();
                }
            }
        }
        #endregion

        #region "Pivot Page Field()"
        public void PivotTablePageField(string _fieldName, object currentvalue)
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {

            }
            else
            {
                try
                {
                    // Moves the field to the page area. When currentvalue is non-null and not
                    // empty as a string, it is selected as the shown page item; an item the field
                    // does not contain throws and is logged.
                    objPivotTable.PivotFields(_fieldName).Orientation = XlPivotFieldOrientation.xlPageField;

                    if (currentvalue != null)
                    {
                        if (!string.IsNullOrEmpty(Convert.ToString(currentvalue)))
                        {
                            objPivotTable.PivotFields(_fieldName).CurrentPage = currentvalue;
                        }
                    }
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                    if (app != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                        app = null;
                    }

                    System.GC.Collect();
                }
            }
        }
        #endregion

        #region "ShowDetail()"
        public void ShowDetail(string _fieldName)
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {
                
            }
            else
            {
                try
                {
                    // Collapses every item of the named field so the detail of fields below it is
                    // hidden; errors such as an unknown field are silently ignored.
                    foreach (Excel.PivotItem PitR in objPivotTable.PivotFields(_fieldName).PivotItems)
                    {
                        PitR.ShowDetail = false;
                    }
                }
                catch
                {
                    
                }
            }
        }

        #endregion

        #region "NumberFormate()"
        public void NumberFormate(string FieldName, string Range)
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {
                
            }
            else
            {
                try
                {
                    // Replaces the objPivotTable set by getPivotTable, so later field calls act on
                    // the first pivot table of the current worksheet.
                    objPivotTable = worksheet.PivotTables(1) as Excel.PivotTable;
                    Excel.PivotField objPivotField = objPivotTable.PivotFields(1) as Excel.PivotField;

                    string customFormat = "0"+getNumberFormate()+"00";

                    try
                    {
                        objRange = worksheet.get_Range(Range);
                        // Start and End true let Excel choose the limits. The seven periods are
                        // seconds, minutes, hours, days, months, quarters and years, and the last
                        // four are turned on, so dates roll up by day, month, quarter and year. A
                        // failing group is ignored.
                        objRange.Group(true, true, System.Type.Missing, new bool[] { false, false, false, true, true, true, true });
                    }
                    catch
                    {

                    }

                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                    if (app != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                        app = null;
                    }

                    System.GC.Collect();
                }
            }
        }
        #endregion

        #region "DateFormate()"
        /// <summary>
        /// Applies the culture's date pattern to _CellRange on the current worksheet: date and time
        /// when ShowFullDate is true, date only otherwise. createExcelReport calls it for each
        /// cExcelDate entry.
        /// </summary>
        public void DateFormate(string _CellRange, bool ShowFullDate)
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {

            }
            else
            {
                try
                {
                    if (ShowFullDate)
                    {
                        worksheet.get_Range(_CellRange, System.Type.Missing).NumberFormat = getFullDateFormate();
                    }
                    else
                    {
                        worksheet.get_Range(_CellRange, System.Type.Missing).NumberFormat = getShortDateFormate();
                    }
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                    if (app != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                        app = null;
                    }

                    System.GC.Collect();
                }
            }
        }

        /// <summary>
        /// Resets each listed range to General format; a null list does nothing, and a failure such
        /// as a bad range stops the loop silently.
        /// </summary>
        public void SettoGeneralFormat(System.Collections.Generic.List<string> lstCellRange)
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {

            }
            else
            {
                try
                {
                    if (lstCellRange != null)
                    {
                        foreach (string _CellRange in lstCellRange)
                        {
                            worksheet.get_Range(_CellRange, System.Type.Missing).NumberFormat = "General";
                        }
                    }
                }
                catch
                {
                }
            }
        }
        #endregion

        #region "CellRange()"
        public void CellRange(int _RowIndex, int _ColumnIndex, string _fieldName)
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {
                
            }
            else
            {
                try
                {
                    // Writes _fieldName into the cell at the 1-based row and column of the current
                    // worksheet, so (2, 1) is A2.
                    worksheet.Cells[_RowIndex, _ColumnIndex] = _fieldName;
                }
                catch (Exception ex)
                {
                    cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                    if (app != null)
                    {
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                        app = null;
                    }

                    System.GC.Collect();
                }
            }
        }
        #endregion

        #region " DateFormate()"

        /// <summary>
        /// Builds the short date pattern, two spaces and the short time pattern with its AM/PM
        /// marker "tt" removed. For en-US, "M/d/yyyy" and "h:mm tt" give "M/d/yyyy  h:mm ". ":tt"
        /// does not occur there, so only "tt" is stripped and the space before it stays.
        /// Application here is the Windows Forms class, so the patterns follow the current thread
        /// culture.
        /// </summary>
        private string getFullDateFormate()
        {
            string dateformate = "";
            // m/d/yyyy HH:mm
            dateformate = Application.CurrentCulture.DateTimeFormat.ShortDatePattern
                        + "  " + Application.CurrentCulture.DateTimeFormat.ShortTimePattern.Replace(Application.CurrentCulture.DateTimeFormat.TimeSeparator + "tt", "").Replace("tt", "");

            return dateformate;
        }

        private string getShortDateFormate()
        {
            string dateformate = "";
            // The culture's short date pattern alone, "M/d/yyyy" for en-US.
            dateformate = Application.CurrentCulture.DateTimeFormat.ShortDatePattern;

            return dateformate;
        }


        private string getNumberFormate()
        {
            string ChildNoFormat = "";
            // The culture's decimal separator, "." for en-US or "," for de-DE.
            ChildNoFormat = Application.CurrentCulture.NumberFormat.NumberDecimalSeparator;

            return ChildNoFormat;
        }
        #endregion

        #region "Destructor"
        ~cExcelReport()
        {
            // The finalizer passes the default false, so collection releases COM references but
            // never calls Quit.
            KillExcelObject();
        }
        /// <summary>
        /// Releases every held COM reference and nulls its field; with CloseExcelFile true it first
        /// calls Quit. Each object gets ReleaseComObject and then FinalReleaseComObject, which
        /// drops whatever count remains. app is released before the chart, range, pivot, worksheet
        /// and workbook references, and a failure partway releases only app.
        /// </summary>
        public void KillExcelObject(bool CloseExcelFile = false)
        {

			if (!cCommonFunctions.LogAndCheck("KillExcelObject", "taltadex.cExcelReport", "", "")) return;
			try
            {

                if (CloseExcelFile)
                {
                    if (app != null)
                    {
                        app.Quit();
                    }

                }
                if (app != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(app);
                    System.GC.WaitForPendingFinalizers();
                    app = null;
                }

                if (objChart != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objChart);
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(objChart);
                    objChart = null;
                }

                if (objRange != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objRange);
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(objRange);
                    objRange = null;
                }

                if (objPivotTable != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objPivotTable);
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(objPivotTable);
                    objPivotTable = null;
                }

                if (objPivotCache != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objPivotCache);
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(objPivotCache);
                    objPivotCache = null;
                }

                if (worksheet != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(worksheet);
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(worksheet);
                    worksheet = null;
                }

                if (workbook != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(workbook);
                    System.Runtime.InteropServices.Marshal.FinalReleaseComObject(workbook);
                    workbook = null;
                }

                System.GC.Collect();
            }
            catch
            {
                if (app != null)
                {
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(app);
                    app = null;
                }

                System.GC.Collect();
            }


        }


        /// <summary>
        /// Collapses every item of the second, third and fourth row fields. There is no error-state
        /// guard or catch, so with fewer than four row fields the lookup throws straight to the
        /// caller.
        /// </summary>
        public void HideRowData()
        {
            foreach (Excel.PivotItem PitR in objPivotTable.get_RowFields(System.Type.Missing)(2).PivotItems)
            {
                PitR.ShowDetail = false;
            }
            foreach (Excel.PivotItem PitR in objPivotTable.get_RowFields(System.Type.Missing)(3).PivotItems)
            {
                PitR.ShowDetail = false;
            }
            foreach (Excel.PivotItem PitR in objPivotTable.get_RowFields(System.Type.Missing)(4).PivotItems)
            {
                PitR.ShowDetail = false;
            }


        }

        public void AutoExpandColumn(string ColumnName)
        {
			if (!cCommonFunctions.LogAndCheck("KillExcelObject", "taltadex.cExcelReport", "", "")) return;
			try
            {
                // Autofits the whole column named by ColumnName, such as "C", on the current
                // worksheet; errors are logged but Excel is kept.
                worksheet.Columns[ColumnName, System.Type.Missing].EntireColumn.AutoFit();
            }
            catch(Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        #endregion

        #region Enumerations
        /// <summary>
        /// Local copy of the pivot field orientations whose numbers match Excel's own
        /// XlPivotFieldOrientation, so the Orientation setters above receive the values Excel
        /// expects.
        /// </summary>
        public enum XlPivotFieldOrientation : int {
            
            xlHidden = 0,
            
            xlRowField = 1,
            
            xlColumnField = 2,
            
            xlPageField = 3,
            
            xlDataField = 4,
        }
        #endregion
    }
}
