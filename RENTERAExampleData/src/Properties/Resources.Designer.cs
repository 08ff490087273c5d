namespace RENTERAExampleData.Properties
{
    /// <summary>
    /// The program's images (Resources.resx).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("RENTERAExampleData.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap _1024X768 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("_1024X768"); } }
    }
}
