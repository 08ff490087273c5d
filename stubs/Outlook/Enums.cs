// Stand-in for Outlook (Microsoft.Office.Interop.Outlook): the enums the code uses, with Outlook's values.
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlDefaultFolders
    {
        olFolderDeletedItems = 3, olFolderSentMail = 5, olFolderInbox = 6, olFolderCalendar = 9, olFolderTasks = 13,
        olFolderDrafts = 16, olPublicFoldersAllPublicFolders = 18
    }

    public enum OlItemType { olMailItem = 0, olAppointmentItem = 1, olTaskItem = 3, olPostItem = 6 }

    public enum OlUserPropertyType
    {
        olOutlookInternal = 0, olText = 1, olNumber = 3, olDateTime = 5, olYesNo = 6, olDuration = 7, olKeywords = 11,
        olPercent = 12, olCurrency = 14, olFormula = 18, olCombination = 19, olInteger = 20, olEnumeration = 21, olSmartFrom = 22
    }

    public enum OlRecurrenceType { olRecursDaily = 0, olRecursWeekly = 1, olRecursMonthly = 2, olRecursMonthNth = 3, olRecursYearly = 5, olRecursYearNth = 6 }

    public enum OlDaysOfWeek { olSunday = 1, olMonday = 2, olTuesday = 4, olWednesday = 8, olThursday = 16, olFriday = 32, olSaturday = 64 }

    public enum OlRecurrenceState { olApptNotRecurring = 0, olApptMaster = 1, olApptOccurrence = 2, olApptException = 3 }

    public enum OlInspectorClose { olSave = 0, olDiscard = 1, olPromptForSave = 2 }

    public enum OlNavigationModuleType
    {
        olModuleMail = 0, olModuleCalendar = 1, olModuleContacts = 2, olModuleTasks = 3, olModuleJournal = 4,
        olModuleNotes = 5, olModuleFolderList = 6, olModuleShortcuts = 7, olModuleSolutions = 8
    }

    public enum OlImportance { olImportanceLow = 0, olImportanceNormal = 1, olImportanceHigh = 2 }

    public enum OlTaskStatus { olTaskNotStarted = 0, olTaskInProgress = 1, olTaskComplete = 2, olTaskWaiting = 3, olTaskDeferred = 4 }

    public enum OlAttachmentType { olByValue = 1, olByReference = 4, olEmbeddeditem = 5, olOLE = 6 }

    /// <summary>
    /// Only HTML is defined here, whereas Outlook's OlBodyFormat also has olFormatUnspecified (0),
    /// olFormatPlain (1) and olFormatRichText (3).
    /// </summary>
    public enum OlBodyFormat { olFormatHTML = 2 }

    public enum OlBusyStatus { olFree = 0, olTentative = 1, olBusy = 2, olOutOfOffice = 3 }

    public enum OlSaveAsType { olMSG = 3, olDoc = 4, olHTML = 5 }

    public enum OlViewType { olTableView = 0 }

    public enum OlViewSaveOption { olViewSaveOptionThisFolderEveryone = 0 }

    public enum OlFolderDisplayMode { olFolderDisplayNormal = 0 }

    /// <summary>
    /// Outlook also defines olPop3 (2), olHttp (3), olEas (4) and olOtherAccount (5).
    /// </summary>
    public enum OlAccountType { olExchange = 0, olImap = 1 }
}
