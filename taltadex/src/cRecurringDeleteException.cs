using System;

namespace taltadex
{
    /// <summary>One occurrence deleted from a recurring series.</summary>
    public class cRecurringDeleteException
    {
        public DateTime ActualOccuranceDate { get; set; }
    }
}
