// Stand-in for Redemption (MAPI library): messages (RDOMail and kin), their MAPI properties, attachments, .msg files,
// and the Safe*Item wrappers of Outlook items. A message is the Outlook stand-in's record of the item: what one side
// writes the other reads (MAPI properties are kept under their DASL names, as Outlook's PropertyAccessor keeps them).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Web.Script.Serialization;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.Outlook.StandIn;

namespace Redemption
{
    public interface IRDOMail
    {
        void Import(string Path, object Type = null);
    }

    public class RDOMail : IRDOMail
    {
        internal OutlookItem o;
        internal string msgFile;   // set when the message is a .msg file

        /// <summary>The message for an Outlook item, of the kind its message class tells.</summary>
        internal static RDOMail For(OutlookItem i) => i is AppointmentItemClass ? new RDOAppointmentItem { o = i } : new RDOMail { o = i };

        internal ItemInfo D => o.Info;
        public string EntryID => o.EntryID;
        public string Subject { get => o.Subject; set => o.Subject = value; }
        public string Body => o.Body;
        public string HTMLBody => o.HTMLBody;
        public string Categories => o.Categories;
        public RDOAttachments Attachments => new RDOAttachments(D);

        /// <summary>The sender: who sent the mail, else who made the item.</summary>
        public string SenderName => Prop.Get(o, "SenderName") as string ?? Prop.Get(o, "Organizer") as string ?? "";

        static readonly List<string> names = new List<string>();

        /// <summary>The property tag (PT_UNSPECIFIED) of a named property: numbers 0x8000 and up, given out by this process.</summary>
        public int GetIDsFromNames(string GUID, string ID)
        {
            string n = Prop.Mapi + "string/{" + new Guid(GUID).ToString().ToUpperInvariant() + "}/" + ID;
            lock (names)
            {
                if (!names.Contains(n)) names.Add(n);
                return (0x8000 + names.IndexOf(n)) << 16;
            }
        }

        /// <summary>The DASL name of a property tag (a named one from GetIDsFromNames, else proptag/0x...).</summary>
        static string Key(int tag)
        {
            int id = (tag >> 16) & 0xFFFF;
            lock (names) if (id >= 0x8000 && id - 0x8000 < names.Count) return names[id - 0x8000];
            return Prop.Mapi + "proptag/0x" + tag.ToString("X8");
        }

        /// <summary>A MAPI property by tag; null when the item has none.</summary>
        public dynamic this[int PropTag]
        {
            get => Prop.Get(o, Key(PropTag));
            set => D.Props[Key(PropTag)] = value;
        }

        /// <summary>Saves into the store (as Outlook's Save does), or into the .msg file the message came from.</summary>
        public void Save()
        {
            if (msgFile != null) File.WriteAllText(msgFile, new JavaScriptSerializer().Serialize(D));
            else o.Save();
        }

        /// <summary>Type 1033 (or olHTML): HTML with a header block (ending in "&lt;!-- header end --&gt;") and the body;
        /// olMSG (the default): the item's record, as Outlook's SaveAs writes it; any other type: subject and body as text.</summary>
        public void SaveAs(string Path, object Type = null)
        {
            int t = Type is int ? (int)Type : (int)OlSaveAsType.olMSG;
            string body = HTMLBody != "" ? HTMLBody : WebUtility.HtmlEncode(Body).Replace("\n", "<br>");
            File.WriteAllText(Path, t == (int)OlSaveAsType.olMSG ? new JavaScriptSerializer().Serialize(D)
                : t == 1033 || t == (int)OlSaveAsType.olHTML ? "<html><body><p>From: " + WebUtility.HtmlEncode(SenderName) + "<br>Subject: " + WebUtility.HtmlEncode(Subject) + "</p><!-- header end -->" + body + "</body></html>"
                : Subject + Environment.NewLine + Environment.NewLine + Body);
        }

        /// <summary>Takes the content of a .msg file into this message (it keeps its EntryID and folder).</summary>
        public void Import(string Path, object Type = null)
        {
            ItemInfo m = ReadMsg(Path);
            D.MessageClass = m.MessageClass;
            D.Props = m.Props;
            D.UserProperties = m.UserProperties;
            D.Recurrence = m.Recurrence;
            D.Exceptions = m.Exceptions;
            D.Attachments = m.Attachments;
        }

        internal static ItemInfo ReadMsg(string path) => FileStore.Clone(new JavaScriptSerializer { MaxJsonLength = int.MaxValue }.Deserialize<ItemInfo>(File.ReadAllText(path)));
    }

    public class RDOAppointmentItem : RDOMail
    {
        AppointmentItemClass A => (AppointmentItemClass)o;
        public DateTime Start => A.Start;
        public DateTime End => A.End;
        public string Location => A.Location;
        public bool AllDayEvent => A.AllDayEvent;
        public bool IsRecurring => A.IsRecurring;
        public RDOUserProperties UserProperties => new RDOUserProperties(o);
    }

    public class RDOUserProperties
    {
        readonly OutlookItem o;
        internal RDOUserProperties(OutlookItem i) { o = i; }

        /// <summary>The item's user property of this name (the one Outlook's UserProperties has); null when none.</summary>
        public RDOUserProperty Find(string Name, object Custom = null)
        {
            UserProperty u = o.UserProperties.Find(Name);
            return u == null ? null : new RDOUserProperty(u);
        }
    }

    public class RDOUserProperty
    {
        readonly UserProperty u;
        internal RDOUserProperty(UserProperty p) { u = p; }
        public dynamic Value { get => u.Value; set => u.Value = value; }
    }

    public class RDOAttachments : IEnumerable
    {
        readonly ItemInfo d;
        internal RDOAttachments(ItemInfo i) { d = i; }
        public int Count => d.Attachments.Count;
        public IEnumerator GetEnumerator() => d.Attachments.Select(a => new RDOAttachment(a)).ToList().GetEnumerator();
    }

    public class RDOAttachment
    {
        readonly AttachmentInfo a;
        internal RDOAttachment(AttachmentInfo x) { a = x; }
        public rdoAttachmentType Type => (rdoAttachmentType)a.Type;
        public string FileName => a.FileName;
        public void SaveAsFile(string Path) { File.WriteAllBytes(Path, Convert.FromBase64String(a.Content ?? "")); }
    }

    /// <summary>What the Safe*Item wrappers share: Item is the Outlook item; its properties are read without any prompt.</summary>
    public abstract class SafeItem
    {
        public object Item { get; set; }
        public string AuthKey { get; set; }
        internal OutlookItem O => (OutlookItem)Item;
        public string Body => O.Body;
        public string HTMLBody => O.HTMLBody;
        public void SaveAs(string Path, object Type = null) { O.SaveAs(Path, Type); }
    }

    public class SafeMailItem : SafeItem
    {
        /// <summary>The sender: who sent the mail, else the current user.</summary>
        public AddressEntry Sender => new AddressEntry(Prop.Get(O, "SenderName") as string ?? FileStore.UserName);

        /// <summary>Sends the mail within the store (no network): it is kept in the sender's Sent Items, and a copy goes into
        /// the Inbox of each recipient (in To, split at ";" or ",") whose mailbox is in the store.</summary>
        public void Send()
        {
            ItemInfo d = O.Info;
            DateTime now = DateTime.Now;
            d.Props["SenderName"] = FileStore.UserName;
            d.Props["SentOn"] = now;
            foreach (string r in (Prop.Get(O, "To") as string ?? "").Split(';', ','))
            {
                StoreInfo s = FileStore.Tree.Stores.FirstOrDefault(x => !x.IsPublic && string.Equals(x.Owner, r.Trim(), StringComparison.OrdinalIgnoreCase));
                if (s == null) continue;
                ItemInfo c = FileStore.Clone(d);
                c.EntryID = "";
                c.FolderID = FileStore.DefaultFolder(s.StoreID, (int)OlDefaultFolders.olFolderInbox).EntryID;
                c.Props["ReceivedTime"] = now;
                OutlookItem.Wrap(c).Save();
            }
            d.FolderID = FileStore.DefaultFolder(FileStore.Mailbox(FileStore.UserName).StoreID, (int)OlDefaultFolders.olFolderSentMail).EntryID;
            O.Save();
        }
    }

    public class SafeAppointmentItem : SafeItem { public string Organizer => ((AppointmentItemClass)O).Organizer; }

    public class SafeContactItem : SafeItem { public string Email1Address => Prop.Get(O, "Email1Address") as string ?? ""; }

    public class SafePostItem : SafeItem { }

    public class SafeTaskItem : SafeItem { }

    public class SafeMeetingItem : SafeItem { }
}
