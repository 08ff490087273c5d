// Stand-in for ADOX (ADO Extensions for DDL) over the OleDb stand-in: a catalog keeps the tables, columns and keys the code
// appends and (re)creates each appended table in the Access database file through Access SQL (CREATE TABLE).
using System.Collections.Generic;
using System.Data.OleDb;
using System.Linq;

namespace ADOX
{
    public enum DataTypeEnum { adInteger = 3, adSingle = 4, adDouble = 5, adCurrency = 6, adDate = 7, adBoolean = 11, adVarWChar = 202, adLongVarWChar = 203 }

    public enum KeyTypeEnum { adKeyPrimary = 1, adKeyForeign = 2 }

    public class Catalog
    {
        internal string strConnection;

        public Catalog() { Tables = new Tables(this); }

        public Tables Tables { get; private set; }

        /// <summary>Creates the database file named by the connection string; returns the connection.</summary>
        public object Create(string ConnectString)
        {
            OleDbConnection.CreateAccessFile(OleDbConnection.AccessPath(ConnectString));
            strConnection = ConnectString;
            return new OleDbConnection(ConnectString);
        }
    }

    public class Tables
    {
        private readonly Catalog objCatalog;
        internal Tables(Catalog catalog) { objCatalog = catalog; }

        public void Append(object Item)
        {
            Table t = (Table)Item;
            t.Catalog = objCatalog;
            t.Save();
        }
    }

    public class Table
    {
        private bool blnCreated;
        internal Catalog Catalog;

        public Table() { Columns = new Columns(this); Keys = new Keys(this); }

        public string Name { get; set; }
        public Columns Columns { get; private set; }
        public Keys Keys { get; private set; }

        /// <summary>Writes the table as defined so far; it is empty while the code builds it, so it is dropped and made anew.</summary>
        internal void Save()
        {
            if (Catalog == null || Columns.Items.Count == 0) return;
            IEnumerable<string> defs = Columns.Items.Select(c => "[" + c.Name + "] " + c.SqlType()).Concat(Keys.Items);
            // When the table already exists, it is dropped and created again with every column and
            // key so far. Rows written before a later column or key is appended are therefore
            // lost; ADOX instead adds the new column or key to the existing table.
            string strSql = (blnCreated ? "DROP TABLE [" + Name + "]; " : "") + "CREATE TABLE [" + Name + "] (" + string.Join(", ", defs) + ")";
            using (OleDbConnection c = new OleDbConnection(Catalog.strConnection))
            {
                c.Open();
                new OleDbCommand(strSql, c).ExecuteNonQuery();
            }
            blnCreated = true;
        }
    }

    public class Columns
    {
        private readonly Table objTable;
        internal readonly List<Column> Items = new List<Column>();
        internal Columns(Table table) { objTable = table; }

        /// <summary>Type and DefinedSize count only when Item is a name, as in ADOX.</summary>
        public void Append(object Item, DataTypeEnum Type, int DefinedSize)
        {
            Items.Add(Item as Column ?? new Column { Name = (string)Item, Type = Type, DefinedSize = DefinedSize });
            objTable.Save();
        }
    }

    public class Column
    {
        public Column() { Properties = new Properties(); }

        public string Name { get; set; }
        public DataTypeEnum Type { get; set; } = DataTypeEnum.adVarWChar;
        public int DefinedSize { get; set; }
        public Catalog ParentCatalog { get; set; }
        public Properties Properties { get; private set; }

        internal string SqlType()
        {
            object auto = Properties["Autoincrement"].Value;
            if (auto != null && System.Convert.ToBoolean(auto)) return "COUNTER";
            switch (Type)
            {
                case DataTypeEnum.adVarWChar: return "TEXT(" + (DefinedSize > 0 ? DefinedSize : 255) + ")";
                case DataTypeEnum.adLongVarWChar: return "MEMO";
                case DataTypeEnum.adInteger: return "LONG";
                case DataTypeEnum.adSingle: return "SINGLE";
                case DataTypeEnum.adDouble: return "DOUBLE";
                case DataTypeEnum.adCurrency: return "CURRENCY";
                case DataTypeEnum.adDate: return "DATETIME";
                default: return "YESNO";
            }
        }
    }

    /// <summary>Provider properties of a column by name ("Autoincrement", "Nullable"); columns are created nullable.</summary>
    public class Properties
    {
        private readonly Dictionary<string, Property> dic = new Dictionary<string, Property>(System.StringComparer.OrdinalIgnoreCase);

        public Property this[object Item]
        {
            get
            {
                Property p;
                // Any name gives a property, made empty on first read, and ParentCatalog need not
                // be set. In ADOX, reading a provider property such as Autoincrement before
                // ParentCatalog is set raises an error.
                if (!dic.TryGetValue((string)Item, out p)) dic[(string)Item] = p = new Property();
                return p;
            }
        }
    }

    public class Property
    {
        public object Value { get; set; }
    }

    public class Keys
    {
        private readonly Table objTable;
        internal readonly List<string> Items = new List<string>();
        internal Keys(Table table) { objTable = table; }

        public void Append(object Item, KeyTypeEnum Type, object Column, string RelatedTable, string RelatedColumn)
        {
            string strColumn = Column is Column ? ((Column)Column).Name : (string)Column;
            Items.Add("CONSTRAINT [" + Item + "] " + (Type == KeyTypeEnum.adKeyPrimary ? "PRIMARY KEY ([" + strColumn + "])"
                : "FOREIGN KEY ([" + strColumn + "]) REFERENCES [" + RelatedTable + "] ([" + RelatedColumn + "])"));
            objTable.Save();
        }
    }
}
