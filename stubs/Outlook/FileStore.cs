// Stand-in for Outlook: the file store behind the Outlook stand-in (and the Redemption stand-in).
// Stand-in internals, not part of Outlook's object model. Every process of a run shares it:
//   <OUTLOOK_STANDIN_STORE or $HOME/.outlook-standin>/tree.json           stores, folders, navigation groups
//   <OUTLOOK_STANDIN_STORE or $HOME/.outlook-standin>/items/<FolderID>/<EntryID>.json   one file per item
// EntryIDs and StoreIDs are upper-case hex strings: an item or folder keeps its EntryID for life (also when
// moved); a StoreID is "0000" + the hex of the store's name, so every process finds the same store.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Web.Script.Serialization;

namespace Microsoft.Office.Interop.Outlook.StandIn
{
    /// <summary>A store: a user's mailbox (Owner = user name) or the Public Folders (IsPublic).</summary>
    public class StoreInfo { public string StoreID, Name, Owner, RootID; public bool IsPublic; }

    /// <summary>A folder. DefaultFolder is the OlDefaultFolders value of a default folder, else -1.</summary>
    public class FolderInfo
    {
        public string EntryID, StoreID, ParentID, Name, WebViewURL = "", CurrentView;
        public int DefaultItemType, DefaultFolder = -1;
        public bool WebViewOn;
        public List<UserPropInfo> UserDefinedProperties = new List<UserPropInfo>();
        public List<ViewInfo> Views = new List<ViewInfo>();
    }

    /// <summary>An item. Hidden = associated (hidden) item, not listed by Outlook's Items. Props holds the
    /// item's properties by name ("Subject", "Start", ...) and by DASL name (PropertyAccessor).</summary>
    public class ItemInfo
    {
        public string EntryID = "", FolderID, MessageClass;
        public bool Hidden;
        public Dictionary<string, object> Props = new Dictionary<string, object>();
        public List<UserPropInfo> UserProperties = new List<UserPropInfo>();
        public RecurrenceInfo Recurrence;
        public List<ExceptionInfo> Exceptions = new List<ExceptionInfo>();
        public List<AttachmentInfo> Attachments = new List<AttachmentInfo>();
    }

    /// <summary>A user property (Type = OlUserPropertyType value); also a folder's user-defined field (no Value).</summary>
    public class UserPropInfo { public string Name; public int Type; public object Value; }

    public class ViewInfo { public string Name, XML = ""; public int ViewType, SaveOption; }

    /// <summary>A navigation-pane group of a user (Owner) in a module (OlNavigationModuleType value), and its folders.</summary>
    public class NavGroupInfo { public int Module; public string Owner, Name; public List<NavFolderInfo> Folders = new List<NavFolderInfo>(); }

    public class NavFolderInfo { public string FolderID, DisplayName; }

    /// <summary>A recurrence pattern; Type = OlRecurrenceType, DayOfWeekMask = OlDaysOfWeek.</summary>
    public class RecurrenceInfo
    {
        public int Type, Interval = 1, DayOfWeekMask, DayOfMonth, MonthOfYear, Instance, Occurrences, Duration;
        public DateTime PatternStartDate, PatternEndDate, StartTime;
        public bool NoEndDate = true;
    }

    /// <summary>A changed or deleted occurrence of a series: OriginalDate is the occurrence's own start, Props what differs
    /// from the series, UserProperties (when they differ) all of the occurrence's user properties.</summary>
    public class ExceptionInfo
    {
        public DateTime OriginalDate;
        public bool Deleted;
        public Dictionary<string, object> Props = new Dictionary<string, object>();
        public List<UserPropInfo> UserProperties;
    }

    /// <summary>An attachment; Content is base64. Props holds PropertyAccessor values.</summary>
    public class AttachmentInfo { public string FileName, DisplayName, Content; public int Type; public Dictionary<string, object> Props = new Dictionary<string, object>(); }

    public class TreeInfo
    {
        public List<StoreInfo> Stores = new List<StoreInfo>();
        public List<FolderInfo> Folders = new List<FolderInfo>();
        public List<NavGroupInfo> NavigationGroups = new List<NavGroupInfo>();
    }

    /// <summary>The store files. Reads see what other processes saved (reloaded when the file changed).</summary>
    public static class FileStore
    {
        static readonly JavaScriptSerializer json = new JavaScriptSerializer { MaxJsonLength = int.MaxValue };
        static TreeInfo tree;
        static string treeStamp;
        static readonly object sync = new object();

        /// <summary>Folder of the store: OUTLOOK_STANDIN_STORE, default $HOME/.outlook-standin.</summary>
        public static string Dir
        {
            get
            {
                string s = Environment.GetEnvironmentVariable("OUTLOOK_STANDIN_STORE");
                return string.IsNullOrEmpty(s) ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".outlook-standin") : s;
            }
        }

        /// <summary>The current user: OUTLOOK_STANDIN_USER, default Environment.UserName.</summary>
        public static string UserName
        {
            get { string s = Environment.GetEnvironmentVariable("OUTLOOK_STANDIN_USER"); return string.IsNullOrEmpty(s) ? Environment.UserName : s; }
        }

        static string TreeFile { get { return Path.Combine(Dir, "tree.json"); } }

        static string Stamp(string f)
        {
            FileInfo fi = new FileInfo(f);
            return fi.Exists ? fi.LastWriteTimeUtc.Ticks + ":" + fi.Length : "";
        }

        /// <summary>New EntryID: 32 upper-case hex digits.</summary>
        public static string NewID() { return Guid.NewGuid().ToString("N").ToUpperInvariant(); }

        public static ItemInfo Clone(ItemInfo i) { return Local(json.Deserialize<ItemInfo>(json.Serialize(i))); }

        // JSON gives DateTime back in UTC: the typed fields are made local again (Props values by Norm)
        static ItemInfo Local(ItemInfo i)
        {
            if (i.Recurrence != null)
            {
                i.Recurrence.PatternStartDate = i.Recurrence.PatternStartDate.ToLocalTime();
                i.Recurrence.PatternEndDate = i.Recurrence.PatternEndDate.ToLocalTime();
                i.Recurrence.StartTime = i.Recurrence.StartTime.ToLocalTime();
            }
            foreach (ExceptionInfo x in i.Exceptions) x.OriginalDate = x.OriginalDate.ToLocalTime();
            return i;
        }

        /// <summary>Turns values read back from JSON into what Outlook returns (local DateTime, double).</summary>
        public static object Norm(object v)
        {
            if (v is DateTime && ((DateTime)v).Kind == DateTimeKind.Utc) return ((DateTime)v).ToLocalTime();
            if (v is decimal) return (double)(decimal)v;
            return v;
        }

        /// <summary>The folder tree as saved last (by any process).</summary>
        public static TreeInfo Tree
        {
            get
            {
                lock (sync)
                {
                    string st = Stamp(TreeFile);
                    if (tree == null || st != treeStamp)
                    {
                        tree = st == "" ? new TreeInfo() : json.Deserialize<TreeInfo>(ReadShared(TreeFile));
                        treeStamp = st;
                    }
                    return tree;
                }
            }
        }

        static string ReadShared(string f)
        {
            for (int i = 0; ; i++)
            {
                try { return File.ReadAllText(f); }
                catch (IOException) { if (i > 50) throw; Thread.Sleep(20); }
            }
        }

        static void WriteAtomic(string f, string text)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(f));
            string tmp = f + "." + Guid.NewGuid().ToString("N") + ".tmp";
            File.WriteAllText(tmp, text);
            if (File.Exists(f)) File.Replace(tmp, f, null); else File.Move(tmp, f);
        }

        /// <summary>Changes the tree under a lock shared by all processes, on its newest state, and saves it.</summary>
        public static T Change<T>(Func<TreeInfo, T> change)
        {
            lock (sync)
            {
                Directory.CreateDirectory(Dir);
                using (FileStream l = Lock())
                {
                    TreeInfo t = Tree;
                    T r = change(t);
                    WriteAtomic(TreeFile, json.Serialize(t));
                    treeStamp = Stamp(TreeFile);
                    return r;
                }
            }
        }

        static FileStream Lock()
        {
            for (int i = 0; ; i++)
            {
                try { return new FileStream(Path.Combine(Dir, "tree.lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.None); }
                catch (IOException) { if (i > 500) throw; Thread.Sleep(10); }
            }
        }

        public static FolderInfo Folder(string entryID)
        {
            return Tree.Folders.FirstOrDefault(f => string.Equals(f.EntryID, entryID, StringComparison.OrdinalIgnoreCase));
        }

        public static StoreInfo StoreOf(string storeID)
        {
            return Tree.Stores.FirstOrDefault(s => string.Equals(s.StoreID, storeID, StringComparison.OrdinalIgnoreCase));
        }

        public static List<FolderInfo> SubFolders(string parentID)
        {
            return Tree.Folders.Where(f => f.ParentID == parentID).ToList();
        }

        static string StoreIDFor(string name)
        {
            return "0000" + BitConverter.ToString(Encoding.UTF8.GetBytes(name.ToLowerInvariant())).Replace("-", "");
        }

        // default folders of a mailbox: OlDefaultFolders value, name, OlItemType of its items
        static readonly object[,] defaults = {
            { 6, "Inbox", 0 }, { 9, "Calendar", 1 }, { 10, "Contacts", 2 }, { 13, "Tasks", 3 },
            { 3, "Deleted Items", 0 }, { 5, "Sent Items", 0 }, { 4, "Outbox", 0 }, { 16, "Drafts", 0 } };

        /// <summary>The mailbox of a user (made with its default folders when first asked for).</summary>
        public static StoreInfo Mailbox(string owner)
        {
            return Find(s => !s.IsPublic && string.Equals(s.Owner, owner, StringComparison.OrdinalIgnoreCase)) ?? Change(t =>
            {
                StoreInfo s = t.Stores.FirstOrDefault(x => !x.IsPublic && string.Equals(x.Owner, owner, StringComparison.OrdinalIgnoreCase));
                if (s != null) return s;
                s = NewStore(t, "Mailbox - " + owner, false);
                s.Owner = owner;
                for (int i = 0; i < defaults.GetLength(0); i++)
                    NewFolder(t, s.RootID, (string)defaults[i, 1], (int)defaults[i, 2]).DefaultFolder = (int)defaults[i, 0];
                return s;
            });
        }

        /// <summary>The Public Folders store, with "All Public Folders" (olPublicFoldersAllPublicFolders) and "Favorites".</summary>
        public static StoreInfo PublicFolders()
        {
            return Find(s => s.IsPublic) ?? Change(t =>
            {
                StoreInfo s = t.Stores.FirstOrDefault(x => x.IsPublic);
                if (s != null) return s;
                s = NewStore(t, "Public Folders - " + UserName, true);
                NewFolder(t, s.RootID, "Favorites", 0);
                NewFolder(t, s.RootID, "All Public Folders", 0).DefaultFolder = 18;
                return s;
            });
        }

        static StoreInfo Find(Func<StoreInfo, bool> p) { return Tree.Stores.FirstOrDefault(p); }

        static StoreInfo NewStore(TreeInfo t, string name, bool pub)
        {
            StoreInfo s = new StoreInfo { StoreID = StoreIDFor(name), Name = name, IsPublic = pub };
            t.Stores.Add(s);
            FolderInfo root = new FolderInfo { EntryID = NewID(), StoreID = s.StoreID, Name = name };
            t.Folders.Add(root);
            s.RootID = root.EntryID;
            return s;
        }

        static FolderInfo NewFolder(TreeInfo t, string parentID, string name, int itemType)
        {
            FolderInfo p = t.Folders.First(f => f.EntryID == parentID);
            FolderInfo n = new FolderInfo { EntryID = NewID(), StoreID = p.StoreID, ParentID = parentID, Name = name, DefaultItemType = itemType };
            t.Folders.Add(n);
            return n;
        }

        /// <summary>Adds a subfolder; throws when the parent has one of that name already (as Outlook does).</summary>
        public static FolderInfo AddFolder(string parentID, string name, int itemType)
        {
            return Change(t =>
            {
                if (t.Folders.Any(f => f.ParentID == parentID && string.Equals(f.Name, name, StringComparison.OrdinalIgnoreCase)))
                    throw new System.Runtime.InteropServices.COMException("Cannot create the folder.");
                return NewFolder(t, parentID, name, itemType);
            });
        }

        public static FolderInfo DefaultFolder(string storeID, int type)
        {
            return Tree.Folders.FirstOrDefault(f => f.StoreID == storeID && f.DefaultFolder == type);
        }

        /// <summary>The Deleted Items folder of the item's or folder's store, unless the folder is in it already.</summary>
        public static FolderInfo DeletedItemsFor(string folderID)
        {
            FolderInfo f = Folder(folderID), d = f == null ? null : DefaultFolder(f.StoreID, 3);
            for (FolderInfo p = f; p != null && d != null; p = Folder(p.ParentID))
                if (p.EntryID == d.EntryID) return null;
            return d;
        }

        /// <summary>Outlook's Folder.Delete: moves the folder into Deleted Items, or removes it (and its items) there.</summary>
        public static void DeleteFolder(string entryID)
        {
            FolderInfo d = DeletedItemsFor(entryID);
            List<string> gone = Change(t =>
            {
                List<string> ids = new List<string>();
                if (d != null) { t.Folders.First(f => f.EntryID == entryID).ParentID = d.EntryID; return ids; }
                ids.Add(entryID);
                for (int i = 0; i < ids.Count; i++) ids.AddRange(t.Folders.Where(f => f.ParentID == ids[i]).Select(f => f.EntryID));
                t.Folders.RemoveAll(f => ids.Contains(f.EntryID));
                return ids;
            });
            foreach (string id in gone)
                if (Directory.Exists(ItemDir(id))) Directory.Delete(ItemDir(id), true);
        }

        static string ItemDir(string folderID) { return Path.Combine(Path.Combine(Dir, "items"), folderID); }

        static string ItemFile(string folderID, string entryID) { return Path.Combine(ItemDir(folderID), entryID + ".json"); }

        /// <summary>The items of a folder as saved; hidden = the associated (hidden) items instead.</summary>
        public static List<ItemInfo> Items(string folderID, bool hidden)
        {
            List<ItemInfo> l = new List<ItemInfo>();
            if (!Directory.Exists(ItemDir(folderID))) return l;
            foreach (string f in Directory.GetFiles(ItemDir(folderID), "*.json"))
            {
                ItemInfo i = Read(f);
                if (i != null && i.Hidden == hidden) l.Add(i);
            }
            return l;
        }

        static ItemInfo Read(string f)
        {
            try { return Local(json.Deserialize<ItemInfo>(ReadShared(f))); }
            catch (FileNotFoundException) { return null; }
        }

        /// <summary>The item with this EntryID, in whichever folder it is; null when there is none.</summary>
        public static ItemInfo Item(string entryID)
        {
            string d = Path.Combine(Dir, "items");
            if (string.IsNullOrEmpty(entryID) || !Directory.Exists(d)) return null;
            string f = Directory.GetFiles(d, entryID.ToUpperInvariant() + ".json", SearchOption.AllDirectories).FirstOrDefault();
            return f == null ? null : Read(f);
        }

        /// <summary>Saves an item into its FolderID (gives it an EntryID when it has none, removes an older copy
        /// in another folder). Returns true when the item is new in that folder.</summary>
        public static bool SaveItem(ItemInfo i)
        {
            if (string.IsNullOrEmpty(i.EntryID)) i.EntryID = NewID();
            string f = ItemFile(i.FolderID, i.EntryID);
            bool isNew = !File.Exists(f);
            if (isNew) RemoveItemFile(i.EntryID);
            WriteAtomic(f, json.Serialize(i));
            return isNew;
        }

        static void RemoveItemFile(string entryID)
        {
            string d = Path.Combine(Dir, "items");
            if (Directory.Exists(d))
                foreach (string f in Directory.GetFiles(d, entryID + ".json", SearchOption.AllDirectories)) File.Delete(f);
        }

        /// <summary>Outlook's item Delete: moves the item into Deleted Items, or removes it when it is there (or hidden).</summary>
        public static void DeleteItem(ItemInfo i)
        {
            FolderInfo d = i.Hidden ? null : DeletedItemsFor(i.FolderID);
            if (d == null) RemoveItemFile(i.EntryID);
            else { i.FolderID = d.EntryID; SaveItem(i); }
        }
    }
}
