/*
 * Writes archived bookings and their ordered supplies into the archive database (Access or SQL
 * Server) that the settings' connection info names.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Diagnostics;
using taltadex;
using CBCommonCodes;

namespace CBArchiveLoader
{
	public class cDBConnection
	{
		/// <summary>
		/// Common settings of the run; their connection info names the archive database.
		/// </summary>
		cSettings objCommonSetting;

		public cDBConnection(cSettings objSettings)
		{
			objCommonSetting = objSettings;
		}

		#region AddDBRow
		/// <summary>
		/// Archives one booking into tblAppointments: calendar, subject, start, whole hours, project
		/// (its categories), organizer, the calendar's two hourly rates times the hours, the cost of
		/// its supplies, month and weekday names and the notes; then one tblOrders row per ordered
		/// item at its rate from Supply or SupplyRemoved. blnAdded is set when the booking (same
		/// calendar, subject, start and organizer) is already in the archive, and then nothing is
		/// written; blnRemoved is set when the booking is in the archive afterwards, so it may be
		/// deleted from Outlook. The rows go through a connection of their own, with the values as
		/// parameters, which the caller's data layer does not take.
		/// </summary>
		public void AddDBRow(Dictionary<string, cSupplyItem> Supply, Dictionary<string, cSupplyItem> SupplyRemoved, cOutlookBooking objApp, cResourceDescription objCalendar,
							 string strNotes, DateTime dteStartDate, out bool blnAdded, out bool blnRemoved, cDataLayer objDataLayer)
		{
			blnAdded = false;
			blnRemoved = false;
			if (!cCommonFunctions.LogAndCheck("AddDBRow", "CBArchiveLoader.cDBConnection", "", "")) { return; }
			try
			{
				using (OleDbConnection objConn = new OleDbConnection(objCommonSetting.objConInfo.StrConnectionDBPath))
				{
					objConn.Open();
					object[] objKey = { objCalendar.ResourceName, objApp.Subject ?? "", objApp.StartDate, objApp.BookedBy ?? "" };
					if (Convert.ToInt32(Command(objConn, "SELECT COUNT(*) FROM tblAppointments WHERE strLocation = ? AND strSubject = ? AND dteStartDate = ? AND strBookedBy = ?", objKey).ExecuteScalar()) > 0)
					{
						blnAdded = true;
						blnRemoved = true;
						return;
					}
					decimal decRate = Math.Round(CBStatic.decHourlyRate(Convert.ToString(objCalendar.HourlyRate)) * objApp.Duration, 2);
					decimal decRate2 = Math.Round(CBStatic.decHourlyRate(objCalendar.HourlyRateII) * objApp.Duration, 2);
					Command(objConn, "INSERT INTO tblAppointments (strLocation, strSubject, dteStartDate, intHours, strProject, strBookedBy, curRate, curRate2, curOrdersRate, strMonthName, strWeekdayName, strBody) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
						objKey[0], objKey[1], objKey[2], Convert.ToInt32(Math.Round(objApp.Duration, MidpointRounding.AwayFromZero)), objApp.Categories ?? "", objKey[3], decRate, decRate2,
						objApp.Orders == null ? 0 : objApp.Orders.OrderSum, objApp.StartDate.ToString("MMMM"), objApp.StartDate.ToString("dddd"), strNotes ?? "").ExecuteNonQuery();
					if (objApp.Orders != null)
					{
						int intAppID = Convert.ToInt32(Command(objConn, "SELECT @@IDENTITY").ExecuteScalar());
						foreach (cOrderRow objRow in objApp.Orders.OrderRows.Values)
						{
							cSupplyItem objItem;
							if (!Supply.TryGetValue(objRow.ItemDescription.ToLower(), out objItem))
							{
								objItem = SupplyRemoved[objRow.ItemDescription.ToLower()];
							}
							Command(objConn, "INSERT INTO tblOrders (intAppID, strOrderItem, numOrderedItems, curRate) VALUES (?, ?, ?, ?)",
								intAppID, objRow.ItemDescription, Convert.ToInt32(objRow.NumberOfItems), decimal.Parse(objItem.Rate)).ExecuteNonQuery();
						}
					}
					blnRemoved = true;
				}
			}
			catch (Exception ex)
			{
				new cErrorHandling(new StackTrace(1, true), ex, false);
			}
		}
		#endregion

		#region Command
		/// <summary>
		/// A command on the open connection with the values for its ? placeholders, in order.
		/// </summary>
		private OleDbCommand Command(OleDbConnection objConn, string strSQL, params object[] objValues)
		{
			if (!cCommonFunctions.LogAndCheck("Command", "CBArchiveLoader.cDBConnection", "", "")) { return null; }
			OleDbCommand objCommand = new OleDbCommand(strSQL, objConn);
			try
			{
				foreach (object objValue in objValues)
				{
					objCommand.Parameters.AddWithValue("?", objValue);
				}
			}
			catch (Exception ex)
			{
				new cErrorHandling(new StackTrace(1, true), ex, false);
			}
			return objCommand;
		}
		#endregion
	}
}
