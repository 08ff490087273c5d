//------------------------------------------------------------------------------
// Strongly-typed access to Properties/CBHelperResources.resx (written by hand in the form the resource
// designer generates): the helper libraries and scripts the installer writes.
//------------------------------------------------------------------------------

namespace CalendarBrowserLoader.Properties {

    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class CBHelperResources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("CalendarBrowserLoader.Properties.CBHelperResources", typeof(CBHelperResources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static byte[] SafeTaltadex {
            get { return ((byte[])(ResourceManager.GetObject("SafeTaltadex"))); }
        }

        internal static byte[] Safetaltadex64 {
            get { return ((byte[])(ResourceManager.GetObject("Safetaltadex64"))); }
        }

        internal static byte[] SecurityManager_2005 {
            get { return ((byte[])(ResourceManager.GetObject("SecurityManager_2005"))); }
        }

        internal static byte[] secman {
            get { return ((byte[])(ResourceManager.GetObject("secman"))); }
        }

        internal static byte[] secman64 {
            get { return ((byte[])(ResourceManager.GetObject("secman64"))); }
        }

        internal static byte[] System_Web_Extensions {
            get { return ((byte[])(ResourceManager.GetObject("System_Web_Extensions"))); }
        }

        internal static byte[] System_Net_Http {
            get { return ((byte[])(ResourceManager.GetObject("System_Net_Http"))); }
        }

        internal static byte[] WYSIWYGEditor {
            get { return ((byte[])(ResourceManager.GetObject("WYSIWYGEditor"))); }
        }

        internal static byte[] Interop_SHDocVw {
            get { return ((byte[])(ResourceManager.GetObject("Interop_SHDocVw"))); }
        }

        internal static byte[] Ionic_Zip {
            get { return ((byte[])(ResourceManager.GetObject("Ionic_Zip"))); }
        }

        internal static byte[] Ionic_Zip1 {
            get { return ((byte[])(ResourceManager.GetObject("Ionic_Zip1"))); }
        }

        internal static byte[] Microsoft_SharePoint_Client {
            get { return ((byte[])(ResourceManager.GetObject("Microsoft_SharePoint_Client"))); }
        }

        internal static byte[] Microsoft_SharePoint_Client_Runtime {
            get { return ((byte[])(ResourceManager.GetObject("Microsoft_SharePoint_Client_Runtime"))); }
        }

        internal static string CBDB {
            get { return ResourceManager.GetString("CBDB"); }
        }

        internal static string CBProjectSQL {
            get { return ResourceManager.GetString("CBProjectSQL"); }
        }

        internal static string ReadMe {
            get { return ResourceManager.GetString("ReadMe"); }
        }
    }
}
