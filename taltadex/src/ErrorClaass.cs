/*
 * Records an exception as one line appended to a text log under the user's Documents folder, and
 * can fill in and submit an HTML error-report form. The constructors that take a trace store it
 * with the exception and flag, then run CaptureError. CaptureError sets the shared error state,
 * reads the method, class and line from the top frame, and passes a formatted line to CreatLog on
 * a second instance that has logging switched on. Comments adds a call path built from the live
 * stack by GetExecutionPath. objIEExp_DownloadComplete copies the captured fields into named form
 * elements, clicks submit once and signals _messageRecieved.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Reflection;
using System.Windows.Forms;
using mshtml;

using System.Threading;


namespace taltadex
{
    /// <summary>
    /// Holds a language constant paired with its phrase text and has no behaviour of its own.
    /// </summary>
    public class cPhrase
    {
        public String LangConstant;
        public String LangPhrase;
    }
    public partial class cErrorHandling
    {
        private StackTrace objtrace;
        private string _Comment;
        private Exception objException;
        private Boolean writelog;

        private SHDocVw.InternetExplorer objIEExp;
        string ErrorMessage, ClassName, UserName, Email, strFunction, _line
                                    , OSVersion, OutlookVersion;

        public String strValue = "";
        private AutoResetEvent _messageRecieved; 
        /// <summary>
        /// Set only after the submit click succeeds, so a later download-complete event does not
        /// post the same report a second time.
        /// </summary>
        private bool IsErrorPosted = false;
        static readonly TimeSpan MaxWait = TimeSpan.FromMilliseconds(5000);

        /// <summary>
        /// The entry is written inside the constructor; CreatErrorLog is stored, but CaptureError
        /// logs through a fresh instance built with logging on, so the line is appended whatever
        /// this flag is.
        /// </summary>
        public cErrorHandling(System.Diagnostics.StackTrace trace, Exception NewException, Boolean CreatErrorLog)
        {
            ProductName = GetProductName();
            objtrace = trace;
            objException = NewException;
            writelog = CreatErrorLog;
            CaptureError();
        }

        public cErrorHandling(System.Diagnostics.StackTrace trace, Exception NewException, Boolean CreatErrorLog, String comment)
        {
            ProductName = GetProductName();
            objtrace = trace;
            objException = NewException;
            writelog = CreatErrorLog;
            _Comment = comment;
            CaptureError();
        }
        /// <summary>
        /// Passes false for the log flag, yet CaptureError still writes the entry through its own
        /// logging instance.
        /// </summary>
        public cErrorHandling(System.Diagnostics.StackTrace trace, Exception NewException) : this(trace, NewException, false)
        {
        }
        /// <summary>
        /// Reads the failing method, line and message from the trace and the exception, writes them
        /// to the log (the error report) and sets cCommonFunctions.ErrorStateProperty to Error.
        /// </summary>
        private void CaptureError()
        {
            try
            {
                cCommonFunctions.ErrorStateProperty = cCommonFunctions.ErrorState.Error;
                // Each read is null-checked so that a missing trace, frame, method or exception
                // gives empty strings instead of throwing; anything else that fails is swallowed
                // by the empty catch after the error state is already set.
                StackFrame objFrame = objtrace == null ? null : objtrace.GetFrame(0);
                MethodBase objMethod = objFrame == null ? null : objFrame.GetMethod();
                strFunction = objMethod == null ? "" : objMethod.Name;
                ClassName = objMethod == null || objMethod.DeclaringType == null ? "" : objMethod.DeclaringType.FullName;
                _line = objFrame == null ? "" : objFrame.GetFileLineNumber().ToString();
                ErrorMessage = objException == null ? "" : objException.ToString();
                UserName = cCommonFunctions.CurrentUser;
                OSVersion = Environment.OSVersion.VersionString;
                OutlookVersion = cCommonFunctions.ObjOutlookVersion.ToString();
                // The description is built as "Line " + line + ": " + the exception text, followed
                // by "(product appVersion, Outlook outlookVersion, osVersion)", and Comments adds
                // the execution path to it.
                new cErrorHandling(true).CreatLog(strFunction, ClassName, "Line " + _line + ": " + ErrorMessage + " (" + ProductName + " " + cCommonFunctions.ApplicationVersion + ", Outlook " + OutlookVersion + ", " + OSVersion + ")", Comments);
            }
            catch { }
        }
        /// <summary>
        /// Used by CaptureError as the writer; it only sets the log flag and captures nothing.
        /// </summary>
        public cErrorHandling(bool StartLogging)
        {
            if (string.IsNullOrEmpty(ProductName)) { ProductName = GetProductName(); }
            writelog = StartLogging; 
        }
        /// <summary>
        /// Keeps the string in strValue without capturing or logging anything.
        /// </summary>
        public cErrorHandling(String _strValue)
        {
            ProductName = GetProductName();
            strValue = _strValue;
        }

        string ProductName { get; set; }
        /// <summary>
        /// Walks every frame of the current stack and skips protected methods, types whose full
        /// name contains "System." or "Microsoft." anywhere, and this class's own frames. Each
        /// frame that is kept adds a newline and then "Type.Method", for example
        /// "\r\ntaltadex.FormMain.Save". If a frame throws, the path built up to that point is
        /// returned.
        /// </summary>
        private String GetExecutionPath()
        {
            String str = "";
            try
            {
                System.Diagnostics.StackTrace trace = new System.Diagnostics.StackTrace(false);
                Type t = this.GetType();

                for (int i = 0; i < trace.FrameCount; i++)
                {
                    System.Diagnostics.StackFrame sf = trace.GetFrame(i);
                    MethodBase method = sf.GetMethod();

                    if (method.IsFamily == false)
                    {
                        if (method.DeclaringType.FullName.Contains("System.") == false &&
                        method.DeclaringType.FullName.Contains("Microsoft.") == false)
                        {
                            if (method.DeclaringType != t)
                            {
                                str += Environment.NewLine + method.DeclaringType.FullName + "." + method.Name;
                            }
                        }
                    }
                }
            }
            catch { }
            return str;
        }
        /// <summary>
        /// Despite its name it closes nothing: every open form loses TopMost and is sent to the
        /// back.
        /// </summary>
        private void CloseAllFormsBeforeError()
        {
            try
            {
                foreach (System.Windows.Forms.Form f in Application.OpenForms)
                {
                    f.TopMost = false;
                    f.SendToBack();
                }
            }
            catch { }
        }
        private void objIEExp_DownloadComplete()
        {

            mshtml.HTMLDocument doc = objIEExp.Document as mshtml.HTMLDocument;
            // An empty document has nothing to fill, so the handler does nothing and waits for a
            // later completion.
            if (doc.all.length == 0)
            {
            }
            else if (doc.all.length > 0 && !IsErrorPosted)
            {

                mshtml.IHTMLElement ie;
                try
                {
                    // Each field has its own try block, so a missing element skips only that field
                    // and not the rest of the form.
                    ie = doc.getElementById("txtFunction");
                    ie.innerText = strFunction;
                }
                catch { }
                try
                {
                    ie = doc.getElementById("txtLine");
                    ie.innerText = _line;
                }
                catch { }
                try
                {
                    ie = doc.getElementById("txtUserName");
                    ie.innerText = UserName;
                }
                catch { }
                try
                {
                    ie = doc.getElementById("txtEmail");
                    ie.innerText = Email;
                }
                catch { }
                try
                {
                    ie = doc.getElementById("txtOS");
                    ie.innerText = OSVersion;
                }
                catch { }
                try
                {
                    ie = doc.getElementById("txtOL");
                    ie.innerText = OutlookVersion;
                }
                catch { }
                try
                {
                    ie = doc.getElementById("txtClassName");
                    ie.innerText = ClassName;
                }
                catch { }
                try
                {
                    ie = doc.getElementById("txtDescription");
                    ie.innerText = ErrorMessage;
                }
                catch { }
                try
                {
                    ie = doc.getElementById("txtComments");
                    ie.innerText = Comments;
                }
                catch { }
                try
                {
                    ie = doc.getElementById("btnSubmit");
                    // IsErrorPosted is set only if the click did not throw, which leaves a failed
                    // submit open to a retry on the next completion event.
                    ie.click();
                    IsErrorPosted = true;
                }
                catch { }
                // Reached even when the submit failed, so a thread waiting on this event is
                // released in either case.
                _messageRecieved.Set();
            }
        }
        /// <summary>
        /// Does nothing unless writelog is true. Otherwise it appends to
        /// Documents\taltadex.com\AppName\AppName.txt, creating both folders when needed and using
        /// "taltadexLog" when ApplicationName is empty. Any IO error is swallowed.
        /// </summary>
        public void CreatLog(String FunctionName, String className, String ErrorDescWithVersion, String Comments)
        {

            try
            {
                if (writelog == true)
                {
                    String strAppName = cCommonFunctions.ApplicationName;
                    if (string.IsNullOrEmpty(strAppName)) { strAppName = "taltadexLog"; }

                    String OSVer = System.Environment.OSVersion.VersionString;
                    String FilepaL = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                    FilepaL = cCommonFunctions.ClearEndSlash(FilepaL) + @"\taltadex.com";
                    if (System.IO.Directory.Exists(FilepaL) == false)
                    {
                        System.IO.Directory.CreateDirectory(FilepaL);
                    }
                    FilepaL = FilepaL + @"\" + strAppName;
                    if (System.IO.Directory.Exists(FilepaL) == false)
                    {
                        System.IO.Directory.CreateDirectory(FilepaL);
                    }
                    String LogFile = FilepaL + @"\" + strAppName + @".txt";
                    // The append flag adds the line to the end of an existing file or creates the
                    // file if it is missing.
                    System.IO.StreamWriter objStreamWriter = new System.IO.StreamWriter(LogFile, true);
                    // Fields are joined with " -  " after the local timestamp, which gives one
                    // entry per line.
                    objStreamWriter.Write(DateTime.Now.ToString() + " -  " + className + " -  " + FunctionName + " -  " + ErrorDescWithVersion
                                                                + " -  " + Comments + Environment.NewLine);

                    objStreamWriter.Flush();
                    objStreamWriter.Close();
                    objStreamWriter = null;

                }
            }
            catch { }

        }
        /// <summary>
        /// The getter treats a null comment as empty and works out the execution path at the moment
        /// it is read, so the path shows the stack of the reader, such as CaptureError's callers.
        /// The setter stores the raw text.
        /// </summary>
        public string Comments
        {
            get
            {
                if (_Comment == null) { _Comment = ""; }
                return _Comment + Environment.NewLine + "Code Execution path:" + GetExecutionPath() + Environment.NewLine;
            }
            set
            {
                _Comment = value;
            }
        }

        /// <summary>
        /// Prefers AppNameForErrorReport and falls back to ApplicationName, returning "" if reading
        /// either one throws.
        /// </summary>
        private string GetProductName()
        {
            try
            {
                if (string.IsNullOrEmpty(cCommonFunctions.AppNameForErrorReport))
                {
                    return cCommonFunctions.ApplicationName;
                }
                else
                {
                    return cCommonFunctions.AppNameForErrorReport;
                }
            }
            catch { return ""; }
        }
    }
}
