/*
 * Declares the state of an Add-in Express module for Outlook that is registered with COM under the
 * GuidAttribute and ProgId shown. That state covers constant tag prefixes; ribbon, command bar,
 * context menu and keyboard shortcut components; an Outlook forms manager; Windows Forms timers;
 * string-keyed settings and folder lookups; and several flags. The constructor turns on visual
 * styles and then builds the components through InitializeComponent.
 */
using System.Collections.Generic;
using System.Threading;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Web.Script.Serialization;
using AddinExpress.MSO;
using AddinExpress.OL;



using Microsoft.Win32;
namespace CBClientTool
{
    /// <summary>
    ///   ADXAddinModule implements the core functionality for Add-in Express add-in modules
    /// </summary>
    [System.Runtime.InteropServices.GuidAttribute("0A62D544-21BA-4893-A7E2-F4A75094A086")]
    [System.Runtime.InteropServices.ProgId("CBClientTool.AddinModule")]
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        /// <summary>
        /// Constant tag prefixes, grouped by set: two for ribbon menus, explorer-ribbon buttons and
        /// command-bar buttons. Within a set, search, manage, overview and browse-network each have
        /// their own string, so a tag tells which command it belongs to.
        /// </summary>
        private const string TagRibDynamicMenu = "menuDynamicCB_";
        private const string TagRibDynamicMenuMissingNW = "menuDynamicMissingNWCB_";

        private const string TagRibExpSearch = "btnSearchExpRibbon_";
        private const string TagRibExpManage = "btnManageExpRibbon_";
        private const string TagRibExpOverview = "btnOverviewExpRibbon_";
        /// <summary>
        /// Holds the same value as TagRibExpBrowseNetwork below, so a test against either constant
        /// matches the same tags.
        /// </summary>
        private const string agRibExpBrowseNetwork = "btnBrowseNetworkExpRibbon_";

        private const string TagRibCmdSearch = "btnSearchCmd_";
        private const string TagRibCmdManage = "btnManageCmd_";
        private const string TagRibCmdOverview = "btnOverviewCmd_";
        private const string TagRibCmdBrowseNetwork = "btnBrowseNetworkCmd_";
        private const string TagRibExpBrowseNetwork = "btnBrowseNetworkExpRibbon_";




        private AddinExpress.MSO.ADXRibbonButton adxRBtnInspSupply;
        private AddinExpress.MSO.ADXRibbonDropDown adxRDropProject;
        private AddinExpress.MSO.ADXRibbonTab adxRibbonTabCB;
        private AddinExpress.MSO.ADXRibbonGroup adxRibbonGrpCB;
        private AddinExpress.MSO.ADXRibbonButton adxRbnBtnAddCbGrp;
        private AddinExpress.MSO.ADXRibbonButton adxRbnBtnSearch;
        private AddinExpress.MSO.ADXRibbonButton adxRbnBtnManage;
        private AddinExpress.MSO.ADXRibbonButton adxRbnBtnOverview;

        private AddinExpress.MSO.ADXRibbonTab CBRbnTabInsp;
        private AddinExpress.MSO.ADXRibbonGroup adxRbnGrp;
        private AddinExpress.MSO.ADXRibbonButton adxRbnBtnInspSupply;

        private AddinExpress.MSO.ADXOutlookAppEvents OlEvents;

        private AddinExpress.MSO.ADXRibbonButton adxRbnBtnDiscription;

        private bool FirstExplorerActivate = false;
        private string LastExplorerEntryID = "";

        private AddinExpress.MSO.ADXRibbonMenu adxRMenuSelCBGrp;
        private AddinExpress.MSO.ADXRibbonMenu adxRMenuNetwork;
        private AddinExpress.MSO.ADXRibbonMenu adxRCBNetwork;

        private AddinExpress.MSO.ADXCommandBarPopup adxCommandBarPopup8;
        private AddinExpress.MSO.ADXCommandBarPopup adxCommandBarPopup9;
        private AddinExpress.MSO.ADXCommandBarPopup adxCommandBarPopup10;

        private System.Windows.Forms.ImageList CBImageList2007;

        /// <summary>
        /// No initializer is given, so these lookups, objCB2010, objCBGroupSettings and itemEvents
        /// stay null until assigned, and code that reads them must allow for that.
        /// </summary>
        private Dictionary<string, cPerCBGroupSettings> dicCBRootFolders;
        private Dictionary<string, CBCommonCodes.cCBFolders> dicCBFolders;
        private Dictionary<string, CBCommonCodes.cCBFolders> dicCBMissingNW;
        private cCB2010 objCB2010;
        private cPerCBGroupSettings objCBGroupSettings;
        /// <summary>
        /// Holds a cInspectorEvents. Its ProcessClose and ProcessWrite call back into this module's
        /// IsCurrentFolderCB, getGroupSettings, SendEmail and CBPaneHost.
        /// </summary>
        private cInspectorEvents itemEvents;

        private cAppItems objCBMonitorFolder;

        private bool blnShowManage = true;
        private bool blnShowOverview = true;

        private bool IsCBFolder;
        private bool IsSharedFOlder;

        private AddinExpress.MSO.ADXRibbonBox adxRibbonBoxProjects;
        private AddinExpress.MSO.ADXRibbonLabel ilblProject;
        private AddinExpress.MSO.ADXRibbonButton ibtnProject;
        private System.Windows.Forms.ImageList CBImageList2010;
        private System.Windows.Forms.Timer timStartupTimer;
        private System.Windows.Forms.Timer timFolderSwitch;
        private System.Windows.Forms.Timer timCallBack;
        private System.Windows.Forms.Timer timRunCBLoadGroup;
        private AddinExpress.MSO.ADXRibbonComboBox cmbCBProjects;
        private AddinExpress.OL.ADXOlFormsManager CBPane;
        /// <summary>
        /// Public so that cInspectorEvents.ProcessWrite can find the pane form for an inspector
        /// with GetForm and save its extra booking properties.
        /// </summary>
        public AddinExpress.OL.ADXOlFormsCollectionItem CBPaneHost;
        private AddinExpress.MSO.ADXOlExplorerCommandBar CBOLCommandBar;
        private AddinExpress.MSO.ADXCommandBarButton olCMDBarbtnCBAddCBGrp;
        private AddinExpress.MSO.ADXCommandBarButton olCMDBarbtnCBSearch;
        private AddinExpress.MSO.ADXCommandBarButton olCMDBarbtnCBDescription;
        private AddinExpress.MSO.ADXCommandBarButton olCMDBarbtnCBManage;
        private AddinExpress.MSO.ADXCommandBarButton olCMDBarbtnCBOverview;
        private AddinExpress.MSO.ADXCommandBarPopup olCMDBarPopUPCBSearch;
        private AddinExpress.MSO.ADXCommandBarPopup olCMDBarPopUPCBManage;
        private AddinExpress.MSO.ADXCommandBarPopup olCMDBarPopUPCBOverview;
        private AddinExpress.MSO.ADXCommandBarPopup olCMDBarPopUPCBBrowseNW;
        private AddinExpress.MSO.ADXRibbonTab CBRibbonContext;
        private AddinExpress.MSO.ADXRibbonGroup CBRibbonContextGroup;
        private AddinExpress.MSO.ADXRibbonComboBox cmbProjectRibben;
        private AddinExpress.MSO.ADXRibbonBox CBRibbonBoxProject;
        private AddinExpress.MSO.ADXRibbonLabel lblProjectRibb;
        private AddinExpress.MSO.ADXRibbonButton btnProjectRibb;
        private AddinExpress.MSO.ADXRibbonButton btnSupplyRibb;
        private System.Windows.Forms.Timer timInsActivate;

        private AddinExpress.MSO.ADXRibbonContextMenu adxRibbonContextMenuPDF;
        private AddinExpress.MSO.ADXRibbonButton adxRibbonBtnPDF;
        private AddinExpress.MSO.ADXKeyboardShortcut adxKeyboardShortcutPDF;
        private AddinExpress.MSO.ADXContextMenu adxContextMenuPDF;
        private AddinExpress.MSO.ADXCommandBarButton adxCommandBarBtnPDF;

        public cPerCBGroupSettings objGroupCommonSettingForHostPane;

        private System.Windows.Forms.Timer timExportToPDF;
        private System.Windows.Forms.Timer timAfterFolderSwitch;
        private bool IsExporting = false;
        private System.ComponentModel.IContainer components;
        

        /// <summary>
        /// EnableVisualStyles has to run before InitializeComponent creates any controls, or those
        /// controls keep the classic look.
        /// </summary>
        public AddinModule()
        {
            System.Windows.Forms.Application.EnableVisualStyles();
            InitializeComponent();
        }
    }
}
