namespace KanbanTaskManager
{
    using Outlook = Microsoft.Office.Interop.Outlook;
    using AddinExpress.OL;
    using taltadex;
    using SyvaNia;
    using System;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Web.Script.Serialization;
    using System.Windows.Forms;

    /// <summary>
    /// The Kanban board, shown by the forms manager in the Kanban folder's web-view pane: a browser with the page
    /// RENTERAPages\Views\KanbanTaskManager.html. The add-in hands its changes to the page through
    /// CallHTMLFormFunction (ChangeType and JSON, to the page's AddinChange); the page asks for the board and opens
    /// and moves tasks through the public methods below (window.external).
    /// </summary>
    [ComVisible(true)]
    public class frmHtml : ADXOlForm
    {
        private WebBrowser webKanban;
        private AddinModule objAddin;

        public frmHtml()
        {
            this.webKanban = new WebBrowser();
            this.webKanban.Dock = DockStyle.Fill;
            this.webKanban.ObjectForScripting = this;
            this.Controls.Add(this.webKanban);
            this.FormClosed += new FormClosedEventHandler(this.frmHtml_FormClosed);
            if (!cCommonFunctions.LogAndCheck("frmHtml", "KanbanTaskManager.frmHtml", "", ""))
                return;
            try
            {
                objAddin = KanbanTaskManager.AddinModule.CurrentInstance;
                objAddin.CallHTMLFormFunction = this.CallHTMLFunction;
                this.webKanban.Navigate(RENTERAStatic.getRENTERAWebPagesPath(RENTERAStatic.enRENTERAPageName.Home));
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Hands a change to the page. Until the page has loaded there is no document, and nothing is handed.
        /// </summary>
        private void CallHTMLFunction(AddinModule.ChangeType objChangeType, string Command)
        {
            if (!cCommonFunctions.LogAndCheck("CallHTMLFunction", "KanbanTaskManager.frmHtml", "", ""))
                return;
            try
            {
                if (this.webKanban.Document != null)
                {
                    this.webKanban.Document.InvokeScript("AddinChange", new object[] { (int)objChangeType, Command });
                }
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Called by the page once loaded, and again on RefreshHtmlPage: from now on the add-in hands it its changes.
        /// Returns the board as JSON: the phases (columns, in order), projects, responsibles, the tasks of these
        /// lists and whether the licence has expired.
        /// </summary>
        public string PageLoaded()
        {
            if (!cCommonFunctions.LogAndCheck("PageLoaded", "KanbanTaskManager.frmHtml", "", ""))
                return "";
            try
            {
                objAddin.isHTMLPageLoaded = true;
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                serializer.MaxJsonLength = Int32.MaxValue;
                return serializer.Serialize(new
                {
                    Phases = RENTERAStatic.objDicPhases.Values,
                    Projects = RENTERAStatic.objDicProject.Values,
                    Responsibles = RENTERAStatic.objDicResponsibles.Values,
                    Tasks = objAddin.getTaskDic().Values,
                    Expired = RENTERAStatic.objCommonSettings.objRegStatus == cCommonFunctions.RegStatus.rstExpired || RENTERAStatic.objCommonSettings.objRegStatus == cCommonFunctions.RegStatus.rstUnLicensed
                });
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
                return "";
            }
        }

        /// <summary>
        /// Called by the page when a task is clicked: opens its Outlook task (the Kanban folder's task of that id).
        /// </summary>
        public void OpenTask(int TaskId)
        {
            if (!cCommonFunctions.LogAndCheck("OpenTask", "KanbanTaskManager.frmHtml", "", ""))
                return;
            try
            {
                Outlook._TaskItem objTask = new cKanBanOutlook().GetTaskItemFromID(TaskId, objAddin.GetKanBanFolder());
                if (objTask != null)
                {
                    objTask.Display();
                }
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Called by the page when a task is dropped in a column: the task takes that phase and its place in the
        /// column (Sequence) and goes to the store through the sync program, as a task saved in its inspector does.
        /// The reply (AddEditCallBack) brings the stored task back to the board and the Kanban folder.
        /// </summary>
        public void MoveTask(int TaskId, int PhaseId, double Sequence)
        {
            if (!cCommonFunctions.LogAndCheck("MoveTask", "KanbanTaskManager.frmHtml", "", ""))
                return;
            try
            {
                cTaskProperties objTaskProp = RENTERAStatic.objDicTasks[TaskId];
                objTaskProp.PhaseId = PhaseId;
                objTaskProp.Sequence = Sequence;
                objTaskProp.ModifiedDate = DateTime.Now;
                objAddin.CallSyncApp(KanbanTaskManager.AddinModule.SyncType.AddEditDeleteTask, objTaskProp, TaskId.ToString());
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Leaving the Kanban folder closes the board: the add-in stops handing it changes.
        /// </summary>
        private void frmHtml_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("frmHtml_FormClosed", "KanbanTaskManager.frmHtml", "", ""))
                return;
            try
            {
                objAddin.isHTMLPageLoaded = false;
                objAddin.CallHTMLFormFunction = null;
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }
    }
}
