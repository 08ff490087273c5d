/*
 * Reads and changes properties of Outlook folder and explorer COM objects through late-bound
 * reflection calls, so no typed interop interface is needed for them. The web-view getters return
 * a default value when given null, and the setters expect a live folder. RefreshCurrentFolder uses
 * GetOutboxFolder, which uses GetDefaultFolder, to select another folder and then select the given
 * folder again. GetFullFolderName climbs the Parent chain to build a backslash-separated path and
 * releases each COM object it visits.
 */
namespace KanbanTaskManager
{
    using Outlook = Microsoft.Office.Interop.Outlook;
    public class AddinExpressUtils
    {
        /// <summary>
        /// WebViewOn is set to false before WebViewUrl is set to empty, and an exception from
        /// either setter reaches the caller.
        /// </summary>
        public static void ClearWebViewPaneProperty(object Folder)
        {
            Folder.GetType().InvokeMember("WebViewOn", System.Reflection.BindingFlags.SetProperty, null, Folder, new object[] { false });
            Folder.GetType().InvokeMember("WebViewUrl", System.Reflection.BindingFlags.SetProperty, null, Folder, new object[] { string.Empty });
        }

        /// <summary>
        /// Unlike the getters below, this has no null guard, so Folder must be a non-null object
        /// that exposes both properties.
        /// </summary>
        public static void SetWebViewPaneProperty(object Folder, bool WebViewOn, string WebViewUrl)
        {
            Folder.GetType().InvokeMember("WebViewOn", System.Reflection.BindingFlags.SetProperty, null, Folder, new object[] { WebViewOn });
            Folder.GetType().InvokeMember("WebViewUrl", System.Reflection.BindingFlags.SetProperty, null, Folder, new object[] { WebViewUrl });
        }

        /// <summary>
        /// A null folder gives an empty string; otherwise the EntryID property value passes through
        /// Convert.ToString.
        /// </summary>
        public static string GetFolderEntryID(object Folder)
        {
            if (Folder == null)
                return string.Empty;
            return System.Convert.ToString(Folder.GetType().InvokeMember("EntryID",
                System.Reflection.BindingFlags.GetProperty, null, Folder, new object[] { }));
        }

        public static string GetFolderWebVieURL(object Folder)
        {
            if (Folder == null)
                return string.Empty;
            return System.Convert.ToString(Folder.GetType().InvokeMember("WebViewUrl",
                System.Reflection.BindingFlags.GetProperty, null, Folder, new object[] { }));
        }

        /// <summary>
        /// A null folder reads as false, so callers can test without checking for null first.
        /// </summary>
        public static bool GetFolderWebVieOn(object Folder)
        {
            if (Folder == null)
                return false;
            return System.Convert.ToBoolean(Folder.GetType().InvokeMember("WebViewOn", System.Reflection.BindingFlags.GetProperty, null, Folder, new object[] { }));
        }

        /// <summary>
        /// Selects the folder from GetOutboxFolder, lets DoEvents pump pending window messages so
        /// that switch is handled, and then selects the original folder again. Any exception is
        /// swallowed.
        /// </summary>
        public static void RefreshCurrentFolder(Outlook._Application OutlookApplication, object explorer, object folder)
        {
            object OutboxFolder = GetOutboxFolder(OutlookApplication);
            try
            {
                SetExplorerFolder(explorer, OutboxFolder);
                System.Windows.Forms.Application.DoEvents();
                SetExplorerFolder(explorer, folder);
            }
            catch { }
        }
        public static object GetOutboxFolder(Outlook._Application OutlookApplication)
        {
            try
            {
                // Passes default-folder id 4, and any failure becomes null.
                return GetDefaultFolder(OutlookApplication, 4);
            }
            catch
            {
                return null;
            }
        }
        public static void SetExplorerFolder(object explorer, object folder)
        {
            // Exceptions from SelectFolder reach the caller, and RefreshCurrentFolder catches
            // them.
            explorer.GetType().InvokeMember("SelectFolder", System.Reflection.BindingFlags.InvokeMethod, null, explorer, new object[] { folder });
        }
        /// <summary>
        /// Reaches the session through GetNamespace("MAPI") and asks it for the default folder with
        /// the given id. A null session or any exception gives null.
        /// </summary>
        public static object GetDefaultFolder(object OutlookAppObj, int DefaultFolder)
        {
            object objFolder = null;
            try
            {
                object Session = null;
                try
                {
                    Session = OutlookAppObj.GetType().InvokeMember("GetNamespace", System.Reflection.BindingFlags.GetProperty, null,
                        OutlookAppObj, new object[] { "MAPI" });

                    if (Session == null) return null;

                    objFolder = Session.GetType().InvokeMember("GetDefaultFolder", System.Reflection.BindingFlags.Default | System.Reflection.BindingFlags.InvokeMethod, null,
                        Session, new object[] { DefaultFolder });


                    return objFolder;
                }
                catch
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
        }
        public static string GetFullFolderName(object FolderObj)
        {
            object Folder = null;
            object Session = null;
            System.IntPtr ptr = System.IntPtr.Zero;
            string strFolderName = string.Empty;
            System.Guid outlookFolderGUID = new System.Guid("00063006-0000-0000-C000-000000000046");
            // Without an IUnknown pointer there is nothing to walk, so the result is an empty
            // string.
            System.IntPtr Unknown = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(FolderObj);
            if (Unknown == System.IntPtr.Zero) return string.Empty;
            try
            {
                Session = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(Unknown);
                Folder = Session;
                // A non-zero ptr means the current object answers for the interface named by
                // outlookFolderGUID. This is the test that keeps the loop going.
                System.Runtime.InteropServices.Marshal.QueryInterface(Unknown, ref outlookFolderGUID, out ptr);
                System.Runtime.InteropServices.Marshal.Release(Unknown);
                while (ptr != System.IntPtr.Zero)
                {
                    // Only the success of the query matters, so the returned pointer is released
                    // straight away.
                    System.Runtime.InteropServices.Marshal.Release(ptr);
                    ptr = System.IntPtr.Zero;
                    string strName = System.Convert.ToString(Session.GetType().InvokeMember("Name",
                        System.Reflection.BindingFlags.GetProperty, null, Session, null));
                    // Names are prepended, so reading "Inbox" and then its parent "Personal" gives
                    // "\Personal\Inbox".
                    strFolderName = "\\" + strName + strFolderName;
                    try
                    {
                        Folder = Session.GetType().InvokeMember("Parent", System.Reflection.BindingFlags.GetProperty, null, Session, null);
                    }
                    catch
                    {
                        Folder = null;
                    }
                    finally
                    {
                        // Each object is released once its Parent has been read, so the loop holds
                        // only one object at a time.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(Session);
                        Session = null;
                    }
                    if (Folder != null)
                    {
                        Unknown = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(Folder);
                        System.Runtime.InteropServices.Marshal.QueryInterface(Unknown, ref outlookFolderGUID, out ptr);
                        System.Runtime.InteropServices.Marshal.Release(Unknown);
                        Session = Folder;
                    }
                }
                // Drops the leading separator, so "\Personal\Inbox" becomes "Personal\Inbox".
                if (strFolderName != string.Empty && strFolderName[0] == '\\') strFolderName = strFolderName.Remove(0, 1);
            }
            finally
            {
                // Releases a parent that failed the interface test, or the object still held if an
                // exception ended the walk.
                if (Session != null) System.Runtime.InteropServices.Marshal.ReleaseComObject(Session);
            }
            return strFolderName;
        }
    }
}
