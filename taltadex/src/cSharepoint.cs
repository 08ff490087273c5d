/*
 * Converts SharePoint calendar recurrence XML into Outlook-style recurrence settings, and reads
 * item changes from a SharePoint list through the client object model. cSPRecurrence and its
 * nested classes are shaped for XmlSerializer. toOutlookRecurrance walks the deserialized rule and
 * fills a cRecurrence, calling cSPUtils to turn TRUE day attributes into an OlDaysOfWeek mask and
 * ordinal words into instance numbers. cSPUtils also maps the other way, from Outlook masks and
 * numbers to SharePoint attribute text and words. cSyncSP first queries the newest item to settle
 * a start change token, then builds a ChangeQuery and collects changed item IDs with their action,
 * returning the newest token through an out parameter.
 */
using Microsoft.SharePoint.Client;

using System;

using System.Collections.Generic;

using System.Linq;

using System.Text;

using System.Windows.Forms;

using System.Xml;

using System.Xml.Serialization;

using OlDaysOfWeek = Microsoft.Office.Interop.Outlook.OlDaysOfWeek;

namespace taltadex
{

    /// <summary>
    /// Root of the deserialized recurrence: a rule whose repeat holds up to six pattern objects.
    /// toOutlookRecurrance reads them in a fixed order (daily, weekly, monthly, monthlyByDay,
    /// yearly, yearlyByDay) and uses only the first that is not null.
    /// </summary>
    [XmlRoot("recurrence")]
    public class cSPRecurrence
    {
        /// <summary>
        /// Holds the pattern plus its end conditions; the constructor allocates repeat, so a rule
        /// built in code starts with an empty repeat.
        /// </summary>
        public class cSPRecrule
        {
            public class cSPRecrepeat
            {
                /// <summary>
                /// These are public fields without XML attributes, so XmlSerializer maps each to a
                /// child element with the same name as the field.
                /// </summary>
                public cSPRecdaily daily;
                public cSPRecweekly weekly;
                public cSPRecmonthly monthly;
                public cSPRecmonthlyByDay monthlyByDay;
                public cSPRecyearly yearly;
                public cSPRecyearlyByDay yearlyByDay;

                public class cSPRecdaily
                {
                    /// <summary>
                    /// dayFrequency becomes the Outlook Interval; the weekday attribute only counts
                    /// when it is exactly the string TRUE, since the comparison is case-sensitive.
                    /// </summary>
                    [XmlAttribute("dayFrequency")]
                    public int dayFrequency { get; set; }
                    [XmlAttribute("weekday")]
                     public string weekDay{ get; set; }
                }
                /// <summary>
                /// Day flags come from SPWeekDays and are folded into DayOfWeekMask by
                /// toOUtlookdayofWeek; weekFrequency becomes Interval.
                /// </summary>
                public class cSPRecweekly: SPWeekDays
                {
                    [XmlAttribute("weekFrequency")]
                    public int weekFrequency { get; set; }
                }
                public class cSPRecmonthly
                {
                    [XmlAttribute("monthFrequency")]
                    public int monthFrequency { get; set; }
                    [XmlAttribute("day")]
                    public int day { get; set; }
                }
                /// <summary>
                /// Here day, weekday and weekend_day are TRUE flags, not numbers, and
                /// weekdayOfMonth is an ordinal word such as second or last that OutlookWeekday
                /// turns into 1–5.
                /// </summary>
                public class cSPRecmonthlyByDay: SPWeekDays
                {
                    [System.Xml.Serialization.XmlAttribute("monthFrequency")]
                    public int monthFrequency { get; set; }
                    [System.Xml.Serialization.XmlAttribute("weekdayOfMonth")]
                    public string  weekdayOfMonth { get; set; }
                    [System.Xml.Serialization.XmlAttribute("day")]
                    public string day { get; set; }
                    [System.Xml.Serialization.XmlAttribute("weekday")]
                    public string weekday { get; set; }
                    [System.Xml.Serialization.XmlAttribute("weekend_day")]
                    public string weekend_day { get; set; }
                }

                /// <summary>
                /// month and day are copied straight into MonthOfYear and DayOfMonth.
                /// </summary>
                public class cSPRecyearly {
                    [System.Xml.Serialization.XmlAttribute("yearFrequency")]
                    public int  yearFrequency { get; set; }
                    [System.Xml.Serialization.XmlAttribute("month")]
                    public int  month { get; set; }
                    [System.Xml.Serialization.XmlAttribute("day")]
                    public int  day { get; set; }     

                }
                /// <summary>
                /// Same shape as the monthly-by-day pattern plus a month number copied into
                /// MonthOfYear.
                /// </summary>
                public class cSPRecyearlyByDay: SPWeekDays {
                    [System.Xml.Serialization.XmlAttribute("yearFrequency")]
                    public int  yearFrequency { get; set; }
                    [System.Xml.Serialization.XmlAttribute("weekdayOfMonth")]
                    public string  weekdayOfMonth { get; set; }

                    [System.Xml.Serialization.XmlAttribute("month")]
                    public int  month { get; set; }    
                    [System.Xml.Serialization.XmlAttribute("day")]
                    public string  day { get; set; }   
                    [System.Xml.Serialization.XmlAttribute("weekday")]
                    public string  weekday { get; set; }   
                    [System.Xml.Serialization.XmlAttribute("weekend_day")]
                    public string weekend_day { get; set; }   
                }
                /// <summary>
                /// Seven two-letter attributes, each set to TRUE for a selected day. byday,
                /// byweekday and byweek_endday carry no XmlAttribute, so the serializer treats them
                /// as child elements; toOutlookRecurrance fills them from day, weekday and
                /// weekend_day before building the mask.
                /// </summary>
                public class SPWeekDays {
                    [System.Xml.Serialization.XmlAttribute("su")]
                    public string su { get; set; }

                    [System.Xml.Serialization.XmlAttribute("mo")]
                    public string  mo { get; set; }

                    [System.Xml.Serialization.XmlAttribute("tu")]
                    public string  tu { get; set; }

                    [System.Xml.Serialization.XmlAttribute("we")]
                    public string  we { get; set; }

                    [System.Xml.Serialization.XmlAttribute("th")]
                    public string  th { get; set; }

                    [System.Xml.Serialization.XmlAttribute("fr")]
                    public string  fr { get; set; }

                    [System.Xml.Serialization.XmlAttribute("sa")]
                    public string sa { get; set; }

                    public string byday { get; set; }

                    public string byweekday { get; set; }
                    public string byweek_endday { get; set; }

                    /// <summary>
                    /// Sets the two-letter day flags from an Outlook day mask; nothing is cleared
                    /// first, so flags already TRUE stay TRUE.
                    /// </summary>
                    public void SetSPDaysofWeek(int OLDaysofWeek, Microsoft.Office.Interop.Outlook.OlRecurrenceType RecType)
                    {

                        // When cCommonFunctions.LogAndCheck returns false the method leaves every
                        // flag untouched.
                        if (!cCommonFunctions.LogAndCheck("SetSPDaysofWeek",
                                "taltadex.SPWeekDays", "", "")) return;
                        try
                        {
                            // 127 is the sum of all seven day bits, so for an every-day mask no
                            // flag is set.
                            if (OLDaysofWeek == 127)
                            {
                                return;
                            }
                            // 62 is Monday through Friday (2+4+8+16+32); for any recurrence type
                            // other than daily or weekly no flags are set, while daily and weekly
                            // fall through and get mo to fr.
                            if (OLDaysofWeek == 62 && RecType != Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursDaily
                                && RecType != Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursWeekly)
                            {
                                return;
                            }
                            // 65 is Saturday plus Sunday (64+1); this mask also leaves every flag
                            // unset.
                            if (OLDaysofWeek == 65)
                            {
                                return;
                            }
                            // Bit values from Saturday down to Sunday, so index i maps to sa at 0
                            // and su at 6. Example: 42 takes 32 (fr), then 8 (we), then 2 (mo),
                            // leaving 0.
                            Int32[] arr = { 64, 32, 16, 8, 4, 2, 1 };
                            int remander;

                            System.Text.StringBuilder sb = new System.Text.StringBuilder();

                            for (int i = 0; i < arr.Length; i++)
                            {
                                // Subtracting each bit that still fits decodes the mask greedily;
                                // this is only correct for masks of 0–127, where each bit appears
                                // at most once.
                                if (OLDaysofWeek >= arr[i] && OLDaysofWeek >= 0)
                                {
                                    remander = OLDaysofWeek % arr[i];
                                    OLDaysofWeek -= arr[i];
                                    if (i == 6)
                                    {
                                        this.su = "TRUE";
                                    }
                                    else if (i == 5)
                                    {
                                        this.mo = "TRUE";
                                    }
                                    else if (i == 4)
                                    {
                                        this.tu = "TRUE";
                                    }
                                    else if (i == 3)
                                    {
                                        this.we = "TRUE";
                                    }
                                    else if (i == 2)
                                    {
                                        this.th = "TRUE";
                                    }
                                    else if (i == 1)
                                    {
                                        this.fr = "TRUE";
                                    }
                                    else if (i == 0)
                                    {
                                        this.sa = "TRUE";
                                    }
                                }
                            }


                        }
                        catch (Exception ex)
                        {
                            // StackTrace(1, true) skips this frame, so the error is reported with
                            // the caller's frames and file information.
                            cErrorHandling clsErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                        }

                    }
                }

            }
            
            [XmlElement("firstDayOfWeek")]
            public string firstDayOfWeek { get; set; }

            [XmlElement("repeat")]
            public cSPRecrepeat repeat { get; set; }

            [XmlElement("repeatForever")]
            public string repeatForever { get; set; }

            /// <summary>
            /// An int that stays 0 when the element is absent; only values above 0 become Outlook
            /// Occurrences.
            /// </summary>
            [XmlElement("repeatInstances")]
            public int repeatInstances { get; set; }

            /// <summary>
            /// Kept as text and parsed only when it is the chosen end condition.
            /// </summary>
            [XmlElement("windowEnd")]
            public string windowEnd { get; set; }
            public cSPRecrule()
            {
                repeat = new cSPRecrepeat();
            }
        }
        [XmlElement("rule")]
        public cSPRecrule rule { get; set; }

        /// <summary>
        /// Allocates rule so the conversion path has an object to read even before deserialization
        /// fills it.
        /// </summary>
        public cSPRecurrence()
        {
            rule = new cSPRecrule();
        }

        
        /// <summary>
        /// Builds a cRecurrence from the deserialized rule. It returns null when LogAndCheck fails,
        /// when rule or repeat is null, or when no pattern is set. It also writes byday, byweekday
        /// or byweek_endday back onto this object's pattern. After an exception, whatever objRec
        /// holds at that point is returned.
        /// </summary>
        public cRecurrence  toOutlookRecurrance(DateTime PatternStartDate, DateTime RecurrenceStartTime, 
            DateTime RecurrenceEndTime)
        {
            cRecurrence objRec = null;

            if (!cCommonFunctions.LogAndCheck("toOutlookRecurrance",
     "taltadex.cSPRecurrence", "", "")) return objRec;
            try
            {
                cSPUtils objSU = new cSPUtils();
                if (rule != null)
                {
                    if (rule.repeat != null)
                    {
                        // The three date arguments are copied unchanged; only the pattern fields
                        // and end condition below come from the XML.
                        objRec = new cRecurrence();
                        objRec.RecurrenceEndTime = RecurrenceEndTime;
                        objRec.RecurrenceStartTime = RecurrenceStartTime;
                        objRec.PatternStartDate = PatternStartDate;
                        if (rule.repeat.daily != null)
                        {
                            objRec.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursDaily;
                            objRec.Interval = rule.repeat.daily.dayFrequency;
                            if (rule.repeat.daily.weekDay != null)
                            {
                                if (rule.repeat.daily.weekDay == "TRUE")
                                {

                                    objRec.weekDay = true;
                                }

                            }

                        }
                        else if (rule.repeat.weekly != null)
                        {
                            objRec.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursWeekly;
                            objRec.Interval = rule.repeat.weekly.weekFrequency;
                            // For weekly patterns the by-day flags are not set here, so the mask
                            // comes from the individual day attributes unless those flags already
                            // hold TRUE.
                            objRec.DayOfWeekMask = objSU.toOUtlookdayofWeek(rule.repeat.weekly);
                        }
                        else if (rule.repeat.monthly != null)
                        {
                            objRec.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursMonthly;
                            objRec.Interval = rule.repeat.monthly.monthFrequency;
                            objRec.DayOfMonth = rule.repeat.monthly.day;
                        }
                        else if (rule.repeat.monthlyByDay != null)
                        {
                            objRec.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursMonthNth;
                            objRec.Interval = rule.repeat.monthlyByDay.monthFrequency;
                            // Only the first of day, weekday and weekend_day equal to TRUE is
                            // copied. toOUtlookdayofWeek then returns all seven days, Monday to
                            // Friday, or Saturday plus Sunday, ahead of any single-day flags.
                            if (rule.repeat.monthlyByDay.day != null && rule.repeat.monthlyByDay.day == "TRUE")
                            {
                                rule.repeat.monthlyByDay.byday = "TRUE";
                            }
                            else if (rule.repeat.monthlyByDay.weekday != null && rule.repeat.monthlyByDay.weekday == "TRUE")
                            {
                                rule.repeat.monthlyByDay.byweekday = "TRUE";
                            }
                            else if (rule.repeat.monthlyByDay.weekend_day != null && rule.repeat.monthlyByDay.weekend_day == "TRUE")
                            {
                                rule.repeat.monthlyByDay.byweek_endday = "TRUE";
                            }

                            objRec.DayOfWeekMask = objSU.toOUtlookdayofWeek(rule.repeat.monthlyByDay);
                            // Example: weekdayOfMonth second with weekday TRUE gives a mask of
                            // Monday to Friday (62) and Instance 2; an unknown or missing word
                            // gives Instance 1.
                            objRec.Instance = objSU.OutlookWeekday(rule.repeat.monthlyByDay.weekdayOfMonth);
                        }
                        else if (rule.repeat.yearly != null)
                        {
                            objRec.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursYearly;
                            objRec.Interval = rule.repeat.yearly.yearFrequency;
                            objRec.MonthOfYear = rule.repeat.yearly.month;
                            objRec.DayOfMonth = rule.repeat.yearly.day;
                        }
                        else if (rule.repeat.yearlyByDay != null)
                        {
                            objRec.RecurrenceType = Microsoft.Office.Interop.Outlook.OlRecurrenceType.olRecursYearNth;
                            objRec.Interval = rule.repeat.yearlyByDay.yearFrequency;
                            if (rule.repeat.yearlyByDay.day != null && rule.repeat.yearlyByDay.day == "TRUE")
                            {
                                rule.repeat.yearlyByDay.byday = "TRUE";
                            }
                            else if (rule.repeat.yearlyByDay.weekday != null && rule.repeat.yearlyByDay.weekday == "TRUE")
                            {
                                rule.repeat.yearlyByDay.byweekday = "TRUE";
                            }
                            else if (rule.repeat.yearlyByDay.weekend_day != null && rule.repeat.yearlyByDay.weekend_day == "TRUE")
                            {
                                rule.repeat.yearlyByDay.byweek_endday = "TRUE";
                            }

                            objRec.DayOfWeekMask = objSU.toOUtlookdayofWeek(rule.repeat.yearlyByDay);
                            objRec.Instance = objSU.OutlookWeekday(rule.repeat.yearlyByDay.weekdayOfMonth);
                            objRec.MonthOfYear = rule.repeat.yearlyByDay.month;
                        }
                        else
                        {
                            // With no recognised pattern the object built so far is dropped, so
                            // the date arguments are not returned alone.
                            objRec = null;
                        }

                        if (objRec != null)
                        {
                            // End conditions are tried in order and only the first that applies is
                            // set: the repeatForever test, then a positive instance count, then
                            // windowEnd; if none applies, no end field is set.
                            if (rule.repeatForever != null && rule.repeatForever == "FALSE")
                            {
                                objRec.NoEndDate = true;
                            }
                            else if (rule.repeatInstances > 0)
                            {
                                objRec.Occurrences = rule.repeatInstances;
                            }
                            else if (rule.windowEnd != null)
                            {
                                // Convert.ToDateTime parses the text with the current culture, and
                                // ToLocalTime treats a result without an offset as UTC before
                                // shifting it to local time.
                                objRec.PatternEndDate = Convert.ToDateTime(rule.windowEnd).ToLocalTime();
                            }


                        }
                    }
                }

            }

            catch (Exception ex)
            {
                cErrorHandling clsErr = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                
            }
            return objRec;
        }
    }

    /// <summary>
    /// Contains functions that are needed when syncronizing with SP. 
    /// </summary>
    public class cSPUtils
    {
        /// <summary>
        /// Maps a single Outlook day bit (1 = Sunday up to 64 = Saturday) to its two-letter
        /// SharePoint attribute name; any other value, including a combined mask, gives su.
        /// </summary>
        private string SPDaysofWeeek(int DayMask)
        {
           
                 string strDayofWeek = "su";
            try  {
                
                switch (DayMask)
                {
                    case 1:
                        strDayofWeek = "su";
                        break;
                    case 2:
                        strDayofWeek = "mo";
                        break;
                    case 4:
                        strDayofWeek = "tu";
                        break;
                    case 8:
                        strDayofWeek = "we";
                        break;
                    case 16:
                        strDayofWeek = "th";
                        break;
                    case 32:
                        strDayofWeek = "fr";
                        break;
                    case 64:
                        strDayofWeek = "sa";
                        break;
                }
            } catch  {
                return "su";   
            }
            return strDayofWeek;
        }
        /// <summary>
        /// Turns the number returned by cOutlookCode.FirstDayOfWeek into a two-letter day name: 1–6
        /// map to mo through sa, and 0, any other value or an exception give su. A new cOutlookCode
        /// is created on every call.
        /// </summary>
        public string FirstDayOfWeek()
        {
            cOutlookCode objOLCC = new cOutlookCode();
            string firstday = "su";
            
            try
            {
                switch (objOLCC.FirstDayOfWeek())
                {
                    case 1:
                        firstday = "mo";
                        break;
                    case 2:
                        firstday = "tu";
                        break;
                    case 3:
                        firstday = "we";
                        break;
                    case 4:
                        firstday = "th";
                        break;
                    case 5:
                        firstday = "fr";
                        break;
                    case 6:
                        firstday = "sa";
                        break;
                }
                
            } catch  {
                return "su";
            }
             return firstday;
            
        }

        /// <summary>
        /// Builds SharePoint attribute text from an Outlook day mask, going from Saturday down to
        /// Sunday. Example: 42 gives "fr='TRUE' we='TRUE' mo='TRUE' " with a trailing space; 0 or a
        /// negative mask gives an empty string, and so does an exception.
        /// </summary>
        public string  SPDayofWeek(int OLDaysofWeek)
        {
            try  {
                string retval = "";
                Int32[] arr = { 64, 32, 16, 8, 4, 2, 1 };
                int remander;

                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                for (int i = 0; i < arr.Length; i++)
                {
                    if (OLDaysofWeek >= arr[i] && OLDaysofWeek >= 0)
                    {
                        remander = OLDaysofWeek % arr[i];
                        OLDaysofWeek -= arr[i];
                        // Each matched bit is a single day value, so SPDaysofWeeek always gets a
                        // value it can name.
                        sb.Append(SPDaysofWeeek(arr[i]) + "='TRUE' ");
                    }
                }
                retval = sb.ToString();
                return retval;
               
            } catch  {
               return "";
                
            }
            
        }
        /// <summary>
        /// Reverses SetSPDaysofWeek into an OlDaysOfWeek mask. A by-day flag wins over the
        /// individual attributes and returns at once; otherwise each attribute equal to exactly
        /// TRUE adds its bit, so mo and we give 2|8 = 10. A null argument throws inside the try and
        /// yields 0, as does a set with no TRUE values.
        /// </summary>
        public OlDaysOfWeek toOUtlookdayofWeek(cSPRecurrence.cSPRecrule.cSPRecrepeat .SPWeekDays objSPWeekdays)
        {
            OlDaysOfWeek retval = 0;
            try
            {
                //First specail case with all days of the month.
                if (objSPWeekdays.byday != null && objSPWeekdays.byday == "TRUE")
                {
                    retval = OlDaysOfWeek.olMonday | OlDaysOfWeek.olTuesday | OlDaysOfWeek.olWednesday |
                       OlDaysOfWeek.olThursday | OlDaysOfWeek.olFriday | OlDaysOfWeek.olSaturday |
                       OlDaysOfWeek.olSunday;
                    return retval;
                }
                // Monday to Friday, 2+4+8+16+32 = 62.
                if (objSPWeekdays.byweekday != null && objSPWeekdays.byweekday == "TRUE")
                {
                    retval = OlDaysOfWeek.olMonday | OlDaysOfWeek.olTuesday | OlDaysOfWeek.olWednesday |
                      OlDaysOfWeek.olThursday | OlDaysOfWeek.olFriday;
                    return retval;
                }
                if (objSPWeekdays.byweek_endday != null && objSPWeekdays.byweek_endday == "TRUE")
                {
                    // Saturday plus Sunday, 64+1 = 65.
                    retval = OlDaysOfWeek.olSaturday | OlDaysOfWeek.olSunday;
                    return retval;
                }
                if (objSPWeekdays.su != null)
                {
                    if (objSPWeekdays.su == "TRUE")
                    {
                        retval |= OlDaysOfWeek.olSunday;
                    }
                }
                if (objSPWeekdays.mo != null)
                {
                    if (objSPWeekdays.mo == "TRUE")
                    {
                        retval |= OlDaysOfWeek.olMonday;
                    }
                }
                if (objSPWeekdays.tu != null)
                {
                    if (objSPWeekdays.tu == "TRUE")
                    {
                        retval |= OlDaysOfWeek.olTuesday;
                    }
                }
                if (objSPWeekdays.we != null)
                {
                    if (objSPWeekdays.we == "TRUE")
                    {
                        retval |= OlDaysOfWeek.olWednesday;
                    }
                }
                if (objSPWeekdays.th != null)
                {
                    if (objSPWeekdays.th == "TRUE")
                    {
                        retval |= OlDaysOfWeek.olThursday;
                    }
                }
                if (objSPWeekdays.fr != null)
                {
                    if (objSPWeekdays.fr == "TRUE")
                    {
                        retval |= OlDaysOfWeek.olFriday;
                    }

                }
                if (objSPWeekdays.sa != null)
                {
                    if (objSPWeekdays.sa == "TRUE")
                    {
                        retval |= OlDaysOfWeek.olSaturday;
                    }
                }
           
            } catch {
            }
            return retval;
        }
        /// <summary>
        /// Inverse of SPDaysofWeeek: lowercases the name and returns its Outlook bit, so "MO" gives
        /// 2. An unknown name gives 0, and null gives 0 because ToLower throws inside the try.
        /// </summary>
        private int strWeekdaytoIntWeekday(string WeekDay)
        {
            int retval = 0;
            try
            {
                WeekDay = WeekDay.ToLower();
                if (WeekDay == "su")
                {
                    retval = 1;
                }
                else if (WeekDay == "mo")
                {
                    retval = 2;
                }
                else if (WeekDay == "tu")
                {
                    retval = 4;
                }
                else if (WeekDay == "we")
                {
                    retval = 8;
                }
                else if (WeekDay == "th")
                {
                    retval = 16;
                }
                else if (WeekDay == "fr")
                {
                    retval = 32;
                }
                else if (WeekDay == "sa")
                {
                    retval = 64;
                }
            }
            catch
            {
            }
            return retval;
        }
        /// <summary>
        /// Turns an Outlook instance number into SharePoint's ordinal word, with 5 mapped to last.
        /// Any other number comes back as its digits, so 7 gives "7".
        /// </summary>
        public string SPInstance(int instance)
        {
           
            string  retval= instance.ToString ();
            try
            {
                switch (instance)
                {
                    case 1:
                        retval = "first";
                        break;
                    case 2:
                        retval = "second";
                        break;
                    case 3:
                        retval = "third";
                        break;
                    case 4:
                        retval = "fourth";
                        break;
                    case 5:
                        retval = "last";
                        break;

                }
            }
            catch  {
            }
           
            return retval;
             
        }
        /// <summary>
        /// Inverse of SPInstance for the five words it produces. Matching is case-sensitive, and
        /// null or any other text gives 1, so an unknown ordinal quietly becomes first.
        /// </summary>
        public Int32 OutlookWeekday(string weekday)
        {
           
            Int32 retval= 1  ;
            try
            {
                switch (weekday)
                {
                    case "first":
                        retval = 1;
                        break;
                    case "second":
                        retval = 2;
                        break;
                    case "third":
                        retval = 3;
                        break;
                    case "fourth":
                        retval = 4;
                        break;
                    case "last":
                        retval = 5;
                        break;

                }
            }
            catch
            {
            }

            return retval;

        }
    }
    /// <summary>
    /// This class contains functions that are used intended to be used when syncronizing. 
    /// </summary>
    public class cSyncSP
    {
        /// <summary>
        /// This function return a changecollection baser on a ClientContext, List and a ChangeQuery.
        /// </summary>
        /// <param name="objContext"></param>
        /// <param name="objSPList"></param>
        /// <param name="objQuery"></param>
        /// <returns></returns>

        private ChangeCollection GetChangeCollection(ClientContext objContext, List objSPList,
           ChangeQuery objQuery)
        {
            // Runs one server round trip: GetChanges registers the request, Load marks the result
            // for retrieval, and ExecuteQuery fills it. Returns null when LogAndCheck fails or
            // when any step throws.
            if (!cCommonFunctions.LogAndCheck("GetChangeCollection",
                "SyvaNia.cSyncSP", "", "")) return null;
            try
            {
                ChangeCollection retval = objSPList.GetChanges(objQuery);
                objContext.Load(retval);
                objContext.ExecuteQuery();
                return retval;
            }
            catch (Exception ex)
            {
                cErrorHandling clsErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                return null;
            }
        }
        /// <summary>
        /// Builds a query for item additions, updates and deletions between a start token and now.
        /// LastItemModifiedAt is accepted but not read here. After an exception, the query is
        /// returned with whatever settings were made before it.
        /// </summary>
        private ChangeQuery GetChangeQuery(string StartTokenValue, string ListGUID, DateTime LastItemModifiedAt)
        {
            if (!cCommonFunctions.LogAndCheck("GetChangeQuery",
               "taltadex.cSyncSP", "", "")) return null;
            // Both constructor flags are false, so only the change and object types switched on
            // below are requested.
            ChangeQuery ChgQuery = new ChangeQuery(false, false);
            try
            {
                ChgQuery.Item = true;
                ChgQuery.DeleteObject = true;
                ChgQuery.Add = true;
                ChgQuery.Update = true;
                ChangeToken ToNow = new ChangeToken();
              

                // The end token uses the same layout as every token built in this class, with the
                // list GUID and the current UTC time in ticks.
                ToNow.StringValue = "1;3;" + ListGUID + ";" + (DateTime.Now.ToUniversalTime().Ticks) + ";-1";
                
                ChangeToken FromTime = new ChangeToken();
                ChgQuery.ChangeTokenEnd = ToNow;
                if (string.IsNullOrEmpty(StartTokenValue))
                {
                    // With no start token, the start is also stamped with the current UTC ticks,
                    // taken from a separate DateTime.Now call after the end token's.
                    FromTime.StringValue = "1;3;" + ListGUID + ";" + (DateTime.Now.ToUniversalTime().Ticks) + ";-1";
                }
                else
                {
                    FromTime.StringValue = StartTokenValue;
                }
                ChgQuery.ChangeTokenStart = FromTime;
            }
            catch (Exception ex)
            {
                cErrorHandling clsErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }

            return ChgQuery;
        }
        /// <summary>
        /// Copies the change type onto the item as a SharePointAction; any change type other than
        /// delete, add or update leaves ActionType unchanged.
        /// </summary>
        private void GetActionType(Change objChange, cSharePointChangeItem objChangeItem)
        {
            if (!cCommonFunctions.LogAndCheck("GetActionType",
"taltadex.cSyncSP", "", "")) return;
            try
            {
                if (objChange.ChangeType == ChangeType.DeleteObject)
                {
                    objChangeItem.ActionType = cSharePointChangeItem.SharePointAction.Delete;
                }
                else if (objChange.ChangeType == ChangeType.Add)
                {
                    objChangeItem.ActionType = cSharePointChangeItem.SharePointAction.Add;
                }
                else if (objChange.ChangeType == ChangeType.Update)
                {
                    objChangeItem.ActionType = cSharePointChangeItem.SharePointAction.update;
                }

            }
            catch (Exception ex)
            {
                cErrorHandling clsErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
            }
        }
        /// <summary>
        /// Returns the changed items keyed by list item ID, plus the token of the last change read.
        /// It must first load the newest item to choose a start token, then run the change query.
        /// Exceptions from that first query are not caught here and reach the caller.
        /// </summary>
        public Dictionary<Int32, cSharePointChangeItem> GetChangedItemDic(ClientContext objContext, 
            List objSPList, string StartTokenValue, out string LastTokenValue )
        {
            // Assigned first so the out value holds the caller's token on every return path,
            // including the LogAndCheck return below.
            LastTokenValue = StartTokenValue;
            // Sorting by Modified, newest first, with a row limit of 1 fetches only the most
            // recently changed item.
            string strLastModifiedAt = "<View><Query><OrderBy><FieldRef Name='Modified' Ascending='False'/></OrderBy></Query><RowLimit Paged='False'>1</RowLimit></View>";
            CamlQuery objCAMLQuery  =new CamlQuery ();
            objCAMLQuery.ViewXml = strLastModifiedAt;
            ListItemCollection lstResult = objSPList.GetItems(objCAMLQuery);
            objContext.Load(lstResult);
            objContext.ExecuteQuery();
            // If the list is empty the loop does not run, LastItemModifiedAt stays at now and the
            // start token keeps the caller's value.
            DateTime LastItemModifiedAt = DateTime.Now;
            foreach (ListItem item in lstResult)
            {
                LastItemModifiedAt = Convert.ToDateTime(item["Modified"]);
                // TimeSpan.Days truncates, so an item edited 59 days and 23 hours ago still takes
                // the else branch.
                if (DateTime.Now.Subtract(LastItemModifiedAt).Days >= 60)
                {
                    // The item is saved back with its own title, which is a second round trip. The
                    // start token is then reset to one hour before now, replacing even a non-empty
                    // token passed in.
                    item["Title"] = item["Title"];
                    item.Update();
                    objContext.ExecuteQuery();
                    StartTokenValue = "1;3;" + objSPList.Id.ToString() + ";" + (DateTime.Now.ToUniversalTime().AddHours(-1).ToUniversalTime().Ticks).ToString() + ";-1";
                }
                else
                {
                    if (string.IsNullOrEmpty(StartTokenValue))
                    {
                        // A caller-supplied token is kept; only an empty one is derived. Example:
                        // an item last modified at 10:00 UTC gives a token stamped with the ticks
                        // for 09:00 UTC.
                        StartTokenValue = "1;3;" + objSPList.Id.ToString() + ";" + (LastItemModifiedAt.ToUniversalTime().AddHours(-1).ToUniversalTime().Ticks).ToString() + ";-1";

                    }
                }
                // Only the first row is needed; the row limit already makes it the only one.
                break;
            }
            // Start token, list GUID and the newest item's time are handed to GetChangeQuery,
            // which ignores the time.
            ChangeQuery ChgQuery = GetChangeQuery(StartTokenValue, objSPList.Id.ToString(), LastItemModifiedAt);
            ChangeToken LastToken = new ChangeToken();
           

            if (!cCommonFunctions.LogAndCheck("GetChangedItemDic",
 "taltadex.cSyncSP", "", "")) return null;
            try
            {
                // loctr is the 1-based position of the current change within the fetched
                // collection.
                Int32 loctr = 1;
                ChangeCollection _changesCollection;
                Dictionary<Int32, cSharePointChangeItem> dicretval = new Dictionary<int, cSharePointChangeItem>();
                while (true)
                {
                    _changesCollection = GetChangeCollection(objContext, objSPList, ChgQuery);
                    foreach (Change _change in _changesCollection)
                    {
                        // The cast throws InvalidCastException for any change that is not an item
                        // change; the catch below then returns null.
                        ChangeItem item = (ChangeItem)_change;
                        cSharePointChangeItem objChangeItem = new cSharePointChangeItem();
                        // A later change to the same item replaces the earlier entry. Example:
                        // item 5 added and then updated ends as one entry with action update.
                        if (dicretval.ContainsKey(item.ItemId))
                        {
                            dicretval.Remove(item.ItemId);
                        }
                        objChangeItem.ItemID = item.ItemId;
                        GetActionType(_change, objChangeItem);
                        dicretval.Add(item.ItemId, objChangeItem);
                        // At the last change of the collection, the query's start token moves to
                        // that change's token.
                        if (loctr == _changesCollection.Count)
                        {
                            ChgQuery.ChangeTokenStart = _change.ChangeToken;
                        }
                        loctr++;


                        // Updated on every change, so after the loop it holds the token of the
                        // last change read.
                        LastTokenValue = _change.ChangeToken.StringValue;
                    }
                    if (loctr != _changesCollection.Count)
                    {
                        break;
                    }
                    else
                    {
                        loctr = 1;
                    }

                }
                // With no changes and an empty caller token, the start token derived above becomes
                // the out value. A non-empty caller token is kept even if the 60-day branch
                // replaced StartTokenValue.
                if (string.IsNullOrEmpty(LastTokenValue))
                {
                    LastTokenValue = StartTokenValue;
                }
                return dicretval;
   
            }
            catch (Exception ex)
            {
                // Here the out value is StartTokenValue as it stands after the steps above, which
                // can differ from the caller's token, and the dictionary is discarded.
                cErrorHandling clsErr = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex);
                LastTokenValue = StartTokenValue;
                return null;
            }
        
        }
     
    }
}
