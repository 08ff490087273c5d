// Stand-in for Redemption (MAPI library): the session, its user and accounts, address entries and the address book.
// A session works on the Outlook stand-in's file store as the current user (OUTLOOK_STANDIN_USER).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.Outlook.StandIn;

namespace Redemption
{
    public interface IRDOSession
    {
        RDOFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null, object Flags = null);
    }

    /// <summary>A MAPI session. Logon, LogonPstStore and MAPIOBJECT all open the one store (the file store of the
    /// Outlook stand-in) as the current user.</summary>
    public class RDOSession : IRDOSession
    {
        public string AuthKey { get; set; }

        /// <summary>The MAPI session to share (Outlook's NameSpace.MAPIOBJECT).</summary>
        public object MAPIOBJECT { get; set; }

        public void Logon(object ProfileName = null, object Password = null, object ShowDialog = null, object NewSession = null, object ParentWindowHandle = null, object NoMail = null) { }

        public void LogonPstStore(object Path, object Flags = null, object DisplayName = null, object Password = null, object Encryption = null) { }

        public AddressEntry CurrentUser => new AddressEntry(FileStore.UserName);

        /// <summary>The user's account: as in the Outlook stand-in, an Exchange account.</summary>
        public RDOAccounts Accounts => new RDOAccounts(this);

        /// <summary>A folder by EntryID (the store and the flags do not matter here); an error when there is none.</summary>
        public RDOFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null, object Flags = null)
        {
            FolderInfo f = FileStore.Folder(EntryIDFolder);
            return f == null ? throw new COMException("MAPI_E_NOT_FOUND: the folder could not be found.") : new RDOFolder2(f.EntryID);
        }

        /// <summary>The item with this EntryID, the same record Outlook's GetItemFromID returns; an error when there is none.</summary>
        public RDOMail GetMessageFromID(string EntryIDMessage, object EntryIDStore = null, object Flags = null)
        {
            ItemInfo i = FileStore.Item(EntryIDMessage);
            return i == null ? throw new COMException("MAPI_E_NOT_FOUND: the message could not be found.") : RDOMail.For(OutlookItem.Wrap(i));
        }

        /// <summary>The message kept in a .msg file (as Outlook's and Redemption's SaveAs write it); Save writes it back there.</summary>
        public RDOMail GetMessageFromMsgFile(string FileName, bool CreateNew = false)
        {
            ItemInfo i = CreateNew ? new ItemInfo { MessageClass = "IPM.Note" } : RDOMail.ReadMsg(FileName);
            RDOMail m = RDOMail.For(OutlookItem.Wrap(i));
            m.msgFile = FileName;
            return m;
        }

        /// <summary>Outlook's Select Folder dialog; null when cancelled.</summary>
        public RDOFolder PickFolder()
        {
            string id = null;
            using (PickFolderForm f = new PickFolderForm())
            {
                f.FormClosing += (s, e) => id = f.Tree.SelectedNode?.Tag as string;
                return f.ShowDialog() == DialogResult.OK && id != null ? new RDOFolder2(id) : null;
            }
        }
    }

    public class RDOAccounts : IEnumerable
    {
        readonly RDOSession s;
        internal RDOAccounts(RDOSession session) { s = session; }
        public IEnumerator GetEnumerator() => new[] { new RDOAccount(s) }.GetEnumerator();
    }

    public class RDOAccount
    {
        internal RDOAccount(RDOSession s) { Session = s; }
        public bool IsExchange => true;
        public RDOSession Session { get; }
    }

    /// <summary>A user of the store (an Exchange user: Type "EX"); name and address are the user name, as in the
    /// Outlook stand-in.</summary>
    public class AddressEntry
    {
        internal AddressEntry(string name) { Name = name; }
        public string Name { get; }
        public string Address => Name;
        public string SMTPAddress => Name;
        public string Type => "EX";
        public string ID => BitConverter.ToString(Encoding.UTF8.GetBytes(Name)).Replace("-", "");

        /// <summary>A MAPI property by tag: the display name (0x3001), e-mail (0x3003) and SMTP address (0x39FE); the
        /// store keeps no other properties of its users (null).</summary>
        public dynamic this[int PropTag]
        {
            get
            {
                int id = (PropTag >> 16) & 0xFFFF;
                return id == 0x3001 ? Name : id == 0x3003 || id == 0x39FE ? Address : null;
            }
        }
    }

    /// <summary>The address lists: one for each contacts folder of the user's mailbox (ID = the folder's EntryID).</summary>
    public class AddressLists
    {
        readonly List<FolderInfo> l = FileStore.Tree.Folders.Where(f => f.StoreID == FileStore.Mailbox(FileStore.UserName).StoreID && f.DefaultItemType == 2).ToList();
        public int Count => l.Count;
        public AddressList Item(int Index) => new AddressList { ID = l[Index - 1].EntryID };
    }

    public class AddressList { public string ID { get; internal set; } }

    public class MAPIUtils
    {
        public string AuthKey { get; set; }

        /// <summary>Sending delivers at once (SafeMailItem.Send), so nothing waits in an outbox.</summary>
        public void DeliverNow(object Flags = null, object ParentWndHandle = null) { }

        /// <summary>The address book: a list of the store's users; the chosen one, or null when cancelled.</summary>
        public SafeRecipients AddressBook(object Recipients = null, object Title = null, object OneAddress = null, object ForceResolution = null, object RecipLists = null, object ToLabel = null)
        {
            using (Form f = new Form { Text = Title as string ?? "Address Book" })
            {
                ListBox l = new ListBox { Dock = DockStyle.Fill };
                l.Items.AddRange(FileStore.Tree.Stores.Where(s => !s.IsPublic).Select(s => (object)s.Owner).ToArray());
                Button ok = new Button { Text = ToLabel as string ?? "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                f.Controls.Add(l);
                f.Controls.Add(ok);
                f.AcceptButton = ok;
                return f.ShowDialog() == DialogResult.OK && l.SelectedItem != null ? new SafeRecipients(new AddressEntry((string)l.SelectedItem)) : null;
            }
        }
    }

    public class SafeRecipients
    {
        readonly AddressEntry[] l;
        internal SafeRecipients(params AddressEntry[] e) { l = e; }
        public int Count => l.Length;
        public SafeRecipient Item(int Index) => new SafeRecipient { AddressEntry = l[Index - 1] };
    }

    public class SafeRecipient { public AddressEntry AddressEntry { get; internal set; } }
}
