/*
 * Embedded COM view of an HTML element with its owning document, its text and a click action, each
 * bound by dispatch ID.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace mshtml
{
    [ComImport]
    [Guid("3050F1FF-98B5-11CF-BB82-00AA00BDCE0B")]
    [TypeIdentifier]
    public interface IHTMLElement
    {
        /// <summary>
        /// The document is returned as a dynamic IDispatch, so calls on it are resolved only at run
        /// time.
        /// </summary>
        [DispId(-2147417094)]
        dynamic document
        {
            [DispId(-2147417094)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        /// <summary>
        /// innerText is marshaled as a BSTR in both directions, and setting it replaces the
        /// element's content with plain text.
        /// </summary>
        [DispId(-2147417085)]
        string innerText
        {
            [DispId(-2147417085)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(-2147417085)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(-2147417079)]
        void click();
    }
}
