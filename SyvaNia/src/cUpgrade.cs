/*
 * Upgrades an existing kanban data store in place so that it matches the layout the rest of the
 * program reads. For database files opened over OLE DB, each step first runs a probe query against
 * a table or column. If the probe succeeds, the step counts the file as already upgraded. If it
 * fails, the step creates the missing table or adds the missing columns, then writes default
 * values or copies older data into them. For SharePoint, the steps instead ask cDataLayer to
 * rename lists, add fields and hide or rename others, and then load fresh field-name and choice
 * maps into the data layer. CheckUpdate runs these steps in a fixed order and skips every later
 * step once one fails. Most database steps open their own connection from the stored connection
 * string, while the helpers that write defaults or move EndDate reuse the caller's open
 * connection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;

using System.Diagnostics;


using taltadex;
using System.Data.SqlClient;


namespace SyvaNia
{
    /// <summary>
    /// Brings an older kanban data store up to the current layout, either a local database file
    /// over OLE DB or SharePoint lists through cDataLayer. CheckUpdate is the entry point, and
    /// every other member is a step it drives.
    /// </summary>
    public class cUpgrade
    {
        /// <summary>
        /// Supplies ConnectionType, which picks the branch in every step, and StrConnectionDBPath,
        /// the OLE DB connection string that each database step opens or rebuilds from.
        /// </summary>
        private taltadex.cConnectionInfo _objConInfo;
        /// <summary>
        /// Used for all SharePoint work. UpdatePhaseSequence also uses it to number phases, and
        /// CheckSequence calls that method for database files, so this must be set for both kinds
        /// of store.
        /// </summary>
        private cDataLayer objDataLayer;
        bool _Is64bit = false;
        /// <summary>
        /// Keyed like the dictionary returned by GetLatestPhases. UpdatePhaseSequence replaces it
        /// on each run.
        /// </summary>
        private Dictionary<int, cPhaseProperties> objDicPhases = new Dictionary<int, cPhaseProperties>();
        #region Properties

        /// <summary>
        /// These maps are set only by SetUpdatedDicToDBLayer, which runs only for SharePoint. For
        /// database files they keep whatever a caller assigned, null by default.
        /// </summary>
        private Dictionary<string, string> _objDicInternalProjectName;
        /// <summary>
        /// Holds the projects list name map returned by FillProjectFiledsInterNameDictionaries. It
        /// is later passed, together with the other six maps, to SetFieldItnernalNameDic.
        /// </summary>
        public Dictionary<string, string> objDicInternalProjectName
        {
            get { return _objDicInternalProjectName; }
            set { _objDicInternalProjectName = value; }
        }

        private Dictionary<string, string> _objDicInternalPhaseName;
        /// <summary>
        /// Holds the phases list name map from FillPhaseFiledsInterNameDictionaries. It is the
        /// second argument in the handoff to SetFieldItnernalNameDic.
        /// </summary>
        public Dictionary<string, string> objDicInternalPhaseName
        {
            get { return _objDicInternalPhaseName; }
            set { _objDicInternalPhaseName = value; }
        }

        private Dictionary<string, string> _objDicInternalResponsibleName;
        /// <summary>
        /// Holds the responsibles list name map from FillResponsibleFiledsInterNameDictionaries. It
        /// is the third argument in the handoff.
        /// </summary>
        public Dictionary<string, string> objDicInternalResponsibleName
        {
            get { return _objDicInternalResponsibleName; }
            set { _objDicInternalResponsibleName = value; }
        }

        private Dictionary<string, string> _objDicInternalTaskName;
        /// <summary>
        /// Holds the tasks list name map from FillTaskFiledsInterNameDictionaries. It is the fourth
        /// argument in the handoff.
        /// </summary>
        public Dictionary<string, string> objDicInternalTaskName
        {
            get { return _objDicInternalTaskName; }
            set { _objDicInternalTaskName = value; }
        }

        private Dictionary<string, string> _objDicInternalSettingsName;
        /// <summary>
        /// Holds the settings list name map from FillSettingsFiledsInterNameDictionaries. It is the
        /// fifth argument in the handoff.
        /// </summary>
        public Dictionary<string, string> objDicInternalSettingsName
        {
            get { return _objDicInternalSettingsName; }
            set { _objDicInternalSettingsName = value; }
        }

        private Dictionary<string, string> _objDicPriorityChoices;
        /// <summary>
        /// Holds the priority choices returned by GetSPPriorityFieldChoices. Unlike the five name
        /// maps above, it comes from a choices query.
        /// </summary>
        public Dictionary<string, string> objDicPriorityChoices
        {
            get { return _objDicPriorityChoices; }
            set { _objDicPriorityChoices = value; }
        }

        private Dictionary<string, string> _objDicStatusChoices;
        /// <summary>
        /// Holds the status choices returned by GetSPStatusFieldChoices. It is the last argument
        /// passed to SetFieldItnernalNameDic.
        /// </summary>
        public Dictionary<string, string> objDicStatusChoices
        {
            get { return _objDicStatusChoices; }
            set { _objDicStatusChoices = value; }
        }

        #endregion Properties


        /// <summary>
        /// Opens no connection and changes nothing in the store. Work starts only when CheckUpdate
        /// is called, so the connection info and data layer must already be valid by then.
        /// </summary>
        public cUpgrade(taltadex.cConnectionInfo objConnectionInfo, bool Is64bit, cDataLayer _objDataLayer)
        {
            _objConInfo = objConnectionInfo;
            this._Is64bit = Is64bit;
            objDataLayer = _objDataLayer;
            string strm = Properties.Resources.RENTERA.ToString();
        }

        /// <summary>
        /// Runs the upgrade steps in order and returns true only if every step it ran reported
        /// success. Any exception is logged and gives false.
        /// </summary>
        public bool CheckUpdate()
        {
            // Starts false, so an exception thrown before any step has assigned a result gives
            // false to the caller.
            bool blnReturn = false;

            // Every method in this class starts with this gate. When LogAndCheck returns false,
            // the method does nothing and reports failure.
            bool blnLogAndCheck = cCommonFunctions.LogAndCheck("CheckUpdate", "SyvaNia.cUpgrade", "", "");
            if (blnLogAndCheck == false)
                return false;


            try
            {
                // SharePoint has no local tables to create, so it goes straight to the field and
                // list changes.
                if (_objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                {
                    blnReturn = true;
                }
                else
                {
                    // Both table checks return false for any connection type other than the two
                    // database-file types, which is why SharePoint is handled in the branch above
                    // instead of here.
                    blnReturn = checkTaskTable();
                    // checkSettingsTable is the left operand of &&, so it always runs, even when
                    // the task table check failed. For example, task check false and settings
                    // check true gives true && false, which is false, yet tblSettings has still
                    // been created and filled.
                    blnReturn = checkSettingsTable() && blnReturn;

                }
                // Each later step runs only when the step before it succeeded. A failure here
                // leaves the remaining steps for a later run.
                if (blnReturn)
                {
                    // FieldsInSettings and AddHideanddeleteMoveFields branch on the connection
                    // type themselves. Here they are reached only for the two database-file types
                    // or SharePoint, because for any other type checkTaskTable has already
                    // returned false.
                    blnReturn = FieldsInSettings();
                }
                if (blnReturn)
                {
                    blnReturn = AddHideanddeleteMoveFields();
                }

                // The name and choice maps are reloaded only after all SharePoint changes succeed,
                // so the maps reflect the renamed lists and added fields.
                if (blnReturn)
                {
                    if (_objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
                    {
                        // This call returns nothing, so a failure while loading the maps is only
                        // logged inside it and cannot change blnReturn.
                        SetUpdatedDicToDBLayer();

                    }
                }


            }
            catch (Exception ex)
            {
                // errorhanding 
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);


            }


            // For database files, the result reflects the table checks and the field steps. For
            // SharePoint, it reflects only the field and list steps, because the map reload does
            // not report back.
            return blnReturn;
        }

        /// <summary>
        /// Add Move and Delete and Hide fields
        /// </summary>
        /// <returns></returns>
        private bool AddHideanddeleteMoveFields()
        {
            // Starts true, so a connection type that matches neither branch below reports success
            // without doing anything.
            bool blnReturn = true;

            bool blnLogAndCheck = cCommonFunctions.LogAndCheck("AddHideanddeleteMoveFields", "SyvaNia.cUpgrade", "", "");
            if (blnLogAndCheck == false)
                return false;

            // Both database-file types use AddHideField, which passes the connection type on to
            // cDataBaseCommands so that the column DDL can differ per type.
            if (_objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSAccess2003 || _objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSAccess2007)
            {
                // hide flag
                if (AddHideField())
                {
                    blnReturn = true;
                }
                else
                {
                    blnReturn = false;
                }

            }
            else if (_objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
            {
                // Only the result of the last call is kept in blnReturn. Earlier calls that return
                // false do not stop the ones after them. Only an exception sets the result to
                // false.
                try
                {
                    // Each call must receive this out variable, but nothing in this method reads
                    // what is returned in it.
                    bool blnSystemField = false;
                    // Project Field
                    blnReturn = objDataLayer.AddNewFieldInSPWhileUpgrade("ProjectHide", out blnSystemField, "RENTERA Projects");

                    // Phase Field
                    blnReturn = objDataLayer.AddNewFieldInSPWhileUpgrade("PhaseHide", out blnSystemField, "RENTERA Phases");

                    // Responsible Field
                    blnReturn = objDataLayer.AddNewFieldInSPWhileUpgrade("ResponsibleHide", out blnSystemField, "RENTERA Responsibles");


                    // PhaseDeleteTo is the second field added to the phases list, after PhaseHide.
                    // It sits between the hide fields and the task field.
                    blnReturn = objDataLayer.AddNewFieldInSPWhileUpgrade("PhaseDeleteTo", out blnSystemField, "RENTERA Phases");

                    // For example, if ProjectHide reports false but TaskSequence reports true, the
                    // method still returns true, because this last assignment overwrites every
                    // earlier result.
                    blnReturn = objDataLayer.AddNewFieldInSPWhileUpgrade("TaskSequence", out blnSystemField, "RENTERA Tasks");


                }
                catch
                {
                    // An exception from any call stops the remaining field additions. Fields
                    // already added to the lists stay in place.
                    blnReturn = false;
                }
            }


            return blnReturn;
        }


        /// <summary>
        /// Add flags for completed date, phaseorder, Task's ModifiedDate and Phases's ModifiedDate, and Project's ModifiedDate into respective table
        /// </summary>
        /// <returns></returns>
        private bool FieldsInSettings()
        {
            // Starts true, so a connection type that matches neither branch below returns success
            // untouched.
            bool blnReturn = true;

            bool blnLogAndCheck = cCommonFunctions.LogAndCheck("FieldsInSettings", "SyvaNia.cUpgrade", "", "");
            if (blnLogAndCheck == false)
                return false;


            if (_objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSAccess2003 || _objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSAccess2007)
            {
                // CheckCompletedDate and CheckSequence run only if AddFields succeeds. Both are
                // still attempted when the other one fails.
                if (AddFields())
                {
                    // CheckCompletedDate runs its own probe for CompletedDate, so a file that
                    // already has that column is not changed by this call.
                    if (CheckCompletedDate() == false)
                    {
                        blnReturn = false;
                    }
                    // check phase order flag
                    if (CheckSequence() == false)
                    {
                        blnReturn = false;
                    }


                }
                else
                {
                    // When AddFields fails, both later checks are skipped, so CompletedDate and
                    // the phase Sequence column are not added in this run.
                    blnReturn = false;
                }
            }
            else if (_objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.SharePoint)
            {

                try
                {
                    bool blnSystemField = false;
                    #region ListName

                    // Phase
                    blnReturn = objDataLayer.ChangeListnameWhileUpgrade("Kanban Task Manager Phase", "RENTERA Phases");

                    if (blnReturn)
                    {
                        // The results of the project, settings and responsible renames are
                        // discarded. Only the phases and tasks renames decide whether the new
                        // fields are added below.
                        objDataLayer.ChangeListnameWhileUpgrade("Kanban Task Manager Project", "RENTERA Projects");

                        // Registration
                        objDataLayer.ChangeListnameWhileUpgrade("Kanban Task Manager Registration", "RENTERA Settings");

                        // Responsible
                        objDataLayer.ChangeListnameWhileUpgrade("Kanban Task Manager Responsible", "RENTERA Responsibles");

                        // Task

                        blnReturn = objDataLayer.ChangeListnameWhileUpgrade("Kanban Task Manager Task", "RENTERA Tasks");
                    }



                    #endregion ListName

                    #region New Fields

                    // The list renames come first because the field calls below address the lists
                    // by their new names, such as "RENTERA Projects".
                    if (blnReturn)
                    {
                        // Project Color Code
                        blnReturn = objDataLayer.AddNewFieldInSPWhileUpgrade("ColorCode", out blnSystemField, "RENTERA Projects");

                    }

                    // Each following block runs only if every earlier block in the chain
                    // succeeded. A single failure therefore skips the rest and leaves blnReturn
                    // false.
                    if (blnReturn)
                    {
                        // Responsible Color Code
                        blnReturn = objDataLayer.AddNewFieldInSPWhileUpgrade("ColorCode", out blnSystemField, "RENTERA Responsibles");

                    }

                    // HideSettingsField takes no list or field name, so the field it hides is
                    // chosen inside the data layer.
                    if (blnReturn)
                    {
                        // Settings Hide Field
                        blnReturn = objDataLayer.HideSettingsField();

                    }
                    #endregion New Fields


                    // ChangeFieldNameInSPWhileUpgrade receives only the display name. The list and
                    // the new name are resolved inside the data layer.
                    if (blnReturn)
                    {
                        // Retain in English
                        // Project Completed Date
                        blnReturn = objDataLayer.ChangeFieldNameInSPWhileUpgrade("Completed Date");
                    }

                    // Runs only when the project Completed Date change succeeded. It is the second
                    // of the two rename calls.
                    if (blnReturn)
                    {
                        // Retain in English
                        // Phase's Description Field
                        blnReturn = objDataLayer.ChangeFieldNameInSPWhileUpgrade("Phase Description");
                    }


                    if (blnReturn)
                    {
                        // HideFieldInSPWhileUpgrade receives only the field name Color, so the
                        // lists it touches are chosen inside the data layer.
                        blnReturn = objDataLayer.HideFieldInSPWhileUpgrade("Color");
                    }

                    // Sequence is added last, after every list rename, field addition and field
                    // change before it has succeeded.
                    if (blnReturn)
                    {
                        // Add Sequence field and add values
                        blnReturn = objDataLayer.AddNewFieldInSPWhileUpgrade("Sequence", out blnSystemField, "RENTERA Phases");
                        // Phase numbers are seeded only when the data layer reports blnSystemField
                        // for the new Sequence field.
                        if (blnSystemField)
                        {
                            // Add Default Values
                            UpdatePhaseSequence();

                        }
                    }
                }
                catch
                {
                    // An exception anywhere in the SharePoint branch, including inside the rename
                    // calls, gives false and skips the remaining steps. Changes already made to
                    // the lists are not undone.
                    blnReturn = false;
                }


            }






            return blnReturn;


        }

        /// <summary>
        /// Save Changes to internal DB Layer
        /// </summary>
        private void SetUpdatedDicToDBLayer()
        {

            bool blnLogAndCheck = cCommonFunctions.LogAndCheck("SetUpdatedDicToDBLayer", "SyvaNia.cUpgrade", "", "");
            if (blnLogAndCheck == false)
                return;


            try
            {

                // The five name maps and two choice maps are stored on this instance first and
                // then handed over together, so callers read the same maps through the properties
                // that the data layer received.
                objDicInternalProjectName = objDataLayer.FillProjectFiledsInterNameDictionaries();
                objDicInternalPhaseName = objDataLayer.FillPhaseFiledsInterNameDictionaries();
                objDicInternalResponsibleName = objDataLayer.FillResponsibleFiledsInterNameDictionaries();
                objDicInternalTaskName = objDataLayer.FillTaskFiledsInterNameDictionaries();
                objDicInternalSettingsName = objDataLayer.FillSettingsFiledsInterNameDictionaries();

                objDicPriorityChoices = objDataLayer.GetSPPriorityFieldChoices();
                objDicStatusChoices = objDataLayer.GetSPStatusFieldChoices();
                // If any Fill or Get call above throws, this handoff is skipped. The data layer
                // then keeps whatever maps it had, while the properties assigned before the throw
                // already hold new values.
                objDataLayer.objSPFunc.SetFieldItnernalNameDic(objDicInternalProjectName, objDicInternalPhaseName, objDicInternalResponsibleName, objDicInternalTaskName, objDicInternalSettingsName, objDicPriorityChoices, objDicStatusChoices);
            }
            catch (Exception ex)
            {
                // errorhanding 
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);


            }
        }

        /// <summary>
        /// Add modified date fields into Project Phase and Responsible tables in an MS access Kanban file.
        /// </summary>
        /// <returns>true on success</returns>

        #region MSAccess2003and2007


        private bool AddFields()
        {
            // Set to true right after the gate. It turns false only when an add or default step
            // reports failure or throws.
            bool blnReturn = false;

            bool blnLogAndCheck = cCommonFunctions.LogAndCheck("AddFields", "SyvaNia.cUpgrade", "", "");
            if (blnLogAndCheck == false)
                return false;


            blnReturn = true;

            // The connection is opened outside the try. A file that cannot be opened therefore
            // throws out of this method up to CheckUpdate, whose catch logs it and returns false.
            System.Data.OleDb.OleDbConnection objConn = new System.Data.OleDb.OleDbConnection();
            objConn.ConnectionString = _objConInfo.StrConnectionDBPath;
            objConn.Open();
            try
            {
                // check if file is updated
                string strProjectSQL = "select ModifiedDate from tblProjects";
                // If this query succeeds, the file is treated as already upgraded and returns at
                // once. The other columns in the chain are assumed to exist as well.
                System.Data.OleDb.OleDbDataAdapter da = new OleDbDataAdapter(strProjectSQL, objConn);
                DataTable oTable5 = new DataTable();
                da.Fill(oTable5);
                return blnReturn;
            }
            catch
            {
                try
                {
                    // file not updaed add columns
                    cDataBaseCommands objCmmand = new cDataBaseCommands(objConn.ConnectionString.ToString());
                    // The else-if chain stops at the first call that fails. Every column is added
                    // before any default is written, because UpdateDefaultValues needs the
                    // IsDeleted columns to exist.
                    if (objCmmand.AddNewFields("tblProjects", "ModifiedDate", cCommonFunctions.MSAccessDatabaseType.dDateTime, objConn, this._objConInfo.ConnectionType) == false)
                    {
                        blnReturn = false;
                    }
                    else if (objCmmand.AddNewFields("tblPhases", "ModifiedDate", cCommonFunctions.MSAccessDatabaseType.dDateTime, objConn, this._objConInfo.ConnectionType) == false)
                    {
                        // For example, if adding tblPhases.ModifiedDate fails, the chain stops
                        // there. tblProjects already has ModifiedDate, none of the later columns
                        // or defaults are written, and the method returns false.
                        blnReturn = false;
                    }
                    else if (objCmmand.AddNewFields("tblResponsible", "ModifiedDate", cCommonFunctions.MSAccessDatabaseType.dDateTime, objConn, this._objConInfo.ConnectionType) == false)
                    {
                        blnReturn = false;
                    }

                    else if (objCmmand.AddNewFields("tblProjects", "IsDeleted", cCommonFunctions.MSAccessDatabaseType.dBit, objConn, this._objConInfo.ConnectionType) == false)
                    {
                        blnReturn = false;
                    }
                    else if (objCmmand.AddNewFields("tblPhases", "IsDeleted", cCommonFunctions.MSAccessDatabaseType.dBit, objConn, this._objConInfo.ConnectionType) == false)
                    {
                        blnReturn = false;
                    }
                    else if (objCmmand.AddNewFields("tblResponsible", "IsDeleted", cCommonFunctions.MSAccessDatabaseType.dBit, objConn, this._objConInfo.ConnectionType) == false)
                    {
                        blnReturn = false;
                    }


                    else if (objCmmand.AddNewFields("tblProjects", "ColorCode", cCommonFunctions.MSAccessDatabaseType.dText, objConn, this._objConInfo.ConnectionType) == false)
                    {
                        // ColorCode is added only to tblProjects and tblResponsible, as a text
                        // column. tblPhases gets no color column here.
                        blnReturn = false;
                    }
                    else if (objCmmand.AddNewFields("tblResponsible", "ColorCode", cCommonFunctions.MSAccessDatabaseType.dText, objConn, this._objConInfo.ConnectionType) == false)
                    {
                        blnReturn = false;
                    }

                    else if (UpdateDefaultValues("tblProjects", "IsDeleted", DataTypes.Bit, objConn) == false)
                    {
                        // Every existing row of the new IsDeleted column is set to false, one
                        // table at a time, in the same order the columns were added.
                        blnReturn = false;

                    }
                    else if (UpdateDefaultValues("tblPhases", "IsDeleted", DataTypes.Bit, objConn) == false)
                    {
                        blnReturn = false;
                    }
                    else if (UpdateDefaultValues("tblResponsible", "IsDeleted", DataTypes.Bit, objConn) == false)
                    {
                        blnReturn = false;
                    }




                }
                catch (Exception ex)
                {
                    objConn.Close();
                    blnReturn = false;
                    cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);


                }
            }

            // Reached after the add chain finishes or after the inner catch. It is true only if
            // every add and default step succeeded.
            return blnReturn;
        }



        /// <summary>
        /// Same probe-then-add pattern as AddFields, using tblProjects.blnHide as the marker for
        /// the whole group of hide, delete-target and sequence columns.
        /// </summary>
        private bool AddHideField()
        {
            bool blnReturn = false;

            bool blnLogAndCheck = cCommonFunctions.LogAndCheck("AddHideField", "SyvaNia.cUpgrade", "", "");
            if (blnLogAndCheck == false)
                return false;



            // Set to true after the gate. Only a failed add or default step, or an exception,
            // turns it false.
            blnReturn = true;

            // Opened before the try, as in AddFields. An open failure therefore throws up to the
            // caller instead of being turned into false here.
            System.Data.OleDb.OleDbConnection objConn = new System.Data.OleDb.OleDbConnection();
            objConn.ConnectionString = _objConInfo.StrConnectionDBPath;
            objConn.Open();

            // Built once before the probe, unlike in AddFields, where it is built only after the
            // probe fails.
            cDataBaseCommands objCmmand = new cDataBaseCommands(objConn.ConnectionString.ToString());


            try
            {
                // check if file is updated
                string strProjectSQL = "select blnHide from tblProjects";
                System.Data.OleDb.OleDbDataAdapter da = new OleDbDataAdapter(strProjectSQL, objConn);
                DataTable oTable5 = new DataTable();
                da.Fill(oTable5);
                return blnReturn;
            }
            catch
            {
                try
                {
                    // file not updaed add columns
                    if (objCmmand.AddNewFields("tblProjects", "blnHide", cCommonFunctions.MSAccessDatabaseType.dBit, objConn, this._objConInfo.ConnectionType) == false)
                    {
                        blnReturn = false;
                    }
                    else if (objCmmand.AddNewFields("tblPhases", "blnHide", cCommonFunctions.MSAccessDatabaseType.dBit, objConn, this._objConInfo.ConnectionType) == false)
                    {
                        blnReturn = false;
                    }
                    else if (objCmmand.AddNewFields("tblPhases", "blnPhaseDeleteTo", cCommonFunctions.MSAccessDatabaseType.dBit, objConn, this._objConInfo.ConnectionType) == false)
                    {
                        blnReturn = false;
                    }
                    else if (objCmmand.AddNewFields("tblResponsible", "blnHide", cCommonFunctions.MSAccessDatabaseType.dBit, objConn, this._objConInfo.ConnectionType) == false)
                    {
                        blnReturn = false;
                    }

                    else if (objCmmand.AddNewFields("tblTasks", "Sequence", cCommonFunctions.MSAccessDatabaseType.dNumber, objConn, this._objConInfo.ConnectionType) == false)
                    {
                        // The task Sequence column is created as dNumber, while CheckSequence
                        // creates the phase Sequence column as dInteger.
                        blnReturn = false;
                    }
                    else if (!string.IsNullOrEmpty(RENTERAStatic.objOtherSettings.ExtraField) && objCmmand.AddNewFields("tblTasks", "Extravalue", cCommonFunctions.MSAccessDatabaseType.dNumber, objConn, this._objConInfo.ConnectionType) == false)
                    {
                        blnReturn = false;
                    }



                    else if (UpdateDefaultValues("tblProjects", "blnHide", DataTypes.Bit, objConn) == false)
                    {
                        // Only the four bit columns get defaults. The task Sequence and Extravalue
                        // columns are left as AddNewFields created them.
                        blnReturn = false;
                    }
                    else if (UpdateDefaultValues("tblPhases", "blnHide", DataTypes.Bit, objConn) == false)
                    {
                        blnReturn = false;
                    }
                    else if (UpdateDefaultValues("tblPhases", "blnPhaseDeleteTo", DataTypes.Bit, objConn) == false)
                    {
                        blnReturn = false;
                    }
                    else if (UpdateDefaultValues("tblResponsible", "blnHide", DataTypes.Bit, objConn) == false)
                    {
                        blnReturn = false;
                    }




                }
                catch (Exception ex)
                {
                    objConn.Close();
                    blnReturn = false;
                    cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);


                }
            }

            // True only when the probe succeeded, or when every add and default step in the chain
            // succeeded.
            return blnReturn;
        }



        /// <summary>
        /// Add End date flag to settings table in an MS access Kanban file.
        /// </summary>
        /// <returns>true on success</returns>
        private bool CheckCompletedDate()
        {

            bool blnLogAndCheck = cCommonFunctions.LogAndCheck("CheckCompletedDate", "SyvaNia.cUpgrade", "", "");
            if (blnLogAndCheck == false)
                return false;


            // Stays true on every path except a failed AddNewFields. A failed copy or drop later
            // still reports success.
            bool retVal = true;

            System.Data.OleDb.OleDbConnection objConn = new System.Data.OleDb.OleDbConnection();
            objConn.ConnectionString = _objConInfo.StrConnectionDBPath;
            objConn.Open();
            try
            {
                // check if file is updated
                string strSQLCommandText = "select CompletedDate from tblProjects";
                OleDbDataAdapter da = new OleDbDataAdapter(strSQLCommandText, objConn);
                DataTable oTable5 = new DataTable();
                da.Fill(oTable5);
                return retVal;
            }
            catch
            {
                try
                {
                    // chk if the col is not present in table
                    cDataBaseCommands objCmmand = new cDataBaseCommands(objConn.ConnectionString.ToString());
                    // The column is added before the copy, because ChangeEndDate writes into
                    // CompletedDate and needs it to exist.
                    if (objCmmand.AddNewFields("tblProjects", "CompletedDate", cCommonFunctions.MSAccessDatabaseType.dDateTime, objConn, this._objConInfo.ConnectionType) == false)
                    {
                        retVal = false;
                        objConn.Close();
                        return retVal;
                    }
                    // The copy must run before DeleteEndDate, because that step removes or alters
                    // the EndDate source column; when the copy fails, EndDate is kept.
                    if (ChangeEndDate("tblProjects", objConn))
                    {
                        // The result of DeleteEndDate is not checked, so its outcome has no effect
                        // on retVal.
                        DeleteEndDate(objConn);
                    }
                    objConn.Close();
                    return retVal;
                }
                catch
                {
                    objConn.Close();
                    // Any exception after the add, including one from setting up ChangeEndDate,
                    // ends here with retVal still true.
                    return retVal;
                }
            }


        }



        /// <summary>
        /// Chk for Sequence field in Phase table
        /// </summary>
        /// <returns>true if exists else Add the column flags</returns>
        private bool CheckSequence()
        {

            bool blnLogAndCheck = cCommonFunctions.LogAndCheck("CheckSequence", "SyvaNia.cUpgrade", "", "");
            if (blnLogAndCheck == false)
                return false;


            // True unless adding the column reports false. The later numbering step cannot change
            // it.
            bool retVal = true;

            System.Data.OleDb.OleDbConnection objConn = new System.Data.OleDb.OleDbConnection();
            objConn.ConnectionString = _objConInfo.StrConnectionDBPath;
            objConn.Open();
            try
            {
                // check if file is updated
                string strSQLCommandText = "select Sequence from tblPhases";
                OleDbDataAdapter da = new OleDbDataAdapter(strSQLCommandText, objConn);
                DataTable oTable5 = new DataTable();
                da.Fill(oTable5);

                return retVal;
            }
            catch
            {
                try
                {
                    // chk if the col is not present in table
                    cDataBaseCommands objCmmand = new cDataBaseCommands(objConn.ConnectionString.ToString());
                    // The phase Sequence column is added as dInteger. The return value is checked,
                    // so numbering runs only when the column was added.
                    if (objCmmand.AddNewFields("tblPhases", "Sequence", cCommonFunctions.MSAccessDatabaseType.dInteger, objConn, this._objConInfo.ConnectionType) == false)
                    {
                        retVal = false;
                        objConn.Close();
                        return retVal;
                    }
                    // The numbering goes through objDataLayer rather than objConn, so it relies on
                    // the new column already being in the file.
                    UpdatePhaseSequence(); // Add Phase Numbering

                    // The connection is closed only after numbering has run through the data
                    // layer.
                    objConn.Close();
                    return retVal;
                }
                catch
                {
                    objConn.Close();
                    return retVal;
                }
            }


        }

        /// <summary>
        /// Update Sequence field in Phases table with appropriate values
        /// </summary>
        private void UpdatePhaseSequence()
        {

            bool blnLogAndCheck = cCommonFunctions.LogAndCheck("UpdatePhaseSequence", "SyvaNia.cUpgrade", "", "");
            if (blnLogAndCheck == false)
                return;



            try
            {
                // GetLatestPhases is called with the current time and true. The returned
                // dictionary replaces objDicPhases, so numbering follows its enumeration order,
                // not its key order.
                objDicPhases = this.objDataLayer.GetLatestPhases(System.DateTime.Now, true);

                // Numbering starts at 1 and rises by one per phase. For example, three phases with
                // keys 7, 3 and 9, enumerated in that order, get PhaseOrder 1, 2 and 3.
                int intCount = 1;
                foreach (KeyValuePair<int, cPhaseProperties> item in objDicPhases)
                {
                    // The dictionary is indexed by key instead of through item.Value, so the loop
                    // changes only the stored objects and never the collection itself.
                    objDicPhases[item.Key].PhaseOrder = intCount;
                    // Each phase is saved through AddEditPhase right after it gets its number. A
                    // failure partway leaves earlier phases renumbered and later ones unchanged,
                    // and the empty catch below hides the failure from the caller.
                    this.objDataLayer.AddEditPhase(objDicPhases[item.Key]);
                    intCount = intCount + 1;
                }

            }
            catch
            {

            }
        }

        /// <summary>
        /// Fills the Text, IsDeleted fields in Kanban file with appropriate default values based on @datatype
        /// </summary>
        /// <param name="TableName">DB table</param>
        /// <param name="FieldName">Column Name</param>
        /// <param name="DataType"></param>
        /// <param name="objCon"></param>
        /// <returns></returns>

        private bool UpdateDefaultValues(string TableName, string FieldName, DataTypes DataType, OleDbConnection objCon)
        {


            bool blnLogAndCheck = cCommonFunctions.LogAndCheck("UpdateDefaultValues", "SyvaNia.cUpgrade", "", "");
            if (blnLogAndCheck == false)
                return false;


            // Uses the caller's open connection, so the caller must open it first and is left to
            // close it.
            OleDbCommand objComd = objCon.CreateCommand();


            // Stays empty for any DataType other than Bit.
            string strCmd = "";

            try
            {

                // Access 2003 takes the boolean literal false, while the other connection type is
                // sent the quoted string 'false'.
                if (_objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSAccess2003)
                {

                    // For tblPhases and blnHide on Access 2003, this builds "Update tblPhases Set
                    // blnHide = false". There is no WHERE clause, so every row is set.
                    if (DataType == DataTypes.Bit)
                        strCmd = "Update " + TableName + " Set " + FieldName + " = false";


                }
                else
                {

                    if (DataType == DataTypes.Bit)
                        strCmd = "Update " + TableName + " Set " + FieldName + " = 'false'";

                }
                objComd.CommandType = CommandType.Text;
                objComd.CommandText = strCmd;
                objComd.ExecuteNonQuery();
                return true;
            }
            catch
            {
                // Any execution error becomes false. In the callers' else-if chains, that stops
                // every later step.
                return false;
            }



        }

        /// <summary>
        /// Copies data from EndDate to CompletedDate Column in Kanban file
        /// </summary>
        /// <param name="TableName">DB Table name </param>
        /// <param name="objConn">objconnection object</param>
        /// <returns></returns>
        private bool ChangeEndDate(string TableName, System.Data.OleDb.OleDbConnection objConn)
        {

            bool blnLogAndCheck = cCommonFunctions.LogAndCheck("ChangeEndDate", "SyvaNia.cUpgrade", "", "");
            if (blnLogAndCheck == false)
                return false;


            OleDbCommand objComd = objConn.CreateCommand();
            string strCmd = "";
            try
            {
                // Both connection types get the same statement, which copies each row's EndDate
                // into CompletedDate.
                if (_objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSAccess2003)
                {
                    strCmd = "Update " + TableName + @" Set CompletedDate = EndDate";
                }
                else
                {
                    strCmd = "Update " + TableName + @" Set CompletedDate = EndDate";
                }

                objComd.CommandType = CommandType.Text;
                objComd.CommandText = strCmd;
                // Runs on the caller's connection, which CheckCompletedDate has opened and closes
                // afterwards.
                objComd.ExecuteNonQuery();



                return true;
            }
            catch
            {
                // Any error becomes false, which tells CheckCompletedDate to keep EndDate in
                // place.
                return false;
            }

        }

        /// <summary>
        /// Drops EndDate Column in Kanban table
        /// </summary>
        /// <param name="objConn"></param>
        /// <returns></returns>

        private bool DeleteEndDate(System.Data.OleDb.OleDbConnection objConn)
        {

            bool blnLogAndCheck = cCommonFunctions.LogAndCheck("DeleteEndDate", "SyvaNia.cUpgrade", "", "");
            if (blnLogAndCheck == false)
                return false;


            OleDbCommand objComd = objConn.CreateCommand();
            string strCmd = "";
            try
            {
                // Access 2003 drops the column outright. The other type instead alters EndDate to
                // allow nulls, so the column and its data remain. The table name is fixed to
                // tblProjects here and does not follow the name passed to ChangeEndDate.
                if (_objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSAccess2003)
                {
                    strCmd = "ALTER TABLE tblProjects DROP COLUMN ENDDATE";

                }
                else
                {
                    strCmd = @"Alter table tblProjects alter column EndDate [datetime] Null";


                }

                objComd.CommandType = CommandType.Text;
                objComd.CommandText = strCmd;
                objComd.ExecuteNonQuery();



                return true;
            }
            catch
            {
                return false;
            }

        }

        /// <summary>
        /// Check for Task Table in Kanban file
        /// </summary>
        /// <returns></returns>
        private bool checkTaskTable()
        {

            bool blnLogAndCheck = cCommonFunctions.LogAndCheck("checkTaskTable", "SyvaNia.cUpgrade", "", "");
            if (blnLogAndCheck == false)
                return false;



            // Stays false for SharePoint or any other connection type that does not enter the
            // branch below.
            bool retVal = false;

            if (_objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSAccess2003 || _objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSAccess2007)
            {
                // Opened outside the try, so an open failure throws up to CheckUpdate instead of
                // starting table creation.
                System.Data.OleDb.OleDbConnection objConn = new System.Data.OleDb.OleDbConnection();
                objConn.ConnectionString = _objConInfo.StrConnectionDBPath;
                objConn.Open();
                try
                {
                    // Reading every row only tests that tblTasks exists; the filled table is
                    // discarded.
                    string strProjectSQL = @"select * from tblTasks";
                    OleDbDataAdapter da = new OleDbDataAdapter(strProjectSQL, objConn);
                    DataTable oTable5 = new DataTable();
                    da.Fill(oTable5);
                    retVal = true;
                }
                catch
                {
                    try
                    {
                        // Runs only when reading tblTasks threw. That covers a missing table, but
                        // also any other read error.
                        retVal = CreatetblTasks(_objConInfo);
                        if (retVal)
                        {
                            // The copy runs only when the table was created, so rows are never
                            // inserted into a table that failed to build.
                            retVal = CopyTotblTasks(_objConInfo);
                        }

                    }
                    catch (Exception ex)
                    {
                        cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                        retVal = false;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// If Task table is not present in Kanban file, this method will create it
        /// </summary>
        /// <param name="objConnectionInfo"></param>
        /// <returns></returns>
        private bool CreatetblTasks(taltadex.cConnectionInfo objConnectionInfo)
        {
            bool blnReturn = false;

            bool blnLogAndCheck = cCommonFunctions.LogAndCheck("CreatetblTasks", "SyvaNia.cUpgrade", "", "");
            if (blnLogAndCheck == false)
                return false;


            try
            {
                blnReturn = false;
                // The 2007 branch runs the bracketed script from sncCreateCommand. The 2003 branch
                // builds a single Jet DDL statement.
                if (_objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSAccess2007)
                {
                    StringBuilder strQuery = new StringBuilder();
                    strQuery = sncCreateCommand();
                    string strCMDText = strQuery.ToString();

                    // sncCreateCommand joins its statements with "@", so each piece is run as a
                    // separate command. Empty pieces are skipped, including the leading one if the
                    // string starts with "@".
                    string[] separator = new string[] { "@" };
                    string[] slplitQuery = strCMDText.Split(separator, StringSplitOptions.None);

                    try
                    {

                        // One command object is reused, and only its CommandText changes per
                        // statement. The first statement that throws stops the rest, leaving a
                        // partly built table and a false result.
                        System.Data.OleDb.OleDbConnection objConnection = new System.Data.OleDb.OleDbConnection();
                        objConnection.ConnectionString = objConnectionInfo.StrConnectionDBPath;
                        objConnection.Open();
                        OleDbCommand objMyCommand = new OleDbCommand();
                        objMyCommand.Connection = objConnection;
                        foreach (string strVal in slplitQuery)
                        {
                            if (!string.IsNullOrEmpty(strVal))
                            {
                                objMyCommand.CommandText = strVal;
                                objMyCommand.ExecuteNonQuery();
                            }
                        }

                        objMyCommand.Dispose();
                        // Reached only after every non-empty piece has executed without error.
                        blnReturn = true;

                    }
                    catch
                    {
                        blnReturn = false;
                    }

                }
                else if (_objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSAccess2003)
                {
                    string strMyValue = "";

                    strMyValue = _objConInfo.StrConnectionDBPath;
                    // Takes everything after "Data Source=" and rebuilds the connection with the
                    // Jet 4.0 provider. If the existing string has no "Data Source=", index 1
                    // throws, and the outer catch returns false.
                    string[] mysplit = objConnectionInfo.StrConnectionDBPath.Split(new string[] { "Data Source=" }, StringSplitOptions.None);
                    strMyValue = mysplit[1];

                    string strConnection = "";
                    // Builds the connection string as Provider, Data Source and Engine Type, in
                    // that order, with semicolons between them.
                    strConnection += "Provider=Microsoft.Jet.OLEDB.4.0;";
                    strConnection += "Data Source=" + strMyValue + ";";
                    strConnection += "Jet OLEDB:Engine Type=5";
                    // A separate connection from the one checkTaskTable opened. It is opened only
                    // inside the try below.
                    OleDbConnection objConn = new OleDbConnection(strConnection);
                    OleDbCommand objCmd = objConn.CreateCommand();
                    // The foreign keys reference tblResponsible, tblPhases and tblProjects, so
                    // those tables must already exist in the file.
                    string strQuery = string.Format("CREATE TABLE tblTasks(Id AUTOINCREMENT PRIMARY KEY ,Subject CHAR(200),AssignTo INTEGER, TaskColor INTEGER, StartDate DATETIME, DueDate DATETIME, ModifiedDate DATETIME, TaskStatus INTEGER, Priority INTEGER, CompletedInPercent INTEGER, DateCompleted DATETIME, TotalworkInHrs INTEGER, ActualworkInHrs INTEGER, Completed INTEGER, TaskDescription CHAR, IsDeleted YESNO, Createdby CHAR, LastModifiedBy CHAR, CONSTRAINT FKtblTasksAssignTo FOREIGN KEY (AssignTo) REFERENCES tblResponsible, PhaseID INTEGER, ProjectID INTEGER,CONSTRAINT FKtblTasksPhaseId FOREIGN KEY (PhaseID) REFERENCES tblPhases,CONSTRAINT FKtblTasksProjectId FOREIGN KEY (ProjectID) REFERENCES tblProjects)");


                    objCmd.CommandType = CommandType.Text;
                    objCmd.CommandText = strQuery;

                    try
                    {
                        // An open failure and a DDL failure both end in the catch below and return
                        // false.
                        objConn.Open();
                        objCmd.ExecuteNonQuery();
                        blnReturn = true;
                    }
                    catch
                    {
                        blnReturn = false;
                    }


                }


                return blnReturn;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>
        /// if Task table is absent it will create Task table with records from ProjectTask Table
        /// </summary>
        /// <param name="objConnectionInfo"></param>
        /// <returns></returns>
        private bool CopyTotblTasks(taltadex.cConnectionInfo objConnectionInfo)
        {

            bool blnLogAndCheck = cCommonFunctions.LogAndCheck("CopyTotblTasks", "SyvaNia.cUpgrade", "", "");
            if (blnLogAndCheck == false)
                return false;


            bool blnReturn = false;
            try
            {
                if (_objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSAccess2007)
                {

                    string strQuery = "";
                    System.Data.OleDb.OleDbConnection sqlDBConnection = new System.Data.OleDb.OleDbConnection();
                    sqlDBConnection.ConnectionString = objConnectionInfo.StrConnectionDBPath;
                    // Copies every row of tblProjectTasks into tblTasks, mapping PSubject to
                    // Subject and CompletedInpesrcent to CompletedInPercent. The other columns
                    // keep their names, ID is left to the identity column, and LastModifiedBy is
                    // not copied.
                    strQuery = "INSERT INTO dbo.tblTasks(" +
                                "Subject," +
                                "Assignto," +
                                "TaskColor," +
                                "StartDate," +
                                "DueDate," +
                                "ModifiedDate," +
                                "TaskStatus," +
                                "Priority," +
                                "CompletedInPercent," +
                                "DateCompleted," +
                                "TotalworkInHrs," +
                                "ActualworkInHrs," +
                                "Completed," +
                                "TaskDescription," +
                                "IsDeleted," +
                               "Createdby," +
                                "PhaseID," +
                                "ProjectID)" +
                                "SELECT PSubject,Assignto,TaskColor,StartDate,DueDate,ModifiedDate,TaskStatus," +
                                "Priority,CompletedInpesrcent,DateCompleted,TotalworkInHrs,ActualworkInHrs," +
                                "Completed,TaskDescription,IsDeleted,Createdby,PhaseID,ProjectID" +
                                " FROM dbo.tblProjectTasks";
                    try
                    {

                        System.Data.OleDb.OleDbCommand myCommand = new OleDbCommand(strQuery);
                        myCommand.Connection = sqlDBConnection;
                        sqlDBConnection.Open();
                        myCommand.ExecuteNonQuery();
                        // The finally block below also closes the connection, so it is closed
                        // whether or not the insert succeeds.
                        myCommand.Connection.Close();
                        blnReturn = true;
                    }
                    catch
                    {
                        blnReturn = false;
                    }
                    finally
                    {
                        sqlDBConnection.Close();
                    }




                }
                else if (_objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSAccess2003)
                {
                    string strMyValue = "";

                    strMyValue = _objConInfo.StrConnectionDBPath;
                    string[] mysplit = objConnectionInfo.StrConnectionDBPath.Split(new string[] { "Data Source=" }, StringSplitOptions.None);
                    strMyValue = mysplit[1];

                    string strConnection = "";
                    strConnection += "Provider=Microsoft.Jet.OLEDB.4.0;";
                    strConnection += "Data Source=" + strMyValue + ";";
                    strConnection += "Jet OLEDB:Engine Type=5";
                    OleDbConnection objConn = new OleDbConnection(strConnection);
                    OleDbCommand objCmd = objConn.CreateCommand();
                    // Like the statement for the other connection type, this copy does not carry
                    // Sequence across.
                    string strQuery = string.Format("INSERT INTO tblTasks(Subject,Assignto,TaskColor,StartDate,DueDate,ModifiedDate,TaskStatus,Priority,CompletedInPercent,DateCompleted,TotalworkInHrs,ActualworkInHrs,Completed,TaskDescription,IsDeleted,Createdby,PhaseID,ProjectID)SELECT PSubject,Assignto,TaskColor,StartDate,DueDate,ModifiedDate,TaskStatus,Priority,CompletedInpesrcent,DateCompleted,TotalworkInHrs,ActualworkInHrs,Completed,TaskDescription,IsDeleted,Createdby,PhaseID,ProjectID FROM tblProjectTasks");

                    objCmd.CommandType = CommandType.Text;
                    objCmd.CommandText = strQuery;

                    try
                    {
                        // Opening the connection and executing the insert share one try, so either
                        // failure gives false.
                        objConn.Open();
                        objCmd.ExecuteNonQuery();
                        blnReturn = true;
                    }
                    catch
                    {
                        blnReturn = false;
                    }
                }

                return blnReturn;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }

        }

        /// <summary>
        /// Returns the create-table script as statements separated by "@", which CreatetblTasks
        /// splits apart. If the log gate fails, returns an empty builder, and CreatetblTasks then
        /// runs nothing.
        /// </summary>
        StringBuilder sncCreateCommand()
        {

            StringBuilder sb = new StringBuilder();


            bool blnLogAndCheck = cCommonFunctions.LogAndCheck("sncCreateCommand", "SyvaNia.cUpgrade", "", "");
            if (blnLogAndCheck == false)
                return sb;


            try
            {
                // The first statement has no leading "@", so the split in CreatetblTasks returns
                // it as the first piece.
                sb.Append(@"CREATE TABLE [dbo].[tblTasks]([ID] [int] IDENTITY(1,1) NoT NULL,[Subject] [nvarchar](255) ,[Assignto] [int] NULL ,[TaskColor] [int] NULL ," +
                    "[StartDate] [datetime] ,[DueDate] [datetime] ,[ModifiedDate] [datetime] ,[TaskStatus] [int] ,[Priority] [int] " +
                    ",[CompletedInPercent] [int] ,[DateCompleted] [datetime] ,[TotalworkInHrs] [int] ,[ActualworkInHrs] [int] " +
                    ",[Completed] [int] ,[TaskDescription] [nText] ,[IsDeleted] [bit] NULL,[Createdby] [nvarchar](255) ,[LastModifiedBy] [nvarchar](255) " +
                    ",[PhaseID] [int] NULL,[ProjectID] [int] NULL,PRIMARY KEY CLUSTERED ([ID] ASC)WITH (PAD_INDEX  = oFF, STATISTICS_NoRECoMPUTE  = oFF, IgNoRE_DUP_KEY = oFF, ALLoW_RoW_LoCKS  = oN, " +
                    "ALLoW_PAgE_LoCKS  = oN) oN [PRIMARY]) oN [PRIMARY]");
                // Each "@" starts a new statement. Adding a statement means prefixing it the same
                // way, or it will be joined to the one before.
                sb.Append("@ALTER TABLE [dbo].[tblTasks] ADD DEFAULT ('') FoR [Subject]");
                sb.Append("@ALTER TABLE [dbo].[tblTasks] ADD DEFAULT ('') FoR [Assignto]");
                sb.Append("@ALTER TABLE [dbo].[tblTasks] ADD DEFAULT ('') FoR [StartDate]");
                sb.Append("@ALTER TABLE [dbo].[tblTasks] ADD DEFAULT ('') FoR [DueDate]");
                sb.Append("@ALTER TABLE [dbo].[tblTasks] ADD DEFAULT ('') FoR [TaskStatus]");
                sb.Append("@ALTER TABLE [dbo].[tblTasks] ADD DEFAULT ('') FoR [Priority]");
                sb.Append("@ALTER TABLE [dbo].[tblTasks] ADD DEFAULT ('') FoR [CompletedInPercent]");
                sb.Append("@ALTER TABLE [dbo].[tblTasks] ADD DEFAULT ('') FoR [DateCompleted]");
                sb.Append("@ALTER TABLE [dbo].[tblTasks] ADD DEFAULT ('') FoR [TotalworkInHrs]");
                sb.Append("@ALTER TABLE [dbo].[tblTasks] ADD DEFAULT ('') FoR [ActualworkInHrs]");
                sb.Append("@ALTER TABLE [dbo].[tblTasks] ADD DEFAULT ('') FoR [Completed]");
                sb.Append("@ALTER TABLE [dbo].[tblTasks] ADD DEFAULT ('') FoR [TaskDescription]");
                sb.Append("@ALTER TABLE [dbo].[tblTasks] ADD DEFAULT ('') FoR [Createdby]");
                // The three foreign keys come last, after the defaults. They need tblPhases,
                // tblProjects and tblResponsible, with the key columns named here, to exist
                // already.
                sb.Append("@ALTER TABLE [dbo].[tblTasks] WITH CHECK ADD FoREIgN KEY([PhaseID])REFERENCES [dbo].[tblPhases] ([PhaseID])");
                sb.Append("@ALTER TABLE [dbo].[tblTasks] WITH CHECK ADD FoREIgN KEY([ProjectID])REFERENCES [dbo].[tblProjects] ([ProjectID])");
                sb.Append("@ALTER TABLE [dbo].[tblTasks] WITH CHECK ADD FoREIgN KEY([Assignto])REFERENCES [dbo].[tblResponsible] ([ResponsibleID])");
            }
            catch { }
            // Returns whatever was appended, which is partial if an Append threw.
            return sb;

        }


        /// <summary>
        /// Check for Setting Table
        /// </summary>
        /// <returns></returns>
        private bool checkSettingsTable()
        {

            bool blnLogAndCheck = cCommonFunctions.LogAndCheck("checkSettingsTable", "SyvaNia.cUpgrade", "", "");
            if (blnLogAndCheck == false)
                return false;



            // Stays false for any connection type other than the two database-file types.
            bool retVal = false;

            if (_objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSAccess2003 || _objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSAccess2007)
            {
                System.Data.OleDb.OleDbConnection objConn = new System.Data.OleDb.OleDbConnection();
                objConn.ConnectionString = _objConInfo.StrConnectionDBPath;
                objConn.Open();
                try
                {
                    // Reading every row only tests that tblSettings exists; the result is
                    // discarded.
                    string strProjectSQL = @"select * from tblSettings";
                    OleDbDataAdapter da = new OleDbDataAdapter(strProjectSQL, objConn);
                    DataTable oTable5 = new DataTable();
                    da.Fill(oTable5);
                    retVal = true;
                }
                catch
                {
                    try
                    {
                        retVal = CreatetblSettings(_objConInfo);
                        if (retVal)
                        {
                            // The copy runs only when the create succeeded. A copy failure leaves
                            // an empty tblSettings and gives false.
                            retVal = CopyTotblSettings(_objConInfo);
                        }

                    }
                    catch (Exception ex)
                    {
                        cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                        retVal = false;
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Create Setting Table if not present in Kanban file.
        /// </summary>
        /// <param name="objConnectionInfo"></param>
        /// <returns></returns>
        private bool CreatetblSettings(taltadex.cConnectionInfo objConnectionInfo)
        {

            bool blnLogAndCheck = cCommonFunctions.LogAndCheck("CreatetblSettings", "SyvaNia.cUpgrade", "", "");
            if (blnLogAndCheck == false)
                return false;


            try
            {
                bool blnReturn = false;
                System.Data.OleDb.OleDbConnection objConnection =
                    new System.Data.OleDb.OleDbConnection();
                objConnection.ConnectionString = objConnectionInfo.StrConnectionDBPath;

                string strQuery = "";

                // If the connection type is neither branch, strQuery stays empty, execution fails,
                // and the method returns false.
                if (_objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSAccess2007)
                {
                    // Key is the primary key, so the later copy fails if tblRegistration holds
                    // duplicate RegistrationID values.
                    strQuery = "CREATE TABLE [tblSettings]([Key] [nvarchar](255) Primary Key NoT NULL,[Value] [nvarchar](255))";
                }
                else if (_objConInfo.ConnectionType == cConnectionInfo.DBConnectionType.MSAccess2003)
                {
                    strQuery = string.Format("CREATE TABLE tblSettings([Key] TEXT(255) PRIMARY KEY, [Value] TEXT(255))");
                }

                OleDbCommand objCmd = objConnection.CreateCommand();

                objCmd.CommandType = CommandType.Text;
                objCmd.CommandText = strQuery;
                try
                {
                    // The connection is opened inside this inner try, so an open failure gives
                    // false here instead of reaching the outer catch.
                    objConnection.Open();
                    objCmd.ExecuteNonQuery();
                    blnReturn = true;
                }
                catch
                {
                    blnReturn = false;
                }

                return blnReturn;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>
        /// if setting table is not present create and fill it with registration data
        /// </summary>
        /// <param name="objConnectionInfo"></param>
        /// <returns></returns>

        private bool CopyTotblSettings(taltadex.cConnectionInfo objConnectionInfo)
        {

            bool blnLogAndCheck = cCommonFunctions.LogAndCheck("CopyTotblSettings", "SyvaNia.cUpgrade", "", "");
            if (blnLogAndCheck == false)
                return false;


            bool blnReturn = false;
            System.Data.OleDb.OleDbConnection sqlDBConnection = new System.Data.OleDb.OleDbConnection();
            string strQuery = "";
            // Each tblRegistration row becomes one Key/Value pair, with RegistrationID as Key and
            // RegistrationInfo as Value.
            strQuery = "INSERT INTO tblSettings ([Key], [Value])" +
            "SELECT RegistrationID, RegistrationInfo FROM tblRegistration";
            sqlDBConnection.ConnectionString = objConnectionInfo.StrConnectionDBPath;

            try
            {
                try
                {

                    System.Data.OleDb.OleDbCommand myCommand = new OleDbCommand(strQuery);
                    myCommand.Connection = sqlDBConnection;
                    sqlDBConnection.Open();
                    myCommand.ExecuteNonQuery();
                    myCommand.Connection.Close();
                    blnReturn = true;
                }
                catch
                {
                    blnReturn = false;
                }
                finally
                {

                    // Closes the connection whether the insert succeeded or threw.
                    sqlDBConnection.Close();
                }



                return blnReturn;
            }
            catch (Exception ex)
            {
                cErrorHandling objErrorHandling = new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }
        #endregion MSAccess2003and2007

        /// <summary>
        /// UpdateDefaultValues handles only Bit. Passing any other value produces no statement.
        /// </summary>
        private enum DataTypes
        {
            Text = 0,
            Integer = 1,
            Long = 2,
            DateTime = 3,
            Memo = 4,
            Boolean = 5,
            Bit = 6

        }

    }
}
