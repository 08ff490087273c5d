/*
 * Provides the database work for projects and appointments behind cDataLayer, over two separate
 * access paths. Project reads and writes go through the taltadex.cDataBaseCommands helper built in
 * the constructor, while appointment queries and inserts use this class's own lazily opened
 * OleDbConnection via SetupConnection, ExecuteCommand and GetDataTable. VarifyDataBase opens a
 * third, short-lived connection of its own. Nearly every public method first asks
 * taltadex.cCommonFunctions.LogAndCheck and returns a default value if it says no; errors are
 * handed to taltadex.cErrorHandling and turned into default return values rather than thrown.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Data.OleDb;
using System.Collections.Generic;

using System.Data.SqlClient;


namespace CBCommonCodes
{
    /// <summary>
    ///  A data base class to handle common database operations. Construction of this class is connection type specific
    /// </summary>
    public class cDBOperations
    {
        // object to handle database connectios and common operations
        private taltadex.cDataBaseCommands objDatabase;
        // connection type passed to the constructor
        taltadex.cConnectionInfo.DBConnectionType _objConnType;
        // connection string
        private string connectionString;

        /// <summary>
        /// Shared connection for the appointment path, created by SetupConnection and reused by
        /// ExecuteCommand and GetDataTable until CloseConnection clears it.
        /// </summary>
        OleDbConnection con;

        // constructors
        public cDBOperations(taltadex.cConnectionInfo.DBConnectionType objConnType, string _connectionString)
        {
            // The helper gets the connection string as given; nothing here checks it for null or
            // for a valid format.
            this._objConnType = objConnType;
            connectionString = _connectionString;
            objDatabase = new taltadex.cDataBaseCommands(connectionString);
        }

        // connect database
        public bool Connect()
        {
            bool IsSucess = false;
            if (!taltadex.cCommonFunctions.LogAndCheck("Connect", "CBCommonCodes.cDBOperations", "", "")) return false;
            try
            {
                try
                {
                    // The inner catch turns any failure of the connection check into false, so the
                    // outer handler only sees errors raised outside that call.
                    return objDatabase.CheckConnection();
                }
                catch
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return IsSucess;
        }

        //excute non query sql commands
        public bool excuteSQLCommands(string[] SQLCommand)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("excuteSQLCommands", "CBCommonCodes.cDBOperations", "", "")) return false;
            try
            {
                // Whatever the helper returns is passed straight through; an exception from it is
                // logged and becomes false.
                return objDatabase.excuteSQLCommands(SQLCommand);
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return false;
            }
        }

        //Get all Projects
        public Dictionary<string, cProject> GetProjects()
        {
            // Created before the LogAndCheck gate, so callers get an empty dictionary rather than
            // null both when the gate refuses and when an error is caught.
            Dictionary<string, cProject> objProjectDic = new Dictionary<string, cProject>();
            if (!taltadex.cCommonFunctions.LogAndCheck("GetProjects", "CBCommonCodes.cDBOperations", "", "")) return objProjectDic;
            try
            {
                string strSelect = "select ProjectID, ProjectName, ProjectColor from tblProject ORDER BY ProjectName";
            
                DataTable dtProjects = objDatabase.GetDataTable(strSelect);
                if (dtProjects.Rows.Count > 0)
                {
                    for (int i = 0; i < dtProjects.Rows.Count; i++)
                    {                       
                        cProject objProject = new cProject();                 
                        // A direct cast, so the ProjectID column must come back as a 32-bit
                        // integer; any other type throws, and the catch below returns an empty
                        // dictionary instead of a partial one.
                        objProject.ID = (int)dtProjects.Rows[i][0];
                        objProject.ProjectName = (string)dtProjects.Rows[i][1];
                        // Convert.ToInt64 accepts any numeric column type for the color, unlike
                        // the strict casts on the other two columns.
                        objProject.ProjectColor = Convert.ToInt64(dtProjects.Rows[i][2]);
                        // Keys are lowercased names, so names that differ only in case collapse to
                        // one entry. With rows ordered by name, the first such row read is kept
                        // and later ones are dropped.
                        if (!objProjectDic.ContainsKey(objProject.ProjectName.ToLower()))
                        {
                            objProjectDic.Add(objProject.ProjectName.ToLower(), objProject);
                        }
                    }
                }
                else
                {
                    objProjectDic = new Dictionary<string, cProject>();
                }
                
                return objProjectDic;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return new Dictionary<string, cProject>();
            }
        }

        //Delete Project
        public bool DeleteProject(cProject objProject)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("DeleteProject", "CBCommonCodes.cDBOperations", "", "")) return false;
            bool IsDeleted = false;
            // The ID is built into the SQL text instead of being passed as a parameter.
            string strCommand = "delete from tblProject where ProjectID = " + objProject.ID;
            try
            {
                int iResult = objDatabase.ExecuteCommand(strCommand);

                // The helper's result of 0 is read as success and any other value as failure;
                // nothing here checks how many rows were actually removed.
                if (iResult == 0)
                {
                    IsDeleted = true;
                }
                else
                {
                    IsDeleted = false;
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return false; 
            }
            return IsDeleted; 
        }

  
        //Add or edit Project
        public void AddEditProject(cProject objProject, taltadex.cConnectionInfo.DBConnectionType objConType)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("AddEditProject", "CBCommonCodes.cDBOperations", "", "")) return;
            try
            {
                // get command
                string strCommand = "";
                // check id
                if (Convert.ToInt32(objProject.ID) != 0)
                {
                    // do update
                    strCommand = ProjectUpdateCommand(objProject, objConType);
                }
                else
                {
                    // do insert
                    strCommand = ProjectInsertCommand(objProject, objConType);
                }

                // The builders return an empty string when their gate refuses or they hit an
                // error, and in that case nothing is executed. The command's result is not
                // checked, so callers get no success signal.
                if (!string.IsNullOrEmpty(strCommand))
                {
                    // Execute the command
                    int iResult = objDatabase.ExecuteCommand(strCommand);
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        //project insert command
        private string ProjectInsertCommand(cProject objProject, taltadex.cConnectionInfo.DBConnectionType objConType)
        {
            string strComand = "";
            if (!taltadex.cCommonFunctions.LogAndCheck("ProjectInsertCommand", "CBCommonCodes.cDBOperations", "", "")) return "";
            try
            {
                // Access gets a plain quoted literal. Every other connection type gets an N''
                // literal so SQL Server stores the name as Unicode. The color is written as a
                // quoted string in both cases.
                if (objConType == taltadex.cConnectionInfo.DBConnectionType.MSAccess)
                {
                    strComand = "INSERT INTO tblProject (ProjectName, ProjectColor) Values('" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(objProject.ProjectName) + "','"
                    + objProject.ProjectColor + "')";
                }
                else
                {
                    strComand = "INSERT INTO tblProject (ProjectName, ProjectColor) Values(N'" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(objProject.ProjectName) + "','"
                    + objProject.ProjectColor + "')";
                }

            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return strComand;
        }

        //Project update command
        private string ProjectUpdateCommand(cProject objProject, taltadex.cConnectionInfo.DBConnectionType objConType)
        {
            string strComand = "";
            if (!taltadex.cCommonFunctions.LogAndCheck("ProjectUpdateCommand", "CBCommonCodes.cDBOperations", "", "")) return "";
            try
            {
                // Uses the same Access versus N'' literal split as the insert builder, and selects
                // the row by ProjectID.
                if (objConType == taltadex.cConnectionInfo.DBConnectionType.MSAccess)
                {
                    strComand = "Update tblProject set ProjectName = '" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(objProject.ProjectName) + "', ProjectColor= '" + objProject.ProjectColor + "' where ProjectID = "
                        + objProject.ID;
                }
                else
                {
                    strComand = "Update tblProject set ProjectName = N'" + taltadex.cCommonFunctions.GetSafeDBInsertCommand(objProject.ProjectName) + "', ProjectColor= '" + objProject.ProjectColor + "' where ProjectID = "
                        + objProject.ID;
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return strComand;
        }

        /// <summary>
        /// Syncs the table with the given dictionary, matching on lowercased project name. Example:
        /// passing {alpha, beta} when the table holds {alpha, gamma} updates alpha's color under
        /// its stored ID, inserts beta, and deletes gamma.
        /// </summary>
        public void AddAllProjects(Dictionary<string, cProject> objProjectDic, taltadex.cConnectionInfo.DBConnectionType objConType)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("AddAllProjects", "CBCommonCodes.cDBOperations", "", "")) return;
            try
            {
                // get all proejcts from db
                Dictionary<string, cProject> objProjectDicDatabase = GetProjects();
                if(objProjectDicDatabase == null)
                {
                    objProjectDicDatabase = new Dictionary<string, cProject>();                   
                }

                cProject objProject = null;
                // for all projects sent in the dictionary
                foreach (string key in objProjectDic.Keys)
                {
                    objProject = objProjectDic[key];                    
                    // and project alreay exists, then only update
                    if (objProjectDicDatabase.ContainsKey(objProject.ProjectName.ToLower()))
                    {
                        // The stored record is reused so that its ID stays nonzero and
                        // AddEditProject issues an update rather than a second insert.
                        cProject objProjectOlderKey = objProjectDicDatabase[objProject.ProjectName.ToLower()];
                        objProjectOlderKey.ProjectColor = objProject.ProjectColor;
                        AddEditProject(objProjectOlderKey, objConType);
                    }
                    // else add new with the new color assigned
                    else
                    {
                        // A new object is built so that AddEditProject takes the insert branch,
                        // which it does when the ID is 0.
                        cProject objProjectNew = new cProject();
                        objProjectNew.ProjectName = objProject.ProjectName;
                        objProjectNew.ProjectColor = objProject.ProjectColor;
                        AddEditProject(objProjectNew, objConType);
                    }
                }

                // when project is removed in the list, then remove in the database too
                if (objProject != null)
                {
                    foreach (string key in objProjectDicDatabase.Keys)
                    {
                        cProject objTmpProject = objProjectDicDatabase[key];
                        // Matching uses the incoming dictionary's keys, so callers must key it by
                        // lowercased project name. A project whose key is spelled differently is
                        // deleted here even after being updated above.
                        if(!objProjectDic.ContainsKey(objTmpProject.ProjectName.ToLower()))
                        {                            
                            DeleteProject(objTmpProject);
                        }
                    }
                }




            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        //varigy db
        public bool VarifyDataBase()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("VarifyDataBase", "CBCommonCodes.cDBOperations", "", "")) return false;
            bool isVarified = false;
            // Opens its own connection from the connection string instead of using the shared one.
            // The Open call is outside the try, so a failure to open propagates to the caller.
            OleDbConnection con = new OleDbConnection();
            con.ConnectionString = connectionString;
            con.Open();
            DataTable dbTable;

            string strselect = "select * from tblProject";
            try
            {
                OleDbDataAdapter dAdapter = new OleDbDataAdapter(strselect, con);
                dbTable = new DataTable();
                // Success only means the tblProject query ran; the table may still be empty.
                dAdapter.Fill(dbTable);
                isVarified = true;
            }
            catch
            {
                return false;
            }
            finally
            {
                // Disposal in finally closes this private connection on both the success path and
                // the failure path.
                con.Dispose();
            }
            return isVarified;
        }

        //select appointment
        public bool SelectAppointments(string strSelectAppointments)
        {
            bool IsCommandExecuted = false;
            if (!taltadex.cCommonFunctions.LogAndCheck("SelectAppointments", "CBCommonCodes.cDBOperations", "", "")) return false;
            try
            {
                // GetDataTable returns null after an OleDbException. Reading Rows on null then
                // throws, and the catch below turns it into false.
                DataTable dtAppointments = GetDataTable(strSelectAppointments);
                if (dtAppointments.Rows.Count > 0)
                {
                    // True only when the query returns at least one row; a query that runs but
                    // matches nothing gives false.
                    IsCommandExecuted = true;

                }
                return IsCommandExecuted;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return IsCommandExecuted;
            }
        }
       
        //insert apppointments
        public int InsertAppointmentsOrders(string strInsertAppointments, bool IsAppointment, out bool IsExecutionSuccess)
        {
            int AutoNumber = 0;
            IsExecutionSuccess = false;
            if (!taltadex.cCommonFunctions.LogAndCheck("InsertAppointmentsOrders", "CBCommonCodes.cDBOperations", "", "")) return 0;
            try
            {
                // ExecuteCommand returns 0 on success and the OleDbException error code otherwise,
                // so 0 is the success test here.
                int iResult = ExecuteCommand(strInsertAppointments);
                if (iResult == 0)
                {
                    IsExecutionSuccess = true;
                }

                // The new key is fetched only for appointments and only after a successful insert.
                // Otherwise the method returns 0.
                if (IsAppointment && IsExecutionSuccess)
                {
                    // @@IDENTITY reports the last identity generated on the current connection. It
                    // works here because SetupConnection gives the insert and this select the same
                    // open connection, so closing the connection between them would lose the
                    // value.
                    string strSelect = "SELECT @@IDENTITY";

                    DataTable dt = GetDataTable(strSelect);
                    if (dt != null)
                    {
                        if (dt.Rows.Count > 0)
                        {
                            AutoNumber = Convert.ToInt32(dt.Rows[0][0]);
                        }
                    }
                }

                return AutoNumber;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return AutoNumber; 
            }
        }

        // setup connection
        private void SetupConnection()
        {
            try
            {
                // Creates the connection on first use and reopens it whenever it is not open. This
                // includes after CloseConnection has cleared it.
                if (con == null)
                {
                    con = new OleDbConnection();
                    con.ConnectionString = connectionString;
                }
                if (con.State != ConnectionState.Open)
                {
                    con.Open();
                }
            }
            catch { throw; }
        }

        //close connection
        public void CloseConnection()
        {
            try
            {
                if (con != null)
                {
                    // The field is cleared only when the connection was open; a connection in any
                    // other state is kept for reuse. Any exception in this method is ignored.
                    if (con.State == ConnectionState.Open)
                    {
                        con.Close();
                        con = null;
                    }
                }
                GC.Collect();
            }
            catch
            { }
        }

        // execute command
        public int ExecuteCommand(string Command)
        {
            // Only OleDbException is caught below, so any other exception, including a failure
            // inside SetupConnection, reaches the caller.
            if (!taltadex.cCommonFunctions.LogAndCheck("ExecuteCommand", "taltadex.cDataBaseCommands", "", "")) return 0;
            try
            {
                OleDbCommand dbCommand = null;
                SetupConnection();
                
                //Execute sql command
                dbCommand = new OleDbCommand();
                dbCommand.CommandType = CommandType.Text;
                dbCommand.CommandText = Command;
                dbCommand.Connection = con;
                int iRowsAffected = dbCommand.ExecuteNonQuery();

                // Returns 0 however many rows were affected, including none, so callers can only
                // tell whether an OLE DB error occurred.
                return 0;  
            }
            catch (OleDbException Excep)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new StackTrace(1, true), Excep, false, Command);
                // Logs the failed command text together with the error, and returns the
                // exception's ErrorCode as the result.
                return Excep.ErrorCode;
            }
        }

        // Execute query
        public DataTable GetDataTable(string Query)
        {
            // Returns null both when the gate refuses and after an OleDbException, so callers must
            // handle null as well as an empty table.
            if (!taltadex.cCommonFunctions.LogAndCheck("GetDataTable", "taltadex.cDataBaseCommands", "", "")) return null;
            try
            {
                SetupConnection();
                //Filling data table from oledb data adapter
                OleDbDataAdapter cAdapter = new OleDbDataAdapter(Query, con);
                DataTable cTable = new DataTable();
                cAdapter.Fill(cTable);
                return cTable;
            }
            catch (OleDbException Excep)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new StackTrace(1, true), Excep, false, Query);
                return null;
            }
        }
            
  


    }
}
