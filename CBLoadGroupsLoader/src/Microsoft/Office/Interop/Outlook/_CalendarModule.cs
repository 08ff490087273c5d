/*
 * Declares a reduced _CalendarModule exposing only NavigationGroups, which NavigationFoldersCount
 * indexes by group name.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
	[Guid("000630EA-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    [ComImport]
	public interface _CalendarModule
	{
		[DispId(0xFBBC)]
		NavigationGroups NavigationGroups { [DispId(0xFBBC), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
	}
}
