// Stand-in for the COM members of System.Runtime.InteropServices.Marshal that the code calls (no COM exists here; Mono's
// Marshal throws on managed objects). Compiled into every project by Directory.Build.targets; the source type wins (CS0436).
// Releasing a stand-in object does nothing; an IUnknown pointer is a GCHandle to the object, counted like a COM reference.
using System.Collections.Generic;
using System.Linq;

namespace System.Runtime.InteropServices
{
    internal static class Marshal
    {
        private static readonly Dictionary<IntPtr, int> dicRefs = new Dictionary<IntPtr, int>();

        public static int ReleaseComObject(object o) { return 0; }

        public static int FinalReleaseComObject(object o) { return 0; }

        public static bool IsComObject(object o) { return o.GetType().IsCOMObject; }

        public static IntPtr GetIUnknownForObject(object o)
        {
            IntPtr p = GCHandle.ToIntPtr(GCHandle.Alloc(o));
            lock (dicRefs) dicRefs[p] = 1;
            return p;
        }

        public static object GetObjectForIUnknown(IntPtr pUnk) { return GCHandle.FromIntPtr(pUnk).Target; }

        /// <summary>The same pointer when the object implements the interface iid (by its Guid), else IntPtr.Zero and E_NOINTERFACE.</summary>
        public static int QueryInterface(IntPtr pUnk, ref Guid iid, out IntPtr ppv)
        {
            Guid g = iid;
            object o = GetObjectForIUnknown(pUnk);
            ppv = IntPtr.Zero;
            if (!o.GetType().GetInterfaces().Any(i => i.GUID == g)) return unchecked((int)0x80004002);
            lock (dicRefs) dicRefs[pUnk]++;
            ppv = pUnk;
            return 0;
        }

        public static int Release(IntPtr pUnk)
        {
            lock (dicRefs)
            {
                int n = --dicRefs[pUnk];
                if (n == 0) { dicRefs.Remove(pUnk); GCHandle.FromIntPtr(pUnk).Free(); }
                return n;
            }
        }
    }
}
