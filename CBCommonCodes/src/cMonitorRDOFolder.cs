/*
 * Holds a Redemption folder reference; its finalizer releases that COM object and forces a garbage
 * collection. The modified handler does nothing.
 */
using System;
using Redemption;
using System.Runtime.InteropServices;
namespace CBCommonCodes
{
    public class cMonitorRDOFolder
    {
        private RDOFolder objRDOFolder;

        private void objRDOFolder_OnModified()
        {
        }
       ~cMonitorRDOFolder()
        {
            if(objRDOFolder != null)
            {
                Marshal.ReleaseComObject(objRDOFolder);
                GC.Collect();
            }
        }
    }
}
