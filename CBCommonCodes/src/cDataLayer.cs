/*
 * Gives callers a single entry point for project and appointment data and chooses the path from
 * the connection info's type. For MSAccess and SQL, Connect builds a cDBOperations on
 * StrConnectionDBPath and keeps it only if its connection check passes; every other method
 * connects lazily when none is held. The WebServices type and any other type get fixed defaults
 * (false, null, 0) or no action. If a lazy connect fails, the following call on the null object
 * throws; each method's catch turns that into its default result, except AddProject, which logs
 * and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace CBCommonCodes
{
    public class cDataLayer
    {
        /// <summary>
        /// Supplies the connection type that every method branches on and the string used to
        /// connect; it is only read after construction.
        /// </summary>
        private taltadex.cConnectionInfo _objConnetionInfo;
        // object to handle default Connection Database
        private cDBOperations objDatabase;

             // datalayer class constructor to call the objects accordingly
        public cDataLayer(taltadex.cConnectionInfo objConnetionInfo)
        {
            _objConnetionInfo = objConnetionInfo;
        }

        // connect database
        public bool Connect()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("Connect", "CBCommonCodes.cDataLayer", "", "")) return false;
            try
            {
                bool IsSucess = false;
                if (_objConnetionInfo.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.MSAccess || _objConnetionInfo.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.SQL)
                {
                    // StrConnectionDBPath is used as the full connection string for both Access
                    // and SQL.
                    objDatabase = new cDBOperations(_objConnetionInfo.ConnectionType, _objConnetionInfo.StrConnectionDBPath);
                    IsSucess = objDatabase.Connect();
                    // Clearing the object on failure lets the next operation attempt a fresh
                    // Connect instead of reusing a failed one.
                    if (!IsSucess) objDatabase = null;
                }
                else if (_objConnetionInfo.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.WebServices)
                {
                    IsSucess = false;
                }

                return IsSucess;
            }
            catch(Exception ex)
            {
                objDatabase = null;
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        //close connection
        public void CloseConnection()
        {
            try
            {
                // Throws when no connection was ever made, and the empty catch ignores it, so
                // calling this with no connection is harmless.
                objDatabase.CloseConnection();
            }
            catch { }
        }

        //excute non query sql commands
        public bool excuteSQLCommands(string[] SQLCommand)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("excuteSQLCommands", "CBCommonCodes.cDataLayer", "", "")) return false;
            try
            {
                // Only SQL connections run raw command batches; MSAccess gets false here even
                // though the other methods support it.
                if (_objConnetionInfo.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.SQL)
                {
                    //before execution, check for connection
                    if (objDatabase == null)
                    {
                        this.Connect();
                    }

                    return objDatabase.excuteSQLCommands(SQLCommand);
 
                }
                else
                {
                    return false;
                }
                
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return false;
            }
        }
    
        //Get all the projects
        public Dictionary<string, cProject> GetProjects()
        {
            // Returns null rather than an empty dictionary when the gate refuses, for non-database
            // types and on error. An empty dictionary from here therefore means a successful read
            // that found no projects.
            if (!taltadex.cCommonFunctions.LogAndCheck("GetProjects", "CBCommonCodes.cDataLayer", "", "")) return null;
            try
            {
                if (_objConnetionInfo.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.MSAccess || _objConnetionInfo.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.SQL)
                {
                    //before execution, check for connection
                    if (objDatabase == null)
                    {
                        this.Connect();
                    }

                    return objDatabase.GetProjects();
                }
                else if (_objConnetionInfo.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.WebServices)
                {
                    return null;
                }
                else
                {
                    return null;
                }
                
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return null;
            }
        }

        //Add a project
        public void AddProject(cProject objProject)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("AddProject", "CBCommonCodes.cDataLayer", "", "")) return;
            try
            {
                if (_objConnetionInfo.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.MSAccess || _objConnetionInfo.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.SQL)
                {
                    //before execution, check for connection
                    if (objDatabase == null)
                    {
                        this.Connect();
                    }

                    // The connection type is passed along so the SQL builders can choose the N''
                    // literal form for SQL connections.
                    objDatabase.AddEditProject(objProject, _objConnetionInfo.ConnectionType);
                }
                else if (_objConnetionInfo.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.WebServices)
                {
                   
                }
                
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                // The only method here that rethrows after logging, so callers of AddProject must
                // handle exceptions themselves.
                throw;
            }
        }

        //Add all projects
        public void AddAllProjects(Dictionary<string, cProject> objProjectDic)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("AddAllProjects", "CBCommonCodes.cDataLayer", "", "")) return;
            try
            {
                if (_objConnetionInfo.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.MSAccess || _objConnetionInfo.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.SQL)
                {
                    //before execution, check for connection
                    if (objDatabase == null)
                    {
                        this.Connect();
                    }

                    // Writes, updates and deletes in cDBOperations.AddAllProjects depend on the
                    // dictionary keys being lowercased names; for WebServices nothing happens.
                    objDatabase.AddAllProjects(objProjectDic, _objConnetionInfo.ConnectionType);
                }
                else if (_objConnetionInfo.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.WebServices)
                {

                }

            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
            }
        }

        //check whether db file is newly created or has tables
        public bool VarifyDataBase()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("VarifyDataBase", "CBCommonCodes.cDataLayer", "", "")) return false;
            try
            {
                bool isVariFied = false;
                if (_objConnetionInfo.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.MSAccess || _objConnetionInfo.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.SQL)
                {
                    if (objDatabase == null)
                    {
                        this.Connect();
                    }
                    // The check opens its own connection, so a failure to open the database
                    // surfaces here and the catch turns it into false.
                    isVariFied = objDatabase.VarifyDataBase();
                }
                else if (_objConnetionInfo.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.WebServices)
                {
                    isVariFied = false;
                }
                else
                {
                    isVariFied = false;
                }

                return isVariFied;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        // get all appointments
        public bool SelectAllAppointment(string strSelect)
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("SelectAllAppointment", "CBCommonCodes.cDataLayer", "", "")) return false;
            bool IsAvilable = false;
            try
            {
                if (_objConnetionInfo.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.MSAccess || _objConnetionInfo.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.SQL)
                {
                    if (objDatabase == null)
                    {
                        this.Connect();
                    }
                    // True only if the query runs and returns at least one row.
                    if (objDatabase.SelectAppointments(strSelect))
                    {
                        IsAvilable = true;
                    }


                }
                return IsAvilable;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        //Inserting Appointments
        public int InsertAppointmentOrOrder(string strSelect, bool IsAppointment, out bool IsSuccessExecution)    
        {
            // Set before the gate so the out parameter is already assigned on every early return.
            IsSuccessExecution = false;
            if (!taltadex.cCommonFunctions.LogAndCheck("InsertAppointmentOrOrder", "CBCommonCodes.cDataLayer", "", "")) return 0;
            int AutoNumber = 0;
            try
            {
                if (_objConnetionInfo.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.MSAccess || _objConnetionInfo.ConnectionType == taltadex.cConnectionInfo.DBConnectionType.SQL)
                {
                    if (objDatabase == null)
                    {
                        this.Connect();
                    }
                    // For non-database connection types the branch is skipped, so the result is 0
                    // and the success flag stays false.
                    AutoNumber = objDatabase.InsertAppointmentsOrders(strSelect, IsAppointment, out IsSuccessExecution );
                }
                
                return AutoNumber;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return AutoNumber;
            }
        }
    }
}
