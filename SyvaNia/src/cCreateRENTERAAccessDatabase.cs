using System;
using System.IO;
using System.Diagnostics;

namespace SyvaNia
{
    /// <summary>
    /// Builds the Access schema for the task board: four parent tables and tblTasks, which links to
    /// three of them. It can also build a separate flat report database.
    /// </summary>
    public class cCreateRENTERAAccessDatabase
    {
        /// <summary>
        /// This is the same file name that CreateDatabaseReport appends to its folder path.
        /// </summary>
        public const string DBName = "KanbanTaskManager.mdb";
        /// <summary>
        /// Creates the Kanban Task Manager database builder.
        /// </summary>
        /// <param name="Is64Bit">If the machine is 64 bit machine.</param>
        public cCreateRENTERAAccessDatabase(bool Is64Bit)
        {
            _Is64Bit = Is64Bit;
        }
        private bool _Is64Bit;
        
        /// <summary>
        /// -Returns true if creat is succssed.
        /// -Creates Kanban Task Manager MS Access database.
        /// </summary>
        public bool CreateDatabase(string strPath)
        {
            //Logging.
            if (!taltadex.cCommonFunctions.LogAndCheck("CreateDatabase",
                "SyvaNia.cCreateRENTERAAccessDatabase", "", ""))
                return false;
            // Any exception during creation is passed to the error handler and the method returns
            // false, which leaves whatever part of the database was already built.
            try
            {
                // The key and column calls below name no table, so each one goes with the table
                // most recently passed to CreateTable. Keep every key and column call after its
                // own CreateTable and before the next one.
                taltadex.cCreateAccessDataBase objAccDB = new taltadex.cCreateAccessDataBase();
                //Create empty database at the given path.
                objAccDB.CreateAccessDataBase(strPath);

                #region Create table tblResponsible
                //Create table at db on path.
                objAccDB.CreateTable("tblResponsible");
                //Create Primary Key.
                objAccDB.CreatePrimaryAutoIncrementKey("ResponsibleID", "ResponsibleID",
                        "ResponsibleIDPrimaryKey");

                //Create columns...
                
                //<col name="Name" type="text" allow-zero-length="false" nullable="false" length="255"/>
                objAccDB.CreateColumn("Name", "Name",
                    taltadex.cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                //<col name="Email" type="text" allow-zero-length="false" nullable="false" length="255"/>
                objAccDB.CreateColumn("Email", "Email",
                    taltadex.cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                //<col name="ModifiedDate" type="datetime" nullable="false"/>
                objAccDB.CreateColumn("ModifiedDate", "ModifiedDate", taltadex.cCommonFunctions.MSAccessDatabaseType.dbDate, 0, false);
                //<col name="IsDeleted" type="bit" nullable="false"/>
                objAccDB.CreateColumn("IsDeleted", "IsDeleted",
                    taltadex.cCommonFunctions.MSAccessDatabaseType.dbBoolean, 0, false);
                //<col name="ColorCode" type="text" allow-zero-length="false" nullable="false" length="255"/>
                objAccDB.CreateColumn("ColorCode", "ColorCode", taltadex.cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                //<col name="blnHide" type="bit" nullable="false"/>
                objAccDB.CreateColumn("blnHide", "blnHide", taltadex.cCommonFunctions.MSAccessDatabaseType.dbBoolean, 0, false);
                #endregion Create table tblResponsible


                #region Create table tblPhases
                //Create table at db on path.
                objAccDB.CreateTable("tblPhases");
                //Create Primary Key.
                objAccDB.CreatePrimaryAutoIncrementKey("PhaseID", "PhaseID", "PhaseIDPrimaryKey");

                //Create columns...
                
                //<col name="PhaseCaption" type="text" allow-zero-length="false" nullable="false" length="255"/>
                objAccDB.CreateColumn("PhaseCaption", "PhaseCaption", taltadex.cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                //<col name="PhaseDesc" type="memo" allow-zero-length="true" nullable="true" length="0"/>
                objAccDB.CreateColumn("PhaseDesc", "PhaseDesc", taltadex.cCommonFunctions.MSAccessDatabaseType.dbMemo, 0, true);
                //<col name="ModifiedDate" type="datetime" nullable="false"/>
                objAccDB.CreateColumn("ModifiedDate", "ModifiedDate", taltadex.cCommonFunctions.MSAccessDatabaseType.dbDate, 0, false);
                //<col name="IsDeleted" type="bit" nullable="false"/>
                objAccDB.CreateColumn("IsDeleted", "IsDeleted", taltadex.cCommonFunctions.MSAccessDatabaseType.dbBoolean, 0, false);
                //<col name="Sequence" type="int" allow-zero-length="false" nullable="true" length="0"/>
                objAccDB.CreateColumn("Sequence", "Sequence", taltadex.cCommonFunctions.MSAccessDatabaseType.dbInteger, 0, true);
                //<col name="blnHide" type="bit" nullable="false"/>
                objAccDB.CreateColumn("blnHide", "blnHide", taltadex.cCommonFunctions.MSAccessDatabaseType.dbBoolean, 0, false);
                //<col name="blnPhaseDeleteTo" type="bit" nullable="false"/>
                objAccDB.CreateColumn("blnPhaseDeleteTo", "blnPhaseDeleteTo", taltadex.cCommonFunctions.MSAccessDatabaseType.dbBoolean, 0, false);

                #endregion Create table tblPhases

                #region Create table projects.
                //Create table at db on path.
                objAccDB.CreateTable("tblProjects");
                //Create Primary Key.
                objAccDB.CreatePrimaryAutoIncrementKey("ProjectID", "ProjectID",
                        "ProjectIDPrimaryKey");

                //Create columns...
                
                //<col name="ProjectName" type="text" allow-zero-length="false" nullable="false" length="255"/>
                objAccDB.CreateColumn("ProjectName", "ProjectName",
                        taltadex.cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                //<col name="ProjectDesc" type="memo" allow-zero-length="true" nullable="true" length="0"/>
                objAccDB.CreateColumn("ProjectDesc", "ProjectDesc",
                        taltadex.cCommonFunctions.MSAccessDatabaseType.dbMemo, 0, true);
                //<col name="StartDate" type="datetime" nullable="false"/>
                objAccDB.CreateColumn("StartDate", "StartDate",
                        taltadex.cCommonFunctions.MSAccessDatabaseType.dbDate, 0, false);
                //<col name="CompletedDate" type="datetime" nullable="false"/>
                objAccDB.CreateColumn("CompletedDate", "CompletedDate",
                        taltadex.cCommonFunctions.MSAccessDatabaseType.dbDate, 0, false);
                //<col name="ModifiedDate" type="datetime" nullable="false"/>
                objAccDB.CreateColumn("ModifiedDate", "ModifiedDate",
                        taltadex.cCommonFunctions.MSAccessDatabaseType.dbDate, 0, false);
                //<col name="IsDeleted" type="bit" nullable="false"/>
                objAccDB.CreateColumn("IsDeleted", "IsDeleted",
                        taltadex.cCommonFunctions.MSAccessDatabaseType.dbBoolean, 0, false);
                //<col name="ColorCode" type="text" allow-zero-length="false" nullable="false" length="255"/>
                objAccDB.CreateColumn("ColorCode", "ColorCode", taltadex.cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                //<col name="blnHide" type="bit" nullable="false"/>
                objAccDB.CreateColumn("blnHide", "blnHide", taltadex.cCommonFunctions.MSAccessDatabaseType.dbBoolean, 0, false);
                #endregion Create table projects.

                #region Create table Settings.
                //Create table at db on path.
                objAccDB.CreateTable("tblSettings");
                //Create Primary Key.
                objAccDB.CreatePrimaryKeyString("Key", "Key", "KeyPrimaryKey");

                //Create columns...
                //<col name="Value" type="text" allow-zero-length="false" nullable="false" length="255"/>
                objAccDB.CreateColumn("Value", "Value", taltadex.cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                #endregion Create table Settings.

                #region Create table tblTasks
                //Create table at db on path.
                objAccDB.CreateTable("tblTasks");
                //Create Primary Key.
                objAccDB.CreatePrimaryAutoIncrementKey("ID", "ID", "IDPrimatyKeyTask");

                //Create columns...
                //<col name="Subject" type="text" allow-zero-length="true" nullable="true" length="255"/>
                objAccDB.CreateColumn("Subject", "Subject", taltadex.cCommonFunctions.MSAccessDatabaseType.dbText, 255, false);
                //<col name="Assignto" type="long" allow-zero-length="false" nullable="true" length="0"/>
                objAccDB.CreateColumn("Assignto", "Assignto", taltadex.cCommonFunctions.MSAccessDatabaseType.dbLong, 0, false);
                //<col name="StartDate" type="datetime" nullable="false"/>
                objAccDB.CreateColumn("StartDate", "StartDate", taltadex.cCommonFunctions.MSAccessDatabaseType.dbDate, 0, false);
                //<col name="DueDate" type="datetime" nullable="false"/>
                objAccDB.CreateColumn("DueDate", "DueDate", taltadex.cCommonFunctions.MSAccessDatabaseType.dbDate, 0, false);
                //<col name="ModifiedDate" type="datetime" nullable="false"/>
                objAccDB.CreateColumn("ModifiedDate", "ModifiedDate", taltadex.cCommonFunctions.MSAccessDatabaseType.dbDate, 0, false);
                //<col name="TaskStatus" type="int" allow-zero-length="false" nullable="true" length="0"/>
                objAccDB.CreateColumn("TaskStatus", "TaskStatus", taltadex.cCommonFunctions.MSAccessDatabaseType.dbInteger, 0, true);
                //<col name="Priority" type="int" allow-zero-length="false" nullable="true" length="0"/>
                objAccDB.CreateColumn("Priority", "Priority", taltadex.cCommonFunctions.MSAccessDatabaseType.dbInteger, 0, true);
                //<col name="CompletedInPercent" type="int" allow-zero-length="false" nullable="true" length="0"/>
                objAccDB.CreateColumn("CompletedInPercent", "CompletedInPercent", taltadex.cCommonFunctions.MSAccessDatabaseType.dbInteger, 0, true);
                //<col name="DateCompleted" type="datetime" nullable="false"/>
                objAccDB.CreateColumn("DateCompleted", "DateCompleted", taltadex.cCommonFunctions.MSAccessDatabaseType.dbDate, 0, false);
                //<col name="TotalworkInHrs" type="long" allow-zero-length="false" nullable="true" length="0"/>
                objAccDB.CreateColumn("TotalworkInHrs", "TotalworkInHrs", taltadex.cCommonFunctions.MSAccessDatabaseType.dbLong, 0, true);
                //<col name="ActualworkInHrs" type="long" allow-zero-length="false" nullable="true" length="0"/>
                objAccDB.CreateColumn("ActualworkInHrs", "ActualworkInHrs", taltadex.cCommonFunctions.MSAccessDatabaseType.dbLong, 0, true);
                //<col name="Completed" type="int" allow-zero-length="false" nullable="true" length="0"/>
                objAccDB.CreateColumn("Completed", "Completed", taltadex.cCommonFunctions.MSAccessDatabaseType.dbInteger, 0, true);
                //<col name="TaskDescription" type="memo" allow-zero-length="true" nullable="true" length="0"/>
                objAccDB.CreateColumn("TaskDescription", "TaskDescription", taltadex.cCommonFunctions.MSAccessDatabaseType.dbMemo, 0, true);
                //<col name="IsDeleted" type="bit" nullable="false"/>
                objAccDB.CreateColumn("IsDeleted", "IsDeleted", taltadex.cCommonFunctions.MSAccessDatabaseType.dbBoolean, 0, false);
                //<col name="Createdby" type="text" allow-zero-length="false" nullable="false" length="255"/>
                objAccDB.CreateColumn("Createdby", "Createdby", taltadex.cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                //<col name="LastModifiedBy" type="text" allow-zero-length="false" nullable="true" length="0"/>
                objAccDB.CreateColumn("LastModifiedBy", "LastModifiedBy", taltadex.cCommonFunctions.MSAccessDatabaseType.dbText, 0, true);
                //<col name="PhaseID" type="long" allow-zero-length="false" nullable="true" length="0"/>
                objAccDB.CreateColumn("PhaseID", "PhaseID", taltadex.cCommonFunctions.MSAccessDatabaseType.dbLong, 0, false);
                //<col name="ProjectID" type="long" allow-zero-length="false" nullable="true" length="0"/>
                objAccDB.CreateColumn("ProjectID", "ProjectID", taltadex.cCommonFunctions.MSAccessDatabaseType.dbLong, 0, false);
                //<col name="Sequence" type="double" nullable="true"/>
                objAccDB.CreateColumn("Sequence", "Sequence", taltadex.cCommonFunctions.MSAccessDatabaseType.dbDouble, 0, false);

                #endregion Create table tblTasks

                #region Create forign keys.
                //Create foreign keys between the tables.
                objAccDB.CreateForeignKey("ForKeyResponsible", "tblTasks", "tblResponsible",
                    "Assignto", "ResponsibleID");
                // The foreign keys come last because they refer to tblTasks, tblResponsible,
                // tblPhases and tblProjects and their key columns, which must all exist by this
                // point.
                objAccDB.CreateForeignKey("ForKeyPhase", "tblTasks", "tblPhases",
                    "PhaseID", "PhaseID");
                // Like the other two keys, this one ties a tblTasks column to the auto-increment
                // key of a parent table, so ProjectID in a task must match an existing project
                // row.
                objAccDB.CreateForeignKey("ForKeyProject", "tblTasks", "tblProjects",
                    "ProjectID", "ProjectID");

                #endregion Create forign keys.

                // The builder is destroyed only on the success path. When an exception is thrown,
                // this call is skipped.
                objAccDB.DestroyDBObject();
                // Clearing the reference after DestroyDBObject keeps the builder from being used
                // again later in this method.
                objAccDB = null;

                //Sucsess.
                return true;

            }
            catch (Exception e)
            {
                // Skipping one frame starts the trace at the caller of the current frame, and true
                // captures file and line information.
                StackTrace st = new StackTrace(1, true);
                // This object is created only for its handling of the error and is not used
                // afterwards.
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(st, e, false);
            }
            // false means either that LogAndCheck refused the call or that an exception was
            // handled above.
            return false;
        }
        /// <summary>
        /// -Creates the Kanban Task Manager report database and returns its connection string.
        /// </summary>
        public string CreateDatabaseReport(string strPath)
        {
            //Logging.
            if (!taltadex.cCommonFunctions.LogAndCheck("CreateDatabaseReport",
                "SyvaNia.cCreateRENTERAAccessDatabase", "", ""))
                return "";
            
            // An exception anywhere below, including the file delete, makes the method return ""
            // rather than a connection string.
            try
            {
                // strPath is a folder here, not a file path as in CreateDatabase; for example
                // "C:\Reports" becomes "C:\Reports\KanbanTaskManager.mdb". A path that already
                // ends in a backslash gets a second one.
                strPath = strPath + "\\KanbanTaskManager.mdb";
                // Any earlier report file is removed so that every call builds the report from an
                // empty database. If the file cannot be deleted, the exception goes to the catch
                // and the method returns "".
                if (System.IO.File.Exists(strPath))
                {
                    // Delete needs the file to be free of other handles, including any connection
                    // opened on an earlier report.
                    System.IO.File.Delete(strPath);
                }

                // Assigned only after the report database is complete. Failure paths return "" and
                // never this variable.
                string strConn;
                // A fresh builder is used for each call, and the database it creates below is the
                // one at the path built above.
                taltadex.cCreateAccessDataBase objAccDB = new taltadex.cCreateAccessDataBase();

                //Create empty database at the given path.
                objAccDB.CreateAccessDataBase(strPath);

                #region report


                // The report table is flat. Status, priority and completion are text, the person,
                // phase and project appear by name rather than by ID, and there are no foreign
                // keys, so rows need no matching parent rows.
                objAccDB.CreateTable("tblSPData");

                //Create Primary Key.
                objAccDB.CreatePrimaryAutoIncrementKey("ID", "ID",
                        "IDPrimatyKeyTask");

                //<col name="Subject" type="text" allow-zero-length="true" nullable="true" length="255"/>
                objAccDB.CreateColumn("Subject", "Subject",
                    taltadex.cCommonFunctions.MSAccessDatabaseType.dbText, 255, false);
                //<col name="Name" type="text" allow-zero-length="false" nullable="false" length="255"/>
                objAccDB.CreateColumn("Name", "Name",
                    taltadex.cCommonFunctions.MSAccessDatabaseType.dbText, 0, false);
                //<col name="StartDate" type="datetime" nullable="false"/>
                objAccDB.CreateColumn("StartDate", "StartDate", 
                    taltadex.cCommonFunctions.MSAccessDatabaseType.dbDate, 0, false);
                //<col name="DueDate" type="datetime" nullable="false"/>
                objAccDB.CreateColumn("DueDate", "DueDate", 
                    taltadex.cCommonFunctions.MSAccessDatabaseType.dbDate, 0, false);
                //<col name="ModifiedDate" type="datetime" nullable="false"/>
                objAccDB.CreateColumn("ModifiedDate", "ModifiedDate", 
                    taltadex.cCommonFunctions.MSAccessDatabaseType.dbDate, 0, false);
                //<col name="TaskStatus" type="text" allow-zero-length="false" nullable="true" length="0"/>
                objAccDB.CreateColumn("TaskStatus", "TaskStatus", 
                    taltadex.cCommonFunctions.MSAccessDatabaseType.dbText, 0, true);
                //<col name="Priority" type="text" allow-zero-length="false" nullable="true" length="0"/>
                objAccDB.CreateColumn("Priority", "Priority",
                    taltadex.cCommonFunctions.MSAccessDatabaseType.dbText, 0, true);
                //<col name="CompletedInPercent" type="int" allow-zero-length="false" nullable="true" length="0"/>
                objAccDB.CreateColumn("CompletedInPercent", "CompletedInPercent", 
                    taltadex.cCommonFunctions.MSAccessDatabaseType.dbInteger, 0, true);
                //<col name="DateCompleted" type="datetime" nullable="false"/>
                objAccDB.CreateColumn("DateCompleted", "DateCompleted", 
                    taltadex.cCommonFunctions.MSAccessDatabaseType.dbDate, 0, false);
                //<col name="TotalworkInHrs" type="long" allow-zero-length="false" nullable="true" length="0"/>
                objAccDB.CreateColumn("TotalworkInHrs", "TotalworkInHrs", 
                    taltadex.cCommonFunctions.MSAccessDatabaseType.dbLong, 0, true);
                //<col name="ActualworkInHrs" type="long" allow-zero-length="false" nullable="true" length="0"/>
                objAccDB.CreateColumn("ActualworkInHrs", "ActualworkInHrs", 
                    taltadex.cCommonFunctions.MSAccessDatabaseType.dbLong, 0, true);
                //<col name="Completed" type="text" allow-zero-length="false" nullable="true" length="0"/>
                objAccDB.CreateColumn("Completed", "Completed", 
                    taltadex.cCommonFunctions.MSAccessDatabaseType.dbText, 0, true);
                //<col name="TaskDescription" type="memo" allow-zero-length="true" nullable="true" length="0"/>
                objAccDB.CreateColumn("TaskDescription", "TaskDescription", 
                        taltadex.cCommonFunctions.MSAccessDatabaseType.dbMemo, 0, true);
                //<col name="IsDeleted" type="bit" nullable="false"/>
                objAccDB.CreateColumn("IsDeleted", "IsDeleted",
                    taltadex.cCommonFunctions.MSAccessDatabaseType.dbBoolean, 0, false);
                //<col name="Createdby" type="text" allow-zero-length="false" nullable="false" length="255"/>
                objAccDB.CreateColumn("Createdby", "Createdby", 
                    taltadex.cCommonFunctions.MSAccessDatabaseType.dbText, 255, true);
                //<col name="LastModifiedBy" type="text" allow-zero-length="false" nullable="true" length="0"/>
                objAccDB.CreateColumn("LastModifiedBy", "LastModifiedBy", 
                    taltadex.cCommonFunctions.MSAccessDatabaseType.dbText, 0, true);
                //<col name="PhaseCaption" type="text" allow-zero-length="false" nullable="false" length="0"/>
                objAccDB.CreateColumn("PhaseCaption", "PhaseCaption",
                    taltadex.cCommonFunctions.MSAccessDatabaseType.dbText, 0, false);

                // ProjectName is text like PhaseCaption, holding the project name in place of the
                // ProjectID used in tblTasks.
                objAccDB.CreateColumn("ProjectName", "ProjectName",
                    taltadex.cCommonFunctions.MSAccessDatabaseType.dbText, 0, false);
                
                
                // The ExtraField column exists only when the setting is non-empty, so code that
                // fills or reads tblSPData must apply the same test or it will refer to a missing
                // column.
                if (!string.IsNullOrEmpty(RENTERAStatic.objOtherSettings.ExtraField))
                {
                    //<col name="ExtraField" type="text" allow-zero-length="false" nullable="false" length="0"/>
                    objAccDB.CreateColumn("ExtraField", "ExtraField", taltadex.cCommonFunctions.MSAccessDatabaseType.dbText, 0, false);
                }
                #endregion report
                // As in CreateDatabase, this call is reached only when every table and column was
                // created without an exception.
                objAccDB.DestroyDBObject();

                // The reference is cleared before the collection below so that the builder is no
                // longer reachable from this method.
                objAccDB = null;
                // This forces a collection after the builder is released, before the file's
                // connection string is handed back to the caller.
                System.GC.Collect();
                
                // The connection string is built only after the builder is destroyed, and always
                // for the file path that was just created.
                strConn = taltadex.cCommonFunctions.GetAccessConnectionString(strPath);

                //Success.
                return strConn;

            }
            catch (Exception e)
            {
                // This uses the same handling as CreateDatabase: the trace skips one frame and
                // includes file information.
                StackTrace st = new StackTrace(1, true);
                taltadex.cErrorHandling objErr = new taltadex.cErrorHandling(st, e, false);
            }
            // "" means either that LogAndCheck refused the call or that creation failed, so
            // callers should test for an empty string before opening a connection.
            return "";
        }
    }
}
