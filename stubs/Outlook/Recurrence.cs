// Stand-in for Outlook (Microsoft.Office.Interop.Outlook): recurrence patterns of appointments, their occurrences
// and exceptions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook.StandIn;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>The pattern of a series; changes go into the master item (kept when it is saved).</summary>
    public class RecurrencePatternClass : RecurrencePattern
    {
        /// <summary>Outlook's "none" date (no end, no due date).</summary>
        public static readonly DateTime NoEnd = new DateTime(4501, 1, 1);

        readonly AppointmentItemClass it;
        internal RecurrencePatternClass(AppointmentItemClass a) { it = a; }
        RecurrenceInfo R => it.d.Recurrence;

        // the master starts at the pattern's start date and time
        void Sync()
        {
            DateTime s = R.PatternStartDate.Date + R.StartTime.TimeOfDay;
            it.Set("Start", s);
            it.Set("End", s.AddMinutes(R.Duration));
        }

        /// <summary>Setting the type fills in what it needs from the pattern's start (day, weekday, month, week).</summary>
        public OlRecurrenceType RecurrenceType
        {
            get => (OlRecurrenceType)R.Type;
            set
            {
                DateTime s = R.PatternStartDate;
                R.Type = (int)value;
                R.Interval = 1;
                R.DayOfWeekMask = value == OlRecurrenceType.olRecursDaily || value == OlRecurrenceType.olRecursMonthly || value == OlRecurrenceType.olRecursYearly ? 0 : 1 << (int)s.DayOfWeek;
                R.DayOfMonth = value == OlRecurrenceType.olRecursMonthly || value == OlRecurrenceType.olRecursYearly ? s.Day : 0;
                R.MonthOfYear = value >= OlRecurrenceType.olRecursYearly ? s.Month : 0;
                R.Instance = value == OlRecurrenceType.olRecursMonthNth || value == OlRecurrenceType.olRecursYearNth ? (s.Day - 1) / 7 + 1 : 0;
            }
        }

        public int Interval { get => R.Interval; set => R.Interval = value; }
        public OlDaysOfWeek DayOfWeekMask { get => (OlDaysOfWeek)R.DayOfWeekMask; set => R.DayOfWeekMask = (int)value; }
        public int DayOfMonth { get => R.DayOfMonth; set => R.DayOfMonth = value; }
        public int MonthOfYear { get => R.MonthOfYear; set => R.MonthOfYear = value; }
        public int Instance { get => R.Instance; set => R.Instance = value; }
        public DateTime PatternStartDate { get => R.PatternStartDate.Date; set { R.PatternStartDate = value.Date; Sync(); } }
        public DateTime PatternEndDate { get => R.NoEndDate ? NoEnd : R.PatternEndDate.Date; set { R.PatternEndDate = value.Date; R.NoEndDate = false; R.Occurrences = 0; } }
        public bool NoEndDate { get => R.NoEndDate; set { R.NoEndDate = value; if (value) R.Occurrences = 0; } }

        /// <summary>Setting the number of occurrences sets the end date to the last one's date.</summary>
        public int Occurrences
        {
            get => R.NoEndDate ? 0 : R.Occurrences > 0 ? R.Occurrences : Dates(R, NoEnd).Count();
            set
            {
                R.NoEndDate = true;
                DateTime last = Dates(R, NoEnd).Take(value).LastOrDefault();
                R.PatternEndDate = last.Date;
                R.NoEndDate = false;
                R.Occurrences = value;
            }
        }

        public DateTime StartTime { get => new DateTime(1899, 12, 30) + R.StartTime.TimeOfDay; set { R.StartTime = value; Sync(); } }
        public DateTime EndTime { get => StartTime.AddMinutes(R.Duration); set { R.Duration = (int)((value.TimeOfDay - R.StartTime.TimeOfDay).TotalMinutes + 1440) % 1440; Sync(); } }
        public int Duration { get => R.Duration; set { R.Duration = value; Sync(); } }
        public Exceptions Exceptions => new ExceptionsClass(it);

        /// <summary>The occurrence that starts at StartDate (or on that day, when no time is given).</summary>
        public AppointmentItem GetOccurrence(DateTime StartDate)
        {
            foreach (DateTime t in Dates(R, StartDate.Date.AddDays(1)))
                if (t == StartDate || (StartDate.TimeOfDay == TimeSpan.Zero && t.Date == StartDate.Date))
                    if (!it.d.Exceptions.Any(x => x.Deleted && x.OriginalDate == t)) return it.Occurrence(t);
            throw new COMException("You changed one of the recurrences of this item, and this instance no longer exists.");
        }

        /// <summary>Stand-in internals: the starts of a pattern's occurrences up to until (and the pattern's end), in order,
        /// deleted ones included.</summary>
        public static IEnumerable<DateTime> Dates(RecurrenceInfo r, DateTime until)
        {
            DateTime first = r.PatternStartDate.Date, end = r.NoEndDate || r.PatternEndDate.Date > until ? until : r.PatternEndDate.Date;
            int n = Math.Max(1, r.Interval), count = 0;
            OlRecurrenceType type = (OlRecurrenceType)r.Type;
            int months = type == OlRecurrenceType.olRecursMonthly || type == OlRecurrenceType.olRecursMonthNth ? n : n >= 12 ? n : 12 * n;
            DateTime period = type == OlRecurrenceType.olRecursWeekly ? first.AddDays(-(int)first.DayOfWeek) : type == OlRecurrenceType.olRecursDaily ? first : new DateTime(first.Year, first.Month, 1);
            // The loop stops after 100000 occurrences, so a pattern with no end gives at most that
            // many starts; Outlook's RecurrencePattern has no such public list of occurrence
            // dates.
            for (; period <= end && count < 100000; period = type == OlRecurrenceType.olRecursDaily ? period.AddDays(n) : type == OlRecurrenceType.olRecursWeekly ? period.AddDays(7 * n) : period.AddMonths(months))
            {
                List<DateTime> days = new List<DateTime>();
                if (type == OlRecurrenceType.olRecursDaily) days.Add(period);
                else if (type == OlRecurrenceType.olRecursWeekly) days.AddRange(Enumerable.Range(0, 7).Select(i => period.AddDays(i)).Where(x => (r.DayOfWeekMask & (1 << (int)x.DayOfWeek)) != 0));
                else
                {
                    DateTime m = type >= OlRecurrenceType.olRecursYearly ? new DateTime(period.Year, Math.Max(1, r.MonthOfYear), 1) : period;
                    int dim = DateTime.DaysInMonth(m.Year, m.Month);
                    if (type == OlRecurrenceType.olRecursMonthly || type == OlRecurrenceType.olRecursYearly) days.Add(m.AddDays(Math.Min(Math.Max(1, r.DayOfMonth), dim) - 1));
                    else
                    {
                        List<DateTime> match = Enumerable.Range(0, dim).Select(i => m.AddDays(i)).Where(x => (r.DayOfWeekMask & (1 << (int)x.DayOfWeek)) != 0).ToList();
                        if (match.Count > 0) days.Add(r.Instance >= 5 || r.Instance > match.Count ? match.Last() : match[Math.Max(1, r.Instance) - 1]);
                    }
                }
                foreach (DateTime x in days)
                    if (x >= first && x <= end) { count++; yield return x + r.StartTime.TimeOfDay; }
            }
        }
    }

    /// <summary>
    /// Only Count and enumeration are offered here; Outlook's Exceptions collection also has
    /// Item(Index) and its parent and application members, which this stub does not have.
    /// </summary>
    public class ExceptionsClass : Exceptions
    {
        readonly List<ExceptionClass> l;
        internal ExceptionsClass(AppointmentItemClass m) { l = m.d.Exceptions.Select(x => new ExceptionClass(m, x)).ToList(); }
        public int Count => l.Count;
        public IEnumerator GetEnumerator() => l.GetEnumerator();
    }

    public class ExceptionClass : Exception
    {
        readonly AppointmentItemClass m;
        readonly ExceptionInfo x;
        internal ExceptionClass(AppointmentItemClass master, ExceptionInfo e) { m = master; x = e; }
        public DateTime OriginalDate => x.OriginalDate;
        public bool Deleted => x.Deleted;

        /// <summary>The changed occurrence; a deleted one has none (Outlook raises an error).</summary>
        public AppointmentItem AppointmentItem => x.Deleted ? throw new COMException("The occurrence was deleted.") : m.Occurrence(x.OriginalDate);
    }
}
