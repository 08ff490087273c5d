/*
 * Embedded COM view of an HTML text range that exposes only its text, as a BSTR property that can
 * be read and written.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport]
    [Guid("3050F220-98B5-11CF-BB82-00AA00BDCE0B")]
    [TypeIdentifier]
    public interface IHTMLTxtRange
    {
        /// <summary>
        /// Setting text replaces the range's content with the given plain text.
        /// </summary>
        [DispId(1004)]
        string text
        {
            [DispId(1004)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1004)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

    }
}
