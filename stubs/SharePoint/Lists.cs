// Stand-in for SharePoint's client object model (Microsoft.SharePoint.Client): lists, list items
// and the change log, kept in the site's file store (SpStore.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint.Client
{
    public enum QuickLaunchOptions { Off, On, DefaultValue }
    public enum BaseType { GenericList = 0, DocumentLibrary = 1 }
    public enum PermissionKind { AddListItems = 2, EditListItems = 3 }
    public enum ChangeType { NoChange, Add, Update, DeleteObject }

    public class ListCreationInformation
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public QuickLaunchOptions QuickLaunchOption { get; set; }
        public int TemplateType { get; set; }
    }

    public class ListItemCreationInformation { }

    public class CamlQuery
    {
        public string ViewXml { get; set; }
    }

    /// <summary>Permissions on the stand-in site: it keeps no permission settings, every user has full control.</summary>
    public class BasePermissions
    {
        public bool Has(PermissionKind perm) { return true; }
    }

    public class ListCollection : ClientObjectCollection<List>
    {
        readonly ClientContext ctx;

        internal ListCollection(ClientContext c)
        {
            ctx = c;
            Source = () => c.Data.Elements("List").Select(l => new List(c, (Guid)l.Attribute("ID"), null)).ToList();
        }

        public List GetByTitle(string title) { return new List(ctx, Guid.Empty, title); }
        public List GetById(Guid id) { return new List(ctx, id, null); }

        /// <summary>Creates a list (template 101: document library at {web}/{title}, else {web}/Lists/{title}) with the base fields and the template's content type.</summary>
        public List Add(ListCreationInformation parameters)
        {
            Guid id = Guid.NewGuid();
            ListCreationInformation p = parameters;
            ctx.Do(s =>
            {
                if (s.FindList(p.Title) != null) throw new ArgumentException("A list, survey, discussion board, or document library with the specified title already exists in this Web site.  Please choose another title.");
                string url = ctx.WebPath.TrimEnd('/') + (p.TemplateType == 101 ? "/" : "/Lists/") + p.Title;
                string ct = p.TemplateType == 101 ? "0x0101" : p.TemplateType == 106 ? "0x0102" : p.TemplateType == 107 ? "0x0108" : "0x01";
                var cts = new XElement("ContentTypes");
                foreach (XElement t in s.Site.Element("ContentTypes").Elements().Where(e => SpStore.A(e, "ID") == ct || SpStore.A(e, "ID") == "0x0120"))
                    cts.Add(ContentTypeCollection.Child(t, url));
                s.Site.Add(new XElement("List", new XAttribute("ID", id), new XAttribute("Title", p.Title), new XAttribute("Description", p.Description ?? ""),
                    new XAttribute("Template", p.TemplateType), new XAttribute("Url", url), new XAttribute("EnableAttachments", "TRUE"),
                    new XAttribute("NextID", 1), SpStore.NewFields(), cts));
            });
            return new List(ctx, id, null);
        }
    }

    public class List : ClientObject
    {
        internal readonly ClientContext ctx;
        Guid id;
        readonly string title;
        FieldCollection fields;
        ContentTypeCollection types;

        internal List(ClientContext c, Guid i, string t)
        {
            ctx = c;
            id = i;
            title = t;
            Check = () => { XElement x = X; };
        }

        internal XElement X
        {
            get
            {
                XElement x = ctx.Data.Elements("List").FirstOrDefault(l => id != Guid.Empty ? (Guid)l.Attribute("ID") == id : SpStore.Eq(SpStore.A(l, "Title"), title));
                if (x == null) throw new ArgumentException("List '" + (title ?? id.ToString()) + "' does not exist at site with URL '" + ctx.Url + "'.");
                id = (Guid)x.Attribute("ID");
                return x;
            }
        }

        void Set(string name, string value) { ctx.Do(s => X.SetAttributeValue(name, value)); }

        public Guid Id { get { return (Guid)X.Attribute("ID"); } }
        public string Title { get { return SpStore.A(X, "Title"); } set { Set("Title", value); } }
        public bool EnableAttachments { get { return SpStore.A(X, "EnableAttachments") == "TRUE"; } set { Set("EnableAttachments", value ? "TRUE" : "FALSE"); } }
        public BaseType BaseType { get { return SpStore.A(X, "Template") == "101" ? BaseType.DocumentLibrary : BaseType.GenericList; } }
        public int ItemCount { get { return X.Elements("Item").Count(); } }
        public BasePermissions EffectiveBasePermissions { get { return new BasePermissions(); } }
        public FieldCollection Fields { get { return fields ?? (fields = new FieldCollection(ctx, () => X)); } }
        public ContentTypeCollection ContentTypes { get { return types ?? (types = new ContentTypeCollection(ctx, () => X)); } }
        public Folder RootFolder { get { return new Folder(ctx, () => SpStore.A(X, "Url")); } }

        public ListItemCollection GetItems(CamlQuery query) { return new ListItemCollection(this, query.ViewXml); }
        public ListItem GetItemById(int id) { return new ListItem(this, id); }
        public ListItem GetItemById(string id) { return new ListItem(this, int.Parse(id)); }
        public ListItem AddItem(ListItemCreationInformation parameters) { return new ListItem(this, 0); }
        public ChangeCollection GetChanges(ChangeQuery query) { return new ChangeCollection(this, query); }
        /// <summary>
        /// Empty in this stub. The Title and EnableAttachments setters queue their write at once,
        /// so ExecuteQuery stores them even without Update. SharePoint requires Update before it
        /// sends a list change.
        /// </summary>
        public void Update() { }

        public void DeleteObject()
        {
            ctx.Do(s =>
            {
                XElement x = X;
                foreach (XElement f in s.Site.Elements("File").Where(f => SpStore.A(f, "Url").StartsWith(SpStore.A(x, "Url") + "/", StringComparison.OrdinalIgnoreCase)).ToList()) s.DeleteFile(f);
                x.Remove();
            });
        }
    }

    public class ListItem : ClientObject
    {
        readonly List list;
        int id;
        readonly Dictionary<string, object> values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        internal ListItem(List l, int i)
        {
            list = l;
            id = i;
            Check = () => { XElement x = X; };
        }

        internal XElement X
        {
            get
            {
                XElement x = id == 0 ? null : SpStore.Item(list.X, id);
                if (x == null) throw new ArgumentException("Item does not exist. It may have been deleted by another user.");
                return x;
            }
        }

        public int Id { get { return id; } }

        /// <summary>A field value by internal name; a value set here is saved by Update.</summary>
        public object this[string fieldName]
        {
            // A value not set on this object is read from the store on each get, with no Load
            // needed. SharePoint's client throws until the item's field values have been loaded.
            get { object v; return values.TryGetValue(fieldName, out v) ? v : SpValues.Get(list.ctx, list.X, X, fieldName); }
            set { values[fieldName] = value; }
        }

        public Dictionary<string, object> FieldValues
        {
            get
            {
                XElement l = list.X, x = X;
                var d = l.Element("Fields").Elements().ToDictionary(f => SpStore.A(f, "Name"), f => SpValues.Get(list.ctx, l, x, SpStore.A(f, "Name")));
                foreach (var v in values) d[v.Key] = v.Value;
                return d;
            }
        }


        public void Update()
        {
            var set = values.ToList();
            list.ctx.Do(s =>
            {
                XElement l = list.X;
                var stored = set.Select(v => new KeyValuePair<string, string>(SpStore.A(SpValues.Field(l, v.Key), "Name"), SpValues.ToStore(s, l, v.Key, v.Value))).ToList();
                id = (int)s.SaveItem(l, id == 0 ? null : X, list.ctx.Login, stored).Attribute("ID");
                foreach (var v in set) { object now; if (values.TryGetValue(v.Key, out now) && Equals(now, v.Value)) values.Remove(v.Key); }
            });
        }

        public void DeleteObject() { list.ctx.Do(s => s.DeleteItem(list.X, X)); }
        /// <summary>
        /// Deletes the item for good and returns nothing. SharePoint moves the item to the recycle
        /// bin and returns the recycle bin entry's id.
        /// </summary>
        public void Recycle() { DeleteObject(); }
    }

    public class ListItemCollection : ClientObjectCollection<ListItem>
    {
        List<ListItem> items = new List<ListItem>();

        /// <summary>The query is evaluated when the collection is loaded.</summary>
        internal ListItemCollection(List l, string viewXml)
        {
            Source = () => items;
            Check = () => items = SpValues.Query(l.ctx, l.X, viewXml).Select(i => new ListItem(l, i)).ToList();
        }
    }

    public class FieldLookupValue
    {
        public int LookupId { get; set; }
        public string LookupValue { get; internal set; }
    }

    public class FieldUserValue : FieldLookupValue
    {
        public string Email { get; internal set; }
    }

    public class ChangeQuery
    {
        public ChangeQuery(bool allChangeObjectTypes, bool allChangeTypes)
        {
            Item = allChangeObjectTypes;
            Add = Update = DeleteObject = allChangeTypes;
        }
        public bool Item { get; set; }
        public bool Add { get; set; }
        public bool Update { get; set; }
        public bool DeleteObject { get; set; }
        public ChangeToken ChangeTokenStart { get; set; }
        public ChangeToken ChangeTokenEnd { get; set; }
    }

    /// <summary>"1;3;{list id};{UTC ticks};{change number}" (-1: before any change at that time).</summary>
    public class ChangeToken
    {
        public string StringValue { get; set; }
    }

    public class Change : ClientObject
    {
        public ChangeType ChangeType { get; internal set; }
        public ChangeToken ChangeToken { get; internal set; }
    }

    public class ChangeItem : Change
    {
        public int ItemId { get; internal set; }
    }

    public class ChangeCollection : ClientObjectCollection<Change>
    {
        List<Change> changes = new List<Change>();

        /// <summary>Item changes of the list after the start token and not after the end token, of the asked kinds.</summary>
        internal ChangeCollection(List l, ChangeQuery q)
        {
            Source = () => changes;
            Check = () =>
            {
                XElement x = l.X;
                long[] from = Token(q.ChangeTokenStart), to = Token(q.ChangeTokenEnd);
                changes = x.Elements("Change").Select(c => new { n = (long)c.Attribute("n"), t = (long)c.Attribute("t"), type = (ChangeType)Enum.Parse(typeof(ChangeType), SpStore.A(c, "type")), item = (int)c.Attribute("item") })
                    .Where(c => (from == null || c.t > from[0] || c.t == from[0] && c.n > from[1]) && (to == null || c.t < to[0] || c.t == to[0] && c.n <= to[1]))
                    .Where(c => q.Item && (c.type == ChangeType.Add ? q.Add : c.type == ChangeType.Update ? q.Update : q.DeleteObject))
                    .Select(c => (Change)new ChangeItem { ChangeType = c.type, ItemId = c.item, ChangeToken = new ChangeToken { StringValue = "1;3;" + SpStore.A(x, "ID") + ";" + c.t + ";" + c.n } }).ToList();
            };
        }

        static long[] Token(ChangeToken t)
        {
            if (t == null || string.IsNullOrEmpty(t.StringValue)) return null;
            string[] p = t.StringValue.Split(';');
            return new[] { long.Parse(p[3]), long.Parse(p[4]) };
        }
    }
}
