/*
 * Embedded COM view of an HTML body element that exposes only createTextRange, which returns an
 * IHTMLTxtRange over the body's text.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
    [TypeIdentifier]
    [ComImport]
    [Guid("3050F1D8-98B5-11CF-BB82-00AA00BDCE0B")]
    public interface IHTMLBodyElement
    {
        [DispId(2013)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        IHTMLTxtRange createTextRange();
    }
}
