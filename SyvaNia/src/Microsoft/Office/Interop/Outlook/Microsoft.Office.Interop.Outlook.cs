/*
 * Declares local COM interop definitions for Outlook's folder, item collection and task objects,
 * marked with TypeIdentifier so the runtime treats them as equivalent to the Outlook types with
 * the same GUIDs and names. A folder's Items property yields a collection whose Add, Find and
 * GetLast return items as IDispatch objects, which a caller casts to _TaskItem to read or set task
 * fields and then Save or Delete it. The DispId on each member is the dispatch identifier used
 * when a call goes through IDispatch.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

#pragma warning disable 1591

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>
    /// These numbers cross the COM boundary as plain integers, so in both enums they must stay
    /// equal to the type library's values.
    /// </summary>
    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlImportance")]
    public enum OlImportance
    {
        olImportanceLow = 0,
        olImportanceNormal = 1,
        olImportanceHigh = 2
    }

    [TypeIdentifier("00062fff-0000-0000-c000-000000000046", "Microsoft.Office.Interop.Outlook.OlTaskStatus")]
    public enum OlTaskStatus
    {
        olTaskNotStarted = 0,
        olTaskInProgress = 1,
        olTaskComplete = 2,
        olTaskWaiting = 3,
        olTaskDeferred = 4
    }

    [ComImport]
    [Guid("00063006-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    public interface MAPIFolder
    {
        Items Items { [return: MarshalAs(UnmanagedType.Interface)] [DispId(12544)] get; }
    }

    [ComImport]
    [Guid("00063041-0000-0000-C000-000000000046")]
    [DefaultMember("Item")]
    [TypeIdentifier]
    public interface _Items : global::System.Collections.IEnumerable
    {
        int Count { [DispId(80)] get; }

        [DispId(95)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Add([In][MarshalAs(UnmanagedType.Struct)][Optional] object Type);

        [DispId(98)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Find([In][MarshalAs(UnmanagedType.BStr)] string Filter);

        [DispId(88)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetLast();
    }

    [TypeIdentifier]
    [ComImport]
    [Guid("00063035-0000-0000-C000-000000000046")]
    public interface _TaskItem
    {
        /// <summary>
        /// String properties cross as BSTRs in both directions.
        /// </summary>
        string Body { [return: MarshalAs(UnmanagedType.BStr)][DispId(0x9100)] get; [param: In][param: MarshalAs(UnmanagedType.BStr)][DispId(0x9100)] set; }
        OlImportance Importance { [DispId(23)] get; [param: In][DispId(23)] set; }
        string Subject { [return: MarshalAs(UnmanagedType.BStr)][DispId(55)] get; [param: In][param: MarshalAs(UnmanagedType.BStr)][DispId(55)] set; }

        [DispId(61514)]
        void Delete();
        [DispId(61512)]
        void Save();
        int ActualWork { [DispId(33040)] get; [param: In][DispId(33040)] set; }
        bool Complete { [DispId(33052)] get; [param: In][DispId(33052)] set; }
        /// <summary>
        /// Dates are marshalled as COM DATE values.
        /// </summary>
        DateTime DateCompleted { [DispId(33039)] get; [param: In][DispId(33039)] set; }
        DateTime DueDate { [DispId(33029)] get; [param: In][DispId(33029)] set; }
        string Owner { [return: MarshalAs(UnmanagedType.BStr)][DispId(33055)] get; [param: In][param: MarshalAs(UnmanagedType.BStr)][DispId(33055)] set; }
        int PercentComplete { [DispId(63007)] get; [param: In][DispId(63007)] set; }
        DateTime StartDate { [DispId(33028)] get; [param: In][DispId(33028)] set; }
        OlTaskStatus Status { [DispId(33025)] get; [param: In][DispId(33025)] set; }
        int TotalWork { [DispId(33041)] get; [param: In][DispId(33041)] set; }
    }
}
