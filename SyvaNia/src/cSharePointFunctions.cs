/*
 * The SharePoint side of the data layer: the Kanban lists of a site (RENTERA Projects, Phases,
 * Responsibles, Settings and Tasks, and one "RENTERA <extra field>" list), reading and writing
 * their items, the incremental reads through the lists' change tokens (kept in the registry like
 * the SQL side's last sync time) and the list and field changes of an upgrade. Items are deleted
 * for real; an incremental read returns a deleted item as an object with IsDeleted set.
 * Fields are addressed by title; the internal-name maps given to SetFieldItnernalNameDic turn a
 * title into the field's internal name, and a title missing from them is used as SharePoint
 * encodes it when the field is created (a space becomes _x0020_).
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using Microsoft.SharePoint.Client;
using taltadex;

namespace SyvaNia
{
    /// <summary>
    /// Every public method starts with cCommonFunctions.LogAndCheck and, when that returns false,
    /// gives back a neutral value (false, null, the unchanged input) without touching the site.
    /// Errors are handed to cErrorHandling and turned into the same neutral value, except in
    /// SaveSPItem, which rethrows. Writes of projects, phases, responsibles, extra values, tasks
    /// and settings all go through SaveSPItem. Incremental reads go through GetSyncItems, and task
    /// reads through ReadTask. Every field title is resolved through N before it is used as an item
    /// key.
    /// </summary>
    public class cSharePointFunctions
    {
        /// <summary>
        /// The client context whose ExecuteQuery sends the pending list, field and item changes to
        /// the site. Methods that queue several field additions call it once at the end.
        /// </summary>
        private ClientContext context;
        /// <summary>
        /// Used for every list lookup, field creation or change, item query and recycle in this
        /// class. A null from its GetList is treated as "no such list".
        /// </summary>
        private cSharePointHelper objSPHelper;
        /// <summary>
        /// Title-to-internal-name maps for the project, phase, responsible, task and settings
        /// lists. They stay null until SetFieldItnernalNameDic, and N then falls back to the
        /// encoded title. The task map is also replaced whenever the extra field's lookup is added,
        /// deleted or renamed, so that the extra field's title resolves.
        /// </summary>
        private Dictionary<string, string> objDicProjectName;
        private Dictionary<string, string> objDicPhaseName;
        private Dictionary<string, string> objDicResponsibleName;
        private Dictionary<string, string> objDicTaskName;
        private Dictionary<string, string> objDicSettingsName;
        /// <summary>
        /// Priority and Status choices, keyed by position as text ("0", "1", ...). When null or
        /// empty, Choices fills them on first use from the task list's schema, and the filled
        /// dictionary is then kept here.
        /// </summary>
        private Dictionary<string, string> objDicPriorityChoices;
        private Dictionary<string, string> objDicStatusChoices;

        /// <summary>Works on the site of the context, through the helper that signed in to it.</summary>
        public cSharePointFunctions(ClientContext _context, cSharePointHelper _objSPHelper)
        {
            // No query is made here; the context and helper are only stored for later calls.
            context = _context;
            objSPHelper = _objSPHelper;
        }

        /// <summary>
        /// Keeps the maps of field title to internal name of the five lists, and the Priority and
        /// Status choices of the task list (key: the choice's position, value: its text).
        /// </summary>
        public void SetFieldItnernalNameDic(Dictionary<string, string> objProject, Dictionary<string, string> objPhase, Dictionary<string, string> objResponsible,
            Dictionary<string, string> objTask, Dictionary<string, string> objSettings, Dictionary<string, string> objPriorityChoices, Dictionary<string, string> objStatusChoices)
        {
            // When the gate refuses, the earlier maps stay in place.
            if (!cCommonFunctions.LogAndCheck("SetFieldItnernalNameDic", "SyvaNia.cSharePointFunctions", "", "")) return;
            try
            {
                // The dictionaries are kept by reference, so later changes the caller makes to
                // them are seen by N.
                objDicProjectName = objProject;
                objDicPhaseName = objPhase;
                objDicResponsibleName = objResponsible;
                objDicTaskName = objTask;
                objDicSettingsName = objSettings;
                objDicPriorityChoices = objPriorityChoices;
                objDicStatusChoices = objStatusChoices;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        #region Lists

        /// <summary>True when the site has a list of that title.</summary>
        public bool CheckOldSPList(string strListName)
        {
            if (!cCommonFunctions.LogAndCheck("CheckOldSPList", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                // A null list gives false; an exception is logged and also gives false, so false
                // does not tell the two cases apart.
                return objSPHelper.GetList(strListName) != null;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        public bool CreateProjectSPList(ref bool IsListExists)
        {
            if (!cCommonFunctions.LogAndCheck("CreateProjectSPList", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                // The helper reports through IsListExists whether the list was already on the
                // site. Fields are only added to a new list, so an older existing list gets its
                // newer fields through the upgrade methods instead.
                List objList = objSPHelper.CreateSPlist(RENTERAConst.ProjectListname, RENTERAStatic.objLang.LNGPROJECTLISTFORKTM, 100, false, ref IsListExists);
                if (objList == null) return false;
                if (!IsListExists)
                {
                    // The five field additions are made effective by the single ExecuteQuery that
                    // follows.
                    objSPHelper.AddNoteField(objList, false, false, "Project Description", "Project Description", false, true, true, AddFieldOptions.DefaultValue);
                    objSPHelper.AddDateTimeField(objList, false, false, "Start Date", "Start Date", true, cSharePointHelper.DateTimeFormats.DateTime, true, AddFieldOptions.DefaultValue);
                    objSPHelper.AddDateTimeField(objList, false, false, "Completed Date", "Completed Date", true, cSharePointHelper.DateTimeFormats.DateTime, true, AddFieldOptions.DefaultValue);
                    objSPHelper.AddTextField(objList, false, false, false, "ColorCode", "ColorCode", true, true, AddFieldOptions.DefaultValue);
                    objSPHelper.AddYesNoField(objList, false, false, false, "ProjectHide", "ProjectHide", true, true, AddFieldOptions.DefaultValue);
                    context.ExecuteQuery();
                }
                // True both for a list created now and for one that was already there.
                return true;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        public bool CreatePhaseSPList(ref bool IsListExists)
        {
            if (!cCommonFunctions.LogAndCheck("CreatePhaseSPList", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                // The Sequence number field added below is what GetSyncPhaseItems later sorts the
                // phases by.
                List objList = objSPHelper.CreateSPlist(RENTERAConst.PhaseListName, RENTERAStatic.objLang.LNGPHASELISTFORKTM, 100, false, ref IsListExists);
                if (objList == null) return false;
                if (!IsListExists)
                {
                    objSPHelper.AddNoteField(objList, false, false, "Phase Description", "Phase Description", false, true, true, AddFieldOptions.DefaultValue);
                    // Stored as a number; read back with Convert.ToInt32, so an empty value
                    // becomes phase order 0.
                    objSPHelper.AddNumberField(objList, false, false, "Sequence", "Sequence", true, true, AddFieldOptions.DefaultValue);
                    objSPHelper.AddYesNoField(objList, false, false, false, "PhaseHide", "PhaseHide", true, true, AddFieldOptions.DefaultValue);
                    // PhaseDeleteTo is a yes/no field; like the other flags it reads back as false
                    // when empty.
                    objSPHelper.AddYesNoField(objList, false, false, false, "PhaseDeleteTo", "PhaseDeleteTo", true, true, AddFieldOptions.DefaultValue);
                    context.ExecuteQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        public bool CreateResponsibleSPList(ref bool IsListExists)
        {
            if (!cCommonFunctions.LogAndCheck("CreateResponsibleSPList", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                // ColorCode is added here too, so a responsible list created now already has the
                // field that AddNewFieldWhileUpgrade adds to older lists.
                List objList = objSPHelper.CreateSPlist(RENTERAConst.ResponsibleListname, RENTERAStatic.objLang.LNGRESPONSIBLELISTFORKTM, 100, false, ref IsListExists);
                if (objList == null) return false;
                if (!IsListExists)
                {
                    objSPHelper.AddTextField(objList, false, false, false, "Email", "Email", true, true, AddFieldOptions.DefaultValue);
                    objSPHelper.AddTextField(objList, false, false, false, "ColorCode", "ColorCode", true, true, AddFieldOptions.DefaultValue);
                    objSPHelper.AddYesNoField(objList, false, false, false, "ResponsibleHide", "ResponsibleHide", true, true, AddFieldOptions.DefaultValue);
                    context.ExecuteQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>The settings list: the key in Title, the text in Value.</summary>
        public bool CreateSettingsSPList(ref bool IsListExists)
        {
            if (!cCommonFunctions.LogAndCheck("CreateSettingsSPList", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                // Only a Value note field is added; the setting's key uses the list's built-in
                // Title field.
                List objList = objSPHelper.CreateSPlist(RENTERAConst.SettingsListName, RENTERAStatic.objLang.LNGREGISTRATIONLISTFORKTM, 100, false, ref IsListExists);
                if (objList == null) return false;
                if (!IsListExists)
                {
                    objSPHelper.AddNoteField(objList, false, false, "Value", "Value", false, true, true, AddFieldOptions.DefaultValue);
                    context.ExecuteQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>
        /// The task list, with lookups to the project, phase and responsible lists (so those must
        /// exist) and the Priority and Status choices in SharePoint's task order: setintPriority and
        /// setintStatus turn a task's code into the position of its choice and back.
        /// </summary>
        public bool CreateTaskSPList(ref bool IsListExists)
        {
            if (!cCommonFunctions.LogAndCheck("CreateTaskSPList", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                // The project, phase and responsible lists must exist first, because the lookups
                // below read their ids.
                List objList = objSPHelper.CreateSPlist(RENTERAConst.TaskListName, RENTERAStatic.objLang.LNGTASKLISTFORKTM, 100, false, ref IsListExists);
                if (objList == null) return false;
                if (!IsListExists)
                {
                    objSPHelper.AddNoteField(objList, false, false, "Description", "Description", false, true, true, AddFieldOptions.DefaultValue);
                    // Each pair is the lookup's title in the task list and the list it points to.
                    // Each lookup shows that list's Title, which is the text GetSPReportTaskItems
                    // reads back as LookupValue.
                    foreach (string[] strLookup in new[] { new[] { "Project", RENTERAConst.ProjectListname }, new[] { "Phase", RENTERAConst.PhaseListName }, new[] { "Responsible", RENTERAConst.ResponsibleListname } })
                    {
                        // Id.ToString("B") gives the list's GUID in braces. If a target list is
                        // missing, GetList gives null and reading Id throws; the catch then
                        // returns false after the task list itself was made.
                        objSPHelper.AddLookupField(objList, objSPHelper.GetList(strLookup[1]).Id.ToString("B"), strLookup[0], false, false, cSharePointHelper.LookDeleteType.None, "Title", strLookup[0], strLookup[0], true, AddFieldOptions.DefaultValue);
                    }
                    // Read back by ReadTask through LocalDate and written through SPDate, so an
                    // unset date is stored as empty.
                    foreach (string strDate in new[] { "Start Date", "Due Date", "Date Completed" })
                    {
                        objSPHelper.AddDateTimeField(objList, false, false, strDate, strDate, true, cSharePointHelper.DateTimeFormats.DateTime, true, AddFieldOptions.DefaultValue);
                    }
                    // The order of this array fixes the positions that GetFieldChoices gives: "Not
                    // Started" is "0", "In Progress" "1", "Completed" "2", "Deferred" "3" and
                    // "Waiting on someone else" "4".
                    objSPHelper.AddChoiceField(objList, false, false, "Status", "Status", true, ChoiceFormatType.Dropdown, false, true, AddFieldOptions.DefaultValue, "Not Started",
                        new[] { "Not Started", "In Progress", "Completed", "Deferred", "Waiting on someone else" });
                    // Positions are "(1) High" = "0", "(2) Normal" = "1" and "(3) Low" = "2".
                    // ReadTask falls back to "1", which is the same "(2) Normal" as this field's
                    // default.
                    objSPHelper.AddChoiceField(objList, false, false, "Priority", "Priority", true, ChoiceFormatType.Dropdown, false, true, AddFieldOptions.DefaultValue, "(2) Normal",
                        new[] { "(1) High", "(2) Normal", "(3) Low" });
                    // All five are number fields; ReadTask reads four of them as Int32 and
                    // TaskSequence as Double.
                    foreach (string strNumber in new[] { "Percent Complete", "Total Work", "Actual Work", "Completed", "TaskSequence" })
                    {
                        objSPHelper.AddNumberField(objList, false, false, strNumber, strNumber, true, true, AddFieldOptions.DefaultValue);
                    }
                    objSPHelper.AddTextField(objList, false, false, false, "Createdby", "Createdby", true, true, AddFieldOptions.DefaultValue);
                    // One round trip commits the description, lookups, dates, choices, numbers and
                    // Createdby together.
                    context.ExecuteQuery();
                }
                return true;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>
        /// The list of the extra field's values ("RENTERA " + its name) and, in the task list, a
        /// lookup field of that name pointing at it.
        /// </summary>
        public bool CreateExtraFilesSPList()
        {
            if (!cCommonFunctions.LogAndCheck("CreateExtraFilesSPList", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                // The configured extra field names both the values list and the lookup. For
                // example, an extra field "Client" gives the list "RENTERA Client" and a task-list
                // lookup titled "Client".
                string strField = RENTERAStatic.objOtherSettings.ExtraField;
                // A local flag, since the values list needs no fields beyond Title whether it is
                // new or not.
                bool IsListExists = false;
                List objList = objSPHelper.CreateSPlist("RENTERA " + strField, RENTERAStatic.objLang.LNGSPLISTDESC, 100, false, ref IsListExists);
                if (objList == null) return false;
                // The lookup is only added when the task list has no field of that title, so
                // calling this again does not add a second lookup.
                if (objSPHelper.GetFieldFromList(RENTERAConst.TaskListName, strField) == null)
                {
                    objSPHelper.AddLookupField(objSPHelper.GetList(RENTERAConst.TaskListName), objList.Id.ToString("B"), strField, false, false, cSharePointHelper.LookDeleteType.None, "Title", strField, strField, true, AddFieldOptions.DefaultValue);
                    context.ExecuteQuery();
                }
                // Reloads the task map from the site so that N gives the lookup's real internal
                // name rather than the encoded title. This replaces the map given to
                // SetFieldItnernalNameDic.
                objDicTaskName = objSPHelper.GetInternalname(RENTERAConst.TaskListName);
                return true;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>Removes the task list's lookup field of the extra field.</summary>
        public bool DeleteExtraValueLookUP(string strExtraField)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteExtraValueLookUP", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                // The field is found by its title among the task list's fields.
                objSPHelper.DeleteField(objSPHelper.GetListFields(objSPHelper.GetList(RENTERAConst.TaskListName)), strExtraField);
                context.ExecuteQuery();
                // Reloaded so that the removed title no longer maps to an internal name.
                objDicTaskName = objSPHelper.GetInternalname(RENTERAConst.TaskListName);
                return true;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>Deletes the list of the extra field's values.</summary>
        public bool DeleteExtraValueList(string strExtraField)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteExtraValueList", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                // The list's name follows the same "RENTERA " + name rule as
                // CreateExtraFilesSPList. A missing list makes this line throw, which is logged
                // and gives false.
                objSPHelper.GetList("RENTERA " + strExtraField).DeleteObject();
                context.ExecuteQuery();
                return true;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>Gives the task list's lookup field of the extra field its new name (its internal name stays).</summary>
        public bool RenameExtraValueinTasklist(string strOldValue, string strNewValue)
        {
            if (!cCommonFunctions.LogAndCheck("RenameExtraValueinTasklist", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                // A non-null result from ChangeField counts as renamed; no ExecuteQuery is made
                // here.
                bool blnRenamed = objSPHelper.ChangeField(objSPHelper.GetListFields(objSPHelper.GetList(RENTERAConst.TaskListName)), strOldValue, strNewValue, false, false) != null;
                // Reloaded so that the new title maps to the field's unchanged internal name.
                objDicTaskName = objSPHelper.GetInternalname(RENTERAConst.TaskListName);
                return blnRenamed;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>Choices of a choice field, keyed by their position ("0", "1", ...).</summary>
        public Dictionary<string, string> GetFieldChoices(string strFieldName, string strListName)
        {
            // Null when the gate refuses or on error, but an empty dictionary when the field does
            // not exist. Choices reloads in both cases.
            if (!cCommonFunctions.LogAndCheck("GetFieldChoices", "SyvaNia.cSharePointFunctions", "", "")) return null;
            try
            {
                Field objField = objSPHelper.GetFieldFromList(strListName, strFieldName);
                if (objField == null) return new Dictionary<string, string>();
                // Each CHOICE element of the field schema, in document order, is keyed by its
                // index. For the Priority field this gives {"0": "(1) High", "1": "(2) Normal",
                // "2": "(3) Low"}. Indexes are unique, so ToDictionary cannot meet a duplicate
                // key.
                return XElement.Parse(objField.SchemaXml).Descendants("CHOICE").Select((c, i) => new { c, i }).ToDictionary(x => x.i.ToString(), x => x.c.Value);
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        #endregion Lists

        #region Upgrade

        /// <summary>
        /// Adds a field that a later version brought (ColorCode: text; Sequence, TaskSequence:
        /// number; the hide and delete-to flags: yes/no) unless the list has it; IsFieldAdded tells
        /// whether it was added now.
        /// </summary>
        public bool AddNewFieldWhileUpgrade(string strFieldName, out bool IsFieldAdded, string strListName)
        {
            // The out value must be set on every path, including the refused gate and the catch,
            // so it is set first.
            IsFieldAdded = false;
            if (!cCommonFunctions.LogAndCheck("AddNewFieldWhileUpgrade", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                // Already present: success, with IsFieldAdded left false.
                if (objSPHelper.GetFieldFromList(strListName, strFieldName) != null) return true;
                List objList = objSPHelper.GetList(strListName);
                // The type comes from the name alone. "ColorCode" is text; any name ending in
                // "Sequence" (Sequence, TaskSequence) is a number; every other name, such as
                // "PhaseHide" or "PhaseDeleteTo", becomes a yes/no field.
                if (strFieldName == "ColorCode")
                    objSPHelper.AddTextField(objList, false, false, false, strFieldName, strFieldName, true, true, AddFieldOptions.DefaultValue);
                else if (strFieldName.EndsWith("Sequence"))
                    objSPHelper.AddNumberField(objList, false, false, strFieldName, strFieldName, true, true, AddFieldOptions.DefaultValue);
                else
                    objSPHelper.AddYesNoField(objList, false, false, false, strFieldName, strFieldName, true, true, AddFieldOptions.DefaultValue);
                context.ExecuteQuery();
                // Set only after ExecuteQuery succeeded; a failure leaves it false and returns
                // false.
                IsFieldAdded = true;
                return true;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>
        /// Gives a field its current name: "Completed Date" of the projects was "End Date", "Phase
        /// Description" of the phases was "Description"; a list with neither gets the field.
        /// </summary>
        public bool ChangeFieldNameWhileUpgrade(string strFieldName)
        {
            if (!cCommonFunctions.LogAndCheck("ChangeFieldNameWhileUpgrade", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                // Only "Completed Date" picks the project list. Any other name is treated as a
                // phase field renamed from "Description" and is created as a note field.
                bool IsDate = strFieldName == "Completed Date";
                string strListName = IsDate ? RENTERAConst.ProjectListname : RENTERAConst.PhaseListName;
                string strOldName = IsDate ? "End Date" : "Description";
                // The current name already exists, so nothing changes.
                if (objSPHelper.GetFieldFromList(strListName, strFieldName) != null) return true;
                List objList = objSPHelper.GetList(strListName);
                // Renaming keeps the values stored under the old field; the result is whether
                // ChangeField gave back a field.
                if (objSPHelper.GetFieldFromList(strListName, strOldName) != null)
                    return objSPHelper.ChangeField(objSPHelper.GetListFields(objList), strOldName, strFieldName, false, false) != null;
                // Neither name exists, so an empty field of the current name is added, as
                // CreateProjectSPList or CreatePhaseSPList would have made it.
                if (IsDate)
                    objSPHelper.AddDateTimeField(objList, false, false, strFieldName, strFieldName, true, cSharePointHelper.DateTimeFormats.DateTime, true, AddFieldOptions.DefaultValue);
                else
                    objSPHelper.AddNoteField(objList, false, false, strFieldName, strFieldName, false, true, true, AddFieldOptions.DefaultValue);
                context.ExecuteQuery();
                return true;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>Hides a field of the projects and responsibles lists that a later version replaced (the old Color).</summary>
        public bool HideFieldWhileUpgrade(string strFieldName)
        {
            if (!cCommonFunctions.LogAndCheck("HideFieldWhileUpgrade", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                // Both lists are checked; a list without the field is skipped.
                foreach (string strListName in new[] { RENTERAConst.ProjectListname, RENTERAConst.ResponsibleListname })
                {
                    if (objSPHelper.GetFieldFromList(strListName, strFieldName) != null)
                        objSPHelper.HideSPColumn(objSPHelper.GetList(strListName), strFieldName);
                }
                // True even when a HideSPColumn call reports failure; only an exception gives
                // false.
                return true;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>Hides the settings list's Value field from the site's forms: the settings are the program's.</summary>
        public bool HideSettingsField()
        {
            if (!cCommonFunctions.LogAndCheck("HideSettingsField", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                // The result is the helper's own success flag.
                return objSPHelper.HideSPColumn(objSPHelper.GetList(RENTERAConst.SettingsListName), "Value");
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        /// <summary>Renames a list of an older version; true when a list of the new name is there afterwards.</summary>
        public bool ChangeListNamesWhileUpgrade(string strOldListName, string strNewListName)
        {
            if (!cCommonFunctions.LogAndCheck("ChangeListNamesWhileUpgrade", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                // A list still under its old title is renamed in place, so its items and fields
                // are kept.
                List objList = objSPHelper.GetList(strOldListName);
                if (objList != null)
                {
                    objList.Title = strNewListName;
                    objList.Update();
                    context.ExecuteQuery();
                }
                // True when the rename worked or when the new name already existed without an old
                // list; false when neither list is there.
                return objSPHelper.GetList(strNewListName) != null;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        #endregion Upgrade

        #region Add, edit, delete

        public cProjectProperties AddEditProjectToSPList(cProjectProperties objProject)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditProjectToSPList", "SyvaNia.cSharePointFunctions", "", "")) return null;
            try
            {
                // SaveSPItem adds the item when ProjectId is 0 and returns its id, so the object
                // comes back with the site's id and a later call edits the same item. Dates pass
                // through SPDate, so DateTime.MinValue clears the field.
                objProject.ProjectId = SaveSPItem(RENTERAConst.ProjectListname, objDicProjectName, objProject.ProjectId, new Dictionary<string, object> {
                    { "Title", objProject.ProjectName }, { "Project Description", objProject.ProjectDescription }, { "Start Date", SPDate(objProject.ProjectStartDate) },
                    { "Completed Date", SPDate(objProject.ProjectCompletedDate) }, { "ColorCode", objProject.ColorCode }, { "ProjectHide", objProject.Hide } });
                // Set from the local clock, not from the item's Modified value on the site.
                objProject.ModifiedDate = DateTime.Now;
                return objProject;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                // Reached when SaveSPItem rethrows, so a failed save gives null instead of an
                // object that looks saved.
                return null;
            }
        }

        public cPhaseProperties AddEditPhaseToSPList(cPhaseProperties objPhase)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditPhaseToSPList", "SyvaNia.cSharePointFunctions", "", "")) return null;
            try
            {
                // PhaseOrder goes to the Sequence field, which orders the phases on later reads.
                objPhase.PhaseID = SaveSPItem(RENTERAConst.PhaseListName, objDicPhaseName, objPhase.PhaseID, new Dictionary<string, object> {
                    { "Title", objPhase.PhaseCaption }, { "Phase Description", objPhase.PhaseDesc }, { "Sequence", objPhase.PhaseOrder },
                    { "PhaseHide", objPhase.Hide }, { "PhaseDeleteTo", objPhase.PhasetoDelete } });
                objPhase.ModifiedDate = DateTime.Now;
                return objPhase;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        public cResponsibleProperties AddEditResponsibleToSPList(cResponsibleProperties objResponsible)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditResponsibleToSPList", "SyvaNia.cSharePointFunctions", "", "")) return null;
            try
            {
                // Values are keyed by field title and turned into internal names inside SaveSPItem
                // through the responsible map.
                objResponsible.ResponsibleId = SaveSPItem(RENTERAConst.ResponsibleListname, objDicResponsibleName, objResponsible.ResponsibleId, new Dictionary<string, object> {
                    { "Title", objResponsible.ResponsibleName }, { "Email", objResponsible.ResponsibleEmail }, { "ColorCode", objResponsible.ColorCode },
                    { "ResponsibleHide", objResponsible.Hide } });
                objResponsible.ModifiedDate = DateTime.Now;
                return objResponsible;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        public cExtraValue AddEditExtravalueToSPList(cExtraValue objExtraValue)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditExtravalueToSPList", "SyvaNia.cSharePointFunctions", "", "")) return null;
            try
            {
                // No map is passed: "Title" has no space, so N gives it back unchanged.
                objExtraValue.ID = SaveSPItem("RENTERA " + RENTERAStatic.objOtherSettings.ExtraField, null, objExtraValue.ID, new Dictionary<string, object> { { "Title", objExtraValue.Name } });
                objExtraValue.ModifiedDate = DateTime.Now;
                return objExtraValue;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>Writes a task; its status and priority become the task list's choices, its ids lookups.</summary>
        public cTaskProperties AddEditTaskToSPList(cTaskProperties objTask)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditTaskToSPList", "SyvaNia.cSharePointFunctions", "", "")) return null;
            try
            {
                // The lookups are written by id alone (LookupId), which is the id of the project,
                // phase or responsible item in its own list.
                Dictionary<string, object> objValues = new Dictionary<string, object> {
                    { "Title", objTask.Task_Name }, { "Description", objTask.Task_Body }, { "Project", new FieldLookupValue { LookupId = objTask.ProjectID } },
                    { "Phase", new FieldLookupValue { LookupId = objTask.PhaseId } }, { "Responsible", new FieldLookupValue { LookupId = objTask.ResponsibleID } },
                    { "Start Date", SPDate(objTask.StartDate) }, { "Due Date", SPDate(objTask.DueDate) }, { "Date Completed", SPDate(objTask.DateCompleted) },
                    { "Status", Choices(ref objDicStatusChoices, "Status")[RENTERAStatic.setintStatus(objTask.TaskStatus).ToString()] },
                    { "Priority", Choices(ref objDicPriorityChoices, "Priority")[RENTERAStatic.setintPriority(objTask.Priority).ToString()] },
                    { "Percent Complete", objTask.CompletedInpercent }, { "Total Work", objTask.TotalworkInHrs }, { "Actual Work", objTask.ActualworkInHrs },
                    { "Completed", objTask.Completed }, { "Createdby", objTask.Createdby }, { "TaskSequence", objTask.Sequence } };
                // The extra lookup is written only when an extra field is configured; its title is
                // the field's name, which N resolves through the reloaded task map.
                if (!string.IsNullOrEmpty(RENTERAStatic.objOtherSettings.ExtraField))
                {
                    objValues.Add(RENTERAStatic.objOtherSettings.ExtraField, new FieldLookupValue { LookupId = objTask.ExtraValueID });
                }
                // Any failure in the save rethrows to the catch below, so objTask is not returned
                // with a stale id.
                objTask.TaskId = SaveSPItem(RENTERAConst.TaskListName, objDicTaskName, objTask.TaskId, objValues);
                objTask.ModifiedDate = DateTime.Now;
                return objTask;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>Adds the setting, or changes its value when the key is there.</summary>
        public bool AddEditSettingsToSPList(string strKey, string strValue)
        {
            if (!cCommonFunctions.LogAndCheck("AddEditSettingsToSPList", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                // Reads every settings item and edits the first one whose Title equals the key.
                // Without one, id 0 makes SaveSPItem add a new item.
                ListItem objItem = objSPHelper.GetListItems(RENTERAConst.SettingsListName, "").FirstOrDefault(i => Convert.ToString(i["Title"]) == strKey);
                // The returned id is not needed; a failure rethrows into the catch and gives
                // false.
                SaveSPItem(RENTERAConst.SettingsListName, objDicSettingsName, objItem == null ? 0 : objItem.Id, new Dictionary<string, object> { { "Title", strKey }, { "Value", strValue } });
                return true;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        public bool DeleteSPProject(cProjectProperties objProject)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteSPProject", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                // "Project" is the task list's lookup title searched by DeleteUnusedItem;
                // "[PROJECT]" in the message is replaced with the project's name.
                return DeleteUnusedItem(RENTERAConst.ProjectListname, objProject.ProjectId, "Project", RENTERAStatic.objLang.LNGYOUCANNOTDELETEPROJECT.Replace("[PROJECT]", objProject.ProjectName));
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        public bool DeleteSPPhase(cPhaseProperties objPhase)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteSPPhase", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                return DeleteUnusedItem(RENTERAConst.PhaseListName, objPhase.PhaseID, "Phase", RENTERAStatic.objLang.LNGYOUCANNOTDELETEPHASE.Replace("[PHASE]", objPhase.PhaseCaption));
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        public bool DeleteSPResponsible(cResponsibleProperties objResponsible)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteSPResponsible", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                return DeleteUnusedItem(RENTERAConst.ResponsibleListname, objResponsible.ResponsibleId, "Responsible", RENTERAStatic.objLang.LNGYOUCANNOTDELETERESPONSIBLE.Replace("[RESPONSIBLE]", objResponsible.ResponsibleName));
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        public bool DeleteSPExtravalue(cExtraValue objExtraValue)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteSPExtravalue", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                string strField = RENTERAStatic.objOtherSettings.ExtraField;
                // The task list's lookup for the extra value carries the extra field's own name as
                // its title, so that name is the field to search.
                return DeleteUnusedItem("RENTERA " + strField, objExtraValue.ID, strField, RENTERAStatic.objLang.LNGYOUCANNOTDELETEEXTRAVALUE.Replace("[EXTRA]", objExtraValue.Name));
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        public bool DeleteSPTask(cTaskProperties objTask)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteSPTask", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                // Tasks are recycled directly, without the usage check the other item types go
                // through.
                return objSPHelper.RecycleSPItem(RENTERAConst.TaskListName, objTask.TaskId);
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        #endregion Add, edit, delete

        #region Read

        /// <summary>The settings: key (Title) and value.</summary>
        public Dictionary<string, string> GetSPSettingsItems()
        {
            if (!cCommonFunctions.LogAndCheck("GetSPSettingsItems", "SyvaNia.cSharePointFunctions", "", "")) return null;
            try
            {
                // The Value field's internal name is resolved once, before the loop.
                string strValue = N(objDicSettingsName, "Value");
                Dictionary<string, string> objSettings = new Dictionary<string, string>();
                foreach (ListItem objItem in objSPHelper.GetListItems(RENTERAConst.SettingsListName, ""))
                {
                    // Missing values become "" through Convert.ToString. A later item with the
                    // same key overwrites an earlier one in the result.
                    objSettings[Convert.ToString(objItem["Title"])] = Convert.ToString(objItem[strValue]);
                }
                return objSettings;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        public Dictionary<int, cProjectProperties> GetSyncProjectItems(Dictionary<int, cSharePointChangeItem> objChangedItems, bool IsFirstTimeSync)
        {
            if (!cCommonFunctions.LogAndCheck("GetSyncProjectItems", "SyvaNia.cSharePointFunctions", "", "")) return null;
            try
            {
                // Shorthand for the project map; "Title" and "Modified" are built-in names and are
                // used without it.
                Func<string, string> n = t => N(objDicProjectName, t);
                // The first delegate builds a project from a live item; the second builds a
                // deleted-item marker from an id alone. Convert.ToBoolean of an empty ProjectHide
                // gives false, and empty dates become DateTime.MinValue through LocalDate.
                return GetSyncItems(RENTERAConst.ProjectListname, RENTERAStatic.Tokennames.ProjectToken, objChangedItems, IsFirstTimeSync,
                    i => new cProjectProperties { ProjectId = i.Id, ProjectName = Convert.ToString(i["Title"]), ProjectDescription = Convert.ToString(i[n("Project Description")]),
                        ProjectStartDate = LocalDate(i[n("Start Date")]), ProjectCompletedDate = LocalDate(i[n("Completed Date")]), ModifiedDate = LocalDate(i["Modified"]),
                        ColorCode = Convert.ToString(i[n("ColorCode")]), Hide = Convert.ToBoolean(i[n("ProjectHide")]) },
                    id => new cProjectProperties { ProjectId = id, IsDeleted = true });
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        public Dictionary<int, cPhaseProperties> GetSyncPhaseItems(Dictionary<int, cSharePointChangeItem> objChangedItems, bool IsFirstTimeSync)
        {
            if (!cCommonFunctions.LogAndCheck("GetSyncPhaseItems", "SyvaNia.cSharePointFunctions", "", "")) return null;
            try
            {
                Func<string, string> n = t => N(objDicPhaseName, t);
                // An empty Sequence gives PhaseOrder 0 through Convert.ToInt32, and deleted-phase
                // markers also have order 0, so both sort ahead of the numbered phases below.
                Dictionary<int, cPhaseProperties> objPhases = GetSyncItems(RENTERAConst.PhaseListName, RENTERAStatic.Tokennames.PhaseToken, objChangedItems, IsFirstTimeSync,
                    i => new cPhaseProperties { PhaseID = i.Id, PhaseCaption = Convert.ToString(i["Title"]), PhaseDesc = Convert.ToString(i[n("Phase Description")]),
                        PhaseOrder = Convert.ToInt32(i[n("Sequence")]), ModifiedDate = LocalDate(i["Modified"]), Hide = Convert.ToBoolean(i[n("PhaseHide")]),
                        PhasetoDelete = Convert.ToBoolean(i[n("PhaseDeleteTo")]) },
                    id => new cPhaseProperties { PhaseID = id, IsDeleted = true });
                // In the order of the phases, as the database's reader gives them.
                return objPhases.OrderBy(p => p.Value.PhaseOrder).ToDictionary(p => p.Key, p => p.Value);
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        public Dictionary<int, cResponsibleProperties> GetSyncResponsibleItems(Dictionary<int, cSharePointChangeItem> objChangedItems, bool IsFirstTimeSync)
        {
            if (!cCommonFunctions.LogAndCheck("GetSyncResponsibleItems", "SyvaNia.cSharePointFunctions", "", "")) return null;
            try
            {
                Func<string, string> n = t => N(objDicResponsibleName, t);
                // Same pattern as the projects, with the responsible list's token and map.
                return GetSyncItems(RENTERAConst.ResponsibleListname, RENTERAStatic.Tokennames.ResponsibleToken, objChangedItems, IsFirstTimeSync,
                    i => new cResponsibleProperties { ResponsibleId = i.Id, ResponsibleName = Convert.ToString(i["Title"]), ResponsibleEmail = Convert.ToString(i[n("Email")]),
                        ModifiedDate = LocalDate(i["Modified"]), ColorCode = Convert.ToString(i[n("ColorCode")]), Hide = Convert.ToBoolean(i[n("ResponsibleHide")]) },
                    id => new cResponsibleProperties { ResponsibleId = id, IsDeleted = true });
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        public Dictionary<int, cExtraValue> GetSyncExtraValueItems(Dictionary<int, cSharePointChangeItem> objChangedItems, bool IsFirstTimeSync)
        {
            if (!cCommonFunctions.LogAndCheck("GetSyncExtraValueItems", "SyvaNia.cSharePointFunctions", "", "")) return null;
            try
            {
                // The list name follows the configured extra field, so changing that setting makes
                // this read from a different list under the same ExtraValueToken.
                return GetSyncItems("RENTERA " + RENTERAStatic.objOtherSettings.ExtraField, RENTERAStatic.Tokennames.ExtraValueToken, objChangedItems, IsFirstTimeSync,
                    i => new cExtraValue { ID = i.Id, Name = Convert.ToString(i["Title"]), ModifiedDate = LocalDate(i["Modified"]) },
                    id => new cExtraValue { ID = id, IsDeleted = true });
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// Tasks added, changed or deleted since the task token (all tasks on a first sync). A task
        /// made on the site without a project, responsible or phase gets the first one given.
        /// </summary>
        public Dictionary<int, cTaskProperties> GetSyncTaskItem(int FirstProjectId, int FirstResponsibleId, int FirstPhaseId, Dictionary<int, cSharePointChangeItem> objChangedItems, bool IsFirstTimeSync)
        {
            if (!cCommonFunctions.LogAndCheck("GetSyncTaskItem", "SyvaNia.cSharePointFunctions", "", "")) return null;
            try
            {
                // The defaults are applied only to items read from the site; deleted-task markers
                // carry just the id.
                return GetSyncItems(RENTERAConst.TaskListName, RENTERAStatic.Tokennames.TaskToken, objChangedItems, IsFirstTimeSync, i =>
                {
                    cTaskProperties objTask = ReadTask(i);
                    // ReadTask gives 0 for an empty lookup, and 0 is what selects the default. For
                    // example, a task added on the site without a project gets FirstProjectId.
                    if (objTask.ProjectID == 0) objTask.ProjectID = FirstProjectId;
                    if (objTask.ResponsibleID == 0) objTask.ResponsibleID = FirstResponsibleId;
                    if (objTask.PhaseId == 0) objTask.PhaseId = FirstPhaseId;
                    return objTask;
                }, id => new cTaskProperties { TaskId = id, IsDeleted = true });
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>All tasks of the site.</summary>
        public Dictionary<int, cTaskProperties> GetSPTaskItems()
        {
            if (!cCommonFunctions.LogAndCheck("GetSPTaskItems", "SyvaNia.cSharePointFunctions", "", "")) return null;
            try
            {
                // Keyed by the item id; a task ReadTask cannot read is kept with a null value. The
                // lookup defaults of GetSyncTaskItem are not applied here.
                return objSPHelper.GetListItems(RENTERAConst.TaskListName, "").ToDictionary(i => i.Id, i => ReadTask(i));
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>All tasks as report rows: names of their project, phase, responsible and extra value, status and priority as on the site.</summary>
        public Dictionary<int, cReportTaskProperties> GetSPReportTaskItems()
        {
            if (!cCommonFunctions.LogAndCheck("GetSPReportTaskItems", "SyvaNia.cSharePointFunctions", "", "")) return null;
            try
            {
                // Status and Priority are reported as the choice text stored on the site, not
                // turned into codes.
                Func<string, string> n = t => N(objDicTaskName, t);
                // Gives the text the lookup shows (the Title of the referenced item), or "" when
                // the task has no such lookup.
                Func<ListItem, string, string> Lookup = (i, t) => { FieldLookupValue v = i[n(t)] as FieldLookupValue; return v == null ? "" : v.LookupValue; };
                string strExtra = RENTERAStatic.objOtherSettings.ExtraField;
                Dictionary<int, cReportTaskProperties> objReport = new Dictionary<int, cReportTaskProperties>();
                foreach (ListItem i in objSPHelper.GetListItems(RENTERAConst.TaskListName, ""))
                {
                    // If ReadTask returns null, the next line throws and the whole report comes
                    // back null.
                    cTaskProperties objTask = ReadTask(i);
                    objReport.Add(i.Id, new cReportTaskProperties { ID = i.Id, Subject = objTask.Task_Name, Name = Lookup(i, "Responsible"), StartDate = objTask.StartDate,
                        DueDate = objTask.DueDate, ModifiedDate = objTask.ModifiedDate, TaskStatus = Convert.ToString(i[n("Status")]), Priority = Convert.ToString(i[n("Priority")]),
                        CompletedInPercent = objTask.CompletedInpercent, DateCompleted = objTask.DateCompleted, TotalworkInHrs = objTask.TotalworkInHrs,
                        ActualworkInHrs = objTask.ActualworkInHrs, Completed = RENTERAStatic.getCompleted(objTask.Completed), TaskDescription = objTask.Task_Body,
                        Createdby = objTask.Createdby, PhaseCaption = Lookup(i, "Phase"), ProjectName = Lookup(i, "Project"),
                        ExtraField = string.IsNullOrEmpty(strExtra) ? "" : Lookup(i, strExtra) });
                }
                return objReport;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        #endregion Read

        #region Internal Function

        /// <summary>Internal name of a field by its title (see the file's head).</summary>
        private string N(Dictionary<string, string> objDicNames, string strTitle)
        {
            // When refused, the plain title is used as the field name.
            if (!cCommonFunctions.LogAndCheck("N", "SyvaNia.cSharePointFunctions", "", "")) return strTitle;
            try
            {
                string strName;
                // A title found in the map gives its mapped name; otherwise each space becomes
                // _x0020_. For example, "Start Date" not in the map gives "Start_x0020_Date". A
                // null map, as for the extra values list, always takes the encoding.
                return objDicNames != null && objDicNames.TryGetValue(strTitle, out strName) ? strName : strTitle.Replace(" ", "_x0020_");
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return strTitle;
            }
        }

        /// <summary>A date to store: none for an unset date.</summary>
        private object SPDate(DateTime dtDate)
        {
            if (!cCommonFunctions.LogAndCheck("SPDate", "SyvaNia.cSharePointFunctions", "", "")) return null;
            try
            {
                // DateTime.MinValue is the "not set" value throughout, so it is written as null,
                // which empties the field instead of storing a year-1 date.
                return dtDate == DateTime.MinValue ? null : (object)dtDate;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>A stored date (UTC) as local time; DateTime.MinValue when there is none.</summary>
        private DateTime LocalDate(object objDate)
        {
            if (!cCommonFunctions.LogAndCheck("LocalDate", "SyvaNia.cSharePointFunctions", "", "")) return DateTime.MinValue;
            try
            {
                // A missing value gives DateTime.MinValue, matching SPDate. ToLocalTime treats a
                // value of Utc or Unspecified kind as UTC and converts it to the machine's time
                // zone.
                return objDate == null ? DateTime.MinValue : Convert.ToDateTime(objDate).ToLocalTime();
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return DateTime.MinValue;
            }
        }

        /// <summary>The Priority or Status choices of the task list; read from the list when none were given.</summary>
        private Dictionary<string, string> Choices(ref Dictionary<string, string> objDicChoices, string strField)
        {
            if (!cCommonFunctions.LogAndCheck("Choices", "SyvaNia.cSharePointFunctions", "", "")) return objDicChoices;
            try
            {
                // Loads the choices once through the ref, so later calls reuse the stored
                // dictionary. A null or empty result from GetFieldChoices makes the next call try
                // again.
                if (objDicChoices == null || objDicChoices.Count == 0) objDicChoices = GetFieldChoices(strField, RENTERAConst.TaskListName);
                return objDicChoices;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return objDicChoices;
            }
        }

        /// <summary>Adds (id 0 or an item no longer there) or changes an item; values by field title. Returns the item's id.</summary>
        private int SaveSPItem(string strListName, Dictionary<string, string> objDicNames, int intID, Dictionary<string, object> objValues)
        {
            if (!cCommonFunctions.LogAndCheck("SaveSPItem", "SyvaNia.cSharePointFunctions", "", "")) return 0;
            try
            {
                List objList = objSPHelper.GetList(strListName);
                // Only a positive id is looked up; an id the list no longer has gives null and
                // falls through to adding.
                ListItem objItem = intID > 0 ? objSPHelper.GetItemById(objList, intID, true) : null;
                // An empty creation info adds the item at the list's root.
                if (objItem == null) objItem = objList.AddItem(new ListItemCreationInformation());
                foreach (KeyValuePair<string, object> objValue in objValues)
                {
                    // Each title is turned into its internal name by N with the list's map before
                    // the value is set.
                    objItem[N(objDicNames, objValue.Key)] = objValue.Value;
                }
                objItem.Update();
                // A single round trip sends all values; the new item's Id is only known after
                // this.
                context.ExecuteQuery();
                return objItem.Id;
            }
            catch (Exception ex)
            {
                // The caller's object must not come back as saved: the error goes on to its handler.
                new cErrorHandling(new StackTrace(1, true), ex, false);
                // Logged here and then rethrown, so each Add/Edit caller's catch returns null
                // rather than the object.
                throw;
            }
        }

        /// <summary>Deletes an item unless a task's lookup field (by title) points at it; then shows the message.</summary>
        private bool DeleteUnusedItem(string strListName, int intID, string strTaskField, string strMessage)
        {
            if (!cCommonFunctions.LogAndCheck("DeleteUnusedItem", "SyvaNia.cSharePointFunctions", "", "")) return false;
            try
            {
                // LookupId='TRUE' makes the query compare the lookup's item id rather than its
                // shown text. For example, project 7 matches tasks whose Project lookup points at
                // item 7. The field name comes from the task map, so a renamed or extra lookup
                // still resolves.
                string strQuery = "<View><Query><Where><Eq><FieldRef Name='" + N(objDicTaskName, strTaskField) + "' LookupId='TRUE'/><Value Type='Lookup'>" + intID + "</Value></Eq></Where></Query></View>";
                // Any task using the item blocks the delete.
                if (objSPHelper.GetListItems(RENTERAConst.TaskListName, strQuery).Count > 0)
                {
                    // The user sees the message, and false tells the caller that nothing was
                    // removed.
                    cCommonFunctions.ShowMessageBox(strMessage, MessageBoxButtons.OK);
                    return false;
                }
                // Unused items are recycled through the helper, whose result is returned.
                return objSPHelper.RecycleSPItem(strListName, intID);
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return false;
            }
        }

        private cTaskProperties ReadTask(ListItem i)
        {
            if (!cCommonFunctions.LogAndCheck("ReadTask", "SyvaNia.cSharePointFunctions", "", "")) return null;
            try
            {
                Func<string, string> n = t => N(objDicTaskName, t);
                // Gives 0 when the field holds no lookup value; GetSyncTaskItem replaces that 0
                // with its first project, phase or responsible.
                Func<string, int> Id = t => { FieldLookupValue v = i[n(t)] as FieldLookupValue; return v == null ? 0 : v.LookupId; };
                // With no extra field configured, ExtraValueID stays 0 and no extra lookup is
                // read.
                string strExtra = RENTERAStatic.objOtherSettings.ExtraField;
                // The raw choice texts are looked up by value in the choices below. A text with no
                // match gives a null key: Convert.ToInt32 of null makes Status position 0 ("Not
                // Started"), and Priority falls back to "1" ("(2) Normal"). If Choices gives null,
                // FirstOrDefault throws and this method returns null.
                string strStatus = Convert.ToString(i[n("Status")]), strPriority = Convert.ToString(i[n("Priority")]);
                return new cTaskProperties { TaskId = i.Id, Task_Name = Convert.ToString(i["Title"]), Task_Body = Convert.ToString(i[n("Description")]),
                    ProjectID = Id("Project"), PhaseId = Id("Phase"), ResponsibleID = Id("Responsible"), ExtraValueID = string.IsNullOrEmpty(strExtra) ? 0 : Id(strExtra),
                    StartDate = LocalDate(i[n("Start Date")]), DueDate = LocalDate(i[n("Due Date")]), DateCompleted = LocalDate(i[n("Date Completed")]),
                    ModifiedDate = LocalDate(i["Modified"]),
                    TaskStatus = RENTERAStatic.setintStatus(Convert.ToInt32(Choices(ref objDicStatusChoices, "Status").FirstOrDefault(c => c.Value == strStatus).Key)),
                    Priority = RENTERAStatic.setintPriority(Convert.ToInt32(Choices(ref objDicPriorityChoices, "Priority").FirstOrDefault(c => c.Value == strPriority).Key ?? "1")),
                    CompletedInpercent = Convert.ToInt32(i[n("Percent Complete")]), TotalworkInHrs = Convert.ToInt32(i[n("Total Work")]),
                    ActualworkInHrs = Convert.ToInt32(i[n("Actual Work")]), Completed = Convert.ToInt32(i[n("Completed")]), Createdby = Convert.ToString(i[n("Createdby")]),
                    Sequence = Convert.ToDouble(i[n("TaskSequence")]) };
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        /// <summary>
        /// Items of a list changed since the list's token in the registry (all items on a first
        /// sync or without a token); deleted ones through the second reader. Stores the list's
        /// newest change token.
        /// </summary>
        private Dictionary<int, T> GetSyncItems<T>(string strListName, RENTERAStatic.Tokennames objToken, Dictionary<int, cSharePointChangeItem> objChangedItems, bool IsFirstTimeSync,
            Func<ListItem, T> ReadItem, Func<int, T> DeletedItem)
        {
            if (!cCommonFunctions.LogAndCheck("GetSyncItems", "SyvaNia.cSharePointFunctions", "", "")) return null;
            try
            {
                // Keyed by item id, so a later change of the same item replaces the earlier entry.
                Dictionary<int, T> objItems = new Dictionary<int, T>();
                List objList = objSPHelper.GetList(strListName);
                // A first sync ignores any stored token, which sends it down the full-read branch
                // below.
                string strToken = IsFirstTimeSync ? "" : RENTERAStatic.GetValuesFromReg(objToken.ToString());
                string strLastToken;
                // Called even with an empty token, because its out value is the token that gets
                // stored for the next sync.
                Dictionary<int, cSharePointChangeItem> objChanges = new cSyncSP().GetChangedItemDic(context, objList, strToken, out strLastToken);
                // With no token every item is read as current, and objChangedItems is left as it
                // was.
                if (string.IsNullOrEmpty(strToken))
                {
                    foreach (ListItem objItem in objSPHelper.GetListItems(objList, "")) objItems[objItem.Id] = ReadItem(objItem);
                }
                else
                {
                    foreach (cSharePointChangeItem objChange in objChanges.Values)
                    {
                        // The caller's dictionary receives each change, keyed by item id; a later
                        // change of the same id overwrites it.
                        objChangedItems[objChange.ItemID] = objChange;
                        // A delete is not fetched. Any other change is fetched, and an item gone
                        // since the change gives null and is reported as deleted too.
                        ListItem objItem = objChange.ActionType == cSharePointChangeItem.SharePointAction.Delete ? null : objSPHelper.GetItemById(objList, objChange.ItemID, true);
                        objItems[objChange.ItemID] = objItem == null ? DeletedItem(objChange.ItemID) : ReadItem(objItem);
                    }
                }
                // Stored even after a full read; a null token is saved as "", which makes the next
                // sync read the whole list again. An exception before this line leaves the old
                // token, so those changes are read again next time.
                RENTERAStatic.SetValuesToReg(objToken.ToString(), strLastToken ?? "");
                return objItems;
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
                return null;
            }
        }

        #endregion Internal Function
    }
}
