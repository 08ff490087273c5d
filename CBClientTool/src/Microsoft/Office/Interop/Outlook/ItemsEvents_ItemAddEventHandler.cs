using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
		// Summary:
		//     Represents the method that will handle the ItemAdd event.
        [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.ItemsEvents_ItemAddEventHandler")]
		// Summary:
		//     Occurs when a new item is added to the collection.
        // Parameters:
		//   Item:
		//     Contact, mail, post, and any other item added to the collection. You must
		//     cast this item to the correct type before accessing properties on the item:
		//     ContactItem derived from ContactItem, MailItem derived from MailItem, PostItem
		//     derived from PostItem, etc.
		public delegate void ItemsEvents_ItemAddEventHandler([In] [MarshalAs(UnmanagedType.IDispatch)] object Item);
}
