using System;
using System.Diagnostics;
using Microsoft.Office.Interop.Outlook;
using taltadex;

namespace SyvaNia
{
    public partial class cKanBanOutlook
    {
        /// <summary>
        /// Writes a Kanban task into an Outlook task item: the task's fields and its ids as the
        /// item's Kanban user properties (RENTERAConst), then saves the item. Dates that are not
        /// set are left as they are.
        /// </summary>
        public void setTaskPropertiesinOutlook(_TaskItem objTaskItem, cTaskProperties objTaskProperty)
        {
            if (!cCommonFunctions.LogAndCheck("setTaskPropertiesinOutlook", "SyvaNia.cKanBanOutlook", "", "")) return;
            try
            {
                objTaskItem.Subject = objTaskProperty.Task_Name;
                objTaskItem.Body = objTaskProperty.Task_Body;
                objTaskItem.Owner = objTaskProperty.Createdby;
                objTaskItem.Importance = (OlImportance)objTaskProperty.Priority;
                objTaskItem.Status = (OlTaskStatus)objTaskProperty.TaskStatus;
                objTaskItem.PercentComplete = objTaskProperty.CompletedInpercent;
                objTaskItem.TotalWork = objTaskProperty.TotalworkInHrs;
                objTaskItem.ActualWork = objTaskProperty.ActualworkInHrs;
                if (objTaskProperty.StartDate != DateTime.MinValue) objTaskItem.StartDate = objTaskProperty.StartDate;
                if (objTaskProperty.DueDate != DateTime.MinValue) objTaskItem.DueDate = objTaskProperty.DueDate;
                if (objTaskProperty.DateCompleted != DateTime.MinValue) objTaskItem.DateCompleted = objTaskProperty.DateCompleted;
                objTaskItem.Complete = objTaskProperty.Completed != 0;
                // The ids are text properties: GetTaskItemFromID finds an item by its quoted id.
                object[,] objProperties = { { RENTERAConst.KanbanTaskID, objTaskProperty.TaskId.ToString() }, { RENTERAConst.KanbanProjectID, objTaskProperty.ProjectID.ToString() },
                    { RENTERAConst.KanbanPhaseID, objTaskProperty.PhaseId.ToString() }, { RENTERAConst.KanbanResposibleID, objTaskProperty.ResponsibleID.ToString() },
                    { RENTERAConst.KanbanExtravlueID, objTaskProperty.ExtraValueID.ToString() }, { RENTERAConst.KanbanTaskSequence, objTaskProperty.Sequence } };
                for (int i = 0; i < objProperties.GetLength(0); i++)
                {
                    string strName = (string)objProperties[i, 0];
                    UserProperty objProperty = objTaskItem.UserProperties.Find(strName) ??
                        objTaskItem.UserProperties.Add(strName, objProperties[i, 1] is string ? OlUserPropertyType.olText : OlUserPropertyType.olNumber, true);
                    objProperty.Value = objProperties[i, 1];
                }
                objTaskItem.Save();
            }
            catch (System.Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>
        /// Makes the Kanban user properties folder fields of the Kanban folder, so that the named
        /// properties of getTasksfromKanBanFolder's table query exist even before a task has them.
        /// </summary>
        public void FixUserPropertyIssue(MAPIFolder objKanbanFolder)
        {
            if (!cCommonFunctions.LogAndCheck("FixUserPropertyIssue", "SyvaNia.cKanBanOutlook", "", "")) return;
            try
            {
                foreach (string strName in new[] { RENTERAConst.KanbanTaskID, RENTERAConst.KanbanProjectID, RENTERAConst.KanbanPhaseID, RENTERAConst.KanbanResposibleID, RENTERAConst.KanbanExtravlueID })
                {
                    if (objKanbanFolder.UserDefinedProperties.Find(strName) == null) objKanbanFolder.UserDefinedProperties.Add(strName, OlUserPropertyType.olText);
                }
                if (objKanbanFolder.UserDefinedProperties.Find(RENTERAConst.KanbanTaskSequence) == null) objKanbanFolder.UserDefinedProperties.Add(RENTERAConst.KanbanTaskSequence, OlUserPropertyType.olNumber);
            }
            catch (System.Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }
    }
}
