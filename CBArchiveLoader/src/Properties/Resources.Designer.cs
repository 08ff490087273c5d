//------------------------------------------------------------------------------
// Strongly-typed access to Properties/Resources.resx (written by hand in the form the resource
// designer generates): the logo and icon the archive dialog, the sharing dialog and the Excel
// report headers show.
//------------------------------------------------------------------------------

namespace CBArchiveLoader.Properties {

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("CBArchiveLoader.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Icon cb {
            get { return ((System.Drawing.Icon)(ResourceManager.GetObject("cb"))); }
        }

        internal static System.Drawing.Bitmap cblogo {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("cblogo"))); }
        }

        internal static System.Drawing.Bitmap CB48x48 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CB48x48"))); }
        }
    }
}
