/*
 * Creates, looks up and deletes Outlook task items in a given folder, matching items by a user
 * property named KanbanTaskItemId. Each method first calls cCommonFunctions.LogAndCheck and
 * returns early (with null for the lookup) when it gives false. Exceptions go to cErrorHandling
 * and are not rethrown. DeleteTask finds its item through GetTaskItemFromID.
 */
using System;
using taltadex;
using Microsoft.Office.Interop.Outlook;
using System.Diagnostics;
using System.Runtime.InteropServices;
namespace SyvaNia
{
    public partial class cKanBanOutlook
    {
        public void AddNewTaskinOutlook(MAPIFolder objKanbanFolder, cTaskProperties objTaskProperty)
        {
            if (cCommonFunctions.LogAndCheck("AddNewTaskinOutlook", "SyvaNia.cKanBanOutlook", "", "") == false) return;
            try
            {
                if (objKanbanFolder != null)
                {
                    // The "IPM.Task" message class makes Items.Add create a task item, which
                    // setTaskPropertiesinOutlook fills from objTaskProperty before the COM
                    // reference is released.
                    Microsoft.Office.Interop.Outlook._TaskItem newTask = (Microsoft.Office.Interop.Outlook._TaskItem)objKanbanFolder.Items.Add("IPM.Task");
                    if (newTask != null){
                        setTaskPropertiesinOutlook(newTask, objTaskProperty);
                        Marshal.ReleaseComObject(newTask);
                    }
                }
            }

            catch (System.Exception ed)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ed, false);
            }
        }

        public Microsoft.Office.Interop.Outlook._TaskItem GetTaskItemFromID(int ID, MAPIFolder objKanbanFolder)
        {
            if (cCommonFunctions.LogAndCheck("GetTaskItemFromID", "SyvaNia.cKanBanOutlook", "", "") == false) return null;
            Microsoft.Office.Interop.Outlook.TaskItem objTask = null;
            try
            {
                cOutlookCode objOutlookCode = new cOutlookCode();
                try
                {
                    // For example, ID 7 builds the filter "[KanbanTaskItemId] ='7'". When nothing
                    // matches, or when anything here throws (including a null folder), the empty
                    // catch leaves objTask null.
                    objTask = (TaskItem)objKanbanFolder.Items.Find("[KanbanTaskItemId] ='" + ID + "'");
                }
                catch
                { }
            }
            catch (System.Exception ed)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ed, false);
            }
            // DeleteTask releases the returned COM object after using it.
            return objTask;
        } 
       
        public void DeleteTask(int ID, MAPIFolder objKanbanFolder)
        {
            if (cCommonFunctions.LogAndCheck("DeleteTask", "SyvaNia.cKanBanOutlook", "", "") == false) return;
            try
            {
                Microsoft.Office.Interop.Outlook._TaskItem objTask = GetTaskItemFromID(ID, objKanbanFolder);
                if (objTask != null)
                {
                    objTask.Delete();
                    Marshal.ReleaseComObject(objTask);
                }
            }
            catch (System.Exception ed)
            {
                cErrorHandling objErr = new cErrorHandling(new StackTrace(1, true), ed, false);
            }
        }
  
    
    }
}
