/*
 * Embedded COM view of an HTML element collection that supports counting, lookup by name or index,
 * and foreach enumeration.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport]
    [DefaultMember("item")]
    [Guid("3050F21F-98B5-11CF-BB82-00AA00BDCE0B")]
    [TypeIdentifier]
    public interface IHTMLElementCollection : IEnumerable
    {
        /// <summary>
        /// DispId -4 is the standard COM new-enum slot, and the custom marshaler turns the COM
        /// enumerator into a .NET IEnumerator so that foreach works.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();

        [DispId(1500)]
        int length
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1500)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [DispId(1500)]
            set;
        }

        /// <summary>
        /// DispId 0 makes item the default member, and both name and index are optional variants,
        /// so callers can pass either one.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object item([In] [MarshalAs(UnmanagedType.Struct)] [Optional] object name, [In] [MarshalAs(UnmanagedType.Struct)] [Optional] object index);
    }
}
