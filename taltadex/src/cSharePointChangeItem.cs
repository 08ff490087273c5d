/*
 * Identifies one changed SharePoint item by its ID and kind of change.
 */
namespace taltadex
{
    public class cSharePointChangeItem
    {
        public int ItemID { get; set; }
        public SharePointAction ActionType { get; set; }

        public enum SharePointAction
        {
            Add,
            update,
            Delete
        }
    }
}
