//------------------------------------------------------------------------------
// Strongly-typed access to Properties/Resources.resx (written by hand in the form the resource
// designer generates).
//------------------------------------------------------------------------------

namespace CBClientTool.Properties {

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal Resources() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("CBClientTool.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Icon cb1 {
            get { return ((System.Drawing.Icon)(ResourceManager.GetObject("cb1"))); }
        }

        internal static System.Drawing.Bitmap CBProductImage {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("CBProductImage"))); }
        }
    }
}
