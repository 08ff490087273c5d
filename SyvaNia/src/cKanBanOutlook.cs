/*
 * Reads the task items of an Outlook folder in one tabular query through Redemption's MAPITable
 * and turns each row into a cTaskProperties keyed by its Kanban task id. The method first passes
 * cCommonFunctions.LogAndCheck and calls FixUserPropertyIssue on the folder. It then points the
 * Redemption loader at the DLLs in the application directory and builds a column list whose order
 * fixes the field indexes read later. One optional column is added only when
 * RENTERAStatic.objOtherSettings.ExtraField is set. Rows without a positive task id, or with an id
 * already seen, are left out of the result.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Data;
using System.Data.SqlClient;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Core;
using taltadex;

using Microsoft.SharePoint.Client;
using System.Collections.Generic;
using Microsoft.CSharp.RuntimeBinder;

namespace SyvaNia
{
    public partial class cKanBanOutlook
    {

        /// <summary>
        /// Returns null both when LogAndCheck refuses and when an exception reaches the outer
        /// handler, but an empty dictionary when the query yields no rows, so callers can tell "no
        /// tasks" from "failed".
        /// </summary>
        public System.Collections.Generic.Dictionary<int, cTaskProperties> getTasksfromKanBanFolder(MAPIFolder objKanbanFolder)
        {
            //Log function start to Taltadex event log
            
            if (!cCommonFunctions.LogAndCheck("getTasksfromKanBanFolder", "SyvaNia.cKanBanOutlook", "", "") ) { return null; }

            try
            {
                FixUserPropertyIssue(objKanbanFolder);

                System.Collections.Generic.Dictionary<int, cTaskProperties> tasks =
                   new System.Collections.Generic.Dictionary<int, cTaskProperties>();
                
                cTaskProperties curTask = null;

                //Problem med 64-bit, så nu startar vi Redemption här med rätt DLL
                string strAppDir = cCommonFunctions.ClearEndSlash(System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase);
                // Both paths are set before new_MAPITable is called, so the loader can create the
                // table from the right DLL; the base directory goes through ClearEndSlash before a
                // backslash and file name are appended.
                Redemption.RedemptionLoader.DllLocation64Bit = strAppDir + @"\SafeTaltadex64.dll";
                Redemption.RedemptionLoader.DllLocation32Bit = strAppDir + @"\SafeTaltadex.dll";



                Interop.Redemption.MAPITable Table = Redemption.RedemptionLoader.new_MAPITable();
                // Binding the folder's Items collection makes every table row one item of that
                // folder.
                Table.Item = objKanbanFolder.Items;

                // URL-form property names are wrapped in double quotes so the query takes each one
                // as a single column name.
                String _ExtraField = @"""http://schemas.microsoft.com/mapi/id/{00062003-0000-0000-C000-000000000046}/81020005""";
                // The column order sets the indexes used below: 0 ActualWork, 1 the quoted
                // property, 2 Complete, 3 Owner, 4 DateCompleted, 5 DueDate, 6 Importance, 7
                // StartDate, 8 Subject, 9 Body, 10 Status, 11 TotalWork. Inserting a column shifts
                // every index after it, and index 6 is never read.
                string strSQLQuery = "Select ActualWork," + _ExtraField + " ,Complete, Owner, DateCompleted, DueDate, Importance, StartDate, Subject, Body, Status, TotalWork, ";

                // Columns 12 to 15 are the Kanban named properties for task item id, assignee,
                // phase id and project id, in that order; each ends with a comma so the next name
                // can follow.
                strSQLQuery = strSQLQuery + '"' + "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/KanbanTaskItemId" + '"' + " ,";
                strSQLQuery = strSQLQuery + '"' + "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/KanbanAssignTO" + '"' + " ,";
                strSQLQuery = strSQLQuery + '"' + "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/KanbanPhaseId" + '"' + " ,";
                strSQLQuery = strSQLQuery + '"' + "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/KanbanProjectId" + '"' + " ,";
                // KanbanTaskSequence is index 16 and has no trailing comma, so the optional column
                // must add its own leading comma.
                strSQLQuery = strSQLQuery + @"KanbanTaskSequence ";
                
                
                // Column 17 exists only under this condition, and the same test guards reading
                // index 17 below; the two must stay in step.
                if (!string.IsNullOrEmpty(RENTERAStatic.objOtherSettings.ExtraField))
                {
                    strSQLQuery = strSQLQuery + "," + '"' + "http://schemas.microsoft.com/mapi/string/{00020329-0000-0000-C000-000000000046}/KanbanExtravalueId" + '"';
                }
                strSQLQuery = strSQLQuery + " from Folder ";

                // The result is late-bound, so fields(n).Value, EOF and MoveNext are resolved at
                // run time and errors show up as exceptions there.
                dynamic objTable;
                objTable = Table.ExecSQL(strSQLQuery);

                
                taltadex.cValidationClient val = new cValidationClient();
                // A null result or zero RecordCount skips the loop, and the empty dictionary is
                // returned.
                if (objTable != null && objTable.RecordCount > 0)
                {
                    while (objTable.EOF == false)
                    {
                        curTask = new cTaskProperties();


                        //Värde för arbete i timmar som utfördes hittills.
                        if (Convert.IsDBNull(objTable.fields(0).Value) == false)
                        {
                            // The value is assigned as returned, relying on the dynamic binder to
                            // convert it to the property's type.
                            curTask.ActualworkInHrs = objTable.fields(0).Value;
                        }
                        else
                        {
                            curTask.ActualworkInHrs = 0;
                        }


                        //Värde i procent som anger hur mycket av uppgiften som är klar.
                        if (Convert.IsDBNull(objTable.fields(1).Value) == false)
                        {
                            curTask.CompletedInpercent = Convert.ToInt32(objTable.fields(1).Value);
                        }
                        else
                        {
                            curTask.CompletedInpercent = 0;
                        }


                        //Värde som anger om uppgiften är klar.
                        if (Convert.IsDBNull(objTable.fields(2).Value) == false)
                        {
                            if (objTable.fields(2).Value)
                            {
                                // Completed uses -1 for true and 0 for false or a missing value.
                                curTask.Completed = -1;
                            }
                            else
                            {
                                curTask.Completed = 0;
                            }
                        }
                        else
                        {
                            curTask.Completed = 0;
                        }


                        //Värde för ägaren.
                        try
                        {
                            // A DBNull or non-string value makes this dynamic IsNullOrEmpty call
                            // throw, and the catch then also gives UNKNOWN.
                            if (string.IsNullOrEmpty(objTable.fields(3).Value) == false)
                            {
                                curTask.Createdby = objTable.fields(3).Value;
                            }
                            else
                            {
                                curTask.Createdby = "UNKNOWN";
                            }
                        }
                        catch
                        {
                            curTask.Createdby = "UNKNOWN";
                        }


                        //Datum då uppgiften slutfördes.
                        if (Convert.IsDBNull(objTable.fields(4).Value) == false)
                        {
                            // Missing dates leave the property as it was on the new object; this
                            // method does not set it.
                            curTask.DateCompleted = Convert.ToDateTime(objTable.fields(4).Value);
                        }


                        //Datum då uppgiften ska slutföras.
                        if (Convert.IsDBNull(objTable.fields(5).Value) == false)
                        {
                            curTask.DueDate = Convert.ToDateTime(objTable.fields(5).Value);
                        }


                        //Startdatum för uppgiften
                        if (Convert.IsDBNull(objTable.fields(7).Value) == false)
                        {
                            curTask.StartDate = Convert.ToDateTime(objTable.fields(7).Value);
                        }
                        

                        //Värde som anger uppgiftens fullständiga text.
                        try
                        {
                            // Body (index 9) is read before Subject (index 8); the order is free
                            // since each column is fetched by index.
                            if (string.IsNullOrEmpty(objTable.fields(9).Value))
                            {
                                curTask.Task_Body = "";
                            }
                            else
                            {
                                curTask.Task_Body = objTable.fields(9).Value;  
                            }
                        }
                        catch 
                        {
                            curTask.Task_Body = "";    
                        }


                        //Värde som anger uppgiftens fullständiga namn.
                        try
                        {
                            // Unlike the body, a failure here leaves Task_Name untouched instead
                            // of setting it to an empty string.
                            if (string.IsNullOrEmpty(objTable.fields(8).Value))
                            {
                                curTask.Task_Name = "";
                            }
                            else
                            {
                                curTask.Task_Name = objTable.fields(8).Value;
                            }
                        }
                        catch 
                        {
                            
                        }


//Värde som anger status för uppgiften.
//Den här egenskapen kan ställas in med värden från OlTaskStatus-listan.
                        if (val.IsNumeric(objTable.fields(10).Value))
                        {
                            // IsNumeric filters first, so null or text values give 0; a value such
                            // as "2" converts to 2.
                            curTask.TaskStatus = Convert.ToInt32(objTable.fields(10).Value);
                        }
                        else
                        {
                            curTask.TaskStatus = 0;
                        }


                        //Värde för den uppskattade tiden att ta hänsyn till på uppgiften.
                        if (val.IsNumeric(objTable.fields(11).Value))
                        {
                            // Convert.ToInt32 rounds a fractional value to the nearest even
                            // integer, so 90.5 becomes 90.
                            curTask.TotalworkInHrs = Convert.ToInt32(objTable.fields(11).Value);
                        }
                        else
                        {
                            curTask.TotalworkInHrs = 0;
                        }


                        //KANBAN Task ID
                        if (val.IsNumeric(objTable.fields(12).Value))
                        {
                            // TaskId becomes the dictionary key; leaving it at 0 means the row is
                            // dropped at the test below.
                            curTask.TaskId = Convert.ToInt32(objTable.fields(12).Value);
                        }
                        else
                        {
                            curTask.TaskId = 0;
                        }


                        //Responsible ID
                        if (val.IsNumeric(objTable.fields(13).Value))
                        {
                            curTask.ResponsibleID = Convert.ToInt32(objTable.fields(13).Value);
                        }
                        else
                        {
                            curTask.ResponsibleID = 0;
                        }


                        //PHASE ID
                        if (val.IsNumeric(objTable.fields(14).Value))
                        {
                            curTask.PhaseId = Convert.ToInt32(objTable.fields(14).Value);
                        }
                        else
                        {
                            curTask.PhaseId = 0;
                        }


                        //Project ID
                        if (val.IsNumeric(objTable.fields(15).Value))
                        {
                            curTask.ProjectID = Convert.ToInt32(objTable.fields(15).Value);
                        }
                        else
                        {
                            curTask.ProjectID = 0;
                        }


                        //Sequence ID
//Get the KANBAN SEQUENCE
                        try
                        {
                            // Sequence is only set when the value is present and numeric and
                            // conversion succeeds; being a double it keeps fractions such as 2.5.
                            if (objTable.fields(16).Value != null)
                            {
                                if (val.IsNumeric(objTable.fields(16).Value))
                                {
                                    curTask.Sequence = Convert.ToDouble(objTable.fields(16).Value);
                                }
                            } 
                        }
                        catch 
                        {
                        }
                        

                        // Index 17 is only read when the query added it, matching the condition
                        // that built the column list.
                        if (!string.IsNullOrEmpty(RENTERAStatic.objOtherSettings.ExtraField))
                        {
                            try
                            {
                                if (objTable.fields(17).Value != null)
                                {
                                    if (val.IsNumeric(objTable.fields(17).Value))
                                    {
                                        curTask.ExtraValueID = Convert.ToInt32(objTable.fields(17).Value);
                                    }
                                } 
                            }
                            catch 
                            {
                            }
                        }



                        //About: KANBAN FIELDS - http://msdn.microsoft.com/en-us/library/office/hh353328.aspx
                        //Reserved Domain Task Item Property Namespaces
                        //Outlook reserves some address space inside the Task item Personal Folder 
                        //under a PSETGUID named http://schemas.microsoft.com/mapi/id/{00062003-0000-0000-C000-000000000046}. 
                        //Similar to a custom folder, Microsoft also reserves a few namespaces for use with Task items.The table below lists the namespaces available for use in the KanbanView task item.


                        curTask.IsDeleted = false;
                        // Only positive ids are kept, and the first row with a given id wins. If
                        // two items both carry id 7, the second is skipped silently.
                        if (Convert.ToInt32(curTask.TaskId) > 0)
                        {
                            if (!tasks.ContainsKey(curTask.TaskId))
                            {
                                tasks.Add(curTask.TaskId, curTask);
                            }
                        }
                        // MoveNext runs for every row, including skipped ones, so EOF is
                        // eventually reached and the loop ends.
                        objTable.MoveNext();
                    }
                }


                if (Table != null)
                {
                    // Releases the Redemption table's COM reference now instead of leaving it to
                    // garbage collection.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(Table);
                }

                return tasks;
            }
            catch (System.Exception aException)
            {
                // StackTrace(1, true) skips one frame and captures file and line details before
                // cErrorHandling receives the exception.
                cErrorHandling cError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), aException, false);

                // Null here tells the caller the read failed, unlike an empty dictionary.
                return null;
            }
        }
    }

}
