/*
 * Plain data holder for one Outlook folder: its entry and store IDs, its paths and its display
 * name.
 */
using System;
namespace CBCommonCodes
{
    public class CBOutlookFolder
    {
        public String EntryID { get; set; }
        public String StoreID { get; set; }
        public string FolderPath { get; set; }
        public string NetworkPath { get; set; }
        public string FolderName { get; set; }
    }
}
