// Stand-in for System.Data.OleDb (the Access database engine and SQL Server behind OLE DB): command, parameters, reader,
// data adapter and command builder, over SQLite. The command hands its text to SqlDialect, which runs it in SQLite.
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public sealed class OleDbCommand : DbCommand
    {
        private readonly OleDbParameterCollection objParameters = new OleDbParameterCollection();

        public OleDbCommand() { }
        public OleDbCommand(string cmdText) { CommandText = cmdText; }
        public OleDbCommand(string cmdText, OleDbConnection connection) { CommandText = cmdText; Connection = connection; }

        public override string CommandText { get; set; }
        public override int CommandTimeout { get; set; } = 30;
        /// <summary>
        /// CommandType is stored but never read, so the text always runs as SQL statements;
        /// System.Data.OleDb instead calls a procedure for StoredProcedure and reads a whole table
        /// for TableDirect.
        /// </summary>
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new OleDbConnection Connection { get; set; }
        public new OleDbParameterCollection Parameters { get { return objParameters; } }
        protected override DbConnection DbConnection { get { return Connection; } set { Connection = (OleDbConnection)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return objParameters; } }
        /// <summary>
        /// The transaction is stored but never used or checked; the real OleDbCommand throws when
        /// its connection has a pending transaction that the command was not given.
        /// </summary>
        protected override DbTransaction DbTransaction { get; set; }

        public override void Cancel() { }
        /// <summary>
        /// Prepare does nothing here, unlike System.Data.OleDb, which prepares the command on the
        /// provider.
        /// </summary>
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new OleDbParameter(); }

        public override int ExecuteNonQuery() { return (int)Run(CommandBehavior.Default, false); }
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) { return (DbDataReader)Run(behavior, true); }
        public override object ExecuteScalar()
        {
            using (DbDataReader r = ExecuteReader()) return r.Read() ? r.GetValue(0) : null;
        }

        private object Run(CommandBehavior behavior, bool blnReader)
        {
            if (string.IsNullOrEmpty(CommandText)) throw new InvalidOperationException("Command text was not set for the command object.");
            // The message names ExecuteReader whichever execute method was called; the real
            // provider names the method in its message.
            if (Connection == null || Connection.State != ConnectionState.Open)
                throw new InvalidOperationException("ExecuteReader requires an open and available Connection. The connection's current state is Closed.");
            try
            {
                return SqlDialect.Run(Connection, CommandText, objParameters, behavior, blnReader);
            }
            catch (SqliteException ex)
            {
                // Jet/SQL Server codes: integrity violation (the code treats it as "refused"), errors in command, unspecified error.
                int intCode = ex.ErrorCode == SQLiteErrorCode.Constraint ? -2147217873 : ex.ErrorCode == SQLiteErrorCode.Error ? -2147217900 : -2147467259;
                throw new OleDbException(ex.Message, intCode, ex);
            }
            catch (Exception ex) when (!(ex is OleDbException))
            {
                throw new OleDbException(ex.Message, -2147217900, ex);
            }
        }
    }

    public sealed class OleDbParameter : DbParameter
    {
        public OleDbParameter() { }
        public OleDbParameter(string name, object value) { ParameterName = name; Value = value; }
        /// <summary>
        /// DbType, Size and Direction are kept but never read, since only Value reaches SQLite; the
        /// real provider sends the types and fills output parameters, which stay unchanged here.
        /// </summary>
        public override DbType DbType { get; set; } = DbType.Object;
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; }
        public override string ParameterName { get; set; }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; }
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }
        public override void ResetDbType() { DbType = DbType.Object; }
    }

    public sealed class OleDbParameterCollection : DbParameterCollection
    {
        private readonly List<OleDbParameter> lst = new List<OleDbParameter>();

        public OleDbParameter AddWithValue(string parameterName, object value)
        {
            OleDbParameter p = new OleDbParameter(parameterName, value);
            lst.Add(p);
            return p;
        }

        public override int Add(object value) { lst.Add((OleDbParameter)value); return lst.Count - 1; }
        public override void AddRange(Array values) { foreach (object o in values) Add(o); }
        public override void Clear() { lst.Clear(); }
        public override bool Contains(object value) { return IndexOf(value) >= 0; }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)lst).CopyTo(array, index); }
        public override int Count { get { return lst.Count; } }
        public override IEnumerator GetEnumerator() { return lst.GetEnumerator(); }
        protected override DbParameter GetParameter(int index) { return lst[index]; }
        /// <summary>
        /// A name that is not in the list makes the list throw ArgumentOutOfRangeException, where
        /// System.Data.OleDb throws IndexOutOfRangeException.
        /// </summary>
        protected override DbParameter GetParameter(string parameterName) { return lst[IndexOf(parameterName)]; }
        public override int IndexOf(object value) { return lst.IndexOf(value as OleDbParameter); }
        public override int IndexOf(string parameterName) { return lst.FindIndex(p => p.ParameterName == parameterName); }
        public override void Insert(int index, object value) { lst.Insert(index, (OleDbParameter)value); }
        public override bool IsFixedSize { get { return false; } }
        public override bool IsReadOnly { get { return false; } }
        public override bool IsSynchronized { get { return false; } }
        /// <summary>
        /// Removing a parameter that is not in the list does nothing here; System.Data.OleDb throws
        /// ArgumentException.
        /// </summary>
        public override void Remove(object value) { lst.Remove((OleDbParameter)value); }
        public override void RemoveAt(int index) { lst.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { RemoveAt(IndexOf(parameterName)); }
        protected override void SetParameter(int index, DbParameter value) { lst[index] = (OleDbParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { SetParameter(IndexOf(parameterName), value); }
        public override object SyncRoot { get { return lst; } }
    }

    /// <summary>Reader over SQLite's. Columns declared INTEGER (the auto-number keys: Access Long / SQL Server int IDENTITY)
    /// come back as Int32, as the Access and SQL Server providers return them.</summary>
    public sealed class OleDbDataReader : DbDataReader
    {
        private readonly DbDataReader r;
        internal OleDbDataReader(DbDataReader inner) { r = inner; }

        private bool IsLong(int i) { return string.Equals(r.GetDataTypeName(i), "INTEGER", StringComparison.OrdinalIgnoreCase); }
        public override Type GetFieldType(int ordinal) { return IsLong(ordinal) ? typeof(int) : r.GetFieldType(ordinal); }
        public override object GetValue(int ordinal) { object v = r.GetValue(ordinal); return v is long && IsLong(ordinal) ? Convert.ToInt32(v) : v; }
        public override int GetValues(object[] values)
        {
            int n = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < n; i++) values[i] = GetValue(i);
            return n;
        }
        /// <summary>
        /// Any value convertible to Int32 is converted here, a long or numeric text included; the
        /// real OleDbDataReader.GetInt32 throws InvalidCastException unless the value already is an
        /// Int32.
        /// </summary>
        public override int GetInt32(int ordinal) { return Convert.ToInt32(r.GetValue(ordinal)); }
        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }

        public override int Depth { get { return r.Depth; } }
        public override int FieldCount { get { return r.FieldCount; } }
        public override bool HasRows { get { return r.HasRows; } }
        public override bool IsClosed { get { return r.IsClosed; } }
        public override int RecordsAffected { get { return r.RecordsAffected; } }
        public override bool GetBoolean(int ordinal) { return r.GetBoolean(ordinal); }
        public override byte GetByte(int ordinal) { return r.GetByte(ordinal); }
        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length) { return r.GetBytes(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override char GetChar(int ordinal) { return r.GetChar(ordinal); }
        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length) { return r.GetChars(ordinal, dataOffset, buffer, bufferOffset, length); }
        public override string GetDataTypeName(int ordinal) { return r.GetDataTypeName(ordinal); }
        public override DateTime GetDateTime(int ordinal) { return r.GetDateTime(ordinal); }
        public override decimal GetDecimal(int ordinal) { return r.GetDecimal(ordinal); }
        public override double GetDouble(int ordinal) { return r.GetDouble(ordinal); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }
        public override float GetFloat(int ordinal) { return r.GetFloat(ordinal); }
        public override Guid GetGuid(int ordinal) { return r.GetGuid(ordinal); }
        public override short GetInt16(int ordinal) { return r.GetInt16(ordinal); }
        public override long GetInt64(int ordinal) { return r.GetInt64(ordinal); }
        public override string GetName(int ordinal) { return r.GetName(ordinal); }
        public override int GetOrdinal(string name) { return r.GetOrdinal(name); }
        public override string GetString(int ordinal) { return r.GetString(ordinal); }
        public override bool IsDBNull(int ordinal) { return r.IsDBNull(ordinal); }
        public override bool NextResult() { return r.NextResult(); }
        public override bool Read() { return r.Read(); }
        public override void Close() { r.Close(); }
        public override DataTable GetSchemaTable() { return r.GetSchemaTable(); }
    }

    public delegate void OleDbRowUpdatingEventHandler(object sender, OleDbRowUpdatingEventArgs e);

    public sealed class OleDbRowUpdatingEventArgs : RowUpdatingEventArgs
    {
        public OleDbRowUpdatingEventArgs(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
            : base(dataRow, command, statementType, tableMapping) { }
    }

    public sealed class OleDbDataAdapter : DbDataAdapter
    {
        public OleDbDataAdapter() { }
        public OleDbDataAdapter(OleDbCommand selectCommand) { SelectCommand = selectCommand; }
        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection) { SelectCommand = new OleDbCommand(selectCommandText, selectConnection); }

        public new OleDbCommand SelectCommand { get { return (OleDbCommand)base.SelectCommand; } set { base.SelectCommand = value; } }
        public new OleDbCommand InsertCommand { get { return (OleDbCommand)base.InsertCommand; } set { base.InsertCommand = value; } }
        public new OleDbCommand UpdateCommand { get { return (OleDbCommand)base.UpdateCommand; } set { base.UpdateCommand = value; } }
        public new OleDbCommand DeleteCommand { get { return (OleDbCommand)base.DeleteCommand; } set { base.DeleteCommand = value; } }

        public event OleDbRowUpdatingEventHandler RowUpdating;

        protected override RowUpdatingEventArgs CreateRowUpdatingEvent(DataRow dataRow, IDbCommand command, StatementType statementType, DataTableMapping tableMapping)
        {
            return new OleDbRowUpdatingEventArgs(dataRow, command, statementType, tableMapping);
        }

        protected override void OnRowUpdating(RowUpdatingEventArgs value)
        {
            OleDbRowUpdatingEventHandler h = RowUpdating;
            if (h != null) h(this, (OleDbRowUpdatingEventArgs)value);
        }
    }

    public sealed class OleDbCommandBuilder : DbCommandBuilder
    {
        public OleDbCommandBuilder() { QuotePrefix = "["; QuoteSuffix = "]"; }
        public OleDbCommandBuilder(OleDbDataAdapter adapter) : this() { DataAdapter = adapter; }

        public new OleDbDataAdapter DataAdapter { get { return (OleDbDataAdapter)base.DataAdapter; } set { base.DataAdapter = value; } }

        /// <summary>
        /// Parameters keep their defaults here; the real OleDbCommandBuilder sets each parameter's
        /// type, precision and scale from the schema row.
        /// </summary>
        protected override void ApplyParameterInfo(DbParameter parameter, DataRow row, StatementType statementType, bool whereClause) { }
        protected override string GetParameterName(int parameterOrdinal) { return "p" + parameterOrdinal; }
        protected override string GetParameterName(string parameterName) { return parameterName; }
        protected override string GetParameterPlaceholder(int parameterOrdinal) { return "?"; }

        protected override void SetRowUpdatingHandler(DbDataAdapter adapter)
        {
            OleDbDataAdapter a = (OleDbDataAdapter)adapter;
            if (adapter == base.DataAdapter) a.RowUpdating -= Handler;
            else a.RowUpdating += Handler;
        }

        private void Handler(object sender, OleDbRowUpdatingEventArgs e) { RowUpdatingHandler(e); }
    }
}
