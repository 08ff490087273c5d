/*
 * Runs the archive dialog: a hosted web page calls this form's public methods through script to
 * read saved options and the configured calendars, then starts an archive run. Startup follows a
 * fixed order: Load checks Outlook bitness, a timer starts a worker that loads the common
 * settings, and only after that is the page loaded with this form as its scripting object. On
 * confirmation the form works out a date window and makes sure an Access or SQL Server archive is
 * reachable. A background worker then copies matching appointments into the archive, optionally
 * builds pivot workbooks, saves the options and exits the process.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using taltadex;
using CBCommonCodes;
using System.Runtime.InteropServices;
using System.Threading;
using System.Web.UI;
using System.Web.Script.Serialization;
using System.ComponentModel;
using System.Security.Permissions;
using System.Security.Principal;
using System.Reflection;
using System.Web;
using System.IO.Compression;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using Microsoft.Win32;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.FileIO;
using Microsoft.VisualBasic.CompilerServices;
using Exception = System.Exception;
using Application = System.Windows.Forms.Application;

namespace CBArchiveLoader
{
    [ComVisible(true), PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
	public partial class ExportToDB : Form
	{
		/// <summary>
		/// Set up in ExportToDB_Load with ExitOnOutlookClose switched on, so the process ends when
		/// Outlook closes; it is held in a field so the object stays reachable while the form
		/// lives.
		/// </summary>
		cOutlookCloseEventHandler ObjOLClose;
		/// <summary>
		/// Common settings loaded by StartupCode on the settings worker. Every later step reads the
		/// calendar list, project caption, supply lists and connection info from it, and
		/// CreateDatabase or the sharing dialog can replace its connection info.
		/// </summary>
		cSettings objCommonSetting;

		/// <summary>
		/// Window of dates for the run, computed by ArchiveOk from the export option and passed to
		/// ExtractAppointments on the archive worker.
		/// </summary>
		public DateTime dteStartDate;
		public DateTime dteEndDate;
		
		#region Variables
		/// <summary>
		/// Checked between calendars and between appointments to stop the extract loops; it is
		/// reset to false at the end of a run and, when set, suppresses the summary message box.
		/// </summary>
		bool blnCancel;
		/// <summary>
		/// Executable folder, set in StartupCode; the Access archive, DBConnection.txt and both
		/// report workbooks are all looked up here.
		/// </summary>
		public string strApplicationPath;
        /// <summary>
        /// Whether this process is the 64-bit build; compared at load time with the bitness of the
        /// installed Outlook.
        /// </summary>
        bool _Is64bitExe;

        /// <summary>
        /// Created on the first Loader(true) call and reused for every later show or hide.
        /// </summary>
        cAddLoader objLoader;
		/// <summary>
		/// Mirrors of the page's controls: GetParameters fills them from stored settings, ArchiveOk
		/// overwrites them with the page's values, and SubSaveSettings writes them back after a
		/// completed run.
		/// </summary>
		int cmbYear;
        int cmbMonth;
        int cmbExportOption;
        int cmbCurrent;
        DateTime dtpStart;
        DateTime dtpEnd;

		/// <summary>
		/// Calendar names ticked on the page, split out of ArchiveOk's second argument;
		/// SearchCalendar matches configured calendars against this list.
		/// </summary>
		string[] lstCalendar;
        /// <summary>
        /// Page options: chbRemoveOutlook allows archived items to be deleted from Outlook, and
        /// chbGenerateExcel adds the two report workbooks at the end of a run.
        /// </summary>
        bool chbRemoveOutlook = false;
        bool chbGenerateExcel = false;
        #endregion
		#region cExcelReport
        /// <summary>
        /// Workbook names; the .xls names are used only when the detected Outlook version is 2003,
        /// and in that case the appointments report builds no pivot tables.
        /// </summary>
        const string ExcelReportAppointment2003 = "CBAppointmentsReports.xls";
        const string ExcelReportCost2003 = "CBCostsReports.xls";
        const string ExcelReportAppointment = "CBAppointmentsReports.xlsx";
        const string ExcelReportCost = "CBCostsReports.xlsx";
        /// <summary>
        /// Report builder shared by both report methods and by FormClosing; each report method
        /// replaces it with a new instance.
        /// </summary>
        cExcelReportWithNewDesign objExcelReport;
        /// <summary>
        /// Sheet names for loaded data. Pivots on both workbooks read from these sheets, and the
        /// field names they use must equal the column aliases produced by the select builders.
        /// </summary>
        const string DatatableAppointments = "Appointments";
        const string DatatableOrder = "Orders";
        bool IsDocCompleted = false;
		#region AppointmentsReportNames
		private string[] AppointmentsReportNames()
		{
			// Like most methods here, it first calls LogAndCheck and returns a neutral value, here
			// null, when that returns false.
			if (!cCommonFunctions.LogAndCheck("AppointmentsReportNames", "CBArchiveLoader.ExportToDB", "", "")) { return null; }
            // Captions of the seven appointment pivots, in the same order as ReportPositions and
            // SubAddress, so entry 0 pairs with cell F4 and link 'T1'!A1. The [PROJECT] token is
            // replaced by the configured project caption, and the first caption is also passed to
            // CheckExistingReport.
            string[] AppointmentsReportNames = {CBStatic.objLang.LNGNUMBEROFPROJECTSPERRESOURCE.Replace("[PROJECT]",objCommonSetting.ProjectCaption),
                                                CBStatic.objLang.LNGPROJECTBOOKEDPERORGANIZER.Replace("[PROJECT]",objCommonSetting.ProjectCaption),
                                                CBStatic.objLang.LNGBOOKEDHORSPERRESOURCE,
                                                CBStatic.objLang.LNGORGANIZERPERBOOKEDRESOURCE,
                                                CBStatic.objLang.LNGRESOURCEBOOKEDPERYEAR,
                                                CBStatic.objLang.LNGAPPOINTMENTPERORGANIZER,
                                                CBStatic.objLang.LNGNUMBEROFRESOURCESPERPROJECT.Replace("[PROJECT]",objCommonSetting.ProjectCaption)};

			return AppointmentsReportNames;
        }
		#endregion
		#region OrderReportNames
		private string[] OrderReportNames()
		{
			if (!cCommonFunctions.LogAndCheck("OrderReportNames", "CBArchiveLoader.ExportToDB", "", "")) { return null; }
            // Captions of the five cost pivots, index-aligned with ReportPositionsOrders and
            // SubAddressOrders and with sheets T1 to T5 filled by getPivotTableOrder1 to 5.
            string[] OrderReportNames = {CBStatic.objLang.LNGCOSTOFRESOURCE,
                                        CBStatic.objLang.LNGCOSTOFRESOURCESANDITEMS,
                                        CBStatic.objLang.LNGCOSTOGITEMSORDERESPERRESOURCE,
                                        CBStatic.objLang.LNGITEMPERORGANIZERNUMBERANDCOST,
                                        CBStatic.objLang.LNGCOSTRESOURCEPERORGANIZER};

			return OrderReportNames;
        }
		#endregion
		#region ReportPosition
		private string[] ReportPositions()
		{
			if (!cCommonFunctions.LogAndCheck("ReportPositions", "CBArchiveLoader.ExportToDB", "", "")) { return null; }
			// Cells for the seven report entries, one on every second row from F4 to F16; the k-th
			// cell pairs with the k-th caption and the k-th link.
			string[] ReportPosition = {"F4",
                                       "F6",
									   "F8",
                                       "F10",
                                       "F12",
									   "F14",
                                       "F16"};

			return ReportPosition;
        }
		#endregion
		#region SubAddress
		private string[] SubAddress()
		{
			if (!cCommonFunctions.LogAndCheck("SubAddress", "CBArchiveLoader.ExportToDB", "", "")) { return null; }
			// Link targets for the report entries; 'T1'!A1 to 'T7'!A1 point at the sheets that
			// getPivotTable1 to getPivotTable7 create.
			string[] SubAddress = {"'T1'!A1",
                                   "'T2'!A1",
								   "'T3'!A1",
                                   "'T4'!A1",
                                   "'T5'!A1",
								   "'T6'!A1",
                                   "'T7'!A1"};

			return SubAddress;
        }
		#endregion
		#region ReportPositionOrders
		private string[] ReportPositionsOrders()
		{
			if (!cCommonFunctions.LogAndCheck("ReportPositionsOrders", "CBArchiveLoader.ExportToDB", "", "")) { return null; }
			// Five-entry form of ReportPositions for the cost workbook, running from F4 to F12.
			string[] ReportPosition = {"F4",
                                       "F6",
									   "F8",
                                       "F10",
                                       "F12"};

			return ReportPosition;
        }
		#endregion
		#region SubAddressOrders
		private string[] SubAddressOrders()
		{
			if (!cCommonFunctions.LogAndCheck("SubAddressOrders", "CBArchiveLoader.ExportToDB", "", "")) { return null; }
			// Five-entry form of SubAddress for the cost workbook's sheets T1 to T5.
			string[] SubAddress = {"'T1'!A1",
                                   "'T2'!A1",
								   "'T3'!A1",
                                   "'T4'!A1",
                                   "'T5'!A1"};

			return SubAddress;
        }
		#endregion
		#region AppointmentDateCellRange
		private List<cExcelDate> AppointmentDateCellRange()
		{
			// Column D gets date formatting because the appointment select puts dteStartDate
			// fourth, after intAppID, strLocation and strSubject in columns A to C. Any exception
			// leaves the list empty instead of failing the report.
			List<cExcelDate> DateRange = new List<cExcelDate>();
			try
			{
				cExcelDate objDate = new cExcelDate();
				objDate.ColumnRange = "D:D";
				objDate.FullDateFormat = false;
				DateRange.Add(objDate);
			}
			catch
			{
			}
			return DateRange;
        }
		#endregion
		#region OrederDateCellRange
		private List<cExcelDate> OrederDateCellRange()
		{
			// Column G is the start-date column of the cost select: intAppID, strOrderItem,
			// numOrderedItems, curRate, strLocation and strSubject fill columns A to F before
			// dteStartDate.
			List<cExcelDate> DateRange = new List<cExcelDate>();
			try
			{
				cExcelDate objDate = new cExcelDate();
				objDate.ColumnRange = "G:G";
				objDate.FullDateFormat = false;
				DateRange.Add(objDate);
			}
			catch
			{
			}
			return DateRange;
        }
		#endregion
		#endregion

		#region Variables for the multithreading
	    /// <summary>
	    /// Progress state shared between threads: the archive worker writes it through
	    /// SetProgressPerameres, and timProgress_Tick reads it on the UI thread every 50 ms and
	    /// passes it to the page.
	    /// </summary>
	    string ProgressText = "";
	    long ProgressMax = 1000;
		long ProgressValue = 1;
		#endregion
        #region Components
		/// <summary>
		/// timStartUP defers startup work until after Load, objBGSettings loads settings off the UI
		/// thread, objBGOk runs the archive, timProgress feeds the page, and btnCancel is the
		/// form's hidden cancel button.
		/// </summary>
		System.Windows.Forms.Timer timStartUP;
		System.ComponentModel.BackgroundWorker objBGSettings;
		public WebBrowser webArchive;
		System.ComponentModel.IContainer components = null;
        System.ComponentModel.BackgroundWorker objBGOk;
		System.Windows.Forms.Timer timProgress;
		Button btnCancel; 
        #endregion
		#region ExportToDB
		public ExportToDB(bool Is64bitExe)
		{
            // Only stores the bitness flag; all real startup happens in ExportToDB_Load and the
            // chain of calls it starts.
            _Is64bitExe = Is64bitExe;
			InitializeComponent();
		}
        #endregion
		#region SubSaveSettings
		private void SubSaveSettings()
		{
			// Persists the option fields under the same keys GetParameters reads. The two booleans
			// are stored as 0 or 1, so ParseIntFromString followed by Convert.ToBoolean reads them
			// back. Any failure is ignored. It is called only at the end of ExtractAppointments,
			// just before the process exits.
			if (!cCommonFunctions.LogAndCheck("SubSaveSettings", "CBArchiveLoader.ExportToDB", "", "")) { return; }
			try
			{
				CBStatic.SetValuesToReg("cmbYear", cmbYear);
				CBStatic.SetValuesToReg("cmbMonth", cmbMonth);
				CBStatic.SetValuesToReg("chkRemoveExportedAppointment", System.Convert.ToInt16(chbRemoveOutlook));
				CBStatic.SetValuesToReg("chkGenerateExcelFile", System.Convert.ToInt16(chbGenerateExcel));
				CBStatic.SetValuesToReg("dtpStart", dtpStart);
				CBStatic.SetValuesToReg("dtpEnd", dtpEnd);
				CBStatic.SetValuesToReg("cmbExportOptions", cmbExportOption);
				CBStatic.SetValuesToReg("cmbCurrent", cmbCurrent);
			}
			catch
			{
			}
        }
		#endregion
		#region CreateDatabaseUsingSharingOption
		private bool CreateDatabaseUsingSharingOption()
		{
			// Shows the sharing dialog so the user can pick Access or SQL Server, then creates the
			// chosen database. Returns true when a database was set up. When the dialog yields no
			// connection info the form is closed and false is returned.
			if (!cCommonFunctions.LogAndCheck("CreateDatabaseUsingSharingOption", "CBArchiveLoader.ExportToDB", "", "")) { return false; }
			try
			{
				bool blDBCreate = false;
				string strInformation;
				string strInformationOne;
				string strAccessName;
				strInformation = "With Calendar Browser a team can share information about bookings. When one team member has made a booking, all " + " members can see it in their PCs.";
				strInformationOne = "Please select how you want to share your project info. Calendar Browser supports all versions of Access and SQL Server. When you select the Access alternative Calendar Browser will create the database for you in the Calendar Browser server folder. If you prefer the SQL Server option, you need to have your own SQL Server, in-house or hosted.";
				strInformationOne = strInformationOne.Replace("project info", "archived appointments");
				strAccessName = "CBAppointments.mdb";
				frmSharingOption objSharing = new frmSharingOption(CBArchiveLoader.Properties.Resources.cblogo, CBArchiveLoader.Properties.Resources.cb);
				objSharing.strAccessName = strAccessName;
				objSharing.MessagetoEnterSQLServerName = CBStatic.objLang.LNGENTERSERVERNAME;
				objSharing.MessagetoEnterDatabaseName = CBStatic.objLang.LNGENTERDATABASENAME;
				objSharing.MessageToEnterUserName = CBStatic.objLang.LNGENTERUSERNAME;
				objSharing.MessageTOEnteryPassword = CBStatic.objLang.LNGENTERPASSWORD;
				// Browsing is off and the default path is the application folder, the same folder
				// where CreateDatabase looks for CBAppointments.mdb on later runs.
				objSharing.AllowBrowsing = false;
				objSharing.DefaultAccessDBPath = strApplicationPath;
				objSharing.strLable1 = strInformation;
				objSharing.strLable2 = strInformationOne;
				objSharing.AccessTextPara1 = "The data will be stored in an Access database in the Calendar Browser network folder.";
				objSharing.SQLTextPara1 = "The data will be stored in an SQL Server database. You may either configure an existing SQL Server database or let Calendar Browser create a new one.";
				objSharing.blnExempleData = false;
				objSharing.blnSPDatabase = false;
				objSharing.ShowDialog();
				if (!((objSharing.objCInfo == null)))
				{
					// The dialog's connection replaces the current one before any creation step,
					// so later steps use it even when creation fails.
					objCommonSetting.objConInfo = objSharing.objCInfo;
					if (objSharing.objCInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSSQLServer)
					{
						cDataLayer objDataLayer = new cDataLayer(objCommonSetting.objConInfo);
						cCBCreateDatabase objCreate = new cCBCreateDatabase(strApplicationPath);
						if (!((objDataLayer == null)))
						{
							// CreateSQLDB runs the CBDB.sql script for the named database. Only
							// when it succeeds is the connection string switched from the master
							// connection to the new database.
							if (objCreate.CreateSQLDB(objCommonSetting.objConInfo.DatabaseName, objDataLayer, "CBDB.sql"))
							{
								objCommonSetting.objConInfo.StrConnectionDBPath = cCommonFunctions.ConvertMasterConnectionToDatabaseConnection(objCommonSetting.objConInfo.StrConnectionDBPath, objCommonSetting.objConInfo.DatabaseName);
								blDBCreate = true;
							}
							else
							{
								blDBCreate = !objCommonSetting.objConInfo.IsNewDataBase;
							}
						}
						// The connection string is written to DBConnection.txt in the application
						// folder whether or not creation succeeded; CreateDatabase reads this file
						// on the next run when no Access file exists. This branch returns true
						// when creation succeeded or an existing database was chosen.
						string strConnection = objCommonSetting.objConInfo.StrConnectionDBPath;
						//Start Save the Location of the SQL Server
						StreamWriter objText = new StreamWriter(strApplicationPath + "\\DBConnection.txt");
						objText.WriteLine(strConnection);
						objText.Close();
					}
					else if (objSharing.objCInfo.ConnectionType == cConnectionInfo.DBConnectionType.AccessMDB)
					{
						// CreaeteArchiveDB builds the Access archive; on success the connection
						// points at CBAppointments.mdb in the application folder, the first place
						// CreateDatabase checks.
						cCBCreateDatabase objCreate = new cCBCreateDatabase(objCommonSetting.objConInfo.StrConnectionDBPath);
						blDBCreate = objCreate.CreaeteArchiveDB();
						if (blDBCreate)
						{
							string DBName = strApplicationPath + "\\CBAppointments.mdb";
							objCommonSetting.objConInfo.StrConnectionDBPath = cCommonFunctions.GetAccessConnectionString(DBName);
						}
						return blDBCreate;
					}
				}
				else
				{
					// No connection info means the dialog was left without a choice, so the form
					// closes and false is returned.
					this.Close();
				}
				return blDBCreate;
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
				return false;
			}
        }
		#endregion
		#region CreateDatabase
		private bool CreateDatabase()
		{
			// Looks for an existing archive before asking the user: an Access file in the
			// application folder takes priority, otherwise DBConnection.txt supplies a SQL Server
			// connection string. If neither exists, or the connection fails, the sharing dialog
			// runs. It returns true when an existing archive connects or the dialog set up a
			// database, so ArchiveOk starts the archive worker only in that case.
			bool blnResult = false;
			if (!cCommonFunctions.LogAndCheck("CreateDatabase", "CBArchiveLoader.ExportToDB", "", "")) { return false; }
			string DBName = "";
			bool blnAccessDB = false;
			string FileConnectionName = "";
			bool blnSQLDB = false;
			try
			{
				DBName = strApplicationPath + "\\CBAppointments.mdb";
				// On a first run there is no connection info yet, so an empty object is created
				// before its type and path are assigned.
				if (objCommonSetting.objConInfo == null)
				{
					objCommonSetting.objConInfo = new cConnectionInfo();
				}
				if (System.IO.File.Exists(DBName))
				{
					//If File Exist that is Access File
					blnAccessDB = true;
					objCommonSetting.objConInfo.ConnectionType = cConnectionInfo.DBConnectionType.AccessMDB;
					objCommonSetting.objConInfo.StrConnectionDBPath = cCommonFunctions.GetAccessConnectionString(DBName);
				}
				else
				{
					FileConnectionName = strApplicationPath + "\\DBConnection.txt";
					if (System.IO.File.Exists(FileConnectionName))
					{
						//If File Exist that is SQL SErver
						blnSQLDB = true;
						objCommonSetting.objConInfo.ConnectionType = cConnectionInfo.DBConnectionType.MSSQLServer;
						string strConnection = System.IO.File.ReadAllText(FileConnectionName);
						objCommonSetting.objConInfo.StrConnectionDBPath = strConnection;
					}
				}
				if (blnSQLDB || blnAccessDB)
				{
					cDataLayer objDataLayer = new cDataLayer(objCommonSetting.objConInfo);
					// A failed connection hands over to the sharing dialog, which may create a new
					// database or replace the connection.
					if (!objDataLayer.Connect())
					{
						blnResult = CreateDatabaseUsingSharingOption();
					}
					else
					{
						objDataLayer.CloseConnection();
						blnResult = true;
					}
				}
				else
				{
					blnResult = CreateDatabaseUsingSharingOption();
				}
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
			return blnResult;
        }
		#endregion
		#region TotalDays
		public int TotalDays(int intMonth)
		{
			// Days in a month numbered 1 to 12: 31 for months 1, 3, 5, 7, 8, 10 and 12; for month
			// 2, 29 when the current year divides by 4 and 28 otherwise; 30 for every other value,
			// including values outside 1 to 12. Example: month 4 falls to the default and gives
			// 30. ArchiveOk uses it to find the last day of the previous month.
			int intDays = 0;
			if (!cCommonFunctions.LogAndCheck("btnCancelCalendarList_Click", "CBArchiveLoader.ExportToDB", "", "")) { return 0; }
			try
			{
				switch (intMonth)
				{
					case 1:
					case 3:
					case 5:
					case 7:
					case 8:
					case 10:
					case 12:
						intDays = 31;
						break;
					case 2:
						if ((DateTime.Now.Year % 4) == 0)
						{
							intDays = 29;
						}
						else
						{
							intDays = 28;
                        }
						break;
					default:
						intDays = 30;
                        break;
                }
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
			return intDays;
        }
		#endregion
		#region ExtractAppointments
		private void ExtractAppointments(DateTime dteStartDate, DateTime dteEndDate)
		{
			// Runs on the objBGOk worker. It copies every selected calendar's appointments in the
			// window into the archive, optionally deletes them from Outlook, shows a summary,
			// optionally builds both reports, saves the options and ends the process. It returns
			// early, without exiting, when the connection fails or nothing was found.
			cDataLayer objDataLayer = null;
			if (!cCommonFunctions.LogAndCheck("ExtractAppointments", "CBArchiveLoader.ExportToDB", "", "")) { return; }
			try
			{
				Dictionary<string, cOutlookBooking> cOutlookbooking;
				cOutlookBooking objApp = null;
				MAPIFolder oufFolder = null;
				AppointmentItem objOlAppItem = null;
				Microsoft.Office.Interop.Outlook.RecurrencePattern objOlAppRecurr = null;
				long lngCals = 0;
				long lngNumApps = 0;
				long lngNumAppsExp = 0;
				long lngNumAppsDel = 0;
				string strCalendar;
				string strNotes = "";
                cResourceDescription objTempObj = null;
                cRedemption objRedemptionCommon = null;
				bool blnDelOutlook;

				// Read once into a local, so the whole run uses the same removal setting.
				if (this.chbRemoveOutlook)
				{
					blnDelOutlook = true;
				}
				else
				{
					blnDelOutlook = false;
				}
				// One Redemption helper, one database writer and one data layer serve all
				// calendars. If the connection fails the method returns silently, and the worker's
				// completion handler re-enables the page button.
				objRedemptionCommon = new cRedemption();
				cDBConnection objDbconnection = new cDBConnection(objCommonSetting);
				objDataLayer = new cDataLayer(objCommonSetting.objConInfo);
				if ((!objDataLayer.Connect()))
				{
					return;
				}
				// Walks every configured calendar and keeps only those ticked on the page;
				// SearchCalendar compares names without regard to case. lngCals counts the
				// calendars that matched.
				foreach (cResourceDescription tmpLoopVar_objTempObj in objCommonSetting.Calendars.Values)
				{
					if (blnCancel)
					{
						break;
					}
					objTempObj = tmpLoopVar_objTempObj;
					strCalendar = objTempObj.ResourceName;
					long lngAppCount = 0;
					if ((SearchCalendar(strCalendar)))
					{
						oufFolder = objTempObj.GetOutlookFolder(false);
						lngCals = (lngCals + 1);
                        // GetBookingInfo returns this calendar's bookings, keyed by position and
                        // already de-duplicated; their count becomes the progress maximum for the
                        // calendar.
                        cOutlookbooking = GetBookingInfo(oufFolder, dteStartDate, dteEndDate, strCalendar);
						lngNumApps = cOutlookbooking.Count;
                        objApp = new cOutlookBooking(objCommonSetting);
                        SetProgressPerameres(lngNumApps, 0, CBStatic.objLang.LNGCALENDAR + ":" + strCalendar);
                        foreach (string strItem in cOutlookbooking.Keys)
						{
							if (blnCancel)
							{
								break;
							}
							lngAppCount = (lngAppCount + 1);
                            objApp = cOutlookbooking[strItem];
							SetProgressPerameres(lngNumApps, lngAppCount, CBStatic.objLang.LNGCALENDAR + ":" + strCalendar + " " + lngAppCount + " (" + lngNumApps + ") " + objApp.Subject);

                            // Each booking is reopened in Outlook by EntryID and StoreID, because
                            // reading the notes and deleting the item both need a live
                            // AppointmentItem.
							objOlAppItem = (AppointmentItem)cCommonFunctions.OutlookApp.GetNamespace("MAPI").GetItemFromID(objApp.EntryID, objApp.StoreID);
							// For a recurring booking the ID opens the series, so the occurrence
							// at the booking's StartDate is fetched instead. If GetOccurrence
							// throws, the item becomes null and the booking is skipped without
							// being counted.
							if (objApp.IsReccurring)
							{
								if (!(objOlAppItem == null))
								{
									objOlAppRecurr = objOlAppItem.GetRecurrencePattern();
                                    try
                                    {
                                        objOlAppItem = objOlAppRecurr.GetOccurrence(objApp.StartDate);
                                    }
                                    catch
                                    {
                                        objOlAppItem = null;
                                    }
								}
							}
							else
							{
								objOlAppItem = (AppointmentItem)cCommonFunctions.OutlookApp.GetNamespace("MAPI").GetItemFromID(objApp.EntryID, objApp.StoreID);
							}
							if ((objOlAppItem != null))
							{
								// lngNumAppsExp counts every booking reopened in Outlook, whether
								// or not the database accepted it.
								lngNumAppsExp = (lngNumAppsExp + 1);
								strNotes = objRedemptionCommon.GetAppointmentnotes(objOlAppItem);
								bool blnAdded = false;
								bool blnRemoved = false;
                                // AddDBRow writes the booking with its notes and supply data and
                                // reports back through blnAdded and blnRemoved. The summary counts
                                // blnAdded results under the duplicate label and reports the
                                // remainder as exported.
                                objDbconnection.AddDBRow(objCommonSetting.Supply, objCommonSetting.SupplyRemvoed, objApp, objTempObj, strNotes, dteStartDate, out blnAdded, out blnRemoved, objDataLayer);
								if (blnAdded)
								{
									lngNumAppsDel = (lngNumAppsDel + 1);
								}
								// The Outlook item is deleted only when the user asked for removal
								// and AddDBRow set blnRemoved.
								if ((blnDelOutlook & blnRemoved))
								{
									objOlAppItem.Delete();
								}
							}
						}
					}
				}
				objDataLayer.CloseConnection();
				// When nothing was reopened, the user is told there were no appointments and the
				// method returns. No exit happens, so objBGOk_RunWorkerCompleted then re-enables
				// the page button.
				if (lngNumAppsExp == 0)
				{
					cCommonFunctions.ShowMessageBox(CBStatic.objLang.LNGNOAPPOINTMENT, MessageBoxButtons.OK);
					return;
				}
				// Example: 12 bookings reopened, 3 of them reported as added, gives 12 as the
				// total, 12 - 3 = 9 as exported and 3 as duplicates.
				string strMessage = CBStatic.objLang.LNGARCHIVINGCOMPLETED + "\n\n----------------------------\n" + CBStatic.objLang.LNGSUMMARY + ":\n----------------------------\n" + CBStatic.objLang.LNGDATESAPPOINTMENTS + lngNumAppsExp + "\n" + CBStatic.objLang.LNGAPPOINTMENTSEXPORTEDTODB + (lngNumAppsExp - lngNumAppsDel) + "\n" + CBStatic.objLang.LNGDUPLICATEDBAPPPOINTMENTS + lngNumAppsDel;
                // Reports are built only when requested. Both workbooks query the archive tables
                // without a date filter, so they include rows from earlier runs as well.
                if (chbGenerateExcel)
				{
					if (lngNumAppsExp != 0)
					{
						createExcelReporttblApp();
						createExcelReporttblOrders();
						strMessage += "\n----------------------------\n" + CBStatic.objLang.LNGSERVERFOLDERREPORT.Replace("[PRODUCT]", cCommonFunctions.ProductName).Replace("<BR>", Environment.NewLine);
					}
				}
				if (!blnCancel)
				{
					cCommonFunctions.ShowMessageBox(strMessage, MessageBoxButtons.OK);
				}
				blnCancel = false;
				cOutlookbooking = null;
				if ((oufFolder != null))
				{
					Marshal.ReleaseComObject(oufFolder);
				}
				if ((objOlAppItem != null))
				{
					Marshal.ReleaseComObject(objOlAppItem);
				}
				if ((objOlAppRecurr != null))
				{
					Marshal.ReleaseComObject(objOlAppRecurr);
				}
				// Options are saved only after a run reaches this point. The process then exits,
				// so the worker's completion handler never runs after a successful archive.
				SubSaveSettings();
				System.Environment.Exit(0);
			}
			catch (Exception excErr)
			{
				// On failure the connection is closed and the error logged; the exception is
				// consumed here, so the worker completes normally.
				if ((! (objDataLayer == null)))
				{
					objDataLayer.CloseConnection();
				}
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
		}
		#endregion
		
        #region SetProgressPerameres
		private void SetProgressPerameres(long PMax, long PVal, string PText)
		{
			// Sets the three shared progress fields in one place: PMax is the bar's maximum, PVal
			// its position and PText the label. For example, (9, 3, text) shows the third of nine
			// report steps.
			try
			{
				ProgressMax = PMax;
				ProgressValue = PVal;
				ProgressText = PText;
			}
			catch
			{
			}
		}
		#endregion
		#region SearchCalendar
		private bool SearchCalendar(string strCalendar)
		{
			// Whole-name match of a calendar against the page's selection, ignoring case. It
			// returns false when nothing matches, and also when lstCalendar is null, because the
			// resulting exception is logged and blnFound stays false.
			bool blnFound = false;
			string[] tmpLoopVar0 = lstCalendar;
			if (!cCommonFunctions.LogAndCheck("SearchCalendar", "CBArchiveLoader.ExportToDB", "", "")) { return false; }
			try
			{
				foreach (string strLoop in lstCalendar)
				{
					if ((strCalendar.ToLower() == strLoop.ToLower()))
					{
						blnFound = true;
						break;
					}
				}
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
			return blnFound;
        }
		#endregion
		
		#region Loader
		private void Loader(bool ShowLoader)
		{
			// Shows or hides the wait overlay. The overlay object is created on the first show,
			// and a hide before any show does nothing.
			if (!cCommonFunctions.LogAndCheck("Loader", "CBArchiveLoader.Forms.ExportToDB", "", "")){return;}
			try
			{
				if ((objLoader == null & ShowLoader))
				{
					objLoader = new cAddLoader(this, 12);
				}
				if (ShowLoader)
				{
					objLoader.ShowLoader(CBStatic.objLang.LNGPLEASEWAIT, cCommonFunctions.ProductName);
				}
				if (ShowLoader == false & !(objLoader == null))
				{
					objLoader.HideLoader();
				}
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }

		}
		#endregion
		
		#region StartupCode
		private void StartupCode()
		{
			// Runs on the objBGSettings worker thread. It loads the common settings from the
			// application folder, passing false for the five trailing flags. When no settings come
			// back, or no Outlook application is available, the application is asked to exit.
			if (!cCommonFunctions.LogAndCheck("StartupCode", "CBArchive.ExportToDB", "", "")){return;}
			try
			{
				strApplicationPath = Application.StartupPath;
				MAPIFolder strOutlook = null;
				cCBFolders obJRoot = null;
                cLoadCommonSettings objCommonSettings = new cLoadCommonSettings();
                objCommonSetting = objCommonSettings.LoadSettings(this.strApplicationPath, ref strOutlook, ref obJRoot, false, false, false, false, false);
				if ((objCommonSetting == null || cCommonFunctions.OutlookApp == null))
				{
                    Application.Exit();
				}
            }
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }

        }
		#endregion

		#region ExportToDB_Load
		private void ExportToDB_Load(System.Object sender, System.EventArgs e)
		{
			// The browser stays hidden until its page has loaded; webArchive_DocumentCompleted
			// makes it visible.
			webArchive.Visible = false;
			ObjOLClose = new cOutlookCloseEventHandler();
			ObjOLClose.ExitOnOutlookClose = true;
			// Shared product details are set before the first LogAndCheck call of this method.
			cCommonFunctions.ApplicationVersion = Assembly.GetExecutingAssembly().GetName().Version.ToString();
			cCommonFunctions.ApplicationName = "Calendar Browser Archive";
			cCommonFunctions.ProductName = "Calendar Browser";
			cCommonFunctions.IsExe = true;
			if (!cCommonFunctions.LogAndCheck("ExportToDB_Load", "CBArchiveLoader.ExportToDB", "", "")) { return; }
			try
			{
				// The build must match Outlook's bitness. On a mismatch the other build is started
				// from the same folder and this process exits: the 64-bit build starts
				// CBArchive.exe, and the 32-bit build starts CBArchive64.exe.
				cCommonFunctions.Is64Bit = cCommonFunctions.Is64BitOutlookInstalled();
				if (cCommonFunctions.Is64Bit != _Is64bitExe)
				{
					string strExePath = CBStatic.GetStartupPath();
					if (_Is64bitExe)
					{
						strExePath += "\\CBArchive.exe";
					}
					else
					{
						strExePath += "\\CBArchive64.exe";
					}
					cCommonFunctions.ExecuteApplication(strExePath, "", false);
					System.Environment.Exit(0);
				}
				this.BringToFront();
				// The rest of startup runs in timStartUP_Tick, which fires from the message loop
				// after Load returns.
				timStartUP.Enabled = true;
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
			}
		}
		#endregion

		#region timStartUP_Tick
		private void timStartUP_Tick(System.Object sender, System.EventArgs e)
		{
			// Disables itself first, so the startup sequence runs only once. The language object
			// is set before the title and the loader text need it, and the settings then load on
			// objBGSettings.
			timStartUP.Enabled = false;
			if (!cCommonFunctions.LogAndCheck("timStartup_Tick", "CBArchiveLoader.ExportToDB", "", "")) { return; }
			try
			{
				CBStatic.setLangObject();
				this.Text = "Calendar Browser " + CBStatic.objLang.LNGARCHIVE;
				Loader(true);
				objBGSettings.RunWorkerAsync();
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
			}
		}
		#endregion

		#region objBGSettings_DoWork
		private void objBGSettings_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
			try
			{
				StartupCode();
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
			}
		}
		#endregion

		#region objBGSettings_RunWorkerCompleted
		private void objBGSettings_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// Runs on the UI thread once the settings are loaded. It exposes this form to the
			// page's script and navigates to CBArchive.html; ObjectForScripting needs the
			// ComVisible attribute that the class carries. The script-callable methods read
			// objCommonSetting, which is loaded by this point.
			try
			{
				webArchive.ObjectForScripting = this;
				webArchive.Navigate(CBStatic.GetCBHTMLPath("CBArchive.html"));
			}
			catch
			{
			}
		}
		#endregion

		public string LoadSettings(string message)
		{
			// Script entry point driven by a command string. "Cancel" ends the process at once.
			// "LoadSetting" serializes the configured calendars to JSON, writes the same text to
			// CBJSONSettings.txt in the startup folder and returns it. Any other text, or any
			// failure, returns an empty string.
			try
			{
				if ((message == "Cancel"))
				{
					System.Environment.Exit(0);
				}
				JavaScriptSerializer objJSSerializer = new JavaScriptSerializer();
				string strCalendarList = "";

				if ((message == "LoadSetting"))
				{
                    strCalendarList = objJSSerializer.Serialize(objCommonSetting.Calendars);
                    //Adding the Calendar Name in the text files
                    bool blnWrite = true;
                    System.IO.StreamWriter sw1 = System.IO.File.CreateText(System.IO.Path.Combine(Application.StartupPath, "CBJSONSettings.txt"));
                    sw1.Write(strCalendarList);
                    sw1.Flush();
                    sw1.Close();
                    sw1 = null;
                    return strCalendarList;
				}
				return "";
			}
			catch
			{
				return "";
			}
		}

		public string GetParameters()
		{
			// Script entry point returning the saved options as one pipe-separated string, in the
			// order ArchiveOk parses: generate-Excel, remove-from-Outlook, export option, year,
			// month, start date, end date and current-period choice. Booleans appear as True or
			// False and dates as yyyy-MM-dd. Missing values fall back to option 0, the current
			// year, month 5, five days ago and today. Any failure returns an empty string.
			try
			{
				cmbExportOption = cCommonFunctions.ParseIntFromString(CBStatic.GetValuesFromReg("cmbExportOptions"), 0);
                cmbYear = cCommonFunctions.ParseIntFromString(CBStatic.GetValuesFromReg("cmbYear"), DateTime.Now.Year);
				// A stored year below 15 is replaced by the current year.
				if (cmbYear < 15)
				{
					cmbYear = DateTime.Now.Year;
				}
                cmbMonth = cCommonFunctions.ParseIntFromString(CBStatic.GetValuesFromReg("cmbMonth"), 5);
				chbRemoveOutlook = Convert.ToBoolean(cCommonFunctions.ParseIntFromString(CBStatic.GetValuesFromReg("chkRemoveExportedAppointment"), 0));
				chbGenerateExcel = Convert.ToBoolean(cCommonFunctions.ParseIntFromString(CBStatic.GetValuesFromReg("chkGenerateExcelFile"), 0));
				dtpStart = cCommonFunctions.ParseDateFromString(CBStatic.GetValuesFromReg("dtpStart"), DateTime.Now.AddDays(-5));
				dtpEnd = cCommonFunctions.ParseDateFromString(CBStatic.GetValuesFromReg("dtpEnd"), DateTime.Now);
                try
                {
                    cmbCurrent = cCommonFunctions.ParseIntFromString(CBStatic.GetValuesFromReg("cmbCurrent"), 0);
                }
                catch
                {
                    cmbCurrent = 0;
                }
                return chbGenerateExcel + "|" + chbRemoveOutlook + "|" + cmbExportOption + "|" + cmbYear + "|" + cmbMonth + "|" + dtpStart.ToString("yyyy-MM-dd") + "|" + dtpEnd.ToString("yyyy-MM-dd") + "|" + cmbCurrent;
			}
			catch
			{
				return "";
			}
        }
		
		#region ArchiveOk
		public void ArchiveOk(string parameters, string calendars)
		{
			// Script entry point for the archive action. calendars holds the selected names joined
			// by a fixed separator token, and parameters uses GetParameters' pipe layout. A
			// missing field or an unparsable value throws, is logged, and nothing starts.
			try
			{
				lstCalendar = calendars.Split(new string[]{"@TALTADEXSEPERATOR@"}, System.StringSplitOptions.None);
				string[] paramater = parameters.Split('|');
				bool blnfromDatabase = false;
				string strMessage = CBStatic.objLang.LNGATLEASTONECALENDAR;
				strMessage = strMessage.Replace("<BR>", Environment.NewLine);
				chbGenerateExcel = System.Convert.ToBoolean(paramater[0]);
				chbRemoveOutlook = System.Convert.ToBoolean(paramater[1]);
				cmbExportOption = System.Convert.ToInt32(paramater[2]);
				cmbYear = System.Convert.ToInt32(paramater[3]);
				cmbMonth = System.Convert.ToInt32(paramater[4]);
				dtpStart = System.Convert.ToDateTime(paramater[5]);
				dtpEnd = System.Convert.ToDateTime(paramater[6]);
				cmbCurrent = System.Convert.ToInt32(paramater[7]);
				// Option 0 archives from a fixed early start date to the end of the chosen month,
				// option 1 uses the page's two dates, and option 2 picks the previous week or the
				// previous month, counted from today.
				switch (cmbExportOption)
				{
					case 0:
						dteStartDate = System.Convert.ToDateTime("01/01/1950");
						// DateSerial with month + 1, then one day back, gives the last day of the
						// chosen month. Month 5 gives day 1 of month 6, then the 31st of month 5;
						// month 12 rolls over to January of the next year and back to 31 December.
						dteEndDate = DateAndTime.DateSerial(cmbYear, (cmbMonth + 1), 1);
						dteEndDate = dteEndDate.AddDays(-1);
						break;
					case 1:
						dteStartDate = dtpStart;
						dteEndDate = dtpEnd;
						break;
					case 2:
						switch (cmbCurrent)
						{
							case 0:
								// Weekday counts Sunday as 1. Subtracting Weekday - 1 days reaches
								// this week's Sunday, and adding 7 - Weekday reaches its Saturday;
								// on a Wednesday (4) that is 3 days back and 3 forward. Both ends
								// then move back 7 days, giving last week's Sunday to Saturday.
								// The time of day is kept here, and GetBookingInfo widens both
								// ends to whole days.
								dteStartDate = DateAndTime.DateAdd("d", -(DateAndTime.Weekday(DateAndTime.Now, FirstDayOfWeek.Sunday) - 1), DateAndTime.Now);
								dteEndDate = DateAndTime.DateAdd("d", 7 - DateAndTime.Weekday(DateAndTime.Now, FirstDayOfWeek.Sunday), DateAndTime.Now);
								dteStartDate = DateAndTime.DateAdd("d", -7, dteStartDate);
								dteEndDate = DateAndTime.DateAdd("d", -7, dteEndDate);
								break;
							case 1:
								// The first day of this month, moved back one month, gives the
								// first day of the previous month; its last day comes from
								// TotalDays, so a previous month 4 ends on day 30.
								dteStartDate = DateAndTime.DateSerial(DateAndTime.Year(DateAndTime.Now), DateAndTime.Month(DateAndTime.Now), 1);
								dteStartDate = DateAndTime.DateAdd("m", -1, dteStartDate);
								dteEndDate = DateAndTime.DateSerial(DateAndTime.Year(dteStartDate), DateAndTime.Month(dteStartDate), TotalDays(DateAndTime.Month(dteStartDate)));
								break;
						}
						break;
                }
				// The archive worker starts only when CreateDatabase returns true. The progress
				// timer starts with it and keeps pushing progress to the page until the process
				// exits.
				bool blnCreateDB = CreateDatabase();
                if (blnCreateDB)
                {
                    timProgress.Enabled = true; //Starting Timer
                    objBGOk.RunWorkerAsync();
                }
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
        }
		#endregion

		#region objBGOk_DoWork
		private void objBGOk_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
		{
            // Runs the whole archive on the worker thread. Any exception that escapes
            // ExtractAppointments is swallowed, so the completion handler still runs.
            try
            {
                ExtractAppointments(dteStartDate, dteEndDate);
            }
            catch
            {
            }
        }
        #endregion
		#region objBGOk_RunWorkerCompleted
		private void objBGOk_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
		{
			// Reached only when ExtractAppointments returns without exiting the process; it calls
			// the page's enableButton with "Y" so the user can run again.
			if ((!cCommonFunctions.LogAndCheck("objBGOk_RunWorkerCompleted", "CBArchiveLoader.ExportToDB", "", ""))){return;}
			try
			{
				webArchive.Document.InvokeScript("enableButton", new object[] {"Y"});
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
		}

        #endregion

		private void webArchive_DocumentCompleted(System.Object sender, System.Windows.Forms.WebBrowserDocumentCompletedEventArgs e)
		{
			// Fires once the page has finished loading: it hides the wait overlay and reveals the
			// browser.
			if ((!cCommonFunctions.LogAndCheck("webPages_DocumentCompleted", "CBArchiveLoader.ExportToDB", "", ""))) { return; }
			try
			{
				Loader(false);
                webArchive.Visible = true;
            }
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
        }

		#region timProgress_Tick
		private void timProgress_Tick(object sender, System.EventArgs e)
		{
			// Every 50 ms, forwards the latest maximum, value and text to the page's
			// startProgressbar function; any failure is ignored.
			try
			{
				webArchive.Document.InvokeScript("startProgressbar", new object[] {ProgressMax, ProgressValue, ProgressText});
			}
			catch
			{
			}
        }
		#endregion

        public void createExcelReporttblApp()
		{
			// Builds the appointments workbook from tblAppointments. If the .xlsx already exists,
			// CheckExistingReport decides the mode: true renames the old file and builds new
			// pivots, false refreshes the existing pivot tables. A missing file also leads to new
			// pivots.
			if (!cCommonFunctions.LogAndCheck("createExcelReporttblApp", "CBArchiveLoader.ExportToDB", "", "")){return;}
			try
			{
				SetProgressPerameres(1000, 1, CBStatic.objLang.LNGEXCELREPORTFORAPPOINTMENTS);
                string strSQL = "";
                // Starts as true, so a first run without a workbook builds the pivot tables.
                bool overWrite = true;
                if (System.IO.File.Exists(strApplicationPath + "\\" + "CBAppointmentsReports.xlsx"))
                {
                    overWrite = CheckExistingReport(CBStatic.objLang.LNGNUMBEROFPROJECTSPERRESOURCE.Replace("[PROJECT]",objCommonSetting.ProjectCaption), ExcelReportAppointment);
                    if (overWrite)
                    {
                        // The old report is kept next to the new one under its full name plus " -
                        // ", a yyyyMMddHHmmss timestamp and a further .xlsx extension.
                        System.IO.File.Move(strApplicationPath + "\\" + "CBAppointmentsReports.xlsx", strApplicationPath + "\\" + "CBAppointmentsReports.xlsx" + " - " + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xlsx");
                    }
                }
                strSQL = getSelectCommandtblApp();
                // Outlook 2003 gets the .xls workbook name, and the pivot steps below are skipped
                // for it, so only the data sheet is produced.
                if (cCommonFunctions.ObjOutlookVersion != cCommonFunctions.OutlookVersion.Outlook_2003)
                {
                    objExcelReport = new cExcelReportWithNewDesign(CBStatic.objLang.LNGHOME, CBStatic.objLang.LNGCBREPORTSAPP.Replace("[PRODUCT]", cCommonFunctions.ProductName), strApplicationPath, ExcelReportAppointment, objCommonSetting.objConInfo, cCommonFunctions.ObjOutlookVersion, CBArchiveLoader.Properties.Resources.CB48x48);
                }
                else
                {
                    objExcelReport = new cExcelReportWithNewDesign(CBStatic.objLang.LNGHOME, CBStatic.objLang.LNGCBREPORTSAPP.Replace("[PRODUCT]", cCommonFunctions.ProductName), strApplicationPath, ExcelReportAppointment2003, objCommonSetting.objConInfo, cCommonFunctions.ObjOutlookVersion, CBArchiveLoader.Properties.Resources.CB48x48);
                }
                string strDatabaseWrite = "";
                // The connection string reaches the report only for Access or SQL Server
                // connections; any other type passes an empty string.
                if (objCommonSetting.objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.AccessMDB || objCommonSetting.objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSSQLServer)
                {
                    strDatabaseWrite = objCommonSetting.objConInfo.StrConnectionDBPath;
                }
                // If either the workbook or the data load fails, the Excel instance is released
                // and the method returns at once.
                if (!objExcelReport.CreateWorkBook(ReportPositions(), SubAddress(), AppointmentsReportNames(), CBStatic.objLang.LNGEXCELOBJECTERROR.Replace("<BR>", System.Environment.NewLine)))
				{
					objExcelReport.KillExcelObject(true);
					return;
				}
                // Loads the query result into the Appointments sheet at A1 and formats column D as
                // dates.
                if (!objExcelReport.createExcelReport(DatatableAppointments, "A1", strDatabaseWrite, strSQL, AppointmentDateCellRange()))
                {
					objExcelReport.KillExcelObject(true);
					return;
				}
                if (cCommonFunctions.ObjOutlookVersion != cCommonFunctions.OutlookVersion.Outlook_2003)
                {
                    System.Windows.Forms.Application.DoEvents();
                    if (overWrite)
                    {
                        // Progress runs from 1 to 9: seven pivots, then RemoveUnwantedSheet and
                        // SavePivotTable.
                        SetProgressPerameres(9, 1, CBStatic.objLang.LNGEXCELREPORTFORAPPOINTMENTS);
                        getPivotTable1();
                        SetProgressPerameres(9, 2, CBStatic.objLang.LNGEXCELREPORTFORAPPOINTMENTS);
                        getPivotTable2();
                        SetProgressPerameres(9, 3, CBStatic.objLang.LNGEXCELREPORTFORAPPOINTMENTS);
                        getPivotTable3();
                        SetProgressPerameres(9, 4, CBStatic.objLang.LNGEXCELREPORTFORAPPOINTMENTS);
                        getPivotTable4();
                        SetProgressPerameres(9, 5, CBStatic.objLang.LNGEXCELREPORTFORAPPOINTMENTS);
                        getPivotTable5();
                        SetProgressPerameres(9, 6, CBStatic.objLang.LNGEXCELREPORTFORAPPOINTMENTS);
                        getPivotTable6();
                        SetProgressPerameres(9, 7, CBStatic.objLang.LNGEXCELREPORTFORAPPOINTMENTS);
                        getPivotTable7();
                        SetProgressPerameres(9, 8, CBStatic.objLang.LNGEXCELREPORTFORAPPOINTMENTS);
                        objExcelReport.RemoveUnwantedSheet(10);
                        objExcelReport.SavePivotTable();
                        SetProgressPerameres(9, 9, CBStatic.objLang.LNGEXCELREPORTFORAPPOINTMENTS);
                    }
                    else
                    {
                        SetProgressPerameres(1000, 1, CBStatic.objLang.LNGEXCELREPORTFORAPPOINTMENTS);
                        // Existing pivot tables keep their layout and only pick up the current
                        // archive rows.
                        objExcelReport.RefreshPivotTables();
                        SetProgressPerameres(9, 9, CBStatic.objLang.LNGEXCELREPORTFORAPPOINTMENTS);
                    }
                }
                objExcelReport.KillExcelObject(true);
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
		}
		#region getSelectCommandtblApp
        private string getSelectCommandtblApp()
		{
			// Builds the select for the appointment data sheet. Each alias is a localized caption
			// wrapped in @#@ and @##@ placeholders. These become [ and ] for Access or single
			// quotes for SQL Server, so captions with spaces work on both: a caption Start date
			// becomes [Start date] or 'Start date'. The aliases are the field names the pivot
			// methods use, so changing a caption changes both. There is no WHERE clause, so the
			// whole table is read.
			if ((!cCommonFunctions.LogAndCheck("getSQLSelectCommandtblApp", "CBArchiveLoader.ExportToDB", "", ""))){ return ""; }
			try
			{
				string strCom;
				strCom = "";
				strCom = strCom + " Select";
				strCom = strCom + " tblAppointments.intAppID as @#@" + CBStatic.objLang.LNGAPPOINTMENTS + "@##@,";
				strCom = strCom + " tblAppointments.strLocation as @#@" + CBStatic.objLang.LNGCALENDAR + "@##@,";
				strCom = strCom + " tblAppointments.strSubject as @#@" + CBStatic.objLang.LNGSUBJECT + "@##@,";
				strCom = strCom + " tblAppointments.dteStartDate as @#@" + CBStatic.objLang.LNGDATE + "@##@,";
				strCom = strCom + " tblAppointments.intHours as @#@" + CBStatic.objLang.LNGHOURS + "@##@,";
                strCom = strCom + " tblAppointments.strProject as @#@" + objCommonSetting.ProjectCaption + "@##@,";

				strCom = strCom + " tblAppointments.strBookedBy as @#@" + CBStatic.objLang.LNGORGANIZER + "@##@,";
				strCom = strCom + " tblAppointments.strMonthName as @#@" + CBStatic.objLang.LNGMONTH + "@##@,";
				strCom = strCom + " tblAppointments.strWeekdayName as @#@" + CBStatic.objLang.LNGWEEKDAY + "@##@ ";
				strCom = strCom + " From tblAppointments";

				if (objCommonSetting.objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.AccessMDB)
				{
					strCom = strCom.Replace("@#@", "[").Replace("@##@", "]");
				}
				else if (objCommonSetting.objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSSQLServer)
				{
					strCom = strCom.Replace("@#@", "'").Replace("@##@", "'");
				}
				return strCom;
            }
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
				return "";
			}
        }
		#endregion
		#region getQuerytblAppOrderReport
        private string getQuerytblAppOrderReport()
		{
			// Second select for the cost workbook's Orders sheet. Rate is curRate plus curRate2,
			// and total cost adds curOrdersRate on top; for example, 100, 20 and 15 give a rate of
			// 120 and a total of 135.
			if ((!cCommonFunctions.LogAndCheck("getAccessSelectCommandtblApp", "CBArchiveLoader.ExportToDB", "", ""))){ return ""; }
			try
			{
				string strCom;
				strCom = "";
				strCom = strCom + " Select";
				strCom = strCom + " tblAppointments.intAppID as @#@" + CBStatic.objLang.LNGAPPOINTMENTS + "@##@,";
				strCom = strCom + " tblAppointments.strLocation as @#@" + CBStatic.objLang.LNGCALENDAR + "@##@,";
				strCom = strCom + " tblAppointments.strSubject as @#@" + CBStatic.objLang.LNGSUBJECT + "@##@,";
				strCom = strCom + " tblAppointments.intHours as @#@" + CBStatic.objLang.LNGHOURS + "@##@,";
                strCom = strCom + " tblAppointments.strProject as @#@" + objCommonSetting.ProjectCaption + "@##@,";
				strCom = strCom + " tblAppointments.strBookedBy as @#@" + CBStatic.objLang.LNGORGANIZER + "@##@,";
				strCom = strCom + " tblAppointments.curRate + tblAppointments.curRate2 as @#@" + CBStatic.objLang.LNGRATE + "@##@,";
				strCom = strCom + " tblAppointments.curRate + tblAppointments.curRate2 + tblAppointments.curOrdersRate as @#@" + CBStatic.objLang.LNGTOTALCOST + "@##@ ";
				strCom = strCom + " From tblAppointments";

				if (objCommonSetting.objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.AccessMDB)
				{
					strCom = strCom.Replace("@#@", "[").Replace("@##@", "]");
				}
				else if (objCommonSetting.objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSSQLServer)
				{
					strCom = strCom.Replace("@#@", "'").Replace("@##@", "'");
				}
				return strCom;
            }
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
				return "";
			}
        }
		#endregion
		#region getPivotTable1
        private void getPivotTable1()
		{
			// Pivot on sheet T1: rows by calendar, then project, counting appointment IDs, so each
			// cell shows how many appointments a calendar has per project. Every field name must
			// match an alias from getSelectCommandtblApp.
			if (!cCommonFunctions.LogAndCheck("getPivotTable1", "CBArchiveLoader.ExportToDB", "", "")){return;}
			try
			{
                objExcelReport.getPivotTable(DatatableAppointments, CBStatic.objLang.LNGNUMBEROFPROJECTSPERRESOURCE.Replace("[PROJECT]",objCommonSetting.ProjectCaption), "T1");
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGCALENDAR);
                objExcelReport.PivotTableRowField(objCommonSetting.ProjectCaption);
				objExcelReport.PivotTableDataField(CBStatic.objLang.LNGAPPOINTMENTS);
				objExcelReport.DataFieldCountFunction();
                objExcelReport.DataFieldCaption(CBStatic.objLang.LNGNUMBEROFPROJECTS.Replace("[PROJECT]", objCommonSetting.ProjectCaption));
				objExcelReport.ShowDetail(CBStatic.objLang.LNGCALENDAR);
                objExcelReport.PivotChart("T1", "G1");
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
        }
		#endregion
		#region getPivotTable2
        private void getPivotTable2()
		{
			// Pivot on T2: organizer, then project rows, counting appointments, with the same
			// count caption as T1.
			if (!cCommonFunctions.LogAndCheck("getPivotTable2", "CBArchiveLoader.ExportToDB", "", "")){return;}
			try
			{
                objExcelReport.getPivotTable(DatatableAppointments, CBStatic.objLang.LNGPROJECTBOOKEDPERORGANIZER.Replace("[PROJECT]", objCommonSetting.ProjectCaption), "T2");
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGORGANIZER);
                objExcelReport.PivotTableRowField(objCommonSetting.ProjectCaption);
				objExcelReport.PivotTableDataField(CBStatic.objLang.LNGAPPOINTMENTS);
				objExcelReport.DataFieldCountFunction();
                objExcelReport.DataFieldCaption(CBStatic.objLang.LNGNUMBEROFPROJECTS.Replace("[PROJECT]", objCommonSetting.ProjectCaption));
				objExcelReport.ShowDetail(CBStatic.objLang.LNGORGANIZER);
                objExcelReport.PivotChart("T2", "G2");
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
        }
		#endregion
		#region getPivotTable3
        private void getPivotTable3()
		{
			// Pivot on T3: calendar, then subject rows, summing the Hours column, so each row
			// shows booked hours; details are expanded for calendar and organizer.
			if (!cCommonFunctions.LogAndCheck("getPivotTable3", "CBArchiveLoader.ExportToDB", "", "")){return;}
			try
			{
				objExcelReport.getPivotTable(DatatableAppointments, CBStatic.objLang.LNGBOOKEDHORSPERRESOURCE, "T3");
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGCALENDAR);
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGSUBJECT);
				objExcelReport.PivotTableDataField(CBStatic.objLang.LNGHOURS);
				objExcelReport.DataFieldSumFunctionForFirst();
				objExcelReport.DataFieldCaption(CBStatic.objLang.LNGBOOKEDHRS);
				objExcelReport.ShowDetail(CBStatic.objLang.LNGCALENDAR);
				objExcelReport.ShowDetail(CBStatic.objLang.LNGORGANIZER);
                objExcelReport.PivotChart("T3", "G3");
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
        }
		#endregion
		#region getPivotTable4
        private void getPivotTable4()
		{
			// Pivot on T4: counts appointments per calendar and organizer.
			if (!cCommonFunctions.LogAndCheck("getPivotTable4", "CBArchiveLoader.ExportToDB", "", "")){return;}
			try
			{
				objExcelReport.getPivotTable(DatatableAppointments, CBStatic.objLang.LNGORGANIZERPERBOOKEDRESOURCE, "T4");
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGCALENDAR);
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGORGANIZER);
				objExcelReport.PivotTableDataField(CBStatic.objLang.LNGAPPOINTMENTS);
				objExcelReport.DataFieldCountFunction();
				objExcelReport.DataFieldCaption(CBStatic.objLang.LNGNUMBEROFORGANIZERS);
				objExcelReport.ShowDetail(CBStatic.objLang.LNGCALENDAR);
                objExcelReport.PivotChart("T4", "G4");
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
        }
		#endregion
		 #region getPivotTable5
        private void getPivotTable5()
		{
			// Pivot on T5: date, then calendar rows, counting appointments. The date field gets
			// number formatting via cell A6 and is expanded at the years and date levels.
			if (!cCommonFunctions.LogAndCheck("getPivotTable5", "CBArchiveLoader.ExportToDB", "", "")){return;}
			try
			{
				objExcelReport.getPivotTable(DatatableAppointments, CBStatic.objLang.LNGRESOURCEBOOKEDPERYEAR, "T5");
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGDATE);
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGCALENDAR);
				objExcelReport.PivotTableDataField(CBStatic.objLang.LNGAPPOINTMENTS);
				objExcelReport.DataFieldCountFunction();
				objExcelReport.DataFieldCaption(CBStatic.objLang.LNGTOTALNUMOFRESOURCES);
				objExcelReport.NumberFormate(CBStatic.objLang.LNGDATE, "A6");
				objExcelReport.ShowDetail(CBStatic.objLang.LNGYEARS);
				objExcelReport.ShowDetail(CBStatic.objLang.LNGDATE);
                objExcelReport.PivotChart("T5", "G5");
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
        }
		#endregion
        #region getPivotTable6
        private void getPivotTable6()
		{
			// Pivot on T6: counts appointments per organizer and subject.
			if (!cCommonFunctions.LogAndCheck("getPivotTable6", "CBArchiveLoader.ExportToDB", "", "")){return;}
			try
			{
				objExcelReport.getPivotTable(DatatableAppointments, CBStatic.objLang.LNGAPPOINTMENTPERORGANIZER, "T6");
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGORGANIZER);
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGSUBJECT);
				objExcelReport.PivotTableDataField(CBStatic.objLang.LNGAPPOINTMENTS);
				objExcelReport.DataFieldCountFunction();
				objExcelReport.DataFieldCaption(CBStatic.objLang.LNGNUMOFAPPOINTMENTPERORGANIZER);
				objExcelReport.ShowDetail(CBStatic.objLang.LNGORGANIZER);
                objExcelReport.PivotChart("T6", "G6");
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
        }
		#endregion
        #region getPivotTable7
        private void getPivotTable7()
		{
			// Pivot on T7: project, then calendar rows, counting appointments, the reverse nesting
			// of T1.
			if (!cCommonFunctions.LogAndCheck("getPivotTable7", "CBArchiveLoader.ExportToDB", "", "")){return;}
			try
			{
                objExcelReport.getPivotTable(DatatableAppointments, CBStatic.objLang.LNGNUMBEROFRESOURCESPERPROJECT.Replace("[PROJECT]", objCommonSetting.ProjectCaption), "T7");
                objExcelReport.PivotTableRowField(objCommonSetting.ProjectCaption);
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGCALENDAR);
				objExcelReport.PivotTableDataField(CBStatic.objLang.LNGAPPOINTMENTS);
				objExcelReport.DataFieldCountFunction();
				objExcelReport.DataFieldCaption(CBStatic.objLang.LNGTOTALNUMOFRESOURCES);
                objExcelReport.ShowDetail(objCommonSetting.ProjectCaption);
                objExcelReport.PivotChart("T7", "G7");
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
        }
		#endregion

		#region createExcelReporttblOrders
        public void createExcelReporttblOrders()
		{
			// Builds the cost workbook from two data loads: the order-appointment join goes into
			// the Appointments sheet at A1 with column G as dates, and the appointment cost query
			// goes into the Orders sheet at N1 with no date columns. Pivots are built only when
			// CBCostsReports.xlsx is absent; otherwise the existing pivot tables are refreshed.
			// There is no rename step here.
			if (!cCommonFunctions.LogAndCheck("createExcelReporttblOrders", "CBArchiveLoader.ExportToDB", "", "")){return;}
			try
			{
				SetProgressPerameres(1000, 1, CBStatic.objLang.LNGEXCELREPORTFORORDERS);
                string strSQL = "";
                strSQL = getSelectCommandtblOrders();
                if (cCommonFunctions.ObjOutlookVersion != cCommonFunctions.OutlookVersion.Outlook_2003)
                {
                    objExcelReport = new cExcelReportWithNewDesign(CBStatic.objLang.LNGHOME, CBStatic.objLang.LNGCBREPORTSCOST.Replace("[PRODUCT]", cCommonFunctions.ProductName), strApplicationPath, ExcelReportCost, objCommonSetting.objConInfo, cCommonFunctions.ObjOutlookVersion, CBArchiveLoader.Properties.Resources.CB48x48);
                }
                else
                {
                    objExcelReport = new cExcelReportWithNewDesign(CBStatic.objLang.LNGHOME, CBStatic.objLang.LNGCBREPORTSCOST.Replace("[PRODUCT]", cCommonFunctions.ProductName), strApplicationPath, ExcelReportCost2003, objCommonSetting.objConInfo, cCommonFunctions.ObjOutlookVersion, CBArchiveLoader.Properties.Resources.CB48x48);
                }
                string strDatabaseWrite = "";
                if (objCommonSetting.objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.AccessMDB || objCommonSetting.objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSSQLServer)
                {
                    strDatabaseWrite = objCommonSetting.objConInfo.StrConnectionDBPath;
                }
				#region Dummy Table
                if (!objExcelReport.CreateWorkBook(ReportPositionsOrders(), SubAddressOrders(), OrderReportNames(), CBStatic.objLang.LNGEXCELOBJECTERROR.Replace("<BR>", System.Environment.NewLine)))
				{
					objExcelReport.KillExcelObject(true);
					return;
                }
                if (!objExcelReport.createExcelReport(DatatableAppointments, "A1", strDatabaseWrite, strSQL, OrederDateCellRange()))
                {
					objExcelReport.KillExcelObject(true);
					return;
				}
				#endregion
				string strQuery = "";
                strQuery = getQuerytblAppOrderReport();
				#region tblOrders
                if (!objExcelReport.createExcelReport(DatatableOrder, "N1", strDatabaseWrite, strQuery, new List<cExcelDate>()))
				{
					objExcelReport.KillExcelObject(true);
					return;
				}
				#endregion
                System.Windows.Forms.Application.DoEvents();
                if ((!System.IO.File.Exists(strApplicationPath + "\\" + "CBCostsReports.xlsx")))
                {
                    // Progress runs from 1 to 8: five pivots, sheet cleanup and save.
                    SetProgressPerameres(8, 1, CBStatic.objLang.LNGEXCELREPORTFORORDERS);
					getPivotTableOrder1();
                    SetProgressPerameres(8, 2, CBStatic.objLang.LNGEXCELREPORTFORORDERS);
					getPivotTableOrder2();
                    SetProgressPerameres(8, 3, CBStatic.objLang.LNGEXCELREPORTFORORDERS);
					getPivotTableOrder3();
                    SetProgressPerameres(8, 4, CBStatic.objLang.LNGEXCELREPORTFORORDERS);
					getPivotTableOrder4();
                    SetProgressPerameres(8, 5, CBStatic.objLang.LNGEXCELREPORTFORORDERS);
					getPivotTableOrder5();
                    SetProgressPerameres(8, 6, CBStatic.objLang.LNGEXCELREPORTFORORDERS);
					objExcelReport.RemoveUnwantedSheet(8);
                    SetProgressPerameres(8, 7, CBStatic.objLang.LNGEXCELREPORTFORORDERS);
					objExcelReport.SavePivotTable();
                    SetProgressPerameres(8, 8, CBStatic.objLang.LNGEXCELREPORTFORORDERS);
                }
                else
                {
                    SetProgressPerameres(1000, 1, CBStatic.objLang.LNGEXCELREPORTFORORDERS);
                    objExcelReport.RefreshPivotTables();
                    SetProgressPerameres(8, 8, CBStatic.objLang.LNGEXCELREPORTFORORDERS);
                }
                objExcelReport.KillExcelObject(true);
            }
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
		}
		#endregion
		#region getSelectCommandtblOrders
        private string getSelectCommandtblOrders()
		{
			// Joins tblOrders with tblAppointments on intAppID, so only appointments with order
			// lines appear, one row per line. The last column is rate times quantity rounded to
			// two decimals; for example, 12.345 × 2 gives 24.69. For SQL Server that caption first
			// passes through GetSafeDBInsertCommand. The placeholders become brackets or quotes,
			// as in the other selects.
			if ((!cCommonFunctions.LogAndCheck("getAccessSelectCommandtblOrders", "CBArchiveLoader.ExportToDB", "", ""))){ return ""; }
			try
			{
				string strCom;
				strCom = "";
				strCom = strCom + " Select";
				strCom = strCom + " tblOrders.intAppID as @#@" + CBStatic.objLang.LNGAPPOINTMENTS + "@##@,";
				strCom = strCom + " tblOrders.strOrderItem as @#@" + CBStatic.objLang.LNGITEM + "@##@,";
				strCom = strCom + " tblOrders.numOrderedItems as @#@" + CBStatic.objLang.LNGNUMBER + "@##@,";
				strCom = strCom + " tblOrders.curRate as @#@" + CBStatic.objLang.LNGRATE + "@##@,";
				strCom = strCom + " tblAppointments.strLocation as @#@" + CBStatic.objLang.LNGCALENDAR + "@##@,";
				strCom = strCom + " tblAppointments.strSubject as @#@" + CBStatic.objLang.LNGSUBJECT + "@##@,";
				strCom = strCom + " tblAppointments.dteStartDate as @#@" + CBStatic.objLang.LNGDATE + "@##@,";
				strCom = strCom + " tblAppointments.strMonthName as @#@" + CBStatic.objLang.LNGMONTH + "@##@,";
				strCom = strCom + " tblAppointments.strWeekdayName as @#@" + CBStatic.objLang.LNGDAY + "@##@,";
				strCom = strCom + " tblAppointments.strProject as @#@" + objCommonSetting.ProjectCaption + "@##@,";
				strCom = strCom + " tblAppointments.strBookedBy as @#@" + CBStatic.objLang.LNGORGANIZER + "@##@,";
				if (objCommonSetting.objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.AccessMDB)
				{
					strCom = strCom + " Round((tblOrders.curRate * tblOrders.numOrderedItems),2) as @#@" + CBStatic.objLang.LNGCOSTSUPPLIES + "@##@";
				}
				else
				{
					strCom = strCom + " Round((tblOrders.curRate * tblOrders.numOrderedItems),2) as @#@" + cCommonFunctions.GetSafeDBInsertCommand(CBStatic.objLang.LNGCOSTSUPPLIES) + "@##@";
				}
				strCom = strCom + " From tblOrders, tblAppointments";
				strCom = strCom + " where tblOrders.intAppID=tblAppointments.intAppID ";

				if (objCommonSetting.objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.AccessMDB)
				{
					strCom = strCom.Replace("@#@", "[").Replace("@##@", "]");
				}
				else if (objCommonSetting.objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSSQLServer)
				{
					strCom = strCom.Replace("@#@", "'").Replace("@##@", "'");
				}

				return strCom;
            }
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
				return "";
			}
        }
		#endregion
		#region getPivotTableOrder1
        private void getPivotTableOrder1()
		{
			// Reads the Orders sheet: calendar, organizer and subject rows summing the Rate column
			// (curRate plus curRate2).
			if (!cCommonFunctions.LogAndCheck("getPivotTableOrder1", "CBArchiveLoader.ExportToDB", "", "")){return;}
			try
			{
                objExcelReport.getPivotTable(DatatableOrder, CBStatic.objLang.LNGCOSTOFRESOURCE, "T1");
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGCALENDAR);
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGORGANIZER);
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGSUBJECT);
				objExcelReport.PivotTableDataField(CBStatic.objLang.LNGRATE);
				objExcelReport.DataFieldSumFunctionForFirst();
				objExcelReport.DataFieldCaption(CBStatic.objLang.LNGCOSTOFRESOURCE);
				objExcelReport.ShowDetail(CBStatic.objLang.LNGCALENDAR);
				objExcelReport.ShowDetail(CBStatic.objLang.LNGORGANIZER);
                objExcelReport.PivotChart("T1", "G1");
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
        }
		#endregion
		#region getPivotTableOrder2
        private void getPivotTableOrder2()
		{
			// Same rows as T1, summing Total cost, which is the rate plus curOrdersRate.
			if (!cCommonFunctions.LogAndCheck("getPivotTableOrder2", "CBArchiveLoader.ExportToDB", "", "")){return;}
			try
			{
                objExcelReport.getPivotTable(DatatableOrder, CBStatic.objLang.LNGCOSTOFRESOURCESANDITEMS, "T2");
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGCALENDAR);
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGORGANIZER);
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGSUBJECT);
				objExcelReport.PivotTableDataField(CBStatic.objLang.LNGTOTALCOST);
				objExcelReport.DataFieldSumFunctionForFirst();
				objExcelReport.DataFieldCaption(CBStatic.objLang.LNGCOSTOFRESOURCESANDITEMS);
				objExcelReport.ShowDetail(CBStatic.objLang.LNGCALENDAR);
				objExcelReport.ShowDetail(CBStatic.objLang.LNGORGANIZER);
                objExcelReport.PivotChart("T2", "G2");
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
        }
		#endregion
		#region getPivotTableOrder3
        private void getPivotTableOrder3()
		{
			if (!cCommonFunctions.LogAndCheck("getPivotTableOrder3", "CBArchiveLoader.ExportToDB", "", "")){return;}
			// Reads this workbook's Appointments sheet, which holds the order join, because the
			// Item and supplies-cost columns exist only there; it sums supply cost per calendar
			// and item.
			try
			{
                objExcelReport.getPivotTable(DatatableAppointments, CBStatic.objLang.LNGCOSTOGITEMSORDERESPERRESOURCE, "T3");
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGCALENDAR);
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGITEM);
				objExcelReport.PivotTableDataField(CBStatic.objLang.LNGCOSTSUPPLIES);
				objExcelReport.DataFieldSumFunctionForFirst();
				objExcelReport.DataFieldCaption(CBStatic.objLang.LNGCOST);
				objExcelReport.ShowDetail(CBStatic.objLang.LNGCALENDAR);
				objExcelReport.ShowDetail(CBStatic.objLang.LNGORGANIZER);
                objExcelReport.PivotChart("T3", "G3");
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
        }
		#endregion
		#region getPivotTableOrder4
        private void getPivotTableOrder4()
		{
			if (!cCommonFunctions.LogAndCheck("getPivotTableOrder4", "CBArchiveLoader.ExportToDB", "", "")){return;}
			// Also reads the join: organizer, calendar and item rows with two sums, supplies cost
			// and item count, captioned as cost and quantity.
			try
			{
				objExcelReport.getPivotTable(DatatableAppointments, CBStatic.objLang.LNGITEMPERORGANIZERNUMBERANDCOST, "T4");
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGORGANIZER);
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGCALENDAR);
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGITEM);
				objExcelReport.PivotTableDataField(CBStatic.objLang.LNGCOSTSUPPLIES);
				objExcelReport.PivotTableDataField(CBStatic.objLang.LNGNUMBER);
				objExcelReport.DataFieldSumFunctionForFirst();
				objExcelReport.DataFieldSumFunctionForSecond();
				objExcelReport.DataFieldCaption(CBStatic.objLang.LNGCOST);
				objExcelReport.DataFieldCaptionSecond(CBStatic.objLang.LNGQUANTITY);
				objExcelReport.ShowDetail(CBStatic.objLang.LNGORGANIZER);
				objExcelReport.ShowDetail(CBStatic.objLang.LNGCALENDAR);
                objExcelReport.PivotChart("T4", "G4");
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
        }
		#endregion
		#region getPivotTableOrder5
        private void getPivotTableOrder5()
		{
			// Reads the Orders sheet: an organizer-first view of T1, summing Rate per organizer,
			// calendar and subject.
			if (!cCommonFunctions.LogAndCheck("getPivotTableOrder5", "CBArchiveLoader.ExportToDB", "", "")){return;}
			try
			{
                objExcelReport.getPivotTable(DatatableOrder, CBStatic.objLang.LNGCOSTRESOURCEPERORGANIZER, "T5");
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGORGANIZER);
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGCALENDAR);
				objExcelReport.PivotTableRowField(CBStatic.objLang.LNGSUBJECT);
				objExcelReport.PivotTableDataField(CBStatic.objLang.LNGRATE);
				objExcelReport.DataFieldSumFunctionForFirst();
				objExcelReport.DataFieldCaption(CBStatic.objLang.LNGCOSTOFRESOURCE);
				objExcelReport.ShowDetail(CBStatic.objLang.LNGORGANIZER);
				objExcelReport.ShowDetail(CBStatic.objLang.LNGCALENDAR);
                objExcelReport.PivotChart("T5", "G5");
			}
			catch (Exception excErr)
			{
				cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
        }
		#endregion

		#region ExportToDB_FormClosing
		private void ExportToDB_FormClosing(System.Object eventSender, System.Windows.Forms.FormClosingEventArgs eventArgs)
		{
            // Releases the Excel instance of any report still held, for example after a report
            // step returned early.
            if (objExcelReport != null)
            {
                objExcelReport.KillExcelObject(true);
                objExcelReport = null;
            }
        }
		#endregion


		#region btnCancel_Click
		private void btnCancel_Click(System.Object eventSender, System.EventArgs eventArgs)
		{
			// The button is 1 by 1 pixel, transparent and set as the form's CancelButton, so
			// pressing Esc ends the process at once.
			System.Environment.Exit(0);
        }
		#endregion

		#region Dispose
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion

		#region InitializeComponent
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportToDB));
			this.webArchive = new System.Windows.Forms.WebBrowser();
			this.timStartUP = new System.Windows.Forms.Timer(this.components);
			
			this.objBGSettings = new System.ComponentModel.BackgroundWorker();
			this.objBGOk = new System.ComponentModel.BackgroundWorker();
			this.timProgress = new System.Windows.Forms.Timer(this.components);
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			//
			//webArchive
			//
			this.webArchive.Dock = System.Windows.Forms.DockStyle.Fill;
			this.webArchive.Location = new System.Drawing.Point(0, 0);
			this.webArchive.MinimumSize = new System.Drawing.Size(20, 20);
			this.webArchive.Name = "webArchive";
			this.webArchive.ScrollBarsEnabled = false;
			this.webArchive.Size = new System.Drawing.Size(505, 395);
			this.webArchive.TabIndex = 0;
			this.webArchive.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.webArchive_DocumentCompleted);
			//
			//timStartUP
			//
			this.timStartUP.Tick += new System.EventHandler(this.timStartUP_Tick);
			//
			//objBGSettings
			//
			this.objBGSettings.DoWork += new System.ComponentModel.DoWorkEventHandler(this.objBGSettings_DoWork);
			this.objBGSettings.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.objBGSettings_RunWorkerCompleted);

			this.objBGOk.DoWork += new System.ComponentModel.DoWorkEventHandler(this.objBGOk_DoWork);
			this.objBGOk.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.objBGOk_RunWorkerCompleted);
			//
			// timProgress
			//
			this.timProgress.Interval = 50;
			this.timProgress.Tick += new System.EventHandler(this.timProgress_Tick);
			
			//
			//btnCancel
			//
			this.btnCancel.BackColor = System.Drawing.Color.Transparent;
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.ForeColor = System.Drawing.Color.Transparent;
			this.btnCancel.Location = new System.Drawing.Point(252, 204);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(1, 1);
			this.btnCancel.TabIndex = 2;
			this.btnCancel.UseVisualStyleBackColor = false;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			//
			//ExportToDB
			//
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(505, 395);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.webArchive);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "ExportToDB";
			this.Text = "Calendar Browser Archive";
			this.Load += new System.EventHandler(this.ExportToDB_Load);
			this.ResumeLayout(false);
		}
        #endregion

        #region GetBookingInfo
        private Dictionary<string, cOutlookBooking> GetBookingInfo(MAPIFolder oufFolder, DateTime dteStart, DateTime dteEnd, string strCalendar)
		{
			// Reads one calendar folder's items in the window through Redemption and turns each
			// into a cOutlookBooking, dropping duplicates. It returns null when LogAndCheck
			// refuses.
			cOutlookBooking objApp1 = null;
			Dictionary<string, cOutlookBooking> Outlookbooking = new Dictionary<string, cOutlookBooking>();
			Dictionary<string, string> OutlookbookingString = new Dictionary<string, string>();
			int lngApp = 0;
            if (!cCommonFunctions.LogAndCheck("GetBookingInfo", "CBArchiveLoader.cFindCalData", "", "")) { return null; }
            try
            {
                cRedemption objRedemptionCommon = new cRedemption();
                Redemption.RDOAppointmentItem objOlAppItem = null;
                dynamic olApp = null;
                // The start moves to midnight and the end to 23:59 of their days, so whole days
                // are covered even when the window came with a time of day.
                dteStart = new DateTime(dteStart.Year, dteStart.Month, dteStart.Day, 0, 0, 0);
                dteEnd = new DateTime(dteEnd.Year, dteEnd.Month, dteEnd.Day, 23, 59, 0);
                Redemption.RDOItems objolItems = objRedemptionCommon.GetActivityinTimeRange(((oufFolder.EntryID)), ((oufFolder.StoreID)), dteStart, dteEnd);
                if ((objolItems != null))
                {
                    lngApp = 1;
                    // Redemption items are 1-based, so the loop runs from 1 to Count inclusive.
                    while (!(lngApp > objolItems.Count))
                    {
                        SetProgressPerameres(objolItems.Count, lngApp, CBStatic.objLang.LNGREADINGAPP.Replace("[CALENDAR]", strCalendar));
                        objOlAppItem = (Redemption.RDOAppointmentItem)objolItems.Item(lngApp);
                        objApp1 = new cOutlookBooking(objCommonSetting);
                        // Each item is reopened through the Outlook session so GetAppData reads an
                        // Outlook object; a meeting request is swapped for its calendar
                        // appointment with GetAssociatedAppointment(false).
                        olApp = cCommonFunctions.OutlookApp.Session.GetItemFromID(objOlAppItem.EntryID, Type.Missing);
                        if (olApp.MessageClass == "IPM.Schedule.Meeting.Request")
                        {
                            olApp = olApp.GetAssociatedAppointment(false);
                        }
                        objApp1.GetAppData(olApp);
                        // For recurring items, start and end come from the Redemption item instead
                        // of GetAppData; ExtractAppointments later passes this StartDate to
                        // GetOccurrence.
                        if ((objOlAppItem.IsRecurring | objApp1.IsReccurring))
                        {
                            objApp1.StartDate = objOlAppItem.Start;
                            objApp1.EndDate = objOlAppItem.End;
                        }
                        // Duplicates by UniqueKey are dropped, and the second dictionary serves
                        // only as a set of seen keys. Results are keyed by position, so keys can
                        // skip numbers: items 1, 2 and 3, with 2 duplicating 1, give keys "1" and
                        // "3".
                        if ((!OutlookbookingString.ContainsKey(objApp1.UniqueKey())))
                        {
                            Outlookbooking.Add(Convert.ToString(lngApp), objApp1);
                            OutlookbookingString.Add(objApp1.UniqueKey(), "Blah");

                        }
                        lngApp++;
                    }
                }
                if ((objolItems != null))
                {
                    Marshal.ReleaseComObject(objolItems);
                }
                if ((objOlAppItem != null))
                {
                    Marshal.ReleaseComObject(objOlAppItem);
                }

                if (olApp != null)
                {
                    Marshal.ReleaseComObject(olApp);

                }
            }
            catch (Exception excErr)
            {
                cErrorHandling objerr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excErr);
            }
			// After an exception, the bookings collected so far are still returned.
			return Outlookbooking;
        }
        #endregion

        public int LngPhraseLCID()
		{
			// Returns the LCID of the loaded language, or 0 when the language object is missing or
			// the call fails.
			try
			{
				return CBStatic.objLang.objMultiLang.GetLCID();
            }
			catch
			{
				return 0;
			}
		}




	}
}
#pragma warning restore 169
