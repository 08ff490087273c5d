/*
 * Runs queries, statements and schema changes against the database named by one connection string,
 * and returns results as DataTables, status codes or booleans. Most public methods first call
 * cCommonFunctions.LogAndCheck and return a default (null, 0 or false) when it refuses. Most
 * methods open a new OleDbConnection and close it before returning. The "WithoutConClose" methods
 * instead share the lazily opened ObjCon field, which stays open until CloseConnection is called.
 * SetupSQLConnection and CloseSqlConnection manage a separate SqlConnection field in the same way.
 * Database errors are usually passed to cErrorHandling and turned into a null, false or nonzero
 * return instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace taltadex
{
    public class cDataBaseCommands
    {
        /// <summary>
        /// Within this class only ExecuteCommandWithoutConClose reads this flag; when it is true,
        /// OleDb errors there are not passed to cErrorHandling, but the error code is still
        /// returned.
        /// </summary>
        public bool SkipError = false;

        /// <summary>
        /// The stored string is used as-is for every OleDb connection; the SqlClient paths strip
        /// its SQLOLEDB provider clause first.
        /// </summary>
        public cDataBaseCommands(string connectionString)
        {
            this._connectionString = connectionString; 

        }

       /// <summary>
       /// Each call opens its own connection, fills a new table and closes the connection. An
       /// OleDbException from Open or Fill is reported with the query text and gives null, and a
       /// LogAndCheck refusal also gives null, so callers must test for null. Other exception types
       /// propagate.
       /// </summary>
       public DataTable GetDataTable(string Query)
        {
            if (!cCommonFunctions.LogAndCheck("GetDataTable", "taltadex.cDataBaseCommands", "", ""))
                return null;

            try
            {
               
                System.Data.OleDb.OleDbConnection Conn = new System.Data.OleDb.OleDbConnection();
                Conn.ConnectionString = _connectionString;
                Conn.Open();
                System.Data.OleDb.OleDbDataAdapter da1 = new System.Data.OleDb.OleDbDataAdapter(Query, Conn);
                DataTable DT = new DataTable();
                try
                {
                    da1.Fill(DT);
                }
                finally
                {
                    // Closing in finally releases the connection even when Fill throws; the
                    // exception then reaches the outer catch.
                    Conn.Close();
                }
                Conn = null;
                return DT;
            }
            catch (System.Data.OleDb.OleDbException ex)
            {
                cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false, Query);
                return null;
            }
       }

       /// <summary>
       /// Fills through the shared ObjCon and leaves it open so later calls can reuse it; the
       /// caller must call CloseConnection when done. Any exception, including an Open failure
       /// rethrown by SetupConnection, gives null and is not reported.
       /// </summary>
       public DataTable GetDataTableWithoutConClose(string query)
       {
           if (!cCommonFunctions.LogAndCheck("GetAccessSchema", "taltadex.cDataBaseCommands", "", ""))
               return null;

           try
           {
               SetupConnection();
               System.Data.OleDb.OleDbDataAdapter da = new System.Data.OleDb.OleDbDataAdapter(query, ObjCon);
               DataTable DT = new DataTable();
               da.Fill(DT);
               return DT;
           }
           catch (Exception)
           {
               return null;
           }
       }

       /// <summary>
       /// The caller supplies the connection, and it must be closed on entry, because opening an
       /// open connection throws InvalidOperationException, which the OleDbException catch does not
       /// handle. The connection is left open. The adapter is returned through da so that the
       /// caller can later push edits to the table with da.Update.
       /// </summary>
       public DataTable GetAddUpdateDataTable(string Query,out  System.Data.OleDb.OleDbDataAdapter da, System.Data.OleDb.OleDbConnection con)
       {
           // Assigning da first gives the out parameter a value on the early-return and error
           // paths.
           da = null;
           if (!cCommonFunctions.LogAndCheck("GetDataTable", "taltadex.cDataBaseCommands", "", ""))
               return null;
           try
           {
               con.Open();
                
               da = new System.Data.OleDb.OleDbDataAdapter(Query, con);
               // The command builder attaches to the adapter and generates the insert, update and
               // delete commands from the select query when Update runs, so the query must select
               // from one table that has a key.
               System.Data.OleDb.OleDbCommandBuilder cb = new System.Data.OleDb.OleDbCommandBuilder(da);
               
               
               DataTable DT = new DataTable();
               da.Fill(DT);

               return DT;
           }
           catch (System.Data.OleDb.OleDbException ex)
           {
               cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false);
               return null;
           }

       }
       
       public int GetNewAutoId(System.Data.OleDb.OleDbConnection con)
       {
           try
           {
               string sql = "SELECT @@IDENTITY";

               System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand(sql, con);
               // A DBNull result (no identity generated yet) makes Convert.ToInt32 throw
               // InvalidCastException, which the catch turns into 0. Any other failure also gives
               // 0.
               int id = Convert.ToInt32(cmd.ExecuteScalar());
               return id;
           }
           catch
           {
               return 0;
           }
       }

       /// <summary>
       /// Creates objSQLCon on the first call and opens it only when it is not already open, so
       /// repeated calls reuse one connection. A SqlException is reported rather than thrown; other
       /// exceptions, such as one from a rejected connection-string keyword, propagate.
       /// </summary>
       public void SetupSQLConnection()
       {
           if (!cCommonFunctions.LogAndCheck("CloseSqlConnection", "taltadex.cDataBaseCommands", "", ""))
               return;
           try
           {
              
               if (objSQLCon == null)
               {
                    // SqlConnection does not accept the OLE DB Provider keyword, so it is removed.
                    // The ".1;" form is removed first so that the second Replace does not leave
                    // ".1;" behind. For example, "Provider=SQLOLEDB.1;Data Source=x" becomes "Data
                    // Source=x".
                    objSQLCon = new SqlConnection(_connectionString.Replace("Provider=SQLOLEDB.1;", "").Replace("Provider=SQLOLEDB", ""));
               }

               if (objSQLCon.State != ConnectionState.Open)
               {
                   objSQLCon.Open();
               }
           }
           catch (SqlException ex)
           {
               cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false);

           }
       }
       
       /// <summary>
       /// Closes the connection but keeps the object, so a later SetupSQLConnection reopens the
       /// same instance.
       /// </summary>
       public void CloseSqlConnection()
       {
           if (!cCommonFunctions.LogAndCheck("CloseSqlConnection", "taltadex.cDataBaseCommands", "", ""))
               return;
           try
           {
               if (objSQLCon != null)
               {
                   objSQLCon.Close();
               }

           }
           catch (System.Data.OleDb.OleDbException ex)
           {
               cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false);

           }
       
       }

       /// <summary>
       /// Uses its own SqlConnection for each call, not objSQLCon. The caller's parameter is added
       /// as-is, so InsertQuery must refer to that parameter's name. Returns 0 on success and the
       /// SqlException's ErrorCode on failure. A LogAndCheck refusal also returns 0, so 0 alone
       /// does not show that the row was written.
       /// </summary>
       public int InsertBinaryDatainSQLServer(string InsertQuery, SqlParameter objBinaryparameter)
       {

           if (!cCommonFunctions.LogAndCheck("InsertBinaryDatainSQLServer", "taltadex.cDataBaseCommands", "", ""))
               return 0;

           SqlConnection objConn = new SqlConnection(_connectionString.Replace("Provider=SQLOLEDB.1;", "").Replace("Provider=SQLOLEDB", ""));
           try
           {
             
               objConn.Open();

               SqlCommand objCom = objConn.CreateCommand();
               objCom.CommandType = CommandType.Text;
               objCom.CommandText = InsertQuery;              
               objCom.Parameters.Add(objBinaryparameter);
               // SqlClient requires a command on a connection with a pending transaction to carry
               // that transaction. When ExecuteNonQuery throws, Commit is skipped, and closing the
               // connection in the catch rolls the transaction back.
               objCom.Transaction = objConn.BeginTransaction();

               objCom.ExecuteNonQuery();
               objCom.Transaction.Commit();
               objConn.Close();
               return 0;
           }
           catch (SqlException ex)
           {
               objConn.Close();
               cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false);
               return ex.ErrorCode;
           }

       }

        /// <summary>
        /// Opens a fresh connection for the single statement and closes it in finally, whether or
        /// not the statement succeeds. Returns 0 on success or on a LogAndCheck refusal, and the
        /// OleDbException ErrorCode on failure. Other exception types propagate.
        /// </summary>
        public int ExecuteCommand(string Command)
        {
            if (!cCommonFunctions.LogAndCheck("ExecuteCommand", "taltadex.cDataBaseCommands", "", ""))
                return 0;
            
            try
            {
                System.Data.OleDb.OleDbCommand objCom = null;
                System.Data.OleDb.OleDbConnection Conn = new System.Data.OleDb.OleDbConnection();
                Conn.ConnectionString = _connectionString;
                
                Conn.Open();

                objCom = new System.Data.OleDb.OleDbCommand();

                objCom.CommandType = CommandType.Text;
                objCom.CommandText = Command;
                objCom.Connection = Conn;

                try
                {
                    objCom.ExecuteNonQuery();
                }
                finally
                {
                    Conn.Close();
                }

                return 0;

            }
            catch (System.Data.OleDb.OleDbException ex)
            {
                // These two codes are still returned to the caller but are not reported; any other
                // code is passed to cErrorHandling together with the command text.
                if ((ex.ErrorCode != -2147217873) && (ex.ErrorCode != -2147467259))
                {   //-2147217873 this indicates duplicated key some are not 
                    //required to show the user.
                    cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false, Command);
                }
                return ex.ErrorCode;
               
               
            }

        }

        /// <summary>
        /// Runs on the shared ObjCon so that a series of statements does not reopen the connection
        /// each time; the caller must call CloseConnection afterward. The affected-row count is
        /// discarded and success returns 0. Exceptions that are not OleDbException propagate.
        /// </summary>
        public int ExecuteCommandWithoutConClose(string Command)
        {
            if (!cCommonFunctions.LogAndCheck("ExecuteCommand", "taltadex.cDataBaseCommands", "", ""))
                return 0;

            try
            {
                System.Data.OleDb.OleDbCommand objCom = null;
                SetupConnection();

                objCom = new System.Data.OleDb.OleDbCommand();

                objCom.CommandType = CommandType.Text;
                objCom.CommandText = Command;
                objCom.Connection = ObjCon;

                int records = objCom.ExecuteNonQuery();
               
                return 0;

            }
            catch (System.Data.OleDb.OleDbException ex)
            {
                if (!SkipError)
                {
                    cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false, Command);
                }

              
                return ex.ErrorCode;
            }

        }


        /// <summary>
        /// Creates ObjCon on the first use and opens it only when it is not open. Exceptions are
        /// rethrown unchanged, so the calling method's catch decides whether null, 0 or an error
        /// code is returned.
        /// </summary>
        private void SetupConnection()
        {
            try
            {
                if (ObjCon == null)
                {
                    ObjCon = new System.Data.OleDb.OleDbConnection();
                    ObjCon.ConnectionString = _connectionString;
                }

                if (ObjCon.State != ConnectionState.Open)
                {
                    ObjCon.Open();
                }
            }
            catch
            {
                throw;

            }
        }

        /// <summary>
        /// Closes ObjCon and clears it only when it is open; a connection that exists but is closed
        /// stays in the field and is reopened by the next SetupConnection. Exceptions here are
        /// swallowed.
        /// </summary>
        public void CloseConnection()
        {
            try
            {

                if (ObjCon != null)
                {
                    if (ObjCon.State == ConnectionState.Open)
                    {
                        ObjCon.Close();
                        ObjCon = null;

                    }
                }
                GC.Collect();
            }
            catch
            { }
        
        }

        /// <summary>
        /// Same steps as the int overload, but returns true only when ExecuteNonQuery completes.
        /// When ignoreError is true, failures are not reported. Exceptions that are not
        /// OleDbException propagate.
        /// </summary>
        public bool ExecuteCommand(string Command, bool ignoreError)
        {
            bool sucessfull = false;
            if (!cCommonFunctions.LogAndCheck("ExecuteCommand", "taltadex.cDataBaseCommands", "", ""))
                return sucessfull;

            try
            {
                System.Data.OleDb.OleDbCommand objCom = null;
                System.Data.OleDb.OleDbConnection Conn = new System.Data.OleDb.OleDbConnection();
                Conn.ConnectionString = _connectionString;

                Conn.Open();

                objCom = new System.Data.OleDb.OleDbCommand();

                objCom.CommandType = CommandType.Text;
                objCom.CommandText = Command;
                objCom.Connection = Conn;

                try
                {
                    objCom.ExecuteNonQuery();
                }
                finally
                {
                    Conn.Close();
                }

                sucessfull = true;

            }
            catch (System.Data.OleDb.OleDbException ex)
            {
                if (!ignoreError)
                {
                    cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false, Command);
                }
            }
            return sucessfull;
        }

       
        


       /// <summary>
       /// Runs the statements in array order on one connection and one command, skipping null or
       /// empty entries. No transaction wraps the loop. If the third of five statements fails, the
       /// first two stay applied, the last two never run, and the method returns false. An empty
       /// array returns true once the connection opens. A null array throws inside the try, so it
       /// is reported and gives false.
       /// </summary>
       public bool excuteSQLCommands(string[]  SQLCommand)
       {
           if (!cCommonFunctions.LogAndCheck("excuteSQLCommands", "taltadex.cDataBaseCommands", "", ""))
               return false;

           bool Success = true;
           System.Data.OleDb.OleDbConnection objConn = new System.Data.OleDb.OleDbConnection();
           System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
           try
           {
               objConn.ConnectionString = _connectionString;
               objConn.Open();

               cmd.Connection = objConn;
               foreach (string sqlComm in SQLCommand)
               {
                   if (!string.IsNullOrEmpty(sqlComm))
                   {
                       cmd.CommandText = sqlComm;
                       cmd.ExecuteNonQuery();
                   }
               }
               cmd.Dispose();
               objConn.Close();
               return Success;
           }
           catch (Exception ex)
           {
               cmd.Dispose();
               objConn.Close();
               cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false);
               return false;
           }
       
       }


       /// <summary>
       /// Checks each name by filling "select * from" plus that name, which reads every row of the
       /// table. The first failing table closes the connection and returns false without a report.
       /// An empty list returns true once the connection opens. An Open failure is reported and
       /// gives false.
       /// </summary>
       public bool VerifyDataBase(List<string> ListOfTables )
       {
           if (!cCommonFunctions.LogAndCheck("VerifyDataBase", "taltadex.cDataBaseCommands", "", ""))
               return false;

           try
           {
               bool dbSucessFull = true;

               System.Data.OleDb.OleDbConnection Conn = new System.Data.OleDb.OleDbConnection();
               Conn.ConnectionString = _connectionString;
               Conn.Open();

               DataTable DT;
               string Query = "select * from ";

               foreach (string table in ListOfTables)
               {
                   try
                   {
                       
                       System.Data.OleDb.OleDbDataAdapter da1 = new System.Data.OleDb.OleDbDataAdapter(Query + table, Conn);
                       DT = new DataTable();
                       da1.Fill(DT);

                   }
                   catch
                   {
                       Conn.Close();
                       return false;
                   }
               }


               Conn.Close();
               Conn = null;
               return dbSucessFull;
           }
           catch (System.Data.OleDb.OleDbException ex)
           {
               cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false);
               return false;
           }

       
       }

       /// <summary>
       /// Returns true only when Open succeeds and the state reads Open. Any exception, or a
       /// LogAndCheck refusal, gives false.
       /// </summary>
       public bool CheckConnection()
       {
           if (!cCommonFunctions.LogAndCheck("CheckConnection", "taltadex.cDataBaseCommands", "", ""))
               return false;

            bool success = false;
            try
            {
                
                System.Data.OleDb.OleDbConnection Conn = new System.Data.OleDb.OleDbConnection(this._connectionString);
                Conn.Open();

                //Report our connection state.
                if (Conn.State == ConnectionState.Open)
                {
                    success = true;
                    Conn.Close();
                }
                
            }
            catch
            {
                return false;
            }
            return success;
       }


       /// <summary>
       /// Opens a connection, delegates to the overload that takes a connection, and then closes
       /// it. An Open failure is swallowed and gives false. LogAndCheck is called here and again in
       /// the overload.
       /// </summary>
       public bool AddNewFields(string TableName, string FieldName, cCommonFunctions.MSAccessDatabaseType MSAccessColumData, cConnectionInfo.DBConnectionType objConnType)
       {
           bool success = false;
           if (!cCommonFunctions.LogAndCheck("AddNewFields", "taltadex.cDataBaseCommands", "", ""))
               return success;

           try
           {
               
               System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(_connectionString);
               conn.Open();
               success= AddNewFields(TableName, FieldName, MSAccessColumData, conn, objConnType);
               conn.Close();
               conn=null;
           }
           catch
           {
           
           }
           return success;

       }

       /// <summary>
       /// Builds an ALTER TABLE statement from the column type. For example, table "Parts", field
       /// "Weight" and Double give "ALTER TABLE Parts ADD Weight Number" for Access and "ALTER
       /// TABLE Parts ADD [Weight] [float] NULL" for any other connection type. A type value not
       /// listed leaves the text empty, so ExecuteNonQuery throws and the method returns false.
       /// </summary>
       public bool AddNewFields(string TableName, string FieldName, cCommonFunctions.MSAccessDatabaseType MSAccessColumData, System.Data.OleDb.OleDbConnection objConn, cConnectionInfo.DBConnectionType objConnType)
       {
           if (!cCommonFunctions.LogAndCheck("AddNewFields", "taltadex.cDataBaseCommands", "", ""))
               return false;

           System.Data.OleDb.OleDbCommand objCom = objConn.CreateCommand();
           string commandText = "";
           try
           {
               if (objConnType == cConnectionInfo.DBConnectionType.AccessConnection)
               {
                   switch (MSAccessColumData)
                   {
                       case cCommonFunctions.MSAccessDatabaseType.Integer:
                           // The text passed to string.Format is already concatenated, so a brace
                           // in a table or field name raises FormatException, which the catch
                           // turns into false.
                           commandText = string.Format("ALTER TABLE " + TableName + " ADD " + FieldName + " Integer");
                           break;
                       case cCommonFunctions.MSAccessDatabaseType.Text:
                           commandText = string.Format("ALTER TABLE " + TableName + " ADD " + FieldName + " CHAR(255) WITH COMPRESSION");
                           break;
                       case cCommonFunctions.MSAccessDatabaseType.DateTime:
                           commandText = string.Format("ALTER TABLE " + TableName + " ADD " + FieldName + "  DATETIME");
                           break;
                       case cCommonFunctions.MSAccessDatabaseType.Boolean:
                           commandText = string.Format("ALTER TABLE " + TableName + " ADD " + FieldName + " YESNO");
                           break;
                       case cCommonFunctions.MSAccessDatabaseType.Double:
                           commandText = string.Format("ALTER TABLE " + TableName + " ADD " + FieldName + " Number");
                           break;
                   
                   }
               }
               else
               {
                   switch (MSAccessColumData)
                   {
                       case cCommonFunctions.MSAccessDatabaseType.Integer:
                           commandText = string.Format("ALTER TABLE " + TableName + " ADD [" + FieldName + "] [int] NULL");
                           break;
                       case cCommonFunctions.MSAccessDatabaseType.Text:
                           commandText = string.Format("ALTER TABLE " + TableName + " ADD [" + FieldName + "] [nvarchar](255) NULL");
                           break;
                       case cCommonFunctions.MSAccessDatabaseType.DateTime:
                           commandText = string.Format("ALTER TABLE " + TableName + " ADD [" + FieldName + "] [datetime]");
                           break;
                       case cCommonFunctions.MSAccessDatabaseType.Boolean:
                           // On SQL Server, WITH VALUES writes the default into existing rows
                           // instead of leaving them NULL, and 'False' converts to bit 0.
                           commandText = string.Format("ALTER TABLE " + TableName + " ADD [" + FieldName + "] [bit] DEFAULT 'False' WITH VALUES");
                           break;
                       case cCommonFunctions.MSAccessDatabaseType.Double:
                           commandText = string.Format("ALTER TABLE " + TableName + " ADD [" + FieldName + "] [float] NULL");
                           break;
                   }
               }

               objCom.CommandType = CommandType.Text;
               objCom.CommandText = commandText;


               objCom.ExecuteNonQuery();
                
               return true;

           }
           catch (Exception ex)
           {

               cErrorHandling EH = new cErrorHandling(new StackTrace(1, true), ex, false);
               return false;
           }

       }

       /// <summary>
       /// Opens a connection, delegates to the overload, and closes it; any exception from Open is
       /// swallowed and gives false.
       /// </summary>
       public bool DeleteColumn(string TableName, string ColumnName, cCommonFunctions.MSAccessDatabaseType MSAccessColumData, cConnectionInfo.DBConnectionType objConnType)
       {
           bool success = false;
           if (!cCommonFunctions.LogAndCheck("DeleteColumn", "taltadex.cDataBaseCommands", "", ""))
               return success;

           try
           {

               System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(_connectionString);
               conn.Open();
               success = DeleteColumn(TableName, ColumnName, MSAccessColumData, conn, objConnType);
               conn.Close();
               conn = null;
           }
           catch
           {

           }
           return success;
       }

       /// <summary>
       /// Access gets an unbracketed column name, and SQLConnection gets "ALTER TABLE Parts DROP
       /// COLUMN[Weight]". Any other connection type leaves the text empty, so execution throws.
       /// Every failure returns false without a report, unlike AddNewFields.
       /// </summary>
       public bool DeleteColumn(string TableName, string ColumnName, cCommonFunctions.MSAccessDatabaseType MSAccessColumData, System.Data.OleDb.OleDbConnection objConn,cConnectionInfo.DBConnectionType objConnType)
       {
           if (!cCommonFunctions.LogAndCheck("AddNewFields", "taltadex.cDataBaseCommands", "", ""))
               return false;

           System.Data.OleDb.OleDbCommand objCom = objConn.CreateCommand();
           string commandText = "";
           try
           {
               if (objConnType == cConnectionInfo.DBConnectionType.AccessConnection)
               {
                   commandText ="ALTER TABLE "+TableName+" DROP COLUMN " +ColumnName;
               }
               else if (objConnType == cConnectionInfo.DBConnectionType.SQLConnection)
               {
                 
                   commandText ="ALTER TABLE "+TableName+" DROP COLUMN[" +ColumnName+ "]";
               }

               objCom.CommandType = CommandType.Text;
               objCom.CommandText = commandText;


               objCom.ExecuteNonQuery();

               return true;

           }
           catch 
           {

               return false;
           }

       }


       /// <summary>
       /// Queries the INFORMATION_SCHEMA views through GetDataTable and returns true only when some
       /// row has a non-empty primary key column. A null table from GetDataTable makes the Rows
       /// access throw, which gives false.
       /// </summary>
       public bool HasPrimarykey(string strTableName)
       {
           if (!cCommonFunctions.LogAndCheck("HasPrimarykey", "taltadex.cDataBaseCommands", "", ""))
               return false;

           bool returnVal = false;
           try
           {
               string strSql = "SELECT t.TABLE_NAME As 'Table Name',Keys.COLUMN_NAME AS 'Primary Key' ";
               strSql += "FROM INFORMATION_SCHEMA.TABLES t left outer join INFORMATION_SCHEMA.TABLE_CONSTRAINTS Constraints ";
               strSql += "on t.TABLE_NAME = Constraints.Table_name  and t.Table_Schema = Constraints.Table_Schema ";
               strSql += "left outer join INFORMATION_SCHEMA.KEY_COLUMN_USAGE AS Keys ON  Constraints.TABLE_NAME = Keys.TABLE_NAME ";
               // The primary-key test sits in the join condition rather than in WHERE. A table
               // without a key, or a constraint of another type, therefore still produces a row,
               // with a null key column, instead of no row.
               strSql += "and Constraints.CONSTRAINT_NAME = Keys.CONSTRAINT_NAME and Constraints.CONSTRAINT_TYPE = 'PRIMARY KEY' ";
               // A null name is treated as empty, and single quotes are doubled, so O'Brien
               // becomes 'O''Brien'.
               strSql += "where t.TABLE_NAME = '" + (strTableName ?? "").Replace("'", "''") + "'";

               DataTable DT = GetDataTable(strSql);

               if (DT.Rows.Count > 0)
               {
                   string tmpPK = "";
                   foreach (DataRow row in DT.Rows)
                   {
                       // Rows from non-key constraints have empty key names, so the loop keeps any
                       // non-empty value found.
                       if (!string.IsNullOrEmpty(row["Primary Key"].ToString()))
                           tmpPK = row["Primary Key"].ToString();
                   }
                   if (!string.IsNullOrEmpty(tmpPK))
                   {
                       returnVal = true;
                   }
                   else
                   {
                       returnVal = false;
                   }
               }
               else
               {
                   returnVal = false;
               }
           }
           catch
           {
               returnVal = false;
           }

           return returnVal;
       }


        
       /// <summary>
       /// Runs "ALTER TABLE t ADD PRIMARY KEY (c)" on a fresh connection. For example, Parts and
       /// PartId give "ALTER TABLE Parts ADD PRIMARY KEY (PartId)". On any failure, strMessage is
       /// shown in a message box. Every path returns 0.
       /// </summary>
       public int AlterPrimaryKey(string strTableName,string strColumnName,string strMessage)
       {
           if (!cCommonFunctions.LogAndCheck("ExecuteCommandException", "taltadex.cDataBaseCommands", "", ""))
               return 0;

           int returnVAL = 0;
           string sqlStr = "";

           try
           {
                sqlStr = "ALTER TABLE " + strTableName + " ADD PRIMARY KEY (" + strColumnName + ")";

               System.Data.OleDb.OleDbCommand objCom = null;
               System.Data.OleDb.OleDbConnection Conn = new System.Data.OleDb.OleDbConnection();
               Conn.ConnectionString = _connectionString;

               Conn.Open();

               objCom = new System.Data.OleDb.OleDbCommand();

               objCom.CommandType = CommandType.Text;
               objCom.CommandText = sqlStr;
               objCom.Connection = Conn;

               int records = objCom.ExecuteNonQuery();
               Conn.Close();

               return 0;

           }
           catch
           {
               //we reached here because the set field as primary key is not succeessfull
               cCommonFunctions.ShowMessageBox(strMessage, MessageBoxButtons.OK);

               // Passes the failed statement text to LogAndCheck; both branches return 0.
               if (!cCommonFunctions.LogAndCheck("ExecuteCommandException", "taltadex.cDataBaseCommands", sqlStr, ""))
               {
                   return 0;
               }
                else
               {
                    return returnVAL;
                }

              
           }
       }

        #region " Properties & Data can be added here "

        /// <summary>
        /// Empty until the constructor sets it. OleDb connections use it unchanged, and
        /// SqlConnection uses it after the provider clause is stripped.
        /// </summary>
        private string _connectionString = string.Empty;
        /// <summary>
        /// Shared by the WithoutConClose methods: null until SetupConnection creates it, and
        /// cleared by CloseConnection after an open connection is closed.
        /// </summary>
        private System.Data.OleDb.OleDbConnection ObjCon;

        /// <summary>
        /// Created by SetupSQLConnection and only closed, never cleared, by CloseSqlConnection.
        /// </summary>
        private System.Data.SqlClient.SqlConnection objSQLCon;

        enum DataTypes
        {
            Text,
            Integer,
            Long,
            DateTime,
            Memo,
            Boolean,
            Bit
        }


        #endregion

    }
}
