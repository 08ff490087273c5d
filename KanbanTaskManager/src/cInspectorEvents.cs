namespace KanbanTaskManager
{
    using Outlook = Microsoft.Office.Interop.Outlook;
    using AddinExpress.MSO;
    using taltadex;
    using SyvaNia;
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Events of the Kanban task open in an inspector (SetDDforInspector connects it). Saving the task sends it,
    /// with the ids chosen in the pickers, to the store through the sync program; deleting it sends its deletion.
    /// The reply (AddEditCallBack) brings the stored task back to the board and the Kanban folder.
    /// </summary>
    public class cInspectorEvents : ADXOutlookItemEvents
    {
        private AddinModule addinmodule;

        public cInspectorEvents(ADXAddinModule module) : base(module)
        {
            addinmodule = (AddinModule)module;
        }

        /// <summary>
        /// The unique value of the sync is the task's id, or for a new task (id 0 to the store) a temporary negative
        /// id; the item keeps it as KanbanTaskItemId until the reply gives it the stored task (MergerDicTasks). The
        /// ids go into the item's user properties without a save of their own: the item is being saved.
        /// </summary>
        public override void ProcessWrite(ADXCancelEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("ProcessWrite", "KanbanTaskManager.cInspectorEvents", "", ""))
                return;
            try
            {
                Outlook._TaskItem objTask = addinmodule.OutlookApp.ActiveInspector().CurrentItem as Outlook._TaskItem;
                if (objTask == null || !addinmodule.IsSettingsFilled())
                {
                    return;
                }
                cTaskProperties objTaskProp = GetTaskProperties(objTask);
                addinmodule.UpdateTaskPropertyfromDD(objTaskProp);
                string strUnique = objTaskProp.TaskId.ToString();
                if (objTaskProp.TaskId <= 0)
                {
                    strUnique = "-" + cCommonFunctions.GetNew6DigitRandom();
                    objTaskProp.TaskId = 0;
                }
                SetUserProperty(objTask, RENTERAConst.KanbanTaskID, strUnique);
                SetUserProperty(objTask, RENTERAConst.KanbanProjectID, objTaskProp.ProjectID.ToString());
                SetUserProperty(objTask, RENTERAConst.KanbanPhaseID, objTaskProp.PhaseId.ToString());
                SetUserProperty(objTask, RENTERAConst.KanbanResposibleID, objTaskProp.ResponsibleID.ToString());
                SetUserProperty(objTask, RENTERAConst.KanbanExtravlueID, objTaskProp.ExtraValueID.ToString());
                addinmodule.CallSyncApp(AddinModule.SyncType.AddEditDeleteTask, objTaskProp, strUnique);
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// A stored Kanban task deleted in its inspector is deleted in the store.
        /// </summary>
        public override void ProcessBeforeDelete(object item, ADXCancelEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("ProcessBeforeDelete", "KanbanTaskManager.cInspectorEvents", "", ""))
                return;
            try
            {
                Outlook._TaskItem objTask = item as Outlook._TaskItem;
                if (objTask == null)
                {
                    return;
                }
                cTaskProperties objTaskProp = GetTaskProperties(objTask);
                if (objTaskProp.TaskId > 0)
                {
                    objTaskProp.IsDeleted = true;
                    addinmodule.CallSyncApp(AddinModule.SyncType.AddEditDeleteTask, objTaskProp, objTaskProp.TaskId.ToString());
                }
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// The task as the store keeps it, read from the Outlook task and its Kanban user properties (the reverse of
        /// cKanBanOutlook.setTaskPropertiesinOutlook).
        /// </summary>
        private cTaskProperties GetTaskProperties(Outlook._TaskItem objTask)
        {
            if (!cCommonFunctions.LogAndCheck("GetTaskProperties", "KanbanTaskManager.cInspectorEvents", "", ""))
                return null;
            try
            {
                cTaskProperties objTaskProp = new cTaskProperties();
                int intTaskId = 0;
                int.TryParse(GetUserProperty(objTask, RENTERAConst.KanbanTaskID), out intTaskId);
                int intExtraValueId = 0;
                int.TryParse(GetUserProperty(objTask, RENTERAConst.KanbanExtravlueID), out intExtraValueId);
                double dblSequence = 0;
                double.TryParse(GetUserProperty(objTask, RENTERAConst.KanbanTaskSequence), out dblSequence);
                objTaskProp.TaskId = intTaskId;
                objTaskProp.ExtraValueID = intExtraValueId;
                objTaskProp.Sequence = dblSequence;
                objTaskProp.Task_Name = objTask.Subject;
                objTaskProp.Task_Body = objTask.Body;
                objTaskProp.StartDate = objTask.StartDate;
                objTaskProp.DueDate = objTask.DueDate;
                objTaskProp.DateCompleted = objTask.DateCompleted;
                objTaskProp.ModifiedDate = DateTime.Now;
                objTaskProp.TaskStatus = (int)objTask.Status;
                objTaskProp.Priority = (int)objTask.Importance;
                objTaskProp.CompletedInpercent = objTask.PercentComplete;
                objTaskProp.TotalworkInHrs = objTask.TotalWork;
                objTaskProp.ActualworkInHrs = objTask.ActualWork;
                objTaskProp.Completed = objTask.Complete ? -1 : 0;
                objTaskProp.Createdby = string.IsNullOrEmpty(objTask.Owner) ? cCommonFunctions.CurrentUser : objTask.Owner;
                return objTaskProp;
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
                return null;
            }
        }

        private string GetUserProperty(Outlook._TaskItem objTask, string strName)
        {
            if (!cCommonFunctions.LogAndCheck("GetUserProperty", "KanbanTaskManager.cInspectorEvents", "", ""))
                return "";
            try
            {
                Outlook.UserProperty objProperty = objTask.UserProperties.Find(strName);
                return objProperty == null ? "" : Convert.ToString(objProperty.Value);
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
                return "";
            }
        }

        private void SetUserProperty(Outlook._TaskItem objTask, string strName, string strValue)
        {
            if (!cCommonFunctions.LogAndCheck("SetUserProperty", "KanbanTaskManager.cInspectorEvents", "", ""))
                return;
            try
            {
                Outlook.UserProperty objProperty = objTask.UserProperties.Find(strName) ?? objTask.UserProperties.Add(strName, Outlook.OlUserPropertyType.olText, true);
                objProperty.Value = strValue;
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }
    }
}
