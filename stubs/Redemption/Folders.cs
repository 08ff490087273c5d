// Stand-in for Redemption (MAPI library): folders and their item lists, over the Outlook stand-in's folders
// (same EntryIDs, same records).
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.Outlook.StandIn;

namespace Redemption
{
    public class RDOFolder
    {
        internal RDOFolder(string entryID) { EntryID = entryID; }

        FolderInfo F => FileStore.Folder(EntryID);
        public string EntryID { get; }
        public string StoreID => F.StoreID;
        public string Name => F.Name;
        public string FolderPath => new FolderClass(EntryID).FolderPath;

        /// <summary>The kind of items (OlItemType value: 1 = appointments).</summary>
        public int DefaultItemType => F.DefaultItemType;

        public List<RDOFolder> Folders => FileStore.SubFolders(EntryID).Select(f => (RDOFolder)new RDOFolder2(f.EntryID)).ToList();
        public RDOItems Items => new RDOItems(EntryID, false);

        /// <summary>The folder's associated (hidden) items, the records with Hidden set.</summary>
        public RDOItems HiddenItems => new RDOItems(EntryID, true);

        /// <summary>A MAPI property of the folder by tag: the store keeps none for folders (null).</summary>
        public dynamic this[int PropTag] => null;
    }

    public class RDOFolder2 : RDOFolder
    {
        internal RDOFolder2(string entryID) : base(entryID) { }

        /// <summary>The Favorites folder of the Public Folders: favourites are kept there as hidden items, one per folder
        /// (FolderID = the folder's EntryID).</summary>
        static FolderInfo Favorites => FileStore.SubFolders(FileStore.PublicFolders().RootID).First(f => f.Name == "Favorites");

        ItemInfo Favorite => FileStore.Items(Favorites.EntryID, true).FirstOrDefault(i => i.Props.TryGetValue("FolderID", out object v) && (string)v == EntryID);

        /// <summary>The folder's copy among the Public Folders favourites, null when it is not one. The store keeps one copy
        /// of a folder's items, so the favourite is the folder itself.</summary>
        public RDOFolder2 FindPFFavoritesCopy() => StoreID == FileStore.PublicFolders().StoreID && Favorite != null ? this : null;

        public void AddToPFFavorites()
        {
            if (Favorite != null) return;
            ItemInfo i = new ItemInfo { FolderID = Favorites.EntryID, MessageClass = "IPM.Favorite", Hidden = true };
            i.Props["Subject"] = Name;
            i.Props["FolderID"] = EntryID;
            OutlookItem.Wrap(i).Save();
        }

        /// <summary>The appointments that overlap start..end: single ones and each occurrence of a series (EntryID of the
        /// series); sorted by start when asked.</summary>
        public RDOItems GetActivitiesForTimeRange(DateTime StartTime, DateTime EndTime, bool Sort = false)
        {
            IEnumerable<AppointmentItemClass> l = FileStore.Items(EntryID, false).Select(OutlookItem.Wrap).OfType<AppointmentItemClass>()
                .SelectMany(a => a.IsRecurring ? a.Occurrences(EndTime) : new[] { a })
                .Where(a => a.Start < EndTime && (a.End > StartTime || a.Start >= StartTime));
            return new RDOItems(EntryID, false, (Sort ? l.OrderBy(a => a.Start) : l).Select(a => (OutlookItem)a).ToList());
        }
    }

    public interface IRDOItems
    {
        RDOMail Add(object Type = null);
    }

    public class RDOItems : IRDOItems
    {
        readonly string folderID;
        readonly bool hidden;
        readonly List<OutlookItem> fixedList;

        internal RDOItems(string f, bool h, List<OutlookItem> l = null) { folderID = f; hidden = h; fixedList = l; }

        /// <summary>The items in the order they were made (as Outlook's Items lists them).</summary>
        List<OutlookItem> L => fixedList ?? FileStore.Items(folderID, hidden).Select(OutlookItem.Wrap).OrderBy(i => i.CreationTime).ToList();

        public int Count => L.Count;

        /// <summary>An item by position (from 1) or by subject; null when there is none of that subject.</summary>
        public RDOMail Item(object Index)
        {
            List<OutlookItem> l = L;
            OutlookItem o = Index is string ? l.FirstOrDefault(i => string.Equals(i.Subject, (string)Index, StringComparison.OrdinalIgnoreCase)) : l[Convert.ToInt32(Index) - 1];
            return o == null ? null : RDOMail.For(o);
        }

        static readonly string[] classes = { "IPM.Note", "IPM.Appointment", "IPM.Contact", "IPM.Task" };

        /// <summary>A new (unsaved) item: Type is its message class, else one of the folder's kind.</summary>
        public RDOMail Add(object Type = null)
        {
            int k = FileStore.Folder(folderID).DefaultItemType;
            string c = Type as string ?? (k < classes.Length ? classes[k] : "IPM.Note");
            return RDOMail.For(OutlookItem.Wrap(new ItemInfo { MessageClass = c, FolderID = folderID, Hidden = hidden }));
        }
    }

    /// <summary>A MAPI view of an Outlook folder (Item = the folder).</summary>
    public class MAPIFolder
    {
        public object Item { get; set; }

        /// <summary>A MAPI property of the folder by tag: the store keeps none for folders (null).</summary>
        [System.Runtime.CompilerServices.IndexerName("Fields")]
        public dynamic this[int PropTag] => null;
    }
}
