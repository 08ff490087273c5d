// Stand-in for Outlook (Microsoft.Office.Interop.Outlook): the interfaces, with the members the code calls.
// Guids and DispIds are those the project's own partial copies carry. VARIANT results that the code uses
// late-bound are typed dynamic, as they are in embedded interop types.
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Outlook
{
    public delegate void ItemsEvents_ItemAddEventHandler([In] [MarshalAs(UnmanagedType.IDispatch)] object Item);
    public delegate void ItemsEvents_ItemChangeEventHandler([In] [MarshalAs(UnmanagedType.IDispatch)] object Item);
    public delegate void MAPIFolderEvents_12_BeforeItemMoveEventHandler(object Item, MAPIFolder MoveTo, ref bool Cancel);
    public delegate void ApplicationEvents_11_QuitEventHandler();

    public interface ApplicationEvents_11_Event
    {
        event ApplicationEvents_11_QuitEventHandler Quit;
    }

    public interface _Application
    {
        NameSpace Session { get; }
        string Version { get; }
        Explorers Explorers { get; }
        Inspectors Inspectors { get; }
        NameSpace GetNamespace(string Type);
        Explorer ActiveExplorer();
        Inspector ActiveInspector();
        dynamic ActiveWindow();
        dynamic CreateItem(OlItemType ItemType);
        void Quit();
    }

    [ComImport, Guid("00063001-0000-0000-C000-000000000046"), CoClass(typeof(ApplicationClass))]
    public interface Application : _Application, ApplicationEvents_11_Event { }

    public interface _NameSpace
    {
        NameSpace Session { get; }
        Recipient CurrentUser { get; }
        string CurrentProfileName { get; }
        Folders Folders { get; }
        Accounts Accounts { get; }
        dynamic MAPIOBJECT { get; }
        MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType);
        MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null);
        dynamic GetItemFromID(string EntryIDItem, object EntryIDStore = null);
        Recipient CreateRecipient(string RecipientName);
        MAPIFolder GetSharedDefaultFolder(Recipient Recipient, OlDefaultFolders FolderType);
        MAPIFolder PickFolder();
    }

    public interface NameSpace : _NameSpace { }

    [Guid("00063045-0000-0000-C000-000000000046")]
    public interface Recipient
    {
        [DispId(12289)]
        string Name { get; }
        string Address { get; }
        bool Resolved { get; }
        bool Resolve();
    }

    public interface _Account { OlAccountType AccountType { get; } }

    /// <summary>
    /// Here Accounts can only be enumerated. The Outlook collection also has Count and an Item
    /// accessor.
    /// </summary>
    public interface Accounts : IEnumerable { }

    [Guid("00063006-0000-0000-C000-000000000046")]
    public interface MAPIFolder
    {
        [DispId(12550)]
        OlItemType DefaultItemType { get; }
        [DispId(61470)]
        string EntryID { get; }
        [DispId(8451)]
        Folders Folders { get; }
        [DispId(12544)]
        Items Items { get; }
        [DispId(12289)]
        string Name { get; set; }
        [DispId(12552)]
        string StoreID { get; }
        [DispId(61509)]
        void Delete();
        [DispId(12563)]
        string WebViewURL { get; set; }
        bool WebViewOn { get; set; }
        [DispId(64120)]
        string FolderPath { get; }
        dynamic Parent { get; }
        Store Store { get; }
        Views Views { get; }
        UserDefinedProperties UserDefinedProperties { get; }
    }

    public interface Store { string FilePath { get; } }

    public interface Folder : MAPIFolder
    {
        event MAPIFolderEvents_12_BeforeItemMoveEventHandler BeforeItemMove;
    }

    public interface _Folders : IEnumerable
    {
        int Count { get; }
        MAPIFolder this[object Index] { get; }
        MAPIFolder Add(string Name, object Type = null);
    }

    public interface Folders : _Folders { }

    [Guid("00063041-0000-0000-C000-000000000046")]
    public interface _Items : IEnumerable
    {
        [DispId(80)]
        int Count { get; }
        [IndexerName("_Default")]
        dynamic this[object Index] { get; }
        dynamic Item(object Index);
        bool IncludeRecurrences { get; set; }
        [DispId(95)]
        dynamic Add(object Type = null);
        [DispId(98)]
        dynamic Find(string Filter);
        dynamic FindNext();
        dynamic GetFirst();
        dynamic GetNext();
        [DispId(88)]
        dynamic GetLast();
        Items Restrict(string Filter);
        void Sort(string Property, object Descending = null);
    }

    public interface Items : _Items
    {
        event ItemsEvents_ItemAddEventHandler ItemAdd;
        event ItemsEvents_ItemChangeEventHandler ItemChange;
    }

    public interface UserProperty
    {
        dynamic Value { get; set; }
        void Delete();
    }

    public interface UserProperties
    {
        UserProperty this[object Index] { get; }
        UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null);
        UserProperty Find(string Name, object Custom = null);
    }

    /// <summary>
    /// This stub interface has no members. The Outlook interface exposes the field's Name, Type,
    /// DisplayFormat and Formula, and a Delete method.
    /// </summary>
    public interface UserDefinedProperty { }

    public interface UserDefinedProperties
    {
        UserDefinedProperty Add(string Name, OlUserPropertyType Type, object DisplayFormat = null, object Formula = null);
        UserDefinedProperty Find(string Name);
    }

    public interface PropertyAccessor
    {
        dynamic GetProperty(string SchemaName);
        void SetProperty(string SchemaName, object Value);
        string BinaryToString(object Value);
    }

    public interface Attachment
    {
        string FileName { get; }
        string DisplayName { get; }
        OlAttachmentType Type { get; }
        PropertyAccessor PropertyAccessor { get; }
        void SaveAsFile(string Path);
        void Delete();
    }

    public interface Attachments : IEnumerable
    {
        int Count { get; }
        Attachment this[object Index] { get; }
        Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null);
        void Remove(int Index);
    }

    /// <summary>What every kind of item has.</summary>
    public interface _OutlookItem
    {
        string EntryID { get; }
        string Subject { get; set; }
        string Body { get; set; }
        string MessageClass { get; }
        string Categories { get; set; }
        string BillingInformation { get; set; }
        DateTime CreationTime { get; }
        DateTime LastModificationTime { get; }
        int Size { get; }
        dynamic Parent { get; }
        UserProperties UserProperties { get; }
        PropertyAccessor PropertyAccessor { get; }
        Attachments Attachments { get; }
        void Save();
        void Delete();
        void Display(object Modal = null);
        void Close(OlInspectorClose SaveMode);
        void SaveAs(string Path, object Type = null);
    }

    public interface _AppointmentItem : _OutlookItem
    {
        string Location { get; set; }
        DateTime Start { get; set; }
        DateTime End { get; set; }
        int Duration { get; set; }
        bool AllDayEvent { get; set; }
        bool ReminderSet { get; set; }
        OlBusyStatus BusyStatus { get; set; }
        bool IsRecurring { get; }
        OlRecurrenceState RecurrenceState { get; }
        string Organizer { get; }
        RecurrencePattern GetRecurrencePattern();
        dynamic GetOrganizer();
    }

    public interface AppointmentItem : _AppointmentItem { }

    [Guid("00063035-0000-0000-C000-000000000046")]
    public interface _TaskItem : _OutlookItem
    {
        [DispId(23)]
        OlImportance Importance { get; set; }
        [DispId(33040)]
        int ActualWork { get; set; }
        [DispId(33052)]
        bool Complete { get; set; }
        [DispId(33039)]
        DateTime DateCompleted { get; set; }
        [DispId(33029)]
        DateTime DueDate { get; set; }
        [DispId(33055)]
        string Owner { get; set; }
        [DispId(63007)]
        int PercentComplete { get; set; }
        [DispId(33028)]
        DateTime StartDate { get; set; }
        [DispId(33025)]
        OlTaskStatus Status { get; set; }
        [DispId(33041)]
        int TotalWork { get; set; }
    }

    public interface TaskItem : _TaskItem { }

    public interface _PostItem : _OutlookItem
    {
        string HTMLBody { get; set; }
        bool IsConflict { get; }
        Conflicts Conflicts { get; }
        void Post();
    }

    public interface PostItem : _PostItem { }

    public interface _MailItem : _OutlookItem
    {
        string To { get; set; }
        string HTMLBody { get; set; }
        OlBodyFormat BodyFormat { get; set; }
    }

    public interface MailItem : _MailItem { }

    public interface _ContactItem : _OutlookItem
    {
        string FullName { get; set; }
        string CompanyName { get; set; }
        string BusinessTelephoneNumber { get; set; }
    }

    public interface _MeetingItem : _OutlookItem { }

    public interface _ReportItem : _OutlookItem { }

    public interface Conflict { dynamic Item { get; } }

    public interface Conflicts { Conflict GetFirst(); }

    public interface RecurrencePattern
    {
        OlRecurrenceType RecurrenceType { get; set; }
        int Interval { get; set; }
        OlDaysOfWeek DayOfWeekMask { get; set; }
        int DayOfMonth { get; set; }
        int MonthOfYear { get; set; }
        int Instance { get; set; }
        DateTime PatternStartDate { get; set; }
        DateTime PatternEndDate { get; set; }
        bool NoEndDate { get; set; }
        int Occurrences { get; set; }
        DateTime StartTime { get; set; }
        DateTime EndTime { get; set; }
        int Duration { get; set; }
        Exceptions Exceptions { get; }
        AppointmentItem GetOccurrence(DateTime StartDate);
    }

    public interface Exception
    {
        DateTime OriginalDate { get; }
        bool Deleted { get; }
        AppointmentItem AppointmentItem { get; }
    }

    /// <summary>
    /// Here Exceptions offers only enumeration and Count. The Outlook collection also has an Item
    /// accessor.
    /// </summary>
    public interface Exceptions : IEnumerable { int Count { get; } }

    public interface _Explorer
    {
        MAPIFolder CurrentFolder { get; set; }
        string Caption { get; }
        Selection Selection { get; }
        NavigationPane NavigationPane { get; }
        void SelectFolder(MAPIFolder Folder);
        void Activate();
    }

    public interface Explorer : _Explorer { }

    public interface Explorers
    {
        int Count { get; }
        Explorer Add(object Folder, OlFolderDisplayMode DisplayMode = OlFolderDisplayMode.olFolderDisplayNormal);
    }

    public interface Selection { int Count { get; } dynamic this[object Index] { get; } }

    public interface _Inspector
    {
        dynamic CurrentItem { get; }
        void Activate();
        void Close(OlInspectorClose SaveMode);
    }

    public interface Inspector : _Inspector { }

    public interface Inspectors { int Count { get; } }

    [Guid("000630E6-0000-0000-C000-000000000046")]
    public interface _NavigationPane
    {
        [DispId(0xFBB7)]
        NavigationModules Modules { get; }
    }

    public interface NavigationPane : _NavigationPane { }

    public interface NavigationModules { dynamic GetNavigationModule(OlNavigationModuleType ModuleType); }

    [Guid("000630EA-0000-0000-C000-000000000046")]
    public interface _CalendarModule
    {
        [DispId(0xFBBC)]
        NavigationGroups NavigationGroups { get; }
    }

    public interface CalendarModule : _CalendarModule { }

    public interface _NavigationGroups
    {
        int Count { get; }
        NavigationGroup this[object Index] { get; }
        NavigationGroup Create(string GroupDisplayName);
    }

    public interface NavigationGroups : _NavigationGroups { }

    public interface _NavigationGroup
    {
        string Name { get; }
        NavigationFolders NavigationFolders { get; }
    }

    public interface NavigationGroup : _NavigationGroup { }

    public interface _NavigationFolders : IEnumerable
    {
        int Count { get; }
        NavigationFolder this[object Index] { get; }
        NavigationFolder Add(MAPIFolder Folder);
    }

    public interface NavigationFolders : _NavigationFolders { }

    public interface _NavigationFolder
    {
        MAPIFolder Folder { get; }
        string DisplayName { get; }
    }

    public interface NavigationFolder : _NavigationFolder { }

    public interface View
    {
        string Name { get; }
        string XML { get; set; }
        void Save();
        void Apply();
    }

    public interface Views : IEnumerable
    {
        View this[object Index] { get; }
        View Add(string Name, OlViewType ViewType, OlViewSaveOption SaveOption = OlViewSaveOption.olViewSaveOptionThisFolderEveryone);
    }
}
