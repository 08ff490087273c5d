/*
 * Builds an Excel report workbook through COM interop: a home sheet of links to each report, a
 * sheet named D1 that holds the result of an OLE DB query as a table, and pivot tables and charts
 * built on that table. A run creates the object and calls CreateWorkBook, which starts Excel and
 * either builds a new three-sheet workbook or opens the saved one. It then calls createExcelReport
 * to load the data, getPivotTable followed by the pivot field methods, PivotChart, and
 * SavePivotTable or RefreshPivotTables, and ends with ReportVisibility or KillExcelObject. Every
 * method works through the shared app, workbook, worksheet and objPivotTable fields, so each call
 * acts on whatever sheet or pivot table the previous call left there. Failures go to
 * cErrorHandling, and most handlers also release the app reference and set it to null.
 */
using taltadex.Properties;
using Microsoft.Office.Interop.Excel;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using Shape = Microsoft.Office.Interop.Excel.Shape;
using Range = Microsoft.Office.Interop.Excel.Range;
using Office = Microsoft.Office.Interop.Excel;
using System.Windows.Forms;

namespace taltadex
{
    /// <summary>
    /// One instance drives one Excel application and one workbook, and its public methods only
    /// share state through the fields below, so a report must be built by calling them in sequence
    /// on the same instance.
    /// </summary>
    public class cExcelReportWithNewDesign
    {
        #region Variable and Constant
        /// <summary>
        /// Name given to sheet 1 on the first HomeSheet call; SavePivotTable and RefreshPivotTables
        /// look the sheet up by this name to select it before saving.
        /// </summary>
        private string Home;
        /// <summary>
        /// Joined to ProductFolderPath with a backslash; whether that file exists decides in
        /// CreateWorkBook between building a new workbook and opening the saved one.
        /// </summary>
        private string ExcelReportName;
        /// <summary>
        /// Heading text written into the merged E2 cell of the home sheet on the first HomeSheet
        /// call.
        /// </summary>
        private string HomePageHeading;
        /// <summary>
        /// Folder of the saved workbook; createExcelReport also passes it, with a trailing
        /// backslash, as the query table's SourceDataFile.
        /// </summary>
        private string ProductFolderPath;
        /// <summary>
        /// Chooses between the list-object path and the plain query-table and chart-sheet paths;
        /// the &gt;= and &gt; comparisons treat the enum values as ordered, with later versions
        /// comparing greater.
        /// </summary>
        private cCommonFunctions.OutlookVersion ObjOutlookVersion;
        /// <summary>
        /// Only its ConnectionType is read, in createExcelReport, to decide whether CommandText
        /// gets set.
        /// </summary>
        private cConnectionInfo objConnInfo;
        /// <summary>
        /// Bitmap for the home sheet header picture; HomeSheet saves it to a temp PNG file because
        /// AddPicture takes a file path.
        /// </summary>
        private Bitmap HeaderImagePath;
        /// <summary>
        /// Becomes true once the home sheet layout and header picture exist, so later HomeSheet
        /// calls only add a link row.
        /// </summary>
        private bool HeaderImageCreated = false;
        /// <summary>
        /// Excel instance used by every method; many catch blocks release it and set it to null,
        /// and CreateWorkBook creates a new one only when it is null.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Application app;
        /// <summary>
        /// Set by CheckSheetCount for a new report or by the open branch of CreateWorkBook; every
        /// later method reads sheets, pivot caches and charts from it.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Workbook workbook;
        /// <summary>
        /// Current sheet. Most methods reassign it, so cell writes, formats and pivot lookups act
        /// on whatever sheet the previous call left here.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Worksheet worksheet;
        /// <summary>
        /// Reused for the heading cell, the pivot destination, the chart source and grouping;
        /// KillExcelObject releases whichever range it last held.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Range objRange;
        /// <summary>
        /// Pivot cache from the latest getPivotTable call, kept so KillExcelObject can release it.
        /// </summary>
        private Microsoft.Office.Interop.Excel.PivotCache objPivotCache;
        /// <summary>
        /// Pivot table from the latest getPivotTable call, or the first pivot of the current sheet
        /// after NumberFormate; all field, caption and function methods act on it, so getPivotTable
        /// must run before them.
        /// </summary>
        private Microsoft.Office.Interop.Excel.PivotTable objPivotTable;
        /// <summary>
        /// Chart shape from the last PivotChart call on the embedded-chart path; the chart-sheet
        /// path keeps its chart in a local variable instead.
        /// </summary>
        private Microsoft.Office.Interop.Excel.Shape objChart;
        #endregion

        #region Destructor
        /// <summary>
        /// Runs when the garbage collector finalizes the object and calls KillExcelObject with its
        /// default argument, so it releases COM references but never quits Excel.
        /// </summary>
        ~cExcelReportWithNewDesign()
        {
            KillExcelObject();
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Only stores the settings; no Excel work happens until CreateWorkBook is called.
        /// </summary>
        public cExcelReportWithNewDesign(string _Home, string _HomePageHeading, string _ProductFolderPath, string _ExcelReportName, cConnectionInfo _objConnInfo, cCommonFunctions.OutlookVersion _ObjOutlookVersion, Bitmap _HeaderImagePath)
        {
            Home = _Home;
            ExcelReportName = _ExcelReportName;
            HomePageHeading = _HomePageHeading;
            ProductFolderPath = _ProductFolderPath;

            objConnInfo = _objConnInfo;
            ObjOutlookVersion = _ObjOutlookVersion;
            HeaderImagePath = _HeaderImagePath;
        }
        #endregion
        #region Function Name:HomeSheet
        /// <summary>
        /// Adds one report link to the home sheet: a menu icon in column D and a hyperlink at
        /// ReportPosition that points to SubAddress. The first call on an instance also lays out
        /// the whole sheet.
        /// </summary>
        public void HomeSheet(string ReportPosition, string SubAddress, string ReportName)
        {
            // Returns without doing anything when cCommonFunctions.LogAndCheck returns false; most
            // public methods open with this same gate or with the ErrorStateProperty check.
            if (cCommonFunctions.LogAndCheck("HomeSheet", "taltadex.cExcelReport", "", "") == false)
                return;

            try
            {
                // The layout runs once per instance: column colours and widths, header picture,
                // sheet name, tab colour and the merged heading row.
                if (!HeaderImageCreated)
                {
                    //set the colors for the cell
                    worksheet.Cells[1, 1].ColumnWidth = 5;
                    System.Drawing.Color BlueColor = System.Drawing.ColorTranslator.FromHtml("#033B64");
                    worksheet.Range["A:A"].Interior.Color = BlueColor;

                    BlueColor = System.Drawing.ColorTranslator.FromHtml("#AFABAB");
                    worksheet.Range["B:B"].Interior.Color = BlueColor;

                    worksheet.Range["C:C"].ColumnWidth = 3;

                    BlueColor = System.Drawing.ColorTranslator.FromHtml("#EAEAEA");
                    worksheet.Range["C:Z"].Interior.Color = BlueColor;

                    worksheet.Range["D:D"].ColumnWidth = 2;
                    worksheet.Range["E:E"].ColumnWidth = 2;

                    // The header goes through a fixed file name in the temp folder. An existing
                    // file is deleted first, and the bitmap is saved in both branches, so the file
                    // always holds the current HeaderImagePath.
                    string tempFile = System.IO.Path.GetTempPath() + "projectheader.png";
                    if (System.IO.File.Exists(tempFile))
                    {
                        System.IO.File.Delete(tempFile);
                        HeaderImagePath.Save(tempFile, System.Drawing.Imaging.ImageFormat.Png);
                    }
                    else
                    {
                        HeaderImagePath.Save(tempFile, System.Drawing.Imaging.ImageFormat.Png);
                    }
                    // Placed at 30,20 points with a 40 by 40 size. Both LinkToFile and
                    // SaveWithDocument are true, so the workbook keeps its own copy as well as the
                    // link to the temp file.
                    worksheet.Shapes.AddPicture(tempFile, Microsoft.Office.Core.MsoTriState.msoCTrue, Microsoft.Office.Core.MsoTriState.msoCTrue, 30, 20, 40, 40);
                    HeaderImageCreated = true;

                    // Renaming sheet 1 is what lets SavePivotTable and RefreshPivotTables find it
                    // later by the Home name.
                    worksheet.Name = Home;

                    worksheet.Tab.Color = System.Drawing.ColorTranslator.FromHtml("#217145");
                    // Makes column F 40 wide. Column F holds the link texts, and CreateWorkBook
                    // autofits it after all links are added.
                    worksheet.Cells[6, 6].ColumnWidth = 40;
                    worksheet.Rows["2:2"].RowHeight = 48;

                    // E2 to Z2 merge into one heading cell, and the text is written to E2, the
                    // top-left cell of the merged area.
                    worksheet.Range["E2:Z2"].MergeCells = true;
                    worksheet.Range["E2:F2"].VerticalAlignment = Office.XlVAlign.xlVAlignCenter;

                    System.Drawing.Color dataColor = System.Drawing.ColorTranslator.FromHtml("#033B64");
                    worksheet.Range["A2:Z2"].Interior.Color = dataColor;

                    objRange = worksheet.get_Range("E2", Type.Missing);

                    objRange.FormulaR1C1 = HomePageHeading;
                    objRange.Font.Bold = true;
                    objRange.Font.Color = System.Drawing.Color.White;
                    objRange.Font.Size = 28;
                }
                // Everything after the first character of ReportPosition is taken as the row, so
                // the address needs a one-letter column: "F12" gives "12", and the icon then goes
                // into D12.
                string Position = "";
                Position = ReportPosition.Substring(1);

                // Left and top are read before the row height changes below; a row's own top does
                // not move when its height changes.
                Office.Range objRangeNew = worksheet.Range[("D" + Position), ("D" + Position)];
                float CellRangeLeft = (float)objRangeNew.Left;
                float CellRangeTop = (float)objRangeNew.Top;

                // The icon resource is rewritten to the same temp file on every call. LinkToFile
                // is false here, so only the copy embedded in the workbook is used.
                System.Drawing.Image GetImgaeDatanew = Resources.icon;
                string iconFile = System.IO.Path.GetTempPath() + "menuicon.png";
                GetImgaeDatanew.Save(iconFile, System.Drawing.Imaging.ImageFormat.Png);

                // The icon is 10 by 10 points, 8 points below the cell's top, so with the 20-point
                // row height set next it ends at 18 points and stays inside the row.
                worksheet.Shapes.AddPicture(iconFile, Microsoft.Office.Core.MsoTriState.msoFalse, Microsoft.Office.Core.MsoTriState.msoCTrue, CellRangeLeft, CellRangeTop + 8, 10, 10);

                objRangeNew.RowHeight = 20;

                // With an empty Address and the target in SubAddress, the link jumps to a location
                // inside the workbook; ReportName becomes the visible cell text.
                worksheet.Hyperlinks.Add(worksheet.Range[ReportPosition, Type.Missing], "", SubAddress, Type.Missing, ReportName);

                worksheet.Range[ReportPosition, Type.Missing].Style.Font.Color = System.Drawing.ColorTranslator.FromHtml("#033B64");
            }
            catch (Exception EX)
            {
                // The error is logged and Excel released, and the caller gets no signal, so the
                // CreateWorkBook loop moves on to the next link.
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), EX, false);
                if (app != null)
                {
                    Marshal.ReleaseComObject(app);
                    app = null;
                }
                GC.Collect();
            }
        }
        #endregion Function Name:HomeSheet
        #region Function Name:ArrayQuery
        /// <summary>
        /// Splits a query into 100-character pieces for QueryTable.CommandText. A 250-character
        /// query gives 250 / 100 = 2 with 50 left over, so three pieces of 100, 100 and 50. The
        /// array is one slot longer than the piece count and its last element stays null. An empty
        /// query gives a one-element array holding null.
        /// </summary>
        private string[] ArrayQuery(string SelectQuery)
        {
            if (cCommonFunctions.LogAndCheck("ArrayQuery", "taltadex.cExcelReport", "", "") == false)
                return null;

            try
            {
                string getConnectionString = SelectQuery;
                int stringLenght = 0;
                string[] stringArray = null;
                int stringArraySize = 0;
                int QueryTxtLimit = 0;

                QueryTxtLimit = 100;

                stringLenght = getConnectionString.Length;
                stringArraySize = stringLenght / QueryTxtLimit;

                // Rounding up: any remainder adds a slot for a shorter final piece.
                if (stringLenght % QueryTxtLimit > 0)
                {
                    stringArraySize++;

                }
                stringArray = new string[stringArraySize + 1];

                for (int incr = 0; incr < stringArraySize; incr++)
                {
                    // A negative value means fewer than 100 characters remain, so the remainder
                    // length is used instead. When the length is an exact multiple of 100, the
                    // value never goes negative and every piece is 100 long.
                    int len = stringLenght - (QueryTxtLimit * (incr + 1));

                    if (len < 0)//last character
                    {
                        len = stringLenght - (QueryTxtLimit * incr);

                    }
                    else
                    {
                        len = QueryTxtLimit;
                    }

                    stringArray[incr] = getConnectionString.Substring(QueryTxtLimit * incr, len);
                }
                return stringArray;
            }
            catch (Exception ex)
            {
                // On failure Excel is released and null is returned, and createExcelReport then
                // wraps that null in CommandText.
                if (app != null)
                {
                    Marshal.ReleaseComObject(app);
                    app = null;
                }
                GC.Collect();
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;

            }
        }
        #endregion Function Name:ArrayQuery
        #region Function Name:CreateWorkBook
        /// <summary>
        /// Creates the workbook, sets the workbook field, and trims or pads the workbook to exactly
        /// three worksheets: the home sheet, the sheet CreateWorkBook names D1, and a third sheet
        /// that is the last one when getPivotTable first runs. It leaves worksheet on the last
        /// sheet it touched, and returns false after releasing Excel if anything throws.
        /// </summary>
        private bool CheckSheetCount()
        {
            if (cCommonFunctions.LogAndCheck("CheckSheetCount", "taltadex.cExcelReport", "", "") == false)
                return false;
            try
            {
                workbook = app.Workbooks.Add();

                int _sheetCount = workbook.Sheets.Count;

                // Index 4 is deleted every time because later sheets move down after each delete;
                // with 5 sheets the loop runs for i = 4 and 5 and leaves 3.
                for (int i = 4; i <= _sheetCount; i++)
                {
                    worksheet = workbook.Worksheets[4] as Microsoft.Office.Interop.Excel.Worksheet;
                    worksheet.Delete();
                }
                // A one-sheet workbook gets two sheets added after sheet 1 and a two-sheet
                // workbook gets one added after sheet 2, so both end with three.
                if (_sheetCount == 1)
                {
                    worksheet = workbook.Worksheets.Add(Type.Missing, workbook.Worksheets[1], 2, Office.XlSheetType.xlWorksheet) as Microsoft.Office.Interop.Excel.Worksheet;
                }
                if (_sheetCount == 2)
                {

                    worksheet = workbook.Worksheets.Add(Type.Missing, workbook.Worksheets[2], 1, Office.XlSheetType.xlWorksheet) as Microsoft.Office.Interop.Excel.Worksheet;

                }

                return true;
            }
            catch
            {
                if (app != null)
                {
                    Marshal.ReleaseComObject(app);
                    app = null;
                }
                GC.Collect();

                return false;
            }
        }
        /// <summary>
        /// Starts Excel if needed and prepares the workbook: a new one built from the three link
        /// arrays when no saved file exists, otherwise the saved file. The arrays are read by the
        /// same index, so _SubAddress and _ReportName need at least as many entries as
        /// _ReportPosition; a shorter one throws in the loop, and the outer catch returns false.
        /// </summary>
        public bool CreateWorkBook(string[] _ReportPosition, string[] _SubAddress, string[] _ReportName, string ErrorMessage)
        {
            try
            {
                #region Code for handling error when excel application has not been installed.
                try
                {
                    // An existing instance is reused, so calling again on the same object does not
                    // create a second Application.
                    if (app == null)
                    {
                        app = new Microsoft.Office.Interop.Excel.Application();
                    }
                }
                catch
                {
                    // Creating the Application throws when Excel cannot be started through COM;
                    // ErrorMessage is shown and false returned.
                    cCommonFunctions.ShowMessageBox(ErrorMessage, MessageBoxButtons.OK);
                    if (app != null)
                    {
                        Marshal.ReleaseComObject(app);
                        app = null;
                    }
                    GC.Collect();
                    return false;
                }
                #endregion

                #region Code For Create Excel Object
                object misValue = System.Reflection.Missing.Value;
                // The file's existence is the switch. SavePivotTable writes to this same path, so
                // once a report has been saved, later runs open that file instead of rebuilding
                // the home sheet.
                if (System.IO.File.Exists(ProductFolderPath + "\\" + ExcelReportName) == false)
                {
                    if (CheckSheetCount() == false)
                    {
                        // Setting up the new workbook failed; Excel has already been released
                        // inside CheckSheetCount.
                        cCommonFunctions.ShowMessageBox(ErrorMessage, MessageBoxButtons.OK);
                        return false;
                    }
                    // Sheet 1 becomes the home sheet that HomeSheet formats and fills, one call
                    // per report link.
                    worksheet = (workbook.Worksheets[1] as Microsoft.Office.Interop.Excel.Worksheet);

                    int ReportCount = _ReportPosition.Count();
                    for (int i = 0; i < ReportCount; i++)
                    {
                        HomeSheet(_ReportPosition[i], _SubAddress[i], _ReportName[i]);
                    }
                    // Autofitting after every link is in sizes column F to the longest report
                    // name, replacing the width of 40 set by HomeSheet.
                    worksheet.Columns["F:F"].EntireColumn.AutoFit();
                    // Sheet 2 becomes D1, the name the open branch looks up and that getPivotTable
                    // puts in its range reference on the oldest path. worksheet is left on it, so
                    // createExcelReport writes the data there.
                    worksheet = (workbook.Worksheets[2] as Microsoft.Office.Interop.Excel.Worksheet);
                    worksheet.Name = "D1";
                    worksheet.Tab.Color = Microsoft.Office.Interop.Excel.XlRgbColor.rgbWhite;
                }
                else
                {
                    try
                    {
                        // Opens the saved report with every optional argument left at its default.
                        workbook = app.Workbooks.Open(ProductFolderPath + "\\" + ExcelReportName, misValue, misValue, misValue, misValue, misValue, misValue, misValue, misValue, misValue, misValue, misValue, misValue, misValue, misValue);
                        // The saved file must contain a sheet named D1; if it does not, the lookup
                        // throws and the method returns false after showing the message.
                        worksheet = (Microsoft.Office.Interop.Excel.Worksheet)workbook.Sheets["D1"];
                    }
                    catch
                    {
                        cCommonFunctions.ShowMessageBox(ErrorMessage, MessageBoxButtons.OK);
                        if (app != null)
                        {
                            Marshal.ReleaseComObject(app);
                            app = null;
                        }
                        GC.Collect();
                        return false;
                    }
                }
                #endregion
                return true;
            }
            catch
            {
                // Any other failure, such as a short link array, returns false without a message
                // and without releasing Excel.
                return false;
            }
        }
        #endregion Function Name:CreateWorkBook
        #region Function Name:createExcelReport
        //For Pivot Table Report and Listobject Table Report
        public bool createExcelReport(string DataTableName, string StartRange, string strConn, string Query, List<cExcelDate> lstDateRange)
        {
            // Loads the result of Query into a table at StartRange on the current worksheet, which
            // is D1 after CreateWorkBook. It first removes an earlier table of the same name, then
            // applies date formats, and returns false on failure after quitting Excel.
            if (cCommonFunctions.LogAndCheck("createExcelReport", "taltadex.cExcelReport", "", "") == false)
                return false;
            try
            {
                // The connection string is rewritten by cCommonFunctions before use and gets the
                // "OLEDB;" prefix when the table is added.
                String sConnection = cCommonFunctions.convertAccessConnectionbyBitness(strConn);
                strConn = sConnection;
                Microsoft.Office.Interop.Excel.QueryTable qtblEmp;

                //[Applicable only for Excel 2003]-Bug#9716-Deletion not working after a report is re-generated 
                #region Code to delete Querytable 
                try
                {
                    // For the four listed versions, an existing list object named DataTableName is
                    // deleted so the regenerated table can take its place. The lookup throws when
                    // no such table exists, and the empty catch leaves listObject null.
                    if (ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2013 || ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2010 || ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2007 || ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2016)
                    {
                        Microsoft.Office.Interop.Excel.ListObject listObject = null;
                        try
                        {
                            listObject = (Microsoft.Office.Interop.Excel.ListObject)worksheet.ListObjects[DataTableName];
                        }
                        catch
                        {

                        }
                        if (listObject != null)
                        {
                            listObject.Delete();
                        }
                    }
                    else
                    {
                        // Other versions find the query table by name, go to its named range and
                        // delete the selected cells, shifting cells left.
                        worksheet.Select();
                        for (int iCount = 1; iCount <= worksheet.QueryTables.Count; iCount++)
                        {
                            string cellName = ((Microsoft.Office.Interop.Excel.QueryTable)worksheet.QueryTables.Item(iCount)).Name;
                            if (cellName == DataTableName)
                            {
                                app.Goto(cellName);
                                app.Selection.Delete(Office.XlDeleteShiftDirection.xlShiftToLeft);

                            }
                        }
                    }
                }
                catch
                {
                    // A failure while clearing the old table stops the report: Excel is released
                    // and false is returned.
                    if (app != null)
                    {
                        Marshal.ReleaseComObject(app);
                        app = null;
                    }
                    GC.Collect();

                    return false;
                }
                #endregion

                // Every version comparing at or above Outlook2007 gets a list object with an
                // external source, and the QueryTable behind it is used. Earlier versions get a
                // plain query table with no ListObject.
                if (ObjOutlookVersion >= cCommonFunctions.OutlookVersion.Outlook2007)
                {
                    qtblEmp = (worksheet.ListObjects.Add(Microsoft.Office.Interop.Excel.XlListObjectSourceType.xlSrcExternal, new object[] { "OLEDB;" + strConn }, Type.Missing, Microsoft.Office.Interop.Excel.XlYesNoGuess.xlGuess, worksheet.Range[StartRange, Type.Missing])).QueryTable;
                }
                else
                {
                    qtblEmp = worksheet.QueryTables.Add(new object[] { "OLEDB;" + strConn }, worksheet.Range[StartRange, Type.Missing], Type.Missing);
                }

                #region Code For Execute SQL Query
                // Both connection branches set the same CommandText, an object array wrapping the
                // string array from ArrayQuery. Any other ConnectionType leaves CommandText unset.
                if (objConnInfo.ConnectionType == cConnectionInfo.DBConnectionType.AccessConnection || objConnInfo.ConnectionType == cConnectionInfo.DBConnectionType.SQLConnection)
                {
                    qtblEmp.CommandText = new object[] { ArrayQuery(Query) };
                }
                else if (objConnInfo.ConnectionType == cConnectionInfo.DBConnectionType.SPConnection)
                {
                    qtblEmp.CommandText = new object[] { ArrayQuery(Query) };
                }
                // The query is sent as SQL text. The data is saved with the file and not refreshed
                // on open, and cells are inserted or deleted as the row count changes.
                qtblEmp.CommandType = Microsoft.Office.Interop.Excel.XlCmdType.xlCmdSql;
                qtblEmp.RowNumbers = false;
                qtblEmp.FillAdjacentFormulas = false;
                qtblEmp.PreserveFormatting = true;
                qtblEmp.RefreshOnFileOpen = false;
                // BackgroundQuery applies to later refreshes. The Refresh(false) call below runs
                // in the foreground, so the rows are in place before the date formats are applied.
                qtblEmp.BackgroundQuery = true;
                qtblEmp.RefreshStyle = Microsoft.Office.Interop.Excel.XlCellInsertionMode.xlInsertDeleteCells;
                qtblEmp.SavePassword = false;
                qtblEmp.SaveData = true;
                qtblEmp.AdjustColumnWidth = true;
                qtblEmp.RefreshPeriod = 0;
                qtblEmp.PreserveColumnInfo = true;
                qtblEmp.SourceDataFile = ProductFolderPath + "\\";
                #endregion Code For Execute SQL Query

                #region Code For FormateXcelFormate Color
                // Table style depends on the version. The Outlook2010 and Outlook2007 branch reads
                // ListObject without a null check, which holds because both versions take the
                // list-object path above.
                if (ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2010 || ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2007)
                {
                    qtblEmp.ListObject.TableStyle = "TableStyleMedium1";
                }
                else if (qtblEmp.ListObject != null)
                {
                    qtblEmp.ListObject.TableStyle = "TableStyleMedium4";
                }
                // Gives row 1, columns A to Y (i runs from 1 to 25), a grey interior.
                for (int i = 1; i < 26; i++)//Added to over come Bug#8160-Dark Interior Color is not appearing in document.
                {
                    worksheet.Cells[1, i].Interior.Color = System.Drawing.ColorTranslator.FromHtml("#808080");
                }
                // The table is named DataTableName, the same name getPivotTable later passes as
                // the pivot cache source.
                if (ObjOutlookVersion >= cCommonFunctions.OutlookVersion.Outlook2007)
                {
                    qtblEmp.ListObject.DisplayName = DataTableName;
                }
                #endregion Code For FormateXcelFormate Color
                #region Code For Refresh
                // Runs the query now and returns only after the data has been loaded.
                qtblEmp.Refresh(false);
                #endregion Code For Refresh

                #region Code For Apply Format On Date Columns
                // Each cExcelDate names a column range and whether it shows date and time or the
                // date alone; a null list skips formatting.
                if (lstDateRange != null)
                {
                    foreach (cExcelDate objDate in lstDateRange)
                    {
                        DateFormate(objDate.ColumnRange, objDate.FullDateFormat);

                    }
                }
                #endregion
                return true;
            }
            catch (Exception ex)
            {
                // The failing Query goes to cErrorHandling with the exception. Excel is quit
                // without prompts and released, so this instance cannot carry on with the report.
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false, Query);
                if (app != null)
                {
                    try
                    {
                        app.DisplayAlerts = false;
                        app.Quit();
                    }
                    catch { }
                    Marshal.ReleaseComObject(app);
                    app = null;
                }
                GC.Collect();

                return false;

            }
        }
        #endregion Function Name:createExcelReport
        #region Function Name:ReportVisibility
        /// <summary>
        /// Ends a run. A failed report closes Excel without save prompts, and a successful one
        /// makes the Excel window visible. In both cases app is released and set to null, while
        /// workbook and worksheet keep their references until KillExcelObject.
        /// </summary>
        public void ReportVisibility(bool IsReportCreated)
        {
            if (cCommonFunctions.LogAndCheck("ReportVisibility", "taltadex.cExcelReport", "", "") == false)
                return;
            try
            {
                int _sheetCount = workbook.Sheets.Count;

                object objWorkSheet = workbook.Sheets[_sheetCount];


                if (IsReportCreated == false)
                {
                    app.Visible = false;
                    app.DisplayAlerts = false;
                    app.Quit();

                }
                else
                {
                    app.Visible = true;
                }
                if (app != null)
                {
                    Marshal.ReleaseComObject(app);
                    app = null;
                }
                GC.Collect();
            }
            catch (Exception EX)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), EX, false);
                if (app != null)
                {
                    Marshal.ReleaseComObject(app);
                    app = null;
                }
                GC.Collect();
            }
        }
        #endregion Function Name:ReportVisibility
        #region Function Name:SavePivotTable
        /// <summary>
        /// Saves to ProductFolderPath\ExcelReportName with the home sheet selected, so the saved
        /// file opens on the home sheet. That file is what CreateWorkBook opens on later runs.
        /// </summary>
        public void SavePivotTable()
        {
            if (cCommonFunctions.LogAndCheck("SavePivotTable", "taltadex.cExcelReport", "", "") == false)
                return;
            try
            {
                worksheet = workbook.Worksheets[Home];
                worksheet.Select();
                // xlNoChange keeps the workbook's access mode; the other SaveAs arguments stay at
                // their defaults.
                workbook.SaveAs(ProductFolderPath + "\\" + ExcelReportName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Microsoft.Office.Interop.Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
            }
            catch (Exception EX)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), EX, false);
                if (app != null)
                {
                    Marshal.ReleaseComObject(app);
                    app = null;
                }
                GC.Collect();
            }
        }
        #endregion Function Name:SavePivotTable
        #region Function Name:RefreshPivotTables
        /// <summary>
        /// Refreshes every pivot table on every worksheet, then selects the home sheet and saves in
        /// place. The foreach variable hides the worksheet field, so the field only changes through
        /// the Home lookup after the loop.
        /// </summary>
        public void RefreshPivotTables()
        {
            if (cCommonFunctions.LogAndCheck("RefreshPivotTables", "taltadex.cExcelReport", "", "") == false)
                return;
            try
            {
                foreach (Microsoft.Office.Interop.Excel.Worksheet worksheet in this.workbook.Worksheets)
                {
                    // Passing Missing returns the sheet's whole pivot table collection; an error
                    // on one sheet is swallowed and the loop goes on to the next sheet.
                    PivotTables ptTbls = (Office.PivotTables)worksheet.PivotTables(Type.Missing);
                    try
                    {
                        if (ptTbls != null)
                        {
                            foreach (PivotTable pvtTbl in ptTbls)
                            {
                                pvtTbl.RefreshTable();
                            }
                        }
                    }
                    catch { }

                }
                try
                {
                    // A missing home sheet is ignored and the save still runs.
                    worksheet = (Office.Worksheet)this.workbook.Sheets[Home];
                    worksheet.Select();
                }
                catch
                {
                }
                try
                {
                    // Save writes to the workbook's current file, which for an opened report is
                    // the file CreateWorkBook opened. A save failure is logged but does not
                    // release Excel.
                    this.workbook.Save();
                }
                catch (Exception EX)
                {
                    cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), EX, false);
                }
            }
            catch (Exception EX)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), EX, false);

                if (app != null)
                {
                    Marshal.ReleaseComObject(app);
                    app = null;
                }
                GC.Collect();
            }
        }
        #endregion Function Name:RefreshPivotTables
        #region Function Name:getPivotTable
        /// <summary>
        /// Turns the last worksheet into a pivot sheet named SheetName, with a pivot table of the
        /// same name at A5 built on datatablename. The cache and table go into objPivotCache and
        /// objPivotTable for the field methods. Whatever sheet is last is renamed, so a fresh sheet
        /// must be last before each call.
        /// </summary>
        public void getPivotTable(string datatablename, string _ReportName, string SheetName)
        {
            if (cCommonFunctions.LogAndCheck("getPivotTable", "taltadex.cExcelReport", "", "") == false)
                return;
            try
            {
                worksheet = (Microsoft.Office.Interop.Excel.Worksheet)workbook.Worksheets[workbook.Worksheets.Count];
                worksheet.Name = SheetName;
                worksheet.Select();
                objRange = worksheet.get_Range("A5");

                // Versions above Outlook2007 create a version 14 cache and Outlook2007 a version
                // 12 cache, both sourced by the table name that createExcelReport gave the list
                // object. The pivot table is named SheetName, which is what
                // worksheet.PivotTables(SheetName) looks up.
                if (ObjOutlookVersion > cCommonFunctions.OutlookVersion.Outlook2007)
                {
                    objPivotCache = workbook.PivotCaches().Create(Office.XlPivotTableSourceType.xlDatabase, datatablename, Office.XlPivotTableVersionList.xlPivotTableVersion14);
                    objPivotTable = objPivotCache.CreatePivotTable(objRange, SheetName, 3, Type.Missing);
                    worksheet.PivotTables(SheetName).DisplayFieldCaptions = false;
                }
                else if (ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2007)
                {
                    objPivotCache = workbook.PivotCaches().Create(Office.XlPivotTableSourceType.xlDatabase, datatablename, Office.XlPivotTableVersionList.xlPivotTableVersion12);
                    objPivotTable = objPivotCache.CreatePivotTable(objRange, SheetName, 3, Type.Missing);
                    worksheet.PivotTables(SheetName).DisplayFieldCaptions = false;
                }
                else
                {
                    // Earlier versions build the cache from a range reference on the D1 sheet,
                    // "D1!" followed by datatablename, and create a 2000-format pivot table.
                    objPivotCache = (Office.PivotCache)workbook.PivotCaches().Add(Office.XlPivotTableSourceType.xlDatabase, "D1!" + datatablename);
                    objPivotTable = objPivotCache.CreatePivotTable(objRange, SheetName, true, Office.XlPivotTableVersionList.xlPivotTableVersion2000);
                }

                // Settings for every version: captions shown, drop zones in the grid, tabular row
                // layout and a built-in pivot style looked up by table name.
                objPivotTable.InGridDropZones = true;
                objPivotTable.DisplayFieldCaptions = true;
                objPivotTable.RowAxisLayout(Office.XlLayoutRowType.xlTabularRow);
                worksheet.PivotTables(SheetName).TableStyle2 = "PivotStyleMedium8";

                // Fetches the same sheet again by its new name before styling its tab and cells.
                worksheet = (Microsoft.Office.Interop.Excel.Worksheet)workbook.Worksheets[SheetName];

                worksheet.Tab.Color = System.Drawing.ColorTranslator.FromHtml("#033B64");

                // The report title goes in A2, above the pivot table that starts at A5. B4 is
                // centred and G2 gets a bold coloured font, but neither gets text here; CellRange
                // can fill them later.
                worksheet.Cells[2, 1] = _ReportName;
                worksheet.Cells[2, 1].Font.Bold = true;
                worksheet.Cells[2, 1].Font.Size = 14;
                worksheet.Cells[4, 2].HorizontalAlignment = Office.Constants.xlCenter;
                worksheet.Cells[4, 2].VerticalAlignment = Office.Constants.xlCenter;

                worksheet.Cells[2, 7].Font.Bold = true;
                worksheet.Cells[2, 7].Font.Size = 12;
                worksheet.Cells[2, 7].Font.Color = System.Drawing.ColorTranslator.FromHtml("#033B64");
            }
            catch (Exception EX)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), EX, false, _ReportName);
                if (app != null)
                {
                    Marshal.ReleaseComObject(app);
                    app = null;
                }
                GC.Collect();
            }
        }
        #endregion Function Name:getPivotTable
        #region Function Name:PivotChart
        /// <summary>
        /// Adds a worksheet after SheetName and charts the pivot table that starts at A5 on that
        /// sheet, then calls Chart.Location with ChartName. worksheet is left on the added sheet,
        /// whose tab is coloured at the end.
        /// </summary>
        public void PivotChart(string SheetName, string ChartName)
        {
            if (cCommonFunctions.LogAndCheck("PivotChart", "taltadex.cExcelReport", "", "") == false)
                return;
            try
            {
                // The new sheet goes directly after the sheet named SheetName, so its Previous
                // sheet is the pivot sheet created by getPivotTable.
                worksheet = workbook.Worksheets.Add(Type.Missing, workbook.Worksheets.get__Default(SheetName), 1, Office.XlSheetType.xlWorksheet);
                worksheet.Select();

                // The source cell is A5 on the pivot sheet, the same destination cell
                // getPivotTable used for the pivot table.
                objRange = worksheet.Previous.Range["A5"];

                if (ObjOutlookVersion >= cCommonFunctions.OutlookVersion.Outlook2007)
                {
                    // Embedded-chart path for versions at or above Outlook2007; the shape is kept
                    // in objChart so KillExcelObject can release it.
                    objChart = (Microsoft.Office.Interop.Excel.Shape)worksheet.Shapes.AddChart();
                    objChart.Chart.SetSourceData(objRange, Office.XlRowCol.xlColumns);

                    // Shows a data table with an outlined border under the chart.
                    objChart.Chart.HasDataTable = true;
                    objChart.Chart.DataTable.HasBorderOutline = true;
                    // One or two series get fixed colours; with three or more series, every series
                    // keeps the style's own colours.
                    if (objChart.Chart.SeriesCollection().Count == 1)
                    {
                        objChart.Chart.SeriesCollection(1).Interior.Color = System.Drawing.ColorTranslator.FromHtml("#264874");
                    }
                    else if (objChart.Chart.SeriesCollection().Count == 2)
                    {
                        objChart.Chart.SeriesCollection(1).Interior.Color = System.Drawing.ColorTranslator.FromHtml("#264874");
                        objChart.Chart.SeriesCollection(2).Interior.Color = System.Drawing.ColorTranslator.FromHtml("#808080");
                    }

                    // Bug#3593 starts

                    objChart.Chart.ChartArea.Format.Fill.ForeColor.RGB = 15395562;
                    // The chart area gets a fixed fill and a heavy border in the series colour.
                    objChart.Chart.ChartArea.Border.Weight = 4;
                    objChart.Chart.ChartArea.Border.Color = System.Drawing.ColorTranslator.FromHtml("#264874");

                    // Bug#3593 ends


                    if (ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2013 || ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2016)
                    {
                        // A built-in chart style is chosen by version; versions not named in
                        // either branch keep the default style.
                        objChart.Chart.ChartStyle = 205;
                    }
                    else if (ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2010 || ObjOutlookVersion == cCommonFunctions.OutlookVersion.Outlook2007)
                    {
                        objChart.Chart.ChartStyle = 33;
                    }

                    objChart.Chart.ChartArea.Select();
                    try
                    {
                        // Deleting the title can throw when the chart has none. The fallback
                        // blanks its text instead, and if that also throws, the outer empty catch
                        // ignores it.
                        try
                        {
                            objChart.Chart.ChartTitle.Delete();
                        }
                        catch
                        {
                            objChart.Chart.ChartTitle.Text = "";
                        }
                    }
                    catch
                    {

                    }
                    objChart.Chart.Location(Office.XlChartLocation.xlLocationAutomatic, ChartName);
                }
                else
                {
                    // Earlier versions create a separate chart sheet from the Charts collection,
                    // with clustered columns, the same source range and the same title handling.
                    Office.Chart objxlChart = workbook.Charts.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    objxlChart.ChartType = Office.XlChartType.xlColumnClustered;
                    objxlChart.SetSourceData(objRange, Office.XlRowCol.xlColumns);
                    objxlChart.ChartArea.Select();
                    try
                    {
                        try
                        {
                            objxlChart.ChartTitle.Delete();
                        }
                        catch
                        {
                            objxlChart.ChartTitle.Text = "";
                        }
                    }
                    catch
                    {

                    }
                    objxlChart.Location(Office.XlChartLocation.xlLocationAutomatic, ChartName);
                }
                // The tab colour is set on the worksheet added at the start of this method,
                // whichever path ran.
                worksheet.Tab.Color = 3506255;
            }
            catch (Exception EX)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), EX, false);
                if (app != null)
                {
                    Marshal.ReleaseComObject(app);
                    app = null;
                }
                GC.Collect();
            }
        }
        #endregion Function Name:PivotChart
        #region Function Name:PivotTableRowField
        /// <summary>
        /// Moves a field of objPivotTable to the row area. Fields are added to an area in call
        /// order, so the call order sets the row nesting.
        /// </summary>
        public void PivotTableRowField(string _fieldName)
        {
            if (cCommonFunctions.LogAndCheck("PivotTableRowField", "taltadex.cExcelReport", "", "") == false)
                return;
            try
            {
                // XlPivotFieldOrientation here is the nested enum declared at the end of this
                // class.
                objPivotTable.PivotFields(_fieldName).Orientation = XlPivotFieldOrientation.xlRowField;
            }
            catch (Exception EX)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), EX, false);
                if (app != null)
                {
                    Marshal.ReleaseComObject(app);
                    app = null;
                }
                GC.Collect();
            }
        }
        #endregion Function Name:PivotTableRowField

        #region Function Name:PivotTableRowFieldSorting
        /// <summary>
        /// Sorts a field's items by that same field through AutoSortEx, with the XlSortOrder value
        /// passed as an integer. A null or empty name does nothing. The field and the fields
        /// collection are released after use, and on failure whichever was obtained is released
        /// without logging.
        /// </summary>
        public void PivotTableRowFieldSorting(string _fieldName, XlSortOrder SortOrder)
        {
            if (cCommonFunctions.LogAndCheck("PivotTableRowField", "taltadex.cExcelReport", "", "") == false)
                return;
            PivotFields PivotTableFields = null;
            PivotField PivotTableField = null;
            try
            {
                if (string.IsNullOrEmpty(_fieldName) == false)
                {
                    PivotTableFields = (PivotFields)objPivotTable.PivotFields();
                    if (PivotTableFields != null)
                    {
                        PivotTableField = (PivotField)PivotTableFields.Item(_fieldName);
                        if (PivotTableField != null)
                        {
                            PivotTableField.AutoSortEx(System.Convert.ToInt32(SortOrder), _fieldName);
                            Marshal.ReleaseComObject(PivotTableField);
                        }
                        Marshal.ReleaseComObject(PivotTableFields);
                    }
                }
            }
            catch
            {
                if (PivotTableFields != null)
                {
                    Marshal.ReleaseComObject(PivotTableFields);
                    PivotTableFields = null;
                }
                if (PivotTableField != null)
                {
                    Marshal.ReleaseComObject(PivotTableField);
                    PivotTableField = null;
                }
                GC.Collect();
            }
        }
        #endregion Function Name:PivotTableRowFieldSorting

        #region Function Name:PivotTableColumnField
        /// <summary>
        /// Moves a field to the column area; any failure, such as an unknown field name, is ignored
        /// without logging or releasing Excel.
        /// </summary>
        public void PivotTableColumnField(string _fieldName)
        {
            if (cCommonFunctions.LogAndCheck("PivotTableColumnField", "taltadex.cExcelReport", "", "") == false)
                return;
            try
            {
                objPivotTable.PivotFields(_fieldName).Orientation = XlPivotFieldOrientation.xlColumnField;
            }
            catch { }
        }
        #endregion Function Name:PivotTableColumnField
        #region Function Name:PivotTableDataField
        /// <summary>
        /// Adds a field to the data area. Data fields are numbered in the order they are added, and
        /// that order is what the caption and Sum, Count and Average methods rely on when they pick
        /// index 1 or 2.
        /// </summary>
        public void PivotTableDataField(string _fieldName)
        {
            if (cCommonFunctions.LogAndCheck("PivotTableDataField", "taltadex.cExcelReport", "", "") == false)
                return;
            try
            {
                objPivotTable.PivotFields(_fieldName).Orientation = XlPivotFieldOrientation.xlDataField;
            }
            catch (Exception EX)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), EX, false);
                if (app != null)
                {
                    Marshal.ReleaseComObject(app);
                    app = null;
                }
                GC.Collect();
            }
        }
        #endregion Function Name:PivotTableDataField
        #region Function Name:DataFieldCaption
        /// <summary>
        /// Renames the first data field; failures, such as no data field yet, are ignored.
        /// </summary>
        public void DataFieldCaption(string DataFieldCaption)
        {
            if (cCommonFunctions.LogAndCheck("DataFieldCaption", "taltadex.cExcelReport", "", "") == false)
                return;
            try
            {
                objPivotTable.DataFields(1).Caption = DataFieldCaption;
            }
            catch
            {
            }

        }
        #endregion Function Name:DataFieldCaption
        #region Function Name:DataFieldCaptionSecond
        /// <summary>
        /// Renames the second data field; unlike the first-field version, a failure is logged and
        /// releases Excel.
        /// </summary>
        public void DataFieldCaptionSecond(string DataFieldCaption)
        {
            if (cCommonFunctions.LogAndCheck("DataFieldCaptionSecond", "taltadex.cExcelReport", "", "") == false)
                return;
            try
            {
                objPivotTable.DataFields(2).Caption = DataFieldCaption;
            }
            catch (Exception EX)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), EX, false);
                if (app != null)
                {
                    Marshal.ReleaseComObject(app);
                    app = null;
                }
                GC.Collect();
            }

        }
        #endregion Function Name:DataFieldCaptionSecond
        #region RemoveUnwantedSheet
        /// <summary>
        /// Hides the sheet at a 1-based index instead of deleting it; a bad index is ignored.
        /// </summary>
        public void RemoveUnwantedSheet(int SheetNo)
        {
            if (cCommonFunctions.LogAndCheck("RemoveUnwantedSheet", "taltadex.cExcelReport", "", "") == false)
                return;
            try
            {
                worksheet = (Microsoft.Office.Interop.Excel.Worksheet)workbook.Worksheets[SheetNo];
                worksheet.Visible = Office.XlSheetVisibility.xlSheetHidden;
            }
            catch
            {

            }
        }
        /// <summary>
        /// Deletes the sheet whose 1-based index is passed as text. Convert.ToInt16 throws on text
        /// that is not a number or is outside the Int16 range, and that failure, like a bad index,
        /// is ignored. Later sheets move down one index after the delete.
        /// </summary>
        public void DeleteUnwantedSheet(string SheetNo)
        {
            if (cCommonFunctions.LogAndCheck("RemoveUnwantedSheet", "taltadex.cExcelReport", "", "") == false)
                return;
            try
            {
                Microsoft.Office.Interop.Excel.Worksheet WkshtToDel = (Office.Worksheet)workbook.Worksheets.get__Default(Convert.ToInt16(SheetNo));
                WkshtToDel.Delete();
            }
            catch
            {

            }
        }
        #endregion RemoveUnwantedSheet
        #region DataFieldFunctionCount
        /// <summary>
        /// Makes the first data field a count. The method does nothing while ErrorStateProperty
        /// reports Error.
        /// </summary>
        public void DataFieldCountFunction()
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {
                //do nothing
            }
            else
            {
                try
                {
                    objPivotTable.DataFields(1).Function = Office.XlConsolidationFunction.xlCount;
                }
                catch (Exception ex)
                {
                    cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                    if (app != null)
                    {
                        Marshal.ReleaseComObject(app);
                        app = null;
                    }
                    GC.Collect();
                }
            }
        }
        #endregion DataFieldFunctionCount
        #region DataFieldAverageFunction
        /// <summary>
        /// Makes the first data field an average with two decimals. The format is built from
        /// cCommonFunctions.GetDecimalFormat(): if that returns ".", the format is "0.00".
        /// </summary>
        public void DataFieldAverageFunction()
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {
                //do nothing
            }
            else
            {
                try
                {
                    objPivotTable.DataFields(1).Function = Office.XlConsolidationFunction.xlAverage;
                    string NumberFormate = "0" + cCommonFunctions.GetDecimalFormat() + "00";
                    objPivotTable.DataFields(1).NumberFormat = NumberFormate;
                }
                catch (Exception ex)
                {
                    cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                    if (app != null)
                    {
                        Marshal.ReleaseComObject(app);
                        app = null;
                    }
                    GC.Collect();
                }
            }
        }
        #endregion DataFieldAverageFunction

        #region DataFieldSumFunction 
        /// <summary>
        /// Makes the data field at the 1-based DataFieldNumber a sum; an index with no data field
        /// throws and is logged.
        /// </summary>
        public void DataFieldSumFunction(int DataFieldNumber)
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {
                //do nothing
            }
            else
            {
                try
                {
                    objPivotTable.DataFields(DataFieldNumber).Function = Office.XlConsolidationFunction.xlSum;
                }
                catch (Exception ex)
                {
                    cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                    if (app != null)
                    {
                        Marshal.ReleaseComObject(app);
                        app = null;
                    }
                    GC.Collect();
                }
            }
        }
        /// <summary>
        /// Sums the first data field; errors inside DataFieldSumFunction are logged and handled
        /// there.
        /// </summary>
        public void DataFieldSumFunctionForFirst()
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {
                //do nothing
            }
            else
            {
                try
                {
                    DataFieldSumFunction(1);
                }
                catch (Exception ex)
                {
                    cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                    if (app != null)
                    {
                        Marshal.ReleaseComObject(app);
                        app = null;
                    }
                    GC.Collect();
                }
            }
        }
        /// <summary>
        /// Sums the second data field, with the same handling as the first-field version.
        /// </summary>
        public void DataFieldSumFunctionForSecond()
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {
                //do nothing
            }
            else
            {
                try
                {
                    DataFieldSumFunction(2);
                }
                catch (Exception ex)
                {
                    cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                    if (app != null)
                    {
                        Marshal.ReleaseComObject(app);
                        app = null;
                    }
                    GC.Collect();
                }
            }
        } 
        #endregion

        #region PivotTableHiddenField
        /// <summary>
        /// Takes a field out of the pivot layout by giving it the hidden orientation.
        /// </summary>
        public void PivotTableHiddenField(string _fieldName)
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {
                //do nothing
            }
            else
            {
                try
                {
                    objPivotTable.PivotFields(_fieldName).Orientation = XlPivotFieldOrientation.xlHidden;
                }
                catch (Exception ex)
                {
                    cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                    if (app != null)
                    {
                        Marshal.ReleaseComObject(app);
                        app = null;
                    }
                    GC.Collect();
                }
            }
        }
        #endregion PivotTableHiddenField
        #region PivotTablePageField
        /// <summary>
        /// Moves a field to the filter area and, when currentvalue is a non-empty string, selects
        /// it as the current page. currentvalue is dynamic, so string.IsNullOrEmpty is bound at run
        /// time; a value that is not a string throws there, and the error is logged and Excel
        /// released.
        /// </summary>
        public void PivotTablePageField(string _fieldName, dynamic currentvalue)
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {
                //do nothing
            }
            else
            {
                try
                {
                    objPivotTable.PivotFields(_fieldName).Orientation = XlPivotFieldOrientation.xlPageField;
                    if (currentvalue != null)
                    {
                        if (string.IsNullOrEmpty(currentvalue) == false)
                        {
                            objPivotTable.PivotFields(_fieldName).CurrentPage = currentvalue;
                        }
                    }

                }
                catch (Exception ex)
                {
                    cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                    if (app != null)
                    {
                        Marshal.ReleaseComObject(app);
                        app = null;
                    }
                    GC.Collect();
                }
            }
        }
        #endregion PivotTablePageField
        #region ShowDetail
        /// <summary>
        /// Collapses every item of the named field so only its subtotals show; failures are
        /// ignored.
        /// </summary>
        public void ShowDetail(string _fieldName)
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {
                //do nothing
            }
            else
            {
                try
                {
                    dynamic pvtItems = objPivotTable.PivotFields(_fieldName).PivotItems;
                    foreach (PivotItem pvtItem in pvtItems)
                    {
                        pvtItem.ShowDetail = false;
                    }
                }
                catch
                {
                    //do nothing
                }
            }
        }
        #endregion ShowDetail
        #region NumberFormate
        /// <summary>
        /// Points objPivotTable at the first pivot table on the current worksheet, then groups the
        /// date field at Range. Range.Group's seven Periods flags are seconds, minutes, hours,
        /// days, months, quarters and years, so only days to years are on. Passing true for start
        /// and end lets Excel take the bounds from the data.
        /// </summary>
        public void NumberFormate(string FieldName, string Range)
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {
                //do nothing
            }
            else
            {
                try
                {
                    // Replaces the shared objPivotTable, so every later field method acts on this
                    // sheet's first pivot table.
                    objPivotTable = (Office.PivotTable)worksheet.PivotTables(1);
                    Office.PivotField pvtField = (Office.PivotField)objPivotTable.PivotFields(1);
                    string NumberFormate = "0" + getDateSeparator() + "00";
                    try
                    {
                        objRange = worksheet.Range[Range, Type.Missing];
                        objRange.Group(true, true, Type.Missing, new bool[] { false, false, false, true, true, true, true });
                    }
                    catch
                    {
                        //do nothing
                    }
                }
                catch
                {
                    //do nothing
                }
            }
        }
        #endregion NumberFormate

        #region DateFormate
        /// <summary>
        /// Sets a range on the current worksheet to a culture-based number format: date and time
        /// when ShowFullDate is true, otherwise the short date alone.
        /// </summary>
        public void DateFormate(string _CellRange, bool ShowFullDate)
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {
                //do nothing
            }
            else
            {
                try
                {
                    if (ShowFullDate)
                    {
                        worksheet.Range[_CellRange, Type.Missing].NumberFormat = getFullDateFormate();
                    }
                    else
                    {
                        worksheet.Range[_CellRange, Type.Missing].NumberFormat = getShortDateFormate();
                    }
                }
                catch (Exception ex)
                {
                    cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                    if (app != null)
                    {
                        Marshal.ReleaseComObject(app);
                        app = null;
                    }
                    GC.Collect();
                }
            }
        }
        #endregion DateFormate

        #region SettoGeneralFormat
        /// <summary>
        /// Sets each listed range on the current worksheet back to the General number format. A
        /// null list does nothing, and a bad range ends the loop without logging.
        /// </summary>
        public void SettoGeneralFormat(List<string> lstCellRange)
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {
                //do nothing
            }
            else
            {
                try
                {
                    if (lstCellRange != null)
                    {
                        foreach (string _CellRange in lstCellRange)
                        {
                            worksheet.Range[_CellRange, Type.Missing].NumberFormat = "General";
                        }
                    }
                }
                catch
                {
                    //do nothing
                }
            }
        }
        #endregion SettoGeneralFormat

        #region Function Name:CellRange
        /// <summary>
        /// Writes _fieldName into one cell of the current worksheet; the row and column indexes are
        /// 1-based.
        /// </summary>
        public void CellRange(int _RowIndex, int _ColumnIndex, string _fieldName)
        {
            if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.Error)
            {
                //do nothing
            }
            else
            {
                try
                {
                    worksheet.Cells[_RowIndex, _ColumnIndex] = _fieldName;
                }
                catch (Exception ex)
                {
                    cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                    if (app != null)
                    {
                        Marshal.ReleaseComObject(app);
                        app = null;
                    }
                    GC.Collect();
                }
            }
        }
        #endregion Function Name:CellRange

        #region getFullDate Function Format
        /// <summary>
        /// Joins the short date pattern, two spaces and the short time pattern with its AM/PM part
        /// removed. For "M/d/yyyy" and "h:mm tt", the first Replace finds no separator followed by
        /// "tt", the second drops "tt", and the result is "M/d/yyyy  h:mm " with a trailing space.
        /// </summary>
        private string getFullDateFormate()
        {
            string DateFormate = "";
            DateFormate =System.Windows.Forms.Application.CurrentCulture.DateTimeFormat.ShortDatePattern + "  " + System.Windows.Forms.Application.CurrentCulture.DateTimeFormat.ShortTimePattern.Replace( System.Windows.Forms.Application.CurrentCulture.DateTimeFormat.TimeSeparator + "tt", "").Replace("tt","");
            return DateFormate;
        }
        #endregion getFullDate Function Format
        #region getShortDate Function Format
        /// <summary>
        /// Short date pattern of the current culture, used unchanged as an Excel number format.
        /// </summary>
        private string getShortDateFormate()
        {
            string DateFormate = "";
            DateFormate = System.Windows.Forms.Application.CurrentCulture.DateTimeFormat.ShortDatePattern;
            return DateFormate;
        }
        #endregion getShortDate Function Format

        /// <summary>
        /// Date separator of the current culture; NumberFormate is its only caller.
        /// </summary>
        string getDateSeparator()
        {
            string DecimalFormate = "";
            DecimalFormate = System.Windows.Forms.Application.CurrentCulture.DateTimeFormat.DateSeparator;
            return DecimalFormate;
        }
        #region KillExcelObject
        /// <summary>
        /// Releases every COM reference held and sets each field to null. Excel quits first only
        /// when CloseExcelFile is true, so with the default the Excel process is left for the user
        /// or ended elsewhere. Each object gets ReleaseComObject followed by FinalReleaseComObject,
        /// which brings its wrapper count to zero.
        /// </summary>
        public void KillExcelObject(bool CloseExcelFile = false)
        {
            if (cCommonFunctions.LogAndCheck("KillExcelObject", "taltadex.cExcelReport", "", "") == false)
                return;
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
                    Marshal.ReleaseComObject(app);
                    Marshal.FinalReleaseComObject(app);
                    GC.WaitForPendingFinalizers();
                    app = null;
                }
                if (objChart != null)
                {
                    Marshal.ReleaseComObject(objChart);
                    Marshal.FinalReleaseComObject(objChart);
                    objChart = null;
                }
                if (objRange != null)
                {
                    Marshal.ReleaseComObject(objRange);
                    Marshal.FinalReleaseComObject(objRange);
                    objRange = null;
                }
                if (objPivotTable != null)
                {
                    Marshal.ReleaseComObject(objPivotTable);
                    Marshal.FinalReleaseComObject(objPivotTable);
                    objPivotTable = null;
                }
                if (objPivotCache != null)
                {
                    Marshal.ReleaseComObject(objPivotCache);
                    Marshal.FinalReleaseComObject(objPivotCache);
                    objPivotCache = null;
                }
                if (worksheet != null)
                {
                    Marshal.ReleaseComObject(worksheet);
                    Marshal.FinalReleaseComObject(worksheet);
                    worksheet = null;
                }
                if (workbook != null)
                {
                    Marshal.ReleaseComObject(workbook);
                    Marshal.FinalReleaseComObject(workbook);
                    workbook = null;
                }
                GC.Collect();
            }
            catch
            {
                // If a release throws, only app is released again; fields not yet reached keep
                // their references.
                if (app != null)
                {
                    Marshal.ReleaseComObject(app);
                    app = null;
                }
                GC.Collect();
            }
        }
        #endregion KillExcelObject

        #region HideRowData
        /// <summary>
        /// Collapses every item of row fields 2, 3 and 4 of objPivotTable. There is no gate and no
        /// handler, so the pivot table needs at least four row fields, or the exception reaches the
        /// caller.
        /// </summary>
        public void HideRowData()
        {
            dynamic RowFilter = objPivotTable.RowFields(2).PivotItems;
            foreach (PivotItem pvtItem in RowFilter)
            {
                pvtItem.ShowDetail = false;
            }
            RowFilter = objPivotTable.RowFields(3).PivotItems;
            foreach (PivotItem pvtItem in RowFilter)
            {
                pvtItem.ShowDetail = false;
            }
            RowFilter = objPivotTable.RowFields(4).PivotItems;
            foreach (PivotItem pvtItem in RowFilter)
            {
                pvtItem.ShowDetail = false;
            }
        }
        #endregion HideRowData

        #region AutoExpandColumn
        /// <summary>
        /// Autofits one column of the current worksheet given by letter, such as "F"; a failure is
        /// logged but Excel stays referenced.
        /// </summary>
        public void AutoExpandColumn(string ColumnName)
        {
            if (cCommonFunctions.LogAndCheck("AutoExpandColumn", "taltadex.cExcelReport", "", "") == false)
                return;
            try
            {
                worksheet.Columns[ColumnName].EntireColumn.AutoFit();
            }
            catch (Exception EX)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), EX, false);
            }
        }
        #endregion AutoExpandColumn

        /// <summary>
        /// Pivot field orientations with Excel's numbers: hidden 0, row 1, column 2, page 3 and
        /// data 4. The enum is nested in this class, so the unqualified name
        /// XlPivotFieldOrientation in the methods above resolves to it rather than to the interop
        /// enum imported by the using directive.
        /// </summary>
        public enum XlPivotFieldOrientation : int
        {
            xlHidden = 0,
            xlRowField = 1,
            xlColumnField = 2,
            xlPageField = 3,
            xlDataField = 4,
        }
    }
}
