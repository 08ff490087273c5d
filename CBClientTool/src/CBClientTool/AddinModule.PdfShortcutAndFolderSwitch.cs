/*
 * Copies an appointment onto the temporary item used by the PDF export and connects the keyboard
 * shortcut, command bar button and export timer to ExportToPDF. It also reloads Calendar Browser
 * group settings after the explorer switches folders. The folder-switch event only enables
 * timAfterFolderSwitch. The tick then disables the timer, detaches the previous folder monitor and
 * calls LoadCBGroupSettings for the newly selected folder.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Outlook = Microsoft.Office.Interop.Outlook;
using AddinExpress.OL;
using System.Diagnostics;
using System.Data.SqlClient;
using Microsoft.Win32;
using AddinExpress.MSO;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;
using taltadex;
using System.Security.Cryptography;
using taltadex.OutlookCode;
using CBCommonCodes;


namespace CBClientTool
{
	public partial class AddinModule : ADXAddinModule
	{

		/// <summary>
		/// Returns true once the copy has been saved. Any exception shows the LNGPRINTSHORTCUT
		/// message and returns false, which makes the caller skip the export.
		/// </summary>
		private bool SetAppProperties(ref Outlook._AppointmentItem ouiExportApp, Outlook._AppointmentItem objItem)
		{
			try {
				taltadex.cRedemption objRedemtionAppointment = new taltadex.cRedemption();
				bool blnIsRDO = true;
				dynamic objSourceItem = null;
				string strEntryID = "";

				try {
					strEntryID = objItem.EntryID;
				} catch {
				}


				bool blnIsItemRecurring = false;

				try {
					blnIsItemRecurring = objItem.IsRecurring;
				} catch {
				}

				// A saved, non-recurring item is read through a Redemption RDO item found by its
				// EntryID. Recurring items, or items without an EntryID, are read directly from
				// the Outlook item.
				if (!(String.IsNullOrEmpty(strEntryID)) && !blnIsItemRecurring) {
					objSourceItem = objRedemtionAppointment.GetRDOItem(objItem.EntryID, "");
				} else {
					blnIsRDO = false;
					objSourceItem = objItem;
				}

				ouiExportApp.ReminderSet = false;

				string strSubject = objSourceItem.Subject;
				ouiExportApp.Subject = strSubject;
				string strBody = objSourceItem.Body;
				// A null body, location or categories value becomes an empty string before it is
				// assigned.
				if (string.IsNullOrEmpty(strBody)) {
					strBody = "";
				}
				ouiExportApp.Body = strBody;
				string strLocation = objSourceItem.Location;
				if (strLocation == null) {
					strLocation = "";
				}
				ouiExportApp.Location = strLocation;
				ouiExportApp.Start = objSourceItem.Start;
				ouiExportApp.End = objSourceItem.End;
				string strCategories = objSourceItem.Categories;
				if (strCategories == null) {
					strCategories = "";
				}
				ouiExportApp.Categories = strCategories;


				// A recurring source has its pattern copied field by field. Interval, Instance,
				// DayOfMonth, DayOfWeekMask and MonthOfYear are copied only when non-zero;
				// otherwise the export pattern keeps its own value.
				if (objSourceItem.IsRecurring) {
					Outlook.RecurrencePattern rpItem = objSourceItem.GetRecurrencePattern();
					Outlook.RecurrencePattern rpExport = ouiExportApp.GetRecurrencePattern();

					rpExport.PatternStartDate = rpItem.PatternStartDate;
					rpExport.RecurrenceType = rpItem.RecurrenceType;
					// Start and end times are copied only for timed events, and errors while doing
					// so are ignored.
					if (!objSourceItem.AllDayEvent) {
						try {
							rpExport.StartTime = rpItem.StartTime;
							rpExport.EndTime = rpItem.EndTime;
						} catch {
						}
					}
					rpExport.Duration = rpItem.Duration;

					if (rpItem.Interval != 0) {
						rpExport.Interval = rpItem.Interval;
					}
					if (rpItem.Instance != 0) {
						rpExport.Instance = rpItem.Instance;
					}
					if (rpItem.DayOfMonth != 0) {
						rpExport.DayOfMonth = rpItem.DayOfMonth;
					}
					if (rpItem.DayOfWeekMask != 0) {
						rpExport.DayOfWeekMask = rpItem.DayOfWeekMask;
					}
					if (rpItem.MonthOfYear != 0) {
						rpExport.MonthOfYear = rpItem.MonthOfYear;
					}

					rpExport.NoEndDate = rpItem.NoEndDate;
					// PatternEndDate is copied only when the pattern has an end date.
					if (rpExport.NoEndDate == false) {
						rpExport.PatternEndDate = rpItem.PatternEndDate;
					}
					ouiExportApp.Save();

					// When the source is an occurrence (its Parent is an appointment),
					// ouiExportApp is replaced through ref with the matching occurrence of the
					// saved copy, so the caller exports that single date.
					if (objSourceItem.Parent is Outlook._AppointmentItem) {
						ouiExportApp = ouiExportApp.GetRecurrencePattern().GetOccurrence(objSourceItem.Start);
					}

					System.Runtime.InteropServices.Marshal.ReleaseComObject(rpItem);
					System.Runtime.InteropServices.Marshal.ReleaseComObject(rpExport);
				} else {
					ouiExportApp.Save();
				}

				// Only the RDO item is released, because it was created here; a directly used
				// Outlook item belongs to the caller.
				if (blnIsRDO == true) {
					System.Runtime.InteropServices.Marshal.ReleaseComObject(objSourceItem);
				}
				return true;
			} catch {
				taltadex.cCommonFunctions.ShowMessageBox(CBCommonCodes.CBStatic.objLang.LNGPRINTSHORTCUT, MessageBoxButtons.OK);
				return false;
			}
		}


		private void adxKeyboardShortcutPDF_Action(object sender)
		{
			if (!taltadex.cCommonFunctions.LogAndCheck("CopyAttachments", "taltadex.OutlookCode.cRedemption", "", "")) return;
			try {
				ExportToPDF();
			} catch (Exception ex) {
				cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
			}
		}

		private void adxCommandBarBtnPDF_Click(object sender)
		{
			try {
				ExportToPDF();
			} catch (Exception ex) {
				cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
			}
		}
		private void timExportToPDF_Tick(System.Object sender, System.EventArgs e)
		{
			// The timer is disabled first, so one enable gives one export.
			timExportToPDF.Enabled = false;
			try {
				ExportToPDF();
			} catch (Exception ex) {
				cErrorHandling objErrorHandling = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
			}
		}


		private void OlEvents_ExplorerFolderSwitch(object sender, object explorer)
		{

			// The work is deferred to the timer tick, which runs after the switch has completed.
			timAfterFolderSwitch.Enabled = true;
		}

		private void timAfterFolderSwitch_Tick(System.Object sender, System.EventArgs e)
		{
			if (!taltadex.cCommonFunctions.LogAndCheck("OlEvents_ExplorerBeforeFolderSwitch", "CBClientTool.AddinModule", "", "")) return;
			string strCaption = "";

			try {

				timAfterFolderSwitch.Enabled = false;

				// The previous folder monitor is detached and dropped before settings are loaded
				// for the newly selected folder.
				if (objCBMonitorFolder != null) {
					objCBMonitorFolder.DetachEvent();
				}

				objCBMonitorFolder = null;
				GC.Collect();

				Outlook.MAPIFolder CurrentSelectedFolder = taltadex.cCommonFunctions.OutlookApp.ActiveExplorer().CurrentFolder;
				LoadCBGroupSettings(CurrentSelectedFolder);
				// The folder reference is released once the settings are loaded; any failure in
				// this block is silently ignored.
				System.Runtime.InteropServices.Marshal.ReleaseComObject(CurrentSelectedFolder);
				CurrentSelectedFolder = null;

				GC.Collect();
			} catch {
			}

			strCaption = taltadex.cCommonFunctions.OutlookApp.ActiveExplorer().Caption;
		}

	}
}
