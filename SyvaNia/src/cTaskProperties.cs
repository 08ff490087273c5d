/*
 * Holds one Kanban task as the store, the Outlook task item, the sync callbacks (JSON) and the
 * board exchange it: ids of its project, phase, responsible and extra value, dates, work, status
 * and text. Plain properties with no checks.
 */
using System;

namespace SyvaNia
{
    public class cTaskProperties
    {
        public int TaskId { get; set; }
        public string Task_Name { get; set; }
        public string Task_Body { get; set; }
        public int ResponsibleID { get; set; }
        public int ProjectID { get; set; }
        public int PhaseId { get; set; }
        public int ExtraValueID { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime DueDate { get; set; }
        public DateTime ModifiedDate { get; set; }
        public DateTime DateCompleted { get; set; }
        /// <summary>Status code 0..4 as OlTaskStatus: not started, in progress, completed, waiting, deferred.</summary>
        public int TaskStatus { get; set; }
        /// <summary>Priority 0 low, 1 normal, 2 high (OlImportance).</summary>
        public int Priority { get; set; }
        public int CompletedInpercent { get; set; }
        public int TotalworkInHrs { get; set; }
        public int ActualworkInHrs { get; set; }
        /// <summary>-1 (or any non-zero value) when the task is complete, 0 otherwise.</summary>
        public int Completed { get; set; }
        public bool IsDeleted { get; set; }
        public string Createdby { get; set; }
        /// <summary>Order of the task within its phase on the board.</summary>
        public double Sequence { get; set; }
    }
}
