/*
 * Pairs a phase ID with that phase's position in the phase ordering, with both values freely
 * settable.
 */
namespace SyvaNia
{
    public class cPhaseOrderProperties
    {
        private int _PhaseID;
        public int PhaseID
        {
            get { return _PhaseID; }
            set { _PhaseID = value; }
        }

        private int _PhaseOrder;
        public int PhaseOrder
        {
            get { return _PhaseOrder; }
            set { _PhaseOrder = value; }
        }
    }
}
