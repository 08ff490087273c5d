/*
 * Holds the repeat-pattern fields that cKAppointment inherits, mirroring the mail client's
 * recurrence pattern properties together with deleted occurrences and a parent entry id.
 * GetOccurance uses a series appointment to fetch the single appointment for one date, looking
 * first among modified exceptions when asked. ToString lists the pattern fields for logging.
 */
using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Outlook;
using System.Runtime.InteropServices;
using Exception = System.Exception;

namespace taltadex
{
    public class cRecurrence
    {
        public OlRecurrenceType RecurrenceType { get; set; }
        public DateTime PatternStartDate { get; set; }
        public DateTime PatternEndDate { get; set; }
        public int Occurrences { get; set; }
        public bool NoEndDate { get; set; }
        public int Interval { get; set; }
        public DateTime RecurrenceStartTime { get; set; }
        public DateTime RecurrenceEndTime { get; set; }
        public OlDaysOfWeek DayOfWeekMask { get; set; }
        public int DayOfMonth { get; set; }
        public int MonthOfYear { get; set; }
        public int Instance { get; set; }
        public OlRecurrenceState RecurranceState { get; set; }
        /// <summary>
        /// Each entry holds the date and time of one occurrence removed from the series.
        /// </summary>
        public List<cRecurringDeleteException> DeleteExeptions { get; set; }
        public string ParentEntryID { get; set; }
        public bool ChangeinExeptionTime { get; set; }
        public bool weekDay { get; set; }

        /// <summary>
        /// The list is created here so that callers can add to it without a null check.
        /// </summary>
        public cRecurrence()
        {
            DeleteExeptions = new List<cRecurringDeleteException>();
        }

        /// <summary>
        /// The day mask as a plain integer, with Sunday as 1 and Saturday as 64, used when building
        /// the team-site XML.
        /// </summary>
        public int intDaysofWeekMask{ get { return Convert.ToInt32(DayOfWeekMask); } }

        /// <summary>
        /// Returns the appointment for one occurrence of ouApp's series. It returns null when
        /// LogAndCheck refuses or on any exception, and the exception is logged only when
        /// IgnoreError is false.
        /// </summary>
        public Microsoft.Office.Interop.Outlook._AppointmentItem GetOccurance(Microsoft.Office.Interop.Outlook._AppointmentItem ouApp, DateTime OccuranceDate, bool IgnoreError,bool IsException)
        {
            if (!cCommonFunctions.LogAndCheck("GetOccurance", "taltadex.cRecurrence", "", ""))
                return null;

            try
            {
                Microsoft.Office.Interop.Outlook.RecurrencePattern pattern = ouApp.GetRecurrencePattern();
                Microsoft.Office.Interop.Outlook._AppointmentItem theApp = null;
                // When IsException is true, a modified (not deleted) exception whose original date
                // falls on the same calendar day is preferred over the regular occurrence.
                if (IsException)
                {
                    if (pattern.Exceptions.Count > 0)
                    {
                        foreach (Microsoft.Office.Interop.Outlook.Exception ex in pattern.Exceptions)
                        {
                            if (!ex.Deleted)
                            {
                                // Only the date parts are compared, so the time passed in does not
                                // matter for this match.
                                if (OccuranceDate.Date == ex.OriginalDate.Date)
                                {
                                    theApp =
                                        ex.AppointmentItem;
                                    Marshal.ReleaseComObject(ex);
                                    break;
                                }
                            }
                            Marshal.ReleaseComObject(ex);
                        }
                    }
                }

                // Falls back to the pattern's own occurrence lookup when no exception matched or
                // none was requested; for the mail client this lookup throws when no occurrence
                // starts at that date and time, which ends in the catch below.
                try
                {
                    if (theApp == null)
                    {
                        theApp = pattern.GetOccurrence(OccuranceDate);
                    }
                }
                finally
                {
                    Marshal.ReleaseComObject(pattern);
                }
                return theApp;
            }
            catch (Exception ex)
            {
                if (!IgnoreError)
                {
                    cErrorHandling handler = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                }
                return null;
            }
        }

        /// <summary>
        /// DeleteExeptions is not included in this text.
        /// </summary>
        public override string ToString()
        {
            string retVal = "";
            retVal += "    RecurrenceType = " + this.RecurrenceType.ToString();
            retVal += "    PatternStartDate =" + this.PatternStartDate.ToString();
            retVal += "    PatternEndDate = " + this.PatternEndDate.ToString();
            retVal += "    Occurrences = " + this.Occurrences.ToString();
            retVal += "    NoEndDate = " + this.NoEndDate.ToString();
            retVal += "    Interval = " + this.Interval.ToString();
            retVal += "    RecurrenceStartTime = " + this.RecurrenceStartTime.ToString();
            retVal += "    RecurrenceEndTime =" + this.RecurrenceEndTime.ToString();
            retVal += "    DayOfWeekMask = " + this.DayOfWeekMask.ToString();
            retVal += "    DayOfMonth  = " + this.DayOfMonth.ToString();
            retVal += "    MonthOfYear = " + this.MonthOfYear.ToString();
            retVal += "    Instance = " + this.Instance.ToString();
            retVal += "    RecurranceState = " + this.RecurranceState.ToString();
            retVal += "    ParentEntryID = " + this.ParentEntryID;
            retVal += "    ChangeinExeptionTime = " + this.ChangeinExeptionTime.ToString();
            retVal += "     weekDay =" + this.weekDay.ToString();
            return retVal;
        }
    }
}
