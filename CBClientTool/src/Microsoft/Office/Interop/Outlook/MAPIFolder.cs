using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
		// Summary:
		//     Represents an Outlook folder.
        [TypeIdentifier]
        [ComImport, Guid("00063006-0000-0000-C000-000000000046")]
		public interface MAPIFolder
		{
			// Summary:
			//     Gets a value that indicates the type of item supported in a folder.
			[DispId(12550)]
			OlItemType DefaultItemType { get; }

			// Summary:
			//     Gets a value that is the unique identifier for an object.
			[DispId(61470)]
			string EntryID { [return: MarshalAs(UnmanagedType.BStr)] get; }

			// Summary:
			//     Gets the subfolders of the folder.
			[DispId(8451)]
			Folders Folders { [return: MarshalAs(UnmanagedType.Interface)] get; }

			// Summary:
			//     Returns an Items collection that represents all items in the specified
			//     folder.
			[DispId(12544)]
			Items Items { [return: MarshalAs(UnmanagedType.Interface)] get; }

			// Summary:
			//     Sets or gets a value that is the display name for the object.
			[DispId(12289)]
			string Name { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

			// Summary:
			//     Gets a value that is the unique identifier of the current store.
			[DispId(12552)]
			string StoreID { [return: MarshalAs(UnmanagedType.BStr)] get; }

			[DispId(61509)]
			void Delete();

			// Summary:
			//     Sets or gets the URL to the folder's home page.
			[DispId(12563)]
			string WebViewURL { [return: MarshalAs(UnmanagedType.BStr)] get; [param: In] [param: MarshalAs(UnmanagedType.BStr)] set; }

			// Summary:
			//     Gets the path of the current folder.
			[DispId(64120)]
			string FolderPath { [return: MarshalAs(UnmanagedType.BStr)] get; }

		}
}
