/*
 * Holds one task as a flat row for reporting, and every value is set and read through plain
 * properties with no validation. The phase and the project are carried as caption and name text,
 * not as the numeric ids that cPhaseProperties and cProjectProperties hold. There is no
 * constructor, so every field starts at its type default until it is filled.
 */
using System;

namespace SyvaNia
{
    public class cReportTaskProperties
    {
        private int _ID;
        private string _Subject;
        private string _Name;
        /// <summary>
        /// The four dates are non-nullable, so an unset start, due, modified or completed date
        /// reads as DateTime.MinValue rather than null.
        /// </summary>
        private DateTime _StartDate;
        private DateTime _DueDate;
        private DateTime _ModifiedDate;
        /// <summary>
        /// Status, priority and the Completed value are kept as free strings, so any text is
        /// accepted and no fixed set of values is enforced here.
        /// </summary>
        private string _TaskStatus;
        private string _Priority;
        /// <summary>
        /// This is a plain int with no range check, so a value outside 0 to 100 is stored as given.
        /// </summary>
        private int _CompletedInPercent;
        private DateTime _DateCompleted;
        /// <summary>
        /// Only whole hours fit, because an int cannot hold fractions, so a value such as 1.5 hours
        /// has to be rounded before it is stored.
        /// </summary>
        private int _TotalworkInHrs;
        private int _ActualworkInHrs;
        private string _Completed;
        private string _TaskDescription;
        private bool _IsDeleted;
        private string _Createdby;
        private string _PhaseCaption;
        private string _ProjectName;
        /// <summary>
        /// This is a spare string with no fixed meaning in this class, and it is stored and
        /// returned unchanged.
        /// </summary>
        private string _ExtraField;

        public int ID
        {
            get { return _ID; }
            set { _ID = value; }
        }

        public string Subject
        {
            get { return _Subject; }
            set { _Subject = value; }
        }

        public string Name
        {
            get { return _Name; }
            set { _Name = value; }
        }

        public DateTime StartDate
        {
            get { return _StartDate; }
            set { _StartDate = value; }
        }

        public DateTime DueDate
        {
            get { return _DueDate; }
            set { _DueDate = value; }
        }

        public DateTime ModifiedDate
        {
            get { return _ModifiedDate; }
            set { _ModifiedDate = value; }
        }

        public string TaskStatus
        {
            get { return _TaskStatus; }
            set { _TaskStatus = value; }
        }

        public string Priority
        {
            get { return _Priority; }
            set { _Priority = value; }
        }

        public int CompletedInPercent
        {
            get { return _CompletedInPercent; }
            set { _CompletedInPercent = value; }
        }

        public DateTime DateCompleted
        {
            get { return _DateCompleted; }
            set { _DateCompleted = value; }
        }

        public int TotalworkInHrs
        {
            get { return _TotalworkInHrs; }
            set { _TotalworkInHrs = value; }
        }

        public int ActualworkInHrs
        {
            get { return _ActualworkInHrs; }
            set { _ActualworkInHrs = value; }
        }

        public string Completed
        {
            get { return _Completed; }
            set { _Completed = value; }
        }

        public string TaskDescription
        {
            get { return _TaskDescription; }
            set { _TaskDescription = value; }
        }

        public bool IsDeleted
        {
            get { return _IsDeleted; }
            set { _IsDeleted = value;}
        }

        public string Createdby
        {
            get { return _Createdby; }
            set { _Createdby = value;}
        }

        public string PhaseCaption
        {
            get { return _PhaseCaption; }
            set { _PhaseCaption = value; }
        }

        public string ProjectName
        {
            get { return _ProjectName; }
            set { _ProjectName = value; }
        }

        public string ExtraField
        {
            get { return _ExtraField; }
            set { _ExtraField = value; }
        }
    }
}
