//------------------------------------------------------------------------------
// Strongly-typed access to Properties/Resources.resx (written by hand in the form the resource
// designer generates).
//------------------------------------------------------------------------------

namespace CBCreateExampleData.Properties {

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("CBCreateExampleData.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   The form's background image.
        /// </summary>
        internal static System.Drawing.Bitmap _1024X768 {
            get { return ((System.Drawing.Bitmap)(ResourceManager.GetObject("_1024X768"))); }
        }
    }
}
