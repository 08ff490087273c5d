/*
 * Loads the add-in's saved settings, finds or creates the Outlook task folder that mirrors the
 * Kanban board, and keeps that folder and the shared task dictionary in step with sync replies.
 * LoadJSonSettings looks up KanBanFolder by the entry and store ids kept in
 * RENTERAStatic.objCommonSettings and fills RENTERAStatic.objDicTasks from it. It also sets the
 * IsKanbanOLFolderPresent and IsConnectedtoDB flags that SetButtonsVisibility reads.
 * MergerDicTasks applies each reply to both the dictionary and the folder's task items. The picker
 * helpers work out a task's default project, phase, responsible and extra value, and the long-list
 * picker stores the chosen id in a ribbon button's Tag for UpdateTaskPropertyfromDD.
 */
namespace KanbanTaskManager
{
    using Outlook = Microsoft.Office.Interop.Outlook;
    using AddinExpress.MSO;
    using taltadex;
    using SyvaNia;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Web.Script.Serialization;
    using System.Windows.Forms;

    public partial class AddinModule
    {
        /// <summary>
        /// Loads the settings file and finds the Kanban folder by the ids kept in it. The folder's tasks, as the last
        /// syncs left them in Outlook, fill the task dictionary until the first sync answers. A store in the settings
        /// counts as connected; RENTERASettings (Upgrade) checks the store and the licence and reports back only when
        /// the add-in must change (RENTERASettings.txt).
        /// </summary>
        private void LoadJSonSettings()
        {
            // Every method here starts with this gate. When it returns false the method does
            // nothing, so here the folder, the flags and the task dictionary keep whatever values
            // they had.
            if (!cCommonFunctions.LogAndCheck("LoadJSonSettings", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // This runs first because the folder ids and the connection info read below come
                // from the settings object that RelaodSettings refreshes. It also reapplies the
                // ribbon captions.
                RelaodSettings();
                // Cleared before the lookup, so a folder from an earlier load cannot survive when
                // the settings no longer hold an entry id or the lookup fails.
                KanBanFolder = null;
                if (!string.IsNullOrEmpty(RENTERAStatic.objCommonSettings.strfolderEntryId))
                {
                    try
                    {
                        // GetFolderFromID gets both the entry id and the store id that
                        // CallCreateFolderDialog saved, so the folder is looked up in the store it
                        // was created in.
                        KanBanFolder = OutlookApp.Session.GetFolderFromID(RENTERAStatic.objCommonSettings.strfolderEntryId, RENTERAStatic.objCommonSettings.strfolderStoreId);
                    }
                    catch
                    {
                        // Any failure of the lookup is handled like a missing id. The add-in
                        // carries on as if no Kanban folder were configured, and the settings
                        // button then leads to the create-folder dialog.
                        KanBanFolder = null;
                    }
                }
                // Every folder-switch and inspector handler in AddinModule tests this flag first,
                // so while it is false neither the board nor the task pickers are set up.
                IsKanbanOLFolderPresent = KanBanFolder != null;
                if (IsKanbanOLFolderPresent)
                {
                    // The null-coalescing keeps objDicTasks a usable dictionary when the folder
                    // read returns null, so the later Remove, indexer and Where calls on it do not
                    // throw. Without a folder, the dictionary keeps its earlier contents.
                    RENTERAStatic.objDicTasks = new cKanBanOutlook().getTasksfromKanBanFolder(KanBanFolder) ?? new Dictionary<int, cTaskProperties>();
                }
                // Only the presence of connection info is tested here. Each settings reply later
                // overwrites the flag in SettingsCallBack, including the effect of its
                // IsUpgradeDone value.
                IsConnectedtoDB = RENTERAStatic.objCommonSettings.objConnectionInfo != null;
                if (IsConnectedtoDB)
                {
                    // CallSettingsApp only launches the settings program and returns. The outcome
                    // is applied later, when CallBacks finds the reply file and passes it to
                    // SettingsCallBack.
                    CallSettingsApp(SettingsType.Upgrade);
                }
                // Called after both flags are set, because the visibility table it builds depends
                // on them.
                SetButtonsVisibility();
            }
            catch (Exception ex)
            {
                // Errors are logged through cErrorHandling and not rethrown, so a failed load
                // leaves the add-in running with whatever state it had reached. Setting obj to
                // null only drops the local reference. The same pattern ends most methods below.
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Settings without a Kanban folder: the user picks the Outlook folder to hold it, the task folder
        /// RENTERAConst.KanbanFolderName is made there (one that exists is taken), its ids are saved in the settings
        /// file and the settings open.
        /// </summary>
        private void CallCreateFolderDialog()
        {
            if (!cCommonFunctions.LogAndCheck("CallCreateFolderDialog", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // PickFolder shows Outlook's folder chooser. A null result means the user
                // cancelled, and then nothing is changed or saved.
                Outlook.MAPIFolder objParent = OutlookApp.Session.PickFolder();
                if (objParent == null)
                {
                    return;
                }
                // An existing subfolder is matched by exact, case-sensitive name. The loop has no
                // break, so with several matches the last one is kept. KanBanFolder is expected to
                // be null on entry, as loadSettingsonSettingsButtonClick checks before calling; a
                // non-null value would also skip the Add below.
                foreach (Outlook.MAPIFolder objFolder in objParent.Folders)
                {
                    if (objFolder.Name == RENTERAConst.KanbanFolderName)
                    {
                        KanBanFolder = objFolder;
                    }
                }
                if (KanBanFolder == null)
                {
                    // olFolderTasks makes the new folder a task folder, matching the task items
                    // that cKanBanOutlook adds to it later.
                    KanBanFolder = objParent.Folders.Add(RENTERAConst.KanbanFolderName, Outlook.OlDefaultFolders.olFolderTasks);
                }
                // Entry id, store id and path are saved together. LoadJSonSettings uses the first
                // two to find this folder again on the next start.
                RENTERAStatic.objCommonSettings.strfolderEntryId = KanBanFolder.EntryID;
                RENTERAStatic.objCommonSettings.strfolderStoreId = KanBanFolder.StoreID;
                RENTERAStatic.objCommonSettings.strfolderPath = KanBanFolder.FolderPath;
                // Saved before the settings program starts, so the file already holds the folder
                // ids by the time that program runs.
                RENTERAStatic.objCommonSettings.SaveJSonSettings();
                // The flag is set directly rather than through LoadJSonSettings, so objDicTasks is
                // not reloaded from the folder at this point.
                IsKanbanOLFolderPresent = true;
                SetButtonsVisibility();
                CallSettingsApp(SettingsType.Settings);
            }
            catch (Exception ex)
            {
                // The user is told the folder could not be made, and then the error is logged.
                // Because CallSettingsApp is the last step of the try block, the settings are not
                // opened after any failure.
                cCommonFunctions.ShowMessageBox(RENTERAStatic.objLang.LNGNOTABLETOCREATEFOLDER, MessageBoxButtons.OK);
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// The picker defaults of a task: its own ids (its Kanban user properties) or, for a task without them, the
        /// ones the board gave (SetSelectedIndex); the names from the lists, empty for an id not in them.
        /// </summary>
        private void GetSettingDefaultValues(Outlook._TaskItem ObjTask, ref string DefaultResp, ref string DefaultProject, ref string DefaultPhase, ref string DefaultExtravalue, ref int DefaultProjectId, ref int DefaultPhaseId, ref int DefaultResponsibleId, ref int DefaultExtravalueId)
        {
            if (!cCommonFunctions.LogAndCheck("GetSettingDefaultValues", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // Each id comes from the task's own user property when it has one, and otherwise
                // from the field that SetSelectedIndex set. A new task without the project
                // property while defaultProjectId is 7 gets DefaultProjectId 7.
                DefaultProjectId = GetTaskPropertyId(ObjTask, RENTERAConst.KanbanProjectID, defaultProjectId);
                DefaultPhaseId = GetTaskPropertyId(ObjTask, RENTERAConst.KanbanPhaseID, defaultPhaseId);
                DefaultResponsibleId = GetTaskPropertyId(ObjTask, RENTERAConst.KanbanResposibleID, defaultResponsibleId);
                DefaultExtravalueId = GetTaskPropertyId(ObjTask, RENTERAConst.KanbanExtravlueID, defaultExtraValueId);
                // The ContainsKey checks leave a name parameter untouched for an id that has no
                // entry, so the caller's empty string stands. This happens, for example, for id 0
                // when no default has been set.
                if (RENTERAStatic.objDicProject.ContainsKey(DefaultProjectId))
                {
                    DefaultProject = RENTERAStatic.objDicProject[DefaultProjectId].ProjectName;
                }
                if (RENTERAStatic.objDicPhases.ContainsKey(DefaultPhaseId))
                {
                    DefaultPhase = RENTERAStatic.objDicPhases[DefaultPhaseId].PhaseCaption;
                }
                if (RENTERAStatic.objDicResponsibles.ContainsKey(DefaultResponsibleId))
                {
                    DefaultResp = RENTERAStatic.objDicResponsibles[DefaultResponsibleId].ResponsibleName;
                }
                if (RENTERAStatic.objDicExtravalues.ContainsKey(DefaultExtravalueId))
                {
                    DefaultExtravalue = RENTERAStatic.objDicExtravalues[DefaultExtravalueId].Name;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// An id kept in a user property of the task, or intDefault when the task has none.
        /// </summary>
        private int GetTaskPropertyId(Outlook._TaskItem ObjTask, string strName, int intDefault)
        {
            if (!cCommonFunctions.LogAndCheck("GetTaskPropertyId", "KanbanTaskManager.AddinModule", "", ""))
                return intDefault;
            try
            {
                // UserProperties.Find returns null when the task has no property of that name, and
                // the method then returns intDefault.
                Outlook.UserProperty objProperty = ObjTask.UserProperties.Find(strName);
                // A property whose Value is null converts to 0, not to intDefault. A value that
                // cannot be converted throws, and the catch below returns intDefault instead.
                return objProperty == null ? intDefault : Convert.ToInt32(objProperty.Value);
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
                return intDefault;
            }
        }

        /// <summary>
        /// Takes the tasks of a sync or add/edit reply into RENTERAStatic.objDicTasks and into the Kanban folder's
        /// Outlook tasks (found by KanbanTaskItemId): a deleted task goes, any other is added or replaced. A full sync
        /// first empties both. The Outlook task saved under the temporary id Unique (a task added in its inspector)
        /// takes the returned task and its id.
        /// </summary>
        private void MergerDicTasks(cTaskProperties[] objTasks, string Unique, bool IsFullSync)
        {
            if (!cCommonFunctions.LogAndCheck("MergerDicTasks", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // A reply without a task array changes nothing, even on a full sync, so the folder
                // is never emptied without data to replace it.
                if (objTasks == null)
                {
                    return;
                }
                if (IsFullSync)
                {
                    // DeleteOutlookItems removes every item in the folder and clears objDicTasks,
                    // so after a full sync both hold only what this reply carries. It has no
                    // try/catch of its own; if a delete fails, the catch here ends the whole
                    // merge.
                    DeleteOutlookItems();
                }
                int intUnique = 0;
                // Unique holds the temporary id of a task saved in its inspector. An empty or
                // non-numeric value leaves intUnique at 0. With Unique "900001", the entry under
                // key 900001 is dropped before the server's task is stored under its own id.
                if (int.TryParse(Unique, out intUnique))
                {
                    RENTERAStatic.objDicTasks.Remove(intUnique);
                }
                cKanBanOutlook objKanban = new cKanBanOutlook();
                foreach (cTaskProperties objTask in objTasks)
                {
                    // Times are converted to local time before the task reaches either the
                    // dictionary or Outlook.
                    RENTERAStatic.ChangeToLocalTime(objTask);
                    // Removed first so that a deleted task leaves no entry, while any other task
                    // is stored again below under the same key.
                    RENTERAStatic.objDicTasks.Remove(objTask.TaskId);
                    Outlook._TaskItem objItem = null;
                    // After a full sync the folder is already empty, so no lookup is made and
                    // every task that is not deleted is added as a new item.
                    if (KanBanFolder != null && !IsFullSync)
                    {
                        // While intUnique is set, every task in the reply is looked up under that
                        // temporary id instead of its own. This finds the Outlook item that the
                        // inspector saved.
                        objItem = objKanban.GetTaskItemFromID(intUnique != 0 ? intUnique : objTask.TaskId, KanBanFolder);
                    }
                    if (objTask.IsDeleted)
                    {
                        if (objItem != null)
                        {
                            objItem.Delete();
                        }
                        continue;
                    }
                    // The indexer adds or replaces, so if the reply carries the same TaskId twice,
                    // the later copy wins.
                    RENTERAStatic.objDicTasks[objTask.TaskId] = objTask;
                    if (objItem != null)
                    {
                        objKanban.setTaskPropertiesinOutlook(objItem, objTask);
                    }
                    else
                    {
                        // No Outlook item matched, so a new task is created in the folder from the
                        // reply.
                        objKanban.AddNewTaskinOutlook(KanBanFolder, objTask);
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        private void SetProjectMoreOptions()
        {
            if (!cCommonFunctions.LogAndCheck("SetProjectMoreOptions", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // The id and name property names must match those of the dictionary's value type,
                // because the values are handed over as serialized JSON together with these names.
                ShowMoreItems(RENTERAStatic.objDicProject.Values, "ProjectId", "ProjectName", RENTERAStatic.objLang.LNGPROJECT, btnRENTERAProjectins);
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        private void SetPhaseMoreOptions()
        {
            if (!cCommonFunctions.LogAndCheck("SetPhaseMoreOptions", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                ShowMoreItems(RENTERAStatic.objDicPhases.Values, "PhaseID", "PhaseCaption", RENTERAStatic.objLang.LNGPHASE, btnRENTERAPhaseins);
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        private void SetResponsibleOptions()
        {
            if (!cCommonFunctions.LogAndCheck("SetResponsibleOptions", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                ShowMoreItems(RENTERAStatic.objDicResponsibles.Values, "ResponsibleId", "ResponsibleName", RENTERAStatic.objLang.LNGASSIGNTO, btnRENTERAResponsibleIns);
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        private void SetExtravalueMoreOption()
        {
            if (!cCommonFunctions.LogAndCheck("SetExtravalueMoreOption", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // Unlike the other three lists, the window caption here is the configured extra
                // field name rather than a language string.
                ShowMoreItems(RENTERAStatic.objDicExtravalues.Values, "ID", "Name", RENTERAStatic.objOtherSettings.ExtraField, btnRENTERAExtravalueins);
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// The list picker of a list too long for its drop-down: the chosen entry's name goes on the button and its id
        /// into the button's Tag, where UpdateTaskPropertyfromDD reads it.
        /// </summary>
        private void ShowMoreItems(object objValues, string strId, string strFieldName, string strCaption, ADXRibbonButton btnMore)
        {
            if (!cCommonFunctions.LogAndCheck("ShowMoreItems", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // The serializer's default length limit is lifted so that a long list, the case
                // this picker is used for, cannot make Serialize throw.
                serializer.MaxJsonLength = Int32.MaxValue;
                cFieldNameProperties objFn = new cFieldNameProperties();
                objFn.Id = strId;
                objFn.FieldName = strFieldName;
                // The button caption without its "..." suffix is passed as the current choice. A
                // caption "Alpha..." becomes "Alpha", and the suffix is added back when a new
                // choice is stored.
                frmOLMoreItems frm = new frmOLMoreItems(serializer.Serialize(objValues), objFn, btnMore.Caption.Replace("...", "").Trim(), strCaption, RENTERAStatic.objLang.LNGCANCEL, RENTERAStatic.objLang.LNGOK, null, null);
                frm.ShowDialog();
                // On cancel the Tag and the caption keep their previous values, so
                // UpdateTaskPropertyfromDD still reads the earlier id.
                if (frm.IsOkClicked)
                {
                    btnMore.Tag = frm.iDefaultId;
                    btnMore.Caption = frm.strDefaultValue + "...";
                }
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// The chosen project stays selected; UpdateTaskPropertyfromDD reads it when the task is saved. The same for
        /// the other three drop-downs below.
        /// </summary>
        private void rbddInsProject_OnAction(object sender, IRibbonControl control, string selectedId, int selectedIndex)
        {
            if (!cCommonFunctions.LogAndCheck("rbddInsProject_OnAction", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                rbddInsRENTERAProject.SelectedItemIndex = selectedIndex;
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        private void rbddInsPhase_OnAction(object sender, IRibbonControl control, string selectedId, int selectedIndex)
        {
            if (!cCommonFunctions.LogAndCheck("rbddInsPhase_OnAction", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                rbddInsRENTERAPhase.SelectedItemIndex = selectedIndex;
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        private void rbddInsResponsible_OnAction(object sender, IRibbonControl control, string selectedId, int selectedIndex)
        {
            if (!cCommonFunctions.LogAndCheck("rbddInsResponsible_OnAction", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                rbddInsRENTERAResponsible.SelectedItemIndex = selectedIndex;
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        private void rbddInsRENTERAExtravalue_OnAction(object sender, IRibbonControl control, string selectedId, int selectedIndex)
        {
            if (!cCommonFunctions.LogAndCheck("rbddInsRENTERAExtravalue_OnAction", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                rbddInsRENTERAExtravalue.SelectedItemIndex = selectedIndex;
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }
    }
}
