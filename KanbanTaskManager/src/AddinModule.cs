/*
 * Builds the add-in's ribbon tabs, command bars, timers and Outlook event hooks, and works with
 * separate settings and sync programs through files. Start-up runs in stages: the first explorer
 * activation sets up globals and the sync queue, then StartupTimer loads settings and the Kanban
 * folder and starts timCallBack. CallSyncApp writes each request to a temporary file and queues
 * its command line, so sync programs run one at a time. timCallBack polls for reply files, whose
 * handlers merge tasks, update the HTML board through CallHTMLFormFunction and start the next
 * queued command. Inspector events fill the task pickers and attach cInspectorEvents to one task.
 */
namespace KanbanTaskManager
{
    using Outlook = Microsoft.Office.Interop.Outlook;
    using AddinExpress.MSO;
    using AddinExpress.OL;
    using taltadex;
    using SyvaNia;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Web.Script.Serialization;
    using System.Windows.Forms;

    [Guid("1190EC79-B94C-4BC0-B1D6-B33DE8AA3680"), ProgId("Kanban.AddinModule")]
    public partial class AddinModule : ADXAddinModule
    {
        /// <summary>
        /// Defaults stored by SetSelectedIndex. GetSettingDefaultValues falls back to them for a
        /// task that has no Kanban user properties. They are 0 until the first SetSelectedIndex
        /// call and keep their values until the next one, so every later new task starts from the
        /// same choices.
        /// </summary>
        private int defaultPhaseId = 0;
        private int defaultProjectId = 0;
        private int defaultResponsibleId = 0;
        private int defaultExtraValueId = 0;
        /// <summary>
        /// Command lines for the sync program, in request order. The head is the command currently
        /// running and stays queued until its reply file arrives. CallSyncApp launches a command at
        /// once only when the queue is empty.
        /// </summary>
        private Queue<string> SyncEXEQueue;
        /// <summary>
        /// Set on the first explorer activation, so the one-time start-up in that handler runs once
        /// per session, although the event fires on every explorer activation.
        /// </summary>
        private bool FirstExpActivat = false;
        private bool newInspector = false;
        private Outlook.OlImportance defaultImportance;
        /// <summary>
        /// Web-view state of the folder, read by DoShowWebViewPaneADXOlForm just before it clears
        /// the folder's own web-view property. The three values are captured together each time the
        /// board is installed.
        /// </summary>
        private bool FolderWebViewOn = false;
        private string WebViewPaneFolderEntryID = string.Empty;
        private string FolderWebViewURL = string.Empty;
        /// <summary>
        /// True once KanBanFolder has been found by LoadJSonSettings or created by
        /// CallCreateFolderDialog. The folder-switch and inspector handlers test it first and do
        /// nothing while it is false.
        /// </summary>
        private bool IsKanbanOLFolderPresent = false;
        /// <summary>
        /// True while the explorer shows the Kanban folder. In this class only the folder-switch
        /// handler sets it. SetButtonsVisibility, ProcessSyncCallBack and NewInspector read it.
        /// </summary>
        public bool IsInKanbanFolder = false;
        private Timer StartupTimer;
        /// <summary>
        /// Whether a database connection is configured. LoadJSonSettings sets it from the settings
        /// file, and each settings reply then overwrites it. It chooses between the connected and
        /// unconnected button sets.
        /// </summary>
        private bool IsConnectedtoDB = false;
        /// <summary>
        /// True from the moment a user starts a full sync until the next sync reply has been
        /// processed, whichever request that reply answers. While it is true, that reply's merge
        /// empties the Kanban folder first, and the first refresh tick shows the board's loader.
        /// </summary>
        private bool IsSynchButtonClicked = false;
        private bool CallBackFromExampleData = false;
        /// <summary>
        /// Started at the end of start-up and never stopped in this class. Every 500 ms it runs
        /// CallBacks to look for reply files.
        /// </summary>
        private Timer timCallBack;
         /// <summary>
         /// Set by the board form so the add-in can send it ChangeType commands. Every caller here
         /// checks it for null, and all but the refresh tick also require isHTMLPageLoaded.
         /// </summary>
         public HtmlFormCallBack CallHTMLFormFunction { get; set; }
         /// <summary>
         /// Read before most board messages; while it is false, those messages are skipped.
         /// </summary>
         public bool isHTMLPageLoaded = false;
        /// <summary>
        /// The task folder that mirrors the board. It is null until LoadJSonSettings finds it or
        /// CallCreateFolderDialog creates it, and its COM reference is released on quit.
        /// </summary>
        private Outlook.MAPIFolder KanBanFolder;
        private ADXRibbonBox adxRibbonBoxRENTERAProject;
        private ADXRibbonBox adxRibbonBoxRENTERAPhase;
        private ADXRibbonBox adxRibbonBoxRENTERAResponsibe;
        private ADXRibbonLabel lblRENTERAProjectins;
        private ADXRibbonButton btnRENTERAProjectins;
        private ADXRibbonLabel lblRENTERAPhaseins;
        private ADXRibbonButton btnRENTERAPhaseins;
        private ADXRibbonLabel lblRENTERAResponsibleins;
        private ADXRibbonButton btnRENTERAResponsibleIns;
        private ADXRibbonDropDown rbddInsRENTERAExtravalue;
        private ADXRibbonBox adxRibbonBoxRENTERAExtravalue;
        private ADXRibbonLabel lblRENTERAExtravalueins;
        private ADXRibbonButton btnRENTERAExtravalueins;
        private ADXOlExplorerCommandBar kanbanCmdBarSettings;
        private ADXCommandBarButton cmdbarBtnShourtCuttoKanban;
        private ADXCommandBarButton cmdbarbtnKanbanSettings;
        private ADXCommandBarButton cmdbarBtnKanbanStatistics;
        private ADXCommandBarButton cmdbarbtnKanbanSyncTasks;
        private ADXRibbonTab rbtabRENTERAIns;
        /// <summary>
        /// Polls for the latest tasks while a multi-user session shows the Kanban folder.
        /// CallSyncApp switches it off for each latest or full sync, and ProcessSyncCallBack
        /// switches it back on.
        /// </summary>
        private Timer RefereshTimer;
        private ImageList imageListOL2007;
        private ADXOutlookAppEvents adxOutlookEvents;
        private ADXRibbonGroup rbtabGroupRENTERAIns;
        private ADXRibbonDropDown rbddInsRENTERAProject;
        private ADXRibbonDropDown rbddInsRENTERAPhase;
        private ADXRibbonDropDown rbddInsRENTERAResponsible;
        /// <summary>
        /// The one item-event sink. SetDDforInspector connects it to a Kanban task only while it is
        /// free, so at most one task is connected at a time. RemoveInpectorEventAttachment frees it
        /// again.
        /// </summary>
        private cInspectorEvents itemEvents;
        private ADXOlFormsManager adxOlFormsManager1;
        private ADXOlFormsCollectionItem adxOlFormsCollectionItem1;
        private ADXRibbonTab tabRENTERAMailShortCut;
        private ADXRibbonGroup tabgrpRENTERAMail;
        private ADXRibbonButton btnShortCutRENTERAMail;
        private ADXRibbonButton btnRENTERAMailSettings;
        private ImageList imageListOffice2010;
        private ADXRibbonTab adxRibbonRENTERATasks;
        private ADXRibbonGroup tabRENTERASettingsGroupTask;
        private ADXRibbonButton btnShortCutRENTERATask;
        private ADXRibbonButton btnRENTERATaskRibbonSettings;
        private ImageList ImageListReports2010;
        private ADXRibbonButton btnRENTERAMailStatistics;
        private ADXRibbonButton btnRENTERATaskRibbonStatistics;
        private ADXRibbonButton btnKanbanRibbonSyncTasks;
        private ADXRibbonContextMenu rcmKanbanMailMenu;
        private ADXRibbonButton btnNewRENTERATask;
        private IContainer components;

        /// <summary>
        /// Visual styles are enabled before the components are built, so forms shown by the add-in
        /// use them.
        /// </summary>
        public AddinModule()
        {
            Application.EnableVisualStyles();
            this.InitializeComponent();
        }

        /// <summary>
        /// Creates every component inside this.components and wires it up. StartupTimer starts at
        /// 1000 ms (0x3e8), timCallBack at 500 ms and RefereshTimer at 60000 ms. The phase and
        /// responsible dropdowns and the extra-value box start hidden. The mail shortcut, mail
        /// statistics, and the command-bar shortcut, statistics and sync buttons also start hidden
        /// until SetButtonsVisibility runs. Ribbon buttons choose icons by index in
        /// imageListOffice2010: 0 shortcut, 1 settings, 2 statistics, 3 sync. The mail and task
        /// settings buttons share btnsetting_OnClick, and both shortcut buttons share
        /// btnShortCutKanban_OnClick.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AddinModule));
            this.imageListOL2007 = new ImageList(this.components);
            this.adxOutlookEvents = new ADXOutlookAppEvents(this.components);
            this.rbtabRENTERAIns = new ADXRibbonTab(this.components);
            this.rbtabGroupRENTERAIns = new ADXRibbonGroup(this.components);
            this.rbddInsRENTERAProject = new ADXRibbonDropDown(this.components);
            this.adxRibbonBoxRENTERAProject = new ADXRibbonBox(this.components);
            this.lblRENTERAProjectins = new ADXRibbonLabel(this.components);
            this.btnRENTERAProjectins = new ADXRibbonButton(this.components);
            this.rbddInsRENTERAPhase = new ADXRibbonDropDown(this.components);
            this.adxRibbonBoxRENTERAPhase = new ADXRibbonBox(this.components);
            this.lblRENTERAPhaseins = new ADXRibbonLabel(this.components);
            this.btnRENTERAPhaseins = new ADXRibbonButton(this.components);
            this.rbddInsRENTERAResponsible = new ADXRibbonDropDown(this.components);
            this.adxRibbonBoxRENTERAResponsibe = new ADXRibbonBox(this.components);
            this.lblRENTERAResponsibleins = new ADXRibbonLabel(this.components);
            this.btnRENTERAResponsibleIns = new ADXRibbonButton(this.components);
            this.rbddInsRENTERAExtravalue = new ADXRibbonDropDown(this.components);
            this.adxRibbonBoxRENTERAExtravalue = new ADXRibbonBox(this.components);
            this.lblRENTERAExtravalueins = new ADXRibbonLabel(this.components);
            this.btnRENTERAExtravalueins = new ADXRibbonButton(this.components);
            this.adxOlFormsManager1 = new ADXOlFormsManager(this.components);
            this.adxOlFormsCollectionItem1 = new ADXOlFormsCollectionItem(this.components);
            this.tabRENTERAMailShortCut = new ADXRibbonTab(this.components);
            this.tabgrpRENTERAMail = new ADXRibbonGroup(this.components);
            this.btnShortCutRENTERAMail = new ADXRibbonButton(this.components);
            this.imageListOffice2010 = new ImageList(this.components);
            this.btnRENTERAMailSettings = new ADXRibbonButton(this.components);
            this.btnRENTERAMailStatistics = new ADXRibbonButton(this.components);
            this.ImageListReports2010 = new ImageList(this.components);
            this.adxRibbonRENTERATasks = new ADXRibbonTab(this.components);
            this.tabRENTERASettingsGroupTask = new ADXRibbonGroup(this.components);
            this.btnShortCutRENTERATask = new ADXRibbonButton(this.components);
            this.btnRENTERATaskRibbonSettings = new ADXRibbonButton(this.components);
            this.btnRENTERATaskRibbonStatistics = new ADXRibbonButton(this.components);
            this.btnKanbanRibbonSyncTasks = new ADXRibbonButton(this.components);
            this.rcmKanbanMailMenu = new ADXRibbonContextMenu(this.components);
            this.btnNewRENTERATask = new ADXRibbonButton(this.components);
            this.StartupTimer = new Timer(this.components);
            this.timCallBack = new Timer(this.components);
            this.RefereshTimer = new Timer(this.components);
            this.kanbanCmdBarSettings = new ADXOlExplorerCommandBar(this.components);
            this.cmdbarBtnShourtCuttoKanban = new ADXCommandBarButton(this.components);
            this.cmdbarbtnKanbanSettings = new ADXCommandBarButton(this.components);
            this.cmdbarBtnKanbanStatistics = new ADXCommandBarButton(this.components);
            this.cmdbarbtnKanbanSyncTasks = new ADXCommandBarButton(this.components);
            this.imageListOL2007.ImageStream = (ImageListStreamer)resources.GetObject("imageListOL2007.ImageStream");
            this.imageListOL2007.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListOL2007.Images.SetKeyName(0, "KTMOL_16x16.bmp");
            this.imageListOL2007.Images.SetKeyName(1, "setting.bmp");
            this.imageListOL2007.Images.SetKeyName(2, "statistics.bmp");
            this.imageListOL2007.Images.SetKeyName(3, "Sync_16X16.bmp");
            this.adxOutlookEvents.Quit += new EventHandler(this.adxOutlookEvents_Quit);
            this.adxOutlookEvents.NewInspector += new ADXOlInspector_EventHandler(this.adxOutlookEvents_NewInspector);
            this.adxOutlookEvents.InspectorActivate += new ADXOlInspector_EventHandler(this.adxOutlookEvents_InspectorActivate);
            this.adxOutlookEvents.InspectorClose += new ADXOlInspector_EventHandler(this.adxOutlookEvents_InspectorClose);
            this.adxOutlookEvents.ExplorerActivate += new ADXOlExplorer_EventHandler(this.adxOutlookEvents_ExplorerActivate);
            this.adxOutlookEvents.ExplorerBeforeFolderSwitch += new ADXOlExplorerBeforeFolderSwitch_EventHandler(this.adxOutlookEvents_ExplorerBeforeFolderSwitch);
            this.rbtabRENTERAIns.Caption = "RENTERA";
            this.rbtabRENTERAIns.Controls.Add(this.rbtabGroupRENTERAIns);
            this.rbtabRENTERAIns.Id = "rbtabRENTERAIns";
            this.rbtabRENTERAIns.IdMso = "TabTask";
            this.rbtabRENTERAIns.Ribbons = ADXRibbons.msrOutlookTask;
            this.rbtabGroupRENTERAIns.Caption = "Kanban Task Manager";
            this.rbtabGroupRENTERAIns.Controls.Add(this.rbddInsRENTERAProject);
            this.rbtabGroupRENTERAIns.Controls.Add(this.adxRibbonBoxRENTERAProject);
            this.rbtabGroupRENTERAIns.Controls.Add(this.rbddInsRENTERAPhase);
            this.rbtabGroupRENTERAIns.Controls.Add(this.adxRibbonBoxRENTERAPhase);
            this.rbtabGroupRENTERAIns.Controls.Add(this.rbddInsRENTERAResponsible);
            this.rbtabGroupRENTERAIns.Controls.Add(this.adxRibbonBoxRENTERAResponsibe);
            this.rbtabGroupRENTERAIns.Controls.Add(this.rbddInsRENTERAExtravalue);
            this.rbtabGroupRENTERAIns.Controls.Add(this.adxRibbonBoxRENTERAExtravalue);
            this.rbtabGroupRENTERAIns.Id = "rbtabGroupRENTERAIns";
            this.rbtabGroupRENTERAIns.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.rbtabGroupRENTERAIns.InsertAfterIdMso = "GroupShow";
            this.rbtabGroupRENTERAIns.Ribbons = ADXRibbons.msrOutlookTask;
            this.rbddInsRENTERAProject.Caption = "Project";
            this.rbddInsRENTERAProject.Id = "rbddInsRENTERAProject";
            this.rbddInsRENTERAProject.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.rbddInsRENTERAProject.Ribbons = ADXRibbons.msrOutlookTask;
            this.rbddInsRENTERAProject.OnAction += new ADXRibbonOnActionSelected_EventHandler(this.rbddInsProject_OnAction);
            this.adxRibbonBoxRENTERAProject.Controls.Add(this.lblRENTERAProjectins);
            this.adxRibbonBoxRENTERAProject.Controls.Add(this.btnRENTERAProjectins);
            this.adxRibbonBoxRENTERAProject.Id = "adxRibbonBoxRENTERAProject";
            this.adxRibbonBoxRENTERAProject.Ribbons = ADXRibbons.msrOutlookTask;
            this.lblRENTERAProjectins.Id = "lblRENTERAProjectins";
            this.lblRENTERAProjectins.Ribbons = ADXRibbons.msrOutlookTask;
            this.btnRENTERAProjectins.Caption = "Project";
            this.btnRENTERAProjectins.Id = "btnRENTERAProjectins";
            this.btnRENTERAProjectins.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRENTERAProjectins.Ribbons = ADXRibbons.msrOutlookTask;
            this.btnRENTERAProjectins.OnClick += new ADXRibbonOnAction_EventHandler(this.ibtnProject_OnClick);
            this.rbddInsRENTERAPhase.Caption = "Phase";
            this.rbddInsRENTERAPhase.Id = "rbddInsRENTERAPhase";
            this.rbddInsRENTERAPhase.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.rbddInsRENTERAPhase.Ribbons = ADXRibbons.msrOutlookTask;
            this.rbddInsRENTERAPhase.Visible = false;
            this.rbddInsRENTERAPhase.OnAction += new ADXRibbonOnActionSelected_EventHandler(this.rbddInsPhase_OnAction);
            this.adxRibbonBoxRENTERAPhase.Controls.Add(this.lblRENTERAPhaseins);
            this.adxRibbonBoxRENTERAPhase.Controls.Add(this.btnRENTERAPhaseins);
            this.adxRibbonBoxRENTERAPhase.Id = "adxRibbonBoxRENTERAPhase";
            this.adxRibbonBoxRENTERAPhase.Ribbons = ADXRibbons.msrOutlookTask;
            this.lblRENTERAPhaseins.Id = "lblRENTERAPhaseins";
            this.lblRENTERAPhaseins.Ribbons = ADXRibbons.msrOutlookTask;
            this.btnRENTERAPhaseins.Caption = "Phase";
            this.btnRENTERAPhaseins.Id = "btnRENTERAPhaseins";
            this.btnRENTERAPhaseins.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRENTERAPhaseins.Ribbons = ADXRibbons.msrOutlookTask;
            this.btnRENTERAPhaseins.OnClick += new ADXRibbonOnAction_EventHandler(this.ibtnPhase_OnClick);
            this.rbddInsRENTERAResponsible.Caption = "Responsible";
            this.rbddInsRENTERAResponsible.Id = "rbddInsRENTERAResponsible";
            this.rbddInsRENTERAResponsible.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.rbddInsRENTERAResponsible.Ribbons = ADXRibbons.msrOutlookTask;
            this.rbddInsRENTERAResponsible.Visible = false;
            this.rbddInsRENTERAResponsible.OnAction += new ADXRibbonOnActionSelected_EventHandler(this.rbddInsResponsible_OnAction);
            this.adxRibbonBoxRENTERAResponsibe.Controls.Add(this.lblRENTERAResponsibleins);
            this.adxRibbonBoxRENTERAResponsibe.Controls.Add(this.btnRENTERAResponsibleIns);
            this.adxRibbonBoxRENTERAResponsibe.Id = "adxRibbonBoxRENTERAResponsibe";
            this.adxRibbonBoxRENTERAResponsibe.Ribbons = ADXRibbons.msrOutlookTask;
            this.lblRENTERAResponsibleins.Id = "lblRENTERAResponsibleins";
            this.lblRENTERAResponsibleins.Ribbons = ADXRibbons.msrOutlookTask;
            this.btnRENTERAResponsibleIns.Caption = "Responsible";
            this.btnRENTERAResponsibleIns.Id = "btnRENTERAResponsibleIns";
            this.btnRENTERAResponsibleIns.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRENTERAResponsibleIns.Ribbons = ADXRibbons.msrOutlookTask;
            this.btnRENTERAResponsibleIns.OnClick += new ADXRibbonOnAction_EventHandler(this.ibtnResponsible_OnClick);
            this.rbddInsRENTERAExtravalue.Caption = "Extravalue";
            this.rbddInsRENTERAExtravalue.Id = "rbddInsRENTERAExtravalue";
            this.rbddInsRENTERAExtravalue.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.rbddInsRENTERAExtravalue.Ribbons = ADXRibbons.msrOutlookTask;
            this.rbddInsRENTERAExtravalue.OnAction += new ADXRibbonOnActionSelected_EventHandler(this.rbddInsRENTERAExtravalue_OnAction);
            this.adxRibbonBoxRENTERAExtravalue.Controls.Add(this.lblRENTERAExtravalueins);
            this.adxRibbonBoxRENTERAExtravalue.Controls.Add(this.btnRENTERAExtravalueins);
            this.adxRibbonBoxRENTERAExtravalue.Id = "adxRibbonBoxRENTERAExtravalue";
            this.adxRibbonBoxRENTERAExtravalue.Ribbons = ADXRibbons.msrOutlookTask;
            this.adxRibbonBoxRENTERAExtravalue.Visible = false;
            this.lblRENTERAExtravalueins.Caption = "lblRENTERAExtravalueins";
            this.lblRENTERAExtravalueins.Id = "lblRENTERAExtravalueins";
            this.lblRENTERAExtravalueins.Ribbons = ADXRibbons.msrOutlookTask;
            this.btnRENTERAExtravalueins.Caption = "btnRENTERAExtravalueins";
            this.btnRENTERAExtravalueins.Id = "btnRENTERAExtravalueins";
            this.btnRENTERAExtravalueins.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRENTERAExtravalueins.Ribbons = ADXRibbons.msrOutlookTask;
            this.btnRENTERAExtravalueins.OnClick += new ADXRibbonOnAction_EventHandler(this.btnRENTERAExtravalueins_OnClick);
            this.adxOlFormsManager1.Items.Add(this.adxOlFormsCollectionItem1);
            this.adxOlFormsManager1.SetOwner(this);
            this.adxOlFormsCollectionItem1.ExplorerLayout = ADXOlExplorerLayout.WebViewPane;
            this.adxOlFormsCollectionItem1.FormClassName = "KanbanTaskManager.frmHtml";
            this.adxOlFormsCollectionItem1.RegionBorder = ADXRegionBorderStyle.None;
            this.adxOlFormsCollectionItem1.UseOfficeThemeForBackground = true;
            this.tabRENTERAMailShortCut.Caption = "Kanban Task Manager";
            this.tabRENTERAMailShortCut.Controls.Add(this.tabgrpRENTERAMail);
            this.tabRENTERAMailShortCut.Id = "tabRENTERAMailShortCut";
            this.tabRENTERAMailShortCut.IdMso = "TabMail";
            this.tabRENTERAMailShortCut.Ribbons = ADXRibbons.msrOutlookExplorer;
            this.tabgrpRENTERAMail.Caption = "Kanban Task Manager";
            this.tabgrpRENTERAMail.Controls.Add(this.btnShortCutRENTERAMail);
            this.tabgrpRENTERAMail.Controls.Add(this.btnRENTERAMailSettings);
            this.tabgrpRENTERAMail.Controls.Add(this.btnRENTERAMailStatistics);
            this.tabgrpRENTERAMail.Id = "tabgrpRENTERAMail";
            this.tabgrpRENTERAMail.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tabgrpRENTERAMail.InsertAfterIdMso = "GroupShow";
            this.tabgrpRENTERAMail.Ribbons = ADXRibbons.msrOutlookExplorer;
            this.btnShortCutRENTERAMail.Caption = "Shortcut to RENTERA";
            this.btnShortCutRENTERAMail.Id = "btnShortCutRENTERAMail";
            this.btnShortCutRENTERAMail.Image = 0;
            this.btnShortCutRENTERAMail.ImageList = this.imageListOffice2010;
            this.btnShortCutRENTERAMail.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnShortCutRENTERAMail.Ribbons = ADXRibbons.msrOutlookExplorer;
            this.btnShortCutRENTERAMail.Size = ADXRibbonXControlSize.Large;
            this.btnShortCutRENTERAMail.Visible = false;
            this.btnShortCutRENTERAMail.OnClick += new ADXRibbonOnAction_EventHandler(this.btnShortCutKanban_OnClick);
            this.imageListOffice2010.ImageStream = (ImageListStreamer)resources.GetObject("imageListOffice2010.ImageStream");
            this.imageListOffice2010.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListOffice2010.Images.SetKeyName(0, "KTMOL_32x32.ico");
            this.imageListOffice2010.Images.SetKeyName(1, "configure.ico");
            this.imageListOffice2010.Images.SetKeyName(2, "reporting.ico");
            this.imageListOffice2010.Images.SetKeyName(3, "Sync_32x32.ico");
            this.imageListOffice2010.Images.SetKeyName(4, "newtask.ico");
            this.btnRENTERAMailSettings.Caption = "Settings";
            this.btnRENTERAMailSettings.Id = "btnRENTERAMailSettings";
            this.btnRENTERAMailSettings.Image = 1;
            this.btnRENTERAMailSettings.ImageList = this.imageListOffice2010;
            this.btnRENTERAMailSettings.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRENTERAMailSettings.Ribbons = ADXRibbons.msrOutlookExplorer;
            this.btnRENTERAMailSettings.Size = ADXRibbonXControlSize.Large;
            this.btnRENTERAMailSettings.OnClick += new ADXRibbonOnAction_EventHandler(this.btnsetting_OnClick);
            this.btnRENTERAMailStatistics.Caption = "Statistics";
            this.btnRENTERAMailStatistics.Id = "btnRENTERAMailStatistics";
            this.btnRENTERAMailStatistics.Image = 2;
            this.btnRENTERAMailStatistics.ImageList = this.imageListOffice2010;
            this.btnRENTERAMailStatistics.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRENTERAMailStatistics.Ribbons = ADXRibbons.msrOutlookExplorer;
            this.btnRENTERAMailStatistics.Size = ADXRibbonXControlSize.Large;
            this.btnRENTERAMailStatistics.Visible = false;
            this.btnRENTERAMailStatistics.OnClick += new ADXRibbonOnAction_EventHandler(this.btnKanbanRibbonStatistics_OnClick);
            this.ImageListReports2010.ImageStream = (ImageListStreamer)resources.GetObject("ImageListReports2010.ImageStream");
            this.ImageListReports2010.TransparentColor = System.Drawing.Color.Transparent;
            this.ImageListReports2010.Images.SetKeyName(0, "report_32x32.ico");
            this.adxRibbonRENTERATasks.Caption = "Kanban Task Manager";
            this.adxRibbonRENTERATasks.Controls.Add(this.tabRENTERASettingsGroupTask);
            this.adxRibbonRENTERATasks.Id = "adxRibbonRENTERATasks";
            this.adxRibbonRENTERATasks.IdMso = "TabTasks";
            this.adxRibbonRENTERATasks.Ribbons = ADXRibbons.msrOutlookExplorer;
            this.tabRENTERASettingsGroupTask.Caption = "Kanban Task Manager";
            this.tabRENTERASettingsGroupTask.Controls.Add(this.btnShortCutRENTERATask);
            this.tabRENTERASettingsGroupTask.Controls.Add(this.btnRENTERATaskRibbonSettings);
            this.tabRENTERASettingsGroupTask.Controls.Add(this.btnRENTERATaskRibbonStatistics);
            this.tabRENTERASettingsGroupTask.Controls.Add(this.btnKanbanRibbonSyncTasks);
            this.tabRENTERASettingsGroupTask.Id = "tabRENTERASettingsGroupTask";
            this.tabRENTERASettingsGroupTask.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.tabRENTERASettingsGroupTask.Ribbons = ADXRibbons.msrOutlookExplorer;
            this.btnShortCutRENTERATask.Caption = "Shortcut to RENTERA";
            this.btnShortCutRENTERATask.Id = "btnShortCutRENTERATask";
            this.btnShortCutRENTERATask.Image = 0;
            this.btnShortCutRENTERATask.ImageList = this.imageListOffice2010;
            this.btnShortCutRENTERATask.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnShortCutRENTERATask.Ribbons = ADXRibbons.msrOutlookExplorer;
            this.btnShortCutRENTERATask.Size = ADXRibbonXControlSize.Large;
            this.btnShortCutRENTERATask.OnClick += new ADXRibbonOnAction_EventHandler(this.btnShortCutKanban_OnClick);
            this.btnRENTERATaskRibbonSettings.Caption = "Settings";
            this.btnRENTERATaskRibbonSettings.Id = "btnRENTERATaskRibbonSettings";
            this.btnRENTERATaskRibbonSettings.Image = 1;
            this.btnRENTERATaskRibbonSettings.ImageList = this.imageListOffice2010;
            this.btnRENTERATaskRibbonSettings.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRENTERATaskRibbonSettings.Ribbons = ADXRibbons.msrOutlookExplorer;
            this.btnRENTERATaskRibbonSettings.Size = ADXRibbonXControlSize.Large;
            this.btnRENTERATaskRibbonSettings.OnClick += new ADXRibbonOnAction_EventHandler(this.btnsetting_OnClick);
            this.btnRENTERATaskRibbonStatistics.Caption = "Statistics";
            this.btnRENTERATaskRibbonStatistics.Id = "btnRENTERATaskRibbonStatistics";
            this.btnRENTERATaskRibbonStatistics.Image = 2;
            this.btnRENTERATaskRibbonStatistics.ImageList = this.imageListOffice2010;
            this.btnRENTERATaskRibbonStatistics.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnRENTERATaskRibbonStatistics.Ribbons = ADXRibbons.msrOutlookExplorer;
            this.btnRENTERATaskRibbonStatistics.Size = ADXRibbonXControlSize.Large;
            this.btnRENTERATaskRibbonStatistics.OnClick += new ADXRibbonOnAction_EventHandler(this.btnKanbanRibbonStatisticsTasks_OnClick);
            this.btnKanbanRibbonSyncTasks.Caption = "Sync All Tasks";
            this.btnKanbanRibbonSyncTasks.Id = "btnKanbanRibbonSyncTasks";
            this.btnKanbanRibbonSyncTasks.Image = 3;
            this.btnKanbanRibbonSyncTasks.ImageList = this.imageListOffice2010;
            this.btnKanbanRibbonSyncTasks.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnKanbanRibbonSyncTasks.Ribbons = ADXRibbons.msrOutlookExplorer;
            this.btnKanbanRibbonSyncTasks.Size = ADXRibbonXControlSize.Large;
            this.btnKanbanRibbonSyncTasks.OnClick += new ADXRibbonOnAction_EventHandler(this.btnKanbanRibbonSyncTasks_OnClick);
            this.rcmKanbanMailMenu.ContextMenuNames.AddRange(new string[] { "Outlook.Explorer.MenuTasksNewItem", "Outlook.Explorer.MenuNotesNewItem", "Outlook.Explorer.MenuMailNewItem", "Outlook.Explorer.MenuJournalNewItem", "Outlook.Explorer.MenuContactsNewItem", "Outlook.Explorer.MenuCalendarNewItem" });
            this.rcmKanbanMailMenu.Controls.Add(this.btnNewRENTERATask);
            this.rcmKanbanMailMenu.Ribbons = ADXRibbons.msrOutlookExplorer;
            this.btnNewRENTERATask.Caption = "New RENTERA Task";
            this.btnNewRENTERATask.Id = "adxRibbonButton_acc4b0954fdc479bb51c4954e7cffb33";
            this.btnNewRENTERATask.Image = 0;
            this.btnNewRENTERATask.ImageList = this.imageListOffice2010;
            this.btnNewRENTERATask.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnNewRENTERATask.Ribbons = ADXRibbons.msrOutlookExplorer;
            this.btnNewRENTERATask.OnClick += new ADXRibbonOnAction_EventHandler(this.btnNewRENTERATask_OnClick);
            this.StartupTimer.Interval = 0x3e8;
            this.StartupTimer.Tick += new EventHandler(this.StartupTimer_Tick);
            this.timCallBack.Interval = 500;
            this.timCallBack.Tick += new EventHandler(this.timCallBack_Tick);
            this.RefereshTimer.Interval = 60000;
            this.RefereshTimer.Tick += new EventHandler(this.RefereshTimer_Tick);
            this.kanbanCmdBarSettings.CommandBarName = "kanbanCmdBarSettings";
            this.kanbanCmdBarSettings.CommandBarTag = "39f5ce51-4452-475f-ace3-e6093ea11378";
            this.kanbanCmdBarSettings.Controls.Add(this.cmdbarBtnShourtCuttoKanban);
            this.kanbanCmdBarSettings.Controls.Add(this.cmdbarbtnKanbanSettings);
            this.kanbanCmdBarSettings.Controls.Add(this.cmdbarBtnKanbanStatistics);
            this.kanbanCmdBarSettings.Controls.Add(this.cmdbarbtnKanbanSyncTasks);
            this.kanbanCmdBarSettings.Description = "Kanban Task Manager Command Bar";
            this.kanbanCmdBarSettings.ItemTypes = ADXOlExplorerItemTypes.olMailItem | ADXOlExplorerItemTypes.olTaskItem;
            this.kanbanCmdBarSettings.Temporary = true;
            this.kanbanCmdBarSettings.UpdateCounter = 7;
            this.cmdbarBtnShourtCuttoKanban.Caption = "Shortcut to RENTERA";
            this.cmdbarBtnShourtCuttoKanban.ControlTag = "9cb079fb-d6b1-4f77-8daa-5a8e16793b5a";
            this.cmdbarBtnShourtCuttoKanban.Image = 0;
            this.cmdbarBtnShourtCuttoKanban.ImageList = this.imageListOL2007;
            this.cmdbarBtnShourtCuttoKanban.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdbarBtnShourtCuttoKanban.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIcon | AddinExpress.MSO.ADXMsoButtonStyle.msoButtonCaption;
            this.cmdbarBtnShourtCuttoKanban.Temporary = true;
            this.cmdbarBtnShourtCuttoKanban.UpdateCounter = 11;
            this.cmdbarBtnShourtCuttoKanban.Visible = false;
            this.cmdbarBtnShourtCuttoKanban.Click += new ADXClick_EventHandler(this.cmdbarBtnShourtCuttoKanban_Click);
            this.cmdbarbtnKanbanSettings.Caption = "Settings";
            this.cmdbarbtnKanbanSettings.ControlTag = "ca0a7c88-eaf3-4512-9646-247f2557a1af";
            this.cmdbarbtnKanbanSettings.Image = 1;
            this.cmdbarbtnKanbanSettings.ImageList = this.imageListOL2007;
            this.cmdbarbtnKanbanSettings.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdbarbtnKanbanSettings.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIcon | AddinExpress.MSO.ADXMsoButtonStyle.msoButtonCaption;
            this.cmdbarbtnKanbanSettings.Temporary = true;
            this.cmdbarbtnKanbanSettings.UpdateCounter = 8;
            this.cmdbarbtnKanbanSettings.Click += new ADXClick_EventHandler(this.cmdbarbtnKanbanSettings_Click);
            this.cmdbarBtnKanbanStatistics.Caption = "Statistics";
            this.cmdbarBtnKanbanStatistics.ControlTag = "17c73df1-90b2-4d92-aaff-5c7d817680aa";
            this.cmdbarBtnKanbanStatistics.Image = 2;
            this.cmdbarBtnKanbanStatistics.ImageList = this.imageListOL2007;
            this.cmdbarBtnKanbanStatistics.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdbarBtnKanbanStatistics.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIcon | AddinExpress.MSO.ADXMsoButtonStyle.msoButtonCaption;
            this.cmdbarBtnKanbanStatistics.Temporary = true;
            this.cmdbarBtnKanbanStatistics.UpdateCounter = 11;
            this.cmdbarBtnKanbanStatistics.Visible = false;
            this.cmdbarBtnKanbanStatistics.Click += new ADXClick_EventHandler(this.cmdbarBtnStatistics_Click);
            this.cmdbarbtnKanbanSyncTasks.Caption = "Sync All Tasks";
            this.cmdbarbtnKanbanSyncTasks.ControlTag = "5209938c-e529-4b20-8dcc-84a348edc33f";
            this.cmdbarbtnKanbanSyncTasks.Image = 3;
            this.cmdbarbtnKanbanSyncTasks.ImageList = this.imageListOL2007;
            this.cmdbarbtnKanbanSyncTasks.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.cmdbarbtnKanbanSyncTasks.Style = AddinExpress.MSO.ADXMsoButtonStyle.msoButtonIcon | AddinExpress.MSO.ADXMsoButtonStyle.msoButtonCaption;
            this.cmdbarbtnKanbanSyncTasks.Temporary = true;
            this.cmdbarbtnKanbanSyncTasks.UpdateCounter = 9;
            this.cmdbarbtnKanbanSyncTasks.Visible = false;
            this.cmdbarbtnKanbanSyncTasks.Click += new ADXClick_EventHandler(this.cmdBarKanbanSyncTasks_Click);
            base.AddinName = "Kanban Task Manager";
            base.RegisterForAllUsers = true;
            base.SupportedApps = ADXOfficeHostApp.ohaOutlook;
            base.AddinStartupComplete += new ADXEvents_EventHandler(this.AddinModule_AddinStartupComplete);
            base.OnRibbonBeforeLoad += new ADXRibbonBeforeLoad_EventHandler(this.AddinModule_OnRibbonBeforeLoad);
        }

        /// <summary>
        /// Add-in Express asks for the container through this method. The container is created here
        /// if InitializeComponent has not made it yet, so the result is never null.
        /// </summary>
        public override IContainer GetContainer()
        {
            if (this.components == null)
                this.components = new Container();
            return this.components;
        }

        /// <summary>
        /// Run by .NET COM registration for this type; the work is delegated to
        /// ADXAddinModule.ADXRegister.
        /// </summary>
        [ComRegisterFunction]
        public static void AddinRegister(Type t)
        {
            ADXAddinModule.ADXRegister(t);
        }

        /// <summary>
        /// Counterpart run on COM unregistration, delegated to ADXAddinModule.ADXUnregister.
        /// </summary>
        [ComUnregisterFunction]
        public static void AddinUnregister(Type t)
        {
            ADXAddinModule.ADXUnregister(t);
        }

        /// <summary>
        /// Adds nothing to the base behaviour.
        /// </summary>
        public override void UninstallControls()
        {
            base.UninstallControls();
        }

        /// <summary>
        /// Builds an 11-slot visibility table and hands it to ShowHideButtons. Slots 0 to 6 are
        /// ribbon buttons for Outlook 2007 and 2010: 0 mail shortcut, 1 mail settings, 2 mail
        /// statistics, 3 task shortcut, 4 task settings, 5 task statistics, 6 ribbon sync. Slots 7
        /// to 10 are the command-bar buttons used otherwise: 7 settings, 8 shortcut, 9 statistics,
        /// 10 sync. Every slot starts hidden. The branches choose from the registration status,
        /// whether the Kanban folder is current, and whether a database connection exists. Settings
        /// (1/4 or 7) are visible in every combination, so settings are always reachable.
        /// </summary>
        private void SetButtonsVisibility()
        {
            if (!cCommonFunctions.LogAndCheck("SetButtonsVisibility", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                bool[] SetVisibilityOption = new bool[11];
                for (int i = 0; i < 11; i++)
                {
                    SetVisibilityOption[i] = false;
                }
                // This decides which group of slots is used. The ribbon slots are filled only for
                // 2007 and 2010. For any other version only the command-bar slots are set, and all
                // ribbon slots stay false.
                if ((cCommonFunctions.ObjOutlookVersion == cCommonFunctions.OutlookVersion.ov2007) || (cCommonFunctions.ObjOutlookVersion == cCommonFunctions.OutlookVersion.ov2010))
                {
                    if (RENTERAStatic.objCommonSettings != null)
                    {
                        // For an expired or unlicensed registration, statistics (2, 5) and ribbon
                        // sync (6) are never shown on the ribbon path.
                        if (RENTERAStatic.objCommonSettings.objRegStatus == cCommonFunctions.RegStatus.rstExpired || RENTERAStatic.objCommonSettings.objRegStatus == cCommonFunctions.RegStatus.rstUnLicensed)
                        {
                            // Expired or unlicensed: inside the Kanban folder with a connection,
                            // only the two settings buttons (1 and 4) show. Every other
                            // combination shows the two shortcuts (0 and 3) as well. Outside the
                            // folder, the connection flag therefore makes no difference.
                            if (IsInKanbanFolder)
                            {
                                if (IsConnectedtoDB == true)
                                {
                                    SetVisibilityOption[1] = true;
                                    SetVisibilityOption[4] = true;
                                }
                                else
                                {
                                    SetVisibilityOption[0] = true;
                                    SetVisibilityOption[1] = true;
                                    SetVisibilityOption[3] = true;
                                    SetVisibilityOption[4] = true;
                                }
                            }
                            else
                            {
                                if (IsConnectedtoDB == true)
                                {
                                    SetVisibilityOption[0] = true;
                                    SetVisibilityOption[1] = true;
                                    SetVisibilityOption[3] = true;
                                    SetVisibilityOption[4] = true;
                                }
                                else
                                {
                                    SetVisibilityOption[0] = true;
                                    SetVisibilityOption[1] = true;
                                    SetVisibilityOption[3] = true;
                                    SetVisibilityOption[4] = true;
                                }
                            }
                        }
                        else
                        {
                            // Licensed, inside the Kanban folder and connected gives slots 0, 1,
                            // 2, 4, 5 and 6, which is everything except the task-tab shortcut (3).
                            // Without a connection only the settings buttons show.
                            if (IsInKanbanFolder)
                            {
                                if (IsConnectedtoDB == true)
                                {
                                    SetVisibilityOption[4] = true;
                                    SetVisibilityOption[5] = true;
                                    SetVisibilityOption[6] = true;
                                    SetVisibilityOption[0] = true;
                                    SetVisibilityOption[1] = true;
                                    SetVisibilityOption[2] = true;
                                }
                                else
                                {
                                    SetVisibilityOption[1] = true;
                                    SetVisibilityOption[4] = true;
                                }
                            }
                            else
                            {
                                // Licensed, outside the folder and connected gives slots 0 to 5,
                                // so the ribbon sync button (6) appears only inside the Kanban
                                // folder. Without a connection, again only the settings buttons
                                // show.
                                if (IsConnectedtoDB == true)
                                {
                                    SetVisibilityOption[0] = true;
                                    SetVisibilityOption[1] = true;
                                    SetVisibilityOption[2] = true;
                                    SetVisibilityOption[3] = true;
                                    SetVisibilityOption[4] = true;
                                    SetVisibilityOption[5] = true;

                                }
                                else
                                {
                                    SetVisibilityOption[1] = true;
                                    SetVisibilityOption[4] = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without loaded common settings, only the two settings buttons are
                        // offered.
                        SetVisibilityOption[1] = true;
                        SetVisibilityOption[4] = true;
                    }
                }
                else
                {
                    if (RENTERAStatic.objCommonSettings != null)
                    {
                        // Command-bar path, expired or unlicensed: settings (7) and shortcut (8)
                        // show, whatever the folder and connection state.
                        if (RENTERAStatic.objCommonSettings.objRegStatus == cCommonFunctions.RegStatus.rstExpired || RENTERAStatic.objCommonSettings.objRegStatus == cCommonFunctions.RegStatus.rstUnLicensed)
                        {
                            SetVisibilityOption[7] = true;
                            SetVisibilityOption[8] = true;
                        }
                        else
                        {
                            // Licensed command-bar path: inside the folder with a connection gives
                            // settings, statistics and sync (7, 9, 10), and outside gives
                            // settings, shortcut and statistics (7, 8, 9). Without a connection
                            // only settings (7) shows, inside or outside.
                            if (IsInKanbanFolder)
                            {
                                if (IsConnectedtoDB == true)
                                {
                                    SetVisibilityOption[7] = true;
                                    SetVisibilityOption[9] = true;
                                    SetVisibilityOption[10] = true;
                                }
                                else
                                {
                                    SetVisibilityOption[7] = true;
                                }
                            }
                            else
                            {
                                if (IsConnectedtoDB == true)
                                {
                                    SetVisibilityOption[7] = true;
                                    SetVisibilityOption[8] = true;
                                    SetVisibilityOption[9] = true;
                                }
                                else
                                {
                                    SetVisibilityOption[7] = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        SetVisibilityOption[7] = true;
                    }
                }
                ShowHideButtons(SetVisibilityOption);
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Applies the table from SetButtonsVisibility. The two sync buttons are touched only in
        /// multi-user mode. In single-user mode they keep whatever visibility they already have,
        /// which SetControlVisibilityForSU sets to hidden.
        /// </summary>
        private void ShowHideButtons(bool[] SetVisibilityOption)
        {
            if (!cCommonFunctions.LogAndCheck("ShowHideButtons", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // Slot-to-control mapping; the indexes must match those in SetButtonsVisibility.
                // On versions other than 2007 and 2010, slots 0 to 6 are all false, so every
                // ribbon button in this list is hidden there.
                btnShortCutRENTERAMail.Visible = SetVisibilityOption[0];
                btnRENTERAMailSettings.Visible = SetVisibilityOption[1];
                btnRENTERAMailStatistics.Visible = SetVisibilityOption[2];
                btnShortCutRENTERATask.Visible = SetVisibilityOption[3];
                btnRENTERATaskRibbonSettings.Visible = SetVisibilityOption[4];
                btnRENTERATaskRibbonStatistics.Visible = SetVisibilityOption[5];
                if (RENTERAStatic.IsSingleUser == false)
                {
                    btnKanbanRibbonSyncTasks.Visible = SetVisibilityOption[6];
                    cmdbarbtnKanbanSyncTasks.Visible = SetVisibilityOption[10];
                }
                // These are assigned on every version. On 2007 and 2010 slots 7 to 9 are always
                // false, so the command-bar settings, shortcut and statistics buttons are hidden
                // there.
                cmdbarbtnKanbanSettings.Visible = SetVisibilityOption[7];
                cmdbarBtnShourtCuttoKanban.Visible = SetVisibilityOption[8];
                cmdbarBtnKanbanStatistics.Visible = SetVisibilityOption[9];
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Greys out settings, statistics and sync while a full sync runs, so no second sync or
        /// settings change can start. Pass true to restore them. This is called with false from
        /// SyncAllTasks and with true once ProcessSyncCallBack sees IsSynchButtonClicked.
        /// </summary>
        private void RENTERAButtons_WhenSyncAllTaskIsWorking(bool SetEnableOrDisable)
        {
            if (!cCommonFunctions.LogAndCheck("RENTERAButtons_WhenSyncAllTaskIsWorking", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // Only the control set for the running Outlook version is toggled, chosen the same
                // way as in SetButtonsVisibility. Shortcut buttons are left enabled in both sets.
                if ((cCommonFunctions.ObjOutlookVersion == cCommonFunctions.OutlookVersion.ov2007) || (cCommonFunctions.ObjOutlookVersion == cCommonFunctions.OutlookVersion.ov2010))
                {
                    btnRENTERATaskRibbonStatistics.Enabled = SetEnableOrDisable;
                    btnRENTERATaskRibbonSettings.Enabled = SetEnableOrDisable;
                    btnRENTERAMailSettings.Enabled = SetEnableOrDisable;
                    btnRENTERAMailStatistics.Enabled = SetEnableOrDisable;
                    // In single-user mode the sync button is not touched and keeps the hidden
                    // state set at start-up.
                    if (RENTERAStatic.IsSingleUser == false)
                    {
                        btnKanbanRibbonSyncTasks.Enabled = SetEnableOrDisable;
                    }
                }
                else
                {
                    cmdbarbtnKanbanSettings.Enabled = SetEnableOrDisable;
                    cmdbarBtnKanbanStatistics.Enabled = SetEnableOrDisable;
                    if (RENTERAStatic.IsSingleUser == false)
                    {
                        cmdbarbtnKanbanSyncTasks.Enabled = SetEnableOrDisable;
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
                // If toggling fails, the command-bar buttons are left disabled no matter which
                // state was requested.
                cmdbarbtnKanbanSettings.Enabled = false;
                cmdbarBtnKanbanStatistics.Enabled = false;
                cmdbarbtnKanbanSyncTasks.Enabled = false;
            }
        }

        /// <summary>
        /// The running module as known to Add-in Express. The as-cast gives null if that instance
        /// is not an AddinModule.
        /// </summary>
        public static AddinModule CurrentInstance
        {
            get { return (ADXAddinModule.CurrentInstance as AddinModule); }
        }
        /// <summary>
        /// The host application as an Outlook application, or null if the host is not Outlook.
        /// </summary>
        public Outlook._Application OutlookApp
        {
            get { return (this.HostApplication as Outlook._Application); }
        }

        private void SetCaptions()
        {
            if (!cCommonFunctions.LogAndCheck("SetCaptions", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // Every caption comes from RENTERAStatic.objLang, which setLangObject fills during
                // AddinStartupComplete. If objLang is null, the first access throws and the catch
                // leaves the remaining captions as they were.
                btnRENTERAMailSettings.Caption = RENTERAStatic.objLang.LNGSETTINGS;
                btnRENTERAMailSettings.ScreenTip = RENTERAStatic.objLang.LNGSETTINGS;
                btnRENTERATaskRibbonSettings.Caption = RENTERAStatic.objLang.LNGSETTINGS;
                btnRENTERATaskRibbonSettings.ScreenTip = RENTERAStatic.objLang.LNGSETTINGS;
                btnRENTERAMailStatistics.Caption = RENTERAStatic.objLang.LNGSTATISTICS;
                btnRENTERAMailStatistics.ScreenTip = RENTERAStatic.objLang.LNGSTATISTICS;
                btnRENTERATaskRibbonStatistics.Caption = RENTERAStatic.objLang.LNGSTATISTICS;
                btnRENTERATaskRibbonStatistics.ScreenTip = RENTERAStatic.objLang.LNGSTATISTICS;
                btnShortCutRENTERAMail.Caption = RENTERAStatic.objLang.LNGSHORTCUTKTM;
                btnShortCutRENTERAMail.ScreenTip = RENTERAStatic.objLang.LNGSHORTCUTKTM;
                cmdbarbtnKanbanSettings.Caption = RENTERAStatic.objLang.LNGSETTINGS;
                cmdbarbtnKanbanSettings.TooltipText = RENTERAStatic.objLang.LNGSETTINGS;
                cmdbarBtnKanbanStatistics.Caption = RENTERAStatic.objLang.LNGSTATISTICS;
                cmdbarBtnKanbanStatistics.TooltipText = RENTERAStatic.objLang.LNGSTATISTICS;
                cmdbarBtnShourtCuttoKanban.Caption = RENTERAStatic.objLang.LNGSHORTCUTKTM;
                cmdbarBtnShourtCuttoKanban.TooltipText = RENTERAStatic.objLang.LNGSHORTCUTKTM;
                cmdbarbtnKanbanSyncTasks.Caption = RENTERAStatic.objLang.LNGSYNCALLTASKS;
                cmdbarbtnKanbanSyncTasks.TooltipText = RENTERAStatic.objLang.LNGSYNCALLTASKS;
                btnKanbanRibbonSyncTasks.Caption = RENTERAStatic.objLang.LNGSYNCALLTASKS;
                btnKanbanRibbonSyncTasks.ScreenTip = RENTERAStatic.objLang.LNGSYNCALLTASKS;
                // These dropdown captions are replaced by padded ones when
                // SetInspectorLabelsCaptions runs at the end of this method.
                rbddInsRENTERAProject.Caption = RENTERAStatic.objLang.LNGPROJECT;
                rbddInsRENTERAPhase.Caption = RENTERAStatic.objLang.LNGPHASE;
                rbddInsRENTERAResponsible.Caption = RENTERAStatic.objLang.LNGASSIGNTO;
                btnNewRENTERATask.Caption = RENTERAStatic.objLang.LNGNEWKTMTASK;
                btnNewRENTERATask.ScreenTip = RENTERAStatic.objLang.LNGNEWKTMTASK;

                // Without a configured extra field the dropdown keeps its previous caption, which
                // at first is the designer's "Extravalue".
                if (RENTERAStatic.objOtherSettings != null)
                {
                    if (string.IsNullOrEmpty(RENTERAStatic.objOtherSettings.ExtraField) == false)
                    {
                        rbddInsRENTERAExtravalue.Caption = RENTERAStatic.objOtherSettings.ExtraField;
                    }
                }

                // Runs last, so the padded label and dropdown captions replace the plain ones set
                // above.
                SetInspectorLabelsCaptions();
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Pads every inspector label and dropdown caption to the longest caption, so the ribbon
        /// boxes line up. When an extra field exists, the extra field name's length is also part of
        /// the maximum. The phase label gets one extra leading space.
        /// </summary>
        private void SetInspectorLabelsCaptions()
        {
            if (!cCommonFunctions.LogAndCheck("SetInspectorLabelsCaptions", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // Three lengths are always added, so Max() below never sees an empty list.
                List<int> lstCaptionLengths = new List<int>();
                lstCaptionLengths.Add(RENTERAStatic.objLang.LNGPROJECT.Length);
                lstCaptionLengths.Add(RENTERAStatic.objLang.LNGPHASE.Length);
                lstCaptionLengths.Add(RENTERAStatic.objLang.LNGASSIGNTO.Length);
                if (RENTERAStatic.objOtherSettings != null)
                {
                    if (string.IsNullOrEmpty(RENTERAStatic.objOtherSettings.ExtraField) == false)
                    {
                        lstCaptionLengths.Add(RENTERAStatic.objOtherSettings.ExtraField.Length);
                    }
                }
                // With caption lengths 7, 5 and 11 and no extra field, MaxCaptionLength is 11. An
                // extra field whose name has 14 characters raises it to 14 for every caption.
                int MaxCaptionLength = lstCaptionLengths.Max();

                // Labels pass true and dropdown captions pass false to the same helper, with the
                // same maximum length.
                lblRENTERAProjectins.Caption = cCommonFunctions.GetCaptionWithLongestLength(RENTERAStatic.objLang.LNGPROJECT, MaxCaptionLength, true);
                lblRENTERAResponsibleins.Caption = cCommonFunctions.GetCaptionWithLongestLength(RENTERAStatic.objLang.LNGASSIGNTO, MaxCaptionLength, true);
                lblRENTERAPhaseins.Caption = " " + cCommonFunctions.GetCaptionWithLongestLength(RENTERAStatic.objLang.LNGPHASE, MaxCaptionLength, true);

                if (RENTERAStatic.objOtherSettings != null)
                {
                    if (string.IsNullOrEmpty(RENTERAStatic.objOtherSettings.ExtraField) == false)
                    {
                        lblRENTERAExtravalueins.Caption = cCommonFunctions.GetCaptionWithLongestLength(RENTERAStatic.objOtherSettings.ExtraField, MaxCaptionLength, true);
                        rbddInsRENTERAExtravalue.Caption = cCommonFunctions.GetCaptionWithLongestLength(RENTERAStatic.objOtherSettings.ExtraField, MaxCaptionLength, false);
                    }
                }

                rbddInsRENTERAProject.Caption = cCommonFunctions.GetCaptionWithLongestLength(RENTERAStatic.objLang.LNGPROJECT, MaxCaptionLength, false);
                rbddInsRENTERAResponsible.Caption = cCommonFunctions.GetCaptionWithLongestLength(RENTERAStatic.objLang.LNGASSIGNTO, MaxCaptionLength, false);
                rbddInsRENTERAPhase.Caption = cCommonFunctions.GetCaptionWithLongestLength(RENTERAStatic.objLang.LNGPHASE, MaxCaptionLength, false);

            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        private void loadSettingsonSettingsButtonClick()
        {
            if (!cCommonFunctions.LogAndCheck("loadSettingsonSettingsButtonClick", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // Without a Kanban folder, the settings path first creates one.
                // CallCreateFolderDialog then opens the settings itself after saving the folder
                // ids, so the settings are opened once either way.
                if (this.KanBanFolder == null)
                {
                    CallCreateFolderDialog();
                }
                else
                {
                    CallSettingsApp(SettingsType.Settings);
                }
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Shared by the settings buttons on the mail and task ribbons.
        /// </summary>
        private void btnsetting_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            if (!cCommonFunctions.LogAndCheck("btnsetting_OnClick", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                loadSettingsonSettingsButtonClick();
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        private void ShowSettingsDialog()
        {
            if (!cCommonFunctions.LogAndCheck("ShowSettingsDialog", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                CallSettingsApp(SettingsType.Settings);
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Reload order: settings and captions first, then a board refresh, then the dropdowns are
        /// cleared. Fill_Set_DDIfBlank only repopulates empty dropdowns, so clearing them forces
        /// the new values in.
        /// </summary>
        private void RefreshSettingsDictionaries()
        {
            if (!cCommonFunctions.LogAndCheck("RefreshSettingsDictionaries", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                RelaodSettings();                
                if (isHTMLPageLoaded)
                {                    
                    if (this.CallHTMLFormFunction != null)
                    {
                        CallHTMLFormFunction(ChangeType.RefreshHtmlPage, "");
                    }
                }
                ClearDropdowns();
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// GetSettingsObject refreshes the shared settings objects. SetCaptions follows, so the
        /// ribbon captions and the extra field's label reflect the reloaded values.
        /// </summary>
        private void RelaodSettings()
        {
            if (!cCommonFunctions.LogAndCheck("RelaodSettings", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                RENTERAStatic.GetSettingsObject();
                SetCaptions();
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }
                
        /// <summary>
        /// Called when a settings reply reports a status change. With settings loaded, it passes
        /// the current licence state to the board through SetExpireActivateJson.
        /// </summary>
        private void GetRegstrationStatusFromSettings()
        {
            if (!cCommonFunctions.LogAndCheck("GetRegstrationStatusFromSettings", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                if (RENTERAStatic.objCommonSettings != null)
                {
                    SetExpireActivateJson();
                }
                else
                {
                    RENTERAStatic.objCommonSettings.objRegStatus = cCommonFunctions.RegStatus.rstLicensed;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Points the forms-collection item at this folder by its full name, so the board form is
        /// shown in that folder's web-view pane. It first captures the folder's current web-view
        /// entry ID, URL and on/off state. It then clears the folder's own web-view property and
        /// refreshes the explorer so Outlook re-renders the folder with the form. Any failure here
        /// is ignored, and the folder simply opens without the board.
        /// </summary>
        private void DoShowWebViewPaneADXOlForm(Outlook.MAPIFolder currentFolder)
        {
            if (!cCommonFunctions.LogAndCheck("DoShowWebViewPaneADXOlForm", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                string folderName = AddinExpressUtils.GetFullFolderName(currentFolder);
                // Setting FolderName makes the forms manager show frmHtml, the form class set in
                // InitializeComponent, in this folder with the web-view pane layout.
                this.adxOlFormsCollectionItem1.FolderName = folderName;
                this.WebViewPaneFolderEntryID = AddinExpressUtils.GetFolderEntryID(currentFolder);
                this.FolderWebViewURL = AddinExpressUtils.GetFolderWebVieURL(currentFolder);
                this.FolderWebViewOn = AddinExpressUtils.GetFolderWebVieOn(currentFolder);
                AddinExpressUtils.ClearWebViewPaneProperty(currentFolder);
                AddinExpressUtils.RefreshCurrentFolder(OutlookApp, OutlookApp.ActiveExplorer(), currentFolder);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs before Outlook shows the new folder. Entering the Kanban folder replaces its
        /// web-view pane with the board form. For multi-user setups it also arms a quick first
        /// refresh. Leaving the folder stops the refresh timer. The ribbon and toolbar buttons are
        /// then re-evaluated, because which ones are visible depends on IsInKanbanFolder.
        /// </summary>
        private void adxOutlookEvents_ExplorerBeforeFolderSwitch(object sender, ADXOlExplorerBeforeFolderSwitchEventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("adxOutlookEvents_ExplorerBeforeFolderSwitch", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // Without a Kanban folder, folder switches are ignored entirely and the buttons
                // are not re-evaluated here.
                if (IsKanbanOLFolderPresent)
                {
                    Outlook._Explorer explorer = null;
                    // NewFolder is cast directly. A null folder skips the comparison and leaves
                    // IsInKanbanFolder and the refresh timer unchanged, although the buttons are
                    // still re-evaluated.
                    Outlook.MAPIFolder objFolder = ((Outlook.MAPIFolder)e.NewFolder);
                    explorer = e.Explorer as Outlook._Explorer;
                    if (objFolder != null)
                    {
                        // Cleared before the comparison, so switching to any folder other than the
                        // Kanban one always leaves this flag false.
                        IsInKanbanFolder = false;
                        if (this.IsKanbanOLFolderPresent == true)
                        {
                            // Folders are compared by EntryID, not by object reference. Separate
                            // COM wrappers for the same folder would not compare equal.
                            if (objFolder.EntryID == this.KanBanFolder.EntryID)
                            {
                                IsInKanbanFolder = true;
                            }
                        }
                        if (IsInKanbanFolder)
                        {                           
                            // The board is installed on every entry into the folder, not only the
                            // first, and the web-view state fields are captured again each time.
                            DoShowWebViewPaneADXOlForm(KanBanFolder);
                            if (RENTERAStatic.IsSingleUser == false)
                            {
                                // Single-user sessions never start periodic polling here. Their
                                // board changes through explicit syncs and add/edit replies.
                                RefereshTimer.Interval = 1000;
                                RefereshTimer.Enabled = true;
                            }
                        }
                        else
                        {
                            // Leaving the folder stops polling. A sync already launched still
                            // finishes through timCallBack, and its reply handler re-enables the
                            // timer only while IsInKanbanFolder is true.
                            RefereshTimer.Enabled = false;
                        }
                    }
                    SetButtonsVisibility();
                }
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        private void SetExpireActivateJson()
        {
            if (!cCommonFunctions.LogAndCheck("SetExpireActivateJson", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // Nothing is sent unless the board page is loaded and has registered its callback,
                // so a licence change made before the page loads is not pushed to it.
                if (isHTMLPageLoaded)
                {
                    if (this.CallHTMLFormFunction != null)
                    {
                        // Expired and unlicensed both map to ExpireLicense. Every other status,
                        // including licensed, maps to LicenseActivate.
                        if (RENTERAStatic.objCommonSettings.objRegStatus == cCommonFunctions.RegStatus.rstExpired || RENTERAStatic.objCommonSettings.objRegStatus == cCommonFunctions.RegStatus.rstUnLicensed)
                        {
                            CallHTMLFormFunction(ChangeType.ExpireLicense, "");
                        }
                        else
                        {
                            CallHTMLFormFunction(ChangeType.LicenseActivate, "");
                        }
                    }
                }  
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Fills each picker from its dictionary and selects the default for this task. Below 100
        /// entries, a list that is still empty is serialized and handed to SetMoreItems. At 100 or
        /// more entries, or when the dropdown already has items, an empty string is passed instead.
        /// The extra-value picker is shown only when an extra field name is configured.
        /// </summary>
        private void Fill_Set_DDIfBlank(Outlook._TaskItem ObjTask)
        {
            if (!cCommonFunctions.LogAndCheck("Fill_Set_DDIfBlank", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                string DefaultResp = "";
                string DefaultPhase = "";
                string DefaultProject = "";
                string DefaultExtravalue = "";
                int DefaultExtravalueId = 0;
                int DefaultPhaseId = 0;
                int DefaultProjectId = 0;
                int DefaultResponsibleId = 0;
                string strRENTERADropDownItems = "";
                // Defaults come from the task's user properties or from the last SetSelectedIndex
                // values. Names stay empty for ids missing from the lists.
                GetSettingDefaultValues(ObjTask, ref DefaultResp, ref DefaultProject, ref DefaultPhase, ref DefaultExtravalue, ref DefaultProjectId, ref DefaultPhaseId, ref DefaultResponsibleId, ref DefaultExtravalueId);
                cAddinCommonCode AddinCommonCodeObj = new cAddinCommonCode();

                // ***************************** project **************************************
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                serializer.MaxJsonLength = Int32.MaxValue;
                cFieldNameProperties objFn = new cFieldNameProperties();
                objFn.Id = "ProjectId";
                objFn.FieldName = "ProjectName";
                strRENTERADropDownItems = "";
                // With 40 projects and an empty dropdown, the serialized list is passed. With 40
                // projects and a filled dropdown, or with 150 projects, an empty string is passed.
                if (RENTERAStatic.objDicProject.Count < 100)
                {
                    if (!(rbddInsRENTERAProject.Items.Count > 0))
                    {
                        strRENTERADropDownItems = serializer.Serialize(RENTERAStatic.objDicProject.Values);
                    }
                }
                // SetMoreItems gets the list size, the JSON (possibly empty), the default name and
                // id, the button, dropdown and label by ref, and true. The phase, responsible and
                // extra-value calls below follow the same pattern.
                AddinCommonCodeObj.SetMoreItems(RENTERAStatic.objDicProject.Count, strRENTERADropDownItems, DefaultProject, DefaultProjectId, ref btnRENTERAProjectins, ref rbddInsRENTERAProject, objFn, ref lblRENTERAProjectins, true);
                // ***************************** phase **************************************
                objFn = new cFieldNameProperties();
                objFn.Id = "PhaseID";
                objFn.FieldName = "PhaseCaption";
                strRENTERADropDownItems = "";
                if (RENTERAStatic.objDicPhases.Count < 100)
                {
                    if (!(rbddInsRENTERAPhase.Items.Count > 0))
                    {
                        strRENTERADropDownItems = serializer.Serialize(RENTERAStatic.objDicPhases.Values);
                    }
                }
                AddinCommonCodeObj.SetMoreItems(RENTERAStatic.objDicPhases.Count, strRENTERADropDownItems, DefaultPhase, DefaultPhaseId, ref btnRENTERAPhaseins, ref rbddInsRENTERAPhase, objFn, ref lblRENTERAPhaseins, true);
                // ***************************** Responsible **************************************
                if (RENTERAStatic.IsSingleUser == false)
                {
                    objFn = new cFieldNameProperties();
                    objFn.Id = "ResponsibleId";
                    objFn.FieldName = "ResponsibleName";
                    strRENTERADropDownItems = "";
                    if (RENTERAStatic.objDicResponsibles.Count < 100)
                    {
                        if (!(rbddInsRENTERAResponsible.Items.Count > 0))
                        {
                            strRENTERADropDownItems = serializer.Serialize(RENTERAStatic.objDicResponsibles.Values);
                        }
                    }
                    AddinCommonCodeObj.SetMoreItems(RENTERAStatic.objDicResponsibles.Count, strRENTERADropDownItems, DefaultResp, DefaultResponsibleId, ref btnRENTERAResponsibleIns, ref rbddInsRENTERAResponsible, objFn, ref lblRENTERAResponsibleins, true);
                }
                // ***************************** Extravalue **************************************
                if (RENTERAStatic.objOtherSettings != null)
                {
                    if (string.IsNullOrEmpty(RENTERAStatic.objOtherSettings.ExtraField) == false)
                    {
                        rbddInsRENTERAExtravalue.Visible = true;
                        adxRibbonBoxRENTERAExtravalue.Visible = true;
                        objFn = new cFieldNameProperties();
                        objFn.Id = "ID";
                        objFn.FieldName = "Name";
                        strRENTERADropDownItems = "";
                        if (RENTERAStatic.objDicExtravalues.Count < 100)
                        {
                            if (!(rbddInsRENTERAExtravalue.Items.Count > 0))
                            {
                                strRENTERADropDownItems = serializer.Serialize(RENTERAStatic.objDicExtravalues.Values);
                            }
                        }
                        AddinCommonCodeObj.SetMoreItems(RENTERAStatic.objDicExtravalues.Count, strRENTERADropDownItems, DefaultExtravalue, DefaultExtravalueId, ref btnRENTERAExtravalueins, ref rbddInsRENTERAExtravalue, objFn, ref lblRENTERAExtravalueins, true);
                    }
                    else
                    {
                        rbddInsRENTERAExtravalue.Visible = false;
                        adxRibbonBoxRENTERAExtravalue.Visible = false;
                    }
                }
                else
                {
                    rbddInsRENTERAExtravalue.Visible = false;
                    adxRibbonBoxRENTERAExtravalue.Visible = false;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// The picker controls are touched only when their state actually flips, which is detected
        /// by the project dropdown's visibility. Repeated calls with the same value change nothing.
        /// The responsible picker is never shown in single-user mode.
        /// </summary>
        private void SetDDEnableStatus(bool Enable)
        {
            if (!cCommonFunctions.LogAndCheck("SetDDEnableStatus", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // With Enable true while the project dropdown is hidden, all buttons and dropdowns
                // are shown. A second call with true finds the dropdown visible and changes
                // nothing. The group is checked separately below.
                if (rbddInsRENTERAProject.Visible == !Enable)
                {
                    btnRENTERAProjectins.Visible = Enable;
                    if (RENTERAStatic.IsSingleUser == false)
                    {
                        btnRENTERAResponsibleIns.Visible = Enable;
                    }
                    btnRENTERAPhaseins.Visible = Enable;
                    // The extra-value controls follow Enable as well, even when no extra field is
                    // configured. Fill_Set_DDIfBlank hides the dropdown again in that case.
                    btnRENTERAExtravalueins.Visible = Enable;
                    rbddInsRENTERAProject.Visible = Enable;
                    rbddInsRENTERAPhase.Visible = Enable;
                    if (RENTERAStatic.IsSingleUser == false)
                    {
                        rbddInsRENTERAResponsible.Visible = Enable;
                    }
                    rbddInsRENTERAExtravalue.Visible = Enable;
                }
                // The whole group is shown or hidden as well, again only when its visibility
                // differs from Enable.
                if (rbtabGroupRENTERAIns.Visible == !Enable)
                {
                    rbtabGroupRENTERAIns.Visible = Enable;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Public setter for the picker defaults of tasks that lack Kanban user properties. Nothing
        /// changes in an open inspector here; the values are read the next time a task's pickers
        /// are filled.
        /// </summary>
        public void SetSelectedIndex(int phaseId, int projectId, int responsibleId, int ExtraValueId, Outlook.OlImportance objdefaultImportance)
        {
            if (!cCommonFunctions.LogAndCheck("SetSelectedIndex", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                defaultPhaseId = phaseId;
                defaultProjectId = projectId;
                defaultResponsibleId = responsibleId;
                defaultExtraValueId = ExtraValueId;
                defaultImportance = objdefaultImportance;
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Reads the chosen ids back into the task. The source is each dropdown's selected item Tag
        /// when the dropdown is visible, and the paired button's Tag otherwise. A failed dropdown
        /// read gives 0, and 0 for phase, project or responsible is then stored as 1. In
        /// single-user mode the responsible is the first entry of the responsibles dictionary, so
        /// that dictionary must not be empty. ExtraValueID is written only when an extra field is
        /// configured.
        /// </summary>
        public void UpdateTaskPropertyfromDD(cTaskProperties objTaskProp)
        {
            // These are declared before the gate. When LogAndCheck fails, objTaskProp is left
            // unchanged.
            int phaseId = 0;
            int projectId = 0;
            int responsibleId = 0;
            int extravalueId = 0;
            if (!cCommonFunctions.LogAndCheck("UpdateTaskPropertyfromDD", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                if (rbddInsRENTERAPhase.Visible)
                {
                    try
                    {
                        // An index outside the item list makes this lookup throw. phaseId then
                        // becomes 0, and the task is saved with PhaseId 1.
                        phaseId = Convert.ToInt32(rbddInsRENTERAPhase.Items[rbddInsRENTERAPhase.SelectedItemIndex].Tag);
                    }
                    catch
                    {
                        phaseId = 0;
                    }
                }
                else
                {
                    // An unset Tag is null, Convert.ToInt32(null) gives 0, and the task then gets
                    // id 1. Unlike the dropdown reads, this conversion has no inner try. A Tag
                    // that cannot be converted therefore ends the method before any of the three
                    // ids is written.
                    phaseId = Convert.ToInt32(btnRENTERAPhaseins.Tag);
                }

                if (rbddInsRENTERAProject.Visible)
                {
                    try
                    {
                        projectId = Convert.ToInt32(rbddInsRENTERAProject.Items[rbddInsRENTERAProject.SelectedItemIndex].Tag);
                    }
                    catch
                    {
                        projectId = 0;
                    }
                }
                else
                {
                    projectId = Convert.ToInt32(btnRENTERAProjectins.Tag);
                }

                if (RENTERAStatic.IsSingleUser == false)
                {
                    if (rbddInsRENTERAResponsible.Visible)
                    {
                        try
                        {
                            responsibleId = Convert.ToInt32(rbddInsRENTERAResponsible.Items[rbddInsRENTERAResponsible.SelectedItemIndex].Tag);
                        }
                        catch
                        {
                            responsibleId = 0;
                        }
                    }
                    else
                    {
                        responsibleId = Convert.ToInt32(btnRENTERAResponsibleIns.Tag);
                    }
                }
                else
                {
                    // First() throws on an empty dictionary. The outer catch then leaves phase,
                    // project and responsible unwritten.
                    responsibleId = RENTERAStatic.objDicResponsibles.Values.First().ResponsibleId;
                }

                if (string.IsNullOrEmpty(RENTERAStatic.objOtherSettings.ExtraField) == false)
                {
                    if (rbddInsRENTERAExtravalue.Visible)
                    {
                        try
                        {
                            extravalueId = Convert.ToInt32(rbddInsRENTERAExtravalue.Items[rbddInsRENTERAExtravalue.SelectedItemIndex].Tag);
                        }
                        catch
                        {
                            extravalueId = 0;
                        }
                    }
                    else
                    {
                        extravalueId = Convert.ToInt32(btnRENTERAExtravalueins.Tag);
                    }
                    objTaskProp.ExtraValueID = extravalueId;
                }

                // Zero is replaced by 1 for these three ids only. A zero extravalueId is stored as
                // 0.
                if (phaseId == 0)
                {
                    phaseId = 1;
                }
                if (projectId == 0)
                {
                    projectId = 1;
                }
                if (responsibleId == 0)
                {
                    responsibleId = 1;
                }
                // The three ids are written together at the end. After any exception above, none
                // of them is written, and objTaskProp keeps its earlier values for them.
                objTaskProp.PhaseId = phaseId;
                objTaskProp.ProjectID = projectId;
                objTaskProp.ResponsibleID = responsibleId;
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Shows one message for each missing list (projects, phases, responsibles) and returns
        /// false if any list is empty. If the check throws, it returns true.
        /// </summary>
        public bool IsSettingsFilled()
        {
            // When the gate fails, this returns false and reports the settings as incomplete
            // without showing any message.
            if (!cCommonFunctions.LogAndCheck("IsSettingsFilled", "KanbanTaskManager.AddinModule", "", ""))
                return false;
            try
            {
                bool boolReturn = true;
                // Each list is checked on its own. With no projects and no phases, the user sees
                // two messages before false is returned. The extra-value list is not checked.
                if (RENTERAStatic.objDicProject.Count == 0)
                {
                    cCommonFunctions.ShowMessageBox(RENTERAStatic.objLang.LNGMSGADDPROJECT, MessageBoxButtons.OK);
                    boolReturn = false;
                }
                if (RENTERAStatic.objDicPhases.Count == 0)
                {
                    cCommonFunctions.ShowMessageBox(RENTERAStatic.objLang.LNGMSGADDPHASE, MessageBoxButtons.OK);
                    boolReturn = false;
                }
                if (RENTERAStatic.objDicResponsibles.Count == 0)
                {
                    cCommonFunctions.ShowMessageBox(RENTERAStatic.objLang.LNGMSGADDREPOSIBLE, MessageBoxButtons.OK);
                    boolReturn = false;
                }
                return boolReturn;
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
                return true;
            }
        }

        private void btnShortCutKanban_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            if (!cCommonFunctions.LogAndCheck("btnShortCutKanban_OnClick", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                TakeonKanbanFolder();
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// The explorer reference is released after the folder switch. KanBanFolder itself is kept
        /// for later use.
        /// </summary>
        private void TakeonKanbanFolder()
        {
            if (!cCommonFunctions.LogAndCheck("TakeonKanbanFOlder", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // Does nothing without a configured folder or an active explorer.
                if (KanBanFolder != null)
                {
                    Outlook._Explorer explorer = OutlookApp.ActiveExplorer();
                    if (explorer != null)
                    {
                        explorer.CurrentFolder = this.KanBanFolder;
                        Marshal.ReleaseComObject(explorer);
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Returns the add-in's own folder reference, which is null when no Kanban folder is
        /// configured.
        /// </summary>
        public Outlook.MAPIFolder GetKanBanFolder()
        {
            if (!cCommonFunctions.LogAndCheck("GetKanBanFolder", "KanbanTaskManager.AddinModule", "", ""))
                return null;
            try
            {
                return KanBanFolder;
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
                return null;
            }
        }

        /// <summary>
        /// The first tick after entering the Kanban folder happens one second in. That tick also
        /// shows the board's loader if a manual sync is pending. It then lengthens the interval to
        /// 300000 ms (5 minutes) for later polling. The 1000 value is how this method recognises
        /// the first tick, so ExplorerBeforeFolderSwitch must keep setting exactly 1000.
        /// </summary>
        private void RefereshTimer_Tick(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("RefereshTimer_Tick", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // CallSyncApp disables this timer. It is re-enabled only by ProcessSyncCallBack,
                // so polling resumes only after each sync reply has been handled.
                CallSyncApp(SyncType.SynLatestTasks, null, "");
                if (RefereshTimer.Interval == 1000)
                {
                    // On this first tick, the loader is shown only while a user-started full sync
                    // is still waiting for its reply.
                    if (IsSynchButtonClicked)
                    {
                        if (this.CallHTMLFormFunction != null)
                        {
                            CallHTMLFormFunction(ChangeType.LoaderShow, "");
                        }
                    }
                    // The interval changes while CallSyncApp has the timer disabled, so the 300000
                    // ms period starts when ProcessSyncCallBack re-enables it. It goes back to
                    // 1000 only on the next entry into the Kanban folder.
                    RefereshTimer.Interval = 300000;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Command-bar counterpart of the ribbon settings buttons, with the same folder check.
        /// </summary>
        private void cmdbarbtnKanbanSettings_Click(object sender)
        {
            if (!cCommonFunctions.LogAndCheck("cmdbarbtnKanbanSettings_Click", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                loadSettingsonSettingsButtonClick();
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Command-bar counterpart of the ribbon shortcut buttons.
        /// </summary>
        private void cmdbarBtnShourtCuttoKanban_Click(object sender)
        {
            if (!cCommonFunctions.LogAndCheck("cmdbarBtnShourtCuttoKanban_Click", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                TakeonKanbanFolder();
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Drops tasks whose phase, responsible or project id is not in the current dictionaries.
        /// It replaces RENTERAStatic.objDicTasks itself with the filtered result, so the filtering is
        /// permanent and not only a view.
        /// </summary>
        public Dictionary<int, cTaskProperties> getTaskDic()
        {
            if (!cCommonFunctions.LogAndCheck("getTaskDic", "KanbanTaskManager.AddinModule", "", ""))
                return null;
            try
            {
                // With phases 1 to 3 loaded, a task with PhaseId 9 is dropped in this first pass
                // and never reaches the responsible or project checks.
                RENTERAStatic.objDicTasks = RENTERAStatic.objDicTasks.Where(p => (RENTERAStatic.objDicPhases.Keys.Contains(p.Value.PhaseId)))
                                                   .ToDictionary(p => p.Key, p => p.Value);

                RENTERAStatic.objDicTasks = RENTERAStatic.objDicTasks.Where(p => (RENTERAStatic.objDicResponsibles.Keys.Contains(p.Value.ResponsibleID)))
                    .ToDictionary(p => p.Key, p => p.Value);

                RENTERAStatic.objDicTasks = RENTERAStatic.objDicTasks.Where(p => (RENTERAStatic.objDicProject.Keys.Contains(p.Value.ProjectID)))
                    .ToDictionary(p => p.Key, p => p.Value);
                // The caller receives the same dictionary that is now stored in
                // RENTERAStatic.objDicTasks, not a copy.
                return RENTERAStatic.objDicTasks;
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
                return null;
            }
        }

        /// <summary>
        /// Emptied dropdowns are filled again by Fill_Set_DDIfBlank the next time a Kanban task's
        /// pickers are set up.
        /// </summary>
        private void ClearDropdowns()
        {
            if (!cCommonFunctions.LogAndCheck("ClearDropdowns", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                rbddInsRENTERAPhase.Items.Clear();
                rbddInsRENTERAProject.Items.Clear();
                rbddInsRENTERAResponsible.Items.Clear();
                rbddInsRENTERAExtravalue.Items.Clear();
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        private void adxOutlookEvents_InspectorClose(object sender, object inspector, string folderName)
        {
            if (!cCommonFunctions.LogAndCheck("adxOutlookEvents_InspectorClose", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // Closing any inspector drops the current item connection, whichever task it is
                // attached to.
                if (IsKanbanOLFolderPresent)
                {
                    RemoveInpectorEventAttachment();
                }
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// The command-bar and both ribbon statistics buttons all lead to CallShowStatistics.
        /// </summary>
        private void cmdbarBtnStatistics_Click(object sender)
        {
            if (!cCommonFunctions.LogAndCheck("cmdbarBtnStatistics_Click", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                CallShowStatistics();
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        private void btnKanbanRibbonStatistics_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            if (!cCommonFunctions.LogAndCheck("btnKanbanRibbonStatistics_OnClick", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                CallShowStatistics();
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        private void btnKanbanRibbonStatisticsTasks_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            if (!cCommonFunctions.LogAndCheck("btnKanbanRibbonStatisticsTasks_OnClick", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                CallShowStatistics();
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// A report is requested only when at least one task remains after getTaskDic's filtering.
        /// </summary>
        private void ShowStatistics()
        {
            if (!cCommonFunctions.LogAndCheck("ShowStatistics", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                if (getTaskDic().Count != 0)
                {
                    // The settings program is launched in report mode with the Outlook version,
                    // and no result is awaited here.
                    CallSettingsApp(SettingsType.Report);
                }
                else
                {
                    // The user is told there is nothing to report, and no program is started.
                    cCommonFunctions.ShowMessageBox(RENTERAStatic.objLang.LNGNOTASKTOCREATEREPORT, MessageBoxButtons.OK);
                }
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Opening the report workbook first is a probe. If the file is open in another program,
        /// opening it throws and the "already open" message is shown instead. A missing file goes
        /// straight to the report. Exceptions from ShowStatistics land in the same catch, so they
        /// also show that message.
        /// </summary>
        private void CallShowStatistics()
        {
            if (!cCommonFunctions.LogAndCheck("CallShowStatistics", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                if (File.Exists(System.IO.Path.Combine(RENTERAStatic.GetRENTERAMyDocumentsFolder(), "KanbanTaskManagerReports.xlsx")))
                {
                    FileStream fileTemp = new FileStream(System.IO.Path.Combine(RENTERAStatic.GetRENTERAMyDocumentsFolder(), "KanbanTaskManagerReports.xlsx"), FileMode.Open);
                    if (fileTemp != null)
                    {
                        // The probe handle is closed straight away, so the report workbook is not
                        // left locked when the report runs.
                        fileTemp.Close();
                        fileTemp = null;
                        ShowStatistics();
                    }
                }
                else
                {
                    ShowStatistics();
                }
            }
            catch
            {
                cCommonFunctions.ShowMessageBox(RENTERAStatic.objLang.LNGEXCELALREADYOPENMSG, MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// Marks the sync as user-started before launching it. ProcessSyncCallBack uses this flag
        /// to re-enable the buttons afterwards. It is also passed to MergerDicTasks and read by the
        /// first refresh tick.
        /// </summary>
        private void SyncAllTasks()
        {
            if (!cCommonFunctions.LogAndCheck("SyncAllTasks", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                IsSynchButtonClicked = true;
                if (isHTMLPageLoaded) 
                {
                    if (this.CallHTMLFormFunction != null)
                    {
                        CallHTMLFormFunction(ChangeType.LoaderShow, "");
                    }
                }
                if (RENTERAStatic.IsSingleUser == false)
                {
                    // In single-user mode the buttons stay enabled while the sync runs.
                    RENTERAButtons_WhenSyncAllTaskIsWorking(false);
                }
                // The sync is queued like any other. If another command is running, this one
                // starts only after that command's reply.
                CallSyncApp(SyncType.SyncAllTasks, null, "");
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// The command-bar and ribbon sync buttons both lead to SyncAllTasks.
        /// </summary>
        private void cmdBarKanbanSyncTasks_Click(object sender)
        {
            if (!cCommonFunctions.LogAndCheck("cmdBarKanbanSyncTasks_Click", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                SyncAllTasks();
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        private void btnKanbanRibbonSyncTasks_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            if (!cCommonFunctions.LogAndCheck("btnKanbanRibbonSyncTasks_OnClick", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                SyncAllTasks();
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Creates the task inside the Kanban folder so it opens with the Kanban pickers. It is
        /// displayed before the local reference is released.
        /// </summary>
        private void btnNewRENTERATask_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            if (!cCommonFunctions.LogAndCheck("btnNewRENTERATask_OnClick", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                if (KanBanFolder != null)
                {
                    // Items.Add creates an unsaved task in the folder, so its EntryID is empty
                    // when NewInspector handles it. While the Kanban folder is shown, that leads
                    // to the board's dropdown-filter request.
                    object olItem = KanBanFolder.Items.Add(Outlook.OlItemType.olTaskItem) as object;
                    Outlook.TaskItem TaskItem = olItem as Outlook.TaskItem;
                    if (TaskItem != null)
                    {
                        TaskItem.Display();
                        // olItem and TaskItem refer to the same COM object, so one release covers
                        // both.
                        Marshal.ReleaseComObject(olItem);
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Walks the items from last to first, because deleting from the front would renumber the
        /// 1-based collection and skip items. Delete is invoked by reflection so any item type can
        /// be removed. The in-memory task dictionary is cleared to match.
        /// </summary>
        private void DeleteOutlookItems()
        {
            if (!cCommonFunctions.LogAndCheck("DeleteOutlookItems", "KanbanTaskManager.AddinModule", "", ""))
                return;
            // There is no try/catch here, so a failing delete propagates to the caller, and in
            // MergerDicTasks that ends the whole merge. Without a folder, the dictionary is not
            // cleared either.
            if (KanBanFolder != null)
            {
                // With 3 items the loop deletes items 3, 2 and 1. Going upward would delete item
                // 1, move the old item 2 into position 1 and then skip it.
                for (int i = KanBanFolder.Items.Count; i >= 1; i--)
                {
                    object OLObject = KanBanFolder.Items.Item(i);
                    OLObject.GetType().InvokeMember("Delete", System.Reflection.BindingFlags.InvokeMethod | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance, null, OLObject, null);
                    // Each item's COM reference is released right after its delete, so no item is
                    // held while the loop continues.
                    Marshal.ReleaseComObject(OLObject);
                }
                RENTERAStatic.objDicTasks.Clear();
            }
        }

        /// <summary>
        /// Drops the event sink, the folder and the shared dictionaries on shutdown. Any error is
        /// ignored so Outlook can close.
        /// </summary>
        private void adxOutlookEvents_Quit(object sender, EventArgs e)
        {
            try
            {
                // The item-event connection is dropped before the sink reference is cleared.
                RemoveInpectorEventAttachment();
                this.itemEvents = null;
                if (KanBanFolder != null)
                {
                    Marshal.ReleaseComObject(KanBanFolder);
                }
                RENTERAStatic.objCommonSettings = null;
                this.adxOutlookEvents = null;
                RENTERAStatic.objDicProject = null;
                RENTERAStatic.objDicPhases = null;
                RENTERAStatic.objDicTasks = null;
                RENTERAStatic.objDicResponsibles = null;
                this.adxOlFormsManager1 = null;
                this.adxOlFormsCollectionItem1 = null;
                RENTERAStatic.objLang = null;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Decides whether the task belongs to the Kanban folder and shows or hides the picker
        /// group to match. Kanban tasks get their dropdowns filled, and the event sink connects to
        /// them if it is free. DoNotReleaseObject returns true when the sink now holds the task,
        /// and the caller must not release it then. On 2007 and 2010 the task's parent folder is
        /// used. Otherwise the explorer's current folder is used.
        /// </summary>
        private void SetDDforInspector(Outlook._TaskItem objtask, out bool DoNotReleaseObject)
        {
            bool IsKanbanTask = false;
            DoNotReleaseObject = false;
            if (!cCommonFunctions.LogAndCheck("SetDDforInspector", "KanbanTaskManager.AddinModule", "", ""))
                return;
            // A task whose Parent is not a folder is treated as non-Kanban, so the pickers are
            // hidden for it.
            if (objtask.Parent is Outlook.MAPIFolder)
            {
                Outlook.MAPIFolder Mapf_Parent;
                if (cCommonFunctions.ObjOutlookVersion == cCommonFunctions.OutlookVersion.ov2007 || cCommonFunctions.ObjOutlookVersion == cCommonFunctions.OutlookVersion.ov2010)
                {
                    Mapf_Parent = objtask.Parent as Outlook.MAPIFolder;
                }
                else
                {
                    // On other versions the active explorer's current folder is compared instead
                    // of the task's parent.
                    Mapf_Parent = ((Outlook._Explorer)OutlookApp.ActiveExplorer()).CurrentFolder;
                }
                // Compared by EntryID, as in the folder-switch handler, because two COM wrappers
                // of one folder are separate objects.
                if (Mapf_Parent.EntryID == KanBanFolder.EntryID)
                {
                    IsKanbanTask = true;
                }
                // The folder wrapper is released right after the comparison. Only the task itself
                // may be kept by the sink.
                if (Mapf_Parent != null)
                {
                    Marshal.ReleaseComObject(Mapf_Parent);
                }
            }
            SetDDEnableStatus(IsKanbanTask);
            if (IsKanbanTask)
            {
                // Pickers are filled only for Kanban tasks; other tasks just have the group
                // hidden.
                Fill_Set_DDIfBlank(objtask);
            }
            if (IsKanbanTask)
            {
                // If the sink already serves another task, this one is not connected.
                // DoNotReleaseObject then stays false, and the caller releases the task.
                if (itemEvents.IsConnected == false)
                {
                    DoNotReleaseObject = true;
                    // From here on the sink holds this task reference until
                    // RemoveInpectorEventAttachment drops the connection.
                    itemEvents.ConnectTo(objtask, true);
                }
            }
        }

        /// <summary>
        /// Reacts only when more than one inspector is open. Any previous item-event connection is
        /// dropped first, so the sink follows the task in the window just activated.
        /// </summary>
        private void adxOutlookEvents_InspectorActivate(object sender, object inspector, string folderName)
        {
            // With a single inspector open, nothing is done here. The pickers for that window are
            // set up by NewInspector.
            if (OutlookApp.Inspectors.Count > 1)
            {
                // The connection is dropped before the logging gate, so this happens even when
                // LogAndCheck returns false.
                RemoveInpectorEventAttachment();                
                if (!cCommonFunctions.LogAndCheck("adxOutlookEvents_InspectorActivate", "KanbanTaskManager.AddinModule", "", ""))
                    return;
                if (IsKanbanOLFolderPresent)
                {
                    if (IsKanbanOLFolderPresent)
                    {
                        try
                        {
                            Outlook._TaskItem objtask = null;
                            Outlook._Inspector objInspector = null;
                            try
                            {
                                objInspector = inspector as Outlook._Inspector;
                            }
                            catch
                            {
                            }
                            if (objInspector != null)
                            {
                                if (objInspector.CurrentItem is Outlook._TaskItem)
                                {
                                    try
                                    {
                                        objtask = (Outlook._TaskItem)objInspector.CurrentItem;
                                    }
                                    catch
                                    {
                                        objtask = null;
                                    }
                                    if (objtask != null)
                                    {
                                        bool DoNotReleaseObject = false;

                                        // SetDDforInspector decides whether the sink keeps this
                                        // task. Only a task it did not keep is released below.
                                        SetDDforInspector(objtask, out DoNotReleaseObject);
                                        if (DoNotReleaseObject == false)
                                        {
                                            Marshal.ReleaseComObject(objtask);
                                        }                                        
                                    }
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                            obj = null;
                        }
                    }
                }
            }            
        }

        /// <summary>
        /// Drops the previous item connection, then, for a task window, sets up the Kanban pickers.
        /// A task with no EntryID has not been saved yet. Opening such a task while the Kanban
        /// folder is current asks the board to apply its dropdown filter.
        /// </summary>
        private void adxOutlookEvents_NewInspector(object sender, object inspector, string folderName)
        {
            if (!cCommonFunctions.LogAndCheck("adxOutlookEvents_NewInspector", "KanbanTaskManager.AddinModule", "", ""))
                return;
            this.newInspector = true;
            bool DoNotReleaseObject = false; 
            // Dropped before any checks, so a task from an earlier inspector does not stay
            // connected when a non-task window opens.
            RemoveInpectorEventAttachment();

            try
            {
                if (IsKanbanOLFolderPresent)
                {
                    Outlook._TaskItem objtask = null;
                    Outlook._Inspector objInspector = inspector as Outlook._Inspector;
                    // Inspectors without a task item return here and leave the pickers as they
                    // were.
                    if (objInspector == null)
                    {
                        return;
                    }
                    if (!(objInspector.CurrentItem is Outlook._TaskItem))
                    {
                        return;
                    }
                    try
                    {
                        objtask = objInspector.CurrentItem as Outlook._TaskItem;
                    }
                    catch
                    {
                        objtask = null;
                    }
                    if (objtask != null)
                    {
                        SetDDforInspector(objtask, out DoNotReleaseObject);
                    }
                    if (IsInKanbanFolder == true && string.IsNullOrEmpty(objtask.EntryID))
                    {
                        if (isHTMLPageLoaded)
                        {                            
                            if (this.CallHTMLFormFunction != null)
                            {
                                CallHTMLFormFunction(ChangeType.SetDropdownFilter, "");
                            }
                        }
                    }
                    // A task handed to the item-event sink stays referenced. Only unconnected
                    // tasks are released here.
                    if (DoNotReleaseObject == false)
                    {
                        if (objtask != null)
                        {
                            Marshal.ReleaseComObject(objtask);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Commands sent to the board through CallHTMLFormFunction. The numbering skips 2.
        /// </summary>
        public enum ChangeType
        {
            TaskAddEditDeleteChanges = 0,
            LoaderShow = 1,
            RefreshHtmlPage = 3,
            ExpireLicense = 4,
            LicenseActivate = 5,
            SetDropdownFilter = 6
        }

        /// <summary>
        /// Signature of the board's callback. The string is a JSON task array for
        /// TaskAddEditDeleteChanges and an empty string for every other command sent in this class.
        /// </summary>
        public delegate void HtmlFormCallBack(ChangeType objChangeTye, string Command);

        /// <summary>
        /// CallSyncApp maps these values to the sync program commands SyncItems, SyncAllItems and
        /// AddEditDeleteItem.
        /// </summary>
        public enum SyncType
        {
            SynLatestTasks = 1,
            SyncAllTasks = 2,
            AddEditDeleteTask =3
        }

        /// <summary>
        /// Modes of the settings program: DisplaySettings, Upgrade, or ExcelReport preceded by the
        /// Outlook version number.
        /// </summary>
        private enum SettingsType
        {
            Settings = 1,
            Upgrade = 2,
            Report = 3
        }

        /// <summary>
        /// Runs once: the timer disables itself first, so a slow start-up cannot tick again. It
        /// creates the inspector event sink and empty dictionaries and detects the Outlook version.
        /// It then loads the JSON settings, which may set the folder and connection flags checked
        /// below. A first sync is run if possible, and callback polling starts every 500 ms.
        /// </summary>
        private void StartupTimer_Tick(object sender, EventArgs e)
        {
            this.StartupTimer.Enabled = false;

            if (!cCommonFunctions.LogAndCheck("StartupTimer_Tick", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {                
                cCommonFunctions.ApplicationVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                cCommonFunctions.ApplicationName = "KanbanTaskManager";

                this.itemEvents = new cInspectorEvents(this);
                // Fresh empty dictionaries are installed before the settings load.
                // LoadJSonSettings may then replace objDicTasks with the folder's tasks.
                RENTERAStatic.objDicPhases = new Dictionary<int, cPhaseProperties>();
                RENTERAStatic.objDicProject = new Dictionary<int, cProjectProperties>();
                RENTERAStatic.objDicResponsibles = new Dictionary<int, cResponsibleProperties>();
                RENTERAStatic.objDicTasks = new Dictionary<int, cTaskProperties>();
                                
                cOutlookCode outlookCodeObj = new cOutlookCode();
                // The version is detected before LoadJSonSettings, because its call to
                // SetButtonsVisibility uses the version to choose between ribbon and command-bar
                // slots.
                outlookCodeObj.SetOutlookVersion();
                outlookCodeObj = null;
                LoadJSonSettings();
                
                // Both flags are only meaningful after LoadJSonSettings, so this check must stay
                // below that call.
                if (IsKanbanOLFolderPresent && IsConnectedtoDB)
                {
                    // The first latest-tasks sync goes through the queue like any other request.
                    CallSyncApp(SyncType.SynLatestTasks, null, "");
                }
                // Reply polling starts whether or not a folder or connection exists, so settings
                // replies are still handled then.
                timCallBack.Enabled = true;
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }
        
        /// <summary>
        /// One-time start-up on the first explorer activation. It initialises the globals, the
        /// Outlook reference, the sync queue and the current user name. The rest of the set-up is
        /// deferred to StartupTimer one second later. SyncEXEQueue is created only here, so
        /// CallSyncApp must not run before the first activation.
        /// </summary>
        private void adxOutlookEvents_ExplorerActivate(object sender, object explorer)
        {
            if (!cCommonFunctions.LogAndCheck("adxOutlookEvents_ExplorerActivate", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                if (!this.FirstExpActivat)
                {
                    cCommonFunctions.DeletedIntResource64dll();
                    RENTERAStatic.InitializeGlobalVariblesAndObjects();
                    cCommonFunctions.OutlookApp = (Microsoft.Office.Interop.Outlook._Application)OutlookApp;
                    SyncEXEQueue = new Queue<string>();
                    FirstExpActivat = true;
                    cRedemption redCode = new cRedemption();
                    // The user name is read once here and becomes the first field of every
                    // settings and sync command line.
                    cCommonFunctions.CurrentUser = redCode.GetCurrectUserName();
                    redCode = null;
                    this.StartupTimer.Interval = 1000;
                    // The rest of start-up waits for the timer's first tick. StartupTimer_Tick
                    // disables the timer, so it runs once.
                    this.StartupTimer.Enabled = true;
                }
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        public void RemoveInpectorEventAttachment()
        {

            if (!cCommonFunctions.LogAndCheck("RemoveInpectorEventAttachment", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // Does nothing when the sink is missing or not connected, so callers can call it
                // without checking first.
                if (this.itemEvents != null)
                {
                    if (this.itemEvents.IsConnected)
                    {
                        this.itemEvents.RemoveConnection();
                    }
                }
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Opens the long-list picker for projects. The phase and responsible buttons below do the
        /// same for their lists.
        /// </summary>
        private void ibtnProject_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            if (!cCommonFunctions.LogAndCheck("ibtnProject_OnClick", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                SetProjectMoreOptions();
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        private void ibtnPhase_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            if (!cCommonFunctions.LogAndCheck("ibtnPhase_OnClick", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                SetPhaseMoreOptions();
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        private void ibtnResponsible_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            if (!cCommonFunctions.LogAndCheck("ibtnResponsible_OnClick", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                SetResponsibleOptions();
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        private void CallSettingsApp(SettingsType Method)
        {
            if (!cCommonFunctions.LogAndCheck("CallSettingsApp", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                string strExecuteExe = "";
                if (RENTERAStatic.IsDebugMode == true)
                {
                    strExecuteExe = "E:\\VS Code\\KTMOL\\RENTERASettings\\bin\\Debug\\RENTERASettings.exe";
                }
                else
                {
                    // In normal runs the program is taken from the add-in's own application
                    // folder.
                    strExecuteExe = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "RENTERASettings.exe";
                }
                string strCommandLineArgs = "";
                // Arguments are joined with the @TALTADEXSEPERATOR@ marker. A report request
                // becomes <user>@TALTADEXSEPERATOR@<n>@TALTADEXSEPERATOR@ExcelReport, where n is
                // the integer value of ObjOutlookVersion.
                strCommandLineArgs = cCommonFunctions.CurrentUser + "@TALTADEXSEPERATOR@";
                if (Method == SettingsType.Settings)
                {
                    strCommandLineArgs = strCommandLineArgs + "DisplaySettings";
                }
                else if (Method == SettingsType.Upgrade)
                {
                    strCommandLineArgs = strCommandLineArgs + "Upgrade";
                }
                else if (Method == SettingsType.Report)
                {
                    strCommandLineArgs = strCommandLineArgs + Convert.ToInt32(cCommonFunctions.ObjOutlookVersion) + "@TALTADEXSEPERATOR@" + "ExcelReport";
                }
                // The program is launched and this method returns. Its answer comes back later as
                // a reply file that CallBacks routes to SettingsCallBack.
                cCommonFunctions.ExecuteApplication(strExecuteExe, strCommandLineArgs, false);
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        private void ExecuteSyncExe(string Command)
        {
            if (!cCommonFunctions.LogAndCheck("ExecuteSyncExe", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                string strExecuteExe = "";
                if (RENTERAStatic.IsDebugMode == true)
                {
                    strExecuteExe = "E:\\VS Code\\KTMOL\\RENTERASynch\\bin\\Debug\\RENTERASynch.exe";
                }
                else
                {
                    strExecuteExe = AppDomain.CurrentDomain.SetupInformation.ApplicationBase + "RENTERASynch.exe";
                }
                // Only launches the sync program with the given command line. Queueing is left to
                // CallSyncApp and SycExeDequeueCall.
                cCommonFunctions.ExecuteApplication(strExecuteExe, Command, false);
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        public void CallSyncApp(SyncType Method, cTaskProperties ObjTask, string Unique)
        {
            if (!cCommonFunctions.LogAndCheck("CallSyncApp", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // objSync is the request written to the temporary file. For latest and full syncs
                // it carries no tasks.
                cSynchCallBack objSync = new cSynchCallBack();
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // The temporary file's path becomes the last field of the command line.
                string strFilePath = cCommonFunctions.GetTempFile();
                string strcommand = "";
                if (Method == SyncType.SynLatestTasks || Method == SyncType.SyncAllTasks)
                {
                    // A full or latest sync stops the periodic refresh so it cannot queue
                    // overlapping syncs. ProcessSyncCallBack turns the timer back on when the
                    // result arrives.
                    RefereshTimer.Enabled = false;
                    // Whole-board syncs can produce large payloads, so the serializer's default
                    // length limit is lifted for them.
                    serializer.MaxJsonLength = Int32.MaxValue;
                    objSync.objTaskProp = null;
                }
                // An add/edit for one task gives
                // <user>@TALTADEXSEPERATOR@AddEditDeleteItem@TALTADEXSEPERATOR@<temp file path>.
                strcommand = cCommonFunctions.CurrentUser + "@TALTADEXSEPERATOR@";
                if (Method == SyncType.SynLatestTasks)
                {
                    strcommand = strcommand + "SyncItems@TALTADEXSEPERATOR@" + strFilePath;
                }
                else if (Method == SyncType.SyncAllTasks)
                {
                    strcommand = strcommand + "SyncAllItems@TALTADEXSEPERATOR@" + strFilePath;
                }
                else if (Method == SyncType.AddEditDeleteTask)
                {
                    // The single task goes into a one-element array, with the temporary id beside
                    // it. IsSingleEdit is set here, and ProcessAddEditDeleteCallBack reads the
                    // same flag from the reply.
                    objSync.objTaskProp = new cTaskProperties[1];
                    objSync.objTaskProp[0] = ObjTask;
                    objSync.Uniqevalue = Unique;
                    objSync.IsSingleEdit = true;
                    strcommand = strcommand + "AddEditDeleteItem@TALTADEXSEPERATOR@" + strFilePath;
                }
                string Description = serializer.Serialize(objSync);
                // The request file is fully written and closed before any launch below, so it is
                // complete when the program starts.
                StreamWriter sw = File.CreateText(strFilePath);
                sw.Write(Description);
                sw.Flush();
                sw.Close();
                // The check must happen before Enqueue. The command being started stays at the
                // head of the queue until its callback arrives, and SycExeDequeueCall then removes
                // it. If this order were swapped, nothing would ever be launched.
                if (SyncEXEQueue.Count == 0)
                {
                    ExecuteSyncExe(strcommand);
                }
                // The first request finds the queue empty, starts at once and leaves one entry. A
                // second request made while it runs is only queued, giving two entries. When the
                // first reply arrives, SycExeDequeueCall removes the head and starts the second.
                SyncEXEQueue.Enqueue(strcommand);
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        private void timCallBack_Tick(object sender, EventArgs e)
        {
            if (!cCommonFunctions.LogAndCheck("timCallBack_Tick", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                CallBacks();                
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Scans the app folder for "*.txt" callback files written by the companion programs and
        /// routes each by file name. Sync and add/edit callbacks also advance the sync queue;
        /// settings callbacks do not. Each handled file is deleted after processing so it is never
        /// handled twice. A file with any other name is left in place. Any exception ends the whole
        /// scan silently, and the next tick of timCallBack retries whatever files remain.
        /// </summary>
        private void CallBacks()
        {
            if (!cCommonFunctions.LogAndCheck("CallBacks", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // Reply files are looked for in the add-in's RENTERA app folder.
                string strPath = cCommonFunctions.getAppFolderPath("RENTERA");
                DirectoryInfo di = new DirectoryInfo(strPath);
                // GetFiles gives no guaranteed order, so several reply files found in one scan may
                // be handled in any order.
                FileInfo[] arrFIObj = di.GetFiles(@"*.txt");
                bool IsNeedToDelete = false;
                FileInfo objfi = null;
                for (int filesCount = 0; filesCount <= ((arrFIObj.Length - 1)); filesCount++)
                {
                    objfi = arrFIObj[filesCount];
                    string CommandType = objfi.Name;
                    // Add/edit callback files carry a six-digit prefix before the fixed
                    // name. Stripping those first 6 characters lets the switch match the plain
                    // name. For example, a 32-character name "123456RENTERAAddEditCallBack.txt"
                    // becomes the 26-character "RENTERAAddEditCallBack.txt".
                    if (CommandType.Contains("RENTERAAddEditCallBack.txt"))
                    {
                        CommandType = CommandType.Substring(6, CommandType.Length - 6);
                    }
                    // Names are matched exactly, case included. Any other name falls through
                    // without a match.
                    switch (CommandType)
                    {
                        // The queue moves on only after the reply has been merged and passed to
                        // the board.
                        case "RENTERASyncCallBack.txt":
                            ProcessSyncCallBack(objfi);
                            IsNeedToDelete = true;
                            SycExeDequeueCall();
                            break;
                        case "RENTERAAddEditCallBack.txt":
                            ProcessAddEditDeleteCallBack(objfi);
                            IsNeedToDelete = true;
                            SycExeDequeueCall();
                            break;
                        case "RENTERASettings.txt":
                            SettingsCallBack(objfi);
                            IsNeedToDelete = true;
                            break;
                    }
                    if (IsNeedToDelete)
                    {
                        // The three handlers catch their own exceptions. A file whose content
                        // failed to apply is therefore still deleted here and not retried.
                        objfi.Delete();
                    }
                    // Reset for every file, so one handled file does not cause the next,
                    // unrecognised file to be deleted.
                    IsNeedToDelete = false;

                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes the command that just finished, which is always the head of the queue. If
        /// another command is waiting, that one starts. It stays at the head without being
        /// dequeued, because it is now the running one.
        /// </summary>
        private void SycExeDequeueCall()
        {
            if (!cCommonFunctions.LogAndCheck("SycExeDequeueCall", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // With a queue of [A, B], A's reply removes A and leaves [B], and B is started
                // while it stays at the head. With only [A], the queue becomes empty and nothing
                // starts.
                if (SyncEXEQueue.Count > 0)
                {
                    SyncEXEQueue.Dequeue();
                }
                if (SyncEXEQueue.Count > 0)
                {
                    // Peeks rather than dequeues, because the command being run must stay at the
                    // head until its own callback removes it.
                    string strquecommand = System.Linq.Enumerable.ElementAt(SyncEXEQueue, 0);
                    ExecuteSyncExe(strquecommand);
                }
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Applies a settings-program callback. Setting flags are handled in a fixed order: reload
        /// settings, then the licence status, then the connection flag. IsUpgradeDone == false
        /// forces the disconnected state, even when IsConnectedToDB is true. Button visibility is
        /// recomputed before any requested full sync is started, because SyncAllTasks then disables
        /// some of those buttons.
        /// </summary>
        private void SettingsCallBack(FileInfo fi)
        {
            if (!cCommonFunctions.LogAndCheck("SettingsCallBack", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // The file is read completely and closed before parsing, so CallBacks can delete
                // it afterwards.
                StreamReader sr = fi.OpenText();
                string Description = sr.ReadToEnd();
                sr.Close();
                sr = null;
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                // Content that does not parse, or that parses to null, ends the method here or at
                // the first flag test. Nothing is applied, and CallBacks still deletes the file.
                cSettingsCallBack ObjCallback = serializer.Deserialize<cSettingsCallBack>(Description);
                if (ObjCallback.IsSettingsChanged)
                {
                    RefreshSettingsDictionaries();
                }
                if (ObjCallback.IsStatusChanged)
                {
                    GetRegstrationStatusFromSettings();
                }
                // IsConnectedToDB true with IsUpgradeDone false leaves IsConnectedtoDB false, so
                // the unconnected button set is used.
                if (ObjCallback.IsConnectedToDB == false)
                {
                    IsConnectedtoDB = false;
                }
                else
                {
                    IsConnectedtoDB = true;
                }
                if (ObjCallback.IsUpgradeDone == false)
                {
                    IsConnectedtoDB = false;
                }
                // This must run after IsConnectedtoDB is final, because visibility depends on it.
                SetButtonsVisibility();
                // A requested full sync starts last, after the flags and buttons already reflect
                // this reply.
                if (ObjCallback.SyncAllTasks)
                {
                    SyncAllTasks();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies the reply to a single add, edit or delete. A non-empty Uniqevalue is parsed as
        /// an int task id. For that id the board first receives a copy of the first returned task
        /// flagged IsDeleted, followed by the returned task itself. The board can therefore remove
        /// the entry under that id before showing the new one. Both board messages need objTaskProp
        /// to hold at least one element. If it does not, the exception is swallowed and the board
        /// is not updated.
        /// </summary>
        private void ProcessAddEditDeleteCallBack(FileInfo fi)
        {
            if (!cCommonFunctions.LogAndCheck("ProcessAddEditDeleteCallBack", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                StreamReader sr = fi.OpenText();
                string Description = sr.ReadToEnd();
                sr.Close();
                sr = null;
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                cSynchCallBack ObjCallback = serializer.Deserialize<cSynchCallBack>(Description);
                // The merge comes first, so the folder and the dictionary already hold the
                // returned task before the board hears of it. A failure further down does not undo
                // the merge.
                MergerDicTasks(ObjCallback.objTaskProp, ObjCallback.Uniqevalue, false);
                if (string.IsNullOrEmpty(ObjCallback.Uniqevalue) == false)
                {
                    if (isHTMLPageLoaded)
                    {
                        cTaskProperties TP = new cTaskProperties();
                        // Uniqevalue must be numeric here. Convert.ToInt32 throws otherwise, and
                        // then every board message below is skipped.
                        TP.TaskId = Convert.ToInt32(ObjCallback.Uniqevalue);
                        TP.IsDeleted = true;
                        // Every field except TaskId and IsDeleted comes from the returned task.
                        TP.ActualworkInHrs = ObjCallback.objTaskProp[0].ActualworkInHrs;
                        TP.Completed = ObjCallback.objTaskProp[0].Completed;
                        TP.CompletedInpercent = ObjCallback.objTaskProp[0].CompletedInpercent;
                        TP.Createdby = ObjCallback.objTaskProp[0].Createdby;
                        TP.DateCompleted = ObjCallback.objTaskProp[0].DateCompleted;
                        TP.DueDate = ObjCallback.objTaskProp[0].DueDate;
                        TP.ModifiedDate = ObjCallback.objTaskProp[0].ModifiedDate;
                        TP.PhaseId = ObjCallback.objTaskProp[0].PhaseId;
                        TP.Priority = ObjCallback.objTaskProp[0].Priority;
                        TP.ProjectID = ObjCallback.objTaskProp[0].ProjectID;
                        TP.ResponsibleID = ObjCallback.objTaskProp[0].ResponsibleID;
                        TP.StartDate = ObjCallback.objTaskProp[0].StartDate;
                        TP.Task_Body = ObjCallback.objTaskProp[0].Task_Body;
                        TP.TaskStatus = ObjCallback.objTaskProp[0].TaskStatus;
                        TP.TotalworkInHrs = ObjCallback.objTaskProp[0].TotalworkInHrs;
                        TP.Task_Name = ObjCallback.objTaskProp[0].Task_Name;
                        JavaScriptSerializer serializerTask = new JavaScriptSerializer();
                        serializerTask.MaxJsonLength = Int32.MaxValue;

                        string strTaskJson = serializerTask.Serialize(TP);
                        // The board expects an array, so a single task is wrapped as "[...]".
                        strTaskJson = "[" + strTaskJson + "]";
                        if (this.CallHTMLFormFunction != null)
                        {
                            CallHTMLFormFunction(ChangeType.TaskAddEditDeleteChanges, strTaskJson);
                        }
                    }
                }

                if (isHTMLPageLoaded)
                {   
                    // This second message carries the task under its server id, the key
                    // MergerDicTasks stored it under.
                    if (string.IsNullOrEmpty(ObjCallback.Uniqevalue) == false)
                    {
                        JavaScriptSerializer serializerTask = new JavaScriptSerializer();
                        serializerTask.MaxJsonLength = Int32.MaxValue;
                        string strTaskJson = serializerTask.Serialize(ObjCallback.objTaskProp[0]);
                        strTaskJson = "[" + strTaskJson + "]";
                        if (this.CallHTMLFormFunction != null)
                        {
                            CallHTMLFormFunction(ChangeType.TaskAddEditDeleteChanges, strTaskJson);
                        }
                    }
                    // Replies not produced by a single edit also push their first task to the
                    // board.
                    if (ObjCallback.IsSingleEdit==false)
                    {
                        JavaScriptSerializer serializerTask = new JavaScriptSerializer();
                        serializerTask.MaxJsonLength = Int32.MaxValue;
                        string strTaskJson = serializerTask.Serialize(ObjCallback.objTaskProp[0]);
                        strTaskJson = "[" + strTaskJson + "]";
                        if (this.CallHTMLFormFunction != null)
                        {
                            CallHTMLFormFunction(ChangeType.TaskAddEditDeleteChanges, strTaskJson);
                        }
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Applies a sync reply. Tasks are merged into the in-memory dictionary. Then either the
        /// changed tasks are pushed to the board, or, when settings changed on the server, the
        /// board is told to refresh and the dropdowns and settings are reloaded. The refresh timer
        /// is always re-armed for the multi-user Kanban folder, even when processing throws, so
        /// polling does not stop after a bad callback file.
        /// </summary>
        private void ProcessSyncCallBack(FileInfo fi)
        {
            if (!cCommonFunctions.LogAndCheck("ProcessSyncCallBack", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                StreamReader sr = fi.OpenText();
                string Description = sr.ReadToEnd();
                sr.Close();
                sr = null;
                JavaScriptSerializer serializer = new JavaScriptSerializer();
                cSynchCallBack ObjCallback = serializer.Deserialize<cSynchCallBack>(Description);
                CallBackFromExampleData = ObjCallback.CallFromExampledata;
                // IsSynchButtonClicked is still true here on purpose. It is cleared only after the
                // merge, a few lines below.
                MergerDicTasks(ObjCallback.objTaskProp, "", IsSynchButtonClicked);
                // Without a settings change, the board gets the reply's whole task list as JSON,
                // including tasks flagged IsDeleted.
                if (ObjCallback.IsSettingChanged == false)
                {
                    if (isHTMLPageLoaded)
                    {
                        JavaScriptSerializer serializerTask = new JavaScriptSerializer();
                        serializerTask.MaxJsonLength = Int32.MaxValue;
                        string strTaskJson = serializerTask.Serialize(ObjCallback.objTaskProp);
                        // The board is only given a task list when the reply actually carried one.
                        // A null list sends nothing.
                        if (this.CallHTMLFormFunction != null&&ObjCallback.objTaskProp != null)
                        {
                            CallHTMLFormFunction(ChangeType.TaskAddEditDeleteChanges, strTaskJson);
                        }
                    }
                }
                else
                {
                    // After a settings change the board is asked to reload. The dropdowns are
                    // emptied before the settings are reloaded, so the next inspector refills them
                    // from the new lists.
                    if (isHTMLPageLoaded)
                    {
                        if (this.CallHTMLFormFunction != null)
                        {
                            CallHTMLFormFunction(ChangeType.RefreshHtmlPage, "");
                        }
                    }
                    ClearDropdowns();
                    RelaodSettings();
                }
                if (IsSynchButtonClicked)
                {
                    // The flag is cleared only here, so it spans from the button press to the
                    // first sync reply processed after it.
                    IsSynchButtonClicked = false;
                    RENTERAButtons_WhenSyncAllTaskIsWorking(true);                    
                }
                if (IsInKanbanFolder && RENTERAStatic.IsSingleUser == false)
                {
                    RefereshTimer.Enabled = true;
                }                
            }
            catch
            {
                if (IsInKanbanFolder && RENTERAStatic.IsSingleUser == false)
                {
                    RefereshTimer.Enabled = true;
                }
            }
        }

        private void btnRENTERAExtravalueins_OnClick(object sender, IRibbonControl control, bool pressed)
        {
            if (!cCommonFunctions.LogAndCheck("btnRENTERAExtravalueins_OnClick", "KanbanTaskManager.AddinModule", "", ""))
                return;
            try
            {
                // Opens the long-list picker for extra values.
                SetExtravalueMoreOption();
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// Language strings must be loaded before SetCaptions, which reads RENTERAStatic.objLang.
        /// </summary>
        private void AddinModule_AddinStartupComplete(object sender, EventArgs e)
        {
            // Unlike most handlers, this one has no LogAndCheck gate, so the language strings and
            // captions are set up regardless.
            try
            {              
                cCommonFunctions.ApplicationVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
                cCommonFunctions.ApplicationName = "KanbanTaskManager";
                RENTERAStatic.setLangObject();
                SetCaptions();
                SetControlVisibilityForSU();
            }
            catch (Exception ex)
            {
                cErrorHandling obj = new cErrorHandling(new StackTrace(1, true), ex, false);
                obj = null;
            }
        }

        /// <summary>
        /// In single-user mode the responsible picker and both sync buttons are hidden at start-up.
        /// Other methods skip these controls when IsSingleUser is set, so they stay hidden.
        /// </summary>
        private void SetControlVisibilityForSU()
        {
            if (RENTERAStatic.IsSingleUser == true)
            {
                adxRibbonBoxRENTERAResponsibe.Visible = false;
                rbddInsRENTERAResponsible.Visible = false;
                lblRENTERAResponsibleins.Visible = false;
                btnRENTERAResponsibleIns.Visible = false;
                cmdbarbtnKanbanSyncTasks.Visible = false;
                btnKanbanRibbonSyncTasks.Visible = false;
            }
        }

        /// <summary>
        /// The task-tab ribbon XML is rewritten before Outlook loads it.
        /// ReplaceGetVisibleWithVisible is given rbtabRENTERAIns and true.
        /// </summary>
        private void AddinModule_OnRibbonBeforeLoad(object sender, ADXRibbonBeforeLoadEventArgs e)
        {            
            cAddinCommonCode objAddinCommonCode = new cAddinCommonCode();
            // There is no gate or try/catch here, so an exception from
            // ReplaceGetVisibleWithVisible propagates out of this handler.
            e.Xml = objAddinCommonCode.ReplaceGetVisibleWithVisible(e.Xml, rbtabRENTERAIns, true);
        }
    }
}
