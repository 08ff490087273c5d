using System;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

namespace taltadex
{
    /// <summary>JSON request of the registration web service.</summary>
    public class cRegistrationProperties
    {
        public string Key { get; set; }
        public string Email { get; set; }
        public string ProductName { get; set; }
        public string UniqueValue { get; set; }
        public string CalledFromProduct { get; set; }
    }

    /// <summary>JSON answer of the registration web service.</summary>
    public class RegistrationResponse
    {
        public string ResponseText { get; set; }
    }

    public partial class cRegistration
    {
        /// <summary>
        /// Second way to the registration service when its web API cannot be reached: the same address
        /// loaded in Internet Explorer. Returns the page text (the body GetFinalStatus reads), or "" when
        /// no page arrived within MaxWait.
        /// </summary>
        private string GetStatusFromWebpageUsingIE(string UserClientdatetime)
        {
            if (!cCommonFunctions.LogAndCheck("GetStatusFromWebpageUsingIE", "taltadex.Registration.cRegistration", "", "")) return "";
            string strBody = "";
            try
            {
                _messageRecieved = new AutoResetEvent(false);
                AfterWaiting = false;
                objIEExp = new SHDocVw.InternetExplorer();
                objIEExp.DownloadComplete += objIEExp_DownloadComplete;
                objIEExp.Navigate("https://registration.example/api/Registration?Key=" + Uri.EscapeDataString(Key ?? "") + "&Email=" + Uri.EscapeDataString(Email ?? "")
                    + "&ProductName=" + Uri.EscapeDataString(cCommonFunctions.ProductName ?? "") + "&UniqueValue=" + Uri.EscapeDataString(UserClientdatetime ?? ""));
                // The download timer that signals the page runs on this thread's message loop.
                DateTime dtStart = DateTime.Now;
                while (!_messageRecieved.WaitOne(100) && DateTime.Now - dtStart < MaxWait)
                {
                    Application.DoEvents();
                }
                dynamic objBody = objIEExp.Document.body;
                if (objBody != null) strBody = Convert.ToString(objBody.innerText);
                objIEExp.Quit();
            }
            catch (Exception ex)
            {
                new cErrorHandling(new StackTrace(1, true), ex, false);
            }
            return strBody;
        }
    }
}
