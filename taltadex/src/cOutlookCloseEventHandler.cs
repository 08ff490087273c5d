using System;
using System.Diagnostics;
using System.Threading;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace taltadex
{
    /// <summary>
    /// Ends a stand-alone program when Outlook closes. Once ExitOnOutlookClose is set it waits until the program
    /// holds Outlook (cCommonFunctions.OutlookApp), then listens to Outlook's Quit event.
    /// </summary>
    public class cOutlookCloseEventHandler
    {
        private bool blnExitOnOutlookClose;
        private Timer objAttachTimer;
        private Outlook.ApplicationEvents_11_Event objOutlookEvents;

        /// <summary>When true, the process exits as soon as Outlook quits.</summary>
        public bool ExitOnOutlookClose
        {
            get { return blnExitOnOutlookClose; }
            set
            {
                blnExitOnOutlookClose = value;
                if (objAttachTimer == null) objAttachTimer = new Timer(AttachQuitEvent, null, 0, 1000);
            }
        }

        /// <summary>Hooks Outlook's Quit event once the program has obtained Outlook.</summary>
        private void AttachQuitEvent(object state)
        {
            try
            {
                if (objOutlookEvents != null || !(cCommonFunctions.OutlookApp is Outlook.ApplicationEvents_11_Event)) return;
                if (!cCommonFunctions.LogAndCheck("AttachQuitEvent", "taltadex.cOutlookCloseEventHandler", "", "")) return;
                objOutlookEvents = (Outlook.ApplicationEvents_11_Event)cCommonFunctions.OutlookApp;
                objOutlookEvents.Quit += OutlookQuit;
                objAttachTimer?.Dispose();
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
        }

        /// <summary>Outlook has quit: end this program when asked to.</summary>
        private void OutlookQuit()
        {
            if (!cCommonFunctions.LogAndCheck("OutlookQuit", "taltadex.cOutlookCloseEventHandler", "", "")) return;
            if (blnExitOnOutlookClose) Environment.Exit(0);
        }
    }
}
