/*
 * Holds one report row as plain settable properties with no logic of their own. The prefixes in
 * the names do not always match the declared types. strSubject, strBookedBy, strMonthName,
 * strWeekdayName, strBody and strOrderItem are declared long. dteStartDate and curRate are
 * strings, and curRate2 is long. Go by the declared type, not the prefix, when filling or reading
 * these.
 */
namespace CBCommonCodes
{
    public class cReportProperties
    {
        #region Proprties

        public string strLocation
        {
            get;
            set;
        }
        public long strSubject
        {
            get;
            set;
        }
        public string  dteStartDate
        {
            get;
            set;
        }

        public long intHours
        {
            get;
            set;
        }

        public string strProject
        {
            get;
            set;
        }
        public long strBookedBy
        {
            get;
            set;
        }
        public string curRate
        {
            get;
            set;
        }

        public long curRate2
        {
            get;
            set;
        }
        public string curOrdersRate
        {
            get;
            set;   
        }
        public long strMonthName
        {
            get;
            set;
        }
        public long strWeekdayName
        {
            get;
            set;
        }
        public long strBody
        {
            get;
            set;
        }
        public long strOrderItem
        {
            get;
            set;
        }
        public long numOrderedItems
        {
            get;
            set;
        }
        public int ID
        {
            get;
            set;
        }
        #endregion
    }
}
