/*
 * Represents one calendar appointment and its repeat pattern, which it inherits from cRecurrence,
 * and moves that data between three forms. ReadfromOutlook copies the fields, the deleted
 * occurrences and the pattern from a mail-client appointment. SetRecurringinOL writes the stored
 * pattern back, but only after IsrecurrinPatternChanged finds a difference against a fresh read of
 * the same item. GetSPRecurranceData turns the pattern into the team site's recurrence XML, and
 * SetRecurrancefromSPData parses that XML back into the pattern fields. Most methods catch their
 * own exceptions, hand them to cErrorHandling and return a default value instead of throwing.
 */
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;
using Exception = System.Exception;

namespace taltadex
{
    /// <summary>
    /// The pattern fields (RecurrenceType, Interval, DayOfWeekMask and the rest) come from
    /// cRecurrence, so one object carries both the appointment and its series.
    /// </summary>
    public class cKAppointment : cRecurrence
    {
        public long ID { get; set; }
        public string Subject { get; set; }
        /// <summary>
        /// True for every mail-client busy status except the one whose numeric value is 0;
        /// ReadfromOutlook collapses the enum to this flag.
        /// </summary>
        public bool BusyStatus { get; set; }
        public string Body { get; set; }
        public bool AllDayEvent { get; set; }
        public string Categories { get; set; }
        public string EntryID { get; set; }
        public string Location { get; set; }
        public string WeekdayName { get; set; }
        public bool IsDeleted { get; set; }
        public bool IsRecurring { get; set; }
        public DateTime CreatedDate { get; set; }
        public DateTime Start { get; set; }
        public DateTime EndDate { get; set; }
        public DateTime ModifiedDate { get; set; }

        /// <summary>
        /// Kept as text because values can arrive with either decimal separator; the Duration
        /// getter rewrites it in place each time it is read.
        /// </summary>
        private string _Duration;
        public string Duration
        {
            get
            {
                try
                {
                    // Null or empty text is treated as zero so that the parse below has something
                    // to read.
                    if (string.IsNullOrEmpty(_Duration))
                    {
                        _Duration = "0";
                    }

                    // This parse uses the current culture before any separator is swapped, so text
                    // written with the other separator can fail here and go straight to the catch.
                    if(decimal.Parse(_Duration) == 0)
                    {
                        _Duration = "0";
                    }
                    else
                    {
                        // Swaps the separator to the one cCommonFunctions.GetDecimalFormat
                        // reports, so the parse below reads it as a fraction and not as a group
                        // separator. For example, "1.456" on a comma machine becomes "1,456",
                        // which parses to 1.456.
                        if (_Duration.Contains(",") && cCommonFunctions.GetDecimalFormat() == ".")
                        {
                            _Duration = _Duration.Replace(",", ".");
                        }
                        else if (_Duration.Contains(".") && cCommonFunctions.GetDecimalFormat() == ",")
                        {
                            _Duration = _Duration.Replace(".", ",");
                        }
                        // Rounds to two places and stores the result back, so "1,456" becomes
                        // "1,46" and later reads return the rounded text.
                        _Duration = Math.Round(decimal.Parse(_Duration),2).ToString();
                    }
                }
                catch (Exception ex)
                {
                    // On a parse failure the error is logged and the raw, unnormalized text is
                    // still returned.
                    cErrorHandling handler = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false, "_Duration = " + _Duration);
                }
                return _Duration;
            }
            set { _Duration = value; }
        }

        /// <summary>
        /// Whole-number form of the duration. Convert.ToInt32 on a decimal rounds to the nearest
        /// integer with ties going to the even one, so 90.5 gives 90 and 91.5 gives 92. It returns
        /// 0 when LogAndCheck refuses or the conversion fails.
        /// </summary>
        public int getIntDuration()
        {
            int theValue = 0;

            if (!cCommonFunctions.LogAndCheck("decDuration", "taltadex.cKAppointment", "", ""))
                return theValue;

            try
            {
                theValue = Convert.ToInt32(getDecimalDuration());
            }
            catch (Exception ex)
            {
                cErrorHandling handler = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
            return theValue;
        }

        /// <summary>
        /// Reads the Duration property, not the field, so the separator normalization above runs
        /// first. It returns 0 when LogAndCheck refuses, when the text is empty, or when the parse
        /// throws.
        /// </summary>
        public Decimal getDecimalDuration()
        {
            decimal theValue = 0;
            
            if (!cCommonFunctions.LogAndCheck("decDuration", "taltadex.cKAppointment", "", ""))
                return theValue;

            try
            {
                if (string.IsNullOrEmpty(Duration))
                {
                    theValue = 0;
                }
                else
                {
                    theValue = Math.Round(Decimal.Parse(Duration), 2);
                }
            }
            catch (Exception ex)
            {
                cErrorHandling handler = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }

            // The result is rounded again here, which leaves the zero defaults unchanged.
            return Math.Round(theValue, 2);     
        }
        
        /// <summary>
        /// Builds the team site's recurrence XML from the inherited pattern fields. A non-recurring
        /// appointment, a refused LogAndCheck or any exception yields an empty string.
        /// </summary>
        public string GetSPRecurranceData()
        {
            string value = "";
            int intDaysOfWeek = 0;

            if (!cCommonFunctions.LogAndCheck("GetSPRecurranceData", "taltadex.cKAppointment", "", ""))
                return value;

            try
            {
                cSPUtils spu = new cSPUtils();

                if (IsRecurring)
                {
                    cSPRecurrence R = new cSPRecurrence();
                    // The first day of the week comes from cSPUtils and not from the appointment.
                    R.rule.firstDayOfWeek = spu.FirstDayOfWeek();

                    // A zero interval is raised to 1 on this object itself, so the stored pattern
                    // changes as a side effect of building the XML.
                    if (this.Interval == 0)
                    {
                        Interval = 1;
                    }

                    // Exactly one repeat child is created, chosen by the mail client's recurrence
                    // type. An unlisted type leaves the repeat element without any child.
                    switch (this.RecurrenceType)
                    {
                        case OlRecurrenceType.olRecursDaily:
                            R.rule.repeat.daily = new cSPRecurrence.cSPRecrule.cSPRecrepeat.cSPRecdaily();
                            R.rule.repeat.daily.dayFrequency = this.Interval;
                            break;
                        case OlRecurrenceType.olRecursWeekly:
                            R.rule.repeat.weekly = new cSPRecurrence.cSPRecrule.cSPRecrepeat.cSPRecweekly();

                            // Weekly passes the raw mask so that each selected day can become its
                            // own flag in the XML.
                            R.rule.repeat.weekly.SetSPDaysofWeek(this.intDaysofWeekMask, this.RecurrenceType);

                            R.rule.repeat.weekly.weekFrequency = this.Interval;
                            break;
                        case OlRecurrenceType.olRecursMonthly:
                            R.rule.repeat.monthly = new cSPRecurrence.cSPRecrule.cSPRecrepeat.cSPRecmonthly();
                            R.rule.repeat.monthly.day = this.DayOfMonth;
                            R.rule.repeat.monthly.monthFrequency = this.Interval;
                            break;
                        case OlRecurrenceType.olRecursMonthNth:
                            R.rule.repeat.monthlyByDay = new cSPRecurrence.cSPRecrule.cSPRecrepeat.cSPRecmonthlyByDay();

                            // Starts from the stored mask, then checks for the three mask groups
                            // the XML has single flags for.
                            intDaysOfWeek = intDaysofWeekMask;
                            // With the library's day values (Sunday 1 up to Saturday 64), all
                            // seven days sum to 127, Monday to Friday to 62 and Saturday plus
                            // Sunday to 65. For example, mask 62 sets weekday="TRUE". The day list
                            // is still passed to SetSPDaysofWeek afterwards.
                            if (intDaysofWeekMask == (int)(OlDaysOfWeek.olMonday | OlDaysOfWeek.olTuesday | OlDaysOfWeek.olWednesday | OlDaysOfWeek.olThursday | OlDaysOfWeek.olFriday | OlDaysOfWeek.olSaturday | OlDaysOfWeek.olSunday))
                            {
                                R.rule.repeat.monthlyByDay.day = "TRUE";
                                intDaysOfWeek = 127;
                            }
                            else if (intDaysofWeekMask == (int)(OlDaysOfWeek.olMonday | OlDaysOfWeek.olTuesday | OlDaysOfWeek.olWednesday | OlDaysOfWeek.olThursday | OlDaysOfWeek.olFriday))
                            {
                                R.rule.repeat.monthlyByDay.weekday = "TRUE";
                                intDaysOfWeek = 62;
                            }
                            else if (intDaysofWeekMask == (int)(OlDaysOfWeek.olSunday | OlDaysOfWeek.olSaturday))
                            {
                                R.rule.repeat.monthlyByDay.weekend_day = "TRUE";
                                intDaysOfWeek = 65;
                            }
                            R.rule.repeat.monthlyByDay.SetSPDaysofWeek(intDaysOfWeek, RecurrenceType);
                            // The mail client's week-of-month instance number is converted by
                            // cSPUtils.SPInstance into the XML's own form.
                            R.rule.repeat.monthlyByDay.weekdayOfMonth = spu.SPInstance(Instance);
                            R.rule.repeat.monthlyByDay.monthFrequency = this.Interval;
                            break;
                        case OlRecurrenceType.olRecursYearly:
                            R.rule.repeat.yearly = new cSPRecurrence.cSPRecrule.cSPRecrepeat.cSPRecyearly();
                            // Integer division turns the stored interval into years, so 24 gives
                            // 2.
                            R.rule.repeat.yearly.yearFrequency = this.Interval / 12;
                            R.rule.repeat.yearly.month = this.MonthOfYear;
                            R.rule.repeat.yearly.day = this.DayOfMonth;
                            break;
                        case OlRecurrenceType.olRecursYearNth:
                            R.rule.repeat.yearlyByDay = new cSPRecurrence.cSPRecrule.cSPRecrepeat.cSPRecyearlyByDay();

                            // Same mask grouping as the monthly-by-day case above, applied to the
                            // yearly-by-day element.
                            intDaysOfWeek = intDaysofWeekMask;
                            if (intDaysofWeekMask == (int)(OlDaysOfWeek.olMonday | OlDaysOfWeek.olTuesday | OlDaysOfWeek.olWednesday | OlDaysOfWeek.olThursday | OlDaysOfWeek.olFriday | OlDaysOfWeek.olSaturday | OlDaysOfWeek.olSunday))
                            {
                                R.rule.repeat.yearlyByDay.day = "TRUE";
                                intDaysOfWeek = 127;
                            }
                            else if (intDaysofWeekMask == (int)(OlDaysOfWeek.olMonday | OlDaysOfWeek.olTuesday | OlDaysOfWeek.olWednesday | OlDaysOfWeek.olThursday | OlDaysOfWeek.olFriday))
                            {
                                R.rule.repeat.yearlyByDay.weekday = "TRUE";
                                intDaysOfWeek = 62;
                            }
                            else if (intDaysofWeekMask == (int)(OlDaysOfWeek.olSunday | OlDaysOfWeek.olSaturday))
                            {
                                R.rule.repeat.yearlyByDay.weekend_day = "TRUE";
                                intDaysOfWeek = 65;
                            }

                            R.rule.repeat.yearlyByDay.SetSPDaysofWeek(intDaysOfWeek, RecurrenceType);
                            R.rule.repeat.yearlyByDay.weekdayOfMonth = spu.SPInstance(Instance);
                            // The interval is divided by 12 here as well, so 12 gives 1.
                            R.rule.repeat.yearlyByDay.yearFrequency = this.Interval/ 12;
                            R.rule.repeat.yearlyByDay.month = this.MonthOfYear;
                            break;
                    }
                    // The end condition is chosen in order: no end date first, then an occurrence
                    // count, then an end date.
                    if (this.NoEndDate)
                    {
                        R.rule.repeatForever = "FALSE";
                    }
                    else
                    {
                        // A positive count goes into repeatInstances; otherwise the pattern end
                        // date becomes the window end.
                        if (this.Occurrences > 0)
                        {
                            R.rule.repeatInstances = this.Occurrences;
                        }
                        else
                        {
                            // The end date is converted to UTC and formatted with literal T and Z
                            // characters around the time.
                            R.rule.windowEnd = this.PatternEndDate.ToUniversalTime().ToString("yyyy-MM-ddTHH:mm:ssZ");
                        }
                    }

                    // The empty namespace list keeps the serializer from adding its default
                    // namespace declarations, and the settings drop the XML declaration and
                    // indentation. The root element is therefore the first text in the string.
                    XmlSerializerNamespaces ns = new XmlSerializerNamespaces(new[] { XmlQualifiedName.Empty });
                    System.Xml.Serialization.XmlSerializer xsz = new System.Xml.Serialization.XmlSerializer(typeof(cSPRecurrence));
                    System.Xml.XmlWriterSettings settings = new System.Xml.XmlWriterSettings();
                    settings.Indent = false;
                    settings.OmitXmlDeclaration = true;
                    using (System.IO.StringWriter textWriter = new System.IO.StringWriter())
                    {
                        using (System.Xml.XmlWriter xmlWriter = System.Xml.XmlWriter.Create(textWriter, settings))
                        {
                            xsz.Serialize(xmlWriter, R, ns);
                            string s = textWriter.ToString();
                            // The int property is always serialized, so a zero count is removed
                            // from the text afterwards to leave no repeatInstances element.
                            if(R.rule.repeatInstances == 0)
                            {
                                s = s.Replace("<repeatInstances>0</repeatInstances>", "");
                            }

                            return s;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling handler = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
                     
            return value;
        }

        /// <summary>
        /// Replaces the inherited pattern fields with those parsed from team-site recurrence XML.
        /// Enddate becomes the series end, and the appointment's current Start is used for both
        /// start arguments of toOutlookRecurrance, so Start must be set before this is called.
        /// </summary>
        public void SetRecurrancefromSPData(string RecurranceData, DateTime Enddate)
        {
            if (!cCommonFunctions.LogAndCheck("SetRecurrancefromSPData", "taltadex.cKAppointment", "", ""))
                return;

            try
            {
                XmlTextReader reader = new XmlTextReader(new System.IO.StringReader(RecurranceData));
                // With no resolver, the reader does not fetch external resources named in the XML.
                reader.XmlResolver = null;
                // Moves the reader to the first node before the serializer takes over.
                reader.Read();
                System.Xml.Serialization.XmlSerializer x = new System.Xml.Serialization.XmlSerializer(typeof(cSPRecurrence));
                cSPRecurrence o = (x.Deserialize(reader)) as cSPRecurrence;
                cRecurrence cout = o.toOutlookRecurrance(this.Start,this.Start, Enddate);
                // When the conversion returns null, or anything throws, every pattern field keeps
                // its earlier value.
                if (cout != null)
                {
                    this.DayOfMonth = cout.DayOfMonth;
                    this.DayOfWeekMask = cout.DayOfWeekMask;
                    this.Instance = cout.Instance;
                    this.Interval = cout.Interval;
                    this.MonthOfYear = cout.MonthOfYear;
                    this.NoEndDate = cout.NoEndDate;
                    this.Occurrences = cout.Occurrences;
                    this.PatternEndDate = cout.PatternEndDate;
                    this.PatternStartDate = cout.PatternStartDate;
                    this.RecurrenceEndTime = cout.RecurrenceEndTime;
                    this.RecurrenceStartTime = cout.RecurrenceStartTime;
                    this.RecurrenceType = cout.RecurrenceType;
                    this.weekDay = cout.weekDay;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling handler = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }
      
        /// <summary>
        /// Copies one mail-client appointment into this object. ReadBody controls whether the notes
        /// are fetched through cRedemption. Pattern fields are filled only for recurring items, so
        /// for a single appointment they keep their earlier values.
        /// </summary>
        public virtual void ReadfromOutlook(Microsoft.Office.Interop.Outlook._AppointmentItem objAppItem,bool ReadBody)
        {
            if (!cCommonFunctions.LogAndCheck("ReadfromOutlook", "taltadex.cKAppointment", "", ""))
                return;

            try
            {
                // The list is only created when missing and never cleared, so deleted occurrences
                // from a second read on the same object are added after the first read's entries.
                if (DeleteExeptions == null)
                {
                    DeleteExeptions = new List<cRecurringDeleteException>();
                }
                this.Subject = objAppItem.Subject;
                this.Location = objAppItem.Location;
                this.Start = objAppItem.Start;
                this.EndDate = objAppItem.End;
                if (Convert.ToInt32(objAppItem.BusyStatus) == 0)
                {
                    this.BusyStatus = false;
                }
                else
                {
                    this.BusyStatus = true;
                }
                this.AllDayEvent = objAppItem.AllDayEvent;
                this.IsRecurring = objAppItem.IsRecurring;
                this.CreatedDate = objAppItem.CreationTime;
                this.ModifiedDate = objAppItem.LastModificationTime;
                // The duration is stored as text and goes through the Duration getter's
                // normalization on its next read.
                this.Duration = objAppItem.Duration.ToString();
                this.EntryID = objAppItem.EntryID; 
                this.Categories = objAppItem.Categories;

                if (ReadBody)
                {
                    taltadex.cRedemption redemption = new taltadex.cRedemption();
                    this.Body = redemption.GetAppointmentnotes(objAppItem);
                }

                if (this.IsRecurring)
                {
                    Microsoft.Office.Interop.Outlook.RecurrencePattern rp = objAppItem.GetRecurrencePattern();
                    // RecurranceState is read from the item and not from the pattern.
                    this.RecurranceState = objAppItem.RecurrenceState;
                    this.RecurrenceType = rp.RecurrenceType;
                    // Only deleted occurrences are recorded; exceptions that were only modified
                    // are skipped.
                    foreach (Microsoft.Office.Interop.Outlook.Exception Exc in rp.Exceptions)
                    {
                        if (Exc.Deleted)
                        {
                            cRecurringDeleteException DeleteException = new cRecurringDeleteException();
                            // Keeps the calendar day of the removed occurrence but takes the time
                            // of day from the series Start. For example, an occurrence originally
                            // on the 5th in a series starting at 09:30 is stored as the 5th at
                            // 09:30.
                            DeleteException.ActualOccuranceDate = new DateTime(Exc.OriginalDate.Year,Exc.OriginalDate.Month,Exc.OriginalDate.Day,Start.Hour,Start.Minute,Start.Second);
                            this.DeleteExeptions.Add(DeleteException);
                        }
                        // Each exception COM object is released as soon as it has been read.
                        Marshal.ReleaseComObject(Exc);
                    }
                    this.DayOfMonth = rp.DayOfMonth;
                    this.DayOfWeekMask = rp.DayOfWeekMask;
                    this.Instance = rp.Instance;
                    this.Interval = rp.Interval;
                    this.MonthOfYear = rp.MonthOfYear;
                    this.NoEndDate = rp.NoEndDate;
                    this.Occurrences = rp.Occurrences;
                    this.PatternEndDate = rp.PatternEndDate;
                    this.PatternStartDate = rp.PatternStartDate;
                    Marshal.ReleaseComObject(rp);
                }
            }
            catch (Exception ex)
            {
                cErrorHandling handler = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Reads the item again into a new cKAppointment and compares it field by field with this
        /// object, returning true at the first difference. It returns false when LogAndCheck
        /// refuses or when an exception is caught, so a failed comparison counts as unchanged.
        /// </summary>
        private bool IsrecurrinPatternChanged(Microsoft.Office.Interop.Outlook._AppointmentItem ouApp, Microsoft.Office.Interop.Outlook.RecurrencePattern pattern)
        {
            bool bReturn = false;

            if (!cCommonFunctions.LogAndCheck("CreateRecurringinOL", "taltadex.cRecurrence", "", ""))
                return bReturn; ;
            
            try
            {
                cKAppointment ci = new cKAppointment();
                ci.ReadfromOutlook(ouApp, false);

                if (ci.RecurranceState != this.RecurranceState)
                {
                    return true;
                }
                if (ci.Occurrences != this.Occurrences)
                {
                    return true;
                }

                // The pattern's end date carries no time, so the end time's hours, minutes and
                // seconds are added before comparing. For example, an end date at midnight plus
                // 17:30:00 gives 17:30 on that day.
                DateTime PatternEndDateOl = pattern.PatternEndDate.AddHours((double)pattern.EndTime.Hour).AddMinutes((double)pattern.EndTime.Minute).AddSeconds((double)pattern.EndTime.Second);
                // The end date is only compared when it lies after the start date, so a stored end
                // at or before the start never counts as a change.
                if (this.PatternEndDate > this.PatternStartDate)
                {
                    if (PatternEndDateOl != this.PatternEndDate)
                    {
                        return true;
                    }
                }

                // Built the same way from the pattern start date and start time, then compared
                // with RecurrenceStartTime.
                DateTime RecurrenceStartTimeOl = pattern.PatternStartDate.AddHours((double)pattern.StartTime.Hour).AddMinutes((double)pattern.StartTime.Minute).AddSeconds((double)pattern.StartTime.Second);
                if (RecurrenceStartTimeOl != this.RecurrenceStartTime)
                {
                    return true;
                }

                if (ci.RecurrenceType != this.RecurrenceType)
                {
                    return true;
                }
                if (ci.Instance != this.Instance)
                {
                    return true;
                }
                if (ci.Interval != this.Interval)
                {
                    return true;
                }
                if (ci.weekDay != this.weekDay)
                {
                    return true;
                }
                if (ci.WeekdayName != this.WeekdayName)
                {
                    return true;
                }
                if (ci.DayOfMonth != this.DayOfMonth)
                {
                    return true;
                }
                if (ci.DayOfWeekMask != this.DayOfWeekMask)
                {
                    return true;
                }
                if (ci.MonthOfYear != this.MonthOfYear)
                {
                    return true;
                }
                if (ci.NoEndDate != this.NoEndDate)
                {
                    return true;
                }                
            }
            catch (Exception ex)
            {
                cErrorHandling handler = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }

            // Reached only when every compared field matched.
            return bReturn;
        }
        
        /// <summary>
        /// Writes the stored pattern onto the mail-client appointment's recurrence pattern.
        /// Duration is the parameter here, not the property, and it is applied only when
        /// IsAllDayEvent is false. Nothing is written when IsrecurrinPatternChanged reports no
        /// difference.
        /// </summary>
        public void SetRecurringinOL(Microsoft.Office.Interop.Outlook._AppointmentItem ouApp, int Duration,bool IsAllDayEvent)
        {
            try
            {
                // See http://msdn.microsoft.com/en-us/library/bb208242.aspx for behavior of
                // Pattern(StartDate,EndDate)[Interval] for different RecurrenceType

                Microsoft.Office.Interop.Outlook.RecurrencePattern pattern = ouApp.GetRecurrencePattern();
                // The change check runs before any property is set, so an unchanged series is left
                // untouched.
                if (!IsrecurrinPatternChanged(ouApp,pattern))
                {
                    if (pattern != null)
                    {
                        Marshal.ReleaseComObject(pattern);
                    }
                    return;
                }
                if (pattern != null)
                {
                    // The start date, end date and times are set before the recurrence type, and
                    // the type-specific fields are set after it.
                    pattern.PatternStartDate = this.PatternStartDate;
                    // As in the change check, an end date at or before the start is not written.
                    if (this.PatternEndDate > this.PatternStartDate)
                    {
                        pattern.PatternEndDate = this.PatternEndDate;
                    }
                    pattern.StartTime = this.RecurrenceStartTime;
                    if (!NoEndDate)
                    {
                        pattern.EndTime = this.RecurrenceEndTime;
                    }
                    if (!IsAllDayEvent)
                    {
                        pattern.Duration = Duration;
                    }
                    pattern.RecurrenceType = this.RecurrenceType;

                    // A daily pattern marked weekDay is written as a weekly pattern on Monday to
                    // Friday. The interval is only applied when it is positive.
                    if (pattern.RecurrenceType == Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursDaily && this.weekDay == false)
                    {
                        if (Interval > 0)
                        {
                            pattern.Interval = Interval;
                        }
                    }
                    else if (pattern.RecurrenceType == Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursDaily && this.weekDay == true)
                    {
                        // Switching the type here means the later end-condition code runs against
                        // a weekly pattern.
                        pattern.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursWeekly;
                        pattern.DayOfWeekMask = (OlDaysOfWeek)((int)(OlDaysOfWeek.olFriday | OlDaysOfWeek.olMonday | OlDaysOfWeek.olThursday | OlDaysOfWeek.olTuesday | OlDaysOfWeek.olWednesday));
                        if (Interval > 0)
                        {
                            pattern.Interval = Interval;
                        }
                    }
                    else if (pattern.RecurrenceType == Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursWeekly)
                    {
                        // Weekly, monthly and monthly-by-day patterns always receive the stored
                        // interval, even when it is zero.
                        pattern.DayOfWeekMask = this.DayOfWeekMask;
                        pattern.Interval = Interval;
                    }
                    else if (pattern.RecurrenceType == Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursMonthly)
                    {
                        pattern.DayOfMonth = this.DayOfMonth;
                        pattern.Interval = Interval;
                    }
                    else if (pattern.RecurrenceType == Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursMonthNth)
                    {
                        if ((int)this.DayOfWeekMask > 0)
                        {
                            // A zero mask is not written, so the pattern keeps whatever days it
                            // already had.
                            pattern.DayOfWeekMask = this.DayOfWeekMask;
                        }
                        pattern.Interval = Interval;

                        pattern.Instance = Instance;
                    }
                    else if (pattern.RecurrenceType == Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursYearly)
                    {
                        // Yearly patterns get only the month and day; the interval is not written.
                        pattern.MonthOfYear = this.MonthOfYear;
                        pattern.DayOfMonth = this.DayOfMonth;
                    }
                    else if (pattern.RecurrenceType == Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursYearNth)
                    {
                        pattern.DayOfWeekMask = this.DayOfWeekMask;
                        pattern.MonthOfYear = this.MonthOfYear;
                        pattern.Instance = Instance;
                        // For yearly-by-day the day of month is written only when it is positive.
                        if (DayOfMonth > 0)
                        {
                            pattern.DayOfMonth = this.DayOfMonth;
                        }
                    }
                    // The end condition follows the same order as the XML export: no end date
                    // first, then an occurrence count, then the end date.
                    if (NoEndDate)
                    {
                        pattern.NoEndDate = true;
                    }
                    else if (this.Occurrences > 0)
                    {
                        pattern.Occurrences = Occurrences;
                    }
                    else
                    {
                        pattern.EndTime = PatternEndDate;
                    }

                    // Releases the pattern object once all properties have been written.
                    Marshal.ReleaseComObject(pattern);
                }
            }
            catch (Exception ex)
            {
                cErrorHandling handler = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Puts the pattern text from cRecurrence first and then appends the appointment fields,
        /// using the stored duration text rather than the normalized getter value.
        /// </summary>
        public override string ToString()
        {
            string retVal = base.ToString();
            retVal += " ID =" + this.ID.ToString();
            retVal += " Subject = " + this.Subject;
            retVal += " BusyStatus = " + this.BusyStatus.ToString();
            retVal += " Body = " + this.Body;
            retVal += " AllDayEvent = " + this.AllDayEvent.ToString();
            retVal += " Categories = " + this.Categories;
            retVal += " EntryID = " + this.EntryID;
            retVal += " Location = " + this.Location;
            retVal += " WeekdayName = " + this.WeekdayName;
            retVal += " IsDeleted = " + this.IsDeleted.ToString();
            retVal += " IsRecurring = " + this.IsRecurring.ToString();
            retVal += " CreatedDate  = " + this.CreatedDate.ToString();
            retVal += "  Start  = " + this.Start.ToString();
            retVal += "  EndDate  = " + this.EndDate.ToString();
            retVal += "  ModifiedDate = " + this.ModifiedDate.ToString();
            retVal += " Duration = " + this._Duration;
            return retVal;
        }
    }
}
