namespace taltadex
{
    public partial class cDeleteMonitor
    {
        /// <summary>Starts watching the folder: its BeforeItemMove raises ItemDeleted (a deletion, cancellable) or,
        /// for an item dropped onto the folder itself, ItemDragDroped.</summary>
        public void AttachDeleteItemEvent(Microsoft.Office.Interop.Outlook.Folder objFolder)
        {
            if (!cCommonFunctions.LogAndCheck("AttachDeleteItemEvent", "taltadex.cDeleteMonitor", "", "")) return;
            try
            {
                DetechDeleteItemEvent();
                objFol = objFolder;
                objFol.BeforeItemMove += objFol_BeforeItemMove;
            }
            catch (System.Exception ex) { new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false); }
        }

        /// <summary>Stops watching the folder (the finalizer calls this too).</summary>
        public void DetechDeleteItemEvent()
        {
            if (!cCommonFunctions.LogAndCheck("DetechDeleteItemEvent", "taltadex.cDeleteMonitor", "", "")) return;
            try
            {
                if (objFol != null) objFol.BeforeItemMove -= objFol_BeforeItemMove;
                objFol = null;
            }
            catch (System.Exception ex) { new cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false); }
        }
    }
}
