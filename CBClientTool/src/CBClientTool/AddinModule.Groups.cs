/*
 * Builds and drives the Outlook add-in's group menus and loads the settings for each group.
 * SetCaptions copies language strings into the ribbon and command bar controls. addCBGroups picks
 * the Outlook 2007 command bar path or the ribbon path and creates buttons for each key in
 * dicCBFolders, plus browse buttons for dicCBMissingNW. Each button carries its dictionary key
 * behind a prefix in ControlTag or Id, and the click handlers strip that prefix to get the key
 * back and pass it on. LoadSettingsforAllGroup rebuilds dicCBRootFolders, saves entry IDs that
 * changed, may start a monitoring executable and then refreshes menu visibility. Most methods
 * first pass through cCommonFunctions.LogAndCheck and hand exceptions to cErrorHandling instead of
 * throwing.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using AddinExpress.MSO;
using System.Resources;
using System.Reflection;
using Microsoft.Office.Interop.Outlook;
using System.Diagnostics;
using System.Windows.Forms;
using taltadex;
using CBCommonCodes;

namespace CBClientTool  
{
/// <summary>
///   Add-in Express Add-in Module
/// </summary>
public partial class AddinModule : ADXAddinModule
{
    #region Public Properties

    /// <summary>
    ///   Component designer container
    /// </summary>
    public override System.ComponentModel.IContainer GetContainer()
    {
        // Creates the container on first use. The dynamically created buttons and menus below are
        // all constructed with this container, so they are owned by it.
        if (components == null)
            components = new System.ComponentModel.Container();
        return components;
    }
	            
    /// <summary>
    ///   The DllRegisterServer function is called by the operating system's loader to insert information about the DLL server into the system registry.
    /// </summary>
    [ComRegisterFunction()]
    public static void AddinRegister(Type t) 
    {
        // Runs during COM registration of the assembly, with the type being registered. All
        // registration work is left to the Add-in Express base class.
        ADXRegister(t);
    }
		
    /// <summary>
    ///   The DllUnregisterServer function is called by the operating system's loader to delete information about the DLL server from the system registry.
    /// </summary>
    [ComUnregisterFunction()]
    public static void AddinUnregister(Type t)
    {
        // This is the counterpart of AddinRegister and runs when the type is unregistered from
        // COM.
        ADXUnregister(t);
    }

    /// <summary>
    /// Use this method to perform an explicit uninstallation of your integrated controls 
    /// (such as custom actions, task panes, Outlook Regions) which cannot be done automatically. 
    /// </summary>
    public override void UninstallControls()
    {
        // Adds nothing to the base behaviour. Extra uninstall steps for custom controls would go
        // before or after this call.
        base.UninstallControls();
    }
    
    /// <summary>
    ///   Returns the current instance of the add-in module
    /// </summary>
    public static AddinModule CurrentInstance
    {
        get
        {
            // The as-cast gives null when the current base instance is not this AddinModule type,
            // so callers must allow for null.
            return ADXAddinModule.CurrentInstance as AddinModule;
        }
    }
    /// <summary>
    ///   Returns the reference to the host application (Microsoft Office) object
    ///    Use this property to access to the host application object model
    /// </summary>
    public Microsoft.Office.Interop.Outlook._Application OutlookApp
    {
        get
        {
            // Gives null when the host is not an Outlook application object.
            // LoadSettingsforAllGroup checks this before it calls ActiveExplorer.
            return HostApplication as Microsoft.Office.Interop.Outlook._Application;
        }
    }
    #endregion  
    
    #region Help Methods 
    /// <summary>
    ///   Reads the language strings and assigns them to the GUI
    /// </summary>
    private void SetCaptions()
    {
        // When LogAndCheck returns false the method returns at once and every control keeps its
        // old text.
        if (!cCommonFunctions.LogAndCheck("SetCaptions", "CBClientTool.AddinModule", "", "")) return;
        try
        {
            #region Ribbon Export
            // One language string is fanned out to the ribbon control and to the matching command
            // bar control, so both UI styles show the same wording whichever one is active.
            adxRBtnInspSupply.Caption = CBCommonCodes.CBStatic.objLang.LNGBOOKSUPPLIES;
            adxRbnBtnInspSupply.Caption = CBCommonCodes.CBStatic.objLang.LNGBOOKSUPPLIES;
            adxRbnBtnInspSupply.ScreenTip = CBCommonCodes.CBStatic.objLang.LNGBOOKSUPPLIES;
            adxRibbonBtnPDF.Caption = CBCommonCodes.CBStatic.objLang.LNGEXPORTTOPDF;
            adxRibbonBtnPDF.ScreenTip = CBCommonCodes.CBStatic.objLang.LNGEXPORTTOPDF;
            adxCommandBarBtnPDF.Caption = CBCommonCodes.CBStatic.objLang.LNGEXPORTTOPDF;
            adxCommandBarBtnPDF.TooltipText = CBCommonCodes.CBStatic.objLang.LNGEXPORTTOPDF;
            adxRDropProject.Caption = CBCommonCodes.CBStatic.objLang.LNGPROJECT;
            cmbCBProjects.Caption = CBCommonCodes.CBStatic.objLang.LNGPROJECT;
            cmbCBProjects.SuperTip = CBCommonCodes.CBStatic.objLang.LNGPROJECT;
            ilblProject.Caption = CBCommonCodes.CBStatic.objLang.LNGPROJECT;
            ilblProject.ScreenTip = CBCommonCodes.CBStatic.objLang.LNGPROJECT;
            adxRbnBtnAddCbGrp.Caption = CBCommonCodes.CBStatic.objLang.LNGADDCBFOLDER;
            olCMDBarbtnCBAddCBGrp.Caption = CBCommonCodes.CBStatic.objLang.LNGADDCBFOLDER;
            olCMDBarbtnCBAddCBGrp.TooltipText = CBCommonCodes.CBStatic.objLang.LNGADDCBFOLDER;
            adxRbnBtnAddCbGrp.ScreenTip = CBCommonCodes.CBStatic.objLang.LNGADDCBFOLDER;
            // On the static command bar buttons, Tag holds the localized label. The dynamic
            // buttons built later keep their routing key in ControlTag and never in Tag.
            olCMDBarbtnCBAddCBGrp.Tag = CBCommonCodes.CBStatic.objLang.LNGADDCBFOLDER;
            olCMDBarbtnCBAddCBGrp.TooltipText = CBCommonCodes.CBStatic.objLang.LNGADDCBFOLDER;
            adxRbnBtnSearch.Caption = CBCommonCodes.CBStatic.objLang.LNGSEARCH;
            olCMDBarbtnCBSearch.Caption = CBCommonCodes.CBStatic.objLang.LNGSEARCH;
            olCMDBarbtnCBSearch.TooltipText = CBCommonCodes.CBStatic.objLang.LNGSEARCH;
            adxRbnBtnSearch.ScreenTip = CBCommonCodes.CBStatic.objLang.LNGSEARCH;
            olCMDBarbtnCBSearch.Tag = CBCommonCodes.CBStatic.objLang.LNGSEARCH;
            olCMDBarbtnCBSearch.TooltipText = CBCommonCodes.CBStatic.objLang.LNGSEARCH;
            // The numbered popups get only a caption and no tooltip.
            adxCommandBarPopup9.Caption = CBCommonCodes.CBStatic.objLang.LNGSEARCH;
            adxRbnBtnOverview.Caption = CBCommonCodes.CBStatic.objLang.LNGOVERVIEW;
            olCMDBarbtnCBOverview.Caption = CBCommonCodes.CBStatic.objLang.LNGOVERVIEW;
            olCMDBarbtnCBOverview.TooltipText = CBCommonCodes.CBStatic.objLang.LNGOVERVIEW;
            adxCommandBarPopup10.Caption = CBCommonCodes.CBStatic.objLang.LNGOVERVIEW;
            adxRbnBtnOverview.ScreenTip = CBCommonCodes.CBStatic.objLang.LNGOVERVIEW;
            olCMDBarbtnCBOverview.Tag = CBCommonCodes.CBStatic.objLang.LNGOVERVIEW;
            olCMDBarbtnCBOverview.TooltipText = CBCommonCodes.CBStatic.objLang.LNGOVERVIEW;
            adxRbnBtnManage.Caption = CBCommonCodes.CBStatic.objLang.LNGMANAGE;
            olCMDBarbtnCBManage.Caption = CBCommonCodes.CBStatic.objLang.LNGMANAGE;
            olCMDBarbtnCBManage.TooltipText = CBCommonCodes.CBStatic.objLang.LNGMANAGE;
            adxRbnBtnManage.ScreenTip = CBCommonCodes.CBStatic.objLang.LNGMANAGE;
            olCMDBarbtnCBManage.Tag = CBCommonCodes.CBStatic.objLang.LNGMANAGE;
            olCMDBarbtnCBManage.TooltipText = CBCommonCodes.CBStatic.objLang.LNGMANAGE;
            adxCommandBarPopup8.Caption = CBCommonCodes.CBStatic.objLang.LNGMANAGE;
            olCMDBarbtnCBDescription.Tag = CBCommonCodes.CBStatic.objLang.LNGDESCRIPTION;
            olCMDBarbtnCBDescription.TooltipText = CBCommonCodes.CBStatic.objLang.LNGDESCRIPTION;
            adxRbnBtnDiscription.ScreenTip = CBCommonCodes.CBStatic.objLang.LNGDESCRIPTION;
            adxRbnBtnDiscription.Caption = CBCommonCodes.CBStatic.objLang.LNGDESCRIPTION;
            olCMDBarbtnCBDescription.Caption = CBCommonCodes.CBStatic.objLang.LNGDESCRIPTION;
            olCMDBarbtnCBDescription.TooltipText = CBCommonCodes.CBStatic.objLang.LNGDESCRIPTION;
            // The ribbon menu that holds one submenu per group, filled in addSelectCBGroup2010,
            // gets its caption and screen tip here.
            adxRMenuSelCBGrp.Caption = CBCommonCodes.CBStatic.objLang.LNGSELECTCBINSTALLATION;
            adxRMenuSelCBGrp.ScreenTip = CBCommonCodes.CBStatic.objLang.LNGSELECTCBINSTALLATION;
            olCMDBarPopUPCBSearch.Caption = CBCommonCodes.CBStatic.objLang.LNGSEARCH;
            olCMDBarPopUPCBSearch.TooltipText = CBCommonCodes.CBStatic.objLang.LNGSEARCH;
            olCMDBarPopUPCBManage.Caption = CBCommonCodes.CBStatic.objLang.LNGMANAGE;
            olCMDBarPopUPCBManage.TooltipText = CBCommonCodes.CBStatic.objLang.LNGMANAGE;
            olCMDBarPopUPCBOverview.Caption = CBCommonCodes.CBStatic.objLang.LNGOVERVIEW;
            olCMDBarPopUPCBOverview.TooltipText = CBCommonCodes.CBStatic.objLang.LNGOVERVIEW;
            // The network-browse text goes to the ribbon menu, to the command bar popup and to
            // adxRCBNetwork alike.
            adxRMenuNetwork.Caption = CBCommonCodes.CBStatic.objLang.LNGBROWSECBNWFOLDER;
            olCMDBarPopUPCBBrowseNW.Caption = CBCommonCodes.CBStatic.objLang.LNGBROWSECBNWFOLDER;
            adxRCBNetwork.Caption = CBCommonCodes.CBStatic.objLang.LNGBROWSECBNWFOLDER;
            adxRMenuNetwork.ScreenTip = CBCommonCodes.CBStatic.objLang.LNGBROWSECBNWFOLDER;
            olCMDBarPopUPCBBrowseNW.Tag = CBCommonCodes.CBStatic.objLang.LNGBROWSECBNWFOLDER;
            olCMDBarPopUPCBBrowseNW.TooltipText = CBCommonCodes.CBStatic.objLang.LNGBROWSECBNWFOLDER;
           #endregion
        }
        catch (System.Exception exc)
        {
            // An exception here stops the remaining assignments, while controls set earlier keep
            // their new text. The StackTrace skips one frame, and the cErrorHandling object is
            // only constructed and never used again.
            cErrorHandling objError = new cErrorHandling(new StackTrace(1, true), exc, false);
        }
    }
    /// <summary>
    ///   Add CB groups Main menu Outlook 2007
    /// </summary>
    private void addSelectCBGroup2007()
    {
        // This is the Outlook 2007 path that addCBGroups takes. It fills the three command bar
        // popups and the browse popup.
        if (!cCommonFunctions.LogAndCheck("addSelectCBGroup2007", "CBClientTool.AddinModule", "", "")) return;
		try
		{
            ADXCommandBarButton objSearchCommandBarButton;
            ADXCommandBarButton objManageCommandBarButton;
            ADXCommandBarButton objOverviewCommandBarButton;
            ADXCommandBarButton objCommandBarBrowseNetwork;
			
            // A null or empty dicCBFolders creates no buttons, and the Search, Manage and Overview
            // popups keep only what they already hold.
            if (dicCBFolders != null)
            {
                if (dicCBFolders.Count > 0)
                {                    
                    //Search menu
                    #region Create Menu Search
                    foreach (string strKey in dicCBFolders.Keys)
                    {
                        // Each button is tied to components, so its lifetime follows the module's
                        // container.
                        objSearchCommandBarButton = new ADXCommandBarButton(components);
                        // The routing key is the prefix followed by the dictionary key. For key
                        // "K1" the tag becomes TagRibCmdSearch + "K1", and the handler removes the
                        // prefix to get "K1" back.
                        objSearchCommandBarButton.ControlTag = TagRibCmdSearch + strKey;
                        objSearchCommandBarButton.Caption = dicCBFolders[strKey].OLFolderName;
                        objSearchCommandBarButton.Tag = CBCommonCodes.CBStatic.objLang.LNGSEARCH;
                        objSearchCommandBarButton.TooltipText = CBCommonCodes.CBStatic.objLang.LNGSEARCH;
                        // Every search button shares one handler, and only the ControlTag tells
                        // the groups apart.
                        objSearchCommandBarButton.Click += adxCmdBarPopupSearch_Click;
                        olCMDBarPopUPCBSearch.Controls.Add(objSearchCommandBarButton);
                    }
                    #endregion
			
                    #region Create Menu Manage
                    //Manage menu
                    foreach (string strKey in dicCBFolders.Keys)
                    {
                        // The three loops walk the same keys, so the Search, Manage and Overview
                        // popups list the groups in the same order.
                        objManageCommandBarButton = new ADXCommandBarButton(components);
                        objManageCommandBarButton.Caption = dicCBFolders[strKey].OLFolderName;
                        // The Manage prefix keeps these tags apart from the search tags for the
                        // same key.
                        objManageCommandBarButton.ControlTag = TagRibCmdManage + strKey;
                        objManageCommandBarButton.Tag = CBCommonCodes.CBStatic.objLang.LNGMANAGE;
                        objManageCommandBarButton.TooltipText = CBCommonCodes.CBStatic.objLang.LNGMANAGE;
                        objManageCommandBarButton.Click += adxCmdBarPopupManage_Click;
                        olCMDBarPopUPCBManage.Controls.Add(objManageCommandBarButton);
                    }
                    #endregion

                    #region Create Menu Overview
                    //Overview menu
                    foreach (string strKey in dicCBFolders.Keys)
                    {
                        // Overview buttons follow the same pattern and use the Overview prefix in
                        // their ControlTag.
                        objOverviewCommandBarButton = new ADXCommandBarButton(components);
                        objOverviewCommandBarButton.Caption = dicCBFolders[strKey].OLFolderName;
                        objOverviewCommandBarButton.ControlTag = TagRibCmdOverview + strKey;
                        objOverviewCommandBarButton.Tag = CBCommonCodes.CBStatic.objLang.LNGOVERVIEW;
                        objOverviewCommandBarButton.TooltipText = CBCommonCodes.CBStatic.objLang.LNGOVERVIEW;
                        objOverviewCommandBarButton.Click += adxCmBarPopupOverview_Click;
                        olCMDBarPopUPCBOverview.Controls.Add(objOverviewCommandBarButton);
                    }
                 #endregion
                }
            }

            // Groups whose network folder is missing get browse buttons only. They get no Search,
            // Manage or Overview entries from this dictionary.
            if (dicCBMissingNW != null)
            {
                if (dicCBMissingNW.Count > 0)
                {                   
                    foreach (string strKey in dicCBMissingNW.Keys)
                    {
                        objCommandBarBrowseNetwork = new ADXCommandBarButton(components);
                        objCommandBarBrowseNetwork.Caption = dicCBMissingNW[strKey].OLFolderName;
                        // adxCmdBarPopNet_Click expects the TagRibCmdBrowseNetwork prefix, so the
                        // key can be recovered from the ControlTag.
                        objCommandBarBrowseNetwork.ControlTag = TagRibCmdBrowseNetwork + strKey;
                        objCommandBarBrowseNetwork.Tag = CBCommonCodes.CBStatic.objLang.LNGBROWSECBNWFOLDER;
                        objCommandBarBrowseNetwork.TooltipText = CBCommonCodes.CBStatic.objLang.LNGBROWSECBNWFOLDER;
                        objCommandBarBrowseNetwork.Click += adxCmdBarPopNet_Click;
                        olCMDBarPopUPCBBrowseNW.Controls.Add(objCommandBarBrowseNetwork);
                    }
                }
            }
        }
		catch (System.Exception exc)
		{
			// An exception stops the remaining buttons from being created, and the buttons already
			// added stay in their popups.
			cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1,true), exc, false);
		}
    }
    /// <summary>
    ///   Browse the folder selected in Outlook 2007 CB Menu
    /// </summary>
    private void adxCmdBarPopNet_Click(object sender)
	{
        if (!cCommonFunctions.LogAndCheck("adxCmdBarPopNet_Click", "CBClientTool.AddinModule", "", "")) return;
		try
		{
            // The sender must be an ADXCommandBarButton. Any other type throws
            // InvalidCastException, which the catch below logs.
            ADXCommandBarButton objButton = (ADXCommandBarButton)sender;
            // Replace removes the prefix wherever it occurs. With a tag of prefix plus key, what
            // remains is the key used to look up the group.
            string strKey = objButton.ControlTag.Replace(TagRibCmdBrowseNetwork, "");
            // A tag that is only the prefix leaves an empty key, and then the click does nothing.
            if (!string.IsNullOrEmpty(strKey))
            {
                BrowseCBNetWorkFOlder(strKey);              
            }
		}
		catch (System.Exception exc)
		{
			cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1,true), exc, false);
		}
    }
    /// <summary>
    ///   Add CB groups Main menu
    /// </summary>
    private void addCBGroups()
    {
        if (!cCommonFunctions.LogAndCheck("addCBGroups", "CBClientTool.AddinModule", "", "")) return;
		try
		{
			// Every version other than ol2007 takes the ribbon path, including versions newer than
			// 2010.
			if (cCommonFunctions.ObjOutlookVersion != cCommonFunctions.OutlookVersion.ol2007) addSelectCBGroup2010();
            else addSelectCBGroup2007();
        }
		catch (System.Exception exc)
		{
			cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1,true), exc, false);
		}
    }
    /// <summary>
    ///   Add CB groups Main menu Outlook 2010;-2013
    /// </summary>
    private void addSelectCBGroup2010()
    {
        // This is the ribbon path. It adds one submenu per group under adxRMenuSelCBGrp, and each
        // submenu holds a Search, a Manage and an Overview button.
        if (!cCommonFunctions.LogAndCheck("addSelectCBGroup2010", "CBClientTool.AddinModule", "", "")) return;
		try
		{
            //Hiding menu 2007 if exists
            CBOLCommandBar.Visible = false;
            // The legacy command bar is hidden just before these declarations, so only the ribbon
            // menu is shown on this path.
            ADXRibbonButton objSearchRbnMenu;
            ADXRibbonButton objManageRbnMenu;
            ADXRibbonButton objOverviewRbnMenu;
			int i = 0;
			if (dicCBFolders != null)
			{
				if (dicCBFolders.Count > 0)
				{
					i = 0;
					foreach (string strKey in dicCBFolders.Keys)
					{		
						i += 1;
						// Controls.Add returns the control it added, and the cast gives back the
						// new submenu so it can be configured.
						ADXRibbonMenu objRbnMenu = (ADXRibbonMenu)adxRMenuSelCBGrp.Controls.Add(new ADXRibbonMenu(components));

                        // The submenu and its buttons are limited to the Explorer ribbon, so they
                        // do not appear on inspector windows.
                        objRbnMenu.Ribbons = ADXRibbons.msrOutlookExplorer;
						objRbnMenu.Caption = dicCBFolders[strKey].OLFolderName;
						// The submenu Id is built from the dictionary key, which is unique, so two
						// submenus cannot share an Id.
						objRbnMenu.Id = "adxRibbonMenu_" + strKey;
						objRbnMenu.Dynamic = true;
						objRbnMenu.ImageTransparentColor = System.Drawing.Color.Transparent;
						// A group with an empty folder name still gets a submenu, but the submenu
						// has no buttons.
						if (!string.IsNullOrEmpty(objRbnMenu.Caption))
						{
							//Search
							objSearchRbnMenu = new ADXRibbonButton(components);
							objSearchRbnMenu.Caption = CBCommonCodes.CBStatic.objLang.LNGSEARCH;
							// adxRSearch_OnClick removes TagRibExpSearch from this Id to get the
							// group key back. The Manage and Overview Ids work the same way with
							// their own prefixes.
							objSearchRbnMenu.Id = TagRibExpSearch + strKey;
							// This is the index into CBImageList2010. Search uses 4, Manage uses 3
							// and Overview uses 2.
							objSearchRbnMenu.Image = 4;
							objSearchRbnMenu.ImageList = CBImageList2010;
							objSearchRbnMenu.ImageTransparentColor = System.Drawing.Color.Transparent;
                            objSearchRbnMenu.Ribbons = ADXRibbons.msrOutlookExplorer;
							objSearchRbnMenu.SuperTip = CBCommonCodes.CBStatic.objLang.LNGSEARCH;
							objSearchRbnMenu.OnClick += adxRSearch_OnClick;
							objRbnMenu.Controls.Add(objSearchRbnMenu);
							//Manage
							objManageRbnMenu = new ADXRibbonButton(components);
							objManageRbnMenu.Caption = CBCommonCodes.CBStatic.objLang.LNGMANAGE;
							objManageRbnMenu.Id = TagRibExpManage + strKey;
							objManageRbnMenu.Image = 3;
							objManageRbnMenu.ImageList = CBImageList2010;
							objManageRbnMenu.ImageTransparentColor = System.Drawing.Color.Transparent;
                            objManageRbnMenu.Ribbons = ADXRibbons.msrOutlookExplorer;
							objManageRbnMenu.SuperTip = CBCommonCodes.CBStatic.objLang.LNGMANAGE;
							objManageRbnMenu.OnClick += adxRManage_OnClick;
							objRbnMenu.Controls.Add(objManageRbnMenu);
							//Overview
							objOverviewRbnMenu = new ADXRibbonButton(components);
							objOverviewRbnMenu.Caption = CBCommonCodes.CBStatic.objLang.LNGOVERVIEW;
							objOverviewRbnMenu.Id = TagRibExpOverview + strKey;
							objOverviewRbnMenu.Image = 2;
							objOverviewRbnMenu.ImageList = CBImageList2010;
							objOverviewRbnMenu.ImageTransparentColor = System.Drawing.Color.Transparent;
                            objOverviewRbnMenu.Ribbons = ADXRibbons.msrOutlookExplorer;
							objOverviewRbnMenu.SuperTip = CBCommonCodes.CBStatic.objLang.LNGOVERVIEW;
							objOverviewRbnMenu.OnClick += adxROverview_OnClick;								
							objRbnMenu.Controls.Add(objOverviewRbnMenu);
						}
					}
				}
			}
        }
		catch (System.Exception exc)
		{
			// An exception stops the remaining groups from being added, and submenus already built
			// stay in the menu.
			cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1,true), exc, false);
		}
    }
    /// <summary>
    ///   Search for members on selected CB group
    /// </summary>
    private void adxRSearch_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
	{
        if (!cCommonFunctions.LogAndCheck("adxRSearch_OnClick", "CBClientTool.AddinModule", "", "")) return;
		try
		{
            // The ribbon control Id carries the group key behind TagRibExpSearch. An empty
            // remainder skips the call to ShowSearch.
            string strKey = control.Id.Replace(TagRibExpSearch, "");
            if (!string.IsNullOrEmpty(strKey))
            {
                ShowSearch(strKey);
            }
		}
		catch (System.Exception exc)
		{
			cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1,true), exc, false);
		}
    }
    /// <summary>
    ///   Manage the selected CB group
    /// </summary>
    private void adxRManage_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
	{
        if (!cCommonFunctions.LogAndCheck("adxRManage_OnClick", "CBClientTool.AddinModule", "", "")) return;
		try
		{
            // Same routing as the search handler, but with the Manage prefix, and the key goes to
            // ShowManage.
            string strKey = control.Id.Replace(TagRibExpManage, "");
            if (!string.IsNullOrEmpty(strKey))
            {
                ShowManage(strKey);
            }
		}
		catch (System.Exception exc)
		{
			cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1,true), exc, false);
		}
    }
    /// <summary>
    ///   Overview the new members 
    /// </summary>
    private void adxROverview_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
	{
        if (!cCommonFunctions.LogAndCheck("adxROverview_OnClick", "CBClientTool.AddinModule", "", "")) return;
		try
		{
            // Same routing again with the Overview prefix, and the key goes to ShowOverView.
            string strKey = control.Id.Replace(TagRibExpOverview, "");
            if (!string.IsNullOrEmpty(strKey))
            {
                ShowOverView(strKey);
            }
		}
		catch (System.Exception exc)
		{
			cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1,true), exc, false);
		}
    }
    /// <summary>
    ///   Browse the folder selected in Ribbon Menu
    /// </summary>
    private void adxButtonBrowseNetworkFolder_OnClick(object sender, AddinExpress.MSO.IRibbonControl control, bool pressed)
	{
        if (!cCommonFunctions.LogAndCheck("adxButtonBrowseNetworkFolder_OnClick", "CBClientTool.AddinModule", "", "")) return;
		try
		{
            // This prefix is a literal and not a field. The clicked control's Id must begin with
            // exactly this text for the remainder to be the key.
            string strKey = control.Id.Replace("btnBrowseNetworkExpRibbon_", "");
            if (!string.IsNullOrEmpty(strKey))
            {
                BrowseCBNetWorkFOlder(strKey);               
            }
		}
		catch (System.Exception exc)
		{
			cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1,true), exc, false);
		}
    }
    /// <summary>
    /// reads settings for each regestered CB group
    /// </summary>
    public void LoadSettingsforAllGroup()
    {
        if (!cCommonFunctions.LogAndCheck("LoadSettingsforAllGroup", "CBClientTool.AddinModule", "", "")) return;
		try
		{
			// Returns when Outlook has no active explorer window, because the last step of this
			// method reads the explorer's current folder.
			if (OutlookApp != null)
			{
				if (OutlookApp.ActiveExplorer() == null)
					return;
			}
		
            cCBFolders objCBFolderInfo;
            cCBFolders objCBFolderInfo2 = new cCBFolders();
            // With no registered groups there is nothing to load, so dicCBRootFolders and the
            // menus are left as they are.
            if (dicCBFolders == null)
				return;
			if (dicCBFolders.Count == 0)
				return;

            // The map is rebuilt on every call, so groups that are no longer registered, or no
            // longer have a root folder, drop out of it.
            dicCBRootFolders = null;
            dicCBRootFolders = new Dictionary<string, cPerCBGroupSettings>();

            MAPIFolder objRootFolder;
            cPerCBGroupSettings perCBGroupSettings;
            cSettings objSettings;
            bool blnUpdateNeeded = false;
            MAPIFolder blaFolder;
            foreach (cCBFolders cBFolders in dicCBFolders.Values)
            {
                objCBFolderInfo = cBFolders;

                // A group whose root folder comes back null is skipped completely, including its
                // settings and the monitoring start.
                objRootFolder = objCBFolderInfo.GetRootFOlder();
                if (objRootFolder != null)
                {
                    objCBFolderInfo2.OLFolderName = objRootFolder.Name;
                    // The stored folder name is overwritten with the name Outlook reports now.
                    objCBFolderInfo.OLFolderName = objRootFolder.Name;

                    objSettings = null;
                    objSettings = new cSettings();
                    // The root folder and the folder info are given to the settings object before
                    // GetSettings is called.
                    objSettings.SetRootFolder(objRootFolder);
                    objSettings.objCBFolderInfo = objCBFolderInfo;
                    objSettings.GetSettings(false, false, true);

                    // Only registered or owner groups get an entry in dicCBRootFolders. Other
                    // statuses still fall through to the monitoring start below.
                    if (objSettings.RegistgrationStatus == taltadex.cCommonFunctions.RegStatus.rsRegistered || objSettings.RegistgrationStatus == taltadex.cCommonFunctions.RegStatus.rsOwner)
                    {
                        perCBGroupSettings = new cPerCBGroupSettings();
                        perCBGroupSettings.objCurrCommonSettings = objSettings;
                        perCBGroupSettings.objRootFolder = objRootFolder;
                        perCBGroupSettings.objEntryID = objRootFolder.EntryID;

                        // When the saved entry ID differs from the live root folder's ID, the
                        // saved one is replaced and a single save is flagged for after the loop.
                        if (cBFolders.OlFolderEntryID != objRootFolder.EntryID)
                        {
                            cBFolders.OlFolderEntryID = objRootFolder.EntryID;
                            blnUpdateNeeded = true;
                        }

                        //Get Settings
                        //Read settings for pane visibility
                        if (!perCBGroupSettings.objCurrCommonSettings.ShowOverview)
                        {
                            // This method only ever clears these flags. One group with
                            // ShowOverview or ShowManage turned off is enough to clear the flag
                            // for all groups in this pass.
                            blnShowOverview = false;
                        }
                        if (!perCBGroupSettings.objCurrCommonSettings.ShowManage)
                        {
                            blnShowManage = false;
                        }

                        // The map is keyed by entry ID. When two groups share an entry ID, the
                        // first one wins and the later one is dropped.
                        if (!dicCBRootFolders.ContainsKey(cBFolders.OlFolderEntryID))
                            dicCBRootFolders.Add(cBFolders.OlFolderEntryID, perCBGroupSettings);
                    }
                    //Start CBMonitoring from the network path if available
                    if (!string.IsNullOrEmpty(objCBFolderInfo.NetworkPath)) {
                        // The empty catch at the end means that any failure while checking or
                        // starting the monitor is ignored, and the loop carries on.
                        try
                        {
                            // Nothing is started unless CBMonitoring.exe exists directly under the
                            // group's network path.
                            if (System.IO.File.Exists(cCommonFunctions.ClearEndSlash(objCBFolderInfo.NetworkPath + "\\CBMonitoring.exe")))
                            {
                                System.Diagnostics.FileVersionInfo objFileVersion = null;
                                try
                                {
                                    // When the version cannot be read, the catch below starts the
                                    // executable anyway without checking its version.
                                    objFileVersion = System.Diagnostics.FileVersionInfo.GetVersionInfo(objCBFolderInfo.NetworkPath + "\\CBMonitoring.exe");
                                }
                                catch
                                {
                                    //Start CBMonitoring
                                    cCommonFunctions.ExecuteApplication(objCBFolderInfo.NetworkPath + "\\CBMonitoring.exe", "", false);
                                }
                                if (objFileVersion != null)
                                {
                                    string strVersion = objFileVersion.ProductVersion;
                                    string[] strParts = strVersion.Split('.');
                                    int intVersion = System.Convert.ToInt16(strParts[0]);
                                    if (intVersion >= 8)
                                    {
                                        //Start CBMonitoring
                                        cCommonFunctions.ExecuteApplication(objCBFolderInfo.NetworkPath + "\\CBMonitoring.exe", "", false);
                                    }
                                }
                            }
                        }
                        catch { }
                    }
                }
            }

            // The XML settings are written once, and only when some entry ID changed. Both
            // dictionaries are saved together.
            if (blnUpdateNeeded)
            {
                cXMLSettings objXMLSettings = new cXMLSettings();
                objXMLSettings.SaveXMLSettings(dicCBFolders, dicCBMissingNW);
            }
		
            // The current folder of the active explorer decides which group settings
            // LoadCBGroupSettings makes current.
            blaFolder = OutlookApp.ActiveExplorer().CurrentFolder;

            LoadCBGroupSettings(blaFolder);
            try
            {
                // The COM reference to the folder is released at once. A failure to release it is
                // ignored.
                System.Runtime.InteropServices.Marshal.ReleaseComObject(blaFolder);
            }
            catch { }
            // This runs last, so menu visibility reflects the blnShowOverview and blnShowManage
            // values worked out above.
            ShowHideMenu();
		}
		catch (System.Exception exc)
		{
			cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1,true), exc, false);
		}
    }

    private void OlEvents_InspectorActivate(object sender, object inspector, string folderName)
    {
        // Activating an inspector only switches on the timer, and the actual handling happens when
        // the timer fires.
        this.timInsActivate.Enabled = true;
    }
    
    /// <summary>
    ///   return true if current folder is a CB Installed folder
    /// </summary>
    public bool IsCurrentFolderCB()
    {
        if (!cCommonFunctions.LogAndCheck("IsCurrentFolderCB", "CBClientTool.AddinModule", "", "")) return false;
        // Returns the cached IsCBFolder flag without checking the folder again. It returns false
        // when the gate fails.
        return IsCBFolder;
    }
    /// <summary>
    ///   Gets settings for the current folder and return it
    /// </summary>
    public cPerCBGroupSettings getGroupSettings()
    {
        if (!cCommonFunctions.LogAndCheck("getGroupSettings", "CBClientTool.AddinModule", "", "")) return null;
        // Returns the cached settings of the current group, or null when the gate fails.
        return objCBGroupSettings;
    }

    /// <summary>
    ///   To be called from when something is supplied.
    /// </summary>
    public void SendEmail(_AppointmentItem ObjItem)
    {
        // There is no gate and no try here, so an exception from SendSupplyEmails reaches the
        // caller. Outside a group folder nothing is sent.
        if (IsCBFolder)
        {
            objCB2010.SendSupplyEmails(ObjItem, objCBGroupSettings);
        }
    }
    #endregion
    #region Event

    private void AddinModule_AddinBeginShutdown(object sender, EventArgs e)
    {
        if (!cCommonFunctions.LogAndCheck("AddinModule_AddinBeginShutdown", "CBClientTool.AddinModule", "", "")) return;
        try
        {
            // The inner catch logs cleanup failures, and the outer finally makes sure the garbage
            // collection still runs.
            try
            {
                //Make sure no COM events are alive when the add-in is shut down
                if (itemEvents.IsConnected)
                {
                    itemEvents.RemoveConnection();
                }
                // Any exception in this block skips the rest of the clearing steps, but the
                // finally below still runs.
                itemEvents = null;

                // Shared static state is cleared here as well as the instance dictionaries, so any
                // later code that uses the language strings finds null.
                CBCommonCodes.CBStatic.objLang = null;
                if (CBCommonCodes.CBStatic.objDicAppointments != null)
                {
                    CBCommonCodes.CBStatic.objDicAppointments.Clear();
                    CBCommonCodes.CBStatic.objDicAppointments = null;
                }
                
                if (dicCBFolders != null)
                {
                    // Each dictionary is emptied before it is set to null, so other holders of the
                    // same reference also see it empty.
                    dicCBFolders.Clear();
                    dicCBFolders = null;
                }
                if (dicCBMissingNW != null)
                {
                    dicCBMissingNW.Clear();
                    dicCBMissingNW = null;
                }

                if (dicCBRootFolders != null)
                {
                    dicCBRootFolders.Clear();
                    dicCBRootFolders = null;
                }
                objCB2010 = null;
                objCBGroupSettings = null;
                objCBMonitorFolder = null;
            }
            catch (System.Exception exc)
            {
                cErrorHandling objError = new cErrorHandling(new System.Diagnostics.StackTrace(1, true), exc, false);
            }
        }
        finally
        {
            // The garbage collection is forced in finally, so it runs even when cleanup failed.
            // The dropped references can then be collected during shutdown.
            System.GC.Collect();
        }
    }

    #endregion
}
}
