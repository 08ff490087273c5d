// Stand-in for Microsoft Access (Microsoft.Office.Interop.Access) and its DAO engine (Microsoft.Office.Interop.Access.Dao),
// over the OleDb stand-in: DBEngine.CreateDatabase makes the database file; table definitions, fields, primary-key indexes and
// relations the code appends are (re)created in it through Access SQL (CREATE TABLE).
using System.Collections.Generic;
using System.Data.Common;
using System.Data.OleDb;
using System.Linq;

namespace Microsoft.Office.Interop.Access
{
    public class Application
    {
        public Dao.DBEngine DBEngine { get; } = new Dao.DBEngine();
    }
}

namespace Microsoft.Office.Interop.Access.Dao
{
    public enum DatabaseTypeEnum { dbVersion40 = 64 }

    public enum DataTypeEnum { dbBoolean = 1, dbInteger = 3, dbLong = 4, dbCurrency = 5, dbSingle = 6, dbDouble = 7, dbDate = 8, dbText = 10, dbMemo = 12 }

    public enum FieldAttributeEnum { dbAutoIncrField = 16 }

    /// <summary>Append adds an item; on a table already in the database the table is written again.</summary>
    public class DaoCollection<T>
    {
        internal readonly List<T> Items = new List<T>();
        internal System.Action<T> Changed;

        public void Append(object Object)
        {
            Items.Add((T)Object);
            if (Changed != null) Changed((T)Object);
        }
    }

    public class DBEngine
    {
        public Database CreateDatabase(string Name, string Locale, object Option)
        {
            // Locale and Option are not read; in DAO they set the collating order and the file
            // version or encryption.
            OleDbConnection.CreateAccessFile(Name);
            return new Database(new DbConnectionStringBuilder { { "Provider", "Microsoft.ACE.OLEDB.12.0" }, { "Data Source", Name } }.ConnectionString);
        }
    }

    public class Database
    {
        internal readonly string strConnection;

        internal Database(string strConn)
        {
            strConnection = strConn;
            TableDefs.Changed = t => { t.Database = this; t.Save(); };
            Relations.Changed = r => TableDefs.Items.First(t => string.Equals(t.Name, r.ForeignTable, System.StringComparison.OrdinalIgnoreCase)).Save();
        }

        public DaoCollection<TableDef> TableDefs { get; } = new DaoCollection<TableDef>();
        public DaoCollection<Relation> Relations { get; } = new DaoCollection<Relation>();

        /// <summary>
        /// Does nothing, since each Save opens and disposes its own connection; in DAO it closes
        /// the database.
        /// </summary>
        public void Close() { }

        public TableDef CreateTableDef(object Name, object Attributes, object SourceTableName, object Connect) { return new TableDef { Name = (string)Name }; }

        /// <summary>
        /// Name, Table, ForeignTable and Attributes are ignored, so the caller must set Name, Table
        /// and ForeignTable on the result before appending it; DAO sets them from these arguments.
        /// </summary>
        public Relation CreateRelation(object Name, object Table, object ForeignTable, object Attributes) { return new Relation(); }
    }

    public class TableDef
    {
        private bool blnCreated;
        internal Database Database;
        internal string Name;

        internal TableDef() { Fields.Changed = f => Save(); Indexes.Changed = i => Save(); }

        public DaoCollection<Field> Fields { get; } = new DaoCollection<Field>();
        public DaoCollection<Index> Indexes { get; } = new DaoCollection<Index>();

        public Field CreateField(object Name, object Type, object Size) { return new Field { Name = (string)Name, Type = (DataTypeEnum)Type, Size = Size is int ? (int)Size : 0 }; }

        public Index CreateIndex(object Name) { return new Index { Name = (string)Name }; }

        /// <summary>Writes the table as defined so far; it is empty while the code builds it, so it is dropped and made anew.</summary>
        internal void Save()
        {
            if (Database == null) return;
            // Only primary indexes become SQL; other indexes, AllowZeroLength and appended field
            // properties are kept but never written, whereas DAO applies them.
            IEnumerable<string> defs = Fields.Items.Select(f => "[" + f.Name + "] " + f.SqlType())
                .Concat(Indexes.Items.Where(i => i.Primary).Select(i => "CONSTRAINT [" + i.Name + "] PRIMARY KEY (" + List(i.Fields.Items.Select(f => f.Name)) + ")"))
                .Concat(Database.Relations.Items.Where(r => string.Equals(r.ForeignTable, Name, System.StringComparison.OrdinalIgnoreCase))
                    .Select(r => "CONSTRAINT [" + r.Name + "] FOREIGN KEY (" + List(r.Fields.Items.Select(f => f.ForeignName)) + ") REFERENCES [" + r.Table + "] (" + List(r.Fields.Items.Select(f => f.Name)) + ")"));
            // An existing table is dropped and rebuilt, so its rows are lost; DAO adds the field,
            // index or relation to it instead.
            string strSql = (blnCreated ? "DROP TABLE [" + Name + "]; " : "") + "CREATE TABLE [" + Name + "] (" + string.Join(", ", defs) + ")";
            using (OleDbConnection c = new OleDbConnection(Database.strConnection))
            {
                c.Open();
                new OleDbCommand(strSql, c).ExecuteNonQuery();
            }
            blnCreated = true;
        }

        private static string List(IEnumerable<string> names) { return string.Join(", ", names.Select(n => "[" + n + "]")); }
    }

    public class Field
    {
        internal string Name;
        internal DataTypeEnum Type;
        internal int Size;

        public int Attributes { get; set; }
        public bool AllowZeroLength { get; set; }
        public string ForeignName { get; set; }
        public DaoCollection<Property> Properties { get; } = new DaoCollection<Property>();

        public Property CreateProperty(object Name, object Type, object Value, object DDL) { return new Property { Name = (string)Name, Value = Value }; }

        internal string SqlType()
        {
            if ((Attributes & (int)FieldAttributeEnum.dbAutoIncrField) != 0) return "COUNTER";
            switch (Type)
            {
                case DataTypeEnum.dbText: return "TEXT(" + (Size > 0 ? Size : 255) + ")";
                case DataTypeEnum.dbMemo: return "MEMO";
                case DataTypeEnum.dbLong: return "LONG";
                case DataTypeEnum.dbInteger: return "SHORT";
                case DataTypeEnum.dbBoolean: return "YESNO";
                case DataTypeEnum.dbDate: return "DATETIME";
                case DataTypeEnum.dbDouble: return "DOUBLE";
                case DataTypeEnum.dbSingle: return "SINGLE";
                default: return "CURRENCY";
            }
        }
    }

    public class Property
    {
        internal string Name;
        internal object Value;
    }

    public class Index
    {
        internal string Name;

        public bool Primary { get; set; }
        public DaoCollection<Field> Fields { get; } = new DaoCollection<Field>();

        public Field CreateField(object Name) { return new Field { Name = (string)Name }; }
    }

    public class Relation
    {
        public string Name { get; set; }
        public string Table { get; set; }
        public string ForeignTable { get; set; }
        public DaoCollection<Field> Fields { get; } = new DaoCollection<Field>();

        public Field CreateField(object Name) { return new Field { Name = (string)Name }; }
    }
}
