using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
		// Summary:
		//     Represents a message recipient.
        [TypeIdentifier]
        [ComImport, Guid("00063045-0000-0000-C000-000000000046")]
		public interface Recipient
		{
			// Summary:
			//     Gets the display name of the recipient's profile.
			[DispId(12289)]
			string Name { [return: MarshalAs(UnmanagedType.BStr)] get; }
		}

		// Summary:
		//     Specifies the type of a user property of an item.
		[TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlUserPropertyType")]
		public enum OlUserPropertyType
		{
			// Summary:
			//     Outlook is using this property.
			olOutlookInternal = 0,
			//
			// Summary:
			//     A text property.
			olText = 1,
			//
			// Summary:
			//     A numeric property.
			olNumber = 3,
			//
			// Summary:
			//     A date and time property.
			olDateTime = 5,
			//
			// Summary:
			//     A yes or no (Boolean) property.
			olYesNo = 6,
			//
			// Summary:
			//     A duration property that appears in <dd>h:mm<dd> format.
			olDuration = 7,
			//
			// Summary:
			//     A keyword property.
			olKeywords = 11,
			//
			// Summary:
			//     A percent property.
			olPercent = 12,
			//
			// Summary:
			//     A currency property.
			olCurrency = 14,
			//
			// Summary:
			//     A property based on a formula.
			olFormula = 18,
			//
			// Summary:
			//     A property containing a combination of formula values and actual user-entered
			//     values.
			olCombination = 19,
			//
			// Summary:
			//     An integer property.
			olInteger = 20,
			//
			// Summary:
			//     An enumerated property.
			olEnumeration = 21,
			//
			// Summary:
			//     This property is used internally.
			olSmartFrom = 22,
		}

		// Summary:
		//     Defines the recurrence pattern of an appointment or meeting.
		[TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlRecurrenceType")]
		public enum OlRecurrenceType
		{
			// Summary:
			//     Daily recurrence pattern.
			olRecursDaily = 0,
			//
			// Summary:
			//     Weekly recurrence pattern.
			olRecursWeekly = 1,
			//
			// Summary:
			//     Monthly recurrence pattern.
			olRecursMonthly = 2,
			//
			// Summary:
			//     Monthly recurrence pattern based on the nth weekday of every nth month.
			olRecursMonthNth = 3,
			//
			// Summary:
			//     Yearly recurrence pattern.
			olRecursYearly = 5,
			//
			// Summary:
			//     Yearly recurrence pattern based on the ordinal occurrence and the month
			//     of the year.
			olRecursYearNth = 6,
		}

		// Summary:
		//     Specifies the days of the week for a recurring item.
		[TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlDaysOfWeek")]
		public enum OlDaysOfWeek
		{
			// Summary:
			//     Sunday.
			olSunday = 1,
			//
			// Summary:
			//     Monday.
			olMonday = 2,
			//
			// Summary:
			//     Tuesday.
			olTuesday = 4,
			//
			// Summary:
			//     Wednesday.
			olWednesday = 8,
			//
			// Summary:
			//     Thursday.
			olThursday = 16,
			//
			// Summary:
			//     Friday.
			olFriday = 32,
			//
			// Summary:
			//     Saturday.
			olSaturday = 64,
		}

		// Summary:
		//     Specifies the method by which an Inspector object is closed.
		[TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlInspectorClose")]
		public enum OlInspectorClose
		{
			// Summary:
			//     Save the item before closing.
			olSave = 0,
			//
			// Summary:
			//     Discard any changes before closing.
			olDiscard = 1,
			//
			// Summary:
			//     Prompt the user to save any changes before closing.
			olPromptForSave = 2,
		}

		[TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlNavigationModuleType")]
		public enum OlNavigationModuleType
		{
			olModuleMail = 0,
			olModuleCalendar = 1,
			olModuleContacts = 2,
			olModuleTasks = 3,
			olModuleJournal = 4,
			olModuleNotes = 5,
			olModuleFolderList = 6,
			olModuleShortcuts = 7,
			olModuleSolutions = 8,
		}
}
