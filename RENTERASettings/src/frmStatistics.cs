/*
 * Shows a borderless progress window that builds an Excel workbook of task statistics, with pivot
 * tables and charts, and then closes itself. The Load handler connects to the database and calls
 * createExcelReport. That method first checks any earlier workbook. It then picks a select query
 * for the Access, SQL or SharePoint connection type, and for SharePoint it first copies the task
 * rows into a database file created for the report. Next it creates the workbook from three
 * parallel arrays of sheet positions, links and names, and hands the query to the report object
 * under the table name the pivots read from. Finally it either builds one pivot table per sheet or
 * refreshes the saved ones. Single user mode and a configured extra field decide how many reports
 * exist, and the arrays, the pivot sheet names and the count passed to RemoveUnwantedSheet all
 * follow those two settings.
 */
using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Diagnostics;

namespace RENTERASettings
{
    public partial class frmStatistics : System.Windows.Forms.Form
    {

        #region  Windows Form Designer generated code 
        /// <summary>
        /// Name of the data table created from the query. Every pivot table uses it as its source.
        /// </summary>
        const string DataTableName = "Table";

        /// <summary>
        /// Copies the static Is64Bit value into _Is64Bit before the designer controls are built.
        /// createExcelReport later overwrites the static with the result of
        /// Is64BitOutlookInstalled, so the field keeps the value from construction time.
        /// </summary>
        public frmStatistics(SyvaNia.cCommonSettings ObjCommoanSettings)
        {
            _Is64Bit = taltadex.cCommonFunctions.Is64Bit;
            _ObjCommoanSettings = ObjCommoanSettings;
            InitializeComponent();
        }

        /// <summary>
        /// Assigned only in the SharePoint branch of createExcelReport. With any other connection
        /// type it stays null.
        /// </summary>
        SyvaNia.cCreateRENTERAAccessDatabase objSharePoint;
        /// <summary>
        /// Created in createExcelReport before any pivot method runs. Every getPivotTable method
        /// calls into it, so calling one of them earlier throws, and that method's own catch
        /// receives the exception.
        /// </summary>
        taltadex.cExcelReportWithNewDesign objExcelReport;

        /// <summary>
        /// Holds a single SQL string chosen by connection type. It is passed together with dbpath
        /// to the report object's createExcelReport.
        /// </summary>
        string arrQuery;
        taltadex.cCommonFunctions.OutlookVersion v;

        /// <summary>
        /// The value is handed unchanged to the cExcelReportWithNewDesign constructor. If the
        /// creator of the form never sets it, the default value of the enum type is passed.
        /// </summary>
        public taltadex.cCommonFunctions.OutlookVersion ObjOutlookVersion
        {
            get { return v; }
            set { v = value; }
        }



        #region Here you can set the link to the excel sheet etc.



        /// <summary>
        /// Only CheckExistingReport sets this flag. While it stays false and an earlier workbook
        /// exists, createExcelReport refreshes that workbook instead of building new pivot tables.
        /// </summary>
        bool blnCreateNewReport = false;
        #endregion


        /// <summary>
        /// Wired to btnCancle in the designer. Because the form's CancelButton is that button,
        /// pressing Esc raises the same handler.
        /// </summary>
        private void btnCancle_Click(System.Object eventSender, System.EventArgs eventArgs)
        {
            // LogAndCheck returning false stops the handler before anything else happens. The same
            // guard begins every method in this form.
            if (!taltadex.cCommonFunctions.LogAndCheck("btnCancle_Click", "RENTERASettings.frmStatistics", "", ""))
            {
                return;
            }
            try
            {
                this.Close();

                // Clear the memory
                System.GC.Collect();
            }
            catch (Exception ex)
            {
                // StackTrace(1, true) skips the frame of this handler and asks for file and line
                // information where it is available. The same call is passed to cErrorHandling in
                // every catch of this form that has one.
                taltadex.cErrorHandling objErrors = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                // Clear the memory
                System.GC.Collect();
            }
        }

        /// <summary>
        /// Set captions and language
        /// </summary>
        /// <remarks></remarks>
        private void SetCaptions()
        {
            // The designer gives the controls key-like texts such as LNGCANCEL, LNGPLEASEWAIT and
            // LNGKTMEXCELREPORTS. The whole form, with all its controls, is passed to
            // SetFormCaptions.
            SyvaNia.RENTERAStatic.objLang.objMultiLang.SetFormCaptions(this);
        }

        /// <summary>
        /// Name of sheets
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        private string[] ReportNames()
        {
            // When LogAndCheck refuses, the method returns null rather than an empty array, and
            // CreateWorkBook receives that null.
            if (!taltadex.cCommonFunctions.LogAndCheck("ReportNames", "RENTERASettings.frmStatistics", "", ""))
            {
                return null;
            }
            try
            {
                // Four fixed lists, chosen by two settings. Multi user with an extra field gives 8
                // titles, multi user without one gives 7, single user with one gives 7, and single
                // user without one gives 6. Single user mode leaves out the per responsible title,
                // and the extra field adds one title at the end.
                if (!SyvaNia.RENTERAStatic.IsSingleUser)
                {
                    if (!String.IsNullOrEmpty(SyvaNia.RENTERAStatic.objOtherSettings.ExtraField))
                    {
                        // The [EXTRA] placeholder is replaced with the configured field name.
                        // getPivotTable8 builds the same text for its pivot name and data caption,
                        // so both must keep the same replacement.
                        string[] arrReport = { SyvaNia.RENTERAStatic.objLang.LNGTOTALTASKSPERPROJECT, SyvaNia.RENTERAStatic.objLang.LNGTOTALTASKSPERPHASE, SyvaNia.RENTERAStatic.objLang.LNGTIMESPENTPERPHASE, SyvaNia.RENTERAStatic.objLang.LNGTASKSTATUSPERPHASE, SyvaNia.RENTERAStatic.objLang.LNGTASKSPERCENTPERPHASE, SyvaNia.RENTERAStatic.objLang.LNGTOTALTASKSPERRESPONSIBLE, SyvaNia.RENTERAStatic.objLang.LNGOVERDUESTATUS, SyvaNia.RENTERAStatic.objLang.LNGTOTALTASKSPEREXTRA.Replace("[EXTRA]", SyvaNia.RENTERAStatic.objOtherSettings.ExtraField) };
                        return arrReport;
                    }
                    else
                    {
                        string[] arrReport = { SyvaNia.RENTERAStatic.objLang.LNGTOTALTASKSPERPROJECT, SyvaNia.RENTERAStatic.objLang.LNGTOTALTASKSPERPHASE, SyvaNia.RENTERAStatic.objLang.LNGTIMESPENTPERPHASE, SyvaNia.RENTERAStatic.objLang.LNGTASKSTATUSPERPHASE, SyvaNia.RENTERAStatic.objLang.LNGTASKSPERCENTPERPHASE, SyvaNia.RENTERAStatic.objLang.LNGTOTALTASKSPERRESPONSIBLE, SyvaNia.RENTERAStatic.objLang.LNGOVERDUESTATUS };
                        return arrReport;
                    }
                }
                else
                {
                    if (!String.IsNullOrEmpty(SyvaNia.RENTERAStatic.objOtherSettings.ExtraField))
                    {
                        // In single user mode, index 5 holds the overdue status title. It pairs
                        // with position F14 and link 'T6'!A1, which matches the T6 sheet that
                        // getPivotTable7 uses in this mode.
                        string[] arrReport = { SyvaNia.RENTERAStatic.objLang.LNGTOTALTASKSPERPROJECT, SyvaNia.RENTERAStatic.objLang.LNGTOTALTASKSPERPHASE, SyvaNia.RENTERAStatic.objLang.LNGTIMESPENTPERPHASE, SyvaNia.RENTERAStatic.objLang.LNGTASKSTATUSPERPHASE, SyvaNia.RENTERAStatic.objLang.LNGTASKSPERCENTPERPHASE, SyvaNia.RENTERAStatic.objLang.LNGOVERDUESTATUS, SyvaNia.RENTERAStatic.objLang.LNGTOTALTASKSPEREXTRA.Replace("[EXTRA]", SyvaNia.RENTERAStatic.objOtherSettings.ExtraField) };
                        return arrReport;
                    }
                    else
                    {
                        string[] arrReport = { SyvaNia.RENTERAStatic.objLang.LNGTOTALTASKSPERPROJECT, SyvaNia.RENTERAStatic.objLang.LNGTOTALTASKSPERPHASE, SyvaNia.RENTERAStatic.objLang.LNGTIMESPENTPERPHASE, SyvaNia.RENTERAStatic.objLang.LNGTASKSTATUSPERPHASE, SyvaNia.RENTERAStatic.objLang.LNGTASKSPERCENTPERPHASE, SyvaNia.RENTERAStatic.objLang.LNGOVERDUESTATUS };
                        return arrReport;
                    }
                }             
            }
            catch
            {
                // On error an empty array is returned, which the workbook call receives in place
                // of the sheet names.
                return new string[0];
            }
        }

        /// <summary>
        /// Name of sheet address
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        private string[] ReportPositions()
        {
            // Returns one cell per report title, index for index with ReportNames, starting at F4
            // and stepping two rows. CheckExistingReport also uses the length of this array as the
            // number of report sheets it expects.
            if (!taltadex.cCommonFunctions.LogAndCheck("ReportPositions", "RENTERASettings.frmStatistics", "", ""))
            {
                return null;
            }
            try
            {
                if (!SyvaNia.RENTERAStatic.IsSingleUser)
                {
                    if (!String.IsNullOrEmpty(SyvaNia.RENTERAStatic.objOtherSettings.ExtraField))
                    {
                        // With 8 reports the cells run F4, F6 and so on up to F18, that is F(2n+2)
                        // for report n.
                        string[] arrPos = { "F4", "F6", "F8", "F10", "F12", "F14", "F16", "F18" };
                        return arrPos;
                    }
                    else
                    {
                        string[] arrPos = { "F4", "F6", "F8", "F10", "F12", "F14", "F16" };
                        return arrPos;
                    }
                }
                else
                {
                    if (!String.IsNullOrEmpty(SyvaNia.RENTERAStatic.objOtherSettings.ExtraField))
                    {
                        // The cells depend only on the number of reports. Single user with an
                        // extra field therefore gets the same 7 cells as multi user without one.
                        string[] arrPos = { "F4", "F6", "F8", "F10", "F12", "F14", "F16" };
                        return arrPos;
                    }
                    else
                    {
                        string[] arrPos = { "F4", "F6", "F8", "F10", "F12", "F14" };
                        return arrPos;
                    }
                }
               
            }
            catch
            {
                return new string[0];
            }
        }

        /// <summary>
        /// Name of sheet subAddress
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        private string[] SubAddress()
        {
            // Gives the in-workbook link target for each report as cell A1 on sheet Tn, for n from
            // 1 to the number of reports. These are the same sheet names the pivot methods pass to
            // getPivotTable.
            if (!taltadex.cCommonFunctions.LogAndCheck("SubAddress", "RENTERASettings.frmStatistics", "", ""))
            {
                return null;
            }
            try
            {
                if (!SyvaNia.RENTERAStatic.IsSingleUser)
                {
                    if (!String.IsNullOrEmpty(SyvaNia.RENTERAStatic.objOtherSettings.ExtraField))
                    {
                        // The eighth entry, 'T8'!A1, goes with the extra field title and cell F18,
                        // and with the T8 sheet that getPivotTable8 fills in multi user mode.
                        string[] arrSubAddress = { "'T1'!A1", "'T2'!A1", "'T3'!A1", "'T4'!A1", "'T5'!A1", "'T6'!A1", "'T7'!A1", "'T8'!A1" };
                        return arrSubAddress;
                    }
                    else
                    {
                        string[] arrSubAddress = { "'T1'!A1", "'T2'!A1", "'T3'!A1", "'T4'!A1", "'T5'!A1", "'T6'!A1", "'T7'!A1" };
                        return arrSubAddress;
                    }
                }
                else
                {
                    if (!String.IsNullOrEmpty(SyvaNia.RENTERAStatic.objOtherSettings.ExtraField))
                    {
                        string[] arrSubAddress = { "'T1'!A1", "'T2'!A1", "'T3'!A1", "'T4'!A1", "'T5'!A1", "'T6'!A1", "'T7'!A1" };
                        return arrSubAddress;
                    }
                    else
                    {
                        string[] arrSubAddress = { "'T1'!A1", "'T2'!A1", "'T3'!A1", "'T4'!A1", "'T5'!A1", "'T6'!A1" };
                        return arrSubAddress;
                    }
                }
              
            }
            catch
            {
                return new string[0];
            }
        }

        /// <summary>
        /// Returns the coloumn ranges containing dates
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>

        private List<taltadex.cExcelDate> DateCellRange()
        {
            // Lists the worksheet columns that hold dates. The list is passed to the report object
            // together with the query.
            List<taltadex.cExcelDate> colDateCells = new List<taltadex.cExcelDate>();
            try
            {
                taltadex.cExcelDate objExcelDate = new taltadex.cExcelDate();
                objExcelDate.ColumnRange = "E:E";
                objExcelDate.FullDateFormat = true;
                colDateCells.Add(objExcelDate);
                objExcelDate = new taltadex.cExcelDate();
                objExcelDate.ColumnRange = "F:F";
                objExcelDate.FullDateFormat = true;
                colDateCells.Add(objExcelDate);
                objExcelDate = new taltadex.cExcelDate();
                objExcelDate.ColumnRange = "I:I";
                objExcelDate.FullDateFormat = false;
                colDateCells.Add(objExcelDate);
                objExcelDate = new taltadex.cExcelDate();
                objExcelDate.ColumnRange = "L:L";
                objExcelDate.FullDateFormat = false;
                colDateCells.Add(objExcelDate);
            }
            catch
            {
            }
            // The catch is empty, so if an exception occurs the list built so far is returned,
            // possibly with fewer than four entries.
            return colDateCells;
        }

        /// <summary>
        /// While frmStatistics Load
        /// </summary>
        /// <param name="eventSender"></param>
        /// <param name="eventArgs"></param>
        /// <remarks></remarks>
        private void frmStatistics_Load(System.Object eventSender, System.EventArgs eventArgs)
        {
            // If the check fails, the form stays open with nothing running. Only the cancel button
            // closes it.
            if (!taltadex.cCommonFunctions.LogAndCheck("frmStatistics_Load", "RENTERASettings.frmStatistics", "", ""))
            {
                return;
            }
            try
            {
                // Runs before Show, so the window first appears with the captions already set.
                SetCaptions();
                
                // Shown before the long run inside the Load handler, so the progress window is
                // visible while the work happens.
                this.Show();

                // The [PRODUCT] placeholder in the connecting message is replaced with the toolbar
                // name from RENTERAConst.
                lblLabel2.Text = SyvaNia.RENTERAStatic.objLang.LNGCONNECTINGTODATABASE.Replace("[PRODUCT]", SyvaNia.RENTERAConst.ToolbarName());
                #region Start Step 1
                // When no database connection can be made, the whole process ends with exit code
                // 0, not just this form.
                if (!SyvaNia.RENTERAStatic.CreateConnection(false))
                {
                    Close();
                    Environment.Exit(0);
                }
                #endregion
                // All the work runs synchronously on the UI thread inside Load. The form closes as
                // soon as the report is visible or an error has been shown.
                createExcelReport();

                // Clear the memory
                System.GC.Collect();

                // createExcelReport never throws out to this point because it catches its own
                // errors. The form is therefore closed here whether the report succeeded, returned
                // early, or already closed the form in its own catch.
                this.Close();
            }
            catch
            {
                // Clear the memory
                System.GC.Collect();
                // Reached only by exceptions from SetCaptions, Show, the label update or
                // CreateConnection. The user sees the generic error text, and the form closes.
                taltadex.cCommonFunctions.ShowMessageBox(SyvaNia.RENTERAStatic.objLang.LNGERROROCCURREDPLEASETRYAGAIN, System.Windows.Forms.MessageBoxButtons.OK);
                Close();

            }
        }

        /// <summary>
        /// Excel report 
        /// </summary>
        /// <remarks></remarks>
        public void createExcelReport()
        {
            // The method is public, but it writes to progressBar1, lblLabel2 and timSP, so it
            // depends on the form's controls having been created.
            if (!taltadex.cCommonFunctions.LogAndCheck("createExcelReport", "RENTERASettings.frmStatistics", "", ""))
            {
                return;
            }
            try
            {
                // Must run before the workbook is created. It moves a mismatched earlier file
                // aside and sets blnCreateNewReport before the File.Exists test that chooses
                // between building and refreshing.
                CheckExistingReport();
                // The connection info supplies both the connection type, which selects the query,
                // and the database path used for Access and SQL below. It is also passed whole to
                // the report object.
                taltadex.cConnectionInfo objCmd = SyvaNia.RENTERAStatic.ObjDataLayer.getConnctionInfo();

                // Only these three connection types get a query. For any other type, arrQuery
                // keeps its previous value.
                if (objCmd.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.OLEDB)
                {
                    //Access Database
                    arrQuery = getSelectCommandAccess(objCmd.ConnectionType);
                }
                else if (objCmd.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.SQLDB)
                {
                    arrQuery = getSelectCommandSQL(objCmd.ConnectionType);
                }
                else if (objCmd.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.SharePoint)
                {
                    //SharePoint database
                    arrQuery = getSelectSPCommand();
                }
                // The increments add up past 100 on every path. For example, SQL, multi user,
                // extra field and a new build give 20 from getSelectCommandSQL, then 5+5+10+5+5+5,
                // then seven times 8 plus 5+10, then 25, which is 151. An Access refresh gives
                // 35+30+40+25 = 130. ProgressBar.Increment stops at Maximum, which is left at its
                // default of 100, so the bar fills before the work ends.
                progressBar1.Increment(5);


                progressBar1.Increment(5);


                string strReportName = "";
                // In single user mode the product name inside the localized report title gets a
                // suffix added.
                if (SyvaNia.RENTERAStatic.IsSingleUser)
                {
                    strReportName = SyvaNia.RENTERAStatic.objLang.LNGKTMEXCELREPORTS.Replace("Kanban Task Manager", "Kanban Task Manager Single");
                }
                else
                {
                    strReportName = SyvaNia.RENTERAStatic.objLang.LNGKTMEXCELREPORTS;
                }

                // The arguments are the home caption, the report title, the user's documents
                // folder, the workbook file name, the connection info, the Outlook version and an
                // icon resource. The folder and file name are the same ones CheckExistingReport
                // and the File.Exists test below use, so all three places must change together.
                objExcelReport = new taltadex.cExcelReportWithNewDesign(SyvaNia.RENTERAStatic.objLang.LNGHOME, strReportName, SyvaNia.RENTERAStatic.GetRENTERAMyDocumentsFolder(), "KanbanTaskManagerReports.xlsx", objCmd, ObjOutlookVersion, RENTERASettings.Properties.Resources.KanbanTaskManager50x50);
                progressBar1.Increment(10);


                #region  Start Excel object

                // For a connection type other than the three handled below, dbpath stays empty
                // when it reaches the report object.
                string dbpath = "";
                lblLabel2.Text = SyvaNia.RENTERAStatic.objLang.LNGCREATINGCONNECTION;

                // Access and SQL both use the database path from the connection info as it stands.
                if (objCmd.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.OLEDB || objCmd.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.SQLDB)
                {
                    //Access or SQL Database
                    dbpath = objCmd.StrConnectionDBPath;
                    progressBar1.Increment(5);

                }
                else if (objCmd.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.SharePoint)
                {
                    //SharePoint database & Excel Report
                    timSP.Enabled = true;
                    // The timer is enabled only around the SharePoint copy and disabled right
                    // after it, so its wrapping progress display is limited to this step.
                    objSharePoint = new SyvaNia.cCreateRENTERAAccessDatabase(false);
                    // The returned path is used twice: as the OLE DB connection string for the row
                    // copy, and as dbpath for the report object, which then reads tblSPData
                    // through getSelectSPCommand's query.
                    dbpath = objSharePoint.CreateDatabaseReport(taltadex.cCommonFunctions.getAppFolderPath("RENTERA"));
                    // An empty path means no temporary database was created. In that case no data
                    // is loaded, but the report is still attempted with the empty path.
                    if (!String.IsNullOrEmpty(dbpath))
                    {
                        DownloadAddSharePointData(dbpath);
                        progressBar1.Increment(5);
                    }
                    timSP.Enabled = false;

                }
                progressBar1.Increment(5);

                #endregion

                // Set just before the workbook is created, so that Excel automation sees the
                // bitness of the installed Outlook.
                taltadex.cCommonFunctions.Is64Bit = taltadex.cCommonFunctions.Is64BitOutlookInstalled();
                // The arrays are passed in the order positions, sub-addresses, names, which
                // differs from the order in which the three methods appear in the file. The error
                // text has each <BR> replaced by a line break. On false the method returns without
                // a message of its own, and Load then closes the form.
                if (!objExcelReport.CreateWorkBook(ReportPositions(), SubAddress(), ReportNames(), SyvaNia.RENTERAStatic.objLang.LNGEXCELOBJECTERROR.Replace("<BR>", Environment.NewLine)))
                {                    
                    return;
                }

                // The query result is registered under DataTableName, anchored at A1, with the
                // date column list. Every getPivotTable call later names that same table. On false
                // nothing further is built.
                if (!objExcelReport.createExcelReport(DataTableName, "A1", dbpath, arrQuery, DateCellRange()))
                {
                    return;
                }
                progressBar1.Increment(5);
                lblLabel2.Text = SyvaNia.RENTERAStatic.objLang.LNGREADINGDATA;

                // The existence check runs after createExcelReport has already been called, so it
                // sees only a workbook left by an earlier run. Pivot tables and charts are built
                // only when there is no such file or blnCreateNewReport is set. Otherwise the
                // existing pivot tables are refreshed against the newly loaded data.
                if (!File.Exists(Path.Combine(SyvaNia.RENTERAStatic.GetRENTERAMyDocumentsFolder(), "KanbanTaskManagerReports.xlsx")) || blnCreateNewReport) //no file
                {
                    progressBar1.Increment(8);
                    getPivotTable1();
                    progressBar1.Increment(8);
                    getPivotTable2();
                    progressBar1.Increment(8);
                    getPivotTable3();
                    lblLabel2.Text = SyvaNia.RENTERAStatic.objLang.LNGCREATINGEXCELREPORT;
                    progressBar1.Increment(8);
                    getPivotTable4();
                    progressBar1.Increment(8);
                    getPivotTable5();
                    // The responsible report needs the responsible column, which the Access query
                    // selects only when not in single user mode.
                    if (!SyvaNia.RENTERAStatic.IsSingleUser)
                    {
                        progressBar1.Increment(8);
                        getPivotTable6();
                    }
                    progressBar1.Increment(8);
                    getPivotTable7();
                    // The extra field report has no progress increment of its own, and it is built
                    // last, after the overdue report.
                    if (!String.IsNullOrEmpty(SyvaNia.RENTERAStatic.objOtherSettings.ExtraField))
                    {
                        getPivotTable8();
                    }

                    progressBar1.Increment(5);

                    // The count passed to RemoveUnwantedSheet follows the number of reports built.
                    // Multi user with an extra field builds 8 reports and passes 11; each missing
                    // report lowers it by one, down to 9 for single user without an extra field.
                    // This must stay in step with ReportNames, ReportPositions and SubAddress.
                    if (!SyvaNia.RENTERAStatic.IsSingleUser)
                    {
                        if (!String.IsNullOrEmpty(SyvaNia.RENTERAStatic.objOtherSettings.ExtraField))
                        {
                            objExcelReport.RemoveUnwantedSheet(11);
                        }
                        else
                        {
                            objExcelReport.RemoveUnwantedSheet(10);
                        }
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(SyvaNia.RENTERAStatic.objOtherSettings.ExtraField))
                        {
                            objExcelReport.RemoveUnwantedSheet(10);
                        }
                        else
                        {
                            objExcelReport.RemoveUnwantedSheet(9);
                        }
                    }

                    // Saving happens only on the build path. The refresh path below neither saves
                    // nor removes sheets.
                    objExcelReport.SavePivotTable();
                    progressBar1.Increment(10);
                }
                else
                {
                    lblLabel2.Text = SyvaNia.RENTERAStatic.objLang.LNGREFRESHING;
                    progressBar1.Increment(30);
                    // Refreshing relies on the pivot tables already in the earlier workbook, whose
                    // sheet layout CheckExistingReport has just confirmed for the current
                    // settings.
                    objExcelReport.RefreshPivotTables();
                    progressBar1.Increment(40);
                    lblLabel2.Text = SyvaNia.RENTERAStatic.objLang.LNGOPENINGEXISTINGREPORT;
                }

                // Runs in both paths as the last step. After it returns, Load closes the progress
                // form and leaves the report shown.
                objExcelReport.ReportVisibility(true);
                progressBar1.Increment(25);
            }
            catch
            {
                // The error message appears before the form closes. Load then carries on to its
                // own GC.Collect and Close.
                taltadex.cCommonFunctions.ShowMessageBox(SyvaNia.RENTERAStatic.objLang.LNGERROROCCURREDPLEASETRYAGAIN, MessageBoxButtons.OK);
                // Clear the memory
                System.GC.Collect();
                Close();
            }
        }

        /// <summary>
        /// An earlier workbook is refreshed only when it holds the report sheets T1..Tn of the
        /// reports asked for now (n follows the extra field and single user mode). Otherwise it is
        /// kept aside under a timestamped name and a new workbook is built.
        /// </summary>
        private void CheckExistingReport()
        {
            // If the check fails, blnCreateNewReport keeps its default of false, so an existing
            // file is refreshed without being inspected.
            if (!taltadex.cCommonFunctions.LogAndCheck("CheckExistingReport", "RENTERASettings.frmStatistics", "", ""))
            {
                return;
            }
            try
            {
                // Same folder and file name that createExcelReport passes to the report object and
                // later tests with File.Exists.
                string strFile = Path.Combine(SyvaNia.RENTERAStatic.GetRENTERAMyDocumentsFolder(), "KanbanTaskManagerReports.xlsx");
                if (File.Exists(strFile))
                {
                    List<string> lstSheets = new List<string>();
                    // Starts a separate Excel instance through COM interop only to read the sheet
                    // names of the saved workbook.
                    Microsoft.Office.Interop.Excel.Application objApp = new Microsoft.Office.Interop.Excel.Application();
                    foreach (Microsoft.Office.Interop.Excel.Worksheet objSheet in objApp.Workbooks.Open(strFile).Worksheets)
                    {
                        lstSheets.Add(objSheet.Name);
                    }
                    // The instance is shut down and its COM reference released before the file is
                    // moved, since the file has to be free to move.
                    objApp.Quit();
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objApp);
                    // n is the number of reports the current settings ask for: 8, 7 or 6.
                    int intReports = ReportPositions().Length;
                    // Worked example: multi user with an extra field gives n = 8. A file made
                    // before the extra field was set has T1 to T7 but no T8, so a new report is
                    // built. A file with T1 to T8 and no T9 is kept and refreshed. Switching to
                    // single user without an extra field gives n = 6, and a file holding T7 is
                    // rebuilt.
                    blnCreateNewReport = !lstSheets.Contains("T" + intReports) || lstSheets.Contains("T" + (intReports + 1));
                    if (blnCreateNewReport)
                    {
                        // The old workbook is renamed with a 17 digit timestamp down to
                        // milliseconds, so repeated runs get distinct names and the original name
                        // is left free.
                        File.Move(strFile, Path.Combine(SyvaNia.RENTERAStatic.GetRENTERAMyDocumentsFolder(), "KanbanTaskManagerReports - " + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".xlsx"));
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception here, for example from Excel interop or File.Move, leaves
                // blnCreateNewReport at whatever it held. If the move fails after the flag was
                // set, the flag stays true and the build path is still taken.
                taltadex.cErrorHandling objErrors = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Download SharePoint Data and add to the SharePoint mdb connected excel
        /// </summary>
        /// <param name="connectionString"></param>
        private void DownloadAddSharePointData(string connectionString)
        {
            // If the check fails, tblSPData gets no rows, yet createExcelReport still goes on to
            // query it.
            if (!taltadex.cCommonFunctions.LogAndCheck("DownloadAddSharePointData", "RENTERASettings.frmStatistics", "", ""))
            {
                return;
            }
            try
            {
                lblLabel2.Text = SyvaNia.RENTERAStatic.objLang.LNGDOWNLOADINGSPDATA;
                // Each entry is one task row read through the data layer. The dictionary key is
                // used only for the lookup on the next lines.
                Dictionary<int, SyvaNia.cReportTaskProperties> objReportTask = SyvaNia.RENTERAStatic.ObjDataLayer.GetReportSharePointTask();
                string query = "";
                SyvaNia.cReportTaskProperties objRow;

                // The argument is the path returned by CreateDatabaseReport, used as the OLE DB
                // connection string just as it is. One connection serves all inserts.
                OleDbConnection conn = new OleDbConnection(connectionString);
                conn.Open();
                lblLabel2.Text = SyvaNia.RENTERAStatic.objLang.LNGINSERTDATAINTEMPTABLE;


                foreach (int RN in objReportTask.Keys)
                {
                    objRow = objReportTask[RN];
                    // Rows missing a phase, project or responsible name are skipped entirely, so
                    // they never reach tblSPData or the report.
                    if (!String.IsNullOrEmpty(objRow.PhaseCaption) && !String.IsNullOrEmpty(objRow.ProjectName) && !String.IsNullOrEmpty(objRow.Name))
                    {
                        // Text values go through positional OLE DB parameters. The order of
                        // parameters.Add calls must therefore match the order of the ? marks in
                        // the query.
                        List<object> parameters = new List<object>();
                        // The column list has 14 names, 15 with the extra field. The values built
                        // below are appended in exactly this order, one per column.
                        query = "INSERT INTO tblSPData ";
                        query += "(Subject, Name, StartDate, DueDate, ModifiedDate, TaskStatus, Priority, CompletedInPercent, DateCompleted, TotalworkInHrs, ActualworkInHrs, " ;
                        query += "Createdby, PhaseCaption, ProjectName";
                        if (!String.IsNullOrEmpty(SyvaNia.RENTERAStatic.objOtherSettings.ExtraField))
                        {
                            query += " , ExtraField";
                        }
                        query += ") Values(";

                        // An empty Subject is written as a literal empty string, with no parameter
                        // added.
                        if (!String.IsNullOrEmpty(objRow.Subject))
                        {
                            // Worked example: an empty Subject, a set Createdby and an extra field
                            // give Values('', ?, start, due, now, ?, ?, percent, completed, total,
                            // actual, ?, ?, ?, ?). The seven parameters are Name, TaskStatus,
                            // Priority, Createdby, PhaseCaption, ProjectName and ExtraField, and
                            // they fill the seven marks in order.
                            query += "?";
                            parameters.Add(objRow.Subject);
                        }
                        else
                        {
                            query += "''";
                        }

                        // Name always gets a parameter, since the outer check has already rejected
                        // rows with an empty Name.
                        query += ", ?";
                        parameters.Add(objRow.Name);
                        // Dates and numbers are written straight into the SQL text instead of
                        // being passed as parameters. ModifiedDate is set to the time of
                        // insertion, not to the task's own value.
                        query = query + "," + taltadex.cCommonFunctions.GetAccessDateFormat(objRow.StartDate);
                        query = query + "," + taltadex.cCommonFunctions.GetAccessDateFormat(objRow.DueDate);
                        query = query + "," + taltadex.cCommonFunctions.GetAccessDateFormat(DateTime.Now);
                        query += ",?";
                        // TaskStatus and Priority are turned into text by concatenating them with
                        // an empty string before being bound.
                        parameters.Add("" + objRow.TaskStatus);
                        query += ",?";
                        parameters.Add("" + objRow.Priority);
                        // The percentage and both work values are appended with their default
                        // string conversion and no quoting.
                        query = query + ","+ objRow.CompletedInPercent;
                        query = query + "," + taltadex.cCommonFunctions.GetAccessDateFormat(objRow.DateCompleted);
                        query = query + "," + objRow.TotalworkInHrs;
                        query = query + "," + objRow.ActualworkInHrs;


                        if (!String.IsNullOrEmpty(objRow.Createdby))
                        {
                            query += ",?";
                            parameters.Add(objRow.Createdby);
                        }
                        else
                        {
                            query += ",''";
                        }
                  
                        query += ", ?";
                        parameters.Add(objRow.PhaseCaption);
                        query += ", ?";
                        parameters.Add(objRow.ProjectName);

                        if (!String.IsNullOrEmpty(SyvaNia.RENTERAStatic.objOtherSettings.ExtraField))
                        {
                            query += ", ?";
                            // A null extra value on the row is stored as an empty string, so the
                            // parameter count still matches the marks.
                            parameters.Add(objRow.ExtraField ?? "");
                        }

                        query += ")";

                        // A failed insert is ignored, so that row is left out and the loop
                        // continues.
                        try
                        {
                            // A new command is made per row on the shared connection. Each
                            // parameter is named "?" because OLE DB binds by position, so the
                            // names do not matter.
                            OleDbCommand cmd = new OleDbCommand(query);
                            cmd.Connection = conn;
                            foreach (object value in parameters)
                            {
                                cmd.Parameters.AddWithValue("?", value);
                            }
                            cmd.ExecuteNonQuery();
                        }
                        catch
                        {
                        }
                    }
                }





                // The connection is closed only when the loop finishes. An exception thrown before
                // this point leaves it open.
                if (conn.State == System.Data.ConnectionState.Open)
                {
                    conn.Close();
                }
            }
            catch (Exception ex)
            {
                // Reached for failures outside the per-row inserts, such as opening the connection
                // or reading the task dictionary.
                taltadex.cErrorHandling objErrors = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);

                // Clear the memory
                System.GC.Collect();
            }
        }

        /// <summary>
        /// Database command
        /// </summary>
        /// <returns></returns>
        /// <remarks></remarks>
        private string getSelectSPCommand()
        {
            // Returns an empty string when the check fails, but null from the catch below.
            // createExcelReport passes either one on as arrQuery.
            if (!taltadex.cCommonFunctions.LogAndCheck("getSelectSPCommand", "RENTERASettings.frmStatistics", "", ""))
            {
                return "";
            }
            try
            {
                string strSql = "";
                strSql += " Select";
                // The task ID alias uses the language caption directly, unlike the other aliases,
                // which go through GetSafeDBInsertCommand. The same holds in the Access and SQL
                // queries, and the pivots count this column by that caption.
                strSql = strSql + " [tblSPData.ID] as [" + SyvaNia.RENTERAStatic.objLang.LNGTASKID + "], ";
                strSql = strSql + " [tblSPData.PhaseCaption] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGPHASES) + "], ";
                strSql = strSql + " [tblSPData.ProjectName] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGPROJECTS) + "], ";
                strSql = strSql + " [tblSPData.Subject] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGSUBJECT) + "], ";
                strSql = strSql + " [tblSPData.StartDate] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGSTARTDATE) + "], ";
                strSql = strSql + " [tblSPData.DueDate] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGDUEDATE) + "], ";
                // Compares only against today's date, so a task due earlier than today counts as
                // overdue even when it is completed. The true and false captions in the output
                // come from the language settings.
                strSql = strSql + " IIf([DueDate]<Date(),'" + SyvaNia.RENTERAStatic.objLang.LNGTRUE +"','" + SyvaNia.RENTERAStatic.objLang.LNGFALSE + "') as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGOVERDUE) + "], ";
                // Status and priority are selected as stored in tblSPData, with no mapping to
                // captions as the Access and SQL queries have. The status column field in
                // getPivotTable4 therefore shows these raw values for SharePoint.
                strSql = strSql + " [tblSPData.TaskStatus] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGSTATUS) + "], ";
                strSql = strSql + " [tblSPData.ModifiedDate] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGMODIFIEDDATE) + "], ";
                strSql = strSql + " [tblSPData.Priority] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGPRIORITY) + "], ";
                strSql = strSql + " [tblSPData.CompletedInPercent] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGCOMPLETEDINPERCENT) + "], ";
                strSql = strSql + " [tblSPData.DateCompleted] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGDATECOMPLETED) + "], ";
                // Each value is divided by 60, and the result appears under the hours caption. For
                // example, 150 stored becomes 2.5. Dots are removed from the caption so that the
                // pivot data field names in getPivotTable3 match exactly.
                strSql = strSql + " [tblSPData.TotalworkInHrs] / 60 as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGTOTALWORKINHRS.Replace(".", "")) + "], ";
                strSql = strSql + " [tblSPData.ActualworkInHrs] / 60 as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGACTUALWORKINHRS.Replace(".", "")) + "], ";
                strSql = strSql + " [tblSPData.Createdby] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGCREATEDBY) + "], ";
                // The responsible name is always selected here, in both user modes.
                strSql = strSql + " [tblSPData.Name]  as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGRESPONSIBLES) + "] ";

                if (!String.IsNullOrEmpty(SyvaNia.RENTERAStatic.objOtherSettings.ExtraField))
                {
                    // The column alias is the configured extra field name itself, which
                    // getPivotTable8 uses as its row field.
                    strSql = strSql + ", [tblSPData.ExtraField]  as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objOtherSettings.ExtraField) + "] ";
                }

                // Reads only the rows DownloadAddSharePointData inserted, which already excludes
                // tasks missing a phase, project or responsible name.
                strSql += " FROM tblSPData order by tblSPData.ID DESC ";
          
                // The progress step is taken only when the query is built without an exception.
                progressBar1.Increment(20);
                return strSql;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrors = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                // Clear the memory
                System.GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Database command
        /// </summary> 
        /// <returns></returns>
        /// <remarks></remarks>
        private string getSelectCommandAccess(taltadex.cConnectionInfo.DBConnectionType objCmd)
        {
            // Returns an empty string when the check fails, but null from the catch below. The
            // objCmd parameter is not read in the body.
            if (!taltadex.cCommonFunctions.LogAndCheck("getSelectCommandAccess", "RENTERASettings.frmStatistics", "", ""))
            {
                return "";
            }
            try
            {
                string strSql = "";
                strSql += " Select";
                // The Access query wraps both column references and aliases in square brackets.
                // The SQL query uses single-quoted aliases instead.
                strSql = strSql + " [tblTasks.ID] as [" + SyvaNia.RENTERAStatic.objLang.LNGTASKID + "], ";
                strSql = strSql + " [tblPhases.PhaseCaption] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGPHASES) + "], ";
                strSql = strSql + " [tblProjects.ProjectName] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGPROJECTS) + "], ";
                strSql = strSql + " [tblTasks.Subject] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGSUBJECT) + "], ";
                strSql = strSql + " [tblTasks.StartDate] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGSTARTDATE) + "], ";
                strSql = strSql + " [tblTasks.DueDate] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGDUEDATE) + "], ";
                strSql = strSql + " IIf([DueDate]<Date(), '" + SyvaNia.RENTERAStatic.objLang.LNGTRUE + "','" + SyvaNia.RENTERAStatic.objLang.LNGFALSE +"') as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGOVERDUE) + "], ";
                // Nested IIf calls map status codes 0 to 4 to captions. Any other code gives Null,
                // while in the SQL Server version it falls to the Else branch instead.
                strSql = strSql + " IIF([TaskStatus] = 0, '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGNOTSTARTED) + "', IIF([TaskStatus] = 1, ";
                strSql = strSql + " '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGINPROGRESS) + "', IIF([TaskStatus] = 2, '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGCOMPLETED) + "', IIF([TaskStatus] = 3, ";
                strSql = strSql + " '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGWAITINGONSOMEONEELSE) + "', IIF([TaskStatus] = 4, '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGDEFERRED) + "' ))))) as ";
                strSql = strSql + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGSTATUS) + ", ";
                strSql = strSql + " [tblTasks.ModifiedDate] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGMODIFIEDDATE) + "], ";
                // The Access query aliases priority with LNGTASKPRIORITY, while the SQL and
                // SharePoint queries use LNGPRIORITY. None of the pivot tables reads the priority
                // column.
                strSql = strSql + " IIF([Priority] = 0, '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGLOW) + "', IIF([Priority] = 1, ";
                strSql = strSql + " '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGNORMAL) + "', IIF([Priority] = 2, '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGHIGH) + "', ))) as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGTASKPRIORITY) + "], ";
                strSql = strSql + " [tblTasks.CompletedInPercent] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGCOMPLETEDINPERCENT) + "], ";
                strSql = strSql + " [tblTasks.DateCompleted] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGDATECOMPLETED) + "], ";
                strSql = strSql + " [tblTasks.TotalworkInHrs] / 60 as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGTOTALWORKINHRS.Replace(".", "")) + "], ";
                strSql = strSql + " [tblTasks.ActualworkInHrs] / 60 as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGACTUALWORKINHRS.Replace(".", "")) + "], ";
                // This column ends without a trailing comma, so each optional column below starts
                // with its own leading comma.
                strSql = strSql + " tblTasks.Completed as " + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGCOMPLETED);

                // Createdby and Responsible columns are added only in multi user mode. Pivot table
                // 6 groups by the Responsible column, so it is built only in that mode as well.
                if (!SyvaNia.RENTERAStatic.IsSingleUser)
                {
                    strSql = strSql + " ,[tblTasks.Createdby] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGCREATEDBY) + "] ";
                    strSql = strSql + " ,[tblResponsible.Name] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGRESPONSIBLES) + "] ";
                }

                if (!String.IsNullOrEmpty(SyvaNia.RENTERAStatic.objOtherSettings.ExtraField))
                {
                    strSql = strSql + ",[tblExtraField.Name] as [" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objOtherSettings.ExtraField) + "]";
                }


                // The inner join on tblResponsible drops tasks whose Assignto matches no
                // responsible. Projects, phases and extra field values are left joined, so tasks
                // missing those still appear, with an empty caption.
                strSql += " FROM tblResponsible INNER JOIN (((tblTasks LEFT JOIN tblProjects ON tblTasks.ProjectID = tblProjects.ProjectID) ";

                strSql += " LEFT JOIN tblPhases ON tblTasks.PhaseID = tblPhases.PhaseID)";
                // The extra field join is added only when the matching column was added to the
                // select list, so the two must stay paired.
                if (!String.IsNullOrEmpty(SyvaNia.RENTERAStatic.objOtherSettings.ExtraField))
                {
                    strSql += "LEFT JOIN tblExtraField ON tblTasks.Extravalue = tblExtraField.ID";
                }
                // Closes the nested joins, so that tblResponsible is inner-joined to the combined
                // task, project, phase and extra field rows.
                strSql += ")ON tblResponsible.ResponsibleID = tblTasks.Assignto ";
                strSql += " Where tblTasks.IsDeleted = False order by tblTasks.ID DESC ";
                
                // Unlike the SQL and SharePoint methods, this one adds no progress increment.
                return strSql;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrors = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                // Clear the memory
                System.GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Select Data from database
        /// </summary>
        /// <param name="objCmd"></param>
        /// <returns></returns>
        /// <remarks></remarks>
        private string getSelectCommandSQL(taltadex.cConnectionInfo.DBConnectionType objCmd)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("getSelectCommandSQL", "RENTERASettings.frmStatistics", "", ""))
            {
                return "";
            }
            try
            {
                string strSql = "";
                strSql += " Select";
                // Aliases are single-quoted string literals here, which SQL Server accepts as
                // column aliases.
                strSql = strSql + " tblTasks.ID as '" + SyvaNia.RENTERAStatic.objLang.LNGTASKID + "', ";
                strSql = strSql + " tblPhases.PhaseCaption as '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGPHASES) + "', ";
                strSql = strSql + " tblProjects.ProjectName as '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGPROJECTS) + "', ";
                strSql = strSql + " tblTasks.Subject as '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGSUBJECT) + "', ";
                strSql = strSql + " tblTasks.StartDate as '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGSTARTDATE) + "', ";
                strSql = strSql + " tblTasks.DueDate as '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGDUEDATE) + "', ";
                // getdate() includes the time of day, unlike Date() in the Access query. As a
                // result, a task due earlier today can count as overdue here.
                strSql = strSql + "Case when tblTasks.DueDate  < getdate() then '" + SyvaNia.RENTERAStatic.objLang.LNGTRUE +"' Else '" + SyvaNia.RENTERAStatic.objLang.LNGFALSE +"' END as '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGOVERDUE) + "', ";
                // The SQL version sends every status other than 0 to 3 to the Else branch with the
                // deferred caption, and every priority other than 0 and 1 to the high caption.
                strSql += "Case tblTasks.TaskStatus ";
                strSql = strSql + " WHEN '0' THEN '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGNOTSTARTED) + "' ";
                strSql = strSql + " WHEN '1' THEN '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGINPROGRESS) + "' ";
                strSql = strSql + " WHEN '2' THEN '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGCOMPLETED) + "' ";
                strSql = strSql + " WHEN '3' THEN '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGWAITINGONSOMEONEELSE) + "' ";
                strSql = strSql + "Else '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGDEFERRED) + "' ";
                strSql = strSql + "END as '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGSTATUS) + "', ";
                strSql = strSql + " tblTasks.ModifiedDate as '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGMODIFIEDDATE) + "', ";
                strSql += "Case tblTasks.Priority ";
                strSql = strSql + " WHEN '0' THEN '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGLOW) + "' ";
                strSql = strSql + " WHEN '1' THEN '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGNORMAL) + "' ";
                strSql = strSql + "Else '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGHIGH) + "' ";
                strSql = strSql + "END as '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGPRIORITY) + "', ";

                strSql = strSql + " tblTasks.CompletedInPercent as '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGCOMPLETEDINPERCENT) + "', ";
                strSql = strSql + " tblTasks.DateCompleted as '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGDATECOMPLETED) + "', ";
                strSql = strSql + " tblTasks.TotalworkInHrs / 60 as '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGTOTALWORKINHRS.Replace(".", "")) + "', ";
                strSql = strSql + " tblTasks.ActualworkInHrs / 60 as '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGACTUALWORKINHRS.Replace(".", "")) + "', ";
                strSql = strSql + " tblTasks.Completed as '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGCOMPLETED) + "', ";
                strSql = strSql + " tblTasks.Createdby as '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGCREATEDBY) + "', ";
                // The last fixed column carries no trailing comma, so the optional extra field
                // column adds its own comma first.
                strSql = strSql + " tblResponsible.Name as '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objLang.LNGRESPONSIBLES) + "' ";

                if (!String.IsNullOrEmpty(SyvaNia.RENTERAStatic.objOtherSettings.ExtraField))
                {
                    strSql = strSql + ",";
                    strSql = strSql + "tblExtraField.Name as '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(SyvaNia.RENTERAStatic.objOtherSettings.ExtraField) + "' ";
                }

                // Same join shape as the Access query: an inner join on responsible, with left
                // joins for projects, phases and the extra field.
                strSql += " FROM tblResponsible INNER JOIN (((tblTasks LEFT JOIN tblProjects ON tblTasks.ProjectID = tblProjects.ProjectID) ";


                strSql += " LEFT JOIN tblPhases ON tblTasks.PhaseID = tblPhases.PhaseID)";
                if (!String.IsNullOrEmpty(SyvaNia.RENTERAStatic.objOtherSettings.ExtraField))
                {
                    strSql += " LEFT JOIN tblExtraField ON tblTasks.Extravalue = tblExtraField.ID";
                }
                strSql += " )ON tblResponsible.ResponsibleID = tblTasks.Assignto ";
                // Unlike the Access version, this query always selects Createdby and Responsible,
                // whatever the user mode is.
                strSql += " Where tblTasks.IsDeleted = 'False' order by tblTasks.ID DESC";
               
                // The progress step is taken only when the query is built without an exception.
                progressBar1.Increment(20);
                return strSql;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrors = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                // Clear the memory
                System.GC.Collect();
                return null;
            }
        }

        /// <summary>
        /// Tasks counted per project, with subjects beneath each project. The pivot goes on sheet
        /// T1 and its chart on G1.
        /// </summary>
        private void getPivotTable1()
        {
            // Every field name passed below is the same language caption that the select queries
            // use as a column alias. A name that does not match the alias text would not match any
            // pivot field.
            if (!taltadex.cCommonFunctions.LogAndCheck("getPivotTable1", "RENTERASettings.frmStatistics", "", ""))
            {
                return;
            }
            try
            {
                // Creates the pivot from DataTableName, with the report title, on sheet T1. T1 is
                // the first entry in SubAddress, and its title is the first entry in ReportNames.
                objExcelReport.getPivotTable(DataTableName, SyvaNia.RENTERAStatic.objLang.LNGTOTALTASKSPERPROJECT, "T1");
                objExcelReport.PivotTableRowField(SyvaNia.RENTERAStatic.objLang.LNGPROJECTS);
                objExcelReport.PivotTableRowField(SyvaNia.RENTERAStatic.objLang.LNGSUBJECT);
                objExcelReport.PivotTableDataField(SyvaNia.RENTERAStatic.objLang.LNGTASKID);
                objExcelReport.DataFieldCaption(SyvaNia.RENTERAStatic.objLang.LNGCOUNTOFTOTALTASKS);
                // The task ID column is counted rather than summed, so each task row adds one.
                objExcelReport.DataFieldCountFunction();
                objExcelReport.ShowDetail(SyvaNia.RENTERAStatic.objLang.LNGPROJECTS);
                objExcelReport.PivotChart("T1", "G1");
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrors = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                // Clear the memory
                System.GC.Collect();
            }
        }

        /// <summary>
        /// Counts tasks per phase, with subjects listed under each phase. Projects serve as a page
        /// filter with an empty second argument, and the chart goes on G2.
        /// </summary>
        private void getPivotTable2()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("getPivotTable2", "RENTERASettings.frmStatistics", "", ""))
            {
                return;
            }
            try
            {
                objExcelReport.getPivotTable(DataTableName, SyvaNia.RENTERAStatic.objLang.LNGTOTALTASKSPERPHASE, "T2");
                objExcelReport.PivotTableRowField(SyvaNia.RENTERAStatic.objLang.LNGPHASES);
                objExcelReport.PivotTableRowField(SyvaNia.RENTERAStatic.objLang.LNGSUBJECT);
                objExcelReport.PivotTablePageField(SyvaNia.RENTERAStatic.objLang.LNGPROJECTS, "");
                objExcelReport.PivotTableDataField(SyvaNia.RENTERAStatic.objLang.LNGTASKID);
                objExcelReport.DataFieldCaption(SyvaNia.RENTERAStatic.objLang.LNGCOUNTOFTOTALTASKS);
                objExcelReport.DataFieldCountFunction();
                objExcelReport.ShowDetail(SyvaNia.RENTERAStatic.objLang.LNGPHASES);
                objExcelReport.PivotChart("T2", "G2");
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrors = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                // Clear the memory
                System.GC.Collect();
            }
        }

        /// <summary>
        /// Sums both actual and total work per phase. The two data fields are added first, and then
        /// the sum functions are set on the first and second in that order.
        /// </summary>
        private void getPivotTable3()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("getPivotTable3", "RENTERASettings.frmStatistics", "", ""))
            {
                return;
            }
            try
            {
                // The title and sheet T3 match the third entries in ReportNames and SubAddress.
                objExcelReport.getPivotTable(DataTableName, SyvaNia.RENTERAStatic.objLang.LNGTIMESPENTPERPHASE, "T3");
                objExcelReport.PivotTableRowField(SyvaNia.RENTERAStatic.objLang.LNGPHASES);
                objExcelReport.PivotTableRowField(SyvaNia.RENTERAStatic.objLang.LNGSUBJECT);
                objExcelReport.PivotTablePageField(SyvaNia.RENTERAStatic.objLang.LNGPROJECTS, "");
                // The dots are removed from the captions here just as they were in the query
                // aliases. Both places must keep the same Replace for the names to match.
                objExcelReport.PivotTableDataField(SyvaNia.RENTERAStatic.objLang.LNGACTUALWORKINHRS.Replace(".", ""));
                objExcelReport.PivotTableDataField(SyvaNia.RENTERAStatic.objLang.LNGTOTALWORKINHRS.Replace(".", ""));
                objExcelReport.DataFieldSumFunctionForFirst();
                objExcelReport.DataFieldSumFunctionForSecond();
                objExcelReport.ShowDetail(SyvaNia.RENTERAStatic.objLang.LNGPHASES);
                objExcelReport.PivotChart("T3", "G3");
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrors = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                // Clear the memory
                System.GC.Collect();
            }
        }

        /// <summary>
        /// Counts tasks per phase and subject, with status as a column field, so the counts split
        /// into one column per status value. The chart goes on G4.
        /// </summary>
        private void getPivotTable4()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("getPivotTable4", "RENTERASettings.frmStatistics", "", ""))
            {
                return;
            }
            try
            {
                objExcelReport.getPivotTable(DataTableName, SyvaNia.RENTERAStatic.objLang.LNGTASKSTATUSPERPHASE, "T4");
                objExcelReport.PivotTableRowField(SyvaNia.RENTERAStatic.objLang.LNGPHASES);
                objExcelReport.PivotTableRowField(SyvaNia.RENTERAStatic.objLang.LNGSUBJECT);
                objExcelReport.PivotTableColumnField(SyvaNia.RENTERAStatic.objLang.LNGSTATUS);
                objExcelReport.PivotTablePageField(SyvaNia.RENTERAStatic.objLang.LNGPROJECTS, "");
                objExcelReport.PivotTableDataField(SyvaNia.RENTERAStatic.objLang.LNGTASKID);
                // The count function is set before the caption here, while getPivotTable1 sets the
                // caption first.
                objExcelReport.DataFieldCountFunction();
                objExcelReport.DataFieldCaption(SyvaNia.RENTERAStatic.objLang.LNGTASKSTATUSPERPHASE);
                objExcelReport.ShowDetail(SyvaNia.RENTERAStatic.objLang.LNGPHASES);
                objExcelReport.PivotChart("T4", "G4");
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrors = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                // Clear the memory
                System.GC.Collect();
            }
        }

        /// <summary>
        /// Averages the completed percentage per phase, where the other reports count tasks.
        /// </summary>
        private void getPivotTable5()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("getPivotTable5", "RENTERASettings.frmStatistics", "", ""))
            {
                return;
            }
            try
            {
                objExcelReport.getPivotTable(DataTableName, SyvaNia.RENTERAStatic.objLang.LNGTASKSPERCENTPERPHASE, "T5");
                objExcelReport.PivotTableRowField(SyvaNia.RENTERAStatic.objLang.LNGPHASES);
                objExcelReport.PivotTableRowField(SyvaNia.RENTERAStatic.objLang.LNGSUBJECT);
                // Here the data field is added before the project page field, the reverse of the
                // order in the other pivot methods.
                objExcelReport.PivotTableDataField(SyvaNia.RENTERAStatic.objLang.LNGCOMPLETEDINPERCENT);
                objExcelReport.PivotTablePageField(SyvaNia.RENTERAStatic.objLang.LNGPROJECTS, "");
                objExcelReport.DataFieldAverageFunction();
                objExcelReport.DataFieldCaption(SyvaNia.RENTERAStatic.objLang.LNGTASKSPERCENTCOMPLETED);
                objExcelReport.ShowDetail(SyvaNia.RENTERAStatic.objLang.LNGPHASES);
                objExcelReport.PivotChart("T5", "G5");
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrors = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                // Clear the memory
                System.GC.Collect();
            }
        }

        /// <summary>
        /// Counts tasks per responsible, with subjects beneath each one and projects as a page
        /// filter. createExcelReport calls it only in multi user mode, so sheets T6 and G6 are then
        /// free for the overdue report.
        /// </summary>
        private void getPivotTable6()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("getPivotTable6", "RENTERASettings.frmStatistics", "", ""))
            {
                return;
            }
            try
            {
                objExcelReport.getPivotTable(DataTableName, SyvaNia.RENTERAStatic.objLang.LNGTOTALTASKSPERRESPONSIBLE, "T6");
                objExcelReport.PivotTableRowField(SyvaNia.RENTERAStatic.objLang.LNGRESPONSIBLES);
                objExcelReport.PivotTableRowField(SyvaNia.RENTERAStatic.objLang.LNGSUBJECT);
                objExcelReport.PivotTablePageField(SyvaNia.RENTERAStatic.objLang.LNGPROJECTS, "");
                objExcelReport.PivotTableDataField(SyvaNia.RENTERAStatic.objLang.LNGTASKID);
                objExcelReport.DataFieldCountFunction();
                objExcelReport.DataFieldCaption(SyvaNia.RENTERAStatic.objLang.LNGTOTALTASKSPERRESPONSIBLE);
                objExcelReport.ShowDetail(SyvaNia.RENTERAStatic.objLang.LNGRESPONSIBLES);
                objExcelReport.PivotChart("T6", "G6");
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrors = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                // Clear the memory
                System.GC.Collect();
            }
        }

        private void getPivotTable7()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("getPivotTable7", "RENTERASettings.frmStatistics", "", ""))
            {
                return;
            }
            try
            {
                // Since getPivotTable6 is skipped in single user mode, this report takes the sheet
                // slot it would have used.
                string sheetname1 = "T7";
                string sheetname2 = "G7";
                if (SyvaNia.RENTERAStatic.IsSingleUser)
                {
                    sheetname1 = "T6";
                    sheetname2 = "G6";
                }

                objExcelReport.getPivotTable(DataTableName, SyvaNia.RENTERAStatic.objLang.LNGOVERDUESTATUS, sheetname1);
                objExcelReport.PivotTableRowField(SyvaNia.RENTERAStatic.objLang.LNGPHASES);
                objExcelReport.PivotTableRowField(SyvaNia.RENTERAStatic.objLang.LNGSUBJECT);
                // The overdue column holds the true and false captions from the query, so each
                // phase row splits its count between those two columns.
                objExcelReport.PivotTableColumnField(SyvaNia.RENTERAStatic.objLang.LNGOVERDUE);
                objExcelReport.PivotTablePageField(SyvaNia.RENTERAStatic.objLang.LNGPROJECTS, "");
                objExcelReport.PivotTableDataField(SyvaNia.RENTERAStatic.objLang.LNGTASKID);
                objExcelReport.DataFieldCountFunction();
                objExcelReport.DataFieldCaption(SyvaNia.RENTERAStatic.objLang.LNGOVERDUESTATUS);
                objExcelReport.ShowDetail(SyvaNia.RENTERAStatic.objLang.LNGPHASES);
                objExcelReport.PivotChart(sheetname1, sheetname2);
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrors = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                // Clear the memory
                System.GC.Collect();
            }
        }
    
        /// <summary>
        /// Called only when an extra field name is set. It takes the last sheet slot, T8 in multi
        /// user mode and T7 in single user mode, matching the last entry of SubAddress.
        /// </summary>
        private void getPivotTable8()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("getPivotTable8", "RENTERASettings.frmStatistics", "", ""))
            {
                return;
            }
            try
            {
                // Moves down one slot in single user mode for the same reason as getPivotTable7:
                // T7 and G7 instead of T8 and G8.
                string sheetname1 = "T8";
                string sheetname2 = "G8";
                if (SyvaNia.RENTERAStatic.IsSingleUser)
                {
                    sheetname1 = "T7";
                    sheetname2 = "G7";
                }
                objExcelReport.getPivotTable(DataTableName, SyvaNia.RENTERAStatic.objLang.LNGTOTALTASKSPEREXTRA.Replace("[EXTRA]", SyvaNia.RENTERAStatic.objOtherSettings.ExtraField), sheetname1);
                // The row field is the extra field name as configured, since the queries alias the
                // extra column with exactly that text.
                objExcelReport.PivotTableRowField(SyvaNia.RENTERAStatic.objOtherSettings.ExtraField);
                objExcelReport.PivotTableRowField(SyvaNia.RENTERAStatic.objLang.LNGSUBJECT);
                objExcelReport.PivotTableDataField(SyvaNia.RENTERAStatic.objLang.LNGTASKID);
                objExcelReport.DataFieldCaption(SyvaNia.RENTERAStatic.objLang.LNGTOTALTASKSPEREXTRA.Replace("[EXTRA]", SyvaNia.RENTERAStatic.objOtherSettings.ExtraField));
                objExcelReport.DataFieldCountFunction();
                objExcelReport.ShowDetail(SyvaNia.RENTERAStatic.objOtherSettings.ExtraField);
                objExcelReport.PivotChart(sheetname1, sheetname2);
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrors = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                // Clear the memory
                System.GC.Collect();
            }
        }

        /// <summary>
        /// Wraps the bar back to zero before it would pass 100. For example, at 95 it resets to 0
        /// and then shows 10.
        /// </summary>
        private void timSP_Tick(System.Object sender, System.EventArgs e)
        {

            // The designer sets no Interval, so the Timer's default applies. The bar's Maximum is
            // also left at its default of 100, which this wrap relies on.
            if (progressBar1.Value + 10 > 100)
            {
                progressBar1.Value = 0;
            }
            progressBar1.Value = progressBar1.Value + 10;
        }

        private void frmStatistics_Paint(System.Object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // The form has no border, so a 2 pixel black frame is drawn around it.
            using (System.Drawing.Pen objPen = new System.Drawing.Pen(System.Drawing.Color.Black, 2))
            {
                e.Graphics.DrawRectangle(objPen, this.DisplayRectangle);
            }

        }

        /// <summary>
        /// Written once in the constructor from the static Is64Bit value.
        /// </summary>
        private bool _Is64Bit;
        /// <summary>
        /// The settings object passed to the constructor, kept for the lifetime of the form.
        /// </summary>
        SyvaNia.cCommonSettings _ObjCommoanSettings;

        #region Designer

        //Form overrides dispose to clean up the component list.
        protected override void Dispose(bool disposing)
        {
            // Disposing the components container also disposes timSP, because the timer was
            // created with that container.
            if (disposing)
            {
                if (!(components == null))
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        //Required by the Windows Form Designer

        internal System.Windows.Forms.Button btnCancle;

        /// <summary>
        /// No Maximum is set in the designer, so it stays at the default of 100, which both the
        /// Increment calls and timSP_Tick assume.
        /// </summary>
        internal System.Windows.Forms.ProgressBar progressBar1;
        internal System.Windows.Forms.Label lblProcess;
        /// <summary>
        /// Shows the current stage text. createExcelReport and DownloadAddSharePointData replace it
        /// as each stage starts.
        /// </summary>
        internal System.Windows.Forms.Label lblLabel2;
        internal System.ComponentModel.IContainer components;
        /// <summary>
        /// Enabled only around the SharePoint copy in createExcelReport. Its Tick handler moves the
        /// bar in steps of 10 and wraps it at 100.
        /// </summary>
        internal System.Windows.Forms.Timer timSP;
        private System.Windows.Forms.Label lblHeading;

        //NOTE: The following procedure is required by the Windows Form Designer
        //It can be modified using the Windows Form Designer.	
        //Do not modify it using the code editor.
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmStatistics));
            this.btnCancle = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lblProcess = new System.Windows.Forms.Label();
            this.lblLabel2 = new System.Windows.Forms.Label();
            this.timSP = new System.Windows.Forms.Timer(this.components);
            this.lblHeading = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnCancle
            // 
            this.btnCancle.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancle.Location = new System.Drawing.Point(306, 92);
            this.btnCancle.Name = "btnCancle";
            this.btnCancle.Size = new System.Drawing.Size(75, 23);
            this.btnCancle.TabIndex = 9;
            this.btnCancle.Text = "LNGCANCEL";
            this.btnCancle.UseVisualStyleBackColor = true;
            this.btnCancle.Click += new System.EventHandler(this.btnCancle_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(20, 49);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(361, 18);
            this.progressBar1.TabIndex = 8;
            // 
            // lblProcess
            // 
            this.lblProcess.AutoSize = true;
            this.lblProcess.BackColor = System.Drawing.Color.Transparent;
            this.lblProcess.Location = new System.Drawing.Point(17, 105);
            this.lblProcess.Name = "lblProcess";
            this.lblProcess.Size = new System.Drawing.Size(98, 13);
            this.lblProcess.TabIndex = 7;
            this.lblProcess.Text = "LNGPLEASEWAIT";
            // 
            // lblLabel2
            // 
            this.lblLabel2.BackColor = System.Drawing.Color.Transparent;
            this.lblLabel2.Location = new System.Drawing.Point(18, 76);
            this.lblLabel2.Name = "lblLabel2";
            this.lblLabel2.Size = new System.Drawing.Size(358, 15);
            this.lblLabel2.TabIndex = 6;
            this.lblLabel2.Text = "label2";
            // 
            // timSP
            // 
            this.timSP.Tick += new System.EventHandler(this.timSP_Tick);
            // 
            // lblHeading
            // 
            this.lblHeading.AutoSize = true;
            this.lblHeading.BackColor = System.Drawing.Color.Transparent;
            this.lblHeading.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblHeading.Location = new System.Drawing.Point(17, 9);
            this.lblHeading.Name = "lblHeading";
            this.lblHeading.Size = new System.Drawing.Size(173, 15);
            this.lblHeading.TabIndex = 10;
            this.lblHeading.Text = "LNGKTMEXCELREPORTS";
            // 
            // frmStatistics
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = global::RENTERASettings.Properties.Resources._1024X768;
            this.CancelButton = this.btnCancle;
            this.ClientSize = new System.Drawing.Size(395, 127);
            this.Controls.Add(this.lblHeading);
            this.Controls.Add(this.btnCancle);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lblProcess);
            this.Controls.Add(this.lblLabel2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmStatistics";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.frmStatistics_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.frmStatistics_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        #endregion
    }
}
