namespace SetupActions.Properties {
    /// <summary>
    ///   The embedded resources of SetupActions (Resources.resx).
    /// </summary>
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("SetupActions.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   The file that WriteRegFile writes out as premsing32.dll.
        /// </summary>
        internal static byte[] prems32 {
            get {
                return ((byte[])(ResourceManager.GetObject("prems32")));
            }
        }
    }
}
