// Stand-in for the Access database engine and SQL Server behind System.Data.OleDb: turns the Access SQL and T-SQL that the
// code sends into SQLite statements and runs them. Only the forms the code writes are translated (see the rules below).
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    /// <summary>
    /// Rules. Both dialects: [dbo]./dbo./master.. prefixes dropped; @@IDENTITY, SCOPE_IDENTITY() -> last_insert_rowid();
    /// Now(), GETDATE() -> local 'yyyy-MM-dd HH:mm:ss'; SELECT [DISTINCT] TOP n -> LIMIT n; ";" separates statements.
    /// Access: #date# -> 'yyyy-MM-dd HH:mm:ss' (the text form dates are stored in); Date() -> today; &amp; -> ||; a / b -> a * 1.0 / b
    /// (Access divides in floating point); [a.b] -> [a].[b] (not after AS).
    /// T-SQL: N'x' -> 'x'; 'True'/'False' -> 1/0 (bit); USE, CREATE DATABASE; SET and ALTER DATABASE do nothing;
    /// sys.databases, sysdatabases, sysobjects, sys.objects, sys.tables, INFORMATION_SCHEMA.TABLES/COLUMNS/TABLE_CONSTRAINTS/
    /// KEY_COLUMN_USAGE are views of the catalog. DDL: column types map to SQLite declared types that Mono.Data.Sqlite reads
    /// back as the providers do (INT, SMALLINT, BIT, DATETIME, CURRENCY, FLOAT, REAL, TEXT COLLATE NOCASE, ...);
    /// COUNTER/AUTOINCREMENT/IDENTITY -> INTEGER PRIMARY KEY AUTOINCREMENT; table constraints move behind the columns;
    /// CLUSTERED, WITH (...), WITH COMPRESSION/VALUES/CHECK, ON [PRIMARY], COLLATE x dropped. ALTER TABLE ADD [COLUMN] and
    /// DROP COLUMN run natively; ADD DEFAULT x FOR c, ADD [CONSTRAINT] PRIMARY/FOREIGN KEY, ALTER COLUMN rebuild the table.
    /// </summary>
    internal static class SqlDialect
    {
        private const string Now = "datetime('now','localtime')";

        internal static object Run(OleDbConnection c, string strText, OleDbParameterCollection p, CommandBehavior b, bool blnReader)
        {
            bool blnJet = !c.IsSqlServer;
            List<List<string>> stmts = Split(Tokenize(strText, blnJet), 0, -1, ";");
            object result = 0;
            for (int i = 0; i < stmts.Count; i++)
            {
                List<string> t = Common(stmts[i], blnJet);
                string strSql = t.Count == 0 ? null : Special(c, t);
                bool blnLast = i == stmts.Count - 1;
                if (strSql == null)
                {
                    if (blnLast && blnReader) strSql = "SELECT 0 WHERE 0";
                    else continue;
                }
                SqliteCommand cmd = new SqliteCommand(strSql, c.Inner);
                // Each statement that contains ? is given the command's whole parameter list from
                // the first parameter on; the real providers take the parameters in order across
                // the whole command text.
                if (strSql.Contains("?"))
                    foreach (OleDbParameter op in p) cmd.Parameters.Add(new SqliteParameter { Value = op.Value ?? DBNull.Value });
                if (blnLast && blnReader) return new OleDbDataReader(cmd.ExecuteReader(b));
                using (cmd) result = (int)result + Math.Max(0, cmd.ExecuteNonQuery());
            }
            return blnReader ? new OleDbDataReader(new SqliteCommand("SELECT 0 WHERE 0", c.Inner).ExecuteReader()) : result;
        }

        private static readonly string[] Ops = { "<=", ">=", "<>", "!=", "||", "==" };

        internal static List<string> Tokenize(string s, bool blnJet)
        {
            List<string> t = new List<string>();
            int i = 0, n = s.Length;
            while (i < n)
            {
                char ch = s[i];
                int j = i + 1;
                if (char.IsWhiteSpace(ch)) { i++; continue; }
                // Comments are dropped in both dialects, while the Access engine has no comment
                // syntax and rejects them.
                if (ch == '-' && j < n && s[j] == '-') { while (j < n && s[j] != '\n') j++; i = j; continue; }
                if (ch == '/' && j < n && s[j] == '*') { j = s.IndexOf("*/", j + 1, StringComparison.Ordinal); i = j < 0 ? n : j + 2; continue; }
                if (ch == '\'')
                {
                    while (j < n && (s[j] != '\'' || (j + 1 < n && s[j + 1] == '\''))) j += s[j] == '\'' ? 2 : 1;
                    j++;
                }
                else if (ch == '[' || ch == '"' || ch == '`' || (ch == '#' && blnJet))
                {
                    // A double-quoted run becomes one token that SQLite reads as an identifier
                    // first; the Access engine reads a double-quoted run as a text literal.
                    j = s.IndexOf(ch == '[' ? ']' : ch, j);
                    j = j < 0 ? n : j + 1;
                }
                else if (char.IsLetterOrDigit(ch) || ch == '_' || ch == '@' || ch == '$' || ch == '#')
                {
                    while (j < n && (char.IsLetterOrDigit(s[j]) || s[j] == '_' || s[j] == '@' || s[j] == '$' || s[j] == '#' || (s[j] == '.' && char.IsDigit(ch)))) j++;
                }
                else if (j < n && Ops.Contains(s.Substring(i, 2))) j++;
                t.Add(s.Substring(i, Math.Min(j, n) - i));
                i = j;
            }
            return t;
        }

        private static string Name(string tok)
        {
            return tok.Length > 1 && (tok[0] == '[' || tok[0] == '"' || tok[0] == '`') ? tok.Substring(1, tok.Length - 2) : tok;
        }

        private static bool Kw(List<string> t, int i, params string[] words)
        {
            return i >= 0 && i < t.Count && words.Any(w => string.Equals(t[i], w, StringComparison.OrdinalIgnoreCase));
        }

        private static bool Nm(List<string> t, int i, string w)
        {
            return i >= 0 && i < t.Count && string.Equals(Name(t[i]), w, StringComparison.OrdinalIgnoreCase);
        }

        private static int Close(List<string> t, int open)
        {
            for (int d = 0, i = open; i < t.Count; i++)
                if (t[i] == "(") d++;
                else if (t[i] == ")" && --d == 0) return i;
            return t.Count - 1;
        }

        /// <summary>Splits tokens [from, to) at top-level separators.</summary>
        private static List<List<string>> Split(List<string> t, int from, int to, string sep)
        {
            List<List<string>> items = new List<List<string>> { new List<string>() };
            for (int d = 0, i = from; i < (to < 0 ? t.Count : to); i++)
            {
                if (t[i] == "(") d++;
                if (t[i] == ")") d--;
                if (d == 0 && t[i] == sep) items.Add(new List<string>());
                else items[items.Count - 1].Add(t[i]);
            }
            return items.Where(x => x.Count > 0 || sep == ",").ToList();
        }

        private static string Join(IEnumerable<string> t) { return string.Join(" ", t); }

        /// <summary>Rewrites that apply to every statement of the dialect.</summary>
        private static List<string> Common(List<string> t, bool blnJet)
        {
            for (int i = 0; i < t.Count; i++)
            {
                string k = t[i];
                string u = k.ToUpperInvariant();
                if ((Nm(t, i, "dbo") || Nm(t, i, "master")) && Kw(t, i + 1, "."))
                {
                    t.RemoveRange(i, Kw(t, i + 2, ".") ? 3 : 2);
                    i--;
                }
                else if (blnJet && k[0] == '#' && k.Length > 2 && k[k.Length - 1] == '#')
                {
                    string d = k.Substring(1, k.Length - 2);
                    DateTime dt;
                    if (!DateTime.TryParse(d, CultureInfo.InvariantCulture, DateTimeStyles.None, out dt)) dt = DateTime.Parse(d, CultureInfo.CurrentCulture);
                    t[i] = "'" + dt.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
                }
                else if (blnJet && k[0] == '[' && k.Contains(".") && !Kw(t, i - 1, "AS"))
                {
                    string[] parts = Name(k).Split('.');
                    t[i] = "[" + parts[0] + "]";
                    t.InsertRange(i + 1, new[] { ".", "[" + parts[1] + "]" });
                }
                else if (blnJet && k == "&") t[i] = "||";
                else if (blnJet && k == "/") t[i] = "* 1.0 /";
                else if (blnJet && u == "IIF" && Kw(t, i + 1, "("))
                {
                    // IIf(c, x) and IIf(c, x, ) give Null when c is false; SQLite's iif needs the third argument.
                    int c = Close(t, i + 1);
                    List<List<string>> args = Split(t, i + 2, c, ",");
                    if (args.Count == 2) t.InsertRange(c, new[] { ",", "NULL" });
                    else if (args.Count == 3 && args[2].Count == 0) t.Insert(c, "NULL");
                }
                else if (!blnJet && k[0] == '\'' && Kw(t, i - 1, "N")) t.RemoveAt(--i);
                else if (!blnJet && (u == "'TRUE'" || u == "'FALSE'")) t[i] = u == "'TRUE'" ? "1" : "0";
                else if (u == "@@IDENTITY") t[i] = "last_insert_rowid()";
                else if (Kw(t, i + 1, "(") && Kw(t, i + 2, ")") && (u == "NOW" || u == "GETDATE" || u == "SCOPE_IDENTITY" || (blnJet && u == "DATE")))
                {
                    // SCOPE_IDENTITY() and @@IDENTITY become last_insert_rowid(), which gives 0
                    // before any insert on the connection where SQL Server gives NULL; Date() and
                    // Now() give text, not date values.
                    t[i] = u == "SCOPE_IDENTITY" ? "last_insert_rowid()" : u == "DATE" ? "date('now','localtime')" : Now;
                    t.RemoveRange(i + 1, 2);
                }
                else if (!blnJet && Views.ContainsKey(u)) t[i] = "temp." + Views[u];
                else if (!blnJet && (u == "SYS" || u == "INFORMATION_SCHEMA") && Kw(t, i + 1, ".") && i + 2 < t.Count && Views.ContainsKey(u + "." + Name(t[i + 2]).ToUpperInvariant()))
                {
                    t[i] = "temp." + Views[u + "." + Name(t[i + 2]).ToUpperInvariant()];
                    t.RemoveRange(i + 1, 2);
                }
            }
            int top = Kw(t, 1, "DISTINCT") ? 2 : 1;
            if (Kw(t, 0, "SELECT") && Kw(t, top, "TOP") && top + 1 < t.Count)
            {
                int n = t[top + 1] == "(" ? 3 : 1;
                // LIMIT returns exactly n rows; the Access engine's TOP n also returns the rows
                // that tie with the last one on the ORDER BY columns.
                t.AddRange(new[] { "LIMIT", t[top + (n == 3 ? 2 : 1)] });
                t.RemoveRange(top, n + 1);
            }
            return t;
        }

        private static readonly Dictionary<string, string> Views = new Dictionary<string, string>
        {
            { "SYS.DATABASES", "sys_databases" }, { "SYSDATABASES", "sys_databases" }, { "SYSOBJECTS", "sys_objects" },
            { "SYS.OBJECTS", "sys_objects" }, { "SYS.TABLES", "sys_objects" }, { "INFORMATION_SCHEMA.TABLES", "is_tables" },
            { "INFORMATION_SCHEMA.COLUMNS", "is_columns" }, { "INFORMATION_SCHEMA.TABLE_CONSTRAINTS", "is_table_constraints" },
            { "INFORMATION_SCHEMA.KEY_COLUMN_USAGE", "is_key_column_usage" },
        };

        /// <summary>
        /// The catalog views see only tables: views, indexes and the other objects that
        /// sys.objects, sysobjects and INFORMATION_SCHEMA list in SQL Server do not appear here.
        /// </summary>
        private const string Tables = " FROM main.sqlite_master m WHERE m.type = 'table' AND m.name NOT LIKE 'sqlite%'";
        private const string Keys = " FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type = 'table' AND p.pk > 0";

        /// <summary>
        /// DATA_TYPE is the SQLite declared type in lower case, so a column created as NVARCHAR(50)
        /// reports text with no length; constraint names are made up as PK_ plus the table name,
        /// and only primary keys are listed, unlike SQL Server.
        /// </summary>
        private static readonly Dictionary<string, string> ViewSql = new Dictionary<string, string>
        {
            { "sys_objects", "SELECT m.name AS name, 'U' AS xtype, 'U' AS type, 'USER_TABLE' AS type_desc" + Tables },
            { "is_tables", "SELECT 'dbo' AS TABLE_SCHEMA, m.name AS TABLE_NAME, 'BASE TABLE' AS TABLE_TYPE" + Tables },
            { "is_columns", "SELECT 'dbo' AS TABLE_SCHEMA, m.name AS TABLE_NAME, p.name AS COLUMN_NAME, p.cid + 1 AS ORDINAL_POSITION, lower(p.type) AS DATA_TYPE, "
                + "CASE p.\"notnull\" WHEN 0 THEN 'YES' ELSE 'NO' END AS IS_NULLABLE FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type = 'table'" },
            { "is_table_constraints", "SELECT DISTINCT 'dbo' AS TABLE_SCHEMA, m.name AS TABLE_NAME, 'PK_' || m.name AS CONSTRAINT_NAME, 'PRIMARY KEY' AS CONSTRAINT_TYPE" + Keys },
            { "is_key_column_usage", "SELECT 'dbo' AS TABLE_SCHEMA, m.name AS TABLE_NAME, 'PK_' || m.name AS CONSTRAINT_NAME, p.name AS COLUMN_NAME, p.pk AS ORDINAL_POSITION" + Keys },
        };

        private static void Exec(OleDbConnection c, string strSql, params object[] values)
        {
            using (SqliteCommand cmd = new SqliteCommand(strSql, c.Inner))
            {
                foreach (object v in values) cmd.Parameters.Add(new SqliteParameter { Value = v });
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>Statements SQLite lacks are done here (returns null); others come back as SQLite text.</summary>
        private static string Special(OleDbConnection c, List<string> t)
        {
            foreach (string v in t.Where(x => x.StartsWith("temp.", StringComparison.Ordinal)).Distinct().ToList())
            {
                string strView = v.Substring(5);
                if (strView != "sys_databases") Exec(c, "CREATE TEMP VIEW IF NOT EXISTS " + strView + " AS " + ViewSql[strView]);
                else
                {
                    Exec(c, "DROP TABLE IF EXISTS temp.sys_databases; CREATE TEMP TABLE sys_databases(name TEXT COLLATE NOCASE, database_id INT)");
                    string[] names = new[] { "master" }.Concat(c.CatalogNames().Where(x => x != "master")).ToArray();
                    // database_id counts from 1, with master first and then the catalog files in
                    // the order the folder lists them, their names in lower case; SQL Server also
                    // lists tempdb, model and msdb, and its user databases start at 5.
                    for (int i = 0; i < names.Length; i++) Exec(c, "INSERT INTO temp.sys_databases VALUES (?, ?)", names[i], i + 1);
                }
            }
            if (c.IsSqlServer && Kw(t, 0, "USE")) { c.ChangeDatabase(Name(t[1])); return null; }
            if (c.IsSqlServer && Kw(t, 0, "CREATE") && Kw(t, 1, "DATABASE")) { c.CreateDatabase(Name(t[2])); return null; }
            // Every SET statement is skipped; SQLite takes explicit values for an INTEGER PRIMARY
            // KEY AUTOINCREMENT column in any case, which SQL Server refuses unless
            // IDENTITY_INSERT is ON.
            if (c.IsSqlServer && (Kw(t, 0, "SET") || (Kw(t, 0, "ALTER") && Kw(t, 1, "DATABASE")))) return null;
            if (Kw(t, 0, "CREATE") && Kw(t, 1, "TABLE") && Kw(t, 3, "(")) return CreateTable(t);
            if (Kw(t, 0, "ALTER") && Kw(t, 1, "TABLE")) return AlterTable(c, t);
            return Join(t);
        }

        private static bool IsConstraint(List<string> item) { return Kw(item, 0, "CONSTRAINT", "PRIMARY", "FOREIGN", "UNIQUE", "CHECK"); }

        private static string CreateTable(List<string> t)
        {
            List<List<string>> items = Split(t, 4, Close(t, 3), ",");
            List<List<string>> cols = new List<List<string>>(), cons = new List<List<string>>();
            string strAuto = null;
            foreach (List<string> item in items)
            {
                if (item.Count == 0 || IsConstraint(item)) { (item.Count == 0 ? cols : cons).Add(Clean(item)); continue; }
                bool blnAuto;
                cols.Add(Column(item, out blnAuto));
                if (blnAuto) strAuto = Name(item[0]);
            }
            cons.RemoveAll(k => strAuto != null && IsPrimaryOn(k, strAuto));
            return "CREATE TABLE " + t[2] + " (" + string.Join(", ", cols.Concat(cons).Select(Join)) + ")";
        }

        /// <summary>A primary key constraint on the single column strCol.</summary>
        private static bool IsPrimaryOn(List<string> k, string strCol)
        {
            int i = Kw(k, 0, "CONSTRAINT") ? 2 : 0;
            List<string> cols = k.Skip(i + 3).Where(x => x != ")" && !Kw(new List<string> { x }, 0, "ASC", "DESC")).ToList();
            return Kw(k, i, "PRIMARY") && cols.Count == 1 && string.Equals(Name(cols[0]), strCol, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>Drops what SQLite does not know from a column or table constraint: CLUSTERED, WITH (...), ON [PRIMARY], ...</summary>
        private static List<string> Clean(List<string> t)
        {
            List<string> o = new List<string>();
            for (int i = 0; i < t.Count; i++)
            {
                if (Kw(t, i, "CLUSTERED", "NONCLUSTERED")) continue;
                if (Kw(t, i, "WITH")) { i = Kw(t, i + 1, "(") ? Close(t, i + 1) : i + 1; continue; }
                if ((Kw(t, i, "ON") && Nm(t, i + 1, "PRIMARY")) || Kw(t, i, "TEXTIMAGE_ON", "COLLATE")) { i++; continue; }
                o.Add(t[i]);
            }
            return o;
        }

        /// <summary>A column definition in SQLite terms; blnAuto when it is an auto-number.</summary>
        private static List<string> Column(List<string> t, out bool blnAuto)
        {
            List<string> o = new List<string> { t[0] };
            blnAuto = false;
            int i = 1;
            if (i < t.Count && !Kw(t, i, "NOT", "NULL", "PRIMARY", "DEFAULT", "REFERENCES", "CONSTRAINT", "UNIQUE", "CHECK", "IDENTITY", "COLLATE"))
            {
                string strType = MapType(Name(t[i]).ToUpperInvariant());
                if (strType == null) blnAuto = true;
                else o.Add(strType);
                // The length or precision in brackets is dropped, so SQLite stores text of any
                // length where Access and SQL Server refuse a value longer than the declared size.
                i = Kw(t, i + 1, "(") ? Close(t, i + 1) + 1 : i + 1;
            }
            List<string> rest = Clean(t.Skip(i).ToList());
            for (int k = 0; k < rest.Count; k++)
                if (Kw(rest, k, "IDENTITY")) { blnAuto = true; rest.RemoveRange(k, Kw(rest, k + 1, "(") ? Close(rest, k + 1) - k + 1 : 1); k--; }
            if (blnAuto)
            {
                for (int k = 0; k < rest.Count; k++)
                    if (Kw(rest, k, "PRIMARY") && Kw(rest, k + 1, "KEY")) rest.RemoveRange(k--, 2);
                o = new List<string> { t[0], "INTEGER", "PRIMARY", "KEY", "AUTOINCREMENT" };
            }
            o.AddRange(rest);
            return o;
        }

        /// <summary>Access and SQL Server type names to SQLite declared types (null = auto-number).</summary>
        private static string MapType(string u)
        {
            switch (u)
            {
                case "COUNTER": case "AUTOINCREMENT": return null;
                case "INT": case "INTEGER": case "LONG": case "INTEGER4": return "INT";
                case "SMALLINT": case "SHORT": case "INTEGER2": return "SMALLINT";
                case "TINYINT": case "BYTE": return "TINYINT";
                case "BIT": case "YESNO": case "BOOLEAN": case "LOGICAL": return "BIT";
                case "DATETIME": case "DATE": case "TIME": case "SMALLDATETIME": case "DATETIME2": return "DATETIME";
                case "CURRENCY": case "MONEY": case "SMALLMONEY": return "CURRENCY";
                case "DOUBLE": case "FLOAT": case "NUMBER": return "FLOAT";
                case "REAL": case "SINGLE": return "REAL";
                case "NUMERIC": return "DECIMAL";
                case "UNIQUEIDENTIFIER": return "GUID";
                case "IMAGE": case "VARBINARY": case "BINARY": case "LONGBINARY": case "OLEOBJECT": return "BLOB";
                case "TEXT": case "CHAR": case "VARCHAR": case "NVARCHAR": case "NCHAR": case "NTEXT": case "MEMO": case "LONGTEXT":
                case "LONGCHAR": case "NOTE": case "STRING": case "CHARACTER": return "TEXT COLLATE NOCASE";
                default: return u;
            }
        }

        private static string AlterTable(OleDbConnection c, List<string> t)
        {
            string strTable = t[2];
            List<string> a = t.Skip(3).ToList();
            if (Kw(a, 0, "WITH")) a.RemoveRange(0, 2);
            // WITH CHECK/NOCHECK CONSTRAINT does nothing here; SQL Server turns checking of the
            // named constraint on or off.
            if (Kw(a, 0, "CHECK", "NOCHECK") && Kw(a, 1, "CONSTRAINT")) return null;
            if (Kw(a, 0, "DROP") && Kw(a, 1, "COLUMN"))
            {
                foreach (List<string> col in Split(a, 2, -1, ",")) Exec(c, "ALTER TABLE " + strTable + " DROP COLUMN " + Join(col));
                return null;
            }
            if (Kw(a, 0, "ALTER") && Kw(a, 1, "COLUMN"))
            {
                bool blnAuto;
                List<string> def = Column(a.Skip(2).ToList(), out blnAuto);
                Rebuild(c, strTable, items => items[items.FindIndex(x => !IsConstraint(x) && Nm(x, 0, Name(def[0])))] = def);
                return null;
            }
            if (!Kw(a, 0, "ADD")) return Join(t);
            a.RemoveAt(0);
            if (Kw(a, 0, "COLUMN")) a.RemoveAt(0);
            if (IsConstraint(a)) { Rebuild(c, strTable, items => items.Add(Clean(a))); return null; }
            if (Kw(a, 0, "DEFAULT"))
            {
                int f = a.FindIndex(x => Kw(new List<string> { x }, 0, "FOR"));
                List<string> def = a.GetRange(0, f);
                Rebuild(c, strTable, items =>
                {
                    List<string> col = items.First(x => !IsConstraint(x) && Nm(x, 0, Name(a[f + 1])));
                    int d = col.FindIndex(x => Kw(new List<string> { x }, 0, "DEFAULT"));
                    if (d >= 0) col.RemoveRange(d, Kw(col, d + 1, "(") ? Close(col, d + 1) - d + 1 : 2);
                    col.AddRange(def);
                });
                return null;
            }
            foreach (List<string> item in Split(a, 0, -1, ","))
            {
                bool blnAuto;
                List<string> def = Column(item, out blnAuto);
                string strDef = Join(def).ToUpperInvariant();
                if (strDef.Contains("PRIMARY KEY") || strDef.Contains("UNIQUE") || (strDef.Contains("NOT NULL") && !strDef.Contains("DEFAULT")))
                    Rebuild(c, strTable, items => items.Insert(items.FindIndex(IsConstraint) < 0 ? items.Count : items.FindIndex(IsConstraint), def));
                else Exec(c, "ALTER TABLE " + strTable + " ADD COLUMN " + Join(def));
            }
            return null;
        }

        /// <summary>Changes a table that SQLite cannot alter in place: new table from the edited definition, rows copied over.</summary>
        private static void Rebuild(OleDbConnection c, string strTable, Action<List<List<string>>> edit)
        {
            SqliteCommand cmd = new SqliteCommand("SELECT name, sql FROM sqlite_master WHERE type = 'table' AND name = ? COLLATE NOCASE", c.Inner);
            cmd.Parameters.Add(new SqliteParameter { Value = Name(strTable) });
            string strName, strSql;
            using (DbDataReader r = cmd.ExecuteReader())
            {
                if (!r.Read()) throw new OleDbException("Cannot find table '" + Name(strTable) + "'.", -2147217865, null);
                strName = r.GetString(0);
                strSql = r.GetString(1);
            }
            List<string> t = Tokenize(strSql, false);
            int open = t.IndexOf("(");
            List<List<string>> items = Split(t, open + 1, Close(t, open), ",");
            List<string> old = items.Where(x => !IsConstraint(x)).Select(x => Name(x[0]).ToLowerInvariant()).ToList();
            edit(items);
            string strCols = string.Join(", ", items.Where(x => !IsConstraint(x) && old.Contains(Name(x[0]).ToLowerInvariant())).Select(x => x[0]));
            string strNew = "[" + strName + "__rebuild]";
            using (SqliteTransaction tr = c.Inner.BeginTransaction())
            {
                Exec(c, "CREATE TABLE " + strNew + " (" + string.Join(", ", items.Select(Join)) + ")");
                Exec(c, "INSERT INTO " + strNew + " (" + strCols + ") SELECT " + strCols + " FROM [" + strName + "]");
                Exec(c, "DROP TABLE [" + strName + "]");
                Exec(c, "ALTER TABLE " + strNew + " RENAME TO [" + strName + "]");
                tr.Commit();
            }
        }
    }
}
