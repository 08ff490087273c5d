//------------------------------------------------------------------------------
// Strongly-typed access to Properties/Resources.resx (written by hand in the form the resource
// designer generates).
//------------------------------------------------------------------------------

namespace CBCommonCodes.Properties {
    using System;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("CBCommonCodes.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        internal static global::System.Globalization.CultureInfo Culture {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        /// <summary>
        ///   The language table: one phrase a line, columns separated by tabs (key, description,
        ///   then one column per language; column 4 is English).
        /// </summary>
        internal static string CB {
            get { return ResourceManager.GetString("CB", resourceCulture); }
        }

        /// <summary>
        ///   The client tool updater program (CBClientToolUpdater.exe).
        /// </summary>
        internal static byte[] CBClientToolUpdater {
            get { return ((byte[])(ResourceManager.GetObject("CBClientToolUpdater", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap _1024X768 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("_1024X768", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap license {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("license", resourceCulture))); }
        }

        internal static System.Drawing.Bitmap cblogo {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("cblogo", resourceCulture))); }
        }

        internal static System.Drawing.Icon CBLisenceIcon {
            get { return ((System.Drawing.Icon)(ResourceManager.GetObject("CBLisenceIcon", resourceCulture))); }
        }

        internal static System.Drawing.Icon cb1 {
            get { return ((System.Drawing.Icon)(ResourceManager.GetObject("cb1", resourceCulture))); }
        }
    }
}
