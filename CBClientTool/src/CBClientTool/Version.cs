/*
 * Exposes the executing assembly's version to COM callers as one compact digit string, through a
 * class registered under a fixed GUID and ProgId.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection;

using Taltadex.Kortbasen;

using AddinExpress.MSO;
using AddinExpress.OL;

namespace CBClientTool
{
    public partial class AddinModule : ADXAddinModule
    {
    }

    [Guid("13FE32AD-4BF8-495f-AB4D-6C61BD463EA5"), ClassInterface(ClassInterfaceType.None), ProgId("CBClientTool.Version")]
    public class Version : _Version
    {
        public Version()
            : base()
        {

        }

        public string GetVersion()
        {
            return string.Format("{0:##}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major) +
                string.Format("{0:00}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor) +
                string.Format("{0:000}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Revision);
        }
    }

}
