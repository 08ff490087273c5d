namespace taltadex
{
    public partial class cDeleteMonitor
    {
        /// <summary>Stops watching the folder: the monitored folder is let go (the finalizer calls this).</summary>
        private void DetechDeleteItemEvent()
        {
            if (!cCommonFunctions.LogAndCheck("DetechDeleteItemEvent", "taltadex.cDeleteMonitor", "", "")) return;
            objFol = null;
        }
    }
}
