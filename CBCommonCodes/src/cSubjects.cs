/*
 * Holds the name of one subject as a settable property.
 */
namespace CBCommonCodes
{
    public class cSubjects
    {
        #region properties

        public string SubjectName
        {
            get;
            set;
        }
        #endregion
    }
}
