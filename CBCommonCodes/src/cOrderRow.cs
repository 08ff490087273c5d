/*
 * Holds one order line: an item description and how many are ordered.
 */
namespace CBCommonCodes
{
    public class cOrderRow
    {
        #region properties
        public string ItemDescription
        {
            get;
            set;
        }
        public long NumberOfItems
        {
            get;
            set;
        }
        #endregion
    }
}
