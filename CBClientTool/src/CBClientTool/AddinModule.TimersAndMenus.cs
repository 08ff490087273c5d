/*
 * Drives the Outlook add-in's CB features: timer-driven startup, the project dropdown shown for a
 * selected appointment, ribbon menus built at runtime per configured folder, and polling for
 * callback files. The first explorer activation arms a 5-second one-shot startup timer. Its tick
 * creates itemEvents, sets captions, and fills dicCBFolders and dicCBMissingNW from the XML
 * settings. It then starts the callback poller and a one-shot group loader. The dynamic menus read
 * those dictionaries, plus dicCBRootFolders, on each OnCreate, so a settings reload changes what
 * the next menu opening shows. SetDropDown relies on itemEvents, which exists only after the
 * startup tick has run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Extensibility;
using System.Runtime.InteropServices;
using AddinExpress.MSO;
using AddinExpress.OL;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace CBClientTool
{
    public partial class AddinModule : AddinExpress.MSO.ADXAddinModule
    {
         #region Dropdown function
         /// <summary>
         /// Sets up the ribbon group for the selected appointment. For a CB folder it repairs the
         /// folder's user properties, shows the group, fills the project dropdown from the item's
         /// categories, and hooks inspector events to the item. For any other folder it only hides
         /// the group. ParentFolder is released here, so the caller must not use it afterwards.
         /// </summary>
         private void SetDropDown(Outlook._AppointmentItem ouiSelItem, cPerCBGroupSettings _objCBGroupSettings, bool _IsCBFolder, Microsoft.Office.Interop.Outlook.MAPIFolder ParentFolder)
         {
            // Every method that starts with this guard returns at once, doing nothing, when
            // LogAndCheck returns false.
            if (!taltadex.cCommonFunctions.LogAndCheck("SetDropDown", "CBClientTool.AddinModule", "", "")) return;

             try
             {
                 // Item events are always detached first. A non-CB item, or a null item, therefore
                 // leaves no earlier item still connected.
                 if (itemEvents.IsConnected)
                 {
                     itemEvents.RemoveConnection();
                 }
                 if (ouiSelItem == null)
                 {
                     return;
                 }

                 string strValue = "";
                 bool blnIfCBProject = false;
                 // The flag is just a copy of _IsCBFolder; every later branch tests
                 // blnIfCBProject.
                 if (_IsCBFolder)
                 {
                     blnIfCBProject = true;
                 }

                 if (blnIfCBProject)
                 {
                     if (ParentFolder != null)
                     {
                         // The fixed list of user property names and types is handed to
                         // FixUserProperties together with the name "strCTUP".
                         List<taltadex.cSearchFiled> lstSearchFiled = BuildCBUserPropertyList();
                         CBCommonCodes.CBStatic.FixUserProperties(ParentFolder, lstSearchFiled, "strCTUP");
 			
                         // Releasing the COM reference here means ParentFolder is unusable after
                         // this point, both in this method and in the caller.
                         System.Runtime.InteropServices.Marshal.ReleaseComObject(ParentFolder);
                     }

                     if (!adxRbnGrp.Visible)
                     {
                         adxRbnGrp.Visible = true;
                     }

                     // This is a CB Outlook folder set the categories
                     if (_objCBGroupSettings != null && ouiSelItem != null)
                     {
                         // For a recurring item whose Parent is itself an appointment, that parent
                         // replaces the item. The categories are then read from it, and events are
                         // later connected to it rather than to the selected item.
                         if (ouiSelItem.IsRecurring)
                         {
                             if (ouiSelItem.Parent is Outlook._AppointmentItem)
                             {
                                 ouiSelItem = (Outlook._AppointmentItem)ouiSelItem.Parent;
                             }
                         }

                         // Categories holds the project key. "~'~" and "~{~" are turned back into
                         // a comma and a semicolon. For example, "Alpha~'~Beta " becomes
                         // "Alpha,Beta" after Trim and Replace.
                         strValue = ouiSelItem.Categories;
                         if (!string.IsNullOrEmpty(strValue))
                         {
                             strValue = strValue.Trim();
                             strValue = strValue.Replace("~'~", ",");
                             strValue = strValue.Replace("~{~", ";");
                         }
                         else
                         {
                             strValue = "";
                         }


                         string strDDLValuessJSON = "";
                         taltadex.cAddinCommonCode objAddinCommonCode = new taltadex.cAddinCommonCode();

                         System.Web.Script.Serialization.JavaScriptSerializer objJSSerializer = new System.Web.Script.Serialization.JavaScriptSerializer();
                         // Create a cFieldNameProperties object for CB Projects
                         taltadex.cFieldNameProperties objPropertiesProject = new taltadex.cFieldNameProperties();
                         objPropertiesProject.Id = "ID";
                         objPropertiesProject.FieldName = "ProjectName";

                         strDDLValuessJSON = "";
                         
                         // Check if the current project exist
                         if (!_objCBGroupSettings.objCurrCommonSettings.Projects.Dic.ContainsKey(strValue.ToLower()))
                         {
                             strValue = "";
                         }
                         // Check if there a few projects in the project dropdown then create the dropdown otherwise use projectcaption (alias)
                         if (_objCBGroupSettings.objCurrCommonSettings.Projects.Dic.Count < 100)
                         {
                             if (cmbCBProjects.Items.Count <= 0)
                             {
                                 strDDLValuessJSON = objJSSerializer.Serialize(_objCBGroupSettings.objCurrCommonSettings.Projects.Dic.Values);
                             }
                         }
                         else
                         {
                             ilblProject.Caption = _objCBGroupSettings.objCurrCommonSettings.ProjectCaption;
                             ilblProject.ScreenTip = _objCBGroupSettings.objCurrCommonSettings.ProjectCaption;
                         }
                         // Receives the project count, the JSON (empty when nothing new needs
                         // loading), and the preselected key. It gets the button, combo and label
                         // by ref so it can update the controls for either display mode.
                         objAddinCommonCode.SetMoreItemsInComboBox(_objCBGroupSettings.objCurrCommonSettings.Projects.Dic.Count, strDDLValuessJSON, strValue, 0,
                              ref ibtnProject, ref cmbCBProjects, objPropertiesProject, ref ilblProject, false);
                     }

                     // connecting item to inspector events
                     if (!itemEvents.IsConnected)
                     {
                         itemEvents.ConnectTo(ouiSelItem, true);
                     }

                 }
                 else
                 {
                     // Outside a CB folder the group is hidden and item events stay disconnected.
                     if (adxRbnGrp.Visible)
                     {
                         adxRbnGrp.Visible = false;
                     }
                 }
             }
             catch (System.Exception ex)
             {
                 // Creating cErrorHandling with the caller's stack frame handles the error; the
                 // exception is not rethrown, so the ribbon stays as far as it got.
                 taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
             }
         }
 	
         /// <summary>
         /// Builds the list of user property names and data types passed to FixUserProperties. It
         /// holds 24 entries: 11 named fields, strOrders0 to strOrders10, IsSuppyEmailSent, and
         /// strCTUP. If an exception is thrown, the entries added so far are returned.
         /// </summary>
         private List<taltadex.cSearchFiled> BuildCBUserPropertyList()
         {
             List<taltadex.cSearchFiled> lstSearchFiled = new List<taltadex.cSearchFiled>();
             try
             {
                 // A new cSearchFiled is created for each entry, because the list stores
                 // references and reusing one object would leave every entry with the last values.
                 taltadex.cSearchFiled objSearchField = new taltadex.cSearchFiled();
                 objSearchField.ValueName = "SafeOrganizer";
                 objSearchField.FieldDataType = taltadex.cSearchFiled.SearchDataType.String;
                 lstSearchFiled.Add(objSearchField);

                 objSearchField = new taltadex.cSearchFiled();
                 objSearchField.ValueName = "CostCenter";
                 objSearchField.FieldDataType = taltadex.cSearchFiled.SearchDataType.String;
                 lstSearchFiled.Add(objSearchField);

                 objSearchField = new taltadex.cSearchFiled();
                 objSearchField.ValueName = "OrderComment";
                 objSearchField.FieldDataType = taltadex.cSearchFiled.SearchDataType.String;
                 lstSearchFiled.Add(objSearchField);

                 objSearchField = new taltadex.cSearchFiled();
                 objSearchField.ValueName = "PlaceSetting";
                 objSearchField.FieldDataType = taltadex.cSearchFiled.SearchDataType.String;
                 lstSearchFiled.Add(objSearchField);

                 objSearchField = new taltadex.cSearchFiled();
                 objSearchField.ValueName = "CBUPHOST";
                 objSearchField.FieldDataType = taltadex.cSearchFiled.SearchDataType.String;
                 lstSearchFiled.Add(objSearchField);

                 objSearchField = new taltadex.cSearchFiled();
                 objSearchField.ValueName = "CBUPNumberOfParticipants";
                 // The participant count is typed Double, while strOrdersCount and
                 // OriginalDuration are typed Int.
                 objSearchField.FieldDataType = taltadex.cSearchFiled.SearchDataType.Double;
                 lstSearchFiled.Add(objSearchField);

                 objSearchField = new taltadex.cSearchFiled();
                 objSearchField.ValueName = "strOrdersCount";
                 objSearchField.FieldDataType = taltadex.cSearchFiled.SearchDataType.Int;
                 lstSearchFiled.Add(objSearchField);

                 objSearchField = new taltadex.cSearchFiled();
                 objSearchField.ValueName = "OldSubject";
                 objSearchField.FieldDataType = taltadex.cSearchFiled.SearchDataType.String;
                 lstSearchFiled.Add(objSearchField);

                 objSearchField = new taltadex.cSearchFiled();
                 objSearchField.ValueName = "OCID";
                 objSearchField.FieldDataType = taltadex.cSearchFiled.SearchDataType.String;
                 lstSearchFiled.Add(objSearchField);

                 objSearchField = new taltadex.cSearchFiled();
                 objSearchField.ValueName = "OriginalStartDate";
                 objSearchField.FieldDataType = taltadex.cSearchFiled.SearchDataType.DateTime;
                 lstSearchFiled.Add(objSearchField);

                 objSearchField = new taltadex.cSearchFiled();
                 objSearchField.ValueName = "OriginalDuration";
                 objSearchField.FieldDataType = taltadex.cSearchFiled.SearchDataType.Int;
                 lstSearchFiled.Add(objSearchField);

                 // Generates the CBUP names strOrders0 - strOrders10
                 for (int intLoop = 0; intLoop <= 10; intLoop++)
                 {
                     objSearchField = new taltadex.cSearchFiled();
                     objSearchField.ValueName = "strOrders" + intLoop;
                     objSearchField.FieldDataType = taltadex.cSearchFiled.SearchDataType.String;
                     lstSearchFiled.Add(objSearchField);
                 }

                 objSearchField = new taltadex.cSearchFiled();
                 objSearchField.ValueName = "IsSuppyEmailSent";
                 objSearchField.FieldDataType = taltadex.cSearchFiled.SearchDataType.Bool;
                 lstSearchFiled.Add(objSearchField);

                 objSearchField = new taltadex.cSearchFiled();
                 objSearchField.ValueName = "strCTUP";
                 objSearchField.FieldDataType = taltadex.cSearchFiled.SearchDataType.String;
                 lstSearchFiled.Add(objSearchField);
             }
             catch
             {
             }
             return lstSearchFiled;
         }

         /// <summary>
         /// Reads the appointment's properties into a cAppItemProperties object and stores it in
         /// the shared objDicAppointments, keyed by EntryID. It uses the objCBGroupSettings field,
         /// not a parameter, for the current settings.
         /// </summary>
         public void AddApointmentsDetailInDictionary(ref Outlook._AppointmentItem ouiSelItem)
         {
             if (!taltadex.cCommonFunctions.LogAndCheck("AddApointmentsDetailInDictionary", "CBClientTool.AddinModule", "", "")) return;

             try
             {
                 // An item with no EntryID cannot be keyed, so it is skipped.
                 if (string.IsNullOrEmpty(ouiSelItem.EntryID))
                 {
                     return;
                 }

                 CBCommonCodes.cAppItemProperties objAppProp = new CBCommonCodes.cAppItemProperties();
                 objAppProp.ReadFromOutlookAppItem(ref ouiSelItem, objCBGroupSettings.objCurrCommonSettings);

                 // The indexer assignment replaces any earlier entry with the same EntryID instead
                 // of throwing, so repeated calls refresh the stored details.
                 CBCommonCodes.CBStatic.objDicAppointments[objAppProp.EntryID] = objAppProp;
             }
             catch (System.Exception ex)
             {
                 taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
             }
         }
         #endregion

         private void timStartupTimer_Tick(object sender, EventArgs e)
         {
             // The timer is disabled before anything else, so this tick runs only once even if
             // startup fails or the guard returns early. In that case the callback and group-load
             // timers are never started.
             timStartupTimer.Enabled = false;
             // Log and check if the feature is ON or OFF

             if (!taltadex.cCommonFunctions.LogAndCheck("timStartupTimer_Tick", "CBClientTool.AddinModule", "", "")) return;

             try
             {
                 // Set a local language object we don't have to save it in settings
                 CBCommonCodes.CBStatic.setLangObject();
                 // Create Inspector events object
                 itemEvents = new cInspectorEvents(this);

                 // Captions are set before the settings are read and the ribbon is re-rendered, so
                 // the first render already shows the language texts.
                 SetCaptions(); // Setting the captions before the addinmodule is loaded i.e. before the rerender

                 // Read the settings.xml and loads the Personal groups
                 ReadXMLSettings();

                 // Start timer to look for program call backs
                 timCallBack.Enabled = true;
                 // Both timers are started only after the XML settings are loaded. Callback
                 // handling and group loading then find the folder dictionaries already filled.
                 timRunCBLoadGroup.Enabled = true;

             }
             catch (System.Exception ex)
             {
                 taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
             }
         }

         // Read the settings.xml and loads the Personal groups
         private void ReadXMLSettings()
         {
             // New dictionaries are created on every call, so a reload replaces the previous
             // folders instead of merging with them. They are then filled by ref before the group
             // settings and CB groups are built from them.
             if (!taltadex.cCommonFunctions.LogAndCheck("ReadXMLSettings", "CBClientTool.AddinModule", "", "")) return;

             try
             {
                 CBCommonCodes.cXMLSettings objXMLSettings = new CBCommonCodes.cXMLSettings();

                 dicCBFolders = new Dictionary<string, CBCommonCodes.cCBFolders>();
                 dicCBMissingNW = new Dictionary<string, CBCommonCodes.cCBFolders>();
                 objXMLSettings.ReadXMLSettings(ref dicCBFolders, ref dicCBMissingNW);

                 // This must follow ReadXMLSettings, because loading the group settings and adding
                 // the CB groups work from the freshly filled dictionaries.
                 LoadSettingsforAllGroup();
                 addCBGroups();
             }
             catch (System.Exception ex)
             {
                 taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
             }
         }

        #region Outlook Events Handling
         // ## Outlook Events Handling
         private void OlEvents_ExplorerActivate(Object sender, dynamic explorer)
         {
             // The first activation only arms the 5000 ms startup timer. Later activations reload
             // group settings for the active explorer's folder, but only when more than one
             // explorer is open.
             try
             {
                 // The addin tries to sense when outlook is started
                 // First activate could be the outlook startup, thus we need to check the second
                 if (!FirstExplorerActivate)
                 {
                     FirstExplorerActivate = true;
                     timStartupTimer.Interval = 5000;
                     timStartupTimer.Enabled = true;
                 }
                 else
                 {
                     // We don't have to run load settings three times for the mailfolder
                     try
                     { 
                         if (taltadex.cCommonFunctions.OutlookApp.Explorers.Count > 1)
                         {
                             // if Is Explorer open
                             bool IsExplorerOpen = false;
                             // When LastExplorerEntryID equals the active folder's EntryID, the
                             // reload is skipped. An empty or unset value always leads to a
                             // reload.
                             if (!string.IsNullOrEmpty(LastExplorerEntryID))
                             {
                                 if (LastExplorerEntryID == OutlookApp.ActiveExplorer().CurrentFolder.EntryID)
                                 {
                                     IsExplorerOpen = true;
                                 }
                             }

                             if (!IsExplorerOpen)
                             {
                                 // Sometimes the explorer activate event is fired before the settings is loaded, thus we need to force it.
                                 // This happen i.e. when you just have unplugged your computer from LAN
                                 LoadCBGroupSettings(OutlookApp.ActiveExplorer().CurrentFolder);
                             }

                         }
                     }
                     catch
                     {
                     }
                 }

             }
             catch (System.Exception ex)
             {
                 taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
             }
         }

         /// <summary>
         /// A one-shot timer: it disables itself and then loads the CB group settings for the
         /// folder shown in the active explorer.
         /// </summary>
         private void timFolderSwitch_Tick(object sender, EventArgs e)
         {
             timFolderSwitch.Enabled = false;

             try
             {
                 Outlook.MAPIFolder CurrentFolder = OutlookApp.ActiveExplorer().CurrentFolder;
                 LoadCBGroupSettings(CurrentFolder);
                 // The folder is released only after LoadCBGroupSettings has finished with it. Any
                 // exception, including one with no active explorer, is swallowed and the tick
                 // does nothing.
                 System.Runtime.InteropServices.Marshal.ReleaseComObject(CurrentFolder);

             }
             catch
             {
             }
         }


         #endregion


         #region dynamicMenu
         // ## dynamic CB Group menu for addreseringbook and network folder
         private void adxRMenuSelCBGrp_OnCreate(object sender, ADXRibbonCreateMenuEventArgs e)
         {
             // Rebuilds the CB group menu each time it opens, adding one dynamic submenu per key
             // in dicCBFolders.
             if (!taltadex.cCommonFunctions.LogAndCheck("adxRMenuSelCBGrp_OnCreate", "CBClientTool.AddinModule", "", "")) return;

             try
             {
                 // Hiding the command bar and clearing the old controls come first. An empty or
                 // null dictionary then leaves the menu empty.
                 CBOLCommandBar.Visible = false;
                 e.Clear();

                     if (dicCBFolders != null)
                     {
                         if (dicCBFolders.Count > 0)
                         {

                             foreach (String key in dicCBFolders.Keys)
                             {
                                 ADXRibbonMenu objADXRibbonMenu = new ADXRibbonMenu(this.components);
                                 objADXRibbonMenu.Caption = dicCBFolders[key].OLFolderName;
                                 // The submenu Id is the TagRibDynamicMenu prefix followed by the
                                 // folder key. adxDynamicMenuButtons_OnCreate strips the prefix to
                                 // find which folder it belongs to.
                                 objADXRibbonMenu.Id = TagRibDynamicMenu + key;
                                 // Dynamic = true makes each submenu raise its own OnCreate when
                                 // opened, so its buttons are built on demand.
                                 objADXRibbonMenu.Dynamic = true;
                                 objADXRibbonMenu.ImageTransparentColor = System.Drawing.Color.Transparent;
                                 objADXRibbonMenu.OnCreate += new AddinExpress.MSO.ADXRibbonCreateMenu_EventHandler(adxDynamicMenuButtons_OnCreate);
                                 e.AddControl(objADXRibbonMenu);
                             }

                         }
                     }
             }
             catch (System.Exception ex)
             {
                 taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
             }

         }

         /// <summary>
         /// Builds the buttons for one CB folder submenu. Search is always added; Manage and
         /// Overview are added only when that folder's settings in dicCBRootFolders enable them.
         /// </summary>
         private void adxDynamicMenuButtons_OnCreate(object sender, ADXRibbonCreateMenuEventArgs e)
         {
             
             if (!taltadex.cCommonFunctions.LogAndCheck("adxDynamicMenuButtons_OnCreate", "CBClientTool.AddinModule", "", "")) return;

             try
             {
                 AddinExpress.MSO.ADXRibbonMenu objADXRibbonMenu = (AddinExpress.MSO.ADXRibbonMenu)sender;
                 e.Clear();
                 if (dicCBFolders != null)
                 {
                     // Replace removes every occurrence of the prefix. The key comes back intact
                     // only if it does not itself contain the prefix text.
                     String strCBFolderKey = objADXRibbonMenu.Id.Replace(TagRibDynamicMenu, "");
                     if (!String.IsNullOrEmpty(strCBFolderKey))
                     { 
                         if (dicCBFolders.ContainsKey(strCBFolderKey))
                         {

                             AddinExpress.MSO.ADXRibbonButton objADXRibbonButton1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
                             objADXRibbonButton1.Caption = CBCommonCodes.CBStatic.objLang.LNGSEARCH;
                             // Each button Id also ends with the folder key, following the same
                             // prefix-plus-key pattern as the menus.
                             objADXRibbonButton1.Id = TagRibExpSearch + strCBFolderKey;
                             objADXRibbonButton1.Image = 4;
                             objADXRibbonButton1.ImageList = CBImageList2010;
                             objADXRibbonButton1.ImageTransparentColor = System.Drawing.Color.Transparent;
                             objADXRibbonButton1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
                             objADXRibbonButton1.SuperTip = CBCommonCodes.CBStatic.objLang.LNGSEARCH;
                             objADXRibbonButton1.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(adxRSearch_OnClick);
                             e.AddControl(objADXRibbonButton1);

                             // This expects the same key in dicCBRootFolders. If it is missing,
                             // the lookup throws after the Search button is added, and the catch
                             // leaves the menu with Search only.
                             if (dicCBRootFolders[strCBFolderKey].objCurrCommonSettings.ShowManage)
                             {

                                 AddinExpress.MSO.ADXRibbonButton objADXRibbonButton2= new AddinExpress.MSO.ADXRibbonButton(this.components);
                                 objADXRibbonButton2.Caption = CBCommonCodes.CBStatic.objLang.LNGMANAGE;
                                 objADXRibbonButton2.Id = TagRibExpManage + strCBFolderKey;
                                 objADXRibbonButton2.Image = 2;
                                 objADXRibbonButton2.ImageList = CBImageList2010;
                                 objADXRibbonButton2.ImageTransparentColor = System.Drawing.Color.Transparent;
                                 objADXRibbonButton2.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
                                 objADXRibbonButton2.SuperTip = CBCommonCodes.CBStatic.objLang.LNGMANAGE; 
                                 objADXRibbonButton2.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(adxRManage_OnClick);
                                 e.AddControl(objADXRibbonButton2);

                             }

                             if (dicCBRootFolders[strCBFolderKey].objCurrCommonSettings.ShowOverview)
                             {
                                 AddinExpress.MSO.ADXRibbonButton objADXRibbonButton3 = new AddinExpress.MSO.ADXRibbonButton(this.components);
                                 objADXRibbonButton3.Caption = CBCommonCodes.CBStatic.objLang.LNGOVERVIEW;
                                 objADXRibbonButton3.Id = TagRibExpOverview + strCBFolderKey;
                                 objADXRibbonButton3.Image = 3;
                                 objADXRibbonButton3.ImageList = CBImageList2010;
                                 objADXRibbonButton3.ImageTransparentColor = System.Drawing.Color.Transparent;
                                 objADXRibbonButton3.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer; 
                                 objADXRibbonButton3.SuperTip = CBCommonCodes.CBStatic.objLang.LNGOVERVIEW;
                                 objADXRibbonButton3.OnClick += new AddinExpress.MSO.ADXRibbonOnAction_EventHandler(adxROverview_OnClick);
                                 e.AddControl(objADXRibbonButton3);
                             }
 
                         }
                     }
                 }
             }
             catch (System.Exception ex)
             {
                 taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
             }
         }
                 
         // For missing network folders
         private void adxRMenuNetwork_OnCreate(object sender, ADXRibbonCreateMenuEventArgs e)
         {
             e.Clear();
                 if (dicCBMissingNW != null)
                 {
                     if (dicCBMissingNW.Count > 0)
                     {

                         foreach (String key in dicCBMissingNW.Keys)
                         {
                             ADXRibbonMenu objADXRibbonMenu = new ADXRibbonMenu(this.components);
                             objADXRibbonMenu.Caption = dicCBMissingNW[key].OLFolderName;
                             objADXRibbonMenu.Dynamic = true;
                             // The key after TagRibDynamicMenuMissingNW is read back in
                             // adxDynamicMenuMissingNM_OnCreate.
                             objADXRibbonMenu.Id = TagRibDynamicMenuMissingNW + key;
                             objADXRibbonMenu.ImageTransparentColor = System.Drawing.Color.Transparent;
                             objADXRibbonMenu.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
                             objADXRibbonMenu.OnCreate += new AddinExpress.MSO.ADXRibbonCreateMenu_EventHandler(adxDynamicMenuMissingNM_OnCreate);
                             e.AddControl(objADXRibbonMenu);
                         }
                     }
                 }
         }

         /// <summary>
         /// Gives a missing network folder's submenu a single browse button. It is added only when
         /// the key taken from the menu Id exists in dicCBMissingNW.
         /// </summary>
         private void adxDynamicMenuMissingNM_OnCreate(object sender, ADXRibbonCreateMenuEventArgs e)
         {
             AddinExpress.MSO.ADXRibbonButton objADXRibbonButton1;
             AddinExpress.MSO.ADXRibbonMenu objADXRibbonMenu = (AddinExpress.MSO.ADXRibbonMenu)sender;
             e.Clear();
                 if (dicCBMissingNW != null)
                 {
                         String strCBNetworkFolderKey = objADXRibbonMenu.Id.Replace(TagRibDynamicMenuMissingNW, "");
                         if (!String.IsNullOrEmpty(strCBNetworkFolderKey) && dicCBMissingNW.ContainsKey(strCBNetworkFolderKey))
                         {

                             if (dicCBMissingNW.Count > 0)
                             {
                                 objADXRibbonButton1 = new AddinExpress.MSO.ADXRibbonButton(this.components);
                                 objADXRibbonButton1.Caption = CBCommonCodes.CBStatic.objLang.LNGBROWSECBNWFOLDER;
                                 // This button Id uses a literal prefix rather than one of the
                                 // TagRib constants, followed by the network folder key.
                                 objADXRibbonButton1.Id = "btnBrowseNetworkExpRibbon_" + strCBNetworkFolderKey;
                                 objADXRibbonButton1.ImageTransparentColor = System.Drawing.Color.Transparent;
                                 objADXRibbonButton1.Ribbons = AddinExpress.MSO.ADXRibbons.msrOutlookExplorer;
                                 objADXRibbonButton1.SuperTip = CBCommonCodes.CBStatic.objLang.LNGBROWSECBNWFOLDER;
                                 objADXRibbonButton1.OnClick += new ADXRibbonOnAction_EventHandler(adxButtonBrowseNetworkFolder_OnClick);
                                 e.AddControl(objADXRibbonButton1);
                             }

                         }
                     }
             
         }
         #endregion

         /// <summary>
         /// Called on every timer interval to check for callback files. Errors are logged and
         /// polling continues on the next tick.
         /// </summary>
         private void timCallBack_Tick(object sender, EventArgs e)
         {
             try
             {
                 CallBacks();
             }
             catch (System.Exception ex)
             {
                 taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
             }
         }

         // Look for External calls
         private void CallBacks()
         {
             // Scans the application folder for .txt files. Only the two exact names in the switch
             // are acted on, and other text files are left alone. Each file handled is deleted, so
             // one request is processed once.
             try
             {
                 string strFolder = CBCommonCodes.CBStatic.GetAppFolder();
 			
                 System.IO.DirectoryInfo d = new System.IO.DirectoryInfo(strFolder);
                 System.IO.FileInfo[] files = d.GetFiles("*.txt");
                 bool blnDeleteFile = false;
                 System.IO.FileInfo ifFile = null;
                 for (int intLoop = 0; intLoop <= files.Length - 1; intLoop++)
                 {
                     ifFile = files[intLoop];

                     // #### A CALLBACK SETTING HAS BEEN CHANGED
                     switch (ifFile.Name)
                     {
                         // Callback for resetting s specific group
                         case "CBSettingReload.txt":
                             // ProcessSyncCallBack catches its own errors, so the file is still
                             // deleted even if the reload fails.
                             ProcessSyncCallBack(ifFile);
                             blnDeleteFile = true;
                             break;
                         // Callback for resetting all xml setting
                         case "CBSETTINGSXML.txt":
                             // Reloads every folder from settings.xml, the same way as at startup.
                             ReadXMLSettings();
                             blnDeleteFile = true;
                             break;
                     }

                     // Delete callback
                     if (blnDeleteFile)
                     {
                         // If Delete throws, the outer catch ends this scan. The remaining files
                         // wait for the next tick, and an undeleted file will be processed again.
                         ifFile.Delete();
                     }
                     // The flag is reset for each file, so the next file's name alone decides
                     // whether it is deleted.
                     blnDeleteFile = false;
                 }

             }
             catch
             {
             }
         }

         // Syncro callback
         private void ProcessSyncCallBack(System.IO.FileInfo fi)
         {
             // The whole file content is the group key. It must match a dicCBRootFolders key
             // exactly, so a trailing newline means no match and all groups are reloaded instead.
             if (!taltadex.cCommonFunctions.LogAndCheck("ProcessSyncCallBack", "CBClientTool.AddinModule", "", "")) return;

             try
             {
                 System.IO.StreamReader s = fi.OpenText();
                 string strGroup = s.ReadToEnd();
                 s.Close();
                 s = null;

                 if (dicCBRootFolders.ContainsKey(strGroup))
                 {

                     cPerCBGroupSettings objCBSelectedGroup = dicCBRootFolders[strGroup];
                     // No need to read from central settings server only the local
                     objCBSelectedGroup.objCurrCommonSettings.GetSettings(false, false, true);
                     Microsoft.Office.Interop.Outlook.MAPIFolder CurrentFolder = OutlookApp.ActiveExplorer().CurrentFolder; 
 			
                     LoadCBGroupSettings(CurrentFolder);

                     // The active folder is released after LoadCBGroupSettings has used it and
                     // before ShowHideMenu runs.
                     System.Runtime.InteropServices.Marshal.ReleaseComObject(CurrentFolder);
                     
                     ShowHideMenu();
                 }
                 else
                 {
                     // An unknown group name falls back to reloading settings for all groups.
                     LoadSettingsforAllGroup();
                 }
             }
             catch (System.Exception ex)
             {
                 taltadex.cErrorHandling objErrorHandling = new taltadex.cErrorHandling(new System.Diagnostics.StackTrace(1, true), ex, false);
             }
         }

         private void OlEvents_ExplorerBeforeFolderSwitch(Object sender, AddinExpress.MSO.ADXOlExplorerBeforeFolderSwitchEventArgs e)
         {

             // Apart from the LogAndCheck call, the handler does nothing, so folder switches go
             // ahead unchanged.
             if (!taltadex.cCommonFunctions.LogAndCheck("OlEvents_ExplorerBeforeFolderSwitch", "CBClientTool.AddinModule", "", "")) return;

             try
             {

             }
             catch
             {
             }
         }

         /// <summary>
         /// A one-shot timer: it disables itself before calling RunCBLoadGroup. A failure is
         /// swallowed and the call is not retried.
         /// </summary>
         private void timRunCBLoadGroup_Tick(object sender, EventArgs e)
         {
             try
             {
                 timRunCBLoadGroup.Enabled = false;
                 // The add-in's application base directory is passed to RunCBLoadGroup.
                 CBCommonCodes.CBStatic.RunCBLoadGroup(AppDomain.CurrentDomain.SetupInformation.ApplicationBase);
             }
             catch
             {
             }
         }




    }

}
