// Stand-in for Outlook (Microsoft.Office.Interop.Outlook): items (appointment, task, post, mail, contact) kept in the
// file store (FileStore.cs), their user properties, PropertyAccessor values and attachments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Web.Script.Serialization;
using Microsoft.Office.Interop.Outlook.StandIn;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>What every item has. Stand-in internals: Info is the item's record in the store.</summary>
    public abstract class OutlookItem : _OutlookItem
    {
        internal ItemInfo d;
        internal AppointmentItemClass master;   // set on an occurrence of a series
        internal DateTime orig;                 // the occurrence's own start

        /// <summary>Stand-in internals: the item's record (as it is in this object, saved or not).</summary>
        public ItemInfo Info => d;

        /// <summary>Stand-in internals: the object for a stored item, by its message class.</summary>
        public static OutlookItem Wrap(ItemInfo i)
        {
            string c = (i.MessageClass ?? "").ToUpperInvariant();
            // A message class that starts with none of the four prefixes, a meeting request or a
            // report among them, gives a mail item in this stub; Outlook gives a MeetingItem,
            // ReportItem or another type of its own.
            OutlookItem o = c.StartsWith("IPM.APPOINTMENT") ? new AppointmentItemClass() : c.StartsWith("IPM.TASK") ? new TaskItemClass()
                : c.StartsWith("IPM.POST") ? new PostItemClass() : c.StartsWith("IPM.CONTACT") ? (OutlookItem)new ContactItemClass() : new MailItemClass();
            o.d = i;
            return o;
        }

        internal static OutlookItem New(string messageClass, string folderID)
        {
            OutlookItem o = Wrap(new ItemInfo { MessageClass = messageClass, FolderID = folderID });
            if (o is AppointmentItemClass)
            {
                DateTime s = DateTime.Today.AddMinutes(Math.Ceiling(DateTime.Now.TimeOfDay.TotalMinutes / 30) * 30);
                o.Set("Start", s);
                o.Set("End", s.AddMinutes(30));
            }
            o.Set("Organizer", FileStore.UserName);
            return o;
        }

        internal T Get<T>(string n, T def = default(T))
        {
            object v;
            return d.Props.TryGetValue(n, out v) && v != null ? (T)Conv(v, typeof(T)) : def;
        }

        internal static object Conv(object v, Type t)
        {
            v = FileStore.Norm(v);
            return t.IsEnum ? Enum.ToObject(t, Convert.ToInt32(v)) : t == typeof(object) ? v : Convert.ChangeType(v, t);
        }

        internal void Set(string n, object v) { d.Props[n] = v; }

        /// <summary>A property by name, as Restrict, Find and Sort see it: a built-in one, else a user property.</summary>
        internal object Field(string n)
        {
            var p = GetType().GetProperty(n, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.IgnoreCase);
            if (p != null && p.GetIndexParameters().Length == 0) return p.GetValue(this, null);
            object v;
            if (d.Props.TryGetValue(n, out v)) return FileStore.Norm(v);
            UserProperty u = UserProperties.Find(n);
            return u == null ? null : u.Value;
        }

        public string EntryID => d.EntryID;
        public string Subject { get => Get("Subject", ""); set => Set("Subject", value); }
        public string Body { get => Get("Body", ""); set => Set("Body", value); }
        public string HTMLBody { get => Get("HTMLBody", ""); set => Set("HTMLBody", value); }
        public string MessageClass => d.MessageClass;
        public string Categories { get => Get("Categories", ""); set => Set("Categories", value); }
        public string BillingInformation { get => Get("BillingInformation", ""); set => Set("BillingInformation", value); }
        public DateTime CreationTime => Get("CreationTime", DateTime.Now);
        public DateTime LastModificationTime => Get("LastModificationTime", DateTime.Now);
        /// <summary>
        /// This is the length of the record's JSON text, not the stored size in bytes that Outlook
        /// reports for an item.
        /// </summary>
        public int Size => new JavaScriptSerializer().Serialize(d).Length;
        public dynamic Parent => master != null ? (object)master : new FolderClass(d.FolderID);
        public UserProperties UserProperties => new UserPropertiesClass(this);
        public PropertyAccessor PropertyAccessor => new PropertyAccessorClass(d.Props);
        public Attachments Attachments => new AttachmentsClass(d);

        public void Save()
        {
            if (master != null) { master.SaveOccurrence(this); return; }
            if (!d.Props.ContainsKey("CreationTime")) Set("CreationTime", NewCreationTime());
            Set("LastModificationTime", DateTime.Now);
            ItemsClass.Raise(d.FolderID, this, FileStore.SaveItem(d));
        }

        static DateTime lastCreated;

        /// <summary>Now, to the millisecond the store keeps, and later than the item saved before, so a folder's items keep the order they were made in.</summary>
        static DateTime NewCreationTime()
        {
            DateTime t = DateTime.Now;
            t = t.AddTicks(-(t.Ticks % TimeSpan.TicksPerMillisecond));
            return lastCreated = t > lastCreated ? t : lastCreated.AddMilliseconds(1);
        }

        public void Delete()
        {
            if (master != null) { master.DeleteOccurrence(orig); return; }
            if (d.EntryID == "" || FolderClass.RaiseBeforeItemMove(this, null)) return;
            // The record leaves the store outright, whereas Outlook's Delete moves an item to the
            // Deleted Items folder.
            FileStore.DeleteItem(d);
        }

        /// <summary>Moves the item into the folder (what a drag in Outlook does) unless a BeforeItemMove handler cancels.</summary>
        public dynamic Move(MAPIFolder DestFldr)
        {
            // This same object comes back, whereas Outlook returns the item in its new folder as a
            // separate object.
            if (master == null && d.EntryID != "" && !FolderClass.RaiseBeforeItemMove(this, DestFldr)) { d.FolderID = DestFldr.EntryID; Save(); }
            return this;
        }

        /// <summary>
        /// Modal is ignored here; in Outlook, true keeps Display from returning until the window is
        /// closed.
        /// </summary>
        public void Display(object Modal = null) { GetInspector.Display(); }

        /// <summary>The item's window (shown by its Display).</summary>
        public InspectorClass GetInspector => InspectorsClass.For(this);

        public void Close(OlInspectorClose SaveMode)
        {
            // In this stub olPromptForSave closes without asking or saving, unlike Outlook, which
            // asks the user whether to save.
            if (SaveMode == OlInspectorClose.olSave) Save();
            InspectorsClass.Closed(this);
        }

        /// <summary>olMSG (the default): the item's record as JSON (what the Redemption stand-in reads back);
        /// olHTML: the HTML body; any other type (a document): the item's fields as "Name: value" lines (subject, an
        /// appointment's location, start and end, then its user properties), a blank line and the body, as text.</summary>
        public void SaveAs(string Path, object Type = null)
        {
            // Type counts only when it is a boxed int. With olMSG the file holds JSON, not the
            // binary message file that Outlook writes.
            OlSaveAsType t = Type is int ? (OlSaveAsType)Type : OlSaveAsType.olMSG;
            string fields = string.Concat(new[] { "Subject", "Location", "Start", "End" }.Where(n => n == "Subject" || this is AppointmentItemClass)
                .Select(n => n + ": " + Field(n) + Environment.NewLine).Concat(d.UserProperties.Select(u => u.Name + ": " + new UserPropertyClass(this, u).Value + Environment.NewLine)));
            File.WriteAllText(Path, t == OlSaveAsType.olMSG ? new JavaScriptSerializer().Serialize(d) : t == OlSaveAsType.olHTML ? HTMLBody : fields + Environment.NewLine + Body);
        }
    }

    public class AppointmentItemClass : OutlookItem, AppointmentItem
    {
        public string Location { get => Get("Location", ""); set => Set("Location", value); }
        public DateTime Start { get => Get<DateTime>("Start"); set { int m = Duration; Set("Start", value); Set("End", value.AddMinutes(m)); } }
        public DateTime End { get => Get<DateTime>("End"); set => Set("End", value); }
        public int Duration { get => (int)(End - Start).TotalMinutes; set => Set("End", Start.AddMinutes(value)); }
        public bool AllDayEvent { get => Get<bool>("AllDayEvent"); set => Set("AllDayEvent", value); }
        public bool ReminderSet { get => Get<bool>("ReminderSet"); set => Set("ReminderSet", value); }
        public OlBusyStatus BusyStatus { get => Get("BusyStatus", OlBusyStatus.olBusy); set => Set("BusyStatus", (int)value); }
        public string Organizer => Get("Organizer", "");
        public bool IsRecurring => master != null || d.Recurrence != null;

        public OlRecurrenceState RecurrenceState => master == null ? (d.Recurrence == null ? OlRecurrenceState.olApptNotRecurring : OlRecurrenceState.olApptMaster)
            : master.d.Exceptions.Any(x => x.OriginalDate == orig) ? OlRecurrenceState.olApptException : OlRecurrenceState.olApptOccurrence;

        /// <summary>
        /// This gives a Recipient made from the Organizer text, whereas Outlook gives an
        /// AddressEntry.
        /// </summary>
        public dynamic GetOrganizer() { return new RecipientClass(Organizer); }

        /// <summary>The series' pattern; an item without one becomes recurring (weekly on its start's day, no end).</summary>
        public RecurrencePattern GetRecurrencePattern()
        {
            if (master != null) return master.GetRecurrencePattern();
            if (d.Recurrence == null)
                d.Recurrence = new RecurrenceInfo { Type = 1, DayOfWeekMask = 1 << (int)Start.DayOfWeek, PatternStartDate = Start.Date, PatternEndDate = RecurrencePatternClass.NoEnd, StartTime = Start, Duration = Duration };
            return new RecurrencePatternClass(this);
        }

        /// <summary>The occurrence of this series that starts at orig (with its exception's changes).</summary>
        internal AppointmentItemClass Occurrence(DateTime start)
        {
            AppointmentItemClass o = new AppointmentItemClass { d = FileStore.Clone(d), master = this, orig = start };
            o.d.Recurrence = null;
            o.d.Exceptions.Clear();
            o.Set("Start", start);
            o.Set("End", start.AddMinutes(d.Recurrence.Duration));
            ExceptionInfo x = d.Exceptions.FirstOrDefault(e => e.OriginalDate == start);
            if (x != null)
            {
                foreach (var p in x.Props) o.d.Props[p.Key] = p.Value;
                if (x.UserProperties != null) o.d.UserProperties = x.UserProperties;
            }
            return o;
        }

        internal void SaveOccurrence(OutlookItem o)
        {
            d.Exceptions.RemoveAll(e => e.OriginalDate == o.orig);
            ExceptionInfo x = new ExceptionInfo { OriginalDate = o.orig };
            AppointmentItemClass unchanged = new AppointmentItemClass { d = FileStore.Clone(d) };
            unchanged.Set("Start", o.orig);
            unchanged.Set("End", o.orig.AddMinutes(d.Recurrence.Duration));
            JavaScriptSerializer j = new JavaScriptSerializer();
            foreach (var p in o.d.Props)
            {
                object v;
                if (!unchanged.d.Props.TryGetValue(p.Key, out v) || j.Serialize(v) != j.Serialize(p.Value)) x.Props[p.Key] = p.Value;
            }
            if (j.Serialize(o.d.UserProperties) != j.Serialize(d.UserProperties)) x.UserProperties = o.d.UserProperties;
            d.Exceptions.Add(x);
            Save();
        }

        internal void DeleteOccurrence(DateTime start)
        {
            d.Exceptions.RemoveAll(e => e.OriginalDate == start);
            d.Exceptions.Add(new ExceptionInfo { OriginalDate = start, Deleted = true });
            Save();
        }

        /// <summary>Stand-in internals: the occurrences (not deleted, with their exceptions' changes) that start by until,
        /// in order of their start.</summary>
        public IEnumerable<AppointmentItemClass> Occurrences(DateTime until)
        {
            return RecurrencePatternClass.Dates(d.Recurrence, until).Where(t => !d.Exceptions.Any(x => x.Deleted && x.OriginalDate == t))
                .Select(Occurrence).OrderBy(o => o.Start);
        }
    }

    public class TaskItemClass : OutlookItem, TaskItem
    {
        public OlImportance Importance { get => Get("Importance", OlImportance.olImportanceNormal); set => Set("Importance", (int)value); }
        public int ActualWork { get => Get<int>("ActualWork"); set => Set("ActualWork", value); }
        public bool Complete { get => Get<bool>("Complete"); set => Set("Complete", value); }
        public DateTime DateCompleted { get => Get("DateCompleted", RecurrencePatternClass.NoEnd); set => Set("DateCompleted", value); }
        public DateTime DueDate { get => Get("DueDate", RecurrencePatternClass.NoEnd); set => Set("DueDate", value); }
        public string Owner { get => Get("Owner", ""); set => Set("Owner", value); }
        public int PercentComplete { get => Get<int>("PercentComplete"); set => Set("PercentComplete", value); }
        public DateTime StartDate { get => Get("StartDate", RecurrencePatternClass.NoEnd); set => Set("StartDate", value); }
        public OlTaskStatus Status { get => Get("Status", OlTaskStatus.olTaskNotStarted); set => Set("Status", (int)value); }
        public int TotalWork { get => Get<int>("TotalWork"); set => Set("TotalWork", value); }
    }

    public class PostItemClass : OutlookItem, PostItem
    {
        /// <summary>
        /// This is always false here; Outlook sets it on an item that has conflicting copies.
        /// </summary>
        public bool IsConflict => false;
        public Conflicts Conflicts => new ConflictsClass();
        public void Post() { Save(); }
    }

    /// <summary>Conflicting versions of an item: the store keeps one version, so there are none.</summary>
    public class ConflictsClass : Conflicts { public Conflict GetFirst() => null; }

    public class MailItemClass : OutlookItem, MailItem
    {
        public string To { get => Get("To", ""); set => Set("To", value); }
        public OlBodyFormat BodyFormat { get => Get("BodyFormat", OlBodyFormat.olFormatHTML); set => Set("BodyFormat", (int)value); }
    }

    public class ContactItemClass : OutlookItem, _ContactItem
    {
        public string FullName { get => Get("FullName", ""); set => Set("FullName", value); }
        public string CompanyName { get => Get("CompanyName", ""); set => Set("CompanyName", value); }
        public string BusinessTelephoneNumber { get => Get("BusinessTelephoneNumber", ""); set => Set("BusinessTelephoneNumber", value); }
    }

    public class UserPropertiesClass : UserProperties
    {
        readonly OutlookItem it;
        internal UserPropertiesClass(OutlookItem i) { it = i; }
        List<UserPropInfo> L => it.d.UserProperties;
        public UserProperty this[object Index] => Index is int ? new UserPropertyClass(it, L[(int)Index - 1]) : Find((string)Index);

        /// <summary>Adds the property (AddToFolderFields, true when not given: also as a field of the item's folder).</summary>
        public UserProperty Add(string Name, OlUserPropertyType Type, object AddToFolderFields = null, object DisplayFormat = null)
        {
            UserPropInfo p = L.FirstOrDefault(x => string.Equals(x.Name, Name, StringComparison.OrdinalIgnoreCase));
            if (p == null) L.Add(p = new UserPropInfo { Name = Name });
            p.Type = (int)Type;
            // DisplayFormat is ignored in this stub, whereas Outlook applies it to the property.
            if (!(AddToFolderFields is bool) || (bool)AddToFolderFields)
                new FolderClass(it.d.FolderID).UserDefinedProperties.Add(Name, Type);
            return new UserPropertyClass(it, p);
        }

        public UserProperty Find(string Name, object Custom = null)
        {
            // Custom is ignored, and only the item's user properties are searched; Outlook honors
            // Custom.
            UserPropInfo p = L.FirstOrDefault(x => string.Equals(x.Name, Name, StringComparison.OrdinalIgnoreCase));
            return p == null ? null : new UserPropertyClass(it, p);
        }
    }

    public class UserPropertyClass : UserProperty
    {
        readonly OutlookItem it;
        readonly UserPropInfo p;
        internal UserPropertyClass(OutlookItem i, UserPropInfo u) { it = i; p = u; }
        OlUserPropertyType Type => (OlUserPropertyType)p.Type;
        public dynamic Value { get => As(p.Value ?? Empty(Type)); set => p.Value = As(value); }
        public void Delete() { it.d.UserProperties.Remove(p); }

        static object Empty(OlUserPropertyType t) => t == OlUserPropertyType.olText ? "" : t == OlUserPropertyType.olDateTime ? (object)RecurrencePatternClass.NoEnd : 0;

        object As(object v)
        {
            switch (Type)
            {
                case OlUserPropertyType.olText: return Convert.ToString(v);
                case OlUserPropertyType.olNumber: case OlUserPropertyType.olPercent: return Convert.ToDouble(FileStore.Norm(v));
                case OlUserPropertyType.olCurrency: return Convert.ToDecimal(v);
                case OlUserPropertyType.olInteger: case OlUserPropertyType.olDuration: return Convert.ToInt32(v);
                case OlUserPropertyType.olYesNo: return Convert.ToBoolean(v);
                case OlUserPropertyType.olDateTime: return Convert.ToDateTime(FileStore.Norm(v));
                default: return FileStore.Norm(v);
            }
        }
    }

    /// <summary>Values by DASL name ("http://schemas.microsoft.com/mapi/proptag/0x...") kept with the item or attachment.</summary>
    public class PropertyAccessorClass : PropertyAccessor
    {
        readonly Dictionary<string, object> props;
        internal PropertyAccessorClass(Dictionary<string, object> p) { props = p; }

        public dynamic GetProperty(string SchemaName)
        {
            object v;
            if (!props.TryGetValue(SchemaName, out v)) throw new COMException("The property \"" + SchemaName + "\" is unknown or cannot be found.");
            // Any stored list comes back as bytes, so here only binary values read back as arrays;
            // Outlook returns a multi-valued property as an array of its own element type.
            return v is ArrayList || v is object[] ? ((IEnumerable)v).Cast<object>().Select(Convert.ToByte).ToArray() : FileStore.Norm(v);
        }

        /// <summary>
        /// Any schema name and value are stored as given; Outlook raises an error for a read-only
        /// property or a value of the wrong type.
        /// </summary>
        public void SetProperty(string SchemaName, object Value) { props[SchemaName] = Value; }

        public string BinaryToString(object Value) => BitConverter.ToString((byte[])Value).Replace("-", "");
    }

    public class AttachmentsClass : Attachments
    {
        readonly ItemInfo d;
        internal AttachmentsClass(ItemInfo i) { d = i; }
        public int Count => d.Attachments.Count;
        public Attachment this[object Index] => new AttachmentClass(d, d.Attachments[Convert.ToInt32(Index) - 1]);
        public IEnumerator GetEnumerator() => d.Attachments.Select(a => new AttachmentClass(d, a)).ToList().GetEnumerator();

        /// <summary>Attaches the file at Source (its content is kept with the item).</summary>
        public Attachment Add(object Source, object Type = null, object Position = null, object DisplayName = null)
        {
            // Source must be a file path here, whereas Outlook also takes an Outlook item;
            // Position is ignored.
            string f = (string)Source;
            AttachmentInfo a = new AttachmentInfo
            {
                FileName = Path.GetFileName(f), DisplayName = DisplayName as string ?? Path.GetFileName(f),
                Type = Type is int || Type is OlAttachmentType ? Convert.ToInt32(Type) : 1, Content = Convert.ToBase64String(File.ReadAllBytes(f))
            };
            d.Attachments.Add(a);
            return new AttachmentClass(d, a);
        }

        public void Remove(int Index) { d.Attachments.RemoveAt(Index - 1); }
    }

    public class AttachmentClass : Attachment
    {
        readonly ItemInfo d;
        readonly AttachmentInfo a;
        internal AttachmentClass(ItemInfo i, AttachmentInfo x) { d = i; a = x; }
        public string FileName => a.FileName;
        public string DisplayName => a.DisplayName;
        public OlAttachmentType Type => (OlAttachmentType)a.Type;
        public PropertyAccessor PropertyAccessor => new PropertyAccessorClass(a.Props);
        public void SaveAsFile(string Path) { File.WriteAllBytes(Path, Convert.FromBase64String(a.Content ?? "")); }
        public void Delete() { d.Attachments.Remove(a); }
    }

    public class RecipientClass : Recipient
    {
        internal RecipientClass(string n) { Name = n; }
        public string Name { get; }
        /// <summary>
        /// The name itself serves as the address; Outlook gives the recipient's e-mail address.
        /// </summary>
        public string Address => Name;
        public bool Resolved { get; private set; }

        /// <summary>Any non-empty name resolves: the stand-in makes a user's mailbox when it is first opened.</summary>
        public bool Resolve() => Resolved = !string.IsNullOrEmpty(Name);
    }
}
