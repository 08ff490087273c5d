//------------------------------------------------------------------------------
// Strongly-typed access to Properties/Resources.resx (written by hand in the form the resource
// designer generates): the wizard's images and the files the installer writes. The images are
// kept once read: the wizard leaves its pages to the garbage collector, and Mono may finalize a
// page's picture before the page, whose finalizer then lays out the page again (a GDI+ error
// that ends the process).
//------------------------------------------------------------------------------

namespace CalendarBrowserLoader.Properties {

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("CalendarBrowserLoader.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        private static readonly global::System.Collections.Generic.Dictionary<string, object> objPictures = new global::System.Collections.Generic.Dictionary<string, object>();

        private static object Picture(string strName) {
            if (!objPictures.ContainsKey(strName)) {
                objPictures[strName] = ResourceManager.GetObject(strName);
            }
            return objPictures[strName];
        }

        internal static System.Drawing.Icon cb {
            get { return ((System.Drawing.Icon)(Picture("cb"))); }
        }

        internal static System.Drawing.Bitmap setup {
            get { return ((System.Drawing.Bitmap)(Picture("setup"))); }
        }

        internal static System.Drawing.Bitmap cblogo {
            get { return ((System.Drawing.Bitmap)(Picture("cblogo"))); }
        }

        internal static System.Drawing.Bitmap loader8 {
            get { return ((System.Drawing.Bitmap)(Picture("loader8"))); }
        }

        internal static System.Drawing.Bitmap CompanyName {
            get { return ((System.Drawing.Bitmap)(Picture("CompanyName"))); }
        }

        internal static System.Drawing.Bitmap _1024X768 {
            get { return ((System.Drawing.Bitmap)(Picture("_1024X768"))); }
        }

        internal static System.Drawing.Bitmap bar_bg {
            get { return ((System.Drawing.Bitmap)(Picture("bar_bg"))); }
        }

        internal static System.Drawing.Bitmap book {
            get { return ((System.Drawing.Bitmap)(Picture("book"))); }
        }

        internal static System.Drawing.Bitmap button_bg {
            get { return ((System.Drawing.Bitmap)(Picture("button_bg"))); }
        }

        internal static System.Drawing.Bitmap button_bg_orange {
            get { return ((System.Drawing.Bitmap)(Picture("button_bg_orange"))); }
        }

        internal static System.Drawing.Bitmap help {
            get { return ((System.Drawing.Bitmap)(Picture("help"))); }
        }

        internal static System.Drawing.Bitmap info {
            get { return ((System.Drawing.Bitmap)(Picture("info"))); }
        }

        internal static System.Drawing.Bitmap manage {
            get { return ((System.Drawing.Bitmap)(Picture("manage"))); }
        }

        internal static System.Drawing.Bitmap overview {
            get { return ((System.Drawing.Bitmap)(Picture("overview"))); }
        }

        internal static System.Drawing.Bitmap shortcut {
            get { return ((System.Drawing.Bitmap)(Picture("shortcut"))); }
        }

        internal static System.Drawing.Bitmap CalendarIcon {
            get { return ((System.Drawing.Bitmap)(Picture("CalendarIcon"))); }
        }

        internal static System.Drawing.Bitmap CB_728x90 {
            get { return ((System.Drawing.Bitmap)(Picture("CB_728x90"))); }
        }

        internal static byte[] taltadex {
            get { return ((byte[])(ResourceManager.GetObject("taltadex"))); }
        }

        internal static byte[] taltadex1 {
            get { return ((byte[])(ResourceManager.GetObject("taltadex1"))); }
        }

        internal static byte[] CBCommonCodes {
            get { return ((byte[])(ResourceManager.GetObject("CBCommonCodes"))); }
        }

        internal static byte[] CBCommonCodes1 {
            get { return ((byte[])(ResourceManager.GetObject("CBCommonCodes1"))); }
        }

        internal static byte[] CBMonitoring {
            get { return ((byte[])(ResourceManager.GetObject("CBMonitoring"))); }
        }

        internal static byte[] CBMonitoring1 {
            get { return ((byte[])(ResourceManager.GetObject("CBMonitoring1"))); }
        }

        internal static byte[] CBAdminNET {
            get { return ((byte[])(ResourceManager.GetObject("CBAdminNET"))); }
        }

        internal static byte[] CBAdminNET1 {
            get { return ((byte[])(ResourceManager.GetObject("CBAdminNET1"))); }
        }

        internal static byte[] CBAdminNET64 {
            get { return ((byte[])(ResourceManager.GetObject("CBAdminNET64"))); }
        }

        internal static byte[] CBAdminNET641 {
            get { return ((byte[])(ResourceManager.GetObject("CBAdminNET641"))); }
        }

        internal static byte[] CBArchive {
            get { return ((byte[])(ResourceManager.GetObject("CBArchive"))); }
        }

        internal static byte[] CBArchive1 {
            get { return ((byte[])(ResourceManager.GetObject("CBArchive1"))); }
        }

        internal static byte[] CBArchive64 {
            get { return ((byte[])(ResourceManager.GetObject("CBArchive64"))); }
        }

        internal static byte[] CBArchive641 {
            get { return ((byte[])(ResourceManager.GetObject("CBArchive641"))); }
        }

        internal static byte[] CBCreateExampleData {
            get { return ((byte[])(ResourceManager.GetObject("CBCreateExampleData"))); }
        }

        internal static byte[] CBCreateExampleData1 {
            get { return ((byte[])(ResourceManager.GetObject("CBCreateExampleData1"))); }
        }

        internal static byte[] CBOverviewNET {
            get { return ((byte[])(ResourceManager.GetObject("CBOverviewNET"))); }
        }

        internal static byte[] CBOverviewNET1 {
            get { return ((byte[])(ResourceManager.GetObject("CBOverviewNET1"))); }
        }

        internal static byte[] CBOverviewNET64 {
            get { return ((byte[])(ResourceManager.GetObject("CBOverviewNET64"))); }
        }

        internal static byte[] CBOverviewNET641 {
            get { return ((byte[])(ResourceManager.GetObject("CBOverviewNET641"))); }
        }

        internal static byte[] CBAdminNETLoader {
            get { return ((byte[])(ResourceManager.GetObject("CBAdminNETLoader"))); }
        }

        internal static byte[] CBAdminNETLoader1 {
            get { return ((byte[])(ResourceManager.GetObject("CBAdminNETLoader1"))); }
        }

        internal static byte[] CBArchiveLoader {
            get { return ((byte[])(ResourceManager.GetObject("CBArchiveLoader"))); }
        }

        internal static byte[] CBArchiveLoader1 {
            get { return ((byte[])(ResourceManager.GetObject("CBArchiveLoader1"))); }
        }

        internal static byte[] CBOverviewNETLoader {
            get { return ((byte[])(ResourceManager.GetObject("CBOverviewNETLoader"))); }
        }

        internal static byte[] CBOverviewNETLoader1 {
            get { return ((byte[])(ResourceManager.GetObject("CBOverviewNETLoader1"))); }
        }

        internal static byte[] CBClientSetup {
            get { return ((byte[])(ResourceManager.GetObject("CBClientSetup"))); }
        }

        internal static byte[] CBPages {
            get { return ((byte[])(ResourceManager.GetObject("CBPages"))); }
        }
    }
}
