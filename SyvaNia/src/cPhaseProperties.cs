/*
 * Holds one workflow phase as a mutable record whose public properties read and write private
 * fields, with no checks on any value. The only code that runs is the constructor, which starts
 * Hide and PhasetoDelete as false.
 */
using System;

namespace SyvaNia
{
    public class cPhaseProperties
    {
        private int _PhaseID;
        private string _PhaseCaption;
        private string _PhaseDesc;
        private int _PhaseOrder;
        private bool _IsDeleted;
        private DateTime _ModifiedDate;
        private bool _Hide;
        private bool _PhasetoDelete;

        public int PhaseID
        {
            get { return _PhaseID; }
            set { _PhaseID = value; }
        }

        public string PhaseCaption
        {
            get { return _PhaseCaption; }
            set { _PhaseCaption = value; }
        }

        public string PhaseDesc
        {
            get { return _PhaseDesc; }
            set { _PhaseDesc = value; }
        }

        /// <summary>
        /// Any int is accepted, so nothing here keeps phase order values unique, positive or
        /// without gaps.
        /// </summary>
        public int PhaseOrder
        {
            get { return _PhaseOrder; }
            set { _PhaseOrder = value; }
        }

        public bool IsDeleted
        {
            get { return _IsDeleted; }
            set { _IsDeleted = value; }
        }

        /// <summary>
        /// This is a non-nullable DateTime, so a phase whose date was never set reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime ModifiedDate
        {
            get { return _ModifiedDate; }
            set { _ModifiedDate = value; }
        }
        public bool Hide
        {
            get { return _Hide;}
            set { _Hide = value;}
        }

        public bool PhasetoDelete
        {
            get { return _PhasetoDelete; }
            set { _PhasetoDelete = value; }
        }

        /// <summary>
        /// PhaseID and PhaseOrder start at 0, the strings at null and IsDeleted at false until a
        /// caller sets them.
        /// </summary>
        public cPhaseProperties()
        {
            Hide = false;
            PhasetoDelete = false;
        }
    }
}
