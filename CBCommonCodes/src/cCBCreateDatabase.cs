/*
 * Builds the program's databases in one of two ways: a SQL Server database from a script file in
 * the network folder, or Access files through cCreateAccessDataBase. The path given to the
 * constructor is a folder for the SQL method, which appends the script file name, and is handed
 * unchanged to CreateAccessDataBase by both Access methods. Each method first asks LogAndCheck and
 * returns false when it refuses. Any exception goes to cErrorHandling and also ends as false, so
 * callers get one bool per attempt.
 */
using System;
using System.Linq;
using taltadex;
using System.IO;
using System.Text.RegularExpressions;


namespace CBCommonCodes
{
    public class cCBCreateDatabase
    {
        string DatabasePath;

        public cCBCreateDatabase(string NetwotkFolderPath)
        {
            DatabasePath = NetwotkFolderPath;
        }
        public bool CreateSQLDB(string databaseName, cDataLayer _objDataLayer, string SQLScriptName)
        {
            if (cCommonFunctions.LogAndCheck("CreateSQLDB", "CBCommonCodes.cCBCreateDatabase", "", "") == false)
            {
                return false;
            }
            string _databaseName;
            string _netwotkFolderpath;
            _databaseName = databaseName;
            _netwotkFolderpath = DatabasePath;

            try
            {
                // The trailing slash is removed first so that adding a backslash and the script
                // name gives exactly one separator; a missing script throws and ends as false.
                _netwotkFolderpath = cCommonFunctions.ClearEndSlash(_netwotkFolderpath);
                FileInfo sqlscript = new FileInfo(_netwotkFolderpath + @"\" + SQLScriptName);
                string[] lines;
                string query= File.ReadAllText(sqlscript.FullName);

                // Only one placeholder kind is replaced: a script containing CBProjectSQL has that
                // name swapped for the database name and any CBSQL left alone, otherwise every
                // CBSQL is swapped; e.g. CREATE DATABASE CBSQL with Sales gives CREATE DATABASE
                // Sales.
                if (query.Contains("CBProjectSQL"))
                {
                    query = query.Replace("CBProjectSQL", _databaseName);
                }
                else
                {
                    query = query.Replace("CBSQL", _databaseName);
                }
                // The script is cut into batches at lines holding only GO with optional
                // whitespace; the match is case-sensitive, so a lowercase go stays inside a batch.
                // A script of A, GO and B on three lines gives two batches, A and B, each with its
                // adjoining line break, run in that order.
                lines = Regex.Split(query, @"^\s*GO\s*$", RegexOptions.Multiline);

                // The batch runner's bool is passed straight through as this method's result.
                if (_objDataLayer.excuteSQLCommands(lines))
                    return true;

                return false;
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return false;
            }
 
        }
        public bool CreaeteAccessDatabae()
        {
            if (cCommonFunctions.LogAndCheck("CreaeteAccessDatabae", "CBCommonCodes.cCBCreateDatabase", "", "") == false)
            {
                return false;
            }
            try
            {
                // Each Access method runs one ordered sequence: create the file, then a table,
                // then its key and columns, and DestroyDBObject last; the key and column calls
                // name no table, so each must follow the CreateTable it belongs to.
                cCreateAccessDataBase createdb = new cCreateAccessDataBase();
                createdb.CreateAccessDataBase(DatabasePath);
                createdb.CreateTable("tblProject");
                createdb.CreatePrimaryAutoIncrementKey("ProjectID", "ProjectID", "ProjectID");
                createdb.CreateColumn("ProjectName", "ProjectName", cCommonFunctions.MSAccessDatabaseType.MSAccessText, 255, false);
                createdb.CreateColumn("ProjectColor", "ProjectColor", cCommonFunctions.MSAccessDatabaseType.MSAccessText, 255, false);
                createdb.DestroyDBObject();
                // Returns true without reading ErrorStateProperty, so an error only recorded there
                // and not thrown doesn't make this call fail.
                return true;
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return false;
            }
 
        }
        public bool CreaeteArchiveDB()
        {
            if (cCommonFunctions.LogAndCheck("CreaeteArchiveDB", "CBCommonCodes.cCBCreateDatabase", "", "") == false)
            {
                return false;
            }
            try
            {
                cCreateAccessDataBase createdb = new cCreateAccessDataBase();
                createdb.CreateAccessDataBase(DatabasePath);
                createdb.CreateTable("tblAppointments");
                // The second argument of each key or column call comes from the current language
                // object, so captions written to the file follow the language active at creation;
                // tblOrders repeats intAppID under the same name and caption.
                createdb.CreatePrimaryAutoIncrementKey("intAppID", CBStatic.objLang.LNGAPPID, "IDPrimaryKey");
                createdb.CreateColumn("strLocation", CBStatic.objLang.LNGCALENDAR, cCommonFunctions.MSAccessDatabaseType.MSAccessText, 255, false);
                createdb.CreateColumn("strSubject", CBStatic.objLang.LNGSUBJECT, cCommonFunctions.MSAccessDatabaseType.MSAccessText, 255, false);
                // Size is 255 for text columns and 0 for the date, integer, long, currency and
                // long-text types.
                createdb.CreateColumn("dteStartDate", CBStatic.objLang.LNGSTARTTIME, cCommonFunctions.MSAccessDatabaseType.MSAccessDateTime, 0, false);
                createdb.CreateColumn("intHours", CBStatic.objLang.LNGMINUTES, cCommonFunctions.MSAccessDatabaseType.MSAccessInteger, 0, false);
                createdb.CreateColumn("strProject", CBStatic.objLang.LNGPROJECTS, cCommonFunctions.MSAccessDatabaseType.MSAccessText, 255, false);
                createdb.CreateColumn("strBookedBy", CBStatic.objLang.LNGORGANIZER, cCommonFunctions.MSAccessDatabaseType.MSAccessText, 255, false);
                createdb.CreateColumn("curRate", CBStatic.objLang.LNGRATE, cCommonFunctions.MSAccessDatabaseType.MSAccessCurrency, 0, false);
                createdb.CreateColumn("curRate2", CBStatic.objLang.LNGRATE + "II", cCommonFunctions.MSAccessDatabaseType.MSAccessCurrency, 0, false);
                createdb.CreateColumn("curOrdersRate", CBStatic.objLang.LNGCOSTSUPPLIES, cCommonFunctions.MSAccessDatabaseType.MSAccessCurrency, 0, false);
                createdb.CreateColumn("strMonthName", CBStatic.objLang.LNGMONTH, cCommonFunctions.MSAccessDatabaseType.MSAccessText, 255, false);
                createdb.CreateColumn("strWeekdayName", CBStatic.objLang.LNGDAY, cCommonFunctions.MSAccessDatabaseType.MSAccessText, 255, false);
                createdb.CreateColumn("strBody", CBStatic.objLang.LNGBODY, cCommonFunctions.MSAccessDatabaseType.MSAccessLongText, 0, false);

                createdb.CreateTable("tblOrders");
                createdb.CreatePrimaryAutoIncrementKey("intOrderID", CBStatic.objLang.LNGORDER + " ID", "IDPrimaryKey");
                createdb.CreateColumn("intAppID", CBStatic.objLang.LNGAPPID, cCommonFunctions.MSAccessDatabaseType.MSAccessLong, 0, false);
                createdb.CreateColumn("strOrderItem", CBStatic.objLang.LNGORDERITEM, cCommonFunctions.MSAccessDatabaseType.MSAccessText, 255, false);
                createdb.CreateColumn("numOrderedItems", CBStatic.objLang.LNGNOITEMS, cCommonFunctions.MSAccessDatabaseType.MSAccessLong, 0, false);
                createdb.CreateColumn("curRate", CBStatic.objLang.LNGRATE, cCommonFunctions.MSAccessDatabaseType.MSAccessCurrency, 0, false);


                createdb.DestroyDBObject();
                // Errors that the create calls only record in the shared error state, without
                // throwing, still make the result false here.
                if (cCommonFunctions.ErrorStateProperty == cCommonFunctions.ErrorState.esHasError)
                {
                    return false;
                }
                return true;
            }
            catch (Exception ex)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
                return false;
            }       
        }

    }
}
