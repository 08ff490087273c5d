namespace RENTERASettings.Properties
{
    /// <summary>
    /// The program's images, its icon and the SQL Server creation script (Resources.resx).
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
                    resourceMan = new global::System.Resources.ResourceManager("RENTERASettings.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static System.Drawing.Bitmap RENTERA_OL_logo_200X50 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("RENTERA_OL_logo_200X50"); } }

        internal static System.Drawing.Icon _256x256_KTMOL { get { return (System.Drawing.Icon)ResourceManager.GetObject("_256x256_KTMOL"); } }

        internal static System.Drawing.Bitmap KanbanTaskManager50x50 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("KanbanTaskManager50x50"); } }

        internal static System.Drawing.Bitmap _1024X768 { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("_1024X768"); } }

        internal static System.Drawing.Bitmap Bottom { get { return (System.Drawing.Bitmap)ResourceManager.GetObject("Bottom"); } }

        /// <summary>
        /// The SQL Server creation script: database name "KanbanSQL", batches separated by "GO".
        /// </summary>
        internal static string KanbanTaskManager { get { return ResourceManager.GetString("KanbanTaskManager"); } }
    }
}
