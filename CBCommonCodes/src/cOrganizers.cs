/*
 * Holds the name of one organizer as a settable property.
 */
namespace CBCommonCodes
{
    public class cOrganizers
    {
        #region properties
        public string OrganizerName
        {
            get;
            set;
        }
        #endregion
    }
}
