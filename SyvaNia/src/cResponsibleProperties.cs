/*
 * Holds one responsible person as a mutable record of settable properties with no validation. Its
 * constructor starts Hide as false.
 */
using System;

namespace SyvaNia
{
    public class cResponsibleProperties
    {
        private int _ResponsibleId;
        private string _ResponsibleName;
        /// <summary>
        /// The address is stored as given, and no email format is checked here.
        /// </summary>
        private string _ResponsibleEmail;
        private bool _IsDeleted;
        /// <summary>
        /// This is non-nullable, so an unset value reads as DateTime.MinValue.
        /// </summary>
        private DateTime _ModifiedDate;
        /// <summary>
        /// This is free text like the project colour code, and no format is enforced.
        /// </summary>
        private string _ColorCode;
        private bool _Hide;

        public int ResponsibleId
        {
            get { return _ResponsibleId; }
            set { _ResponsibleId = value; }
        }

        public string ResponsibleName
        {
            get { return _ResponsibleName; }
            set { _ResponsibleName = value; }
        }

        public string ResponsibleEmail
        {
            get { return _ResponsibleEmail; }
            set { _ResponsibleEmail = value; }
        }

        public bool IsDeleted
        {
            get { return _IsDeleted; }
            set { _IsDeleted = value; }
        }


        public DateTime ModifiedDate
        {
            get { return _ModifiedDate; }
            set { _ModifiedDate = value; }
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
        /// ResponsibleId starts at 0, the strings at null and IsDeleted at false until they are
        /// set.
        /// </summary>
        public cResponsibleProperties()
        {
            Hide = false;
        }
    }
}
