namespace CBClientTool
{
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddinModule));
            this.adxRBtnInspSupply = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRDropProject = new AddinExpress.MSO.ADXRibbonDropDown(this.components);
            this.adxRibbonTabCB = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRibbonGrpCB = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRbnBtnAddCbGrp = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.CBImageList2010 = new System.Windows.Forms.ImageList(this.components);
            this.adxRbnBtnSearch = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRbnBtnDiscription = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRbnBtnManage = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRbnBtnOverview = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxRMenuSelCBGrp = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxRMenuNetwork = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.CBImageList2007 = new System.Windows.Forms.ImageList(this.components);
            this.CBRbnTabInsp = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.adxRbnGrp = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.adxRbnBtnInspSupply = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.cmbCBProjects = new AddinExpress.MSO.ADXRibbonComboBox(this.components);
            this.adxRibbonBoxProjects = new AddinExpress.MSO.ADXRibbonBox(this.components);
            this.ilblProject = new AddinExpress.MSO.ADXRibbonLabel(this.components);
            this.ibtnProject = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.OlEvents = new AddinExpress.MSO.ADXOutlookAppEvents(this.components);
            this.adxRCBNetwork = new AddinExpress.MSO.ADXRibbonMenu(this.components);
            this.adxCommandBarPopup8 = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.adxCommandBarPopup9 = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.adxCommandBarPopup10 = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.timStartupTimer = new System.Windows.Forms.Timer(this.components);
            this.timFolderSwitch = new System.Windows.Forms.Timer(this.components);
            this.timCallBack = new System.Windows.Forms.Timer(this.components);
            this.timRunCBLoadGroup = new System.Windows.Forms.Timer(this.components);
            this.CBPane = new AddinExpress.OL.ADXOlFormsManager(this.components);
            this.CBPaneHost = new AddinExpress.OL.ADXOlFormsCollectionItem(this.components);
            this.CBOLCommandBar = new AddinExpress.MSO.ADXOlExplorerCommandBar(this.components);
            this.olCMDBarbtnCBAddCBGrp = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.olCMDBarbtnCBSearch = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.olCMDBarbtnCBDescription = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.olCMDBarbtnCBManage = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.olCMDBarbtnCBOverview = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.olCMDBarPopUPCBSearch = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.olCMDBarPopUPCBManage = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.olCMDBarPopUPCBOverview = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.olCMDBarPopUPCBBrowseNW = new AddinExpress.MSO.ADXCommandBarPopup(this.components);
            this.CBRibbonContext = new AddinExpress.MSO.ADXRibbonTab(this.components);
            this.CBRibbonContextGroup = new AddinExpress.MSO.ADXRibbonGroup(this.components);
            this.cmbProjectRibben = new AddinExpress.MSO.ADXRibbonComboBox(this.components);
            this.CBRibbonBoxProject = new AddinExpress.MSO.ADXRibbonBox(this.components);
            this.lblProjectRibb = new AddinExpress.MSO.ADXRibbonLabel(this.components);
            this.btnProjectRibb = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.btnSupplyRibb = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.timInsActivate = new System.Windows.Forms.Timer(this.components);
            this.adxRibbonContextMenuPDF = new AddinExpress.MSO.ADXRibbonContextMenu(this.components);
            this.adxRibbonBtnPDF = new AddinExpress.MSO.ADXRibbonButton(this.components);
            this.adxKeyboardShortcutPDF = new AddinExpress.MSO.ADXKeyboardShortcut(this.components);
            this.adxContextMenuPDF = new AddinExpress.MSO.ADXContextMenu(this.components);
            this.adxCommandBarBtnPDF = new AddinExpress.MSO.ADXCommandBarButton(this.components);
            this.timExportToPDF = new System.Windows.Forms.Timer(this.components);
            this.timAfterFolderSwitch = new System.Windows.Forms.Timer(this.components);
            // 
            // adxRBtnInspSupply
            // 
            this.adxRBtnInspSupply.Caption = "Book Supply";
            this.adxRBtnInspSupply.Id = "adxRBtnInspSupply";
            this.adxRBtnInspSupply.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRBtnInspSupply.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRDropProject
            // 
            this.adxRDropProject.Caption = "Project";
            this.adxRDropProject.Id = "adxRDropProjectId";
            this.adxRDropProject.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRDropProject.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonTabCB
            // 
            this.adxRibbonTabCB.Caption = "Calendar Browser";
            this.adxRibbonTabCB.Controls.Add(this.adxRibbonGrpCB);
            this.adxRibbonTabCB.Id = "adxRibbonTab_f46e7b6745274512a303ff118b6d661b";
            this.adxRibbonTabCB.IdMso = "TabCalendar";
            this.adxRibbonTabCB.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRibbonGrpCB
            // 
            this.adxRibbonGrpCB.Caption = "Calendar Browser";
            this.adxRibbonGrpCB.Controls.Add(this.adxRbnBtnAddCbGrp);
            this.adxRibbonGrpCB.Controls.Add(this.adxRbnBtnSearch);
            this.adxRibbonGrpCB.Controls.Add(this.adxRbnBtnDiscription);
            this.adxRibbonGrpCB.Controls.Add(this.adxRbnBtnManage);
            this.adxRibbonGrpCB.Controls.Add(this.adxRbnBtnOverview);
            this.adxRibbonGrpCB.Controls.Add(this.adxRMenuSelCBGrp);
            this.adxRibbonGrpCB.Controls.Add(this.adxRMenuNetwork);
            this.adxRibbonGrpCB.Id = "adxRibbonGroup_901cfdf221114e4eb612a872ccc604b7";
            this.adxRibbonGrpCB.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonGrpCB.InsertAfterIdMso = "GroupCalendarArrange";
            this.adxRibbonGrpCB.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            // 
            // adxRbnBtnAddCbGrp
            // 
            this.adxRbnBtnAddCbGrp.Caption = "Add CB Group";
            this.adxRbnBtnAddCbGrp.Id = "adxRibbonButton_bd58ba1a3d984d5cad6da8f46751c989";
            this.adxRbnBtnAddCbGrp.Image = 0;
            this.adxRbnBtnAddCbGrp.ImageList = this.CBImageList2010;
            this.adxRbnBtnAddCbGrp.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRbnBtnAddCbGrp.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.adxRbnBtnAddCbGrp.ScreenTip = "Add Cb Group";
            this.adxRbnBtnAddCbGrp.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRbnBtnAddCbGrp.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRbnBtnAddCbGrp_OnClick);
            // 
            // CBImageList2010
            // 
            this.CBImageList2010.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("CBImageList2010.ImageStream")));
            this.CBImageList2010.TransparentColor = System.Drawing.Color.Transparent;
            this.CBImageList2010.Images.SetKeyName(0, "CBAdd_32x32.ico");
            this.CBImageList2010.Images.SetKeyName(1, "CBDescription_32x32.ico");
            this.CBImageList2010.Images.SetKeyName(2, "CBSetting_32x32.ico");
            this.CBImageList2010.Images.SetKeyName(3, "CBOverview_32x32.ico");
            this.CBImageList2010.Images.SetKeyName(4, "CBSearch_32x32.ico");
            this.CBImageList2010.Images.SetKeyName(5, "PDFICO.ico");
            // 
            // adxRbnBtnSearch
            // 
            this.adxRbnBtnSearch.Caption = "Search";
            this.adxRbnBtnSearch.Id = "adxRibbonButton_21706983c1b940709156c67ccd3360fe";
            this.adxRbnBtnSearch.Image = 4;
            this.adxRbnBtnSearch.ImageList = this.CBImageList2010;
            this.adxRbnBtnSearch.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRbnBtnSearch.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.adxRbnBtnSearch.ScreenTip = "Search";
            this.adxRbnBtnSearch.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRbnBtnSearch.Visible = false;
            this.adxRbnBtnSearch.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRbnBtnSearch_OnClick);
            // 
            // adxRbnBtnDiscription
            // 
            this.adxRbnBtnDiscription.Caption = "Description";
            this.adxRbnBtnDiscription.Id = "adxRibbonButton_8082dd86f582499d82cb6a6b92ee8183";
            this.adxRbnBtnDiscription.Image = 1;
            this.adxRbnBtnDiscription.ImageList = this.CBImageList2010;
            this.adxRbnBtnDiscription.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRbnBtnDiscription.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.adxRbnBtnDiscription.ScreenTip = "Description";
            this.adxRbnBtnDiscription.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRbnBtnDiscription.Visible = false;
            this.adxRbnBtnDiscription.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRbnBtnDiscription_OnClick);
            // 
            // adxRbnBtnManage
            // 
            this.adxRbnBtnManage.Caption = "Manage";
            this.adxRbnBtnManage.Id = "adxRibbonButton_69656cb997bc430c9e3056628474abfb";
            this.adxRbnBtnManage.Image = 2;
            this.adxRbnBtnManage.ImageList = this.CBImageList2010;
            this.adxRbnBtnManage.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRbnBtnManage.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.adxRbnBtnManage.ScreenTip = "Manage";
            this.adxRbnBtnManage.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRbnBtnManage.Visible = false;
            this.adxRbnBtnManage.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRbnBtnManage_OnClick);
            // 
            // adxRbnBtnOverview
            // 
            this.adxRbnBtnOverview.Caption = "Overview";
            this.adxRbnBtnOverview.Id = "adxRibbonButton_f7406f858f92438091d53b223f6a3614";
            this.adxRbnBtnOverview.Image = 3;
            this.adxRbnBtnOverview.ImageList = this.CBImageList2010;
            this.adxRbnBtnOverview.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRbnBtnOverview.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.adxRbnBtnOverview.ScreenTip = "Overview";
            this.adxRbnBtnOverview.Size = AddinExpress.MSO.ADXRibbonXControlSize.Large;
            this.adxRbnBtnOverview.Visible = false;
            this.adxRbnBtnOverview.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRbnBtnOverview_OnClick);
            // 
            // adxRMenuSelCBGrp
            // 
            this.adxRMenuSelCBGrp.Caption = "Select CB Group";
            this.adxRMenuSelCBGrp.Dynamic = true;
            this.adxRMenuSelCBGrp.Id = "adxRibbonMenu_356f1bc3cfcc4278b5c2e127fb527d2a";
            this.adxRMenuSelCBGrp.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRMenuSelCBGrp.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.adxRMenuSelCBGrp.ScreenTip = "Select CB Group";
            this.adxRMenuSelCBGrp.Visible = false;
            this.adxRMenuSelCBGrp.OnCreate += new AddinExpress.MSO.ADXRibbonCreateMenu_EventHandler(this.adxRMenuSelCBGrp_OnCreate);
            // 
            // adxRMenuNetwork
            // 
            this.adxRMenuNetwork.Caption = "Browse to the CB network folder";
            this.adxRMenuNetwork.Dynamic = true;
            this.adxRMenuNetwork.Id = "adxRibbonMenu_eb62756ad40b42fd9fb5da51c4b92949";
            this.adxRMenuNetwork.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRMenuNetwork.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.adxRMenuNetwork.ScreenTip = "Browse to the CB network folder";
            this.adxRMenuNetwork.Visible = false;
            this.adxRMenuNetwork.OnCreate += new AddinExpress.MSO.ADXRibbonCreateMenu_EventHandler(this.adxRMenuNetwork_OnCreate);
            // 
            // CBImageList2007
            // 
            this.CBImageList2007.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("CBImageList2007.ImageStream")));
            this.CBImageList2007.TransparentColor = System.Drawing.Color.Transparent;
            this.CBImageList2007.Images.SetKeyName(0, "CBAdd_16x16.bmp");
            this.CBImageList2007.Images.SetKeyName(1, "CBDescription_16x16.bmp");
            this.CBImageList2007.Images.SetKeyName(2, "CBSetting_16x16.bmp");
            this.CBImageList2007.Images.SetKeyName(3, "CBOverview_16x16.bmp");
            this.CBImageList2007.Images.SetKeyName(4, "CBSearch16x16.bmp");
            this.CBImageList2007.Images.SetKeyName(5, "CBPDF_15x15.bmp");
            // 
            // CBRbnTabInsp
            // 
            this.CBRbnTabInsp.Caption = "Calendar Browser";
            this.CBRbnTabInsp.Controls.Add(this.adxRbnGrp);
            this.CBRbnTabInsp.Id = "adxRibbonTab_b6dbd02197a7489caf00d09b8731f06b";
            this.CBRbnTabInsp.IdMso = "TabAppointment";
            this.CBRbnTabInsp.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            // 
            // adxRbnGrp
            // 
            this.adxRbnGrp.Caption = "Calendar Browser";
            this.adxRbnGrp.Controls.Add(this.adxRbnBtnInspSupply);
            this.adxRbnGrp.Controls.Add(this.cmbCBProjects);
            this.adxRbnGrp.Controls.Add(this.adxRibbonBoxProjects);
            this.adxRbnGrp.Id = "adxRibbonGroup_6613e540425340a49fb6f9cc0be9758f";
            this.adxRbnGrp.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRbnGrp.InsertBeforeIdMso = "GroupRespond";
            this.adxRbnGrp.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            // 
            // adxRbnBtnInspSupply
            // 
            this.adxRbnBtnInspSupply.Caption = "Book Supply";
            this.adxRbnBtnInspSupply.Id = "adxRibbonButton_dfa22d85c7604b6fb599ea1edbccd768";
            this.adxRbnBtnInspSupply.ImageMso = "DesignMode";
            this.adxRbnBtnInspSupply.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRbnBtnInspSupply.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            this.adxRbnBtnInspSupply.ScreenTip = "Book Supply";
            this.adxRbnBtnInspSupply.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRbnBtnInspSupply_OnClick);
            this.adxRbnBtnInspSupply.PropertyChanging += new AddinExpress.MSO.ADXRibbonPropertyChanging_EventHandler(this.adxRbnBtnInspSupply_PropertyChanging);
            // 
            // cmbCBProjects
            // 
            this.cmbCBProjects.Caption = "Project";
            this.cmbCBProjects.Id = "adxRibbonComboBox_9e8f0b190a0a442fac0e07798c59e015";
            this.cmbCBProjects.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.cmbCBProjects.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            this.cmbCBProjects.OnChange += new AddinExpress.MSO.ADXRibbonOnActionChange_EventHandler(this.cmbProject_OnChange);
            // 
            // adxRibbonBoxProjects
            // 
            this.adxRibbonBoxProjects.Controls.Add(this.ilblProject);
            this.adxRibbonBoxProjects.Controls.Add(this.ibtnProject);
            this.adxRibbonBoxProjects.Id = "adxRibbonBox_800d2c2415a94df081979bd81a4788ad";
            this.adxRibbonBoxProjects.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            // 
            // ilblProject
            // 
            this.ilblProject.Id = "adxRibbonLabel_6f69dc4802bb4a3f8e9796e906163f0e";
            this.ilblProject.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            // 
            // ibtnProject
            // 
            this.ibtnProject.Caption = "Project";
            this.ibtnProject.Id = "adxRibbonButton_e04c48393d794dc0bbcd18fe0da2e7e2";
            this.ibtnProject.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.ibtnProject.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookAppointment;
            this.ibtnProject.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.ibtnProject_OnClick);
            // 
            // OlEvents
            // 
            this.OlEvents.NewInspector += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.OlEvents_NewInspector);
            this.OlEvents.InspectorActivate += new AddinExpress.MSO.ADXOlInspector_EventHandler(this.OlEvents_InspectorActivate);
            this.OlEvents.ExplorerActivate += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.OlEvents_ExplorerActivate);
            this.OlEvents.ExplorerFolderSwitch += new AddinExpress.MSO.ADXOlExplorer_EventHandler(this.OlEvents_ExplorerFolderSwitch);
            this.OlEvents.ExplorerBeforeFolderSwitch += new AddinExpress.MSO.ADXOlExplorerBeforeFolderSwitch_EventHandler(this.OlEvents_ExplorerBeforeFolderSwitch);
            // 
            // adxRCBNetwork
            // 
            this.adxRCBNetwork.Caption = "Browse CB Network Folder";
            this.adxRCBNetwork.Id = "adxRibbonMenu_da5905c0376a4817b1516374f03eb3e5";
            this.adxRCBNetwork.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRCBNetwork.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
            this.adxRCBNetwork.Visible = false;
            // 
            // adxCommandBarPopup8
            // 
            this.adxCommandBarPopup8.Caption = "Manage";
            this.adxCommandBarPopup8.ControlTag = "773d25f5-3f91-4e4f-a5f4-5c27b77d4daa";
            this.adxCommandBarPopup8.UpdateCounter = 2;
            // 
            // adxCommandBarPopup9
            // 
            this.adxCommandBarPopup9.Caption = "Search";
            this.adxCommandBarPopup9.ControlTag = "cc90a76c-85f8-4565-b211-291573310c4b";
            this.adxCommandBarPopup9.UpdateCounter = 1;
            // 
            // adxCommandBarPopup10
            // 
            this.adxCommandBarPopup10.Caption = "Overview";
            this.adxCommandBarPopup10.ControlTag = "772c7c93-9f4d-4d48-8722-45ff25c94336";
            this.adxCommandBarPopup10.UpdateCounter = 1;
            // 
            // timStartupTimer
            // 
            this.timStartupTimer.Tick += new System.EventHandler(this.timStartupTimer_Tick);
            // 
            // timFolderSwitch
            // 
            this.timFolderSwitch.Tick += new System.EventHandler(this.timFolderSwitch_Tick);
            // 
            // timCallBack
            // 
            this.timCallBack.Interval = 500;
            this.timCallBack.Tick += new System.EventHandler(this.timCallBack_Tick);
            // 
            // timRunCBLoadGroup
            // 
            this.timRunCBLoadGroup.Interval = 10000;
            this.timRunCBLoadGroup.Tick += new System.EventHandler(this.timRunCBLoadGroup_Tick);
            // 
            // CBPane
            // 
            this.CBPane.Items.AddRange(new AddinExpress.OL.ADXOlFormsCollectionItem[] {
            this.CBPaneHost});
            this.CBPane.ADXNewInspector += new AddinExpress.OL.ADXOlFormsManager.NewInspector_EventHandler(this.CBPane_ADXNewInspector);
            this.CBPane.SetOwner(this);
            // 
            // CBPaneHost
            // 
            this.CBPaneHost.FormClassName = "CBClientTool.CBFormHost";
            this.CBPaneHost.InspectorAllowedDropRegions = AddinExpress.OL.ADXOlInspectorAllowedDropRegions.BottomSubpane;
            this.CBPaneHost.InspectorItemTypes = AddinExpress.OL.ADXOlInspectorItemTypes.olAppointment;
            this.CBPaneHost.InspectorLayout = AddinExpress.OL.ADXOlInspectorLayout.BottomSubpane;
            this.CBPaneHost.UseOfficeThemeForBackground = true;
            // 
            // CBOLCommandBar
            // 
            this.CBOLCommandBar.CommandBarName = "CBOLCommandBar";
            this.CBOLCommandBar.CommandBarTag = "ff0f5490-c9d4-427a-abc6-215679fe336d";
            this.CBOLCommandBar.Controls.Add(this.olCMDBarbtnCBAddCBGrp);
            this.CBOLCommandBar.Controls.Add(this.olCMDBarbtnCBSearch);
            this.CBOLCommandBar.Controls.Add(this.olCMDBarbtnCBDescription);
            this.CBOLCommandBar.Controls.Add(this.olCMDBarbtnCBManage);
            this.CBOLCommandBar.Controls.Add(this.olCMDBarbtnCBOverview);
            this.CBOLCommandBar.Controls.Add(this.olCMDBarPopUPCBSearch);
            this.CBOLCommandBar.Controls.Add(this.olCMDBarPopUPCBManage);
            this.CBOLCommandBar.Controls.Add(this.olCMDBarPopUPCBOverview);
            this.CBOLCommandBar.Controls.Add(this.olCMDBarPopUPCBBrowseNW);
            this.CBOLCommandBar.Description = "Calendar Browser Command Bar";
            this.CBOLCommandBar.ItemTypes = AddinExpress.MSO.ADXOlExplorerItemTypes.olAppointmentItem;
            this.CBOLCommandBar.Temporary = true;
            this.CBOLCommandBar.UpdateCounter = 13;
            // 
            // olCMDBarbtnCBAddCBGrp
            // 
            this.olCMDBarbtnCBAddCBGrp.Caption = "Add CB group";
            this.olCMDBarbtnCBAddCBGrp.ControlTag = "b0822b02-774c-4724-b6c9-c49dc201e08f";
            this.olCMDBarbtnCBAddCBGrp.Image = 0;
            this.olCMDBarbtnCBAddCBGrp.ImageList = this.CBImageList2007;
            this.olCMDBarbtnCBAddCBGrp.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.olCMDBarbtnCBAddCBGrp.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
            this.olCMDBarbtnCBAddCBGrp.Temporary = true;
            this.olCMDBarbtnCBAddCBGrp.UpdateCounter = 9;
            this.olCMDBarbtnCBAddCBGrp.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxCmdBarBtnAddCBGrp_Click);
            // 
            // olCMDBarbtnCBSearch
            // 
            this.olCMDBarbtnCBSearch.Caption = "Search";
            this.olCMDBarbtnCBSearch.ControlTag = "a5ad877b-5cfa-47b0-afeb-a07c272b15f0";
            this.olCMDBarbtnCBSearch.Image = 4;
            this.olCMDBarbtnCBSearch.ImageList = this.CBImageList2007;
            this.olCMDBarbtnCBSearch.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.olCMDBarbtnCBSearch.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
            this.olCMDBarbtnCBSearch.Temporary = true;
            this.olCMDBarbtnCBSearch.UpdateCounter = 10;
            this.olCMDBarbtnCBSearch.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.cmdBarBtnSearch_Click);
            // 
            // olCMDBarbtnCBDescription
            // 
            this.olCMDBarbtnCBDescription.Caption = "Description";
            this.olCMDBarbtnCBDescription.ControlTag = "bad692b4-244f-4e2f-9bdf-dacd36fe0b1e";
            this.olCMDBarbtnCBDescription.Image = 1;
            this.olCMDBarbtnCBDescription.ImageList = this.CBImageList2007;
            this.olCMDBarbtnCBDescription.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.olCMDBarbtnCBDescription.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
            this.olCMDBarbtnCBDescription.Temporary = true;
            this.olCMDBarbtnCBDescription.UpdateCounter = 8;
            this.olCMDBarbtnCBDescription.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.cmdBarBtnDiscription_Click);
            // 
            // olCMDBarbtnCBManage
            // 
            this.olCMDBarbtnCBManage.Caption = "Manage";
            this.olCMDBarbtnCBManage.ControlTag = "81252257-0812-48f7-a312-20e036c850ff";
            this.olCMDBarbtnCBManage.Image = 2;
            this.olCMDBarbtnCBManage.ImageList = this.CBImageList2007;
            this.olCMDBarbtnCBManage.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.olCMDBarbtnCBManage.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
            this.olCMDBarbtnCBManage.Temporary = true;
            this.olCMDBarbtnCBManage.UpdateCounter = 9;
            this.olCMDBarbtnCBManage.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.cmdBarBtnManage_Click);
            // 
            // olCMDBarbtnCBOverview
            // 
            this.olCMDBarbtnCBOverview.Caption = "Overview";
            this.olCMDBarbtnCBOverview.ControlTag = "66a8d034-965d-4298-a594-d00179248b63";
            this.olCMDBarbtnCBOverview.Image = 3;
            this.olCMDBarbtnCBOverview.ImageList = this.CBImageList2007;
            this.olCMDBarbtnCBOverview.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.olCMDBarbtnCBOverview.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
            this.olCMDBarbtnCBOverview.Temporary = true;
            this.olCMDBarbtnCBOverview.UpdateCounter = 8;
            this.olCMDBarbtnCBOverview.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.cmdBarBtnOverview_Click);
            // 
            // olCMDBarPopUPCBSearch
            // 
            this.olCMDBarPopUPCBSearch.Caption = "Search";
            this.olCMDBarPopUPCBSearch.ControlTag = "367a0733-949b-444c-9a53-a715eb1cd6d8";
            this.olCMDBarPopUPCBSearch.Temporary = true;
            this.olCMDBarPopUPCBSearch.UpdateCounter = 2;
            // 
            // olCMDBarPopUPCBManage
            // 
            this.olCMDBarPopUPCBManage.Caption = "Manage";
            this.olCMDBarPopUPCBManage.ControlTag = "19b5815a-2db0-44ee-9069-b2f8518a2cf1";
            this.olCMDBarPopUPCBManage.Temporary = true;
            this.olCMDBarPopUPCBManage.UpdateCounter = 2;
            // 
            // olCMDBarPopUPCBOverview
            // 
            this.olCMDBarPopUPCBOverview.Caption = "Overview";
            this.olCMDBarPopUPCBOverview.ControlTag = "6645534e-bd19-448c-aed3-d0d240a9b417";
            this.olCMDBarPopUPCBOverview.Temporary = true;
            this.olCMDBarPopUPCBOverview.UpdateCounter = 3;
            // 
            // olCMDBarPopUPCBBrowseNW
            // 
            this.olCMDBarPopUPCBBrowseNW.Caption = "Browse to the CB network folder";
            this.olCMDBarPopUPCBBrowseNW.ControlTag = "5e1cee18-c522-489f-a57e-b3ac67e4e286";
            this.olCMDBarPopUPCBBrowseNW.Temporary = true;
            this.olCMDBarPopUPCBBrowseNW.UpdateCounter = 3;
            this.olCMDBarPopUPCBBrowseNW.Visible = false;
            // 
            // CBRibbonContext
            // 
            this.CBRibbonContext.Caption = "CalendarBrowser";
            this.CBRibbonContext.Controls.Add(this.CBRibbonContextGroup);
            this.CBRibbonContext.Id = "adxRibbonTab_c819a90cfbb24d7e8d1c5dff9166ec4d";
            this.CBRibbonContext.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose)));
            this.CBRibbonContext.Visible = false;
            // 
            // CBRibbonContextGroup
            // 
            this.CBRibbonContextGroup.Caption = "CaledarBrowser";
            this.CBRibbonContextGroup.Controls.Add(this.cmbProjectRibben);
            this.CBRibbonContextGroup.Controls.Add(this.CBRibbonBoxProject);
            this.CBRibbonContextGroup.Controls.Add(this.btnSupplyRibb);
            this.CBRibbonContextGroup.Id = "adxRibbonGroup_27695243d59f486cad387139968bc6fd";
            this.CBRibbonContextGroup.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.CBRibbonContextGroup.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose)));
            // 
            // cmbProjectRibben
            // 
            this.cmbProjectRibben.Caption = "Project";
            this.cmbProjectRibben.Id = "adxRibbonComboBox_4f9fe02b3e004a07adc83c689b572b8a";
            this.cmbProjectRibben.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.cmbProjectRibben.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose)));
            // 
            // CBRibbonBoxProject
            // 
            this.CBRibbonBoxProject.Controls.Add(this.lblProjectRibb);
            this.CBRibbonBoxProject.Controls.Add(this.btnProjectRibb);
            this.CBRibbonBoxProject.Id = "adxRibbonBox_f82528f6c05748bfbc5d29d4b90dc3bd";
            this.CBRibbonBoxProject.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose)));
            // 
            // lblProjectRibb
            // 
            this.lblProjectRibb.Caption = "Project";
            this.lblProjectRibb.Id = "adxRibbonLabel_8ebecc8f11b8417392875f060fb5e3db";
            this.lblProjectRibb.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose)));
            // 
            // btnProjectRibb
            // 
            this.btnProjectRibb.Caption = "btnProject";
            this.btnProjectRibb.Id = "adxRibbonButton_13b1b25857304fe6a04d2d291527aedc";
            this.btnProjectRibb.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnProjectRibb.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose)));
            // 
            // btnSupplyRibb
            // 
            this.btnSupplyRibb.Caption = "btnSupply";
            this.btnSupplyRibb.Id = "adxRibbonButton_3e4136a294ec4e188ad8164134210a1c";
            this.btnSupplyRibb.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.btnSupplyRibb.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookMailRead | AddinExpress.MSO.ADXRibbons.msrOutlookMailCompose)));
            // 
            // timInsActivate
            // 
            this.timInsActivate.Interval = 150;
            this.timInsActivate.Tick += new System.EventHandler(this.timInsActivate_Tick);
            // 
            // adxRibbonContextMenuPDF
            // 
            this.adxRibbonContextMenuPDF.ContextMenuNames.AddRange(new string[] {
            "Outlook.Explorer.ContextMenuCalendarItem",
            "Outlook.Explorer.MenuCalendarNewItem"});
            this.adxRibbonContextMenuPDF.Controls.Add(this.adxRibbonBtnPDF);
            this.adxRibbonContextMenuPDF.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookExplorer | AddinExpress.MSO.ADXRibbons.msrOutlookAppointment)));
            // 
            // adxRibbonBtnPDF
            // 
            this.adxRibbonBtnPDF.Caption = "Export To PDF";
            this.adxRibbonBtnPDF.Id = "adxRibbonButton_4cda4bb054e049918e77a01d9b5ace1a";
            this.adxRibbonBtnPDF.Image = 5;
            this.adxRibbonBtnPDF.ImageList = this.CBImageList2010;
            this.adxRibbonBtnPDF.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxRibbonBtnPDF.Ribbons = ((AddinExpress.MSO.ADXRibbons)((AddinExpress.MSO.ADXRibbons.msrOutlookExplorer | AddinExpress.MSO.ADXRibbons.msrOutlookAppointment)));
            this.adxRibbonBtnPDF.Visible = false;
            this.adxRibbonBtnPDF.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(this.adxRibbonBtnPDF_OnClick);
            // 
            // adxKeyboardShortcutPDF
            // 
            this.adxKeyboardShortcutPDF.ShortcutText = "Ctrl+Shift+P";
            this.adxKeyboardShortcutPDF.SupportedApps = ((AddinExpress.MSO.ADXOfficeHostApp)((AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook | AddinExpress.MSO.ADXOfficeHostApp.ohaInfoPath)));
            this.adxKeyboardShortcutPDF.Action += new AddinExpress.MSO.ADXAction_EventHandler(this.adxKeyboardShortcutPDF_Action);
            // 
            // adxContextMenuPDF
            // 
            this.adxContextMenuPDF.CommandBarName = "Context Menu";
            this.adxContextMenuPDF.CommandBarTag = "bf9f20bd-1687-4f27-9493-f67862084dcd";
            this.adxContextMenuPDF.Controls.Add(this.adxCommandBarBtnPDF);
            this.adxContextMenuPDF.SupportedApp = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
            this.adxContextMenuPDF.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
            this.adxContextMenuPDF.Temporary = true;
            this.adxContextMenuPDF.UpdateCounter = 16;
            // 
            // adxCommandBarBtnPDF
            // 
            this.adxCommandBarBtnPDF.Caption = "Export To PDF";
            this.adxCommandBarBtnPDF.ControlTag = "9cc8fcf1-1b6f-4683-a44f-db99f5e75d13";
            this.adxCommandBarBtnPDF.Image = 5;
            this.adxCommandBarBtnPDF.ImageList = this.CBImageList2007;
            this.adxCommandBarBtnPDF.ImageTransparentColor = System.Drawing.Color.Transparent;
            this.adxCommandBarBtnPDF.Style = AddinExpress.MSO.ADXMsoButtonStyle.adxMsoButtonIconAndCaption;
            this.adxCommandBarBtnPDF.Temporary = true;
            this.adxCommandBarBtnPDF.UpdateCounter = 18;
            this.adxCommandBarBtnPDF.Visible = false;
            this.adxCommandBarBtnPDF.Click += new AddinExpress.MSO.ADXClick_EventHandler(this.adxCommandBarBtnPDF_Click);
            // 
            // timExportToPDF
            // 
            this.timExportToPDF.Interval = 1000;
            this.timExportToPDF.Tick += new System.EventHandler(this.timExportToPDF_Tick);
            // 
            // timAfterFolderSwitch
            // 
            this.timAfterFolderSwitch.Interval = 500;
            this.timAfterFolderSwitch.Tick += new System.EventHandler(this.timAfterFolderSwitch_Tick);

            this.AddinName = "CBClientTool";
            this.HandleShortcuts = true;
            this.RegisterForAllUsers = true;
            this.SupportedApps = AddinExpress.MSO.ADXOfficeHostApp.ohaOutlook;
            this.AddinStartupComplete += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinStartupComplete);
            this.AddinBeginShutdown += new AddinExpress.MSO.ADXEvents_EventHandler(this.AddinModule_AddinBeginShutdown);
            this.OnRibbonBeforeLoad += new AddinExpress.MSO.ADXRibbonBeforeLoad_EventHandler(this.AddinModule_OnRibbonBeforeLoad);

        }
    }
}
