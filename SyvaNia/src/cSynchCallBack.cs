/*
 * The command and reply exchanged as JSON between the add-in and the sync program: the tasks of a
 * sync or of one add/edit/delete, the temporary id the board gave a new task, and flags.
 */
namespace SyvaNia
{
    public class cSynchCallBack
    {
        /// <summary>The tasks; null for a whole-board sync command.</summary>
        public cTaskProperties[] objTaskProp { get; set; }
        /// <summary>The temporary task id of an add, replaced on the board by the stored task.</summary>
        public string Uniqevalue { get; set; }
        public bool IsSingleEdit { get; set; }
        public bool IsSettingChanged { get; set; }
        public bool CallFromExampledata { get; set; }
    }
}
