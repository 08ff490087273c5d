/*
 * Declares the navigation-module enum and a reduced _NavigationPane exposing only Modules, which
 * is used to reach the calendar module.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
	[TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlNavigationModuleType")]
	public enum OlNavigationModuleType
	{
		/// <summary>
		/// Values are implicit and count from 0, so olModuleCalendar is 1; reordering members
		/// changes what is sent.
		/// </summary>
		olModuleMail,
		olModuleCalendar,
		olModuleContacts,
		olModuleTasks,
		olModuleJournal,
		olModuleNotes,
		olModuleFolderList,
		olModuleShortcuts,
		olModuleSolutions
	}
	[TypeIdentifier]
	[Guid("000630E6-0000-0000-C000-000000000046")]
	[ComImport]
	public interface _NavigationPane
	{
		[DispId(0xFBB7)]
		NavigationModules Modules { [DispId(0xFBB7), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)] get; }
	}
}
