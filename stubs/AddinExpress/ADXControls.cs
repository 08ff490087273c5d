// Stand-in for Add-in Express (AddinExpress.MSO): ribbon controls, command bars and their controls, keyboard shortcuts.
// They keep what the add-in sets; the host example (stubs/AddinHost) clicks them through Act, as Outlook would.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace AddinExpress.MSO
{
    [Flags] public enum ADXRibbons { msrOutlookExplorer = 1, msrOutlookMailRead = 2, msrOutlookMailCompose = 4, msrOutlookAppointment = 8, msrOutlookTask = 16 }
    public enum ADXRibbonXControlSize { Large = 1 }
    [Flags] public enum ADXMsoButtonStyle { msoButtonIcon = 1, msoButtonCaption = 2, adxMsoButtonIconAndCaption = 3 }
    [Flags] public enum ADXOlExplorerItemTypes { olMailItem = 1, olAppointmentItem = 2, olTaskItem = 4 }

    public delegate void ADXRibbonOnAction_EventHandler(object sender, IRibbonControl control, bool pressed);
    public delegate void ADXRibbonOnActionChange_EventHandler(object sender, IRibbonControl control, string text);
    public delegate void ADXRibbonOnActionSelected_EventHandler(object sender, IRibbonControl control, string selectedId, int selectedIndex);
    public delegate void ADXRibbonCreateMenu_EventHandler(object sender, ADXRibbonCreateMenuEventArgs e);
    public delegate void ADXRibbonPropertyChanging_EventHandler(object sender, ADXRibbonPropertyChangingEventArgs e);
    public delegate void ADXClick_EventHandler(object sender);
    public delegate void ADXAction_EventHandler(object sender);

    /// <summary>The control Office passes to a ribbon callback, and the window (explorer or inspector) it sits in.</summary>
    public interface IRibbonControl
    {
        /// <summary>
        /// Only Id and Context are offered; Office's IRibbonControl also carries the control's Tag.
        /// </summary>
        string Id { get; }
        object Context { get; }
    }

    internal class RibbonControl : IRibbonControl
    {
        public string Id { get; set; }
        public object Context { get; set; }
    }

    public class ADXRibbonPropertyChangingEventArgs : EventArgs { }

    public class ADXRibbonCreateMenuEventArgs : EventArgs
    {
        private readonly ADXRibbonMenu menu;
        internal ADXRibbonCreateMenuEventArgs(ADXRibbonMenu menu) { this.menu = menu; }
        public void Clear() { menu.Controls.Clear(); }
        public void AddControl(ADXControlBase control) { menu.Controls.Add(control); }
    }

    /// <summary>Child controls of a tab, group, box, menu, command bar or popup.</summary>
    public class ADXControls : Collection<ADXControlBase>
    {
        private readonly ADXControlBase owner;
        internal ADXControls(ADXControlBase owner) { this.owner = owner; }
        public new ADXControlBase Add(ADXControlBase control) { base.Add(control); return control; }
        protected override void InsertItem(int index, ADXControlBase item) { item.Parent = owner; base.InsertItem(index, item); }
    }

    /// <summary>What the ribbon and command-bar controls share.</summary>
    public abstract class ADXControlBase : Component
    {
        private ADXControls controls;

        protected ADXControlBase(IContainer container) { if (container != null) container.Add(this); }

        public string Id { get; set; }
        public string Caption { get; set; }
        public string ScreenTip { get; set; }
        public string SuperTip { get; set; }
        public string TooltipText { get; set; }
        public string ControlTag { get; set; }
        public object Tag { get; set; }
        public bool Visible { get; set; } = true;
        public bool Enabled { get; set; } = true;
        public bool Temporary { get; set; }
        public int UpdateCounter { get; set; }
        public int Image { get; set; } = -1;
        public ImageList ImageList { get; set; }
        public string ImageMso { get; set; }
        public Color ImageTransparentColor { get; set; }
        public ADXRibbons Ribbons { get; set; }
        public ADXRibbonXControlSize Size { get; set; }
        public ADXMsoButtonStyle Style { get; set; }
        public ADXControls Controls { get { return controls ?? (controls = new ADXControls(this)); } }
        /// <summary>The control whose Controls hold this one.</summary>
        internal ADXControlBase Parent { get; set; }

        /// <summary>Office re-reads the control's properties; here they are read when used.</summary>
        public void Invalidate() { }

        /// <summary>The user's action on the control in <paramref name="context"/> (explorer or inspector); value: typed text or chosen item.</summary>
        internal virtual void Act(object context, string value) { }

        internal IRibbonControl Ribbon(object context) { return new RibbonControl { Id = Id, Context = context }; }

        internal XElement ToXml(XNamespace ns, string idMso)
        {
            string kind = GetType().Name.Substring("ADXRibbon".Length);
            return new XElement(ns + (char.ToLower(kind[0]) + kind.Substring(1)),
                Id == null ? null : new XAttribute("id", Id), idMso == null ? null : new XAttribute("idMso", idMso),
                Caption == null ? null : new XAttribute("label", Caption), new XAttribute("getVisible", "getVisible_Callback"),
                Controls.Select(c => c.ToXml(ns, null)));
        }
    }

    public class ADXRibbonTab : ADXControlBase
    {
        public ADXRibbonTab(IContainer container) : base(container) { }
        public string IdMso { get; set; }
    }

    public class ADXRibbonGroup : ADXControlBase
    {
        public ADXRibbonGroup(IContainer container) : base(container) { }
        public string InsertAfterIdMso { get; set; }
        public string InsertBeforeIdMso { get; set; }
    }

    public class ADXRibbonBox : ADXControlBase
    {
        public ADXRibbonBox(IContainer container) : base(container) { }
    }

    public class ADXRibbonLabel : ADXControlBase
    {
        public ADXRibbonLabel(IContainer container) : base(container) { }
    }

    public class ADXRibbonButton : ADXControlBase
    {
        public ADXRibbonButton(IContainer container) : base(container) { }
        public event ADXRibbonOnAction_EventHandler OnClick;
        public event ADXRibbonPropertyChanging_EventHandler PropertyChanging;
        /// <summary>
        /// pressed is always false and PropertyChanging is never raised. In Add-in Express a toggle
        /// button passes its new state, and PropertyChanging fires when Office reads a property.
        /// </summary>
        internal override void Act(object context, string value) { if (OnClick != null) OnClick(this, Ribbon(context), false); }
    }

    public class ADXRibbonMenu : ADXControlBase
    {
        public ADXRibbonMenu(IContainer container) : base(container) { }
        /// <summary>The content is made by OnCreate each time the menu opens.</summary>
        public bool Dynamic { get; set; }
        /// <summary>
        /// OnCreate is raised on every opening whether or not Dynamic is set; Add-in Express raises
        /// it only for a dynamic menu.
        /// </summary>
        public event ADXRibbonCreateMenu_EventHandler OnCreate;
        /// <summary>Opening the menu.</summary>
        internal override void Act(object context, string value) { if (OnCreate != null) OnCreate(this, new ADXRibbonCreateMenuEventArgs(this)); }
    }

    public class ADXRibbonItem : ADXControlBase
    {
        public ADXRibbonItem(IContainer container = null) : base(container) { }
    }

    public class ADXRibbonComboBox : ADXControlBase
    {
        public ADXRibbonComboBox(IContainer container) : base(container) { }
        public string Text { get; set; }
        public List<ADXRibbonItem> Items { get; } = new List<ADXRibbonItem>();
        public event ADXRibbonOnActionChange_EventHandler OnChange;
        /// <summary>The user typed or chose <paramref name="value"/>.</summary>
        internal override void Act(object context, string value)
        {
            Text = value;
            if (OnChange != null) OnChange(this, Ribbon(context), value);
        }
    }

    public class ADXRibbonDropDown : ADXControlBase
    {
        public ADXRibbonDropDown(IContainer container) : base(container) { }
        public List<ADXRibbonItem> Items { get; } = new List<ADXRibbonItem>();
        public int SelectedItemIndex { get; set; } = -1;
        public string SelectedItemId
        {
            get { return SelectedItemIndex >= 0 && SelectedItemIndex < Items.Count ? Items[SelectedItemIndex].Id : null; }
            set { SelectedItemIndex = Items.FindIndex(i => i.Id == value); }
        }
        public event ADXRibbonOnActionSelected_EventHandler OnAction;
        /// <summary>The user chose the item <paramref name="value"/> (index, Id or Caption).</summary>
        internal override void Act(object context, string value)
        {
            int index;
            SelectedItemIndex = int.TryParse(value, out index) ? index : Items.FindIndex(i => i.Id == value || i.Caption == value);
            if (OnAction != null) OnAction(this, Ribbon(context), SelectedItemId, SelectedItemIndex);
        }
    }

    public class ADXRibbonContextMenu : ADXControlBase
    {
        public ADXRibbonContextMenu(IContainer container) : base(container) { }
        public List<string> ContextMenuNames { get; } = new List<string>();
    }

    public class ADXOlExplorerCommandBar : ADXControlBase
    {
        public ADXOlExplorerCommandBar(IContainer container) : base(container) { }
        public string CommandBarName { get; set; }
        public string CommandBarTag { get; set; }
        public string Description { get; set; }
        public ADXOlExplorerItemTypes ItemTypes { get; set; }
    }

    public class ADXContextMenu : ADXControlBase
    {
        public ADXContextMenu(IContainer container) : base(container) { }
        public string CommandBarName { get; set; }
        public string CommandBarTag { get; set; }
        public ADXOfficeHostApp SupportedApp { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
    }

    public class ADXCommandBarButton : ADXControlBase
    {
        public ADXCommandBarButton(IContainer container) : base(container) { }
        public event ADXClick_EventHandler Click;
        internal override void Act(object context, string value) { if (Click != null) Click(this); }
    }

    public class ADXCommandBarPopup : ADXControlBase
    {
        public ADXCommandBarPopup(IContainer container) : base(container) { }
    }

    public class ADXKeyboardShortcut : ADXControlBase
    {
        public ADXKeyboardShortcut(IContainer container) : base(container) { }
        public string ShortcutText { get; set; }
        public ADXOfficeHostApp SupportedApps { get; set; }
        public event ADXAction_EventHandler Action;
        /// <summary>The user pressed the keys.</summary>
        internal override void Act(object context, string value) { if (Action != null) Action(this); }
    }
}
