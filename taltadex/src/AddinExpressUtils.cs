/*
 * Wraps late-bound COM calls on Outlook objects that arrive as plain object, reading and writing
 * folder web-view settings and entry IDs through reflection InvokeMember. RefreshCurrentFolder
 * uses GetOutboxFolder, which goes through GetDefaultFolder and the MAPI namespace, to move an
 * explorer away from a folder and back again. GetFullFolderName builds a backslash-separated path
 * by following Parent links while each object still answers the IID_Folder interface query, and it
 * releases COM references as it goes. The static methods share no state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Outlook;

namespace taltadex
{
    public class AddinExpressUtils
    {
        /// <summary>
        /// Turns the web view off before blanking its URL; both sets are late-bound and unguarded,
        /// so any error from InvokeMember reaches the caller.
        /// </summary>
        public static void ClearWebViewPaneProperty(object Folder)
        {
            Folder.GetType().InvokeMember("WebViewOn",
                                           System.Reflection.BindingFlags.SetProperty, null,
                                            Folder, new object[] { false });
            Folder.GetType().InvokeMember("WebViewUrl",
                                         System.Reflection.BindingFlags.SetProperty, null,
                                         Folder, new object[] { string.Empty });
        }

        /// <summary>
        /// Writes WebViewOn before WebViewUrl, in the same order ClearWebViewPaneProperty uses;
        /// errors from either set are not caught here.
        /// </summary>
        public static void SetWebViewPaneProperty(object Folder, bool WebViewOn, string WebViewUrl)
        {
            Folder.GetType().InvokeMember("WebViewOn",
                                            System.Reflection.BindingFlags.SetProperty, null,
                                            Folder, new object[] { WebViewOn });
            Folder.GetType().InvokeMember("WebViewUrl",
                                            System.Reflection.BindingFlags.SetProperty, null,
                                            Folder, new object[] { WebViewUrl });
            
        }

        public static string GetFolderEntryID(object Folder)
        {
            // A null folder gives an empty string, and Convert.ToString also turns a null EntryID
            // result into an empty string, so callers cannot tell the two cases apart.
            if (Folder == null) return string.Empty;
            return Convert.ToString(Folder.GetType().InvokeMember("EntryID",
                                            System.Reflection.BindingFlags.GetProperty, null,
                                            Folder, new object[] {}));
        }

        public static string GetFolderWebVieURL(object Folder)
        {
            if (Folder==null) return string.Empty;
            return Convert.ToString(Folder.GetType().InvokeMember("WebViewUrl",
                                           System.Reflection.BindingFlags.GetProperty, null,
                                           Folder, new object[] { }));
        }

        /// <summary>
        /// A null folder reads as false; any other result goes through Convert.ToBoolean.
        /// </summary>
        public static bool GetFolderWebVieOn(object Folder)
        {
            if (Folder == null) return false;
            return Convert.ToBoolean(Folder.GetType().InvokeMember("WebViewOn",
                                          System.Reflection.BindingFlags.GetProperty, null,
                                          Folder, new object[] { }));
        }

        /// <summary>
        /// Makes the explorer redisplay folder by selecting the Outbox and then selecting folder
        /// again; every exception is swallowed, so a failure partway leaves the explorer on
        /// whichever folder it last reached.
        /// </summary>
        public static void RefreshCurrentFolder(_Application OutlookApplication ,object explorer , object folder )
        {
            object OutboxFolder = GetOutboxFolder(OutlookApplication);
            try
            {
                SetExplorerFolder(explorer, OutboxFolder);
                // Processes pending window messages between the two selections, so the switch to
                // the Outbox is handled before the switch back.
                System.Windows.Forms.Application.DoEvents();
                SetExplorerFolder(explorer, folder);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the lookup fails.
        /// </summary>
        public static object GetOutboxFolder(_Application OutlookApplication)
        {
            try
            {
//==============================================================
// olFolderOutbox = 4
//==============================================================
                return GetDefaultFolder(OutlookApplication, 4);
            }
            catch
            {
                return null;
            }

        }

        public static void SetExplorerFolder(object explorer, object folder)
        {
            explorer.GetType().InvokeMember("SelectFolder",
                                   System.Reflection.BindingFlags.InvokeMethod, null,
                                   explorer, new object[] { folder });
        }

        /// <summary>
        /// Gets the MAPI namespace from the application object and then asks it for the default
        /// folder with the given number. Null comes back when the namespace is null or when either
        /// call throws.
        /// </summary>
        public static object GetDefaultFolder(object OutlookAppObj, int DefaultFolder)
        {
            object Ret = null;
            try
            {
                object NameSpace = null;
                try
                {
                    NameSpace = OutlookAppObj.GetType().InvokeMember(
                                                            "GetNamespace",
                                                            System.Reflection.BindingFlags.GetProperty, null,
                                                            OutlookAppObj, new object[] { "MAPI" });

                    if (NameSpace == null) return null;

                    Ret = NameSpace.GetType().InvokeMember(
                                               "GetDefaultFolder",
                                               System.Reflection.BindingFlags.InvokeMethod, null,
                                               NameSpace, new object[] { DefaultFolder });

                    return Ret;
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

        //---------------------------------------
        public static string GetFullFolderName(object FolderObj)
        {
            // Builds the path from the innermost folder outwards, and each pass puts a backslash
            // and the current Name in front. For Sub inside Inbox inside Mailbox the passes give
            // \Sub, \Inbox\Sub and then \Mailbox\Inbox\Sub, and the final step strips the leading
            // backslash to give Mailbox\Inbox\Sub.
            object Folder = null;
            object objFolder = null;
            IntPtr pUnk;
            string FolderName = string.Empty;
            string LastName;
            //==========================================================
            // Interface IID_Folder
            //==========================================================
            Guid IID_Folder = new Guid("00063006-0000-0000-C000-000000000046");

            IntPtr pFolder = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(FolderObj);
            // A zero IUnknown pointer ends the call with an empty string before anything needs
            // releasing.
            if (pFolder == System.IntPtr.Zero) return string.Empty;

            try
            {
                objFolder = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(pFolder);
                Folder = objFolder;

                // pUnk is non-zero only if the object supports the IID_Folder interface and serves
                // as the loop condition; the Release after it balances the reference added by
                // GetIUnknownForObject.
                System.Runtime.InteropServices.Marshal.QueryInterface(pFolder, ref IID_Folder, out pUnk);
                System.Runtime.InteropServices.Marshal.Release(pFolder);

                //==========================================================
                // Work up the folder hierarchy
                //==========================================================
                while (pUnk != System.IntPtr.Zero)
                {
                    // The interface pointer is only a test, so its reference is dropped at once
                    // and the pointer is zeroed; the loop then ends unless the parent passes the
                    // same test.
                    System.Runtime.InteropServices.Marshal.Release(pUnk);
                    pUnk = System.IntPtr.Zero;

                    LastName = Convert.ToString(objFolder.GetType().InvokeMember(
                                                                           "Name",
                                                                           System.Reflection.BindingFlags.GetProperty, null,
                                                                           objFolder, null));
                    FolderName = "\\" + LastName + FolderName;

                    // A failing Parent read is treated as the top of the hierarchy.
                    try
                    {
                        Folder = objFolder.GetType().InvokeMember(
                                                               "Parent",
                                                               System.Reflection.BindingFlags.GetProperty, null,
                                                               objFolder, null);
                    }
                    catch
                    {
                        Folder = null;
                    }
                    finally
                    {
                        // The wrapper of the folder whose name was just read is released before
                        // the loop moves on, whether or not Parent succeeded.
                        System.Runtime.InteropServices.Marshal.ReleaseComObject(objFolder);
                        objFolder = null;
                    }

                    // Only a non-null parent is tested against IID_Folder. If the parent fails the
                    // test, pUnk stays zero and the loop ends with that parent still in objFolder,
                    // where the finally block releases it.
                    if (Folder != null)
                    {
                        pFolder = System.Runtime.InteropServices.Marshal.GetIUnknownForObject(Folder);
                        System.Runtime.InteropServices.Marshal.QueryInterface(pFolder, ref IID_Folder, out pUnk);
                        System.Runtime.InteropServices.Marshal.Release(pFolder);
                        objFolder = Folder;
                    }
                }

                // The empty check stops the indexer from running on an empty string, which is what
                // remains when the first object fails the interface test.
                if (FolderName != string.Empty)
                    if (FolderName[0] == '\\')
                        FolderName = FolderName.Remove(0, 1);
            }
            finally
            {
                // Releases the last parent kept by the loop, or the current folder if an exception
                // left the loop early.
                if (objFolder != null)
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objFolder);
            }

            return FolderName;
        }
    }
}
