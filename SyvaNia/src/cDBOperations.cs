/*
 * Reads and writes the tables tblProjects, tblPhases, tblResponsible, tblExtraField, tblTasks and
 * tblSettings through a taltadex.cDataBaseCommands helper built from one connection string. Saves
 * also open their own OleDbConnection on that string. Most methods first pass their name to
 * cCommonFunctions.LogAndCheck and return a neutral value when it answers false. The SQL text then
 * depends on the stored connection type, so the SQL Server backend and the other backend get
 * different boolean and date literals. A save loads the row by id into an adapter-backed
 * DataTable, then updates that row or appends a new one and reads back the generated id. A delete
 * only sets IsDeleted after checking that no undeleted task still points at the record, and reads
 * build a query with a Select*Command helper and map each row into an object keyed by id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using taltadex;

namespace SyvaNia
{
    /// <summary>
    /// The only state is the three fields set in the constructor, so calls on one instance do not
    /// depend on each other's order. A save works through a fresh OleDbConnection, and everything
    /// else goes through objDatabase. Failures are passed to taltadex.cErrorHandling and turned
    /// into null, false or an empty string, apart from the methods that catch only OleDbException.
    /// </summary>
    public class cDBOperations
    {
        #region Private Variables

        /// <summary>
        /// Chooses the SQL dialect for every generated statement. MSSqlServer gets quoted
        /// 'True'/'False' and cCommonFunctions.GetSQLDateFormat literals. Any other value gets bare
        /// True/False and GetAccessDateFormat literals. The value is fixed for the life of the
        /// instance.
        /// </summary>
        private taltadex.cConnectionInfo.DBConnectionType objConnType;
        /// <summary>
        /// One helper is shared by all queries, commands, table checks and column changes. It is
        /// built once in the constructor from the same connection string the add/edit methods use
        /// for their own OleDbConnection.
        /// </summary>
        private taltadex.cDataBaseCommands objDatabase;
        /// <summary>
        /// Kept so each add/edit method can open its own OleDbConnection on the same database that
        /// objDatabase uses.
        /// </summary>
        private string _connectionString;

        #endregion Private Variables

        #region Private Function

        // Constructor
        public cDBOperations(taltadex.cConnectionInfo.DBConnectionType _objConnType, string connectionString)
        {
            // No checks run here. The type and string are only stored, and the type decides the
            // SQL text that later methods build.
            objConnType = _objConnType;
            _connectionString = connectionString;
            // The helper gets the same connection string that is stored above, so the adapter path
            // and the command path address one database.
            objDatabase = new taltadex.cDataBaseCommands(_connectionString);
        }

        // Connect
        public bool Connect()
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("Connect", "SyvaNia.cDBOperations"))
                return false;
            // The result is whatever objDatabase.CheckConnection reports. An exception from it is
            // reported and turned into false, so callers see a single failure value either way.
            try
            {
                return objDatabase.CheckConnection();
            }
            catch (Exception ex)
            {
                // StackTrace(1, true) skips this method's own frame and keeps file and line
                // information, so the error report starts at the code that called Connect.
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>
        /// There is no LogAndCheck gate here. Any exception from the helper's close is swallowed
        /// without a report, so this call always returns normally.
        /// </summary>
        public void CloseSqlConnection()
        {
            try
            {
                objDatabase.CloseSqlConnection();
            }
            catch
            {

            }
        }
        #endregion Private Function

        #region Public Function

        /// <summary>
        /// This function is for create new and edit phases
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public cPhaseProperties AddEditPhaseEntries(cPhaseProperties obj)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("AddEditPhaseEntries", "SyvaNia.cDBOperations"))
                return null;
            try
            {
                // The table load, the Update and the new-id lookup all use this one connection,
                // which is why it is created here and passed to both helper calls. The using block
                // disposes it even when an exception leaves early.
                using (OleDbConnection cnn = new OleDbConnection())
                {
                    cnn.ConnectionString = _connectionString;
                    OleDbDataAdapter adapter = null;
                    // Convert.ToInt64 makes the id a numeric literal, so only digits reach the
                    // SQL. An id with no stored row, for example 0 when no phase has id 0, yields
                    // an empty table and takes the insert path below.
                    String strSQL = "Select * from tblPhases where PhaseID = " + Convert.ToInt64(obj.PhaseID);
                    // The adapter comes back through the out parameter and writes dt back later.
                    // dt must be the table this call produced, or Update has no source to match
                    // the row against.
                    DataTable dt = objDatabase.GetAddUpdateDataTable(strSQL, out adapter, cnn);

                    DataRow cur;
                    bool blnflag = false;
                    // blnflag marks the insert case. Only then is the row added to dt and the
                    // generated id read back; an existing row is edited in place.
                    if (dt.Rows.Count == 0)
                    {
                        cur = dt.NewRow();
                        blnflag = true;
                    }
                    else
                    {
                        cur = dt.Rows[0];
                    }
                    // Null or empty text is stored as an empty string, so a save never writes
                    // DBNull to these columns.
                    if (!string.IsNullOrEmpty(obj.PhaseCaption))
                        cur["PhaseCaption"] = obj.PhaseCaption;
                    else
                        cur["PhaseCaption"] = "";

                    if (!string.IsNullOrEmpty(obj.PhaseDesc))
                        cur["PhaseDesc"] = obj.PhaseDesc;
                    else
                        cur["PhaseDesc"] = "";

                    // Every save stamps ModifiedDate with local time. The GetLatest* readers pick
                    // up changes by comparing this column with ModifiedDate >= the caller's date.
                    cur["ModifiedDate"] = DateTime.Now;
                    // PhaseOrder is stored in Sequence, which SelectPhaseCommand uses to order
                    // phases whenever it is not fetching only the top row.
                    cur["Sequence"] = obj.PhaseOrder;
                    // The three flags go through Convert.ToBoolean before storage. The phase read
                    // maps blnHide and blnPhaseDeleteTo back into Hide and PhasetoDelete.
                    cur["IsDeleted"] = Convert.ToBoolean(obj.IsDeleted);
                    cur["blnHide"] = Convert.ToBoolean(obj.Hide);
                    cur["blnPhaseDeleteTo"] = Convert.ToBoolean(obj.PhasetoDelete);
                    if (blnflag)
                    {
                        // A row from NewRow stays detached until it is added. Update only writes
                        // rows that belong to dt, so leaving out this step would silently skip the
                        // insert.
                        dt.Rows.Add(cur);
                    }
                    // ADO.NET Update sends an INSERT for the added row or an UPDATE for the
                    // changed one, using the commands behind the adapter from
                    // GetAddUpdateDataTable.
                    adapter.Update(dt);

                    if (blnflag)
                    {
                        // GetNewAutoId runs after Update and on the same cnn. Its result becomes
                        // PhaseID, so the returned object carries the stored id. On an edit the id
                        // is left as it was.
                        obj.PhaseID = objDatabase.GetNewAutoId(cnn);
                    }
                    cnn.Close();
                    // The caller's own object is returned, changed only in PhaseID on an insert. A
                    // null result means the save did not finish.
                    return obj;
                }
            }
            catch (Exception ex)
            {
                // obj is changed only after a successful Update and id lookup, so when null comes
                // back the caller's object still holds its original id.
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// This function is for create new and edit Projects
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public cProjectProperties AddEditProjectEntries(cProjectProperties obj)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("AddEditProjectEntries", "SyvaNia.cDBOperations"))
                return null;
            try
            {
                using (OleDbConnection cnn = new OleDbConnection())
                {
                    cnn.ConnectionString = _connectionString;
                    OleDbDataAdapter adapter = null;
                    // This is the same load-by-id pattern as the phase save. A ProjectId with no
                    // stored row gives an empty table and an insert.
                    String strSQL = "Select * from tblProjects where ProjectId = " + Convert.ToInt64(obj.ProjectId);
                    DataTable dt = objDatabase.GetAddUpdateDataTable(strSQL, out adapter, cnn);

                    DataRow cur;
                    bool blnflag = false;
                    if (dt.Rows.Count == 0)
                    {
                        blnflag = true;
                        cur = dt.NewRow();
                    }
                    else
                    {
                        cur = dt.Rows[0];
                    }
                    // Blank names and descriptions are stored as empty strings, and the project
                    // read maps them back the same way.
                    if (!string.IsNullOrEmpty(obj.ProjectName))
                        cur["ProjectName"] = obj.ProjectName;
                    else
                        cur["ProjectName"] = "";

                    if (!string.IsNullOrEmpty(obj.ProjectDescription))
                        cur["ProjectDesc"] = obj.ProjectDescription;
                    else
                        cur["ProjectDesc"] = "";

                    // Both dates pass through cCommonFunctions.GetValidDate, so the column
                    // receives that helper's result rather than the raw property value.
                    cur["StartDate"] = cCommonFunctions.GetValidDate(obj.ProjectStartDate);
                    cur["CompletedDate"] = cCommonFunctions.GetValidDate(obj.ProjectCompletedDate);
                    cur["ModifiedDate"] = DateTime.Now;

                    // ColorCode is kept as text. An empty string here comes back as an empty
                    // string from SetDataRowtoProjectObject.
                    if (!string.IsNullOrEmpty(obj.ColorCode))
                        cur["ColorCode"] = obj.ColorCode;
                    else
                        cur["ColorCode"] = "";

                    // IsDeleted is written from the object, so a save can also clear or set the
                    // flag that DeleteProjectEntries sets.
                    cur["IsDeleted"] = Convert.ToBoolean(obj.IsDeleted);
                    cur["blnHide"] = Convert.ToBoolean(obj.Hide);
                    if (blnflag)
                    {
                        dt.Rows.Add(cur);
                    }
                    // The new or changed project row is written through the adapter before any id
                    // is read back.
                    adapter.Update(dt);

                    if (blnflag)
                    {
                        // The generated key replaces ProjectId only for a new row, and it is read
                        // on the connection that performed the insert.
                        obj.ProjectId = objDatabase.GetNewAutoId(cnn);
                    }
                    cnn.Close();
                    return obj;
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// This function is for create new and edit Responsibles
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public cResponsibleProperties AddEditResponsibleEntry(cResponsibleProperties obj)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("AddEditResponsibleEntry", "SyvaNia.cDBOperations"))
                return null;
            try
            {
                using (OleDbConnection cnn = new OleDbConnection())
                {
                    cnn.ConnectionString = _connectionString;
                    OleDbDataAdapter adapter = null;

                    // ResponsibleId is converted to a 64-bit number before it is concatenated, so
                    // the WHERE clause holds only digits. An id with no stored row leads to an
                    // insert.
                    String strSQL = "Select * from tblResponsible where ResponsibleID = " + Convert.ToInt64(obj.ResponsibleId);
                    DataTable dt = objDatabase.GetAddUpdateDataTable(strSQL, out adapter, cnn);
                    DataRow cur;
                    bool blnflag = false;
                    if (dt.Rows.Count == 0)
                    {
                        blnflag = true;
                        cur = dt.NewRow();
                    }
                    else
                    {
                        cur = dt.Rows[0];
                    }
                    // ResponsibleName goes to column Name and ResponsibleEmail goes to Email.
                    // These are the columns SelectResponsibleCommand reads back at positions 1 and
                    // 2.
                    if (!string.IsNullOrEmpty(obj.ResponsibleName))
                        cur["Name"] = obj.ResponsibleName;
                    else
                        cur["Name"] = "";

                    if (!string.IsNullOrEmpty(obj.ResponsibleEmail))
                        cur["Email"] = obj.ResponsibleEmail;
                    else
                        cur["Email"] = "";

                    cur["ModifiedDate"] = DateTime.Now;

                    // ColorCode follows the same rule as for projects: a blank value is stored as
                    // an empty string rather than DBNull.
                    if (!string.IsNullOrEmpty(obj.ColorCode))
                        cur["ColorCode"] = obj.ColorCode;
                    else
                        cur["ColorCode"] = "";

                    cur["IsDeleted"] = Convert.ToBoolean(obj.IsDeleted);
                    cur["blnHide"] = Convert.ToBoolean(obj.Hide);
                    if (blnflag)
                    {
                        dt.Rows.Add(cur);
                    }
                    // Update writes the one row held in dt, which is either the loaded responsible
                    // or the newly added one.
                    adapter.Update(dt);

                    if (blnflag)
                    {
                        // Only a new responsible gets its id replaced by the value that
                        // GetNewAutoId reads on this same connection.
                        obj.ResponsibleId = objDatabase.GetNewAutoId(cnn);
                    }
                    cnn.Close();
                    return obj;
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// This function is for create new and edit Extra Field
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public cExtraValue AddEditExtraFieldEntry(cExtraValue obj)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("AddEditExtraFieldEntry", "SyvaNia.cDBOperations"))
                return null;
            try
            {
                using (OleDbConnection cnn = new OleDbConnection())
                {
                    cnn.ConnectionString = _connectionString;
                    OleDbDataAdapter adapter = null;

                    // Only Name, ModifiedDate and IsDeleted are written, so any other column of
                    // tblExtraField keeps its stored or default value.
                    string strSQL = "Select * from  tblExtraField where ID = " + Convert.ToInt64(obj.ID);
                    DataTable dt = objDatabase.GetAddUpdateDataTable(strSQL, out adapter, cnn);
                    DataRow cur;
                    bool blnflag = false;
                    if (dt.Rows.Count == 0)
                    {
                        blnflag = true;
                        cur = dt.NewRow();
                    }
                    else
                    {
                        cur = dt.Rows[0];
                    }
                    // A blank name is stored as an empty string. DeleteExtraFieldEntries later
                    // trims this name to fill its message.
                    if (!string.IsNullOrEmpty(obj.Name))
                        cur["Name"] = obj.Name;
                    else
                        cur["Name"] = "";

                    cur["ModifiedDate"] = DateTime.Now;
                    cur["IsDeleted"] = Convert.ToBoolean(obj.IsDeleted);
                    if (blnflag)
                    {
                        dt.Rows.Add(cur);
                    }
                    // This is the same adapter write as the other saves: an INSERT for a new row,
                    // an UPDATE for an existing one.
                    adapter.Update(dt);

                    if (blnflag)
                    {
                        // The new key from GetNewAutoId becomes ID, the value that tasks store in
                        // Extravalue when the extra field is enabled.
                        obj.ID = objDatabase.GetNewAutoId(cnn);
                    }
                    cnn.Close();
                    return obj;
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// This function is for delete Phase
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool DeletePhaseEntries(cPhaseProperties obj)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("DeletePhaseEntries", "SyvaNia.cDBOperations"))
                return false;

            // This is a soft delete: the row stays and only IsDeleted and ModifiedDate change, so
            // readers working from a modified date still receive the flagged row.
            bool blnSuccess = false;
            bool blnIsTaskExistForPhase = false;
            string SQL = "";
            // The usage check runs before any SQL is built. A phase with at least one task whose
            // IsDeleted is false is never flagged, and the user sees the cannot-delete message
            // instead.
            blnIsTaskExistForPhase = IsTaskExistForPhase(obj.PhaseID);

            if (!blnIsTaskExistForPhase)
            {
                // ModifiedDate is set one minute ahead. For example, a delete at time T writes T+1
                // min, so a GetLatestPhaseEntries call with a DateModified anywhere up to T+1 min
                // still returns the flagged phase. PhaseID is an int, so only digits are
                // concatenated.
                if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                    SQL = "update tblPhases set  IsDeleted = 'True', ModifiedDate = " + cCommonFunctions.GetSQLDateFormat(DateTime.Now.AddMinutes(1)) + " where PhaseID = " + obj.PhaseID;
                else
                    SQL = "update tblPhases set  IsDeleted = True, ModifiedDate = " + cCommonFunctions.GetAccessDateFormat(DateTime.Now.AddMinutes(1)) + " where PhaseID = " + obj.PhaseID;
                try
                {
                    // Only a result of 0 from ExecuteCommand is taken as success. blnSuccess is
                    // reset to false before the result is tested.
                    int result = objDatabase.ExecuteCommand(SQL);
                    {
                        blnSuccess = false;
                    }
                    if (result == 0)
                    {
                        blnSuccess = true;
                    }
                    // Either of these two result codes leads to the same message the usage check
                    // shows. Any other nonzero result returns false with no message.
                    if (result == -2147467259 || result == -2147217873)
                    {
                        // The language text's [PHASE] placeholder is replaced with the phase
                        // caption before the message box is shown.
                        cCommonFunctions.ShowMessageBox(RENTERAStatic.objLang.LNGYOUCANNOTDELETEPHASE.Replace("[PHASE]", obj.PhaseCaption), MessageBoxButtons.OK);
                        blnSuccess = false;
                    }
                }
                catch (Exception ex)
                {
                    // Only the command execution is inside this try. An exception in the usage
                    // check is already handled inside IsTaskExistForPhase.
                    taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                    return false;
                }
            }
            else
            {
                cCommonFunctions.ShowMessageBox(RENTERAStatic.objLang.LNGYOUCANNOTDELETEPHASE.Replace("[PHASE]", obj.PhaseCaption), MessageBoxButtons.OK);
                blnSuccess = false;
            }
            return blnSuccess;
        }

        /// <summary>
        /// This function is for delete Project
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool DeleteProjectEntries(cProjectProperties obj)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("DeleteProjectEntries", "SyvaNia.cDBOperations"))
                return false;
            // Unlike the phase delete, this try covers the usage check, the command and the
            // message box, so an exception from any of them returns false.
            try
            {
                bool blnSuccess = false;
                bool blnIsTaskExistForProject = false;
                string SQL = "";
                // A project counts as in use while any task with IsDeleted false has this
                // ProjectID.
                blnIsTaskExistForProject = IsTaskExistForProject(obj.ProjectId);
                if (!blnIsTaskExistForProject)
                {
                    // SQL Server gets 'True' in quotes and GetSQLDateFormat; the other backend
                    // gets True bare and GetAccessDateFormat. Both set ModifiedDate one minute
                    // ahead, as the phase delete does.
                    if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                        SQL = "update tblProjects set  IsDeleted = 'True', ModifiedDate = " + cCommonFunctions.GetSQLDateFormat(DateTime.Now.AddMinutes(1)) + " where ProjectID = " + obj.ProjectId;
                    else
                        SQL = "update tblProjects set  IsDeleted = True, ModifiedDate = " + cCommonFunctions.GetAccessDateFormat(DateTime.Now.AddMinutes(1)) + " where ProjectID = " + obj.ProjectId;

                    int result = objDatabase.ExecuteCommand(SQL);
                    // The else-if means a nonzero result other than the two listed codes leaves
                    // blnSuccess false and shows no message.
                    if (result == 0)
                    {
                        blnSuccess = true;
                    }
                    else if (result == -2147467259 || result == -2147217873)
                    {
                        blnSuccess = false;
                        // [PROJECT] in the language text is replaced with the project name for the
                        // message.
                        cCommonFunctions.ShowMessageBox(RENTERAStatic.objLang.LNGYOUCANNOTDELETEPROJECT.Replace("[PROJECT]", obj.ProjectName), MessageBoxButtons.OK);
                    }
                }
                else
                {
                    blnSuccess = false;
                    cCommonFunctions.ShowMessageBox(RENTERAStatic.objLang.LNGYOUCANNOTDELETEPROJECT.Replace("[PROJECT]", obj.ProjectName), MessageBoxButtons.OK);
                }
                return blnSuccess;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>
        /// This function is for delete Responsible
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool DeleteResponsibleEntry(cResponsibleProperties obj)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("DeleteResponsibleEntry", "SyvaNia.cDBOperations"))
                return false;
            try
            {
                bool blnSuccess = false;
                bool blnIsTaskExistForResponsible = false;
                string SQL = "";
                // A responsible counts as in use while a task with IsDeleted false holds this id
                // in Assignto.
                blnIsTaskExistForResponsible = IsTaskExistForResponsible(obj.ResponsibleId);
                if (!blnIsTaskExistForResponsible)
                {
                    // This builds the same soft-delete update as for projects, and ResponsibleId
                    // is concatenated as an int.
                    if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                        SQL = "update tblResponsible set  IsDeleted = 'True', ModifiedDate = " + cCommonFunctions.GetSQLDateFormat(DateTime.Now.AddMinutes(1)) + " where ResponsibleID = " + obj.ResponsibleId;
                    else
                        SQL = "update tblResponsible set  IsDeleted = True, ModifiedDate = " + cCommonFunctions.GetAccessDateFormat(DateTime.Now.AddMinutes(1)) + " where ResponsibleID = " + obj.ResponsibleId;

                    int result = objDatabase.ExecuteCommand(SQL);
                    // Success is a result of exactly 0. A nonzero result outside the two handled
                    // codes returns false silently.
                    if (result == 0)
                    {
                        blnSuccess = true;
                    }
                    else if (result == -2147467259 || result == -2147217873)
                    {
                        // [RESPONSIBLE] in the language text is replaced with the responsible's
                        // name.
                        cCommonFunctions.ShowMessageBox(RENTERAStatic.objLang.LNGYOUCANNOTDELETERESPONSIBLE.Replace("[RESPONSIBLE]", obj.ResponsibleName), MessageBoxButtons.OK);
                        blnSuccess = false;
                    }
                }
                else
                {
                    cCommonFunctions.ShowMessageBox(RENTERAStatic.objLang.LNGYOUCANNOTDELETERESPONSIBLE.Replace("[RESPONSIBLE]", obj.ResponsibleName), MessageBoxButtons.OK);
                    blnSuccess = false;
                }

                return blnSuccess;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>
        /// This function is for delete Extra Field
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool DeleteExtraFieldEntries(cExtraValue obj)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("DeleteExtraFieldEntries", "SyvaNia.cDBOperations"))
                return false;

            bool blnSuccess = false;
            bool blnIsTaskExistForExtraField = false;
            string SQL = "";
            // The check looks for undeleted tasks whose Extravalue equals this ID.
            blnIsTaskExistForExtraField = IsTaskExistForExtraField(obj.ID);

            if (!blnIsTaskExistForExtraField)
            {
                // This soft-deletes the extra-field row with the same one-minute-ahead
                // ModifiedDate, so readers working from a modified date see the change.
                if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                    SQL = "update tblExtraField set  IsDeleted = 'True', ModifiedDate = " + cCommonFunctions.GetSQLDateFormat(DateTime.Now.AddMinutes(1)) + " where ID = " + obj.ID;
                else
                    SQL = "update tblExtraField set  IsDeleted = True, ModifiedDate = " + cCommonFunctions.GetAccessDateFormat(DateTime.Now.AddMinutes(1)) + " where ID = " + obj.ID;
                try
                {
                    int result = objDatabase.ExecuteCommand(SQL);
                    // The result starts as a failure on every path, and only 0 turns it into
                    // success.
                    blnSuccess = false;
                    if (result == 0)
                    {
                        blnSuccess = true;
                    }
                    if (result == -2147467259 || result == -2147217873)
                    {
                        // The name is trimmed before it replaces [EXTRA], so stored padding does
                        // not show in the message.
                        cCommonFunctions.ShowMessageBox(RENTERAStatic.objLang.LNGYOUCANNOTDELETEEXTRAVALUE.Replace("[EXTRA]", obj.Name.Trim()), MessageBoxButtons.OK);
                        blnSuccess = false;
                    }
                }
                catch (Exception ex)
                {
                    taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                    return false;
                }
            }
            else
            {
                cCommonFunctions.ShowMessageBox(RENTERAStatic.objLang.LNGYOUCANNOTDELETEEXTRAVALUE.Replace("[EXTRA]", obj.Name.Trim()), MessageBoxButtons.OK);
                blnSuccess = false;
            }
            return blnSuccess;
        }

        /// <summary>
        /// This function checks if an undeleted task uses the Extra Field value
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        private bool IsTaskExistForExtraField(int Id)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("IsTaskExistForExtraField", "SyvaNia.cDBOperations"))
                return false;
            // When the gate above returns false the answer is "no task", so a delete whose own
            // gate passed is not blocked by this check.
            try
            {
                bool blnExist = false;
                // Id is an int, so the concatenated text is only digits. The IsDeleted filter
                // means tasks that are already soft-deleted never block a delete.
                string strSQL = "select * from tblTasks where Extravalue = " + Id;
                if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                    strSQL += "  and IsDeleted = 'False'";
                else
                    strSQL += "  and IsDeleted = False";
                // If the query throws, the catch reports true ("task exists"), so the caller does
                // not delete.
                DataTable dt = objDatabase.GetDataTable(strSQL);
                // A null table counts as "no task", which lets the delete go ahead.
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        blnExist = true;
                    }
                }
                return blnExist;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return true;
            }
        }

        /// <summary>
        /// This function checks if an undeleted task belongs to the Phase
        /// </summary>
        /// <param name="PhaseId"></param>
        /// <returns></returns>
        private bool IsTaskExistForPhase(int PhaseId)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("IsTaskExistForPhase", "SyvaNia.cDBOperations"))
                return false;
            try
            {
                bool blnExist = false;
                // This matches tasks by PhaseID and keeps only those not flagged as deleted.
                string strSQL = "select * from tblTasks where PhaseID = " + PhaseId;
                if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                    strSQL += "  and IsDeleted = 'False'";
                else
                    strSQL += "  and IsDeleted = False";
                // Any row returned means the phase is still referenced. The row contents are not
                // used, only the count.
                DataTable dt = objDatabase.GetDataTable(strSQL);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        blnExist = true;
                    }
                }
                return blnExist;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return true;
            }
        }

        /// <summary>
        /// This function checks if an undeleted task belongs to the Project
        /// </summary>
        /// <param name="ProjectID"></param>
        /// <returns></returns>
        private bool IsTaskExistForProject(int ProjectID)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("IsTaskExistForProject", "SyvaNia.cDBOperations"))
                return false;
            try
            {
                bool blnExist = false;
                // This matches tasks by ProjectID with the same dialect-dependent IsDeleted filter
                // as the other usage checks.
                string strSQL = "select * from tblTasks where ProjectID = " + ProjectID;
                if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                    strSQL += "  and IsDeleted = 'False'";
                else
                    strSQL += "  and IsDeleted = False";
                // One or more undeleted tasks make the answer true, and DeleteProjectEntries then
                // refuses the delete.
                DataTable dt = objDatabase.GetDataTable(strSQL);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        blnExist = true;
                    }
                }
                return blnExist;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return true;
            }
        }

        /// <summary>
        /// This function checks if an undeleted task is assigned to the Responsible
        /// </summary>
        /// <param name="ResponsibleID"></param>
        /// <returns></returns>
        private bool IsTaskExistForResponsible(int ResponsibleID)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("IsTaskExistForResponsible", "SyvaNia.cDBOperations"))
                return false;
            try
            {
                bool blnExist = false;
                // Responsibles are linked to tasks through the Assignto column, which
                // AddEditTaskEntries fills from ResponsibleID.
                string strSQL = "select * from tblTasks where Assignto = " + ResponsibleID;
                if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                    strSQL += "  and IsDeleted = 'False'";
                else
                    strSQL += "  and IsDeleted = False";
                // A null table or zero rows both give false, meaning the responsible is free to
                // delete.
                DataTable dt = objDatabase.GetDataTable(strSQL);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        blnExist = true;
                    }
                }
                return blnExist;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return true;
            }
        }

        /// <summary>
        /// This function is for reading all settings.
        /// </summary>
        /// <returns></returns>
        public Dictionary<string, string> GetSettings()
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("GetSettings", "SyvaNia.cDBOperations"))
                return null;
            try
            {
                Dictionary<string, string> settingsDict = new Dictionary<string, string>();
                // The brackets stop the column names Key and Value from being read as SQL
                // keywords.
                string strSQL = "select [Key],[Value] from tblSettings";
                DataTable dt = objDatabase.GetDataTable(strSQL);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // Values are read by position: column 0 is the key and column 1 is the
                            // value. A DBNull value becomes an empty string through ToString. A
                            // duplicate key makes Dictionary.Add throw, and the catch then turns
                            // the whole result into null.
                            settingsDict.Add(dt.Rows[i][0].ToString(), dt.Rows[i][1].ToString());
                        }
                    }
                }
                // A table with no rows gives an empty dictionary, not null. Null only comes from
                // the gate or from an exception.
                return settingsDict;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// This function is for create new and edit Tasks
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public cTaskProperties AddEditTaskEntries(cTaskProperties obj)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("AddEditTaskEntries", "SyvaNia.cDBOperations"))
                return null;
            try
            {
                using (OleDbConnection cnn = new OleDbConnection())
                {
                    cnn.ConnectionString = _connectionString;
                    OleDbDataAdapter adapter = null;
                    // TaskId is converted to a 64-bit literal. A task id with no stored row starts
                    // a new row.
                    String strSQL = "Select * from tblTasks where ID=" + Convert.ToInt64(obj.TaskId);
                    DataTable dt = objDatabase.GetAddUpdateDataTable(strSQL, out adapter, cnn);

                    DataRow cur;
                    bool blnflag = false;
                    if (dt.Rows.Count == 0)
                    {
                        blnflag = true;
                        cur = dt.NewRow();
                    }
                    else
                    {
                        cur = dt.Rows[0];
                    }
                    if (!string.IsNullOrEmpty(obj.Task_Name))
                        cur["Subject"] = obj.Task_Name;
                    else
                        cur["Subject"] = "";

                    // Assignto holds the responsible's id. IsTaskExistForResponsible searches this
                    // column before a responsible may be deleted.
                    cur["Assignto"] = obj.ResponsibleID;
                    // All three task dates pass through GetValidDate. SetDataRowtoTaskObject casts
                    // them straight back to DateTime when the task is read.
                    cur["StartDate"] = cCommonFunctions.GetValidDate(obj.StartDate);
                    cur["DueDate"] = cCommonFunctions.GetValidDate(obj.DueDate);
                    cur["ModifiedDate"] = DateTime.Now;
                    // Status, priority, percentage, work hours and Completed are written as the
                    // object holds them, with no range check here.
                    cur["TaskStatus"] = obj.TaskStatus;
                    cur["Priority"] = obj.Priority;
                    cur["CompletedInPercent"] = obj.CompletedInpercent;
                    cur["DateCompleted"] = cCommonFunctions.GetValidDate(obj.DateCompleted);
                    cur["TotalworkInHrs"] = obj.TotalworkInHrs;
                    cur["ActualworkInHrs"] = obj.ActualworkInHrs;
                    cur["Completed"] = obj.Completed;

                    if (!string.IsNullOrEmpty(obj.Task_Body))
                        cur["TaskDescription"] = obj.Task_Body;
                    else
                        cur["TaskDescription"] = "";

                    cur["IsDeleted"] = Convert.ToBoolean(obj.IsDeleted);

                    if (!string.IsNullOrEmpty(obj.Createdby))
                        cur["Createdby"] = obj.Createdby;
                    else
                        cur["Createdby"] = "";

                    // LastModifiedBy comes from cCommonFunctions.CurrentUser and not from obj,
                    // while Createdby keeps the object's own value.
                    if (!string.IsNullOrEmpty(cCommonFunctions.CurrentUser))
                        cur["LastModifiedBy"] = cCommonFunctions.CurrentUser;
                    else
                        cur["LastModifiedBy"] = "";

                    // PhaseID and ProjectID are the links that IsTaskExistForPhase and
                    // IsTaskExistForProject query. A task saved with IsDeleted false blocks
                    // deleting the phase or project it names.
                    cur["PhaseID"] = obj.PhaseId;
                    cur["ProjectID"] = obj.ProjectID;
                    // Sequence is written as the object holds it. The task read turns a missing or
                    // unconvertible value into 0.
                    cur["Sequence"] = obj.Sequence;
                    // Extravalue is written only when the ExtraField setting is non-empty, the
                    // same test SelectTaskCommand uses to include the column. The column itself is
                    // added and removed by AddExtraValueField and DeleteExtraValueField.
                    if (!string.IsNullOrEmpty(RENTERAStatic.objOtherSettings.ExtraField))
                    {
                        cur["Extravalue"] = obj.ExtraValueID;
                    }
                    if (blnflag)
                    {
                        dt.Rows.Add(cur);
                    }
                    // A single adapter write covers both the new-task and edited-task cases.
                    adapter.Update(dt);

                    if (blnflag)
                    {
                        // The generated id is read on the same connection after the insert and
                        // stored back into TaskId.
                        obj.TaskId = objDatabase.GetNewAutoId(cnn);
                    }
                    cnn.Close();
                    return obj;
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// This function checks if the task's Phase, Project or Responsible is deleted
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private bool CheckDependency(cTaskProperties obj)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("CheckDependency", "SyvaNia.cDBOperations"))
                return false;
            try
            {
                bool blnDependency = false;
                // The three tables are listed and each is pinned to one id in WHERE, and the OR
                // clause keeps a combination only if any of the three is flagged deleted. Example:
                // phase 3 is deleted while project 5 and responsible 7 are live, which gives at
                // least one row and a result of true.
                string strSQL = "SELECT * FROM tblResponsible, tblProjects, tblPhases";
                strSQL = strSQL + " WHERE tblPhases.PhaseID = " + obj.PhaseId + " AND tblProjects.ProjectID = " + obj.ProjectID;
                strSQL = strSQL + " AND tblResponsible.ResponsibleID = " + obj.ResponsibleID;
                if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                    strSQL += " AND (((tblPhases.IsDeleted)='True') OR ((tblProjects.IsDeleted)='True') OR ((tblResponsible.IsDeleted)='True'))";
                else
                    strSQL += " AND (((tblPhases.IsDeleted)=True) OR ((tblProjects.IsDeleted)=True) OR ((tblResponsible.IsDeleted)=True))";
                DataTable dt = objDatabase.GetDataTable(strSQL);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        blnDependency = true;
                    }
                }
                // True means at least one referenced phase, project or responsible is
                // soft-deleted. A missing table or no rows gives false.
                return blnDependency;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                // A failed query returns false, which reads as "no deleted dependency".
                return false;
            }
        }

        /// <summary>
        /// This function is for delete Task
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public bool DeleteTaskEntries(cTaskProperties obj)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("DeleteTaskEntries", "SyvaNia.cDBOperations"))
                return false;
            // No usage check runs before this update; the task row is flagged directly.
            try
            {
                bool blnSuccess = false;
                string SQL = null;

                // This uses the same dialect split and one-minute-ahead ModifiedDate as the other
                // soft deletes, so GetLatestTaskEntries with a recent DateModified returns the
                // flagged task.
                if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                    SQL = "update tblTasks set  IsDeleted = 'True', ModifiedDate = " + cCommonFunctions.GetSQLDateFormat(DateTime.Now.AddMinutes(1)) + " where ID = " + obj.TaskId;
                else
                    SQL = "update tblTasks set  IsDeleted = True, ModifiedDate = " + cCommonFunctions.GetAccessDateFormat(DateTime.Now.AddMinutes(1)) + " where ID = " + obj.TaskId;

                int result = objDatabase.ExecuteCommand(SQL);
                // Any result other than 0 is a failure here, with no message box, unlike the
                // phase, project and responsible deletes.
                if (result == 0)
                {
                    blnSuccess = true;
                }
                else
                {
                    blnSuccess = false;
                }
                return blnSuccess;
            }
            catch (OleDbException ex)
            {
                // Only OleDbException is caught in this method. Any other exception thrown while
                // building or running the command reaches the caller.
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>
        /// This function is getting task entries
        /// </summary>
        /// <returns></returns>
        public Dictionary<int, cTaskProperties> GetallTasksEntries()
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("GetallTasksEntries", "SyvaNia.cDBOperations"))
                return null;
            try
            {
                Dictionary<int, cTaskProperties> TasksPro = new Dictionary<int, cTaskProperties>();
                // IsNewDownload true skips the date filter and IncludeDeleted true adds IsDeleted
                // = False. This reads every undeleted task with no ordering, and the date argument
                // is not used in that case.
                string strSQL = SelectTaskCommand(DateTime.Now, true, false, true);
                DataTable dt = objDatabase.GetDataTable(strSQL);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            cTaskProperties objProTask = new cTaskProperties();
                            // Each row gets its own object, mapped by column position in the order
                            // SelectTaskCommand selects.
                            SetDataRowtoTaskObject(dt.Rows[i], objProTask);
                            // Only the first row for each TaskId is kept; a later row with the
                            // same id is dropped.
                            if (!TasksPro.ContainsKey(objProTask.TaskId))
                            {
                                TasksPro.Add(objProTask.TaskId, objProTask);
                            }
                        }
                    }
                }
                else
                {
                    // A null table gives null here, while the GetLatest* readers return an empty
                    // dictionary in the same case.
                    return null;
                }
                return TasksPro;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }


        /// <summary>
        /// This function is getting latest new task.
        /// </summary>
        /// <returns></returns>
        private cTaskProperties GetNewTask()
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("GetNewTask", "SyvaNia.cDBOperations"))
                return null;
            try
            {
                cTaskProperties objProTask = new cTaskProperties();
                // IsTopone adds top 1 and order by id desc, with no date filter and no deleted
                // filter, so the query returns the task with the highest ID.
                String strSQL = SelectTaskCommand(DateTime.Now, true, true, false);
                DataTable dt = objDatabase.GetDataTable(strSQL);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            // top 1 returns at most one row, so the loop maps at most once into
                            // the single object.
                            SetDataRowtoTaskObject(dt.Rows[i], objProTask);
                        }
                    }
                    // When the table has no rows the object comes back unfilled rather than null.
                    // Null means the table itself was missing or an exception occurred.
                    return objProTask;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// This function is for getting new or modified tasks
        /// </summary>
        /// <param name="DateModified"></param>
        /// <param name="IsNewDownload"></param>
        /// <returns></returns>
        public Dictionary<int, cTaskProperties> GetLatestTaskEntries(DateTime DateModified, bool IsNewDownload)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("GetLatestTaskEntries", "SyvaNia.cDBOperations"))
                return null;
            try
            {
                Dictionary<int, cTaskProperties> TasksPro = new Dictionary<int, cTaskProperties>();
                // With IncludeDeleted false, an IsNewDownload of false gives only the ModifiedDate
                // >= DateModified filter, so tasks soft-deleted since then come back with
                // IsDeleted true. IsNewDownload true returns every task, deleted or not.
                string strSQL = SelectTaskCommand(DateModified, IsNewDownload, false, false);
                DataTable dt = objDatabase.GetDataTable(strSQL);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            cTaskProperties objProTask = new cTaskProperties();
                            SetDataRowtoTaskObject(dt.Rows[i], objProTask);
                            // Duplicate ids keep the first mapped row, as in GetallTasksEntries.
                            if (!TasksPro.ContainsKey(objProTask.TaskId))
                            {
                                TasksPro.Add(objProTask.TaskId, objProTask);
                            }
                        }
                    }
                }
                // Zero rows and a null table both give an empty dictionary.
                return TasksPro;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// This function is for getting latests projects
        /// </summary>
        /// <param name="DateModified"></param>
        /// <param name="IsNewDownload"></param>
        /// <returns></returns>
        public Dictionary<int, cProjectProperties> GetLatestProjectEntries(DateTime DateModified, bool IsNewDownload)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("GetLatestProjectEntries", "SyvaNia.cDBOperations"))
                return null;
            try
            {
                Dictionary<int, cProjectProperties> projectDict = new Dictionary<int, cProjectProperties>();
                // With IsNewDownload true, the query returns only undeleted projects ordered by
                // name. With false it returns every project, deleted or not, whose ModifiedDate is
                // at or after DateModified. Example: deleting a project at T writes T+1 min, so a
                // call with DateModified T+30 s still returns it flagged.
                string strSQL = SelectProjectCommand(DateModified, IsNewDownload, false, true);
                DataTable dt = objDatabase.GetDataTable(strSQL);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            cProjectProperties projectpro = new cProjectProperties();
                            SetDataRowtoProjectObject(dt.Rows[i], projectpro);
                            // Projects are keyed by ProjectId; a second row with the same id is
                            // ignored.
                            if (!projectDict.ContainsKey(projectpro.ProjectId))
                            {
                                projectDict.Add(projectpro.ProjectId, projectpro);
                            }
                        }
                    }
                }
                return projectDict;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// This function is for getting latest Extra Field
        /// </summary>
        /// <param name="DateModified"></param>
        /// <param name="IsNewDownload"></param>
        /// <returns></returns>
        public Dictionary<int, cExtraValue> GetLatestExtraFieldEntries(DateTime DateModified, bool IsNewDownload)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("GetLatestExtraFieldEntries", "SyvaNia.cDBOperations"))
                return null;
            try
            {
                Dictionary<int, cExtraValue> extraFieldDict = new Dictionary<int, cExtraValue>();
                // A full download returns undeleted extra-field values ordered by Name. An
                // incremental read returns every row changed at or after DateModified, including
                // soft-deleted ones.
                string strSQL = SelectExtraFieldCommand(DateModified, IsNewDownload, false, true);
                DataTable dt = objDatabase.GetDataTable(strSQL);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            cExtraValue extraFieldpro = new cExtraValue();
                            SetDataRowtoExtraFieldObject(dt.Rows[i], extraFieldpro);
                            // The dictionary key is the extra-field ID, the same value tasks store
                            // in Extravalue.
                            if (!extraFieldDict.ContainsKey(extraFieldpro.ID))
                            {
                                extraFieldDict.Add(extraFieldpro.ID, extraFieldpro);
                            }
                        }
                    }
                }
                return extraFieldDict;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// This function is getting latest Phases.
        /// </summary>
        /// <param name="DateModified"></param>
        /// <param name="IsNewDownload"></param>
        /// <returns></returns>
        public Dictionary<int, cPhaseProperties> GetLatestPhaseEntries(DateTime DateModified, bool IsNewDownload)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("GetLatestPhaseEntries", "SyvaNia.cDBOperations"))
                return null;
            try
            {
                Dictionary<int, cPhaseProperties> phaseDict = new Dictionary<int, cPhaseProperties>();
                // A full download gets undeleted phases and an incremental read gets all phases
                // changed since DateModified. Both come back ordered by Sequence.
                string strSQL = SelectPhaseCommand(DateModified, IsNewDownload, false, true);
                DataTable dt = objDatabase.GetDataTable(strSQL);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            cPhaseProperties phasepro = new cPhaseProperties();
                            // SetDataRowtoPhaseObject fills PhaseOrder, Hide and PhasetoDelete
                            // only when their columns are not null.
                            SetDataRowtoPhaseObject(dt.Rows[i], phasepro);
                            if (!phaseDict.ContainsKey(phasepro.PhaseID))
                            {
                                phaseDict.Add(phasepro.PhaseID, phasepro);
                            }
                        }
                    }
                }
                return phaseDict;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// This function is getting latest Responsibles.
        /// </summary>
        /// <param name="DateModified"></param>
        /// <param name="IsNewDownload"></param>
        /// <returns></returns>
        public Dictionary<int, cResponsibleProperties> GetLatestResponsibleEntries(DateTime DateModified, bool IsNewDownload)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("GetLatestResponsibleEntries", "SyvaNia.cDBOperations"))
                return null;
            try
            {
                Dictionary<int, cResponsibleProperties> responsibleDict = new Dictionary<int, cResponsibleProperties>();

                // A full download gets undeleted responsibles and an incremental read gets all
                // responsibles changed since DateModified. Both are ordered by Name.
                string strSQL = SelectResponsibleCommand(DateModified, IsNewDownload, false, true);
                DataTable dt = objDatabase.GetDataTable(strSQL);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        for (int i = 0; i < dt.Rows.Count; i++)
                        {
                            cResponsibleProperties responsiblepro = new cResponsibleProperties();
                            SetDataRowtoResponsibleObject(dt.Rows[i], responsiblepro);
                            // The first row for each ResponsibleId wins; later duplicates are
                            // skipped.
                            if (!responsibleDict.ContainsKey(responsiblepro.ResponsibleId))
                            {
                                responsibleDict.Add(responsiblepro.ResponsibleId, responsiblepro);
                            }
                        }
                    }
                }
                return responsibleDict;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        #region Settings
        /// <summary>
        /// Doubles single quotes so a value can be placed inside a quoted SQL literal
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlValue(string value)
        {
            // Example: it's becomes it''s, so the quote stays inside the literal. A null value
            // becomes an empty string, so a null key or value is stored and matched as ''.
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// This function is for create and edit Settings
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public bool AddSettings(string strKey, string strValue)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("AddSettings", "SyvaNia.cDBOperations"))
                return false;

            bool success = false;

            // The lookup decides between insert and update. If CheckSettingsInfo fails or is gated
            // off it returns false, and the insert path is taken.
            bool ispresent = CheckSettingsInfo(strKey);
            if (!ispresent)
            {
                try
                {
                    string SQL = "INSERT INTO tblSettings([Key],[Value]) Values";
                    // SQL Server literals get the N prefix so the text is sent as Unicode. Both
                    // key and value are escaped before they are placed between quotes.
                    if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                        SQL += "(N'" + EscapeSqlValue(strKey) + "',N'" + EscapeSqlValue(strValue) + "')";
                    else
                        SQL += "('" + EscapeSqlValue(strKey) + "','" + EscapeSqlValue(strValue) + "')";

                    var result = objDatabase.ExecuteCommand(SQL);
                    // A result of 0 is success. Any other result leaves success false without a
                    // report.
                    if (result == 0)
                    {
                        success = true;
                    }

                }
                catch (OleDbException ex)
                {
                    // Only OleDbException is caught around the insert; other exceptions reach the
                    // caller.
                    taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                    success = false;
                }
            }
            else
            {
                // An existing key is handed to EditSettings, and its result is returned unchanged.
                success = EditSettings(strKey, strValue);
            }
            return success;
        }

        /// <summary>
        /// This function is for editing settings.
        /// </summary>
        /// <param name="strKey"></param>
        /// <param name="strValue"></param>
        /// <returns></returns>
        public bool EditSettings(string strKey, string strValue)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("EditSettings", "SyvaNia.cDBOperations"))
                return false;
            try
            {
                bool blnSuccess = false;
                String strSQL = "";
                if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                {
                    // This updates [Value] for the matching [Key], with Unicode literals on SQL
                    // Server and plain literals otherwise. Both parts are escaped.
                    strSQL = "update tblSettings set [Value]=N'" + EscapeSqlValue(strValue) + "'";
                    strSQL = strSQL + " where [Key] =N'" + EscapeSqlValue(strKey) + "'";
                }
                else
                {
                    strSQL = "update tblSettings set [Value]='" + EscapeSqlValue(strValue) + "'";
                    strSQL = strSQL + " where [Key] ='" + EscapeSqlValue(strKey) + "'";
                }
                int res = objDatabase.ExecuteCommand(strSQL);
                // As with the other commands, only 0 counts as success. The number of matched rows
                // is not checked here.
                if (res == 0)
                {
                    blnSuccess = true;
                }
                return blnSuccess;
            }
            catch (OleDbException ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>
        /// This function is for delete settings.
        /// </summary>
        /// <returns></returns>
        public bool DeleteSettings(string key)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("DeleteSettings", "SyvaNia.cDBOperations"))
                return false;
            try
            {
                bool blnSuccess = false;
                // The same quoted literal is used for both backends, without the N prefix; the key
                // is escaped first.
                string SQL = "delete from tblSettings where [Key] = '" + EscapeSqlValue(key) + "'";
                int result = objDatabase.ExecuteCommand(SQL);
                if (result == 0)
                {
                    blnSuccess = true;
                }
                return blnSuccess;
            }
            catch (OleDbException ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>
        /// This function is for reading settings.
        /// </summary>
        /// <returns></returns>
        public string GetSettings(string ID)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("GetSettings", "SyvaNia.cDBOperations"))
                return "";
            try
            {
                string otherdetails = "";
                // This overload returns one value by key. It shares the gate name "GetSettings"
                // with the overload that reads the whole table.
                string strSQL = "select [Key], [Value] from tblSettings where [Key] = '" + EscapeSqlValue(ID) + "'";
                DataTable dt = objDatabase.GetDataTable(strSQL);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        // The value is cast with (string), so a DBNull value throws
                        // InvalidCastException. The catch then returns an empty string, the same
                        // result as a missing key.
                        otherdetails = (string)dt.Rows[0][1];
                    }
                }
                return otherdetails;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }

        /// <summary>
        /// Reports whether tblSettings holds a row with this key. A failed query counts as absent,
        /// which sends AddSettings down the insert path.
        /// </summary>
        public bool CheckSettingsInfo(string ID)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("CheckSettingsInfo", "SyvaNia.cDBOperations"))
                return false;
            try
            {
                bool otherdetails = false;
                // The key is escaped and quoted without the N prefix, whichever backend is in use.
                string strSQL = "select [Key], [Value] from tblSettings where [Key] = '" + EscapeSqlValue(ID) + "'";
                DataTable dt = objDatabase.GetDataTable(strSQL);
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        otherdetails = true;
                    }
                }
                return otherdetails;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// This function is for executing SQL commands
        /// </summary>
        /// <returns></returns>
        public bool excuteSQLCommands(string[] SQLCommand)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("excuteSQLCommands", "SyvaNia.cDBOperations"))
                return false;
            try
            {
                // The array is passed whole to the helper, and the helper's bool comes back
                // unchanged. An exception becomes false.
                return objDatabase.excuteSQLCommands(SQLCommand);
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>
        /// Runs one command text through the ExecuteCommand overload that takes a true second
        /// argument and returns a bool. It passes "excuteSQLCommands" to LogAndCheck, so this
        /// method and the array version share one gate name.
        /// </summary>
        public bool excuteSQLCommand(string SQLCommand)
        {
            bool blnsuccess = false;
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("excuteSQLCommands", "SyvaNia.cDBOperations"))
                return blnsuccess;
            try
            {
                // blnsuccess keeps its false value when the helper throws, because the catch only
                // reports the exception.
                blnsuccess = objDatabase.ExecuteCommand(SQLCommand, true);
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
            }

            return blnsuccess;
        }

        /// <summary>
        /// Asks the helper to verify tblProjects, tblPhases and tblTasks; what counts as verified
        /// is decided by objDatabase.VerifyDataBase. Only OleDbException is turned into false.
        /// </summary>
        public bool VerifyDataBase()
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("VerifyDataBase", "SyvaNia.cDBOperations"))
                return false;
            try
            {
                // The list holds only the three core tables. tblExtraField is checked separately
                // through VerifyTable.
                List<string> tbls = new List<string>();
                tbls.Add("tblProjects");
                tbls.Add("tblPhases");
                tbls.Add("tblTasks");
                return objDatabase.VerifyDataBase(tbls);
            }
            catch (OleDbException ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        #endregion Public Function

        #region Internal Function

        /// <summary>
        /// Builds the task SELECT, and its column order fixes the positions SetDataRowtoTaskObject
        /// reads: ID at 0 through Sequence at 18, then Extravalue at 19. IsNewDownload false adds
        /// the ModifiedDate filter, IncludeDeleted true adds IsDeleted = False, and IsTopone adds
        /// top 1 with order by id desc. Callers in this class set at most one of the two filters.
        /// </summary>
        private String SelectTaskCommand(DateTime DateModified, bool IsNewDownload, bool IsTopone, bool IncludeDeleted)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("SelectTaskCommand", "SyvaNia.cDBOperations"))
                return "";
            try
            {
                String strSQL = "";
                strSQL = "select  ";
                if (IsTopone)
                {
                    // top 1 is paired with the order by id desc added at the end, so the row kept
                    // is the one with the highest id.
                    strSQL = strSQL + "top 1 ";
                }
                strSQL = strSQL + "  ID, Subject, Assignto, StartDate, DueDate, ModifiedDate, TaskStatus, Priority, ";
                strSQL = strSQL + " CompletedInPercent, DateCompleted, TotalworkInHrs, ActualworkInHrs, Completed, TaskDescription, ";
                strSQL = strSQL + " IsDeleted, Createdby, PhaseID, ProjectID,Sequence";
                // Extravalue is selected only under the same ExtraField test that guards the write
                // in AddEditTaskEntries.
                if (!String.IsNullOrEmpty(RENTERAStatic.objOtherSettings.ExtraField))
                {
                    strSQL = strSQL + ",Extravalue";
                }
                strSQL = strSQL + " from tblTasks ";
                if (!IsNewDownload)
                {
                    if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                        strSQL = strSQL + " where ModifiedDate >= " + cCommonFunctions.GetSQLDateFormat(DateModified);
                    else
                        strSQL = strSQL + " where ModifiedDate >= " + cCommonFunctions.GetAccessDateFormat(DateModified);
                }
                if (IncludeDeleted)
                {
                    // This filter keeps only rows not flagged as deleted, on each backend's
                    // boolean literal.
                    if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                        strSQL = strSQL + "  where IsDeleted = 'False'";
                    else
                        strSQL = strSQL + "  where IsDeleted = False";
                }
                if (IsTopone)
                {
                    strSQL = strSQL + " order by id desc";
                }
                return strSQL;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }

        /// <summary>
        /// This function is for getting command text to collect pahses
        /// </summary>
        /// <param name="DateModified"></param>
        /// <param name="IsNewDownload"></param>
        /// <param name="IsTopone"></param>
        /// <param name="IncludeDeleted"></param>
        /// <returns></returns>
        private string SelectPhaseCommand(DateTime DateModified, bool IsNewDownload, bool IsTopone, bool IncludeDeleted)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("SelectPhaseCommand", "SyvaNia.cDBOperations"))
                return "";
            try
            {
                String strSQL = "";

                strSQL = "select  ";
                if (IsTopone)
                {
                    strSQL = strSQL + "top 1 ";
                }
                // These eight columns are read back by position in SetDataRowtoPhaseObject, with
                // PhaseID at 0 and blnPhaseDeleteTo at 7.
                strSQL = strSQL + "  PhaseID, PhaseCaption, PhaseDesc, ModifiedDate, IsDeleted,Sequence, blnHide, blnPhaseDeleteTo ";
                strSQL = strSQL + "from tblPhases ";


                // The two ifs test IsNewDownload both ways, so exactly one WHERE is added.
                // Incremental reads filter by date and keep deleted rows, while full downloads
                // drop deleted rows.
                if (!IsNewDownload)
                {
                    if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                        strSQL = strSQL + " where ModifiedDate >= " + cCommonFunctions.GetSQLDateFormat(DateModified);
                    else
                        strSQL = strSQL + " where ModifiedDate >= " + cCommonFunctions.GetAccessDateFormat(DateModified);
                }
                if (IsNewDownload)
                {
                    if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                        strSQL = strSQL + "  where IsDeleted = 'False'";
                    else
                        strSQL = strSQL + "  where IsDeleted = False";
                }
                if (IsTopone)
                {
                    strSQL = strSQL + " order by PhaseID desc";
                }
                else
                {
                    // Ordering by Sequence returns phases in the order saved from PhaseOrder.
                    strSQL = strSQL + " order by Sequence ";
                }
                return strSQL;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }

        /// <summary>
        /// This function is for getting command text to collect Extra Field
        /// </summary>
        /// <param name="DateModified"></param>
        /// <param name="IsNewDownload"></param>
        /// <param name="IsTopone"></param>
        /// <param name="IncludeDeleted"></param>
        /// <returns></returns>
        private string SelectExtraFieldCommand(DateTime DateModified, bool IsNewDownload, bool IsTopone, bool IncludeDeleted)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("SelectExtraFieldCommand", "SyvaNia.cDBOperations"))
                return "";
            try
            {
                String strSQL = "";

                strSQL = "select  ";
                if (IsTopone)
                {
                    strSQL = strSQL + "top 1 ";
                }
                // These four columns map to positions 0 to 3 in SetDataRowtoExtraFieldObject.
                strSQL = strSQL + "  ID,Name, ModifiedDate, IsDeleted ";
                strSQL = strSQL + "from tblExtraField ";


                if (!IsNewDownload)
                {
                    // An incremental read includes soft-deleted values, so a deletion reaches the
                    // caller as a row with IsDeleted true.
                    if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                        strSQL = strSQL + " where ModifiedDate >= " + cCommonFunctions.GetSQLDateFormat(DateModified);
                    else
                        strSQL = strSQL + " where ModifiedDate >= " + cCommonFunctions.GetAccessDateFormat(DateModified);
                }
                if (IsNewDownload)
                {
                    if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                        strSQL = strSQL + "  where IsDeleted = 'False'";
                    else
                        strSQL = strSQL + "  where IsDeleted = False";
                }
                if (IsTopone)
                {
                    strSQL = strSQL + " order by ID desc";
                }
                else
                {
                    // Extra-field values come back alphabetically unless only the newest one is
                    // requested.
                    strSQL = strSQL + " order by Name ";
                }
                return strSQL;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }

        /// <summary>
        /// This function is for getting command text to collect Projects
        /// </summary>
        /// <param name="DateModified"></param>
        /// <param name="IsNewDownload"></param>
        /// <param name="IsTopone"></param>
        /// <param name="IncludeDeleted"></param>
        /// <returns></returns>
        private String SelectProjectCommand(DateTime DateModified, bool IsNewDownload, bool IsTopone, bool IncludeDeleted)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("SelectProjectCommand", "SyvaNia.cDBOperations"))
                return "";
            try
            {
                String strSQL = "";

                strSQL = "select  ";
                if (IsTopone)
                {
                    strSQL = strSQL + "top 1 ";
                }
                // These nine columns map to positions 0 to 8 in SetDataRowtoProjectObject, with
                // blnHide last.
                strSQL = strSQL + "  ProjectID, ProjectName, ProjectDesc,StartDate,CompletedDate,ModifiedDate,IsDeleted,ColorCode,blnHide ";
                strSQL = strSQL + "from tblProjects ";


                if (!IsNewDownload)
                {
                    if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                        strSQL = strSQL + " where ModifiedDate >= " + cCommonFunctions.GetSQLDateFormat(DateModified);
                    else
                        strSQL = strSQL + " where ModifiedDate >= " + cCommonFunctions.GetAccessDateFormat(DateModified);
                }
                // A full download excludes deleted projects. The incremental branch above has no
                // IsDeleted filter.
                if (IsNewDownload)
                {
                    if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                        strSQL = strSQL + "  where IsDeleted = 'False'";
                    else
                        strSQL = strSQL + "  where IsDeleted = False";
                }
                if (IsTopone)
                {
                    strSQL = strSQL + " order by ProjectID desc";
                }
                else
                {
                    // Projects are ordered by name, and the reading method keeps that first-seen
                    // order per id.
                    strSQL = strSQL + " order by ProjectName";
                }
                return strSQL;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }

        /// <summary>
        /// This function is for getting command text to collect Responsibles
        /// </summary>
        /// <param name="DateModified"></param>
        /// <param name="IsNewDownload"></param>
        /// <param name="IsTopone"></param>
        /// <param name="IncludeDeleted"></param>
        /// <returns></returns>
        private String SelectResponsibleCommand(DateTime DateModified, bool IsNewDownload, bool IsTopone, bool IncludeDeleted)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("SelectResponsibleCommand", "SyvaNia.cDBOperations"))
                return "";
            try
            {
                String strSQL = "";

                strSQL = "select  ";
                if (IsTopone)
                {
                    strSQL = strSQL + "top 1 ";
                }
                // These seven columns map to positions 0 to 6 in SetDataRowtoResponsibleObject.
                strSQL = strSQL + "  ResponsibleID,Name,Email,ModifiedDate,IsDeleted,ColorCode,blnHide ";
                strSQL = strSQL + "from tblResponsible ";

                if (!IsNewDownload)
                {
                    if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                        strSQL = strSQL + " where ModifiedDate >= " + cCommonFunctions.GetSQLDateFormat(DateModified);
                    else
                        strSQL = strSQL + " where ModifiedDate >= " + cCommonFunctions.GetAccessDateFormat(DateModified);
                }
                // A full download returns only live responsibles; an incremental read returns all
                // rows changed since the cutoff.
                if (IsNewDownload)
                {
                    if (objConnType == taltadex.cConnectionInfo.DBConnectionType.MSSqlServer)
                        strSQL = strSQL + "  where IsDeleted = 'False'";
                    else
                        strSQL = strSQL + "  where IsDeleted = False";
                }
                if (IsTopone)
                {
                    strSQL = strSQL + " order by ResponsibleID desc";
                }
                else
                {
                    // Responsibles are ordered by Name unless the newest one is requested by id.
                    strSQL = strSQL + " order by Name";
                }
                return strSQL;
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return "";
            }
        }

        /// <summary>
        /// This function is for setting DataRow to Task Class
        /// </summary>
        /// <param name="objrow"></param>
        /// <param name="objProTask"></param>
        private void SetDataRowtoTaskObject(DataRow objrow, cTaskProperties objProTask)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("SetDataRowtoTaskObject", "SyvaNia.cDBOperations"))
                return;
            try
            {
                // Columns are read by position, so this order must match the select list built in
                // SelectTaskCommand.
                objProTask.TaskId = Convert.ToInt32(objrow[0]);
                objProTask.Task_Name = objrow[1].ToString();
                objProTask.ResponsibleID = Convert.ToInt32(objrow[2]);
                // The dates are cast directly: a save stores a date in each (GetValidDate).
                objProTask.StartDate = (DateTime)objrow[3];
                objProTask.DueDate = (DateTime)objrow[4];
                objProTask.ModifiedDate = (DateTime)objrow[5];
                // Numeric columns go through Convert.ToInt32, so a DBNull in any of them throws
                // and ends the mapping at that point.
                objProTask.TaskStatus = Convert.ToInt32(objrow[6]);
                objProTask.Priority = Convert.ToInt32(objrow[7]);
                objProTask.CompletedInpercent = Convert.ToInt32(objrow[8]);
                objProTask.DateCompleted = (DateTime)objrow[9];
                objProTask.TotalworkInHrs = Convert.ToInt32(objrow[10]);
                objProTask.ActualworkInHrs = Convert.ToInt32(objrow[11]);
                objProTask.Completed = Convert.ToInt32(objrow[12]);
                objProTask.Task_Body = objrow[13].ToString();
                // IsDeleted is converted to a bool for both backends' stored forms that
                // Convert.ToBoolean accepts.
                objProTask.IsDeleted = Convert.ToBoolean(objrow[14]);
                objProTask.Createdby = objrow[15].ToString();
                objProTask.PhaseId = Convert.ToInt32(objrow[16]);
                objProTask.ProjectID = Convert.ToInt32(objrow[17]);
                // Sequence is read as a double. A DBNull or unconvertible value becomes 0 without
                // stopping the rest of the mapping.
                try
                {
                    objProTask.Sequence = Convert.ToDouble(objrow[18]);
                }
                catch
                {
                    objProTask.Sequence = 0;
                }
                // When the ExtraField setting is empty the select has no twentieth column, so
                // objrow[19] throws and ExtraValueID becomes 0.
                try
                {
                    objProTask.ExtraValueID = Convert.ToInt32(objrow[19]);
                }
                catch
                {
                    objProTask.ExtraValueID = 0;
                }
            }
            catch (Exception ex)
            {
                // A failure among the earlier reads stops at that column. Fields before it keep
                // their new values, the rest keep whatever the object had, and the caller still
                // stores the object.
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// This function is for setting DataRow to Phase Class
        /// </summary>
        /// <param name="objDataRow"></param>
        /// <param name="objPhasePro"></param>
        private void SetDataRowtoPhaseObject(DataRow objDataRow, cPhaseProperties objPhasePro)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("SetDataRowtoPhaseObject", "SyvaNia.cDBOperations"))
                return;
            try
            {
                objPhasePro.PhaseID = Convert.ToInt32(objDataRow[0]);
                // Each column is checked against DBNull before conversion. Null text becomes an
                // empty string, so a null caption or description does not abort the mapping.
                if (!(objDataRow[1] == System.DBNull.Value))
                {
                    objPhasePro.PhaseCaption = objDataRow[1].ToString();
                }
                else
                {
                    objPhasePro.PhaseCaption = "";
                }
                if (!(objDataRow[2] == System.DBNull.Value))
                {
                    objPhasePro.PhaseDesc = objDataRow[2].ToString();
                }
                else
                {
                    objPhasePro.PhaseDesc = "";
                }

                if (!(objDataRow[3] == System.DBNull.Value))
                {
                    objPhasePro.ModifiedDate = (DateTime)objDataRow[3];
                }
                else
                {
                    // A null ModifiedDate is replaced with the current UTC time rather than
                    // failing the cast.
                    objPhasePro.ModifiedDate = DateTime.UtcNow;
                }

                if (!(objDataRow[4] == System.DBNull.Value))
                {
                    objPhasePro.IsDeleted = Convert.ToBoolean(objDataRow[4]);
                }
                else
                {
                    objPhasePro.IsDeleted = false;
                }
                // PhaseOrder, Hide and PhasetoDelete are left untouched when null, so a new object
                // keeps its own defaults for them.
                if (!(objDataRow[5] == System.DBNull.Value))
                {
                    objPhasePro.PhaseOrder = Convert.ToInt32(objDataRow[5]);
                }
                if (!(objDataRow[6] == System.DBNull.Value))
                {
                    objPhasePro.Hide = Convert.ToBoolean(objDataRow[6]);
                }
                if (!(objDataRow[7] == System.DBNull.Value))
                {
                    objPhasePro.PhasetoDelete = Convert.ToBoolean(objDataRow[7]);
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// This function is for setting DataRow to Project Class
        /// </summary>
        /// <param name="objDataRow"></param>
        /// <param name="objProjectPro"></param>
        private void SetDataRowtoProjectObject(DataRow objDataRow, cProjectProperties objProjectPro)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("SetDataRowtoProjectObject", "SyvaNia.cDBOperations"))
                return;
            try
            {
                // The id is converted without a DBNull check, so a null id throws and the object
                // is left unfilled.
                objProjectPro.ProjectId = Convert.ToInt32(objDataRow[0]);
                if (!(objDataRow[1] == System.DBNull.Value))
                {
                    objProjectPro.ProjectName = objDataRow[1].ToString();
                }
                else
                {
                    objProjectPro.ProjectName = "";
                }
                if (!(objDataRow[2] == System.DBNull.Value))
                {
                    objProjectPro.ProjectDescription = objDataRow[2].ToString();
                }
                else
                {
                    objProjectPro.ProjectDescription = "";
                }

                // A null start or completion date becomes the current UTC time instead of throwing
                // on the cast.
                if (!(objDataRow[3] == System.DBNull.Value))
                {
                    objProjectPro.ProjectStartDate = (DateTime)objDataRow[3];
                }
                else
                {
                    objProjectPro.ProjectStartDate = DateTime.UtcNow;
                }

                if (!(objDataRow[4] == System.DBNull.Value))
                {
                    objProjectPro.ProjectCompletedDate = (DateTime)objDataRow[4];
                }
                else
                {
                    objProjectPro.ProjectCompletedDate = DateTime.UtcNow;
                }

                if (!(objDataRow[5] == System.DBNull.Value))
                {
                    objProjectPro.ModifiedDate = (DateTime)objDataRow[5];
                }
                else
                {
                    objProjectPro.ModifiedDate = DateTime.UtcNow;
                }

                if (!(objDataRow[6] == System.DBNull.Value))
                {
                    objProjectPro.IsDeleted = Convert.ToBoolean(objDataRow[6]);
                }
                else
                {
                    objProjectPro.IsDeleted = false;
                }

                // A null color becomes an empty string, matching what AddEditProjectEntries writes
                // for a blank color.
                if (!(objDataRow[7] == System.DBNull.Value))
                {
                    objProjectPro.ColorCode = objDataRow[7].ToString();
                }
                else
                {
                    objProjectPro.ColorCode = "";
                }
                // Hide is set only when blnHide is not null; otherwise the object's existing value
                // stays.
                if (!(objDataRow[8] == System.DBNull.Value))
                {
                    objProjectPro.Hide = Convert.ToBoolean(objDataRow[8]);
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// This function is for setting DataRow to Extra Field Class
        /// </summary>
        /// <param name="objDataRow"></param>
        /// <param name="objExtraValuePro"></param>
        private void SetDataRowtoExtraFieldObject(DataRow objDataRow, cExtraValue objExtraValuePro)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("SetDataRowtoExtraFieldObject", "SyvaNia.cDBOperations"))
                return;
            try
            {
                // Positions 0 to 3 follow SelectExtraFieldCommand: ID, Name, ModifiedDate,
                // IsDeleted.
                objExtraValuePro.ID = Convert.ToInt32(objDataRow[0]);
                if (!(objDataRow[1] == System.DBNull.Value))
                {
                    objExtraValuePro.Name = objDataRow[1].ToString();
                }
                else
                {
                    objExtraValuePro.Name = "";
                }


                // A null ModifiedDate falls back to the current UTC time.
                if (!(objDataRow[2] == System.DBNull.Value))
                {
                    objExtraValuePro.ModifiedDate = (DateTime)objDataRow[2];
                }
                else
                {
                    objExtraValuePro.ModifiedDate = DateTime.UtcNow;
                }

                if (!(objDataRow[3] == System.DBNull.Value))
                {
                    objExtraValuePro.IsDeleted = Convert.ToBoolean(objDataRow[3]);
                }
                else
                {
                    objExtraValuePro.IsDeleted = false;
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// This function is for setting DataRow to Responsible Class
        /// </summary>
        /// <param name="objDataRow"></param>
        /// <param name="objResponsiblePro"></param>
        private void SetDataRowtoResponsibleObject(DataRow objDataRow, cResponsibleProperties objResponsiblePro)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("SetDataRowtoResponsibleObject", "SyvaNia.cDBOperations"))
                return;
            try
            {
                // Positions 0 to 6 follow SelectResponsibleCommand: id, Name, Email, ModifiedDate,
                // IsDeleted, ColorCode, blnHide.
                objResponsiblePro.ResponsibleId = Convert.ToInt32(objDataRow[0]);
                if (!(objDataRow[1] == System.DBNull.Value))
                {
                    objResponsiblePro.ResponsibleName = objDataRow[1].ToString();
                }
                else
                {
                    objResponsiblePro.ResponsibleName = "";
                }
                if (!(objDataRow[2] == System.DBNull.Value))
                {
                    objResponsiblePro.ResponsibleEmail = objDataRow[2].ToString();
                }
                else
                {
                    objResponsiblePro.ResponsibleEmail = "";
                }


                // A null ModifiedDate falls back to the current UTC time, and a null IsDeleted is
                // read as false.
                if (!(objDataRow[3] == System.DBNull.Value))
                {
                    objResponsiblePro.ModifiedDate = (DateTime)objDataRow[3];
                }
                else
                {
                    objResponsiblePro.ModifiedDate = DateTime.UtcNow;
                }

                if (!(objDataRow[4] == System.DBNull.Value))
                {
                    objResponsiblePro.IsDeleted = Convert.ToBoolean(objDataRow[4]);
                }
                else
                {
                    objResponsiblePro.IsDeleted = false;
                }

                if (!(objDataRow[5] == System.DBNull.Value))
                {
                    objResponsiblePro.ColorCode = objDataRow[5].ToString();
                }
                else
                {
                    objResponsiblePro.ColorCode = "";
                }
                // Hide is changed only when blnHide holds a value.
                if (!(objDataRow[6] == System.DBNull.Value))
                {
                    objResponsiblePro.Hide = Convert.ToBoolean(objDataRow[6]);
                }
            }
            catch (Exception ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        #endregion Internal Function

        /// <summary>
        /// Asks the helper to verify a list holding tblExtraField, using the same VerifyDataBase
        /// call as the core-table check. Only OleDbException is turned into false.
        /// </summary>
        public bool VerifyTable(string tableName)
        {
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("VerifyTable", "SyvaNia.cDBOperations"))
                return false;
            try
            {
                List<string> tbls = new List<string>();
                tbls.Add("tblExtraField");
                return objDatabase.VerifyDataBase(tbls);
            }
            catch (OleDbException ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>
        /// This function is for create Table
        /// </summary>
        /// <returns></returns>
        public bool CreateTable(string tableSQL)
        {
            // The result stays false unless the command returns 0.
            bool blnSuccess = false;
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("CreateTable", "SyvaNia.cDBOperations"))
                return false;
            try
            {
                // tableSQL is executed exactly as given, with no escaping or dialect handling in
                // this method.
                var result = objDatabase.ExecuteCommand(tableSQL);
                if (result == 0)
                {
                    blnSuccess = true;
                }
            }
            catch (OleDbException ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return blnSuccess;
        }


        /// <summary>
        /// This function is for adding the Extra value column to the task table
        /// </summary>
        /// <returns></returns>
        public bool AddExtraValueField()
        {
            // The result is true only when the helper reports the column was added.
            bool blnSuccess = false;
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("AddExtraValueField", "SyvaNia.cDBOperations"))
                return false;
            try
            {
                // Adds a column named Extravalue of the helper's Short type to tblTasks and passes
                // the connection type along. Task saves and reads use the column only while the
                // ExtraField setting is non-empty.
                if (objDatabase.AddNewFields("tblTasks", "Extravalue", taltadex.cCommonFunctions.MSAccessDatabaseType.Short, objConnType))
                {
                    blnSuccess = true;
                }
            }
            catch (OleDbException ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return blnSuccess;
        }



        /// <summary>
        /// This function is for removing the Extra value column from the task table
        /// </summary>
        /// <returns></returns>
        public bool DeleteExtraValueField()
        {
            // The result is true only when the helper reports the column was removed.
            bool blnSuccess = false;
            // Logging and Check if function shall be executed
            if (!cCommonFunctions.LogAndCheck("DeleteExtraValueField", "SyvaNia.cDBOperations"))
                return false;
            try
            {
                // Removes Extravalue from tblTasks through the helper, passing the same type and
                // connection type used when it was added. Only OleDbException is caught; other
                // exceptions reach the caller.
                if (objDatabase.DeleteColumn("tblTasks", "Extravalue", taltadex.cCommonFunctions.MSAccessDatabaseType.Short, objConnType))
                {
                    blnSuccess = true;
                }
            }
            catch (OleDbException ex)
            {
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return blnSuccess;
        }
    }
}
