// Stand-in for Outlook (Microsoft.Office.Interop.Outlook): folders, folder lists, item collections with
// Restrict/Find/Sort, views and user-defined fields, kept in the file store (FileStore.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using Microsoft.Office.Interop.Outlook.StandIn;

namespace Microsoft.Office.Interop.Outlook
{
    public class FolderClass : Folder
    {
        readonly string id;

        /// <summary>Stand-in internals: the folder with this EntryID.</summary>
        public FolderClass(string entryID) { id = entryID; }

        FolderInfo F => FileStore.Folder(id) ?? throw new COMException("The folder does not exist.");

        void Change(Action<FolderInfo> a) { FileStore.Change(t => { a(t.Folders.First(f => f.EntryID == id)); return 0; }); }

        public string EntryID => id;
        public string StoreID => F.StoreID;
        public string Name { get => F.Name; set => Change(f => f.Name = value); }
        public OlItemType DefaultItemType => (OlItemType)F.DefaultItemType;
        public string WebViewURL { get => F.WebViewURL; set => Change(f => f.WebViewURL = value); }

        /// <summary>WebViewURL under the name the code uses through reflection (Outlook's names ignore case).</summary>
        public string WebViewUrl { get => WebViewURL; set => WebViewURL = value; }

        public bool WebViewOn { get => F.WebViewOn; set => Change(f => f.WebViewOn = value); }

        public string FolderPath
        {
            get
            {
                string s = "";
                for (FolderInfo f = F; f != null; f = FileStore.Folder(f.ParentID)) s = "\\" + f.Name + s;
                return "\\" + s;
            }
        }

        /// <summary>The parent folder; a store's top folder has the session as parent.</summary>
        public dynamic Parent => F.ParentID == null ? (object)ApplicationCore.session : new FolderClass(F.ParentID);

        public Store Store => new StoreClass();
        public Folders Folders => new FoldersClass(id);
        public Items Items => new ItemsClass(id);
        public Views Views => new ViewsClass(id);
        public UserDefinedProperties UserDefinedProperties => new UserDefinedPropertiesClass(id);

        /// <summary>Moves the folder into Deleted Items (removes it when it is there already or has no Deleted Items).</summary>
        public void Delete() { FileStore.DeleteFolder(id); }

        static readonly List<WeakReference> live = new List<WeakReference>();
        MAPIFolderEvents_12_BeforeItemMoveEventHandler onMove;

        /// <summary>Raised when this process moves or deletes an item of the folder (MoveTo: the target, or Deleted Items).</summary>
        public event MAPIFolderEvents_12_BeforeItemMoveEventHandler BeforeItemMove
        {
            add { onMove += value; ItemsClass.Track(live, this); }
            remove { onMove -= value; }
        }

        /// <summary>Raises BeforeItemMove of the item's folder; true when a handler cancelled.</summary>
        internal static bool RaiseBeforeItemMove(OutlookItem item, MAPIFolder to)
        {
            bool cancel = false;
            foreach (FolderClass f in ItemsClass.Live<FolderClass>(live, x => x.id == item.d.FolderID))
                if (f.onMove != null) f.onMove(item, to, ref cancel);
            return cancel;
        }
    }

    /// <summary>A store: its file is the folder of the stand-in's file store.</summary>
    public class StoreClass : Store { public string FilePath => FileStore.Dir; }

    public class FoldersClass : Folders
    {
        readonly string parent;   // null: the session's top folders (one per store)
        internal FoldersClass(string p) { parent = p; }
        List<FolderInfo> L => parent == null ? NameSpaceClass.Roots() : FileStore.SubFolders(parent);
        public int Count => L.Count;

        /// <summary>A subfolder by position (from 1) or name; Outlook raises an error when there is none.</summary>
        public MAPIFolder this[object Index]
        {
            get
            {
                List<FolderInfo> l = L;
                int n = Index is string ? -1 : Convert.ToInt32(Index);
                FolderInfo f = n < 0 ? l.FirstOrDefault(x => string.Equals(x.Name, (string)Index, StringComparison.OrdinalIgnoreCase)) : n >= 1 && n <= l.Count ? l[n - 1] : null;
                return f == null ? throw new COMException("The attempted operation failed. An object could not be found.") : new FolderClass(f.EntryID);
            }
        }

        public IEnumerator GetEnumerator() => L.Select(f => new FolderClass(f.EntryID)).ToList().GetEnumerator();

        /// <summary>Adds a subfolder; Type (an OlDefaultFolders value) gives the kind of items, else the parent's.</summary>
        public MAPIFolder Add(string Name, object Type = null)
        {
            int t = Type is int || Type is OlDefaultFolders ? Convert.ToInt32(Type) : -1;
            int itemType = t == 9 ? 1 : t == 10 ? 2 : t == 13 ? 3 : t >= 0 ? 0 : FileStore.Folder(parent).DefaultItemType;
            return new FolderClass(FileStore.AddFolder(parent, Name, itemType).EntryID);
        }
    }

    public class ItemsClass : Items
    {
        readonly string folderID;
        List<OutlookItem> fixedList;   // the result of Restrict
        string sort;
        bool desc;
        List<OutlookItem> cur;         // what GetFirst/Find walk through
        int pos;

        internal ItemsClass(string f) { folderID = f; }

        public bool IncludeRecurrences { get; set; }

        /// <summary>The items in the order they were made, filtered (with the occurrences of series when IncludeRecurrences
        /// is set) and sorted.</summary>
        List<OutlookItem> All(Filter f = null)
        {
            IEnumerable<OutlookItem> l = fixedList ?? FileStore.Items(folderID, false).Select(OutlookItem.Wrap).OrderBy(i => i.CreationTime).ToList();
            if (fixedList == null && IncludeRecurrences && f != null)
                l = l.SelectMany(i => i is AppointmentItemClass a && a.IsRecurring ? a.Occurrences(f.Until).Cast<OutlookItem>() : new[] { i });
            if (f != null) l = l.Where(f.Test);
            if (sort != null) l = desc ? l.OrderByDescending(i => i.Field(sort), Comparer<object>.Default) : l.OrderBy(i => i.Field(sort), Comparer<object>.Default);
            return l.ToList();
        }

        public int Count => All().Count;

        /// <summary>An item by position (from 1) or by subject; Outlook raises an error when there is none.</summary>
        [System.Runtime.CompilerServices.IndexerName("_Default")]
        public dynamic this[object Index]
        {
            get
            {
                List<OutlookItem> l = All();
                return Index is string ? l.FirstOrDefault(i => string.Equals(i.Subject, (string)Index, StringComparison.OrdinalIgnoreCase)) ?? throw new COMException("The object could not be found.")
                    : l[Convert.ToInt32(Index) - 1];
            }
        }

        public dynamic Item(object Index) => this[Index];
        public IEnumerator GetEnumerator() => All().GetEnumerator();

        static readonly string[] classes = { "IPM.Note", "IPM.Appointment", "IPM.Contact", "IPM.Task", "IPM.Activity", "IPM.StickyNote", "IPM.Post" };

        /// <summary>A new (unsaved) item of this folder: Type is an OlItemType, a message class, or missing (the folder's kind).</summary>
        public dynamic Add(object Type = null)
        {
            string c = Type as string ?? classes[Type is OlItemType || Type is int ? Convert.ToInt32(Type) : FileStore.Folder(folderID).DefaultItemType];
            return OutlookItem.New(c, folderID);
        }

        public dynamic Find(string Filter) { cur = All(new Filter(Filter)); pos = 0; return Next(); }
        public dynamic FindNext() => Next();
        public dynamic GetFirst() { cur = All(); pos = 0; return Next(); }
        public dynamic GetNext() => Next();
        public dynamic GetLast() { cur = All(); pos = Math.Max(0, cur.Count - 1); return Next(); }
        object Next() => cur != null && pos < cur.Count ? cur[pos++] : null;

        public Items Restrict(string Filter)
        {
            return new ItemsClass(folderID) { fixedList = All(new Filter(Filter)), sort = sort, desc = desc, IncludeRecurrences = IncludeRecurrences };
        }

        public void Sort(string Property, object Descending = null)
        {
            sort = Property.Trim('[', ']');
            desc = Descending is bool && (bool)Descending;
        }

        static readonly List<WeakReference> live = new List<WeakReference>();
        ItemsEvents_ItemAddEventHandler onAdd;
        ItemsEvents_ItemChangeEventHandler onChange;

        /// <summary>Raised when this process saves a new item into the folder.</summary>
        public event ItemsEvents_ItemAddEventHandler ItemAdd { add { onAdd += value; Track(live, this); } remove { onAdd -= value; } }

        /// <summary>Raised when this process saves a changed item of the folder.</summary>
        public event ItemsEvents_ItemChangeEventHandler ItemChange { add { onChange += value; Track(live, this); } remove { onChange -= value; } }

        internal static void Track(List<WeakReference> l, object o)
        {
            lock (l) if (!l.Any(w => w.Target == o)) l.Add(new WeakReference(o));
        }

        internal static List<T> Live<T>(List<WeakReference> l, Func<T, bool> p) where T : class
        {
            lock (l)
            {
                l.RemoveAll(w => !w.IsAlive);
                return l.Select(w => w.Target as T).Where(x => x != null && p(x)).ToList();
            }
        }

        internal static void Raise(string folderID, OutlookItem item, bool isNew)
        {
            if (item.d.Hidden) return;
            foreach (ItemsClass x in Live<ItemsClass>(live, x => x.folderID == folderID && x.fixedList == null))
                if (isNew) x.onAdd?.Invoke(item); else x.onChange?.Invoke(item);
        }
    }

    /// <summary>A Restrict/Find filter as the code writes it: [Name] op 'value' joined by And, Or, Not and brackets
    /// (Jet syntax; dates in the current culture); "@SQL=" filters with "schema name" op value.</summary>
    internal class Filter
    {
        readonly List<string> t = new List<string>();   // tokens: first char tells the kind ([ " ' # field/value, blank: word)
        int p;
        internal readonly Func<OutlookItem, bool> Test;

        /// <summary>The latest date that [Start] or [End] must be before (how far series are expanded).</summary>
        internal DateTime Until = RecurrencePatternClass.NoEnd;
        DateTime bound = DateTime.MinValue;

        internal Filter(string s)
        {
            if (s.StartsWith("@SQL=", StringComparison.OrdinalIgnoreCase)) s = s.Substring(5);
            for (int i = 0; i < s.Length;)
            {
                char c = s[i];
                int j = i + 1;
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if ("[\"'#".IndexOf(c) >= 0)
                {
                    char e = c == '[' ? ']' : c;
                    StringBuilder b = new StringBuilder(c.ToString());
                    for (; j < s.Length && (s[j] != e || (e == '\'' && j + 1 < s.Length && s[j + 1] == '\'' && j++ > 0)); j++) b.Append(s[j]);
                    t.Add(b.ToString());
                    i = j + 1;
                    continue;
                }
                if (c == '(' || c == ')') t.Add(c.ToString());
                else if ("<>=".IndexOf(c) >= 0) { while (j < s.Length && "<>=".IndexOf(s[j]) >= 0) j++; t.Add(s.Substring(i, j - i)); }
                else { while (j < s.Length && !char.IsWhiteSpace(s[j]) && "()<>=[]'\"".IndexOf(s[j]) < 0) j++; t.Add(" " + s.Substring(i, j - i)); }
                i = j;
            }
            Test = Or();
            if (bound > DateTime.MinValue) Until = bound;
        }

        bool Is(string w) => p < t.Count && string.Equals(t[p], w, StringComparison.OrdinalIgnoreCase) && ++p > 0;

        Func<OutlookItem, bool> Or()
        {
            Func<OutlookItem, bool> a = And();
            while (Is(" or")) { Func<OutlookItem, bool> l = a, r = And(); a = i => l(i) || r(i); }
            return a;
        }

        Func<OutlookItem, bool> And()
        {
            Func<OutlookItem, bool> a = Not();
            while (Is(" and")) { Func<OutlookItem, bool> l = a, r = Not(); a = i => l(i) && r(i); }
            return a;
        }

        Func<OutlookItem, bool> Not()
        {
            if (Is(" not")) { Func<OutlookItem, bool> n = Not(); return i => !n(i); }
            if (Is("(")) { Func<OutlookItem, bool> e = Or(); Is(")"); return e; }
            string f = t[p++].Substring(1), op = t[p++], v = t[p++].Substring(1);
            DateTime d;
            if (op[0] == '<' && (f.Equals("Start", StringComparison.OrdinalIgnoreCase) || f.Equals("End", StringComparison.OrdinalIgnoreCase))
                && DateTime.TryParse(v, out d) && d > bound) bound = d;
            return i => Compare(i.Field(f), op, v);
        }

        static bool Compare(object a, string op, string v)
        {
            int c;
            double n;
            DateTime d;
            if (a == null) return false;
            if (a is DateTime) { if (!DateTime.TryParse(v, out d)) return false; c = ((DateTime)a).CompareTo(d); }
            else if (a is bool) c = ((bool)a).CompareTo(v.Equals("TRUE", StringComparison.OrdinalIgnoreCase) || v == "1" || v == "-1");
            else if (a is string) c = string.Compare((string)a, v, StringComparison.OrdinalIgnoreCase);
            else if (double.TryParse(v, out n)) c = Convert.ToDouble(a).CompareTo(n);
            else return false;
            switch (op)
            {
                case "=": return c == 0;
                case "<>": return c != 0;
                case "<": return c < 0;
                case "<=": return c <= 0;
                case ">": return c > 0;
                case ">=": return c >= 0;
                default: return false;
            }
        }
    }

    public class ViewsClass : Views
    {
        readonly string folderID;
        internal ViewsClass(string f) { folderID = f; }
        List<ViewInfo> L => FileStore.Folder(folderID).Views;

        /// <summary>A view by position (from 1) or name; null when there is none of that name.</summary>
        public View this[object Index]
        {
            get
            {
                ViewInfo v = Index is string ? L.FirstOrDefault(x => string.Equals(x.Name, (string)Index, StringComparison.OrdinalIgnoreCase)) : L[Convert.ToInt32(Index) - 1];
                return v == null ? null : new ViewClass(folderID, v.Name);
            }
        }

        public IEnumerator GetEnumerator() => L.Select(v => new ViewClass(folderID, v.Name)).ToList().GetEnumerator();

        public View Add(string Name, OlViewType ViewType, OlViewSaveOption SaveOption = OlViewSaveOption.olViewSaveOptionThisFolderEveryone)
        {
            FileStore.Change(t =>
            {
                FolderInfo f = t.Folders.First(x => x.EntryID == folderID);
                f.Views.Add(new ViewInfo { Name = Name, ViewType = (int)ViewType, SaveOption = (int)SaveOption });
                return 0;
            });
            return new ViewClass(folderID, Name);
        }
    }

    /// <summary>A folder's view: XML is kept by Save; Apply also makes it the folder's current view.</summary>
    public class ViewClass : View
    {
        readonly string folderID;
        string xml;
        internal ViewClass(string f, string n) { folderID = f; Name = n; }
        public string Name { get; }
        public string XML { get => xml ?? FileStore.Folder(folderID).Views.First(v => v.Name == Name).XML; set => xml = value; }

        public void Save()
        {
            string x = XML;
            FileStore.Change(t => t.Folders.First(f => f.EntryID == folderID).Views.First(v => v.Name == Name).XML = x);
        }

        public void Apply()
        {
            Save();
            FileStore.Change(t => t.Folders.First(f => f.EntryID == folderID).CurrentView = Name);
        }
    }

    /// <summary>The user-defined fields of a folder (names and types of the user properties its items may have).</summary>
    public class UserDefinedPropertiesClass : UserDefinedProperties
    {
        readonly string folderID;
        internal UserDefinedPropertiesClass(string f) { folderID = f; }
        List<UserPropInfo> L => FileStore.Folder(folderID).UserDefinedProperties;

        public UserDefinedProperty Add(string Name, OlUserPropertyType Type, object DisplayFormat = null, object Formula = null)
        {
            return Find(Name) ?? new UserDefinedPropertyClass(FileStore.Change(t =>
            {
                UserPropInfo p = new UserPropInfo { Name = Name, Type = (int)Type };
                t.Folders.First(f => f.EntryID == folderID).UserDefinedProperties.Add(p);
                return p;
            }));
        }

        public UserDefinedProperty Find(string Name)
        {
            UserPropInfo p = L.FirstOrDefault(x => string.Equals(x.Name, Name, StringComparison.OrdinalIgnoreCase));
            return p == null ? null : new UserDefinedPropertyClass(p);
        }
    }

    public class UserDefinedPropertyClass : UserDefinedProperty
    {
        internal readonly UserPropInfo p;
        internal UserDefinedPropertyClass(UserPropInfo u) { p = u; }
    }
}
