// Stand-in for System.Data.OleDb (the Access database engine and SQL Server behind OLE DB), over SQLite (Mono.Data.Sqlite).
// A Jet/ACE connection string opens the file named by "Data Source=" (an Access .mdb/.accdb path, backslashes allowed) as a
// SQLite database. A SQLOLEDB/SQLNCLI/MSOLEDBSQL connection string opens <SQLSERVER_STANDIN_DIR>/<server>/<catalog>.sqlite
// (default folder $HOME/.sqlserver-standin; no catalog means master); "USE [x]" and "CREATE DATABASE [x]" switch and add files.
using System.Data.Common;
using System.IO;
using Mono.Data.Sqlite;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Interop.ADOX")]
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Microsoft.Office.Interop.Access")]

namespace System.Data.OleDb
{
    public sealed class OleDbConnection : DbConnection
    {
        private string strConnection = "";
        private string strServerDir;
        private string strDatabase = "";
        internal SqliteConnection Inner;
        internal bool IsSqlServer;

        public OleDbConnection() { }
        public OleDbConnection(string connectionString) { ConnectionString = connectionString; }

        /// <summary>
        /// Any string is accepted here, and a malformed one shows up only at Open, as a missing
        /// provider; System.Data.OleDb checks the format when the string is set and throws
        /// ArgumentException.
        /// </summary>
        public override string ConnectionString { get { return strConnection; } set { strConnection = value ?? ""; } }
        public override string Database { get { return strDatabase; } }
        public override string DataSource { get { return Setting(strConnection, "Data Source"); } }
        /// <summary>
        /// A closed connection gives an empty string here; the real OleDbConnection throws
        /// InvalidOperationException.
        /// </summary>
        public override string ServerVersion { get { return Inner == null ? "" : Inner.ServerVersion; } }
        public override ConnectionState State { get { return Inner != null && Inner.State == ConnectionState.Open ? ConnectionState.Open : ConnectionState.Closed; } }

        public override void Open()
        {
            if (State == ConnectionState.Open) throw new InvalidOperationException("The connection is already open.");
            string strProvider = Setting(strConnection, "Provider").ToUpperInvariant();
            if (strProvider == "") throw new ArgumentException("An OLE DB Provider was not specified in the ConnectionString.");
            IsSqlServer = strProvider.StartsWith("SQLOLEDB") || strProvider.StartsWith("SQLNCLI") || strProvider.StartsWith("MSOLEDBSQL");
            if (!IsSqlServer)
            {
                string strPath = AccessPath(strConnection);
                if (!File.Exists(strPath)) throw new OleDbException("Could not find file '" + strPath + "'.", -2147467259, null);
                OpenFile(strPath);
                return;
            }
            string strServer = Setting(strConnection, "Data Source");
            if (strServer == "") strServer = Setting(strConnection, "Server");
            string strRoot = Environment.GetEnvironmentVariable("SQLSERVER_STANDIN_DIR");
            if (string.IsNullOrEmpty(strRoot)) strRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".sqlserver-standin");
            foreach (char c in "\\/:*?\"<>|") strServer = strServer.Replace(c, '_');
            strServerDir = Path.Combine(strRoot, strServer.Trim('.', ' ').ToLowerInvariant() == "" ? "_" : strServer.ToLowerInvariant());
            string strCatalog = Setting(strConnection, "Initial Catalog");
            if (strCatalog == "") strCatalog = Setting(strConnection, "Database");
            ChangeDatabase(strCatalog == "" ? "master" : strCatalog);
        }

        /// <summary>SQL Server: switches to the catalog's file ("USE [x]"); master always exists.</summary>
        public override void ChangeDatabase(string databaseName)
        {
            string strPath = CatalogPath(databaseName);
            if (databaseName.ToLowerInvariant() == "master") Directory.CreateDirectory(strServerDir);
            else if (!File.Exists(strPath))
                throw new OleDbException("Cannot open database \"" + databaseName + "\" requested by the login. The login failed.", -2147467259, null);
            Close();
            OpenFile(strPath);
            strDatabase = databaseName;
        }

        internal string CatalogPath(string strName) { return Path.Combine(strServerDir, strName.ToLowerInvariant() + ".sqlite"); }

        /// <summary>SQL Server: "CREATE DATABASE [x]" adds an empty catalog file beside master.</summary>
        internal void CreateDatabase(string strName)
        {
            if (File.Exists(CatalogPath(strName)) || strName.ToLowerInvariant() == "master")
                throw new OleDbException("Database '" + strName + "' already exists. Choose a different database name.", -2147217900, null);
            File.Create(CatalogPath(strName)).Dispose();
        }

        /// <summary>SQL Server: names of the catalogs of this server, for sys.databases.</summary>
        internal string[] CatalogNames()
        {
            string[] files = Directory.GetFiles(strServerDir, "*.sqlite");
            for (int i = 0; i < files.Length; i++) files[i] = Path.GetFileNameWithoutExtension(files[i]);
            return files;
        }

        private void OpenFile(string strPath)
        {
            Inner = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = strPath, DefaultTimeout = 30 }.ConnectionString);
            Inner.Open();
        }

        public override void Close()
        {
            if (Inner != null) Inner.Dispose();
            Inner = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) Close();
            base.Dispose(disposing);
        }

        public new OleDbCommand CreateCommand() { return new OleDbCommand("", this); }
        protected override DbCommand CreateDbCommand() { return CreateCommand(); }
        /// <summary>
        /// The isolation level is ignored and a SqliteTransaction comes back; System.Data.OleDb
        /// asks the provider for the given level and returns an OleDbTransaction.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) { return Inner.BeginTransaction(); }

        internal static string Setting(string strConn, string strKey)
        {
            DbConnectionStringBuilder b = new DbConnectionStringBuilder();
            object v;
            try { b.ConnectionString = strConn; } catch (ArgumentException) { return ""; }
            return b.TryGetValue(strKey, out v) ? Convert.ToString(v).Trim() : "";
        }

        /// <summary>The database file of a Jet/ACE connection string, with backslashes turned into slashes.</summary>
        internal static string AccessPath(string strConn)
        {
            string strPath = Setting(strConn, "Data Source");
            if (strPath == "") throw new OleDbException("No data source was given.", -2147467259, null);
            return strPath.Replace('\\', '/');
        }

        /// <summary>Creates an empty Access database file (an empty SQLite file), as ADOX Catalog.Create and DAO CreateDatabase do.</summary>
        internal static void CreateAccessFile(string strPath)
        {
            strPath = strPath.Replace('\\', '/');
            if (File.Exists(strPath)) throw new OleDbException("Database already exists.", -2147217897, null);
            File.Create(strPath).Dispose();
        }
    }

    public sealed class OleDbException : DbException
    {
        internal OleDbException(string message, int errorCode, Exception inner) : base(message, inner) { HResult = errorCode; }
    }
}
