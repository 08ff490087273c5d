/*
 * Declares a reduced MAPIFolder COM interface with only Folders and Name. TypeIdentifier and the
 * GUID make it type-equivalent to the client's interface, and each DispId routes a call to the
 * matching member.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
	[Guid("00063006-0000-0000-C000-000000000046")]
	[TypeIdentifier]
    [ComImport]
	public interface MAPIFolder
	{
		[DispId(0x2103)]
		Folders Folders { [DispId(0x2103), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
		[DispId(0x3001)]
		string Name { [DispId(0x3001), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; [DispId(0x3001), MethodImpl(MethodImplOptions.InternalCall)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
	}
}
