// Host example for Outlook: loads an Add-in Express add-in (stand-in, stubs/AddinExpress) and does Outlook's part for it:
// connects it to the Outlook stand-in, raises its start-up, explorer, inspector and shut-down events and clicks its
// controls. The steps run in the order given; every event raised is printed as "host: ...".
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AddinExpress.MSO;
using Extensibility;

internal static class Program
{
    private static ADXAddinModule module;
    private static object app, explorer;
    private static string folderId, lastError;
    private static readonly List<object> inspectors = new List<object>(), seen = new List<object>();

    [STAThread]
    private static int Main(string[] args)
    {
        if (args.Length == 0)
        {
            Console.Error.WriteLine("usage: OutlookAddinHost <AddinAssembly.dll> [--folder <folder path>] [--click <control name or id>[=<value>]]\n" +
                "  [--inspect <item EntryID>] [--save] [--delete] [--close] [--wait <ms>] ...");
            return 2;
        }
        Type type = Types(Assembly.LoadFrom(args[0])).First(t => t.IsSubclassOf(typeof(ADXAddinModule)) && !t.IsAbstract);
        module = (ADXAddinModule)Activator.CreateInstance(type);
        app = Microsoft.VisualBasic.Interaction.CreateObject("Outlook.Application");
        Array custom = new object[0];
        module.OnConnection(app, ext_ConnectMode.ext_cm_Startup, module, ref custom);
        Log("OnRibbonBeforeLoad (ribbon XML " + (module.RibbonXml ?? "").Length + " chars)");
        Log("AddinStartupComplete");
        module.OnStartupComplete(ref custom);
        Step(() =>
        {
            explorer = ((dynamic)app).ActiveExplorer();
            folderId = EntryID(((dynamic)explorer).CurrentFolder);
            Log("ExplorerActivate");
            module.RaiseExplorerActivate(explorer);
        });
        for (int i = 1; i < args.Length; i++)
        {
            string value = i + 1 < args.Length ? args[i + 1] : null;
            switch (args[i])
            {
                case "--folder": i++; Step(() => SwitchFolder(FindFolder(value))); break;
                case "--click": i++; Step(() => Click(value)); break;
                case "--inspect": i++; Step(() => { Log("Display " + value); ((dynamic)app).Session.GetItemFromID(value).Display(); }); break;
                case "--save": Step(Save); break;
                case "--delete": Step(Delete); break;
                case "--close": Step(() => CloseInspector(inspectors.Last())); break;
                case "--wait": i++; Pump(int.Parse(value)); break;
                default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
            }
            Pump(0);
        }
        foreach (object inspector in inspectors.ToArray()) Step(() => CloseInspector(inspector));
        Log("AddinBeginShutdown");
        module.OnBeginShutdown(ref custom);
        Log("Quit");
        module.RaiseQuit();
        module.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
        return 0;
    }

    private static IEnumerable<Type> Types(Assembly assembly)
    {
        try { return assembly.GetTypes(); }
        catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null); }
    }

    private static void Log(string text) { Console.WriteLine("host: " + text); }

    /// <summary>Runs one step; a failure is printed (once while it repeats) and the run goes on, as Outlook does.</summary>
    private static void Step(Action action)
    {
        try { action(); }
        catch (Exception ex)
        {
            string text = "host: error: " + (ex is TargetInvocationException ? ex.InnerException : ex).ToString().Split('\n')[0];
            if (text != lastError) Console.Error.WriteLine(text);
            lastError = text;
        }
    }

    /// <summary>Runs the message loop (timers, forms) for ms milliseconds, watching for folder and inspector changes.</summary>
    private static void Pump(int ms)
    {
        Stopwatch watch = Stopwatch.StartNew();
        do
        {
            Application.DoEvents();
            Step(Watch);
            Thread.Sleep(10);
        } while (watch.ElapsedMilliseconds < ms);
    }

    /// <summary>What Outlook reports by itself: a folder the add-in switched to, an inspector it opened (item.Display()).</summary>
    private static void Watch()
    {
        if (explorer == null) return;
        object folder = ((dynamic)explorer).CurrentFolder;
        if (EntryID(folder) != folderId) SwitchFolder(folder);
        object inspector = ((dynamic)app).ActiveInspector();
        if (inspector == null || seen.Contains(inspector)) return;
        seen.Add(inspector);
        inspectors.Add(inspector);
        Log("NewInspector, InspectorActivate");
        module.RaiseNewInspector(inspector, FolderName(inspector));
    }

    private static string EntryID(object item) { return item == null ? null : (string)((dynamic)item).EntryID; }

    private static string FolderName(object inspector)
    {
        try { return (string)((dynamic)inspector).CurrentItem.Parent.Name; } catch { return ""; }
    }

    /// <summary>The folder at a path such as \\Mailbox\Inbox\Board, from the session's top folders down.</summary>
    private static object FindFolder(string path)
    {
        dynamic folders = ((dynamic)app).GetNamespace("MAPI").Folders;
        object folder = null;
        foreach (string name in path.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries))
        {
            folder = null;
            foreach (dynamic f in folders)
                if (string.Equals((string)f.Name, name, StringComparison.OrdinalIgnoreCase)) { folder = f; break; }
            if (folder == null) throw new ArgumentException("no folder " + name + " in " + path);
            folders = ((dynamic)folder).Folders;
        }
        return folder;
    }

    private static void SwitchFolder(object folder)
    {
        folderId = EntryID(folder);
        Log("ExplorerBeforeFolderSwitch " + ((dynamic)folder).FolderPath);
        if (module.RaiseExplorerBeforeFolderSwitch(explorer, folder)) { Log("folder switch cancelled"); return; }
        ((dynamic)explorer).CurrentFolder = (dynamic)folder;
        Log("ExplorerFolderSwitch");
        module.RaiseExplorerFolderSwitch(explorer, folder);
    }

    /// <summary>Why Outlook does not offer the control (hidden or disabled, itself or a container), or null.</summary>
    private static string Refused(ADXControlBase control)
    {
        for (ADXControlBase c = control; c != null; c = c.Parent)
            if (!c.Visible || !c.Enabled) return (c.Id ?? c.Caption) + " is " + (c.Visible ? "disabled" : "hidden");
        return null;
    }

    /// <summary>A control by the module's field name, Id or ControlTag; dynamic menus are opened (OnCreate) to look inside.</summary>
    private static ADXControlBase Find(string name)
    {
        FieldInfo field = module.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        if (field != null && field.GetValue(module) is ADXControlBase) return (ADXControlBase)field.GetValue(module);
        List<ADXRibbonMenu> opened = new List<ADXRibbonMenu>();
        while (true)
        {
            List<ADXControlBase> all = module.Parts<ADXControlBase>();
            ADXControlBase hit = all.FirstOrDefault(c => c.Id == name || c.ControlTag == name);
            if (hit != null) return hit;
            ADXRibbonMenu menu = all.OfType<ADXRibbonMenu>().FirstOrDefault(m => m.Dynamic && !opened.Contains(m) && Refused(m) == null);
            if (menu == null) return null;
            opened.Add(menu);
            Log("open menu " + menu.Id + " (OnCreate)");
            menu.Act(explorer, null);
        }
    }

    /// <summary>Clicks a control (name=value: types value into a combo box, chooses item value of a drop-down).</summary>
    private static void Click(string spec)
    {
        int eq = spec.IndexOf('=');
        string name = eq < 0 ? spec : spec.Substring(0, eq);
        ADXControlBase control = Find(name);
        if (control == null) throw new ArgumentException("no control " + name);
        if (Refused(control) != null) throw new InvalidOperationException(name + ": not offered, " + Refused(control));
        bool inInspector = control.Ribbons != 0 && (control.Ribbons & ADXRibbons.msrOutlookExplorer) == 0;
        object window = inInspector ? inspectors.LastOrDefault() : explorer;
        if (window == null) throw new InvalidOperationException(name + ": no inspector is open");
        Log("click " + name);
        control.Act(window, eq < 0 ? null : spec.Substring(eq + 1));
    }

    /// <summary>Saves the item of the last inspector: Write (the add-in may cancel), Save, AfterWrite.</summary>
    private static void Save()
    {
        object item = ((dynamic)inspectors.Last()).CurrentItem;
        Log("Write");
        if (ADXOutlookItemEvents.Raise(item, (c, e) => c.ProcessWrite(e))) { Log("save cancelled"); return; }
        ((dynamic)item).Save();
        Log("AfterWrite");
        ADXOutlookItemEvents.Raise(item, (c, e) => c.ProcessAfterWrite());
    }

    /// <summary>Deletes the item of the last inspector (its Delete button): BeforeDelete (the add-in may cancel), Delete, then
    /// the inspector closes (InspectorClose).</summary>
    private static void Delete()
    {
        object inspector = inspectors.Last(), item = ((dynamic)inspector).CurrentItem;
        Log("BeforeDelete");
        if (ADXOutlookItemEvents.Raise(item, (c, e) => c.ProcessBeforeDelete(item, e))) { Log("delete cancelled"); return; }
        string folder = FolderName(inspector);
        ((dynamic)item).Delete();
        Closed(inspector, folder);
    }

    /// <summary>Closes an inspector: item Close (the add-in may cancel), InspectorClose, then the inspector closes discarding changes.</summary>
    private static void CloseInspector(object inspector)
    {
        object item = ((dynamic)inspector).CurrentItem;
        Log("Close");
        if (ADXOutlookItemEvents.Raise(item, (c, e) => c.ProcessClose(e))) { Log("close cancelled"); return; }
        Closed(inspector, FolderName(inspector));
    }

    /// <summary>The inspector's window goes: InspectorClose, then it closes discarding changes.</summary>
    private static void Closed(object inspector, string folder)
    {
        inspectors.Remove(inspector);
        Log("InspectorClose");
        module.RaiseInspectorClose(inspector, folder);
        MethodInfo close = inspector.GetType().GetMethod("Close");
        close.Invoke(inspector, new[] { Enum.Parse(close.GetParameters()[0].ParameterType, "olDiscard") });
    }
}
