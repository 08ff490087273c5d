/*
 * Builds a new Access database file and its tables, keys, columns and relations through one of two
 * COM routes, chosen on every call by cCommonFunctions.Is64Bit: the Access application's DAO
 * engine when true, ADOX over the Jet OLE DB provider when false. The open database or catalog and
 * the table being built live in fields, so a caller works in order: CreateAccessDataBase, then
 * CreateTable, then key and column calls for that table, then foreign keys, and finally
 * DestroyDBObject to release the COM objects. Every method first asks cCommonFunctions.LogAndCheck
 * and returns at once on false. The building methods hand exceptions to cErrorHandling instead of
 * throwing, so a failed step does not stop the steps that follow.
 */
using Microsoft.Office.Interop.Access.Dao;
using System;
using System.Linq;
using ADOX;

namespace taltadex
{
    public class cCreateAccessDataBase
    {
        /// <summary>
        /// DAO database opened by CreateAccessDataBase on the 64-bit route; TableDefs and Relations
        /// are appended to it, and DestroyDBObject closes it.
        /// </summary>
        private Microsoft.Office.Interop.Access.Dao.Database dbdCurrDb;
        /// <summary>
        /// Table under construction on the 64-bit route; each CreateTable replaces it, so later
        /// column and key calls act on the most recently created table.
        /// </summary>
        private Microsoft.Office.Interop.Access.Dao.TableDef dtdNewTable;

        /// <summary>
        /// Access application that supplies DBEngine; it is kept only so DestroyDBObject can
        /// release it.
        /// </summary>
        private Microsoft.Office.Interop.Access.Application objAccess;

        /// <summary>
        /// ADOX catalog for the 32-bit route; tables are appended to it, and each new column gets
        /// it as ParentCatalog so that provider properties can be set.
        /// </summary>
        private ADOX.Catalog cat;
        /// <summary>
        /// Table under construction on the 32-bit route, with the same role as dtdNewTable.
        /// </summary>
        private ADOX.Table objADOXTable;

        // Functions below handles the dispose of the oject and removes it from memory
        public void DestroyDBObject()
        {
            // The LogAndCheck return comes before the try, so on false even the GC.Collect in the
            // finally block is skipped.
            if (!cCommonFunctions.LogAndCheck("DestroyDBObject", "taltadex.cCreateAccessDataBase", "", ""))
                return;

            try
            {
                try
                {
                    // Only the objects of the route Is64Bit currently selects are released. Each
                    // loop calls ReleaseComObject until the wrapper's count reaches zero, and
                    // nulling the field makes a second call do nothing.
                    if (cCommonFunctions.Is64Bit)
                    {
                        if (dtdNewTable != null)
                        {
                            while (System.Runtime.InteropServices.Marshal.ReleaseComObject(dtdNewTable) > 0) ;
                            dtdNewTable = null;
                        }

                        if (dbdCurrDb != null)
                        {
                            // The database is closed before its wrapper is released, so the file
                            // is no longer held open by the engine.
                            dbdCurrDb.Close();
                            while (System.Runtime.InteropServices.Marshal.ReleaseComObject(dbdCurrDb) > 0) ;
                            dbdCurrDb = null;
                        }

                        if (objAccess != null)
                        {
                            while (System.Runtime.InteropServices.Marshal.ReleaseComObject(objAccess) > 0) ;
                            objAccess = null;
                        }
                    }
                    else
                    {
                        // Failures while releasing are swallowed here and in the outer catch, so
                        // cleanup never reports an error.
                        try
                        {
                            if (objADOXTable != null)
                            {
                                while (System.Runtime.InteropServices.Marshal.ReleaseComObject(objADOXTable) > 0) ;
                                objADOXTable = null;
                            }
                            if (cat != null)
                            {
                                while (System.Runtime.InteropServices.Marshal.ReleaseComObject(cat) > 0) ;
                                cat = null;
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                catch
                {
                }
            }
            finally
            {
                // In the finally block, so the collection runs whether or not a release threw.
                GC.Collect();
            }
        }

        // It destroys the object and removes it from menmory
        ~cCreateAccessDataBase()
        {
            // Runs on the finalizer thread when the object is collected, so the COM objects are
            // released even if DestroyDBObject was never called. After an explicit call the fields
            // are already null and only the GC.Collect repeats.
            if (!cCommonFunctions.LogAndCheck("cCreateAccessDataBase(Destructor)", "taltadex.cCreateAccessDataBase", "", ""))
                return;

            DestroyDBObject();
        }

        public void CreateAccessDataBase(string strPath)
        {
            if (!cCommonFunctions.LogAndCheck("CreateAccessDataBase", "taltadex.cCreateAccessDataBase", "", ""))
                return;

            try
            {
                // The same flag picks the route in every later call, so it must not change between
                // creating the file and building its tables.
                if (cCommonFunctions.Is64Bit)
                {
                    objAccess = new Microsoft.Office.Interop.Access.Application();
                    // The locale string sets the language, code page and country of the new file,
                    // and dbVersion40 selects the Jet 4.0 format.
                    dbdCurrDb = objAccess.DBEngine.CreateDatabase(strPath, ";LANGID=0x0409;CP=1252;COUNTRY=0", DatabaseTypeEnum.dbVersion40);
                }
                else
                {
                    cat = new ADOX.Catalog();
                    string strProvider = "";
                    // For strPath "x.mdb" the result is "Provider=Microsoft.Jet.OLEDB.4.0;Data
                    // Source=x.mdb;Jet OLEDB:Engine Type=5", where engine type 5 selects the Jet
                    // 4.0 format.
                    strProvider = "Provider=Microsoft.Jet.OLEDB.4.0;";
                    strProvider = strProvider + "Data Source=" + strPath + ";";
                    strProvider = strProvider + "Jet OLEDB:Engine Type=5";
                    cat.Create(strProvider);
                }
            }
            catch (Exception excError)
            {
                // The error is reported and swallowed, so the caller cannot tell that dbdCurrDb or
                // cat was left unset.
                cErrorHandling ceHandleError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
            }
        }

        public void CreateTable(string strTableName)
        {
            if (!cCommonFunctions.LogAndCheck("CreateTable", "taltadex.cCreateAccessDataBase", "", ""))
                return;

            try
            {
                // Both routes store the new table in a field that the following column and key
                // calls use.
                if (cCommonFunctions.Is64Bit)
                {
                    Add64bitTable(strTableName);
                }
                else
                {
                    Add32bitTable(strTableName);
                }
            }
            catch (Exception excError)
            {
                cErrorHandling ceHandleError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
            }
        }

        private void Add32bitTable(string strTableName)
        {
            if (!cCommonFunctions.LogAndCheck("Add32bitTable", "taltadex.cCreateAccessDataBase", "", ""))
                return;

            try
            {
                // The table is appended to the catalog at once, while it has no columns; columns
                // and keys are appended to objADOXTable afterwards.
                objADOXTable = new ADOX.Table();
                objADOXTable.Name = strTableName;
                cat.Tables.Append(objADOXTable);
            }
            catch (Exception excError)
            {
                cErrorHandling ceHandleError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
            }
        }

        private void Add64bitTable(string strTableName)
        {
            if (!cCommonFunctions.LogAndCheck("Add64bitTable", "taltadex.cCreateAccessDataBase", "", ""))
                return;

            try
            {
                // CreateTableDef only builds the definition in memory; it joins
                // dbdCurrDb.TableDefs when Create64bitAutoNumberorStringPrimary appends it.
                dtdNewTable = dbdCurrDb.CreateTableDef(strTableName, Type.Missing, Type.Missing, Type.Missing);
            }
            catch (Exception excError)
            {
                cErrorHandling ceHandleError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
            }
        }

        public void CreatePrimaryKeyString(string FiledName, string FiledCaption, string KeyName)
        {
            // FiledCaption reaches only the 64-bit route; the 32-bit route takes it but does not
            // read it.
            if (!cCommonFunctions.LogAndCheck("CreatePrimaryKeyString", "taltadex.cCreateAccessDataBase", "", ""))
                return;

            try
            {
                if (cCommonFunctions.Is64Bit)
                {
                    // Passing dbText makes the shared helper skip the autoincrement attribute, so
                    // the key is a plain text field.
                    Create64bitAutoNumberorStringPrimary(FiledName, FiledCaption, Microsoft.Office.Interop.Access.Dao.DataTypeEnum.dbText, KeyName);
                }
                else
                {
                    Create32bitStringPrimary(FiledName, FiledCaption, KeyName);
                }
            }
            catch (Exception excError)
            {
                cErrorHandling ceHandleError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
            }
        }

        private void Create32bitStringPrimary(string FieldName, string FiledCaption, string KeyName)
        {
            if (!cCommonFunctions.LogAndCheck("Create32bitStringPrimary", "taltadex.cCreateAccessDataBase", "", ""))
                return;

            try
            {
                // The column is 255 wide and becomes the single-column primary key named KeyName.
                ADOX.Column objADOXColumn = new ADOX.Column();
                objADOXColumn.Name = FieldName;
                objADOXColumn.Type = ADOX.DataTypeEnum.adVarWChar;
                // ParentCatalog ties the column to the Jet provider before it is appended to the
                // table.
                objADOXColumn.ParentCatalog = cat;
                objADOXColumn.DefinedSize = 255;
                objADOXTable.Columns.Append(objADOXColumn, ADOX.DataTypeEnum.adVarWChar, 0);
                objADOXTable.Keys.Append(KeyName, ADOX.KeyTypeEnum.adKeyPrimary, objADOXColumn, "", "");
            }
            catch (Exception excError)
            {
                cErrorHandling ceHandleError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
            }
        }

        public void CreatePrimaryAutoIncrementKey(string FieldName, string FiledCaption, string KeyName)
        {
            if (!cCommonFunctions.LogAndCheck("CreatePrimaryAutoIncrementKey", "taltadex.cCreateAccessDataBase", "", ""))
                return;

            try
            {
                if (cCommonFunctions.Is64Bit)
                {
                    // Passing dbLong makes the shared helper mark the field as autoincrement.
                    Create64bitAutoNumberorStringPrimary(FieldName, FiledCaption, Microsoft.Office.Interop.Access.Dao.DataTypeEnum.dbLong, KeyName);
                }
                else
                {
                    Create32bitAutoNumberPrimary(FieldName, FiledCaption, KeyName);
                }
            }
            catch (Exception excError)
            {
                cErrorHandling ceHandleError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
            }
        }

        private void Create32bitAutoNumberPrimary(string strIDName, string Caption, string strKeyName)
        {
            if (!cCommonFunctions.LogAndCheck("Create32bitAutoNumberPrimary", "taltadex.cCreateAccessDataBase", "", ""))
                return;

            try
            {
                ADOX.Column objADOXColumn     = new ADOX.Column();
                objADOXColumn.Name = strIDName;
                objADOXColumn.Type = ADOX.DataTypeEnum.adInteger;

                // ParentCatalog must be set before Properties is read, because the Autoincrement
                // property comes from the provider through the catalog.
                objADOXColumn.ParentCatalog = cat;
                objADOXColumn.Properties["Autoincrement"].Value = true;

                objADOXTable.Columns.Append(objADOXColumn, ADOX.DataTypeEnum.adVarWChar, 0);
                // The key is added to the table already in the catalog, making this integer column
                // the primary key.
                objADOXTable.Keys.Append(strKeyName, ADOX.KeyTypeEnum.adKeyPrimary, objADOXColumn, "", "");
            }
            catch (Exception excError)
            {
                cErrorHandling ceHandleError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
            }
        }

        private void Create64bitAutoNumberorStringPrimary(string FieldName,
                                                                string FieldCaption,
                                                                Microsoft.Office.Interop.Access.Dao.DataTypeEnum dbfType,
                                                                string KeyName)
        {
            if (!cCommonFunctions.LogAndCheck("Create64bitAutoNumberorStringPrimary", "taltadex.cCreateAccessDataBase", "", ""))
                return;

            try
            {
                Microsoft.Office.Interop.Access.Dao.Field dfFieldTest;

                // The field is appended to the table before the table is appended to the database;
                // the caption and index are added after both appends.
                dfFieldTest = dtdNewTable.CreateField(FieldName, dbfType, Type.Missing);

                // Only dbText and dbLong arrive from the two public callers, so in practice only
                // the dbLong case becomes an autonumber.
                if (dbfType == Microsoft.Office.Interop.Access.Dao.DataTypeEnum.dbLong || dbfType == Microsoft.Office.Interop.Access.Dao.DataTypeEnum.dbInteger)
                {
                    dfFieldTest.Attributes = Convert.ToInt32(FieldAttributeEnum.dbAutoIncrField);
                }

                dtdNewTable.Fields.Append(dfFieldTest);
                // This is the only place a 64-bit table joins the database, so a table created
                // without a primary key call is never added to the file.
                dbdCurrDb.TableDefs.Append(dtdNewTable);

                if (!String.IsNullOrEmpty(FieldCaption))
                {
                    Microsoft.Office.Interop.Access.Dao.Property prpCaption;
                    // A Caption property is created and appended only for a non-empty caption.
                    prpCaption = dfFieldTest.CreateProperty("Caption", Microsoft.Office.Interop.Access.Dao.DataTypeEnum.dbText, FieldCaption, Type.Missing);
                    dfFieldTest.Properties.Append(prpCaption);
                }
                // The index is always named PrimaryKey; KeyName is not read on this route.
                Microsoft.Office.Interop.Access.Dao.Index indTest = dtdNewTable.CreateIndex("PrimaryKey");
                indTest.Primary = true;

                indTest.Fields.Append(indTest.CreateField(FieldName));
                dtdNewTable.Indexes.Append(indTest);
            }
            catch (Exception excError)
            {
                cErrorHandling ceHandleError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
            }
        }

        /// <summary>
        /// FieldCaption reaches only the 64-bit route and AllowNull only the 32-bit one; a type
        /// outside the nine cases adds no column at all.
        /// </summary>
        public void CreateColumn(string FieldName, string FieldCaption, cCommonFunctions.MSAccessDatabaseType MSAccessColumData, int size, bool AllowNull)
        {
            if (!cCommonFunctions.LogAndCheck("CreateColumn", "taltadex.cCreateAccessDataBase", "", ""))
                return;

            try
            {
                if (cCommonFunctions.Is64Bit)
                {
                    // Each MSAccessDatabaseType maps to the DAO type of the same name.
                    switch (MSAccessColumData)
                    {
                        case cCommonFunctions.MSAccessDatabaseType.Text:
                            Add64bitField(FieldName, FieldCaption, Microsoft.Office.Interop.Access.Dao.DataTypeEnum.dbText, size, AllowNull);
                            break;
                        case cCommonFunctions.MSAccessDatabaseType.Integer:
                            Add64bitField(FieldName, FieldCaption, Microsoft.Office.Interop.Access.Dao.DataTypeEnum.dbInteger, size, AllowNull);
                            break;
                        case cCommonFunctions.MSAccessDatabaseType.Long:
                            Add64bitField(FieldName, FieldCaption, Microsoft.Office.Interop.Access.Dao.DataTypeEnum.dbLong, size, AllowNull);
                            break;
                        case cCommonFunctions.MSAccessDatabaseType.Boolean:
                            Add64bitField(FieldName, FieldCaption, Microsoft.Office.Interop.Access.Dao.DataTypeEnum.dbBoolean, size, AllowNull);
                            break;
                        case cCommonFunctions.MSAccessDatabaseType.DateTime:
                            Add64bitField(FieldName, FieldCaption, Microsoft.Office.Interop.Access.Dao.DataTypeEnum.dbDate, size, AllowNull);
                            break;
                        case cCommonFunctions.MSAccessDatabaseType.Memo:
                            Add64bitField(FieldName, FieldCaption, Microsoft.Office.Interop.Access.Dao.DataTypeEnum.dbMemo, size, AllowNull);
                            break;
                        case cCommonFunctions.MSAccessDatabaseType.Double:
                            Add64bitField(FieldName, FieldCaption, Microsoft.Office.Interop.Access.Dao.DataTypeEnum.dbDouble, size, AllowNull);
                            break;
                        case cCommonFunctions.MSAccessDatabaseType.Single:
                            Add64bitField(FieldName, FieldCaption, Microsoft.Office.Interop.Access.Dao.DataTypeEnum.dbSingle, size, AllowNull);
                            break;
                        case cCommonFunctions.MSAccessDatabaseType.Currency:
                            Add64bitField(FieldName, FieldCaption, Microsoft.Office.Interop.Access.Dao.DataTypeEnum.dbCurrency, size, AllowNull);
                            break;
                    }
                }
                else
                {
                    switch (MSAccessColumData)
                    {
                        // Text maps to a Unicode variable-length column and Memo to a long Unicode
                        // column.
                        case cCommonFunctions.MSAccessDatabaseType.Text:
                            Add32bitField(FieldName, FieldCaption, ADOX.DataTypeEnum.adVarWChar, size, AllowNull);
                            break;
                        // Integer and Long both map to adInteger here, while the 64-bit route
                        // keeps them apart as dbInteger and dbLong.
                        case cCommonFunctions.MSAccessDatabaseType.Integer:
                            Add32bitField(FieldName, FieldCaption, ADOX.DataTypeEnum.adInteger, size, AllowNull);
                            break;
                        case cCommonFunctions.MSAccessDatabaseType.Long:
                            Add32bitField(FieldName, FieldCaption, ADOX.DataTypeEnum.adInteger, size, AllowNull);
                            break;
                        case cCommonFunctions.MSAccessDatabaseType.Boolean:
                            Add32bitField(FieldName, FieldCaption, ADOX.DataTypeEnum.adBoolean, size, AllowNull);
                            break;
                        case cCommonFunctions.MSAccessDatabaseType.DateTime:
                            Add32bitField(FieldName, FieldCaption, ADOX.DataTypeEnum.adDate, size, AllowNull);
                            break;
                        case cCommonFunctions.MSAccessDatabaseType.Memo:
                            Add32bitField(FieldName, FieldCaption, ADOX.DataTypeEnum.adLongVarWChar, size, AllowNull);
                            break;
                        case cCommonFunctions.MSAccessDatabaseType.Double:
                            Add32bitField(FieldName, FieldCaption, ADOX.DataTypeEnum.adDouble, size, AllowNull);
                            break;
                        case cCommonFunctions.MSAccessDatabaseType.Single:
                            Add32bitField(FieldName, FieldCaption, ADOX.DataTypeEnum.adSingle, size, AllowNull);
                            break;
                        case cCommonFunctions.MSAccessDatabaseType.Currency:
                            Add32bitField(FieldName, FieldCaption, ADOX.DataTypeEnum.adCurrency, size, AllowNull);
                            break;
                    }
                }
            }
            catch (Exception excError)
            {
                cErrorHandling ceHandleError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
            }
        }

        private void Add32bitField(string strFieldName, string strFieldCaption, ADOX.DataTypeEnum ColumnDataType,
                                int intLength, bool AllowNull)
        {
            if (!cCommonFunctions.LogAndCheck("Add32bitField", "taltadex.cCreateAccessDataBase", "", ""))
                return;

            try
            {
                ADOX.Column objADOXColumn     = new ADOX.Column();
                objADOXColumn.Name            = strFieldName;
                objADOXColumn.Type            = ColumnDataType;

                // Only text columns take the size; for example, a Text column requested with size
                // 50 is defined 50 characters wide, and the size is ignored for every other type.
                if (ColumnDataType == ADOX.DataTypeEnum.adVarWChar)
                {
                    objADOXColumn.DefinedSize = intLength;
                }
                // ParentCatalog is set before Properties is read, because Nullable is a provider
                // property.
                objADOXColumn.ParentCatalog      = cat;
                // Nullable is set only when AllowNull is true; false leaves the provider default
                // in place.
                if (AllowNull)
                {
                    objADOXColumn.Properties["Nullable"].Value = true;
                }

                // The column is appended to the table already in the catalog, so it takes effect
                // in the file without a further append.
                objADOXTable.Columns.Append(objADOXColumn, ADOX.DataTypeEnum.adVarWChar, 0);
            }
            catch (Exception excError)
            {
                cErrorHandling ceHandleError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
            }
        }

        private void Add64bitField(string strFieldName, string strFieldCaption, Microsoft.Office.Interop.Access.Dao.DataTypeEnum dbfType,
                                int intLength, bool AllowNull)
        {
            if (!cCommonFunctions.LogAndCheck("Add64bitField", "taltadex.cCreateAccessDataBase", "", ""))
                return;

            try
            {
                Microsoft.Office.Interop.Access.Dao.Field dfFieldTest;

                // Text fields take intLength as their size and allow empty strings; every other
                // type is created with the engine default size.
                if (dbfType == Microsoft.Office.Interop.Access.Dao.DataTypeEnum.dbText)
                {
                    dfFieldTest = dtdNewTable.CreateField(strFieldName, Microsoft.Office.Interop.Access.Dao.DataTypeEnum.dbText, intLength);
                    dfFieldTest.AllowZeroLength = true;
                }
                else
                {
                    dfFieldTest = dtdNewTable.CreateField(strFieldName, dbfType, Type.Missing);
                    // Memo fields also allow empty strings; other non-text types keep the engine
                    // default.
                    if (dbfType == Microsoft.Office.Interop.Access.Dao.DataTypeEnum.dbMemo)
                    {
                        dfFieldTest.AllowZeroLength = true;
                    }
                }

                // The rethrow hands the failure to the outer catch, so no caption is added to a
                // field that was not appended.
                try
                {
                    dtdNewTable.Fields.Append(dfFieldTest);
                }
                catch
                {
                    throw;
                }

                // The caption is attached after the field is in the table, and only when one is
                // given.
                if (!String.IsNullOrEmpty(strFieldCaption))
                {
                    Microsoft.Office.Interop.Access.Dao.Property prpCaption;
                    prpCaption = dfFieldTest.CreateProperty("Caption", Microsoft.Office.Interop.Access.Dao.DataTypeEnum.dbText, strFieldCaption, Type.Missing);
                    dfFieldTest.Properties.Append(prpCaption);
                }
            }
            catch (Exception excError)
            {
                cErrorHandling ceHandleError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
            }
        }

        public void CreateForeignKey(string strRelName, string RootTableName, string ForeignTablename,
                                    string strFieldName, string ForeignName)
        {
            if (!cCommonFunctions.LogAndCheck("CreateForeignKey", "taltadex.cCreateAccessDataBase", "", ""))
                return;

            // Both routes give the same link, in which strFieldName in the referencing table
            // points to ForeignName in ForeignTablename. For example,
            // ("rel","Orders","Customers","CustID","ID") links Orders.CustID to Customers.ID.
            try
            {
                if (cCommonFunctions.Is64Bit)
                {
                    DAO64bitCreateForeignKey(strRelName, RootTableName, ForeignTablename, strFieldName, ForeignName);
                }
                else
                {
                    // RootTableName is not passed, because the 32-bit route uses the current
                    // objADOXTable as the referencing table; this call must therefore come while
                    // that table is current.
                    DAO32bitCreateForeignKey(strRelName, ForeignTablename, strFieldName, ForeignName);
                }
            }
            catch (Exception excError)
            {
                cErrorHandling ceHandleError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
            }
        }

        private void DAO32bitCreateForeignKey(string strRelName, string strManyTable, string strFieldName, string ForeignName)
        {
            if (!cCommonFunctions.LogAndCheck("DAO32bitCreateForeignKey", "taltadex.cCreateAccessDataBase", "", ""))
                return;

            try
            {
                // The key is added to the current table, with strFieldName as the local column and
                // strManyTable with ForeignName as the referenced table and column.
                objADOXTable.Keys.Append(strRelName, ADOX.KeyTypeEnum.adKeyForeign, strFieldName, strManyTable, ForeignName);
            }
            catch (Exception excError)
            {
                cErrorHandling ceHandleError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
            }
        }

        private void DAO64bitCreateForeignKey(string strRelName, string RootTableName, string ForeignTablename,
                                        string strFieldName, string ForeignName)
        {
            if (!cCommonFunctions.LogAndCheck("DAO64bitCreateForeignKey", "taltadex.cCreateAccessDataBase", "", ""))
                return;

            try
            {
                Microsoft.Office.Interop.Access.Dao.Relation relTest;
                // The relation is created empty and then named and filled in the steps below.
                relTest = dbdCurrDb.CreateRelation(Type.Missing, Type.Missing, Type.Missing, Type.Missing);

                relTest.Name = strRelName;

                // In DAO, Table is the referenced side and ForeignTable is the side that holds the
                // referencing field.
                relTest.Table = ForeignTablename;
                relTest.ForeignTable = RootTableName;

                Microsoft.Office.Interop.Access.Dao.Field fieldTest;

                // The relation field is named after the referenced column, and its ForeignName
                // gives the matching column in RootTableName.
                fieldTest = relTest.CreateField(ForeignName);

                fieldTest.ForeignName = strFieldName;
                relTest.Fields.Append(fieldTest);
                // Appending to Relations needs both tables already in dbdCurrDb.TableDefs, which
                // on this route happens only in Create64bitAutoNumberorStringPrimary.
                dbdCurrDb.Relations.Append(relTest);
            }
            catch (Exception excError)
            {
                cErrorHandling ceHandleError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), excError, false);
            }
        }
    }
}
