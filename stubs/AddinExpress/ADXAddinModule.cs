// Stand-in for Add-in Express (AddinExpress.MSO, AddinExpress.Outlook, Extensibility): the add-in module, its Outlook
// event components, item events and the Outlook security manager, as the Outlook add-ins call them. Outlook's part is
// played by the host example (stubs/AddinHost): it calls IDTExtensibility2 and the internal Raise* methods below.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Xml.Linq;
using Microsoft.Win32;
using AddinExpress.OL;

[assembly: InternalsVisibleTo("OutlookAddinHost")]
[assembly: InternalsVisibleTo("Tests")]   // the add-in tests raise the host's events the same way

namespace Extensibility
{
    public enum ext_ConnectMode { ext_cm_Startup = 1 }
    public enum ext_DisconnectMode { ext_dm_HostShutdown = 0 }

    /// <summary>What Office calls on a COM add-in.</summary>
    public interface IDTExtensibility2
    {
        void OnConnection(object Application, ext_ConnectMode ConnectMode, object AddInInst, ref Array custom);
        void OnDisconnection(ext_DisconnectMode RemoveMode, ref Array custom);
        void OnStartupComplete(ref Array custom);
        void OnBeginShutdown(ref Array custom);
    }
}

namespace AddinExpress.Outlook
{
    /// <summary>Outlook's object-model security prompts do not exist here; the switch is kept.</summary>
    public class SecurityManager
    {
        public bool DisableOOMWarnings { get; set; }
    }
}

namespace AddinExpress.MSO
{
    [Flags] public enum ADXOfficeHostApp { ohaOutlook = 1, ohaInfoPath = 2 }

    public delegate void ADXEvents_EventHandler(object sender, EventArgs e);
    public delegate void ADXRibbonBeforeLoad_EventHandler(object sender, ADXRibbonBeforeLoadEventArgs e);
    public delegate void ADXOlInspector_EventHandler(object sender, object inspector, string folderName);
    public delegate void ADXOlExplorer_EventHandler(object sender, object explorer);
    public delegate void ADXOlExplorerBeforeFolderSwitch_EventHandler(object sender, ADXOlExplorerBeforeFolderSwitchEventArgs e);

    public class ADXRibbonBeforeLoadEventArgs : EventArgs
    {
        public string Xml { get; set; }
    }

    public class ADXCancelEventArgs : EventArgs
    {
        public bool Cancel { get; set; }
    }

    public class ADXOlExplorerBeforeFolderSwitchEventArgs : ADXCancelEventArgs
    {
        internal ADXOlExplorerBeforeFolderSwitchEventArgs(object explorer, object newFolder) { Explorer = explorer; NewFolder = newFolder; }
        public object Explorer { get; private set; }
        public object NewFolder { get; private set; }
    }

    /// <summary>The add-in module: a component whose container (GetContainer) holds the add-in's controls and event components.</summary>
    public class ADXAddinModule : Component, Extensibility.IDTExtensibility2
    {
        private const string AddinsKey = @"Software\Microsoft\Office\Outlook\Addins\";

        public ADXAddinModule() { CurrentInstance = this; }

        public static ADXAddinModule CurrentInstance { get; private set; }
        /// <summary>The host application object given at connection.</summary>
        public object HostApplication { get; private set; }
        public string AddinName { get; set; }
        /// <summary>
        /// HandleShortcuts is not read: ADXKeyboardShortcut actions fire through Act whatever it
        /// holds, whereas Add-in Express handles shortcuts only when it is true.
        /// </summary>
        public bool HandleShortcuts { get; set; }
        public bool RegisterForAllUsers { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        /// <summary>The ribbon XML as the add-in left it in OnRibbonBeforeLoad.</summary>
        internal string RibbonXml { get; private set; }

        public event ADXEvents_EventHandler AddinStartupComplete;
        public event ADXEvents_EventHandler AddinBeginShutdown;
        public event ADXRibbonBeforeLoad_EventHandler OnRibbonBeforeLoad;

        public virtual IContainer GetContainer() { return null; }
        public virtual void UninstallControls() { }

        /// <summary>Registers the add-in for Outlook (HKCU ...\Outlook\Addins\ProgId, loaded at start-up).</summary>
        public static void ADXRegister(Type t)
        {
            // RegisterForAllUsers and SupportedApps are not read: the key always goes under HKCU
            // for Outlook and no COM class is registered. Add-in Express, by contrast, registers
            // the COM add-in and uses HKLM for all users.
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(AddinsKey + ProgId(t)))
            {
                k.SetValue("LoadBehavior", 3, RegistryValueKind.DWord);
                k.SetValue("FriendlyName", ProgId(t));
            }
        }

        public static void ADXUnregister(Type t)
        {
            Registry.CurrentUser.DeleteSubKeyTree(AddinsKey + ProgId(t), false);
        }

        private static string ProgId(Type t)
        {
            ProgIdAttribute a = (ProgIdAttribute)Attribute.GetCustomAttribute(t, typeof(ProgIdAttribute));
            return a != null ? a.Value : t.FullName;
        }

        public void OnConnection(object Application, Extensibility.ext_ConnectMode ConnectMode, object AddInInst, ref Array custom)
        {
            HostApplication = Application;
            CurrentInstance = this;
            ADXRibbonBeforeLoadEventArgs e = new ADXRibbonBeforeLoadEventArgs { Xml = BuildRibbonXml() };
            if (OnRibbonBeforeLoad != null) OnRibbonBeforeLoad(this, e);
            RibbonXml = e.Xml;
        }

        public void OnStartupComplete(ref Array custom)
        {
            if (AddinStartupComplete != null) AddinStartupComplete(this, EventArgs.Empty);
        }

        public void OnBeginShutdown(ref Array custom)
        {
            if (AddinBeginShutdown != null) AddinBeginShutdown(this, EventArgs.Empty);
        }

        public void OnDisconnection(Extensibility.ext_DisconnectMode RemoveMode, ref Array custom)
        {
            HostApplication = null;
        }

        /// <summary>The module's components of one kind (a copy: handlers may add components).</summary>
        internal List<T> Parts<T>()
        {
            IContainer c = GetContainer();
            return c == null ? new List<T>() : c.Components.OfType<T>().ToList();
        }

        /// <summary>customUI XML of the ribbon tabs and context menus: id, idMso, label and a getVisible callback per control.</summary>
        private string BuildRibbonXml()
        {
            XNamespace ns = "http://schemas.microsoft.com/office/2009/07/customui";
            List<ADXControlBase> tops = Parts<ADXControlBase>().Where(c => c.Parent == null).ToList();
            return new XElement(ns + "customUI",
                new XElement(ns + "ribbon", new XElement(ns + "tabs", tops.OfType<ADXRibbonTab>().Select(t => t.ToXml(ns, t.IdMso)))),
                new XElement(ns + "contextMenus", tops.OfType<ADXRibbonContextMenu>().SelectMany(m => m.ContextMenuNames.Select(n => m.ToXml(ns, n.Substring(n.LastIndexOf('.') + 1)))))
            ).ToString();
        }

        internal void RaiseExplorerActivate(object explorer)
        {
            foreach (ADXOutlookAppEvents a in Parts<ADXOutlookAppEvents>()) a.OnExplorerActivate(explorer);
        }

        /// <summary>Returns true when a handler cancelled the switch.</summary>
        internal bool RaiseExplorerBeforeFolderSwitch(object explorer, object newFolder)
        {
            ADXOlExplorerBeforeFolderSwitchEventArgs e = new ADXOlExplorerBeforeFolderSwitchEventArgs(explorer, newFolder);
            foreach (ADXOutlookAppEvents a in Parts<ADXOutlookAppEvents>()) a.OnExplorerBeforeFolderSwitch(e);
            return e.Cancel;
        }

        /// <summary>Raises ExplorerFolderSwitch, then shows the forms whose FolderName is the new folder.</summary>
        internal void RaiseExplorerFolderSwitch(object explorer, object folder)
        {
            foreach (ADXOutlookAppEvents a in Parts<ADXOutlookAppEvents>()) a.OnExplorerFolderSwitch(explorer);
            foreach (ADXOlFormsManager m in Parts<ADXOlFormsManager>()) m.FolderSwitch(explorer, folder);
        }

        /// <summary>Raises NewInspector, lets the forms managers show their inspector forms, then raises InspectorActivate.</summary>
        internal void RaiseNewInspector(object inspector, string folderName)
        {
            foreach (ADXOutlookAppEvents a in Parts<ADXOutlookAppEvents>()) a.OnNewInspector(inspector, folderName);
            foreach (ADXOlFormsManager m in Parts<ADXOlFormsManager>()) m.NewInspector(inspector);
            foreach (ADXOutlookAppEvents a in Parts<ADXOutlookAppEvents>()) a.OnInspectorActivate(inspector, folderName);
        }

        internal void RaiseInspectorClose(object inspector, string folderName)
        {
            foreach (ADXOutlookAppEvents a in Parts<ADXOutlookAppEvents>()) a.OnInspectorClose(inspector, folderName);
            foreach (ADXOlFormsManager m in Parts<ADXOlFormsManager>()) m.InspectorClose(inspector);
        }

        internal void RaiseQuit()
        {
            foreach (ADXOutlookAppEvents a in Parts<ADXOutlookAppEvents>()) a.OnQuit();
        }
    }

    /// <summary>Outlook application, explorer and inspector events, as the module's host raises them.</summary>
    public class ADXOutlookAppEvents : Component
    {
        public ADXOutlookAppEvents(IContainer container) { container.Add(this); }

        public event ADXOlExplorer_EventHandler ExplorerActivate;
        public event ADXOlExplorerBeforeFolderSwitch_EventHandler ExplorerBeforeFolderSwitch;
        public event ADXOlExplorer_EventHandler ExplorerFolderSwitch;
        public event ADXOlInspector_EventHandler NewInspector;
        public event ADXOlInspector_EventHandler InspectorActivate;
        public event ADXOlInspector_EventHandler InspectorClose;
        public event EventHandler Quit;

        internal void OnExplorerActivate(object explorer) { if (ExplorerActivate != null) ExplorerActivate(this, explorer); }
        internal void OnExplorerBeforeFolderSwitch(ADXOlExplorerBeforeFolderSwitchEventArgs e) { if (ExplorerBeforeFolderSwitch != null) ExplorerBeforeFolderSwitch(this, e); }
        internal void OnExplorerFolderSwitch(object explorer) { if (ExplorerFolderSwitch != null) ExplorerFolderSwitch(this, explorer); }
        internal void OnNewInspector(object inspector, string folderName) { if (NewInspector != null) NewInspector(this, inspector, folderName); }
        internal void OnInspectorActivate(object inspector, string folderName) { if (InspectorActivate != null) InspectorActivate(this, inspector, folderName); }
        internal void OnInspectorClose(object inspector, string folderName) { if (InspectorClose != null) InspectorClose(this, inspector, folderName); }
        internal void OnQuit() { if (Quit != null) Quit(this, EventArgs.Empty); }
    }

    /// <summary>Events of one Outlook item the add-in connected to; the add-in overrides the Process* methods.</summary>
    public class ADXOutlookItemEvents
    {
        private static readonly List<ADXOutlookItemEvents> Connected = new List<ADXOutlookItemEvents>();
        private object item;

        public ADXOutlookItemEvents(ADXAddinModule module) { }

        public bool IsConnected { get { return item != null; } }

        public void ConnectTo(object item, bool eventClassReleasesComObject)
        {
            // eventClassReleasesComObject is ignored and no COM events are hooked; Add-in Express
            // releases the item's COM object on disconnection when it is true.
            RemoveConnection();
            this.item = item;
            Connected.Add(this);
        }

        public void RemoveConnection()
        {
            item = null;
            Connected.Remove(this);
        }

        /// <summary>Calls <paramref name="process"/> on every connection to this item (same object or same EntryID); true when cancelled.</summary>
        internal static bool Raise(object item, Action<ADXOutlookItemEvents, ADXCancelEventArgs> process)
        {
            ADXCancelEventArgs e = new ADXCancelEventArgs();
            foreach (ADXOutlookItemEvents c in Connected.Where(c => ReferenceEquals(c.item, item) || EntryID(c.item) == EntryID(item) && EntryID(item) != null).ToList())
                process(c, e);
            return e.Cancel;
        }

        private static string EntryID(object item)
        {
            try { return (string)((dynamic)item).EntryID; } catch { return null; }
        }

        public virtual void ProcessAttachmentAdd(object attachment) { }
        public virtual void ProcessAttachmentRead(object attachment) { }
        public virtual void ProcessAttachmentRemove(object attachment) { }
        public virtual void ProcessBeforeAttachmentAdd(object attachment, ADXCancelEventArgs e) { }
        public virtual void ProcessBeforeAttachmentPreview(object attachment, ADXCancelEventArgs e) { }
        public virtual void ProcessBeforeAttachmentRead(object attachment, ADXCancelEventArgs e) { }
        public virtual void ProcessBeforeAttachmentSave(object attachment, ADXCancelEventArgs e) { }
        public virtual void ProcessBeforeAttachmentWriteToTempFile(object attachment, ADXCancelEventArgs e) { }
        public virtual void ProcessBeforeAutoSave(ADXCancelEventArgs e) { }
        public virtual void ProcessBeforeCheckNames(ADXCancelEventArgs e) { }
        public virtual void ProcessBeforeDelete(object item, ADXCancelEventArgs e) { }
        public virtual void ProcessBeforeRead() { }
        public virtual void ProcessClose(ADXCancelEventArgs e) { }
        public virtual void ProcessCustomAction(object action, object response, ADXCancelEventArgs e) { }
        public virtual void ProcessCustomPropertyChange(string name) { }
        public virtual void ProcessForward(object forward, ADXCancelEventArgs e) { }
        public virtual void ProcessOpen(ADXCancelEventArgs e) { }
        public virtual void ProcessPropertyChange(string name) { }
        public virtual void ProcessRead() { }
        public virtual void ProcessReply(object response, ADXCancelEventArgs e) { }
        public virtual void ProcessReplyAll(object response, ADXCancelEventArgs e) { }
        public virtual void ProcessSend(ADXCancelEventArgs e) { }
        public virtual void ProcessUnload() { }
        public virtual void ProcessWrite(ADXCancelEventArgs e) { }
        public virtual void ProcessAfterWrite() { }
    }
}
