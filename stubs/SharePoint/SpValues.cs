// Stand-in for SharePoint's client object model (Microsoft.SharePoint.Client): item field values (store text <->
// typed values by field type) and the evaluation of CAML view queries (Where with And/Or/Eq/Neq/Gt/Geq/Lt/Leq/
// IsNull/IsNotNull/Contains/BeginsWith/In, Value types, LookupId, <Today/>, <Now/>, <UserID/>; OrderBy; RowLimit).
// ViewFields do not narrow what is returned: every field of an item can be read.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.SharePoint.Client
{
    internal static class SpValues
    {
        const StringComparison CI = StringComparison.OrdinalIgnoreCase;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        internal static XElement Field(XElement list, string name) { return SpStore.Field(list, name); }

        /// <summary>Typed value of an item's field: int, double, bool, DateTime (UTC), FieldLookupValue, FieldUserValue or string.</summary>
        internal static object Get(ClientContext c, XElement list, XElement item, string name)
        {
            string root = SpStore.A(list, "Url");
            int id = (int)item.Attribute("ID");
            if (SpStore.Eq(name, "ID")) return id;
            if (SpStore.Eq(name, "FileRef")) return SpStore.Get(item, "FileRef") ?? root + "/" + id + "_.000";
            if (SpStore.Eq(name, "FileDirRef")) return SpStore.Get(item, "FileDirRef") ?? root;
            if (SpStore.Eq(name, "FileLeafRef")) return SpStore.Get(item, "FileLeafRef") ?? id + "_.000";
            if (SpStore.Eq(name, "Attachments")) return c.Data.Elements("File").Any(f => SpStore.A(f, "Url").StartsWith(root + "/Attachments/" + id + "/", CI));
            XElement fld = Field(list, name);
            if (fld == null) throw new ArgumentException("Field or property \"" + name + "\" does not exist.");
            string v = SpStore.Get(item, SpStore.A(fld, "Name"));
            if (v == null) return null;
            switch (SpStore.A(fld, "Type"))
            {
                case "Counter":
                case "Integer": return (int)double.Parse(v, Inv);
                case "Number":
                case "Currency": return double.Parse(v, Inv);
                case "Boolean": return v == "1";
                case "DateTime": return DateTime.Parse(v, Inv, DateTimeStyles.RoundtripKind);
                case "Lookup":
                    {
                        int k = int.Parse(v, Inv);
                        string key = SpStore.A(fld, "List");
                        XElement t = key == null ? null : c.Data.Elements("List").FirstOrDefault(l => { Guid g; return Guid.TryParse(key, out g) ? (Guid)l.Attribute("ID") == g : SpStore.Eq(SpStore.A(l, "Title"), key); });
                        XElement ti = t == null ? null : SpStore.Item(t, k);
                        return new FieldLookupValue { LookupId = k, LookupValue = ti == null ? null : Convert.ToString(Get(c, t, ti, SpStore.A(fld, "ShowField") ?? "Title"), Inv) };
                    }
                case "User":
                    {
                        int k = int.Parse(v, Inv);
                        XElement u = c.Data.Element("Users").Elements().FirstOrDefault(e => (int)e.Attribute("ID") == k);
                        return new FieldUserValue { LookupId = k, LookupValue = SpStore.A(u, "Title"), Email = SpStore.A(u, "Email") };
                    }
                // Any other field type, URL and multi-choice fields among them, comes back here as
                // its stored text. CSOM gives a FieldUrlValue for a URL field and a string array
                // for a multi-choice field.
                default: return v;
            }
        }

        /// <summary>Store text of a value given to a field (lookup/user: id or "id;#text"; dates kept in UTC).</summary>
        internal static string ToStore(SpStore s, XElement list, string name, object value)
        {
            XElement fld = Field(list, name);
            if (fld == null) throw new ArgumentException("Column '" + name + "' does not exist. It may have been deleted by another user.");
            if (value == null) return null;
            string type = SpStore.A(fld, "Type"), text = Convert.ToString(value, Inv);
            var lv = value as FieldLookupValue;
            if (lv != null) text = lv.LookupId.ToString(Inv);
            switch (type)
            {
                case "Lookup":
                case "User":
                    {
                        int cut = text.IndexOf(";#", StringComparison.Ordinal), n;
                        if (cut >= 0) text = text.Substring(0, cut);
                        if (text.Length == 0 || text == "0") return null;
                        if (int.TryParse(text, NumberStyles.Integer, Inv, out n)) return text;
                        if (type == "User") return s.UserId(text).ToString(Inv);
                        throw new ArgumentException("Invalid lookup value for column '" + name + "'.");
                    }
                case "DateTime":
                    {
                        if (text.Length == 0) return null;
                        DateTime d = value is DateTime ? (DateTime)value : DateTime.Parse(text, Inv);
                        return (d.Kind == DateTimeKind.Utc ? d : d.ToUniversalTime()).ToString("o", Inv);
                    }
                case "Boolean": return (value is bool ? (bool)value : text == "1" || SpStore.Eq(text, "true") || SpStore.Eq(text, "yes")) ? "1" : "0";
                case "Counter":
                case "Integer":
                case "Number":
                case "Currency": return text.Length == 0 ? null : Convert.ToDouble(value, Inv).ToString("R", Inv);
                default: return text;
            }
        }

        /// <summary>Ids of the list's items that a CAML view selects, in its order.</summary>
        internal static List<int> Query(ClientContext c, XElement list, string viewXml)
        {
            XElement view = XElement.Parse(string.IsNullOrEmpty(viewXml) ? "<View/>" : viewXml);
            XElement q = view.Name.LocalName == "Query" ? view : view.Element("Query");
            XElement where = q == null || q.Element("Where") == null ? null : q.Element("Where").Elements().FirstOrDefault();
            // Every item of the list is considered, whatever folder its FileDirRef names and
            // whatever Scope the view gives. SharePoint returns only the items of the queried
            // folder unless Scope is Recursive or RecursiveAll.
            IEnumerable<XElement> items = list.Elements("Item").ToList();
            if (where != null) items = items.Where(i => Test(c, list, i, where)).ToList();
            IOrderedEnumerable<XElement> sorted = items.OrderBy(i => 0);
            var comparer = Comparer<object>.Create(CompareValues);
            foreach (XElement f in q == null || q.Element("OrderBy") == null ? new XElement[0] : q.Element("OrderBy").Elements("FieldRef").ToArray())
            {
                string name = SpStore.A(f, "Name");
                Func<XElement, object> key = i => Sortable(Get(c, list, i, name));
                sorted = SpStore.Eq(SpStore.A(f, "Ascending"), "FALSE") ? sorted.ThenByDescending(key, comparer) : sorted.ThenBy(key, comparer);
            }
            IEnumerable<int> ids = sorted.ThenBy(i => (int)i.Attribute("ID")).Select(i => (int)i.Attribute("ID"));
            XElement limit = view.Element("RowLimit");
            if (limit != null) ids = ids.Take(int.Parse(limit.Value.Trim(), Inv));
            return ids.ToList();
        }

        static object Sortable(object v)
        {
            var lv = v as FieldLookupValue;
            return lv != null ? lv.LookupValue : v;
        }

        static int CompareValues(object a, object b)
        {
            if (a == null || b == null) return a == null ? (b == null ? 0 : -1) : 1;
            if (a is string || b is string) return string.Compare(Convert.ToString(a, Inv), Convert.ToString(b, Inv), StringComparison.CurrentCultureIgnoreCase);
            return ((IComparable)a).CompareTo(b);
        }

        static bool Test(ClientContext c, XElement list, XElement item, XElement w)
        {
            string op = w.Name.LocalName;
            if (op == "And") return w.Elements().All(e => Test(c, list, item, e));
            if (op == "Or") return w.Elements().Any(e => Test(c, list, item, e));
            XElement fr = w.Element("FieldRef");
            object left = Get(c, list, item, SpStore.A(fr, "Name"));
            var lv = left as FieldLookupValue;
            if (lv != null) left = SpStore.Eq(SpStore.A(fr, "LookupId"), "TRUE") ? (object)lv.LookupId : lv.LookupValue;
            if (left as string == "") left = null;
            if (op == "IsNull") return left == null;
            if (op == "IsNotNull") return left != null;
            if (op == "In") return w.Element("Values").Elements("Value").Any(v => Compare("Eq", left, v, c));
            return Compare(op, left, w.Element("Value"), c);
        }

        static bool Compare(string op, object left, XElement value, ClientContext c)
        {
            if (left == null) return op == "Neq";
            string text = value.Value;
            XElement special = value.Elements().FirstOrDefault();
            int cmp;
            if (special != null && special.Name.LocalName == "UserID") cmp = Convert.ToDouble(left, Inv).CompareTo((double)c.Store.UserId(c.Login));
            else if (left is DateTime)
            {
                DateTime l = ((DateTime)left).ToLocalTime(), r;
                if (special != null && special.Name.LocalName == "Now") r = DateTime.Now;
                else if (special != null) r = DateTime.Today.AddDays(int.Parse(SpStore.A(special, "OffsetDays") ?? "0", Inv));
                else r = DateTime.Parse(text.Trim(), Inv);
                if (r.Kind == DateTimeKind.Utc) r = r.ToLocalTime();
                if (!SpStore.Eq(SpStore.A(value, "IncludeTimeValue"), "TRUE")) { l = l.Date; r = r.Date; }
                cmp = l.CompareTo(r);
            }
            else if (left is bool) cmp = ((bool)left).CompareTo(text.Trim() == "1" || SpStore.Eq(text.Trim(), "true"));
            else if (left is int || left is double)
            {
                double d;
                if (!double.TryParse(text.Trim(), NumberStyles.Float, Inv, out d)) return op == "Neq";
                cmp = Convert.ToDouble(left, Inv).CompareTo(d);
            }
            else
            {
                string l = Convert.ToString(left, Inv);
                if (op == "Contains") return l.IndexOf(text, CI) >= 0;
                if (op == "BeginsWith") return l.StartsWith(text, CI);
                cmp = string.Compare(l, text, StringComparison.CurrentCultureIgnoreCase);
            }
            switch (op)
            {
                case "Eq": return cmp == 0;
                case "Neq": return cmp != 0;
                case "Gt": return cmp > 0;
                case "Geq": return cmp >= 0;
                case "Lt": return cmp < 0;
                case "Leq": return cmp <= 0;
                default: throw new NotSupportedException("CAML operator " + op + " on a value that is not text.");
            }
        }
    }
}
