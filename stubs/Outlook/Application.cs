// Stand-in for Outlook (Microsoft.Office.Interop.Outlook): the application (one per process, with one explorer on
// the Inbox), its session, explorers, inspectors, navigation pane and the Select Folder dialog.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook.StandIn;

namespace Microsoft.Office.Interop.Outlook
{
    /// <summary>Outlook. Every instance is the same Outlook: they share the session, explorers and inspectors.</summary>
    public class ApplicationCore : _Application, ApplicationEvents_11_Event
    {
        internal static readonly NameSpaceClass session = new NameSpaceClass();
        internal static object active;   // the window activated last (explorer or inspector)

        /// <summary>Outlook starts with one explorer, on the user's Inbox.</summary>
        public ApplicationCore()
        {
            if (ExplorersClass.list.Count == 0) Explorers.Add(session.GetDefaultFolder(OlDefaultFolders.olFolderInbox));
        }

        public NameSpace Session => session;
        /// <summary>
        /// A fixed string, unlike Outlook, whose Version reports the build actually installed.
        /// </summary>
        public string Version => "16.0.0.0";
        public Explorers Explorers => new ExplorersClass();
        public Inspectors Inspectors => new InspectorsClass();
        /// <summary>
        /// Type is ignored and the one session comes back for any string, whereas Outlook supports
        /// only "MAPI" here.
        /// </summary>
        public NameSpace GetNamespace(string Type) => session;
        public Explorer ActiveExplorer() => active as Explorer ?? ExplorersClass.list.FirstOrDefault();
        public Inspector ActiveInspector() => active as Inspector ?? InspectorsClass.list.LastOrDefault();
        public dynamic ActiveWindow() => active ?? ActiveExplorer();

        /// <summary>A new item, kept in the default folder of its kind (mail: Drafts).</summary>
        public dynamic CreateItem(OlItemType ItemType)
        {
            OlDefaultFolders f = ItemType == OlItemType.olAppointmentItem ? OlDefaultFolders.olFolderCalendar : ItemType == OlItemType.olTaskItem ? OlDefaultFolders.olFolderTasks
                : ItemType == OlItemType.olMailItem ? OlDefaultFolders.olFolderDrafts : OlDefaultFolders.olFolderInbox;
            return session.GetDefaultFolder(f).Items.Add(ItemType);
        }

        static ApplicationEvents_11_QuitEventHandler onQuit;

        /// <summary>Closes the inspectors and explorers, then raises Quit.</summary>
        public void Quit()
        {
            InspectorsClass.list.Clear();
            ExplorersClass.list.Clear();
            active = null;
            onQuit?.Invoke();
        }

        event ApplicationEvents_11_QuitEventHandler ApplicationEvents_11_Event.Quit { add { onQuit += value; } remove { onQuit -= value; } }
    }

    [ProgId("Outlook.Application")]
    public class ApplicationClass : ApplicationCore, Application
    {
        /// <summary>GetNamespace as the property that late-bound callers (InvokeMember with GetProperty) ask for.</summary>
        [IndexerName("GetNamespace")]
        public NameSpace this[string Type] => GetNamespace(Type);
    }

    public class NameSpaceClass : NameSpace
    {
        public NameSpace Session => this;
        public Recipient CurrentUser => new RecipientClass(FileStore.UserName);
        /// <summary>
        /// Always "Outlook", unlike Outlook, which returns the name of the profile actually in use.
        /// </summary>
        public string CurrentProfileName => "Outlook";
        public Folders Folders => new FoldersClass(null);
        public Accounts Accounts => new AccountsClass();

        /// <summary>The session itself (what the Redemption stand-in takes as its MAPI session).</summary>
        public dynamic MAPIOBJECT => this;

        /// <summary>The top folders: the user's mailbox and the Public Folders.</summary>
        internal static List<FolderInfo> Roots() => new[] { FileStore.Mailbox(FileStore.UserName), FileStore.PublicFolders() }.Select(s => FileStore.Folder(s.RootID)).ToList();

        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            return Default(FolderType == OlDefaultFolders.olPublicFoldersAllPublicFolders ? FileStore.PublicFolders() : FileStore.Mailbox(FileStore.UserName), FolderType);
        }

        /// <summary>GetDefaultFolder for late-bound callers that pass the number (InvokeMember does not turn it into the enum).</summary>
        public MAPIFolder GetDefaultFolder(int FolderType) => GetDefaultFolder((OlDefaultFolders)FolderType);

        static MAPIFolder Default(StoreInfo s, OlDefaultFolders t)
        {
            FolderInfo f = FileStore.DefaultFolder(s.StoreID, (int)t);
            return f == null ? throw new COMException("The folder does not exist.") : new FolderClass(f.EntryID);
        }

        /// <summary>
        /// EntryIDStore is ignored and the folder is looked up by its EntryID alone, whereas
        /// Outlook uses the store ID to open the store that holds the folder.
        /// </summary>
        public MAPIFolder GetFolderFromID(string EntryIDFolder, object EntryIDStore = null)
        {
            FolderInfo f = FileStore.Folder(EntryIDFolder);
            return f == null ? throw new COMException("The folder could not be found.") : new FolderClass(f.EntryID);
        }

        /// <summary>
        /// As in GetFolderFromID, EntryIDStore plays no part in the lookup, unlike Outlook.
        /// </summary>
        public dynamic GetItemFromID(string EntryIDItem, object EntryIDStore = null)
        {
            ItemInfo i = FileStore.Item(EntryIDItem);
            return i == null ? throw new COMException("The item could not be found.") : OutlookItem.Wrap(i);
        }

        public Recipient CreateRecipient(string RecipientName) => new RecipientClass(RecipientName);

        /// <summary>A default folder of another user's mailbox (made when first opened).</summary>
        public MAPIFolder GetSharedDefaultFolder(Recipient Recipient, OlDefaultFolders FolderType) => Default(FileStore.Mailbox(Recipient.Name), FolderType);

        /// <summary>The Select Folder dialog; null when cancelled.</summary>
        public MAPIFolder PickFolder()
        {
            using (PickFolderForm f = new PickFolderForm())
                return f.ShowDialog() == DialogResult.OK && f.picked != null ? new FolderClass(f.picked) : null;
        }
    }

    /// <summary>Outlook's Select Folder dialog: the folder tree (node Tag = EntryID); OK returns the selected folder.</summary>
    public class PickFolderForm : Form
    {
        public readonly TreeView Tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };

        public PickFolderForm()
        {
            Text = "Select Folder";
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.Add(Tree);
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;
            foreach (FolderInfo r in NameSpaceClass.Roots()) Tree.Nodes.Add(Node(r));
            FormClosing += (s, e) => picked = Tree.SelectedNode?.Tag as string;
        }

        internal string picked;

        static TreeNode Node(FolderInfo f)
        {
            TreeNode n = new TreeNode(f.Name) { Tag = f.EntryID };
            foreach (FolderInfo s in FileStore.SubFolders(f.EntryID)) n.Nodes.Add(Node(s));
            return n;
        }
    }

    /// <summary>The user's account: the stand-in plays an Exchange account.</summary>
    public class AccountClass : _Account { public OlAccountType AccountType => OlAccountType.olExchange; }

    public class AccountsClass : Accounts
    {
        /// <summary>
        /// Always exactly one Exchange account, whereas Outlook lists every account in the profile,
        /// of whatever type.
        /// </summary>
        readonly List<_Account> l = new List<_Account> { new AccountClass() };
        public IEnumerator GetEnumerator() => l.GetEnumerator();
    }

    public class ExplorerClass : Explorer
    {
        internal ExplorerClass(MAPIFolder f) { CurrentFolder = f; }
        public MAPIFolder CurrentFolder { get; set; }

        /// <summary>"folder - store - Outlook", as Outlook titles its window.</summary>
        public string Caption => CurrentFolder.Name + " - " + FileStore.StoreOf(CurrentFolder.StoreID).Name + " - Outlook";

        /// <summary>The selected items (a host selects by adding to SelectionClass.Items).</summary>
        public Selection Selection { get; } = new SelectionClass();

        public NavigationPane NavigationPane { get; } = new NavigationPaneClass();
        public void SelectFolder(MAPIFolder Folder) { CurrentFolder = Folder; }
        public void Activate() { ApplicationCore.active = this; }
    }

    public class SelectionClass : Selection
    {
        public readonly List<object> Items = new List<object>();
        public int Count => Items.Count;
        public dynamic this[object Index] => Items[Convert.ToInt32(Index) - 1];
    }

    public class ExplorersClass : Explorers
    {
        internal static readonly List<Explorer> list = new List<Explorer>();
        public int Count => list.Count;

        public Explorer Add(object Folder, OlFolderDisplayMode DisplayMode = OlFolderDisplayMode.olFolderDisplayNormal)
        {
            // DisplayMode is ignored, whereas in Outlook it sets how the new explorer shows the
            // folder.
            Explorer e = new ExplorerClass((MAPIFolder)Folder);
            list.Add(e);
            return e;
        }
    }

    /// <summary>An open item window (made by the item's Display).</summary>
    public class InspectorClass : Inspector
    {
        internal InspectorClass(OutlookItem i) { CurrentItem = i; }
        public dynamic CurrentItem { get; }
        public void Activate() { ApplicationCore.active = this; }
        public void Close(OlInspectorClose SaveMode) { CurrentItem.Close(SaveMode); }

        /// <summary>Opens the window: it joins the Inspectors and becomes the active one.</summary>
        public void Display()
        {
            if (!InspectorsClass.list.Contains(this)) InspectorsClass.list.Add(this);
            Activate();
        }
    }

    public class InspectorsClass : Inspectors
    {
        internal static readonly List<Inspector> list = new List<Inspector>();
        public int Count => list.Count;

        internal static InspectorClass For(OutlookItem i) => (InspectorClass)list.FirstOrDefault(x => x.CurrentItem == i) ?? new InspectorClass(i);

        internal static void Closed(OutlookItem i)
        {
            Inspector w = list.FirstOrDefault(x => x.CurrentItem == i);
            list.Remove(w);
            if (ApplicationCore.active == w) ApplicationCore.active = null;
        }
    }

    public class NavigationPaneClass : NavigationPane
    {
        public NavigationModules Modules => new NavigationModulesClass();
    }

    public class NavigationModulesClass : NavigationModules
    {
        /// <summary>
        /// Every module type gets a CalendarModuleClass, whereas Outlook returns a module object of
        /// the matching kind (mail, contacts, tasks and so on).
        /// </summary>
        public dynamic GetNavigationModule(OlNavigationModuleType ModuleType) => new CalendarModuleClass((int)ModuleType);
    }

    /// <summary>A module of the navigation pane with its groups; the calendar module has "My Calendars" with the user's Calendar.</summary>
    public class CalendarModuleClass : CalendarModule
    {
        readonly int m;

        internal CalendarModuleClass(int module)
        {
            m = module;
            if (m == 1 && !NavigationGroupsClass.Of(m).Any())
            {
                MAPIFolder c = ApplicationCore.session.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
                NavigationGroups.Create("My Calendars").NavigationFolders.Add(c);
            }
        }

        public NavigationGroups NavigationGroups => new NavigationGroupsClass(m);
    }

    public class NavigationGroupsClass : NavigationGroups
    {
        readonly int m;
        internal NavigationGroupsClass(int module) { m = module; }
        internal static List<NavGroupInfo> Of(int m) => FileStore.Tree.NavigationGroups.Where(g => g.Module == m && g.Owner == FileStore.UserName).ToList();
        public int Count => Of(m).Count;

        /// <summary>A group by position (from 1) or name; Outlook raises an error when there is none.</summary>
        public NavigationGroup this[object Index]
        {
            get
            {
                List<NavGroupInfo> l = Of(m);
                NavGroupInfo g = Index is string ? l.FirstOrDefault(x => string.Equals(x.Name, (string)Index, StringComparison.OrdinalIgnoreCase)) : l.ElementAtOrDefault(Convert.ToInt32(Index) - 1);
                return g == null ? throw new COMException("The object could not be found.") : new NavigationGroupClass(m, g.Name);
            }
        }

        public NavigationGroup Create(string GroupDisplayName)
        {
            FileStore.Change(t => { t.NavigationGroups.Add(new NavGroupInfo { Module = m, Owner = FileStore.UserName, Name = GroupDisplayName }); return 0; });
            return new NavigationGroupClass(m, GroupDisplayName);
        }
    }

    public class NavigationGroupClass : NavigationGroup
    {
        readonly int m;
        readonly string name;
        internal NavigationGroupClass(int module, string n) { m = module; name = n; }

        internal T Change<T>(Func<NavGroupInfo, T> a) => FileStore.Change(t => a(t.NavigationGroups.First(g => g.Module == m && g.Owner == FileStore.UserName && g.Name == name)));
        internal NavGroupInfo G => NavigationGroupsClass.Of(m).First(g => g.Name == name);

        public string Name => name;
        public NavigationFolders NavigationFolders => new NavigationFoldersClass(this);
    }

    public class NavigationFoldersClass : NavigationFolders
    {
        readonly NavigationGroupClass g;
        internal NavigationFoldersClass(NavigationGroupClass group) { g = group; }
        List<NavFolderInfo> L => g.G.Folders;
        public int Count => L.Count;
        public NavigationFolder this[object Index] => new NavigationFolderClass(L[Convert.ToInt32(Index) - 1]);
        public IEnumerator GetEnumerator() => L.Select(f => new NavigationFolderClass(f)).ToList().GetEnumerator();

        public NavigationFolder Add(MAPIFolder Folder)
        {
            NavFolderInfo f = new NavFolderInfo { FolderID = Folder.EntryID, DisplayName = Folder.Name };
            g.Change(x => { x.Folders.Add(f); return 0; });
            return new NavigationFolderClass(f);
        }
    }

    public class NavigationFolderClass : NavigationFolder
    {
        readonly NavFolderInfo f;
        internal NavigationFolderClass(NavFolderInfo x) { f = x; }
        public MAPIFolder Folder => new FolderClass(f.FolderID);
        public string DisplayName => f.DisplayName;
    }
}
