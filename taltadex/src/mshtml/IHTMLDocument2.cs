/*
 * Embedded COM view of an HTML document that exposes its body element and the write and close pair
 * used to stream markup into it.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport]
    [Guid("332C4425-26CB-11D0-B483-00C04FD90119")]
    [TypeIdentifier]
    public interface IHTMLDocument2 : IHTMLDocument
    {
        [DispId(1004)]
        IHTMLElement body
        {
            [DispId(1004)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Each params argument is passed as a variant, and close must follow the writes to finish
        /// the document stream.
        /// </summary>
        [DispId(1054)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void write([In] params object[] psarray);

        [DispId(1057)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void close();
    }
}
