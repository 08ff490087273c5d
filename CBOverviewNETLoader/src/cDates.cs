/*
 * Holds a start date, an end date and a host name as settable values, with no validation or other
 * behaviour.
 */
using System;

namespace CBOverviewNETLoader
{
    public class cDates
    {
        /// <summary>
        /// Unset dates stay DateTime.MinValue, and nothing checks that the start precedes the end.
        /// </summary>
        private DateTime dtFrom;
        private DateTime dtTo;
        public DateTime StartDate
        {
            get { return dtFrom; }
            set { dtFrom = value; }
        }

        public DateTime EndDate
        {
            get { return dtTo; }
            set { dtTo = value; }
        }

        public string HostName { get; set; }
    }
}
