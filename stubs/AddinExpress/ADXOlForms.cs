// Stand-in for Add-in Express (AddinExpress.OL, AddinExpress.MSO.ADXOlPropertyPage): Outlook forms (panes embedded in
// explorer and inspector windows). The forms manager creates the form class named by FormClassName when a window matches
// an item's rules: an explorer whose folder path is FolderName, an inspector whose item is of InspectorItemTypes.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using AddinExpress.MSO;

namespace AddinExpress.MSO
{
    /// <summary>A page of Outlook's Options or folder Properties dialog.</summary>
    public class ADXOlPropertyPage : UserControl { }
}

namespace AddinExpress.OL
{
    public enum ADXOlExplorerLayout { WebViewPane }
    public enum ADXOlInspectorLayout { BottomSubpane }
    public enum ADXOlInspectorAllowedDropRegions { BottomSubpane }
    [Flags] public enum ADXOlInspectorItemTypes { olAppointment = 1 }
    public enum ADXRegionBorderStyle { None }

    /// <summary>A form the forms manager embeds in an Outlook window.</summary>
    public class ADXOlForm : Form
    {
        public ADXAddinModule AddinModule { get; internal set; }
    }

    public class ADXOlFormsCollectionItem : Component
    {
        internal readonly Dictionary<object, ADXOlForm> Forms = new Dictionary<object, ADXOlForm>();

        public ADXOlFormsCollectionItem(IContainer container) { container.Add(this); }

        public string FormClassName { get; set; }
        /// <summary>Folder path (as Outlook's FolderPath, leading backslashes optional) whose explorer shows the form.</summary>
        public string FolderName { get; set; }
        public bool Enabled { get; set; } = true;
        public ADXOlExplorerLayout ExplorerLayout { get; set; }
        public ADXOlInspectorLayout InspectorLayout { get; set; }
        public ADXOlInspectorItemTypes InspectorItemTypes { get; set; }
        public ADXOlInspectorAllowedDropRegions InspectorAllowedDropRegions { get; set; }
        public ADXRegionBorderStyle RegionBorder { get; set; }
        public bool UseOfficeThemeForBackground { get; set; }

        /// <summary>The form shown in this explorer or inspector, or null.</summary>
        public ADXOlForm GetForm(object window)
        {
            ADXOlForm form;
            return window != null && Forms.TryGetValue(window, out form) ? form : null;
        }
    }

    public class ADXOlFormsManager : Component
    {
        public delegate void NewInspector_EventHandler(object inspector);

        private ADXAddinModule owner;

        public ADXOlFormsManager(IContainer container) { container.Add(this); }

        public List<ADXOlFormsCollectionItem> Items { get; } = new List<ADXOlFormsCollectionItem>();
        /// <summary>Raised for a new inspector before its forms are made, so the add-in can still enable or disable items.</summary>
        public event NewInspector_EventHandler ADXNewInspector;

        public void SetOwner(ADXAddinModule module) { owner = module; }

        internal void FolderSwitch(object explorer, object folder)
        {
            string path = folder == null ? "" : ((string)((dynamic)folder).FolderPath).TrimStart('\\');
            foreach (ADXOlFormsCollectionItem item in Items)
            {
                Close(item, explorer);
                if (item.Enabled && !string.IsNullOrEmpty(item.FolderName) && string.Equals(item.FolderName.TrimStart('\\'), path, StringComparison.OrdinalIgnoreCase))
                    Show(item, explorer);
            }
        }

        internal void NewInspector(object inspector)
        {
            if (ADXNewInspector != null) ADXNewInspector(inspector);
            string messageClass = Convert.ToString(((dynamic)inspector).CurrentItem.MessageClass);
            foreach (ADXOlFormsCollectionItem item in Items)
                if (item.Enabled && (item.InspectorItemTypes & ADXOlInspectorItemTypes.olAppointment) != 0 && messageClass.StartsWith("IPM.Appointment", StringComparison.OrdinalIgnoreCase))
                    Show(item, inspector);
        }

        internal void InspectorClose(object inspector)
        {
            foreach (ADXOlFormsCollectionItem item in Items) Close(item, inspector);
        }

        private void Show(ADXOlFormsCollectionItem item, object window)
        {
            ADXOlForm form = (ADXOlForm)Activator.CreateInstance(owner.GetType().Assembly.GetType(item.FormClassName, true));
            form.AddinModule = owner;
            item.Forms[window] = form;
            form.Show();
        }

        private static void Close(ADXOlFormsCollectionItem item, object window)
        {
            ADXOlForm form = item.GetForm(window);
            if (form == null) return;
            item.Forms.Remove(window);
            form.Close();
        }
    }
}
