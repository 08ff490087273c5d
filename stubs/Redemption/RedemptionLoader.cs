// Stand-in for Redemption (MAPI library): its loader. There is no native library to load here; every object works
// on the Outlook stand-in's file store (Microsoft.Office.Interop.Outlook.StandIn.FileStore).
using System;

namespace Redemption
{
    /// <summary>Takes the place of the embedded-interop marker on the enums compiled in from 010: these are the
    /// real types here, so other assemblies must see them.</summary>
    [AttributeUsage(AttributeTargets.All)]
    internal sealed class TypeIdentifierAttribute : Attribute
    {
        public TypeIdentifierAttribute() { }
        public TypeIdentifierAttribute(string scope, string identifier) { }
    }

    /// <summary>Makes Redemption's objects. The library paths are kept as given (nothing is loaded from them).</summary>
    public static class RedemptionLoader
    {
        public static string DllLocation64Bit { get; set; }
        public static string DllLocation32Bit { get; set; }

        public static RDOSession new_RDOSession() => new RDOSession();
        public static MAPITable new_MAPITable() => new MAPITable();
        public static MAPIUtils new_MAPIUtils() => new MAPIUtils();
        public static AddressLists new_AddressLists() => new AddressLists();
        public static MAPIFolder new_MAPIFolder() => new MAPIFolder();
        public static SafeMailItem new_SafeMailItem() => new SafeMailItem();
        public static SafePostItem new_SafePostItem() => new SafePostItem();
        public static SafeTaskItem new_SafeTaskItem() => new SafeTaskItem();
        public static SafeAppointmentItem new_SafeAppointmentItem() => new SafeAppointmentItem();
        public static SafeMeetingItem new_SafeMeetingItem() => new SafeMeetingItem();
        public static SafeContactItem new_SafeContactItem() => new SafeContactItem();
    }
}
