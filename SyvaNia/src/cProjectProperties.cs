/*
 * Holds one project as a mutable record of settable properties over private fields, with no
 * validation and no derived values. The only code that runs is the constructor, which starts Hide
 * as false.
 */
using System;

namespace SyvaNia
{
    public class cProjectProperties
    {
        private int _ProjectId;
        private string _ProjectName;
        private string _ProjectDescription;
        /// <summary>
        /// Both project dates are non-nullable DateTime, so an unset start or completion reads as
        /// DateTime.MinValue. Nothing checks that completion falls after start.
        /// </summary>
        private DateTime _ProjectStartDate;
        private DateTime _ProjectCompletedDate;
        private DateTime _ModifiedDate;
        private bool _IsDeleted;
        /// <summary>
        /// This is free text with no format check, so whatever string a caller stores is returned
        /// unchanged.
        /// </summary>
        private string _ColorCode;
        private bool _Hide;

        public int ProjectId
        {
            get { return _ProjectId; }
            set { _ProjectId = value; }
        }

        public string ProjectName
        {
            get { return _ProjectName; }
            set { _ProjectName = value; }
        }

        public string ProjectDescription
        {
            get { return _ProjectDescription; }
            set { _ProjectDescription = value; }
        }

        public DateTime ProjectStartDate
        {
            get { return _ProjectStartDate; }
            set { _ProjectStartDate = value; }
        }

        public DateTime ProjectCompletedDate
        {
            get { return _ProjectCompletedDate; }
            set { _ProjectCompletedDate = value; }
        }

        public DateTime ModifiedDate
        {
            get { return _ModifiedDate; }
            set { _ModifiedDate = value; }
        }

        public bool IsDeleted
        {
            get { return _IsDeleted; }
            set { _IsDeleted = value; }
        }

        public string ColorCode
        {
            get { return _ColorCode; }
            set { _ColorCode = value; }
        }

        public bool Hide
        {
            get { return _Hide; }
            set { _Hide = value; }
        }

        /// <summary>
        /// ProjectId starts at 0, the strings at null and IsDeleted at false until a caller sets
        /// them.
        /// </summary>
        public cProjectProperties()
        {
            Hide = false;
        }
    }
}
