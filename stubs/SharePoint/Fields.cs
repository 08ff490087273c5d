// Stand-in for SharePoint's client object model (Microsoft.SharePoint.Client): fields (list columns and site
// columns, kept as their schema XML), content types and their field links, in the site's file store (SpStore.cs).
using System;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.SharePoint.Client
{
    [Flags]
    public enum AddFieldOptions { DefaultValue = 0, AddToDefaultContentType = 1, AddToNoContentType = 2, AddToAllContentTypes = 4, AddFieldInternalNameHint = 8, AddFieldToDefaultView = 16, AddFieldCheckDisplayName = 32 }
    public enum ChoiceFormatType { Dropdown, RadioButtons }

    public class FieldCollection : ClientObjectCollection<Field>
    {
        internal readonly ClientContext ctx;
        internal readonly Func<XElement> Owner;

        /// <summary>The fields of a list, or the site columns (owner: the site).</summary>
        internal FieldCollection(ClientContext c, Func<XElement> owner)
        {
            ctx = c;
            Owner = owner;
            Check = () => owner();
            Source = () => owner().Element("Fields").Elements().Select(f => new Field(this, (Guid)f.Attribute("ID"), null)).ToList();
        }

        /// <summary>Adds a field from its schema; its internal name is the Name attribute (else StaticName, else DisplayName), made XML-safe and unique.</summary>
        public Field AddFieldAsXml(string schemaXml, bool addToDefaultView, AddFieldOptions options)
        {
            // Both addToDefaultView and options are ignored in this stub: the field is only
            // appended to its owner's fields. SharePoint uses them to add the field to the default
            // view or to content types.
            XElement x = XElement.Parse(schemaXml);
            Guid id;
            if (!Guid.TryParse(SpStore.A(x, "ID"), out id)) id = Guid.NewGuid();
            x.SetAttributeValue("ID", id.ToString("B"));
            ctx.Do(s => Append(Owner(), new XElement(x)));
            return new Field(this, id, null);
        }

        /// <summary>Adds a site column to a list (same id and schema).</summary>
        public Field Add(Field field)
        {
            Guid id = field.Id;
            ctx.Do(s => { XElement f = field.X; if (SpStore.Field(Owner(), SpStore.A(f, "Name")) == null) Owner().Element("Fields").Add(new XElement(f)); });
            return new Field(this, id, null);
        }

        public Field GetByInternalNameOrTitle(string strName) { return new Field(this, Guid.Empty, strName); }

        internal static void Append(XElement owner, XElement x)
        {
            string name = Encode(SpStore.A(x, "Name") ?? SpStore.A(x, "StaticName") ?? SpStore.A(x, "DisplayName")), n = name;
            for (int i = 0; SpStore.Field(owner, n) != null; i++) n = name + i;
            x.SetAttributeValue("Name", n);
            if (SpStore.A(x, "StaticName") == null) x.SetAttributeValue("StaticName", n);
            if (SpStore.A(x, "DisplayName") == null) x.SetAttributeValue("DisplayName", n);
            owner.Element("Fields").Add(x);
        }

        static string Encode(string name)
        {
            var b = new StringBuilder();
            foreach (char ch in name) b.Append(char.IsLetterOrDigit(ch) && ch < 128 || ch == '_' ? ch.ToString() : "_x" + ((int)ch).ToString("x4") + "_");
            return b.ToString();
        }
    }

    public class Field : ClientObject
    {
        readonly FieldCollection coll;
        Guid id;
        readonly string name;
        XElement edit;

        internal Field(FieldCollection c, Guid i, string n)
        {
            coll = c;
            id = i;
            name = n;
            Check = () => { XElement x = X; };
        }

        internal XElement X
        {
            get
            {
                var all = coll.Owner().Element("Fields").Elements();
                XElement x = id != Guid.Empty ? all.FirstOrDefault(f => (Guid)f.Attribute("ID") == id)
                    : all.FirstOrDefault(f => SpStore.Eq(SpStore.A(f, "Name"), name)) ?? all.FirstOrDefault(f => SpStore.Eq(SpStore.A(f, "DisplayName"), name));
                if (x == null) throw new ArgumentException("Column '" + (name ?? id.ToString()) + "' does not exist. It may have been deleted by another user.");
                id = (Guid)x.Attribute("ID");
                return x;
            }
        }

        XElement R { get { return edit ?? X; } }

        /// <summary>A changed property shows at once and is stored by the next ExecuteQuery.</summary>
        void Edit(Action<XElement> change)
        {
            if (edit == null) edit = new XElement(X);
            change(edit);
            XElement e = edit;
            coll.ctx.Do(s => { XElement x = X; x.ReplaceAttributes(e.Attributes()); x.ReplaceNodes(e.Nodes()); edit = null; });
        }

        public Guid Id { get { return id != Guid.Empty ? id : (Guid)X.Attribute("ID"); } }
        public string InternalName { get { return SpStore.A(R, "Name"); } }
        public string Title { get { return SpStore.A(R, "DisplayName"); } set { Edit(e => e.SetAttributeValue("DisplayName", value)); } }
        public bool Hidden { get { return SpStore.Eq(SpStore.A(R, "Hidden"), "TRUE"); } set { Edit(e => e.SetAttributeValue("Hidden", value ? "TRUE" : "FALSE")); } }

        /// <summary>The field's schema; a new schema keeps the field's id and internal name.</summary>
        public string SchemaXml
        {
            get { return R.ToString(SaveOptions.DisableFormatting); }
            set
            {
                XElement n = XElement.Parse(value);
                Edit(e => { n.SetAttributeValue("ID", SpStore.A(e, "ID")); n.SetAttributeValue("Name", SpStore.A(e, "Name")); e.ReplaceAttributes(n.Attributes()); e.ReplaceNodes(n.Nodes()); });
            }
        }

        /// <summary>
        /// Empty in this stub. The Title, Hidden and SchemaXml setters already queue their own
        /// write, so ExecuteQuery stores a change whether or not Update is called. SharePoint sends
        /// a field change only after Update.
        /// </summary>
        public void Update() { }
        public void DeleteObject() { coll.ctx.Do(s => X.Remove()); }
    }

    public class ContentTypeId
    {
        internal ContentTypeId(string value) { StringValue = value; }
        public string StringValue { get; private set; }
        public override string ToString() { return StringValue; }
    }

    public class ContentTypeCreationInformation
    {
        public string Name { get; set; }
        public string Description { get; set; }
        public string Group { get; set; }
        public ContentType ParentContentType { get; set; }
    }

    public class ContentTypeCollection : ClientObjectCollection<ContentType>
    {
        internal readonly ClientContext ctx;
        internal readonly Func<XElement> Owner;

        /// <summary>The content types of a list, or of the site (owner: the site).</summary>
        internal ContentTypeCollection(ClientContext c, Func<XElement> owner)
        {
            ctx = c;
            Owner = owner;
            Check = () => owner();
            Source = () => owner().Element("ContentTypes").Elements().Select(e => new ContentType(this, SpStore.A(e, "ID"))).ToList();
        }

        public ContentType GetById(string contentTypeId) { return new ContentType(this, contentTypeId); }

        /// <summary>A new content type: id = parent id + "00" + new guid; it starts with the parent's field links.</summary>
        public ContentType Add(ContentTypeCreationInformation parameters)
        {
            ContentTypeCreationInformation p = parameters;
            string id = p.ParentContentType.Id.StringValue + "00" + Guid.NewGuid().ToString("N").ToUpperInvariant();
            ctx.Do(s => Owner().Element("ContentTypes").Add(new XElement("ContentType", new XAttribute("ID", id), new XAttribute("Name", p.Name),
                new XAttribute("Group", p.Group ?? ""), new XAttribute("Description", p.Description ?? ""), new XAttribute("Scope", ctx.WebPath),
                p.ParentContentType.X.Elements("FieldRef"))));
            return new ContentType(this, id);
        }

        /// <summary>Adds a site content type to a list as its child; the list gets the content type's columns.</summary>
        public ContentType AddExistingContentType(ContentType contentType)
        {
            string id = contentType.Id.StringValue + "00" + Guid.NewGuid().ToString("N").ToUpperInvariant();
            ctx.Do(s =>
            {
                XElement list = Owner(), child = Child(contentType.X, SpStore.A(list, "Url"));
                child.SetAttributeValue("ID", id);
                list.Element("ContentTypes").Add(child);
                AddColumns(s, list, child);
            });
            return new ContentType(this, id);
        }

        internal static XElement Child(XElement ct, string scope)
        {
            var c = new XElement(ct);
            c.SetAttributeValue("ID", SpStore.A(ct, "ID") + "00" + Guid.NewGuid().ToString("N").ToUpperInvariant());
            c.SetAttributeValue("Scope", scope);
            return c;
        }

        /// <summary>Site columns that a list content type links to and the list lacks are added to the list.</summary>
        internal static void AddColumns(SpStore s, XElement list, XElement ct)
        {
            foreach (XElement r in ct.Elements("FieldRef"))
            {
                XElement col = SpStore.Field(s.Site, SpStore.A(r, "Name"));
                if (SpStore.Field(list, SpStore.A(r, "Name")) == null && col != null) list.Element("Fields").Add(new XElement(col));
            }
        }
    }

    public class ContentType : ClientObject
    {
        internal readonly ContentTypeCollection coll;
        readonly string id;

        internal ContentType(ContentTypeCollection c, string i)
        {
            coll = c;
            id = i;
            Check = () => { XElement x = X; };
        }

        internal XElement X
        {
            get
            {
                XElement x = coll.Owner().Element("ContentTypes").Elements().FirstOrDefault(e => SpStore.A(e, "ID") == id);
                if (x == null) throw new ArgumentException("The content type " + id + " does not exist.");
                return x;
            }
        }

        public ContentTypeId Id { get { return new ContentTypeId(id); } }
        public string Name { get { return SpStore.A(X, "Name"); } }
        public string Scope { get { return SpStore.A(X, "Scope"); } }
        public FieldLinkCollection FieldLinks { get { return new FieldLinkCollection(this); } }
        public void DeleteObject() { coll.ctx.Do(s => X.Remove()); }

        /// <summary>Changes are stored as they are queued; with updateChildren the field links go down to the lists' child content types.</summary>
        public void Update(bool updateChildren)
        {
            if (!updateChildren) return;
            coll.ctx.Do(s =>
            {
                XElement me = X;
                foreach (XElement c in s.Site.Elements("List").SelectMany(l => l.Element("ContentTypes").Elements()).Where(c => SpStore.A(c, "ID").StartsWith(id + "00", StringComparison.Ordinal)).ToList())
                {
                    c.Elements("FieldRef").Remove();
                    c.Add(me.Elements("FieldRef"));
                    ContentTypeCollection.AddColumns(s, c.Parent.Parent, c);
                }
            });
        }
    }

    public class FieldLinkCreationInformation
    {
        public Field Field { get; set; }
    }

    public class FieldLinkCollection : ClientObjectCollection<FieldLink>
    {
        readonly ContentType ct;

        internal FieldLinkCollection(ContentType c)
        {
            ct = c;
            Check = c.Check;
            Source = () => c.X.Elements("FieldRef").Select(e => new FieldLink(c, SpStore.A(e, "Name"))).ToList();
        }

        /// <summary>Links a field; on a list content type the list also gets the field if it lacks it.</summary>
        public FieldLink Add(FieldLinkCreationInformation parameters)
        {
            Field fld = parameters.Field;
            ct.coll.ctx.Do(s =>
            {
                XElement f = fld.X, x = ct.X;
                if (!x.Elements("FieldRef").Any(e => SpStore.Eq(SpStore.A(e, "Name"), SpStore.A(f, "Name"))))
                    x.Add(new XElement("FieldRef", new XAttribute("ID", SpStore.A(f, "ID")), new XAttribute("Name", SpStore.A(f, "Name"))));
                XElement owner = x.Parent.Parent;
                if (owner.Name == "List" && SpStore.Field(owner, SpStore.A(f, "Name")) == null) owner.Element("Fields").Add(new XElement(f));
            });
            return new FieldLink(ct, null) { field = fld };
        }
    }

    public class FieldLink : ClientObject
    {
        readonly ContentType ct;
        readonly string name;
        internal Field field;

        internal FieldLink(ContentType c, string n) { ct = c; name = n; }

        public string Name { get { return name ?? field.InternalName; } }
        public void DeleteObject() { ct.coll.ctx.Do(s => ct.X.Elements("FieldRef").Where(e => SpStore.Eq(SpStore.A(e, "Name"), Name)).Remove()); }
    }
}
