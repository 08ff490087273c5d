/*
 * Plain property bag with no logic of its own; callers set and read every value.
 */
using System.Windows.Forms;


namespace taltadex
{
    public class cStringKeyValuesProperties
    {
        public int RowIndex { get; set; }
 
        /// <summary>
        /// Before and after copies are kept side by side for comparison.
        /// </summary>
        public string OldKey { get; set; }
        public string NewKey { get; set; }
        public string OldValue { get; set; }
        public string NewValue { get; set; }

        public clsAddGridToForm.ChangedDataStatus Status { get; set; } 
        
    }
}
