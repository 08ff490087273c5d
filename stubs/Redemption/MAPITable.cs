// Stand-in for Redemption (MAPI library): MAPITable.ExecSQL over an Outlook Items collection, for the SQL the code
// writes (SELECT columns [AS alias] FROM Folder [WHERE comparisons with AND, OR, NOT, brackets] [ORDER BY columns]),
// the ADO-like recordset it returns, and how an item's properties are found by Outlook or DASL name.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.Outlook.StandIn;

namespace Interop.Redemption
{
    /// <summary>The MAPI table as one caller names it (the interop assembly's namespace).</summary>
    public interface MAPITable
    {
        object Item { get; set; }
        object ExecSQL(string SQL);
    }
}

namespace Redemption
{
    public class MAPITable : Interop.Redemption.MAPITable
    {
        /// <summary>What the table lists: an Outlook Items collection (its items, as it lists them).</summary>
        public object Item { get; set; }

        /// <summary>Runs a SELECT on the items; the rows come back as a Recordset.</summary>
        public object ExecSQL(string SQL)
        {
            Sql q = new Sql(SQL);
            IEnumerable<OutlookItem> l = ((IEnumerable)Item).Cast<OutlookItem>().Where(q.Where).ToList();
            IComparer<object> cmp = Comparer<object>.Create((x, y) => x == null ? (y == null ? 0 : -1) : y == null ? 1 : Comparer.Default.Compare(x, y));
            IOrderedEnumerable<OutlookItem> s = null;
            foreach (KeyValuePair<string, bool> o in q.Order)
            {
                Func<OutlookItem, object> k = i => Prop.Get(i, o.Key);
                s = s == null ? (o.Value ? l.OrderByDescending(k, cmp) : l.OrderBy(k, cmp)) : o.Value ? s.ThenByDescending(k, cmp) : s.ThenBy(k, cmp);
            }
            return new Recordset(q.Names, (s ?? l).Select(i => q.Columns.Select(c => Prop.Get(i, c) ?? DBNull.Value).ToArray()).ToList());
        }
    }

    /// <summary>One SELECT statement, parsed.</summary>
    class Sql
    {
        readonly List<string> t = new List<string>();   // tokens; "x: a quoted column name, 'x: a text, else a word or sign
        int p;
        internal readonly List<string> Columns = new List<string>(), Names = new List<string>();
        internal readonly Func<OutlookItem, bool> Where = i => true;
        internal readonly List<KeyValuePair<string, bool>> Order = new List<KeyValuePair<string, bool>>();   // column, descending

        internal Sql(string s)
        {
            for (int i = 0; i < s.Length;)
            {
                char c = s[i];
                int j = i + 1;
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '"' || c == '\'')
                {
                    StringBuilder b = new StringBuilder(c.ToString());
                    for (; j < s.Length && (s[j] != c || (c == '\'' && j + 1 < s.Length && s[j + 1] == '\'' && j++ > 0)); j++) b.Append(s[j]);
                    t.Add(b.ToString());
                    i = j + 1;
                    continue;
                }
                if ("(),".IndexOf(c) >= 0) t.Add(c.ToString());
                else if ("<>=!".IndexOf(c) >= 0) { while (j < s.Length && "<>=".IndexOf(s[j]) >= 0) j++; t.Add(s.Substring(i, j - i)); }
                else { while (j < s.Length && !char.IsWhiteSpace(s[j]) && "(),<>=!'\"".IndexOf(s[j]) < 0) j++; t.Add(s.Substring(i, j - i)); }
                i = j;
            }
            if (!Is("select")) throw new ArgumentException("Only SELECT is supported: " + s);
            while (p < t.Count && !Is("from"))
            {
                if (Is(",")) continue;
                string c = Name(t[p++]);
                Columns.Add(c);
                Names.Add(Is("as") ? Name(t[p++]) : c);
            }
            p++;   // the table: the folder
            if (Is("where")) Where = Or();
            if (Is("order") && Is("by"))
                while (p < t.Count)
                {
                    string c = Name(t[p++]);
                    bool d = Is("desc");
                    Is("asc");
                    Order.Add(new KeyValuePair<string, bool>(c, d));
                    Is(",");
                }
        }

        static string Name(string x) => x[0] == '"' || x[0] == '\'' ? x.Substring(1) : x;

        bool Is(string w) => p < t.Count && string.Equals(t[p], w, StringComparison.OrdinalIgnoreCase) && ++p > 0;

        Func<OutlookItem, bool> Or()
        {
            Func<OutlookItem, bool> a = And();
            while (Is("or")) { Func<OutlookItem, bool> l = a, r = And(); a = i => l(i) || r(i); }
            return a;
        }

        Func<OutlookItem, bool> And()
        {
            Func<OutlookItem, bool> a = Not();
            while (Is("and")) { Func<OutlookItem, bool> l = a, r = Not(); a = i => l(i) && r(i); }
            return a;
        }

        Func<OutlookItem, bool> Not()
        {
            if (Is("not")) { Func<OutlookItem, bool> n = Not(); return i => !n(i); }
            if (Is("(")) { Func<OutlookItem, bool> e = Or(); Is(")"); return e; }
            Func<OutlookItem, object> a = Operand();
            string op = t[p++];
            Func<OutlookItem, object> b = Operand();
            return i => Compare(a(i), op, b(i));
        }

        /// <summary>A text ('...'), a number, or a column (its value in the item).</summary>
        Func<OutlookItem, object> Operand()
        {
            string x = t[p++];
            double n;
            if (x[0] == '\'') return i => x.Substring(1);
            if (x[0] != '"' && double.TryParse(x, NumberStyles.Float, CultureInfo.InvariantCulture, out n)) return i => n;
            string c = Name(x);
            return i => Prop.Get(i, c);
        }

        /// <summary>Compares as the column's type (a text is read as a date, yes/no or number); false when a side has no value.</summary>
        static bool Compare(object a, string op, object b)
        {
            if (a == null || b == null) return false;
            int c;
            try
            {
                if (a is string && !(b is string)) a = As((string)a, b);
                else if (b is string && !(a is string)) b = As((string)b, a);
                c = a is string ? string.Compare((string)a, (string)b, StringComparison.OrdinalIgnoreCase)
                    : a is bool || b is bool || a is DateTime || b is DateTime ? Comparer.Default.Compare(a, b) : Convert.ToDouble(a).CompareTo(Convert.ToDouble(b));
            }
            catch (System.Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException) { return false; }
            switch (op)
            {
                case "=": return c == 0;
                case "<>": case "!=": return c != 0;
                case "<": return c < 0;
                case "<=": return c <= 0;
                case ">": return c > 0;
                case ">=": return c >= 0;
                default: throw new ArgumentException("Unknown operator " + op);
            }
        }

        static object As(string s, object like)
        {
            if (like is DateTime) return DateTime.Parse(s, CultureInfo.InvariantCulture);
            if (like is bool) return s == "1" || s == "-1" || (s != "0" && bool.Parse(s));
            return double.Parse(s, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>The rows of ExecSQL, used as an ADO recordset (late-bound): RecordCount, EOF, MoveFirst, MoveNext, Close,
    /// a field of the current row by name or position as Fields(x), fields(x) or rs(x), and fields.Count.</summary>
    public class Recordset : DynamicObject
    {
        readonly List<string> names;
        readonly List<object[]> rows;
        int pos;

        internal Recordset(List<string> n, List<object[]> r) { names = n; rows = r; }

        public int RecordCount => rows.Count;
        public bool EOF => pos >= rows.Count;
        public void MoveFirst() { pos = 0; }
        public void MoveNext() { pos++; }
        public void Close() { }
        public RecordsetFields fields => new RecordsetFields { Count = names.Count };
        public RecordsetFields Fields => fields;

        RecordsetField Field(object x)
        {
            int n = x is string ? names.FindIndex(c => string.Equals(c, (string)x, StringComparison.OrdinalIgnoreCase)) : Convert.ToInt32(x);
            if (n < 0 || n >= names.Count) throw new ArgumentException("Item cannot be found in the collection: " + x);
            if (EOF) throw new InvalidOperationException("Either BOF or EOF is True, or the current record has been deleted.");
            return new RecordsetField { Name = names[n], Value = rows[pos][n] };
        }

        public override bool TryInvoke(InvokeBinder binder, object[] args, out object result)
        {
            result = Field(args[0]);
            return true;
        }

        public override bool TryInvokeMember(InvokeMemberBinder binder, object[] args, out object result)
        {
            result = binder.Name.Equals("Fields", StringComparison.OrdinalIgnoreCase) && args.Length == 1 ? Field(args[0]) : null;
            return result != null;
        }
    }

    public class RecordsetFields { public int Count { get; internal set; } }

    /// <summary>A field of a row: Value is DBNull when the item has no such property.</summary>
    public class RecordsetField
    {
        public string Name { get; internal set; }
        public object Value { get; internal set; }
    }

    /// <summary>An item's property values as MAPI sees them, by Outlook name or DASL name.</summary>
    internal static class Prop
    {
        internal const string Mapi = "http://schemas.microsoft.com/mapi/";
        const string PublicStrings = "{00020329-0000-0000-C000-000000000046}";

        /// <summary>Numbered named properties (guid/id) that the Outlook stand-in keeps under a name.</summary>
        static readonly Dictionary<string, string> ids = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            { { "{00062003-0000-0000-C000-000000000046}/8102", "PercentComplete" } };

        /// <summary>Properties every message has, with a new message's value: normal importance, read.</summary>
        static readonly Dictionary<string, object> always = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase) { { "Importance", 1 }, { "UnRead", false } };

        /// <summary>A property by name; null when the item has none. A DASL name: the value kept under it, else a user
        /// property (named property of PS_PUBLIC_STRINGS) or a numbered one from ids, as the type its name ends in. Any other
        /// name: a value kept under it, an Outlook property, a user property.</summary>
        internal static object Get(OutlookItem o, string n)
        {
            object v;
            if (o.Info.Props.TryGetValue(n, out v)) return Plain(FileStore.Norm(v));
            if (n.StartsWith(Mapi, StringComparison.OrdinalIgnoreCase))
            {
                string[] p = n.Substring(Mapi.Length).Split('/');
                string name;
                if (p.Length > 2 && p[0] == "string" && string.Equals(p[1], PublicStrings, StringComparison.OrdinalIgnoreCase)) return As(User(o, p[2]), p.Length > 3 ? p[3] : null);
                if (p.Length == 3 && p[0] == "id" && p[2].Length == 8 && ids.TryGetValue(p[1] + "/" + p[2].Substring(0, 4), out name)) return As(Get(o, name), p[2]);
                return null;
            }
            PropertyInfo i = o.GetType().GetProperty(n, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            return Plain(i != null && i.GetIndexParameters().Length == 0 ? i.GetValue(o, null) : User(o, n) ?? (always.TryGetValue(n, out v) ? v : null));
        }

        static object User(OutlookItem o, string n)
        {
            UserProperty u = o.UserProperties.Find(n);
            return u == null ? null : (object)u.Value;
        }

        static object Plain(object v) => v is Enum ? Convert.ToInt32(v) : v;

        /// <summary>A value as the MAPI type in the last four hex digits of a tag: PT_LONG, PT_DOUBLE, PT_BOOLEAN, PT_SYSTIME, strings.</summary>
        static object As(object v, string tag)
        {
            if (v == null || tag == null) return v;
            switch (Convert.ToInt32(tag.Substring(tag.Length - 4), 16))
            {
                case 0x3: return Convert.ToInt32(v);
                case 0x5: return Convert.ToDouble(v);
                case 0xB: return Convert.ToBoolean(v);
                case 0x40: return Convert.ToDateTime(v);
                case 0x1E: case 0x1F: return Convert.ToString(v);
                default: return v;
            }
        }
    }
}
