/*
 * Obtains the running email client, reads the saved folder entries from XML settings and adds one
 * calendar group per entry to the calendar navigation pane, all from the form's Load handler. Load
 * first sets the shared values on cCommonFunctions, creates the close handler and loads the
 * language object. It then calls GetOutlook, fills dicCBFolders and dicCBMissingNW, runs
 * LoadCBCalndarsinView and ends the process with exit code 0. NavigationFoldersCount reads how
 * many folders a navigation group named after a root folder holds.
 */
using System.Diagnostics;
using taltadex;
using System.Windows.Forms;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;
using CBCommonCodes;
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace CBLoadGroupsLoader
{
    public partial class frmMain : System.Windows.Forms.Form
    {

        public frmMain(bool Is64Bit)
        {
            _Is64Bit = Is64Bit;
            InitializeComponent();
        }

        cOutlookCloseEventHandler ObjOLClose;
        bool _Is64Bit;
        // The CB folders of the XML settings, and those whose network folder is missing (filled by ReadXMLSettings).
        System.Collections.Generic.Dictionary<string, cCBFolders> dicCBFolders, dicCBMissingNW;

        private void frmMain_Load(object sender, EventArgs e)
        {
            // These shared values are set before any other call, so they are in place when
            // LogAndCheck and GetOutlook run.
            taltadex.cCommonFunctions.IsExe = true;
            taltadex.cCommonFunctions.ApplicationVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
            taltadex.cCommonFunctions.ApplicationName = "Calendar Browser Load Groups";
            taltadex.cCommonFunctions.ProductName = "Calendar Browser";

            // Created before the LogAndCheck guard, so the handler exists even when Load returns
            // early. The field keeps it referenced for the form's lifetime.
            ObjOLClose = new cOutlookCloseEventHandler();
            ObjOLClose.ExitOnOutlookClose = true;

            // When LogAndCheck returns false, the handler stops here and no group is loaded.
            if (! taltadex.cCommonFunctions.LogAndCheck("frmMain_Load", "CBLoadGroupsLoader.frmMain", "", ""))
                return;

            // Must run first because objLang is read on the following lines.
            CBStatic.setLangObject();

            string strShutDown = "";
            try
            {
                // The <APP> placeholder in the localized shutdown text becomes the product name
                // before the text is passed to GetOutlook.
                strShutDown = CBStatic.objLang.LNGSHUTDOWN.Replace("<APP>", "Calendar Browser");

                taltadex.cCommonFunctions.GetOutlook(CBStatic.objLang.LNGO2KNEEDED, strShutDown);

                // ReadXMLSettings takes both dictionaries by ref and may replace them;
                // LoadCBCalndarsinView returns at once if dicCBFolders is still null.
                cXMLSettings objXMLSettings = new cXMLSettings();
                                
                // Read setting from XML file
                objXMLSettings.ReadXMLSettings(ref dicCBFolders, ref dicCBMissingNW);

                LoadCBCalndarsinView();
                // Ends the process before Load returns, so the form is never displayed after a
                // successful run; an exception skips this call and leaves the form open.
                System.Environment.Exit(0);
            }
            catch (Exception excError)
            {
                // StackTrace(1, true) skips this method's own frame. The exception is handed to
                // cErrorHandling and not rethrown.
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), excError, false);
            }
            
        }

        /// <summary>
        /// Returns the folder count of the calendar navigation group whose name equals
        /// oufRoot.Name, or 0. Example: such a group holding 3 calendars gives 3.
        /// </summary>
        private int NavigationFoldersCount(MAPIFolder oufRoot)
        {
            
            try
            {
                // Any failure while getting the pane or calendar module reaches the outer catch,
                // which returns 0.
                _NavigationPane objNav = taltadex.cCommonFunctions.OutlookApp.ActiveExplorer().NavigationPane;
                _CalendarModule objCal = (_CalendarModule) objNav.Modules.GetNavigationModule(OlNavigationModuleType.olModuleCalendar);
                taltadex.cRedemption objRedemption = new taltadex.cRedemption();

                int lngCount = 0;
                try
                {
                    // Indexing by a name that matches no group throws; the empty catch keeps
                    // lngCount at 0, so a missing group counts as empty.
                    lngCount = objCal.NavigationGroups[oufRoot.Name].NavigationFolders.Count;
                }
                catch { }

                if (objNav != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(objNav); }
                if (objCal != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(objCal); }

                return lngCount;
            }
            catch 
            {
                return 0; 
            }
            

        }


        /// <summary>
        /// Builds settings for each saved entry and adds its group to the pane. The first exception
        /// ends the whole loop, so later entries are not added.
        /// </summary>
        private void LoadCBCalndarsinView()
        {
            if (!taltadex.cCommonFunctions.LogAndCheck("LoadCBCalndarsinView", "CBLoadGroupsLoader.frmMain", "", ""))
                return;

            if (dicCBFolders == null)
            {
                return;
            }

            // Go thru the dictionary
            try
            {
                CBCommonCodes.cCBFolders objCBFolder;
                cCBFolders objCBFolderTemp = new CBCommonCodes.cCBFolders();
                cSettings objCBSettings;
                cCBOutlookCode objCB = new CBCommonCodes.cCBOutlookCode();
                cRedemption objRedemption = new cRedemption();

                foreach (CBCommonCodes.cCBFolders objCurrentObject in dicCBFolders.Values)
                {

                    objCBFolder = objCurrentObject;

                    MAPIFolder objolDefaultCalendar = objCBFolder.GetRootFOlder();

                    objCBFolderTemp.OLFolderName = objolDefaultCalendar.Folders.ToString();

                    // Refreshes the entry's name from the live root folder before the entry is
                    // attached to the settings object.
                    objCBFolder.OLFolderName = objolDefaultCalendar.Name; 

                    objCBSettings = null;
                    string strcurrentuser = objRedemption.GetCurrectUserName();

                    // A new cSettings is made for each entry. The root folder and folder info are
                    // set before GetSettings, and GetSettingsItem must run before GetCalendars
                    // because its item is passed in.
                    objCBSettings = new cSettings();
                    objCBSettings.SetRootFolder(objolDefaultCalendar);
                    objCBSettings.objCBFolderInfo = objCBFolder;
                    objCBSettings.GetSettings(false, false, true);
                    _PostItem objSettingsItem = objCBSettings.GetSettingsItem();
                    objCBSettings.GetCalendars(objSettingsItem, false);
                    objCB.AddCBGroupInNevigationPane(objolDefaultCalendar, objCBSettings);

                    // The settings item and root folder are released on every pass, and GC.Collect
                    // lets other wrappers created in the pass be collected before the next entry.
                    System.Runtime.InteropServices.Marshal.ReleaseComObject(objSettingsItem);
                    if (objolDefaultCalendar != null) { System.Runtime.InteropServices.Marshal.ReleaseComObject(objolDefaultCalendar); }

                    GC.Collect();

                }
            }
            catch (Exception excError) {
                cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), excError, false);

            }
        }
    
    }
}
